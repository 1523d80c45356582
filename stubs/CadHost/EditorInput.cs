// Stands in for the CAD host's command line input: prompts, entity picks and jigs, answered one
// line at a time from a reader (standard input, or a test's own answers).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Imitates the CAD host's command line over a text reader and writer. Each prompt writes its
    /// message to Output and reads one trimmed line from Input. End of input or ESC cancels. An
    /// empty line gives None when allowed, the angle default for angle jigs, or otherwise a repeat
    /// of the prompt. A line that matches a keyword returns that keyword's global name. Any other
    /// text goes back to the calling method, which parses it as a number, a user-coordinate point
    /// or an angle in degrees and asks again when parsing fails. A drag calls the jig's Sampler and
    /// then Update once, and JigPrompts keeps the last answer as the drag's result. Entity picks
    /// take a point and choose the nearest allowed model space entity within PickDistance.
    /// </summary>
    public enum PromptStatus
    {
        OK,
        Cancel,
        None,
        Error,
        Keyword,
        Other
    }

    public enum SamplerStatus
    {
        OK,
        NoChange,
        Cancel
    }

    [Flags]
    public enum UserInputControls
    {
        Accept3dCoordinates = 1,
        NullResponseAccepted = 2,
        NoNegativeResponseAccepted = 4,
        NoZeroResponseAccepted = 8
    }

    public enum CursorType
    {
        Crosshair
    }

    public class Keyword
    {
        public string GlobalName { get; set; }

        public string LocalName { get; set; }

        public string DisplayName { get; set; }
    }

    public class KeywordCollection : List<Keyword>
    {
        public void Add(string globalName, string localName, string displayName)
        {
            Add(new Keyword { GlobalName = globalName, LocalName = localName, DisplayName = displayName });
        }

        public void Add(string globalName, string localName)
        {
            Add(globalName, localName, localName);
        }

        /// <summary>
        /// The keyword an answer names: its global or local name, or a unique start of one, in
        /// any case; null when none or several fit.
        /// </summary>
        internal Keyword Match(string answer)
        {
            Keyword found = null;
            foreach (Keyword k in this)
            {
                if (string.Equals(k.GlobalName, answer, StringComparison.OrdinalIgnoreCase) || string.Equals(k.LocalName, answer, StringComparison.OrdinalIgnoreCase))
                {
                    return k;
                }
            }
            foreach (Keyword k in this)
            {
                if (k.GlobalName.StartsWith(answer, StringComparison.OrdinalIgnoreCase) || k.LocalName.StartsWith(answer, StringComparison.OrdinalIgnoreCase))
                {
                    if (found != null && found != k)
                    {
                        return null;
                    }
                    found = k;
                }
            }
            return found;
        }
    }

    public abstract class PromptOptions
    {
        protected PromptOptions()
        {
        }

        protected PromptOptions(string message)
        {
            Message = message;
        }

        public string Message { get; set; } = "";

        public KeywordCollection Keywords { get; } = new KeywordCollection();

        public bool AllowNone { get; set; }
    }

    public class PromptKeywordOptions : PromptOptions
    {
        public PromptKeywordOptions(string message)
            : base(message)
        {
        }
    }

    public class PromptEntityOptions : PromptOptions
    {
        private readonly List<Type> m_allowed = new List<Type>();
        private string m_rejectMessage;

        public PromptEntityOptions(string message)
            : base(message)
        {
        }

        public void SetRejectMessage(string message)
        {
            m_rejectMessage = message;
        }

        /// <summary>
        /// exactMatch is ignored, and Allows accepts subclasses of every listed type; in AutoCAD,
        /// passing true restricts the pick to that exact class.
        /// </summary>
        public void AddAllowedClass(Type type, bool exactMatch)
        {
            m_allowed.Add(type);
        }

        internal string RejectMessage => m_rejectMessage;

        internal bool Allows(Entity entity)
        {
            if (m_allowed.Count == 0)
            {
                return true;
            }
            foreach (Type t in m_allowed)
            {
                if (t.IsInstanceOfType(entity))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public abstract class JigPromptOptions : PromptOptions
    {
        public UserInputControls UserInputControls { get; set; }

        public CursorType Cursor { get; set; }

        public Point3d BasePoint { get; set; }

        public bool UseBasePoint { get; set; }
    }

    public class JigPromptPointOptions : JigPromptOptions
    {
        public JigPromptPointOptions()
        {
        }

        public JigPromptPointOptions(string message)
        {
            Message = message;
        }
    }

    public class JigPromptAngleOptions : JigPromptOptions
    {
        public double DefaultValue { get; set; }
    }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string stringResult = null)
        {
            Status = status;
            StringResult = stringResult;
        }

        public PromptStatus Status { get; }

        public string StringResult { get; }
    }

    public class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value = new Point3d(), string stringResult = null)
            : base(status, stringResult)
        {
            Value = value;
        }

        public Point3d Value { get; }
    }

    public class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus status, double value = 0, string stringResult = null)
            : base(status, stringResult)
        {
            Value = value;
        }

        public double Value { get; }
    }

    public class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus status, ObjectId id = new ObjectId(), Point3d pickedPoint = new Point3d(), string stringResult = null)
            : base(status, stringResult)
        {
            ObjectId = id;
            PickedPoint = pickedPoint;
        }

        public ObjectId ObjectId { get; }

        public Point3d PickedPoint { get; }
    }

    public class DynamicDimensionData
    {
        /// <summary>
        /// hideIfValueIsZero is dropped in this stub, unlike AutoCAD, which keeps it in the
        /// HideIfValueIsZero property.
        /// </summary>
        public DynamicDimensionData(Dimension dimension, bool visible, bool hideIfValueIsZero)
        {
            Dimension = dimension;
            Visible = visible;
        }

        public Dimension Dimension { get; }

        public bool Editable { get; set; }

        public bool Focal { get; set; }

        public bool Visible { get; set; }
    }

    public class DynamicDimensionDataCollection : List<DynamicDimensionData>
    {
    }

    public class DynamicDimensionChangedEventArgs : EventArgs
    {
        internal DynamicDimensionChangedEventArgs(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }

    public abstract class Jig
    {
    }

    public abstract class EntityJig : Jig
    {
        protected EntityJig(Entity entity)
        {
            Entity = entity;
        }

        public Entity Entity { get; }

        protected internal abstract SamplerStatus Sampler(JigPrompts prompts);

        protected internal abstract bool Update();

        protected internal virtual DynamicDimensionDataCollection GetDynamicDimensionData(double dimScale)
        {
            return null;
        }

        protected internal virtual void OnDimensionValueChanged(DynamicDimensionChangedEventArgs e)
        {
        }
    }

    /// <summary>
    /// Hands a jig's Sampler the next answer of the drag.
    /// </summary>
    public class JigPrompts
    {
        private readonly Editor m_editor;
        private readonly EntityJig m_jig;

        internal JigPrompts(Editor editor, EntityJig jig)
        {
            m_editor = editor;
            m_jig = jig;
        }

        internal PromptResult Result { get; private set; }

        public PromptPointResult AcquirePoint(JigPromptPointOptions options)
        {
            while (true)
            {
                PromptResult answer = m_editor.Ask(options, out string text);
                if (answer != null)
                {
                    Result = new PromptPointResult(answer.Status, new Point3d(), answer.StringResult);
                    return (PromptPointResult)Result;
                }
                if (m_editor.TryParsePoint(text, out Point3d point))
                {
                    Result = new PromptPointResult(PromptStatus.OK, point);
                    return (PromptPointResult)Result;
                }
                // A plain number goes into the focused editable dynamic dimension.
                DynamicDimensionDataCollection dims = m_jig.GetDynamicDimensionData(1.0);
                if (dims != null && dims.Exists(d => d.Editable) && Editor.TryParseNumber(text, out double value))
                {
                    // An angle is typed in degrees and handed on in radians.
                    if (dims.Find(d => d.Editable).Dimension is Point3AngularDimension)
                    {
                        value *= Math.PI / 180;
                    }
                    m_jig.OnDimensionValueChanged(new DynamicDimensionChangedEventArgs(value));
                    Result = new PromptPointResult(PromptStatus.Other);
                    return (PromptPointResult)Result;
                }
                m_editor.WriteMessage("\nInvalid point.\n");
            }
        }

        public PromptDoubleResult AcquireAngle(JigPromptAngleOptions options)
        {
            while (true)
            {
                PromptResult answer = m_editor.Ask(options, out string text);
                if (answer != null)
                {
                    Result = new PromptDoubleResult(answer.Status, 0, answer.StringResult);
                    return (PromptDoubleResult)Result;
                }
                if (m_editor.TryParseAngle(text, options.UseBasePoint, options.BasePoint, out double angle))
                {
                    Result = new PromptDoubleResult(PromptStatus.OK, angle);
                    return (PromptDoubleResult)Result;
                }
                m_editor.WriteMessage("\nRequires a number or a point.\n");
            }
        }
    }

    /// <summary>
    /// The command line: prompts go to Output, answers come from Input, one line each.
    /// </summary>
    public class Editor
    {
        private readonly Document m_document;

        internal Editor(Document document)
        {
            m_document = document;
        }

        public static TextReader Input { get; set; } = Console.In;

        public static TextWriter Output { get; set; } = Console.Out;

        /// <summary>
        /// How far from an entity, in drawing units, a picked point still selects it.
        /// </summary>
        public static double PickDistance { get; set; } = 100;

        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;

        public void WriteMessage(string message)
        {
            Output.Write(message.Replace("\n", Environment.NewLine));
            Output.Flush();
        }

        public void WriteMessage(string format, params object[] args)
        {
            WriteMessage(string.Format(format, args));
        }

        /// <summary>
        /// Writes the prompt and reads the answer. Returns the result for ESC, Enter and keywords,
        /// or null with the text for an answer the caller parses.
        /// </summary>
        internal PromptResult Ask(PromptOptions options, out string text)
        {
            while (true)
            {
                WriteMessage(options.Message);
                text = Input.ReadLine();
                if (text == null)
                {
                    Output.WriteLine();
                    return new PromptResult(PromptStatus.Cancel);
                }
                text = text.Trim();
                Output.WriteLine(text);
                if (string.Equals(text, "ESC", StringComparison.OrdinalIgnoreCase))
                {
                    WriteMessage("*Cancel*\n");
                    return new PromptResult(PromptStatus.Cancel);
                }
                if (text.Length == 0)
                {
                    if (options.AllowNone || (options is JigPromptOptions jo && (jo.UserInputControls & UserInputControls.NullResponseAccepted) != 0))
                    {
                        return new PromptResult(PromptStatus.None);
                    }
                    if (options is JigPromptAngleOptions ao)
                    {
                        text = ao.DefaultValue.ToString(CultureInfo.InvariantCulture);
                        return null;
                    }
                    continue;
                }
                Keyword k = options.Keywords.Match(text);
                if (k != null)
                {
                    return new PromptResult(PromptStatus.Keyword, k.GlobalName);
                }
                return null;
            }
        }

        internal static bool TryParseNumber(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// "x,y" or "x,y,z" in the user coordinate system, given back in world coordinates.
        /// </summary>
        internal bool TryParsePoint(string text, out Point3d point)
        {
            point = new Point3d();
            string[] parts = text.Split(',');
            if (parts.Length < 2 || parts.Length > 3)
            {
                return false;
            }
            double[] v = new double[3];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!TryParseNumber(parts[i].Trim(), out v[i]))
                {
                    return false;
                }
            }
            point = new Point3d(v[0], v[1], v[2]).TransformBy(CurrentUserCoordinateSystem);
            return true;
        }

        /// <summary>
        /// Degrees, or a point whose direction from the base point gives the angle, measured from
        /// the user X axis; the result is in radians.
        /// </summary>
        internal bool TryParseAngle(string text, bool useBasePoint, Point3d basePoint, out double angle)
        {
            angle = 0;
            if (TryParseNumber(text, out double degrees))
            {
                angle = degrees * Math.PI / 180;
                return true;
            }
            if (useBasePoint && TryParsePoint(text, out Point3d point))
            {
                Matrix3d toUcs = CurrentUserCoordinateSystem.Inverse();
                Vector3d v = point.TransformBy(toUcs) - basePoint.TransformBy(toUcs);
                angle = new Vector2d(v.X, v.Y).Angle;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs one sample of the jig: the answer, then Update, and ends the drag as a click.
        /// </summary>
        public PromptResult Drag(Jig jig)
        {
            // A drag here ends after one answer, whereas AutoCAD keeps calling Sampler and Update
            // as the cursor moves until the user clicks, types a value or cancels.
            EntityJig entityJig = (EntityJig)jig;
            JigPrompts prompts = new JigPrompts(this, entityJig);
            SamplerStatus status = entityJig.Sampler(prompts);
            if (status == SamplerStatus.Cancel)
            {
                return new PromptResult(PromptStatus.Cancel);
            }
            entityJig.Update();
            return prompts.Result ?? new PromptResult(PromptStatus.OK);
        }

        public PromptResult GetKeywords(PromptKeywordOptions options)
        {
            while (true)
            {
                PromptResult answer = Ask(options, out string text);
                if (answer != null)
                {
                    return answer;
                }
                WriteMessage("\nInvalid option keyword.\n");
            }
        }

        /// <summary>
        /// The answer is the picked point; the nearest entity of an allowed class within the pick
        /// distance is selected.
        /// </summary>
        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            while (true)
            {
                PromptResult answer = Ask(options, out string text);
                if (answer != null)
                {
                    return new PromptEntityResult(answer.Status, ObjectId.Null, new Point3d(), answer.StringResult);
                }
                if (!TryParsePoint(text, out Point3d point))
                {
                    WriteMessage("\nInvalid point.\n");
                    continue;
                }
                Entity nearest = null, nearestAllowed = null;
                double best = PickDistance, bestAllowed = PickDistance;
                foreach (Entity e in m_document.Database.ModelSpaceEntities)
                {
                    double d = e.DistanceTo(point);
                    if (d <= best)
                    {
                        best = d;
                        nearest = e;
                    }
                    if (d <= bestAllowed && options.Allows(e))
                    {
                        bestAllowed = d;
                        nearestAllowed = e;
                    }
                }
                if (nearestAllowed != null)
                {
                    return new PromptEntityResult(PromptStatus.OK, nearestAllowed.ObjectId, point);
                }
                WriteMessage(options.RejectMessage ?? (nearest != null ? "\nThat object is not allowed.\n" : "\nNothing selected.\n"));
            }
        }
    }
}
