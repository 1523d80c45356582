using System;
using System.Resources;

namespace Autodesk.Aec
{
	internal class AssemblyInformation {

		/// <summary>
		/// These constants must stay in step with each other: the version string starts with
		/// ModuleMajor and ModuleMinor.
		/// </summary>
		public const string Version = "6.5.49.0";
		public const int ModuleMajor = 6;
		public const int ModuleMinor = 5;
		public const string AcadVersion = "18.1";
		public const string Copyright = "(C) Copyright Autodesk, Inc. 1998-2010. All rights reserved.";

	}
}
