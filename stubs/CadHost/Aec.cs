// Stands in for the CAD host's building objects: the column grid entity with its custom grid of
// segments and nodes, the drawing's bubble definitions and setup, and fuzzy comparisons.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Autodesk.Aec.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.Aec.Utility
{
    public static class AngleConstants
    {
        public const double Rad360 = 2 * Math.PI;
    }

    public static class EqualityUtility
    {
        public static bool FuzzyEqualDistances(double a, double b)
        {
            return Math.Abs(a - b) <= 1e-6;
        }

        public static bool FuzzyEqualAngles(double a, double b)
        {
            return Math.Abs(a - b) <= 1e-8;
        }

        public static bool FuzzyEqualScales(double a, double b)
        {
            return Math.Abs(a - b) <= 1e-8;
        }
    }
}

namespace Autodesk.Aec.DatabaseServices
{
    public enum GridType
    {
        Invalid,
        D3,
        RectangularGrid,
        Radial,
        Custom
    }

    [Flags]
    public enum NodeLocationType
    {
        Start = 1,
        End = 2,
        Intersection = 4
    }

    /// <summary>
    /// The number a segment carries for the plug-in.
    /// </summary>
    public class AttributeUInt32
    {
        public AttributeUInt32()
        {
        }

        public AttributeUInt32(int value)
        {
            AttributeNumber = value;
        }

        public int AttributeNumber { get; set; }
    }

    /// <summary>
    /// One line or arc of a custom grid, in the grid's own coordinates.
    /// </summary>
    public class GridCustomSegment
    {
        public GridCustomSegment()
        {
        }

        public GridCustomSegment(Curve2d curve)
        {
            Curve = curve;
        }

        /// <summary>
        /// Given when the segment is added to a grid; 0 before.
        /// </summary>
        public int Id { get; internal set; }

        public Curve2d Curve { get; set; }

        public object Attribute { get; set; }

        public bool IsCurveLineSegment2d => Curve is LineSegment2d;

        public bool IsCurveCircularArc2d => Curve is CircularArc2d;

        public Point2d StartPoint => Curve is CircularArc2d arc ? arc.StartPoint : ((LineSegment2d)Curve).StartPoint;

        public Point2d EndPoint => Curve is CircularArc2d arc ? arc.EndPoint : ((LineSegment2d)Curve).EndPoint;

        public Point2d MidPoint => Curve is CircularArc2d arc ? arc.PointAt((arc.StartAngle + arc.EndAngle) / 2) : ((LineSegment2d)Curve).MidPoint;

        internal GridCustomSegment DeepCopy()
        {
            Curve2d curve = Curve;
            if (curve is LineSegment2d line)
            {
                curve = new LineSegment2d(line.StartPoint, line.EndPoint);
            }
            else if (curve is CircularArc2d arc)
            {
                curve = new CircularArc2d(arc.Center, arc.Radius, arc.StartAngle, arc.EndAngle, arc.ReferenceVector, arc.IsClockWise);
            }
            object attribute = Attribute is AttributeUInt32 a ? new AttributeUInt32(a.AttributeNumber) : Attribute;
            return new GridCustomSegment(curve) { Id = Id, Attribute = attribute };
        }
    }

    /// <summary>
    /// A node of a custom grid: an end of a segment or a crossing of two.
    /// </summary>
    public class GridCustomNode
    {
        private readonly List<int> m_ids;
        private readonly List<double> m_params;

        internal GridCustomNode(int nodeId, int segmentId, NodeLocationType location, Point2d point, List<int> ids, List<double> parameters)
        {
            NodeId = nodeId;
            SegmentId = segmentId;
            NodeLocation = location;
            Point = point;
            m_ids = ids;
            m_params = parameters;
        }

        public int NodeId { get; }

        /// <summary>
        /// The segment the node belongs to: the one it ends, or the first of the two it crosses.
        /// </summary>
        public int SegmentId { get; }

        public NodeLocationType NodeLocation { get; }

        internal Point2d Point { get; }

        /// <summary>
        /// The ids of the segments through the node and the node's parameter on each.
        /// </summary>
        public void GetIntersectionIds(ref IntegerCollection ids, ref DoubleCollection parameters)
        {
            ids.Clear();
            ids.AddRange(m_ids);
            parameters.Clear();
            parameters.AddRange(m_params);
        }
    }

    public class GridCustomSegmentCollection : List<GridCustomSegment>
    {
        private readonly CustomGrid m_grid;

        internal GridCustomSegmentCollection(CustomGrid grid)
        {
            m_grid = grid;
        }

