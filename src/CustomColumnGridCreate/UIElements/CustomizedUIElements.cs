/*
 * Declares working modes, an interface exposing a settable mode, and kinds of distance limits,
 * with no logic.
 */
namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
	using System;

	internal enum WorkingMode
	{
		General,
		Edit,
		EditDisabled
	}

	internal interface IWorkingModeSwitchable
	{
		WorkingMode Mode
		{
			get;
			set;
		}
	}

	public enum DistanceType
	{
		Any,
		NoNeg,
		NoZero,
		NoNegNoZero,
		Range,
		BoundedBelow,
		BoundedAbove,
	}
}
