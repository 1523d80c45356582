// Stands in for the CAD host's drawing database: an in-memory store of objects with
// transactions (Commit keeps, Abort rolls back), model space, and the entities the plug-in makes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Autodesk.Aec.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead,
        ForWrite
    }

    public enum AnnotativeStates
    {
        False,
        True,
        NotApplicable
    }

    public struct ObjectId
    {
        private readonly DBObject m_object;

        internal ObjectId(DBObject obj)
        {
            m_object = obj;
        }

        public static ObjectId Null => new ObjectId(null);

        public bool IsNull => m_object == null;

        public bool IsErased => m_object != null && m_object.IsErased;

        internal DBObject Object => m_object;

        public static bool operator ==(ObjectId a, ObjectId b) => a.m_object == b.m_object;

        public static bool operator !=(ObjectId a, ObjectId b) => a.m_object != b.m_object;

        public override bool Equals(object obj) => obj is ObjectId id && id == this;

        public override int GetHashCode() => m_object == null ? 0 : m_object.Handle;

        public override string ToString() => m_object == null ? "(null)" : "(" + m_object.Handle + ")";
    }

    /// <summary>
    /// How the listing writes numbers and points.
    /// </summary>
    internal static class Listing
    {
        internal static string Number(double v)
        {
            double r = Math.Round(v, 6);
            return (r == 0 ? 0 : r).ToString("0.######", CultureInfo.InvariantCulture);
        }

        internal static string Point(Point3d p)
        {
            return "(" + Number(p.X) + "," + Number(p.Y) + "," + Number(p.Z) + ")";
        }
    }

    public class ObjectIdCollection : List<ObjectId>
    {
    }

    public class DBObject : IDisposable
    {
        private static int s_nextHandle = 1;

        /// <summary>
        /// The number the object is listed under once it is in a database.
        /// </summary>
        public int Handle { get; private set; }

        public Database Database { get; internal set; }

        public ObjectId ObjectId => Database == null ? ObjectId.Null : new ObjectId(this);

        public ObjectId Id => ObjectId;

        public bool IsErased { get; internal set; }

        internal void AddTo(Database db)
        {
            Database = db;
            Handle = s_nextHandle++;
        }

        /// <summary>
        /// Marks the object erased at once, with no check that it is open for write, which AutoCAD
        /// requires before Erase.
        /// </summary>
        public void Erase()
        {
            IsErased = true;
        }

        /// <summary>
        /// Does nothing here, whereas in AutoCAD disposing a DBObject releases the native object
        /// behind the wrapper.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// A copy of the object's state, taken when a transaction opens it for write.
        /// </summary>
        internal virtual object SaveState()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Puts back the state SaveState took.
        /// </summary>
        internal virtual void RestoreState(object state)
        {
            for (Type t = GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(this, f.GetValue(state));
                }
            }
        }
    }

    public abstract class Entity : DBObject
    {
        public string Layer { get; set; } = "0";

        /// <summary>
        /// The entity's coordinate system: its plane's axes by the arbitrary axis rule.
        /// </summary>
        public virtual Matrix3d Ecs
        {
            get
            {
                Vector3d normal = EcsNormal;
                Vector3d x = Plane.ArbitraryXAxis(normal);
                return Matrix3d.AlignCoordinateSystem(Point3d.Origin, x, normal.CrossProduct(x), normal);
            }
        }

        internal virtual Vector3d EcsNormal => Vector3d.ZAxis;

        public void SetLayer(string layer)
        {
            Layer = layer;
        }

        public void SetDatabaseDefaults()
        {
            SetDatabaseDefaults(Application.DocumentManager.MdiActiveDocument.Database);
        }

        /// <summary>
        /// Only the layer is copied here, whereas AutoCAD also applies the drawing's current color,
        /// linetype, linetype scale, lineweight and plot style.
        /// </summary>
        public virtual void SetDatabaseDefaults(Database db)
        {
            Layer = db.Clayer;
        }

        public abstract void TransformBy(Matrix3d transform);

        /// <summary>
        /// How far a point lies from the entity, for picking.
        /// </summary>
        public virtual double DistanceTo(Point3d point)
        {
            return double.MaxValue;
        }

        /// <summary>
        /// The values the host's listing prints for the entity.
        /// </summary>
        public virtual string Describe()
        {
            return "";
        }
    }

    public abstract class Curve : Entity
    {
        public abstract Point3d StartPoint { get; set; }

        public abstract Point3d EndPoint { get; set; }

        public abstract double StartParam { get; }

        public abstract double EndParam { get; }

        public abstract Point3d GetPointAtParameter(double value);

        public abstract Point3d GetClosestPointTo(Point3d point, bool extend);
    }

    public class Line : Curve
    {
        public Line()
        {
        }

        public Line(Point3d start, Point3d end)
        {
            StartPoint = start;
            EndPoint = end;
        }

        public override Point3d StartPoint { get; set; }

        public override Point3d EndPoint { get; set; }

        public override double StartParam => 0;

        public override double EndParam => StartPoint.DistanceTo(EndPoint);

        public override Point3d GetPointAtParameter(double value)
        {
            return StartPoint + value * (EndPoint - StartPoint).GetNormal();
        }

        public override Point3d GetClosestPointTo(Point3d point, bool extend)
        {
            return extend ? new Line3d(StartPoint, EndPoint).GetClosestPointTo(point).Point : new LineSegment3d(StartPoint, EndPoint).GetClosestPointTo(point).Point;
        }

        public override void TransformBy(Matrix3d transform)
        {
            StartPoint = StartPoint.TransformBy(transform);
            EndPoint = EndPoint.TransformBy(transform);
        }

        public override double DistanceTo(Point3d point)
        {
            return GetClosestPointTo(point, false).DistanceTo(point);
        }

        public override string Describe()
        {
            return "from " + Listing.Point(StartPoint) + " to " + Listing.Point(EndPoint);
        }
    }

    /// <summary>
    /// Counter-clockwise arc about its normal; angles are measured in its plane from the plane's
    /// X axis and the parameter is the angle.
    /// </summary>
    public class Arc : Curve
    {
        public Arc()
        {
            Normal = Vector3d.ZAxis;
        }

        public Arc(Point3d center, Vector3d normal, double radius, double startAngle, double endAngle)
        {
            Center = center;
            Normal = normal;
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        public Point3d Center { get; set; }

        public Vector3d Normal { get; set; }

        public double Radius { get; set; }

        public double StartAngle { get; set; }

        public double EndAngle { get; set; }

        internal override Vector3d EcsNormal => Normal;

        public override double StartParam => StartAngle;

        public override double EndParam => EndAngle < StartAngle ? EndAngle + 2 * Math.PI : EndAngle;

        public override Point3d StartPoint
        {
            get => GetPointAtParameter(StartAngle);
            set => throw new NotSupportedException();
        }

        public override Point3d EndPoint
        {
            get => GetPointAtParameter(EndAngle);
            set => throw new NotSupportedException();
        }

        public override Point3d GetPointAtParameter(double value)
        {
            CoordinateSystem3d cs = Ecs.CoordinateSystem3d;
            return Center + Radius * (Math.Cos(value) * cs.Xaxis + Math.Sin(value) * cs.Yaxis);
        }

        public override Point3d GetClosestPointTo(Point3d point, bool extend)
        {
            double a = AngleOf(point);
            double start = StartParam, end = EndParam;
            while (a < start)
            {
                a += 2 * Math.PI;
            }
            if (!extend && a > end)
            {
                return GetPointAtParameter(start).DistanceTo(point) <= GetPointAtParameter(end).DistanceTo(point) ? GetPointAtParameter(start) : GetPointAtParameter(end);
            }
            return GetPointAtParameter(a);
        }

        public override void TransformBy(Matrix3d transform)
        {
            Point3d start = StartPoint.TransformBy(transform);
            Point3d end = EndPoint.TransformBy(transform);
            Center = Center.TransformBy(transform);
            Normal = Normal.TransformBy(transform).GetNormal();
            Radius = start.DistanceTo(Center);
            StartAngle = AngleOf(start);
            EndAngle = AngleOf(end);
        }

        public override double DistanceTo(Point3d point)
        {
            return GetClosestPointTo(point, false).DistanceTo(point);
        }

        private double AngleOf(Point3d point)
        {
            CoordinateSystem3d cs = Ecs.CoordinateSystem3d;
            Vector3d v = point - Center;
            double a = Math.Atan2(v.DotProduct(cs.Yaxis), v.DotProduct(cs.Xaxis));
            return a < 0 ? a + 2 * Math.PI : a;
        }

        public override string Describe()
        {
            return "center " + Listing.Point(Center) + " radius " + Listing.Number(Radius) + " angles " + Listing.Number(StartAngle * 180 / Math.PI) + " to " + Listing.Number(EndAngle * 180 / Math.PI);
        }
    }

    public class DimStyleTableRecord : DBObject
    {
        public string Name { get; set; }

        public double Dimscale { get; set; } = 1;

        public int Dimdec { get; set; } = 0;

        public int Dimadec { get; set; } = 0;
    }

    public abstract class Dimension : Entity
    {
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;

        public ObjectId DimensionStyle { get; set; }

        public string DimensionText { get; set; } = "";

        public double Dimscale { get; set; } = 1;

        public int Dimlunit { get; set; } = 2;

        public int Dimaunit { get; set; } = 0;

        public int Dimdec { get; set; } = 4;

        public int Dimadec { get; set; } = 0;

        public AnnotativeStates Annotative { get; set; } = AnnotativeStates.False;

        public bool DynamicDimension { get; set; }

        internal override Vector3d EcsNormal => Normal;

        /// <summary>
        /// The measured distance, or angle in radians.
        /// </summary>
        public abstract double Measurement { get; }

        public override void SetDatabaseDefaults(Database db)
        {
            base.SetDatabaseDefaults(db);
            DimensionStyle = db.Dimstyle;
            SetDimstyleData(db.Dimstyle.Object as DimStyleTableRecord);
        }

        public void SetDimstyleData(DimStyleTableRecord style)
        {
            if (style != null)
            {
                Dimscale = style.Dimscale;
                Dimdec = style.Dimdec;
                Dimadec = style.Dimadec;
            }
        }

        public RXClass GetRXClass()
        {
            return RXClass.GetClass(GetType());
        }
    }

    /// <summary>
    /// Linear dimension measured along the direction at Rotation from the X axis of its plane.
    /// </summary>
    public class RotatedDimension : Dimension
    {
        public RotatedDimension()
        {
        }

        public RotatedDimension(double rotation, Point3d line1Point, Point3d line2Point, Point3d dimensionLinePoint, string dimensionText, ObjectId dimensionStyle)
        {
            Rotation = rotation;
            XLine1Point = line1Point;
            XLine2Point = line2Point;
            DimLinePoint = dimensionLinePoint;
            DimensionText = dimensionText;
            DimensionStyle = dimensionStyle;
        }

        public double Rotation { get; set; }

        public Point3d XLine1Point { get; set; }

        public Point3d XLine2Point { get; set; }

        public Point3d DimLinePoint { get; set; }

        private Vector3d Direction
        {
            get
            {
                CoordinateSystem3d cs = Ecs.CoordinateSystem3d;
                return Math.Cos(Rotation) * cs.Xaxis + Math.Sin(Rotation) * cs.Yaxis;
            }
        }

        public override double Measurement => Math.Abs((XLine2Point - XLine1Point).DotProduct(Direction));

        public override void TransformBy(Matrix3d transform)
        {
            Vector3d direction = Direction.TransformBy(transform);
            XLine1Point = XLine1Point.TransformBy(transform);
            XLine2Point = XLine2Point.TransformBy(transform);
            DimLinePoint = DimLinePoint.TransformBy(transform);
            Normal = Normal.TransformBy(transform).GetNormal();
            Rotation = Plane.ArbitraryXAxis(Normal).GetAngleTo(direction, Normal);
        }

        public override string Describe()
        {
            return "from " + Listing.Point(XLine1Point) + " to " + Listing.Point(XLine2Point) + " line at " + Listing.Point(DimLinePoint) + " measurement " + Listing.Number(Measurement);
        }
    }

    /// <summary>
    /// Angular dimension of the angle at CenterPoint between its two extension points, on the
    /// side of ArcPoint.
    /// </summary>
    public class Point3AngularDimension : Dimension
    {
        public Point3AngularDimension()
        {
        }

        public Point3AngularDimension(Point3d centerPoint, Point3d xLine1Point, Point3d xLine2Point, Point3d arcPoint, string dimensionText, ObjectId dimensionStyle)
        {
            CenterPoint = centerPoint;
            XLine1Point = xLine1Point;
            XLine2Point = xLine2Point;
            ArcPoint = arcPoint;
            DimensionText = dimensionText;
            DimensionStyle = dimensionStyle;
        }

        public Point3d CenterPoint { get; set; }

        public Point3d XLine1Point { get; set; }

        public Point3d XLine2Point { get; set; }

        public Point3d ArcPoint { get; set; }

        public override double Measurement
        {
            get
            {
                Vector3d v1 = XLine1Point - CenterPoint, v2 = XLine2Point - CenterPoint, va = ArcPoint - CenterPoint;
                double a2 = v1.GetAngleTo(v2, Normal);
                // The arc point picks the side: the angle between the lines or its complement.
                if (va.Length > 0 && v1.GetAngleTo(va, Normal) > a2)
                {
                    return 2 * Math.PI - a2;
                }
                return a2;
            }
        }

        public override void TransformBy(Matrix3d transform)
        {
            CenterPoint = CenterPoint.TransformBy(transform);
            XLine1Point = XLine1Point.TransformBy(transform);
            XLine2Point = XLine2Point.TransformBy(transform);
            ArcPoint = ArcPoint.TransformBy(transform);
            Normal = Normal.TransformBy(transform).GetNormal();
        }

        public override string Describe()
        {
            return "center " + Listing.Point(CenterPoint) + " from " + Listing.Point(XLine1Point) + " to " + Listing.Point(XLine2Point) + " arc at " + Listing.Point(ArcPoint) + " measurement " + Listing.Number(Measurement * 180 / Math.PI) + " degrees";
        }
    }

    public class BlockTableRecord : DBObject
    {
        public const string ModelSpace = "*Model_Space";

        public string Name { get; set; }

        internal List<Entity> Entities { get; } = new List<Entity>();

        /// <summary>
        /// The record need not be open for write, unlike AutoCAD. The entity is registered with the
        /// innermost open transaction right here, so Abort erases it again; AutoCAD leaves that
        /// step to AddNewlyCreatedDBObject.
        /// </summary>
        public ObjectId AppendEntity(Entity entity)
        {
            entity.AddTo(Database);
            Entities.Add(entity);
            TransactionManager.Current?.Created(entity, this);
            return entity.ObjectId;
        }

        internal override object SaveState()
        {
            return new List<Entity>(Entities);
        }

        internal override void RestoreState(object state)
        {
            Entities.Clear();
            Entities.AddRange((List<Entity>)state);
        }
    }

    public class BlockTable : DBObject
    {
        internal Dictionary<string, BlockTableRecord> Records { get; } = new Dictionary<string, BlockTableRecord>();

        public ObjectId this[string name] => Records[name].ObjectId;
    }

    /// <summary>
    /// A drawing: model space, the current layer and dimension style, and the named dictionaries
    /// the plug-in reads. A new drawing is metric.
    /// </summary>
    public class Database
    {
        private readonly BlockTable m_blockTable = new BlockTable();

        public Database()
        {
            TransactionManager = new TransactionManager(this);
            m_blockTable.AddTo(this);
            BlockTableRecord modelSpace = new BlockTableRecord { Name = BlockTableRecord.ModelSpace };
            modelSpace.AddTo(this);
            m_blockTable.Records[BlockTableRecord.ModelSpace] = modelSpace;
            DimStyleTableRecord standard = new DimStyleTableRecord { Name = "Standard" };
            standard.AddTo(this);
            Dimstyle = standard.ObjectId;
            // Label bubble definitions besides the one the plug-in adds, so there is a style to choose.
            DictionaryMultiViewBlockDefinition bubbles = new DictionaryMultiViewBlockDefinition(this);
            bubbles.AddNewRecord("Hexagon Bubble", new DictionaryRecord { Description = "Hexagonal label bubble" });
            bubbles.AddNewRecord("Square Bubble", new DictionaryRecord { Description = "Square label bubble" });
        }

        public TransactionManager TransactionManager { get; }

        public ObjectId BlockTableId => m_blockTable.ObjectId;

        public ObjectId Dimstyle { get; set; }

        public double Dimscale { get; set; } = 1;

        public string Clayer { get; set; } = "0";

        public double Elevation { get; set; }

        /// <summary>
        /// Millimetres, as a metric drawing holds them.
        /// </summary>
        public bool IsImperial { get; set; }

        /// <summary>
        /// Named objects of the drawing's dictionaries, by dictionary name.
        /// </summary>
        internal Dictionary<string, List<DBObject>> Dictionaries { get; } = new Dictionary<string, List<DBObject>>();

        public IEnumerable<Entity> ModelSpaceEntities
        {
            get
            {
                foreach (Entity e in m_blockTable.Records[BlockTableRecord.ModelSpace].Entities)
                {
                    if (!e.IsErased)
                    {
                        yield return e;
                    }
                }
            }
        }

        /// <summary>
        /// The dimension class is ignored and the current style itself comes back, whereas AutoCAD
        /// looks up that style's child style for the given dimension class.
        /// </summary>
        public DimStyleTableRecord GetDimensionStyleChildData(RXClass dimensionClass)
        {
            return Dimstyle.Object as DimStyleTableRecord;
        }
    }

    public class TransactionManager
    {
        private readonly Database m_database;
        private readonly List<Transaction> m_open = new List<Transaction>();

        internal TransactionManager(Database db)
        {
            m_database = db;
        }

        /// <summary>
        /// The innermost open transaction of the active drawing, if any.
        /// </summary>
        internal static Transaction Current
        {
            get
            {
                TransactionManager tm = Application.DocumentManager.MdiActiveDocument?.Database.TransactionManager;
                return tm == null || tm.m_open.Count == 0 ? null : tm.m_open[tm.m_open.Count - 1];
            }
        }

        public Transaction StartTransaction()
        {
            Transaction t = new Transaction(this);
            m_open.Add(t);
            return t;
        }

        internal void Ended(Transaction t)
        {
            m_open.Remove(t);
        }

        /// <summary>
        /// Does nothing here, whereas AutoCAD queues the changed objects' graphics for redraw.
        /// </summary>
        public void QueueForGraphicsFlush()
        {
        }
    }

    public class Transaction : IDisposable
    {
        private readonly TransactionManager m_manager;
        private readonly Dictionary<DBObject, object> m_saved = new Dictionary<DBObject, object>();
        private readonly List<DBObject> m_created = new List<DBObject>();
        private bool m_ended;

        internal Transaction(TransactionManager manager)
        {
            m_manager = manager;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            DBObject obj = id.Object;
            if (obj == null)
            {
                throw new Runtime.Exception(ErrorStatus.NullObjectId);
            }
            if (obj.IsErased)
            {
                throw new Runtime.Exception(ErrorStatus.WasErased);
            }
            if (mode == OpenMode.ForWrite)
            {
                Keep(obj);
            }
            return obj;
        }

        internal void Keep(DBObject obj)
        {
            if (!m_saved.ContainsKey(obj))
            {
                m_saved[obj] = new object[] { obj.SaveState(), obj.IsErased };
            }
        }

        internal void Created(DBObject obj, BlockTableRecord owner)
        {
            Keep(owner);
            m_created.Add(obj);
        }

        /// <summary>
        /// Does nothing with its arguments. In AutoCAD this call hands a new object to the
        /// transaction; here AppendEntity has already recorded it.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
        }

        public void Commit()
        {
            m_ended = true;
            m_manager.Ended(this);
        }

        /// <summary>
        /// Puts every object opened for write back as it was, and removes what was added.
        /// </summary>
        public void Abort()
        {
            if (m_ended)
            {
                return;
            }
            m_ended = true;
            foreach (KeyValuePair<DBObject, object> saved in m_saved)
            {
                object[] state = (object[])saved.Value;
                saved.Key.RestoreState(state[0]);
                saved.Key.IsErased = (bool)state[1];
            }
            foreach (DBObject obj in m_created)
            {
                obj.IsErased = true;
            }
            m_manager.Ended(this);
        }

        public void Dispose()
        {
            Abort();
        }
    }
}