        public new void Add(GridCustomSegment segment)
        {
            if (segment.Id == 0)
            {
                segment.Id = m_grid.NextSegmentId();
            }
            base.Add(segment);
        }
    }

    /// <summary>
    /// The free-form grid of a grid entity. UpdateParameters computes the nodes: one at each end
    /// of every segment and one at every crossing of two segments; the same node objects are
    /// handed back until the next update.
    /// </summary>
    public class CustomGrid
    {
        private readonly LayoutGrid2d m_owner;
        private int m_lastSegmentId;
        private List<GridCustomNode> m_nodes;

        internal CustomGrid(LayoutGrid2d owner)
        {
            m_owner = owner;
            Segments = new GridCustomSegmentCollection(this);
        }

        public GridCustomSegmentCollection Segments { get; private set; }

        internal int NextSegmentId()
        {
            return ++m_lastSegmentId;
        }

        private List<GridCustomNode> Nodes
        {
            get
            {
                if (m_nodes == null)
                {
                    UpdateParameters();
                }
                return m_nodes;
            }
        }

        public IntegerCollection LayoutNodeIds
        {
            get
            {
                IntegerCollection ids = new IntegerCollection();
                foreach (GridCustomNode node in Nodes)
                {
                    ids.Add(node.NodeId);
                }
                return ids;
            }
        }

        public GridCustomNode CustomGridNode(int nodeId)
        {
            return Nodes[nodeId];
        }

        /// <summary>
        /// The node's point in world coordinates.
        /// </summary>
        public Point3d GetLayoutNodeLocation(int nodeId)
        {
            Point2d p = Nodes[nodeId].Point;
            return new Point3d(p.X, p.Y, 0).TransformBy(m_owner.Ecs);
        }

        public void UpdateParameters()
        {
            List<GridCustomNode> nodes = new List<GridCustomNode>();
            foreach (GridCustomSegment segment in Segments)
            {
                nodes.Add(new GridCustomNode(nodes.Count, segment.Id, NodeLocationType.Start, segment.StartPoint, new List<int> { segment.Id }, new List<double> { segment.Curve.GetClosestPointTo(segment.StartPoint).Parameter }));
                nodes.Add(new GridCustomNode(nodes.Count, segment.Id, NodeLocationType.End, segment.EndPoint, new List<int> { segment.Id }, new List<double> { segment.Curve.GetClosestPointTo(segment.EndPoint).Parameter }));
            }
            for (int i = 0; i < Segments.Count; i++)
            {
                for (int j = i + 1; j < Segments.Count; j++)
                {
                    GridCustomSegment a = Segments[i], b = Segments[j];
                    foreach (Point2d p in a.Curve.IntersectWith(b.Curve))
                    {
                        nodes.Add(new GridCustomNode(nodes.Count, a.Id, NodeLocationType.Intersection, p, new List<int> { a.Id, b.Id }, new List<double> { a.Curve.GetClosestPointTo(p).Parameter, b.Curve.GetClosestPointTo(p).Parameter }));
                    }
                }
            }
            m_nodes = nodes;
        }

        internal CustomGrid DeepCopy(LayoutGrid2d owner)
        {
            CustomGrid copy = new CustomGrid(owner) { m_lastSegmentId = m_lastSegmentId };
            foreach (GridCustomSegment segment in Segments)
            {
                copy.Segments.Add(segment.DeepCopy());
            }
            return copy;
        }
    }

    public class LayoutParameters
    {
        public DoubleCollection UParameters { get; } = new DoubleCollection();

        public DoubleCollection VParameters { get; } = new DoubleCollection();
    }

    /// <summary>
    /// A planar grid entity placed at Location, turned by Rotation about Normal; its segments lie
    /// in its own coordinate system (Ecs).
    /// </summary>
    public abstract class LayoutGrid2d : Entity
    {
        protected LayoutGrid2d()
        {
            CustomGrid = new CustomGrid(this);
        }

        public GridType GridType { get; set; } = GridType.Custom;

        public LayoutParameters BaseGrid { get; } = new LayoutParameters();

        public CustomGrid CustomGrid { get; private set; }

        public Point3d Location { get; set; }

        public Vector3d Normal { get; set; } = Vector3d.ZAxis;

        public double Rotation { get; set; }

        public override Matrix3d Ecs
        {
            get
            {
                Vector3d x = Plane.ArbitraryXAxis(Normal).RotateBy(Rotation, Normal);
                return Matrix3d.AlignCoordinateSystem(Location, x, Normal.CrossProduct(x), Normal);
            }
        }

