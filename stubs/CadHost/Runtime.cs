// Stands in for the CAD host's runtime: command registration, errors and class descriptions.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Marks a method as the command of the given name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; }
    }

    public enum ErrorStatus
    {
        NullObjectId,
        WasErased
    }

    public class Exception : System.Exception
    {
        public Exception(ErrorStatus errorStatus)
            : base(errorStatus.ToString())
        {
            ErrorStatus = errorStatus;
        }

        public ErrorStatus ErrorStatus { get; }
    }

    public class RXClass
    {
        private RXClass(Type type)
        {
            Name = type.Name;
        }

        public string Name { get; }

        public static RXClass GetClass(Type type)
        {
            return new RXClass(type);
        }
    }
}