        public Point3d GetLayoutNodeLocation(int nodeId)
        {
            return CustomGrid.GetLayoutNodeLocation(nodeId);
        }

        public override void TransformBy(Matrix3d transform)
        {
            Vector3d x = Ecs.CoordinateSystem3d.Xaxis.TransformBy(transform);
            Location = Location.TransformBy(transform);
            Normal = Normal.TransformBy(transform).GetNormal();
            Rotation = Plane.ArbitraryXAxis(Normal).GetAngleTo(x, Normal);
        }

        public override double DistanceTo(Point3d point)
        {
            Point3d local = point.TransformBy(Ecs.Inverse());
            Point2d p = new Point2d(local.X, local.Y);
            double best = double.MaxValue;
            foreach (GridCustomSegment segment in CustomGrid.Segments)
            {
                best = Math.Min(best, segment.Curve.GetClosestPointTo(p).Point.GetDistanceTo(p));
            }
            return best;
        }

        internal override object SaveState()
        {
            LayoutGrid2d copy = (LayoutGrid2d)base.SaveState();
            copy.CustomGrid = CustomGrid.DeepCopy(this);
            return copy;
        }

        internal override void RestoreState(object state)
        {
            base.RestoreState(state);
            CustomGrid.UpdateParameters();
        }

        /// <summary>
        /// A segment's curve in world coordinates, for the listing.
        /// </summary>
        protected string DescribeSegment(GridCustomSegment segment)
        {
            Matrix3d ecs = Ecs;
            Point3d World(Point2d p) => new Point3d(p.X, p.Y, 0).TransformBy(ecs);
            string number = segment.Attribute is AttributeUInt32 a ? a.AttributeNumber.ToString(CultureInfo.InvariantCulture) : "-";
            if (segment.Curve is CircularArc2d arc)
            {
                Point3d center = World(arc.Center);
                return "arc center " + Listing.Point(center) + " radius " + Listing.Number(arc.Radius) + " from " + Listing.Point(World(arc.StartPoint)) + " to " + Listing.Point(World(arc.EndPoint)) + " attribute " + number;
            }
            return "line from " + Listing.Point(World(segment.StartPoint)) + " to " + Listing.Point(World(segment.EndPoint)) + " attribute " + number;
        }
    }

    /// <summary>
    /// Named records of a drawing dictionary.
    /// </summary>
    public class DictionaryRecord : DBObject
    {
        public string Name { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// The drawing's multi-view block definitions, which label bubbles are drawn with.
    /// </summary>
    public class DictionaryMultiViewBlockDefinition
    {
        internal const string DictionaryName = "MultiViewBlockDefinitions";

        private readonly Database m_database;

        public DictionaryMultiViewBlockDefinition(Database db)
        {
            m_database = db;
        }

        public ObjectIdCollection Records
        {
            get
            {
                ObjectIdCollection ids = new ObjectIdCollection();
                if (m_database.Dictionaries.TryGetValue(DictionaryName, out List<DBObject> records))
                {
                    foreach (DBObject record in records)
                    {
                        ids.Add(record.ObjectId);
                    }
                }
                return ids;
            }
        }

        public ObjectId GetAt(string name)
        {
            if (m_database.Dictionaries.TryGetValue(DictionaryName, out List<DBObject> records))
            {
                foreach (DBObject record in records)
                {
                    if (((DictionaryRecord)record).Name == name)
                    {
                        return record.ObjectId;
                    }
                }
            }
            return ObjectId.Null;
        }

        public ObjectId AddNewRecord(string name, DictionaryRecord record)
        {
            record.Name = name;
            record.AddTo(m_database);
            if (!m_database.Dictionaries.TryGetValue(DictionaryName, out List<DBObject> records))
            {
                records = new List<DBObject>();
                m_database.Dictionaries[DictionaryName] = records;
            }
            records.Add(record);
            return record.ObjectId;
        }
    }

    /// <summary>
    /// The drawing's setup: display formats and scale.
    /// </summary>
    public class DrawingSetupVariables : DBObject
    {
        public int LinearDisplayFormat { get; set; } = 2;

        public int AngularDisplayFormat { get; set; } = 0;

        public double DwgScale { get; set; } = 100;

        /// <summary>
        /// createIfNotFound is ignored here: a missing setup object is always created. The host
        /// instead returns a null id when the flag is false and no setup exists.
        /// </summary>
        public static ObjectId GetInstance(Database db, bool createIfNotFound)
        {
            if (!db.Dictionaries.TryGetValue("DrawingSetup", out List<DBObject> list))
            {
                DrawingSetupVariables setup = new DrawingSetupVariables();
                setup.AddTo(db);
                list = new List<DBObject> { setup };
                db.Dictionaries["DrawingSetup"] = list;
            }
            return list[0].ObjectId;
        }
    }
}

namespace Autodesk.Aec.Structural.DatabaseServices
{
    public enum GridTypeEx
    {
        Rectangular,
        Radial
    }

    public enum LabelSortingStyle
    {
        Std,
        NoNumAtStart
    }

    /// <summary>
    /// The settings a grid carries for the plug-in's labels and lines.
    /// </summary>
    public class EnhancedGridData
    {
        public GridTypeEx GridType { get; set; }

        public bool IsEnhancedCustomGrid { get; set; }

        public bool IsXDirectionAscending { get; set; } = true;

        public bool IsYDirectionAscending { get; set; } = true;

        public bool GenerateLabelOnTop { get; set; }

        public bool GenerateLabelOnBottom { get; set; }

        public bool GenerateLabelOnLeft { get; set; }

        public bool GenerateLabelOnRight { get; set; }

        public double GridLineExtension { get; set; }

        public double GridEndExtension { get; set; }

        public double LabelExtension { get; set; }

        public string LabelStyleName { get; set; } = "";

        public bool IsMainBeforeSub { get; set; } = true;

        public char SplitCharacter { get; set; } = '.';

        public LabelSortingStyle XLabelSortingStyle { get; set; }

        public LabelSortingStyle YLabelSortingStyle { get; set; }

        public string StartLabelStringX { get; set; } = "1";

        public string StartLabelStringY { get; set; } = "A";

        public string SkipCharacters { get; set; } = "";

        public bool IsArcClockwise { get; set; }

        internal EnhancedGridData Copy()
        {
            return (EnhancedGridData)MemberwiseClone();
        }
    }

    /// <summary>
    /// The column grid entity.
    /// </summary>
    public class ColumnGrid : LayoutGrid2d
    {
        public EnhancedGridData EnhancedData { get; private set; } = new EnhancedGridData();

        internal override object SaveState()
        {
            ColumnGrid copy = (ColumnGrid)base.SaveState();
            copy.EnhancedData = EnhancedData.Copy();
            return copy;
        }

        public override string Describe()
        {
            EnhancedGridData d = EnhancedData;
            StringBuilder text = new StringBuilder();
            text.Append("location " + Listing.Point(Location) + " rotation " + Listing.Number(Rotation * 180 / Math.PI) + " type " + GridType + "/" + d.GridType);
            text.Append("\n    labels top " + d.GenerateLabelOnTop + " bottom " + d.GenerateLabelOnBottom + " left " + d.GenerateLabelOnLeft + " right " + d.GenerateLabelOnRight
                + ", X start " + d.StartLabelStringX + " " + d.XLabelSortingStyle + (d.IsXDirectionAscending ? " ascending" : " descending")
                + ", Y start " + d.StartLabelStringY + " " + d.YLabelSortingStyle + (d.IsYDirectionAscending ? " ascending" : " descending")
                + ", skip \"" + d.SkipCharacters + "\" split '" + d.SplitCharacter + "' main first " + d.IsMainBeforeSub
                + ", style \"" + d.LabelStyleName + "\" extensions line " + Listing.Number(d.GridLineExtension) + " end " + Listing.Number(d.GridEndExtension) + " label " + Listing.Number(d.LabelExtension)
                + (d.IsArcClockwise ? ", clockwise" : ""));
            foreach (GridCustomSegment segment in CustomGrid.Segments)
            {
                text.Append("\n    segment " + segment.Id + ": " + DescribeSegment(segment));
            }
            return text.ToString();
        }
    }
}

namespace Autodesk.Aec
{
    /// <summary>
    /// A tip window: a small borderless form showing the text.
    /// </summary>
    public class UiToolTip
    {
        private System.Windows.Forms.Form m_window;

        public void Show(int x, int y, string text)
        {
            Delete();
            System.Windows.Forms.Label label = new System.Windows.Forms.Label { Text = text, AutoSize = true, Padding = new System.Windows.Forms.Padding(4) };
            m_window = new System.Windows.Forms.Form
            {
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None,
                ShowInTaskbar = false,
                StartPosition = System.Windows.Forms.FormStartPosition.Manual,
                Location = new System.Drawing.Point(x, y),
                AutoSize = true,
                AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink,
                BackColor = System.Drawing.SystemColors.Info,
                TopMost = true
            };
            m_window.Controls.Add(label);
            m_window.Show();
        }

        public void Delete()
        {
            if (m_window != null)
            {
                m_window.Close();
                m_window = null;
            }
        }
    }
}
