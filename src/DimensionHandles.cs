/*
 * Builds drag jigs that place dimensions on a column grid. The arc and rectangle jigs each open
 * the grid in a transaction, read two segments by id, and set a rotated dimension. Its extension
 * points go on the segment ends nearest the pick, and its angle is measured from the grid's
 * rotated x axis. The axis jig drags the arc point of a three-point angular dimension. In every
 * jig, Sampler projects the cursor along the view direction onto the dimension's plane and stores
 * it in m_currentPoint, and Update copies that stored point into the dimension. GetDimPoint and
 * AddSimilar read or set the placement point through DimEntityJigEx.
 */
#region Using directives

using System;
using System.Text;

using Autodesk.AutoCAD.EditorInput;
using Dim = Autodesk.AutoCAD.DatabaseServices.RotatedDimension;

#endregion

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// Jig that dimensions between the ends of two circular-arc grid segments; the dimension line
    /// runs along the first arc's radial direction at its chosen end.
    /// </summary>
    public class DimensionOffsetJigArc : EntityJig, DimEntityJigEx
    {
        #region Private variable definitions

        /// <summary>
        /// Radial line from the chosen end of the first arc, pointing outward, as long as that
        /// arc's radius; GetDimPoint snaps to its infinite extension.
        /// </summary>
        private Autodesk.AutoCAD.DatabaseServices.Line m_line1;
        /// <summary>
        /// Line at the chosen end of the second arc, built with the first arc's radial vector, so
        /// both lines share direction and length.
        /// </summary>
        private Autodesk.AutoCAD.DatabaseServices.Line m_line2;

        #endregion

        #region Private data
        /// <summary>
        /// Last cursor point accepted by Sampler, after projection and elevation shift; holds the
        /// default origin until the first sample.
        /// </summary>
        Autodesk.AutoCAD.Geometry.Point3d m_currentPoint;
        #endregion

        #region Constructor

        /// <summary>
        /// Reads the grid in its own transaction and sets up the dimension. Any exception is caught
        /// below, including a segment that is not a circular arc: its message is printed and the
        /// transaction aborted. The exception is not rethrown, so construction still completes.
        /// </summary>
        public DimensionOffsetJigArc(Autodesk.AutoCAD.DatabaseServices.ObjectId gridId, Int32 segmentId1, Int32 segmentId2, Autodesk.AutoCAD.Geometry.Point3d pickPoint)
            : base(new Dim())
        {
            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Autodesk.AutoCAD.DatabaseServices.Database database = doc.Database;
            Autodesk.AutoCAD.EditorInput.Editor ed = doc.Editor;

            Autodesk.AutoCAD.DatabaseServices.Transaction trans = doc.TransactionManager.StartTransaction();

            try
            {
                Autodesk.Aec.Structural.DatabaseServices.ColumnGrid axis = trans.GetObject(gridId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead, false) as Autodesk.Aec.Structural.DatabaseServices.ColumnGrid;

                GridCustomColumnEx column = GridCustomColumnEx.CreateFrom(axis);
                Autodesk.Aec.DatabaseServices.GridCustomSegment seg1 = column.GetSegmentFromId(segmentId1);
                Autodesk.Aec.DatabaseServices.GridCustomSegment seg2 = column.GetSegmentFromId(segmentId2);

                Autodesk.AutoCAD.Geometry.CircularArc2d line1 = seg1.Curve as Autodesk.AutoCAD.Geometry.CircularArc2d;
                Autodesk.AutoCAD.Geometry.CircularArc2d line2 = seg2.Curve as Autodesk.AutoCAD.Geometry.CircularArc2d;

                // Both segments must be circular arcs; the thrown message reaches the command line
                // through the catch block.
                if (line1 == null || line2 == null)
                {
                    throw new InvalidProgramException("Axis dimension offset jig error - invalid line.");
                }
                // Segment coordinates are 2D in the grid's ECS, so each endpoint is given z = 0
                // and transformed into world coordinates.
                Autodesk.AutoCAD.Geometry.Point3d l1P1 =
                    new Autodesk.AutoCAD.Geometry.Point3d(line1.StartPoint.X, line1.StartPoint.Y, 0).TransformBy(axis.Ecs);
                Autodesk.AutoCAD.Geometry.Point3d l1P2 =
                    new Autodesk.AutoCAD.Geometry.Point3d(line1.EndPoint.X, line1.EndPoint.Y, 0).TransformBy(axis.Ecs);
                Autodesk.AutoCAD.Geometry.Plane gridPlane = new Autodesk.AutoCAD.Geometry.Plane(axis.Location, axis.Normal);

                // The pick is moved along the view direction onto the grid plane, so its distances
                // to the endpoints are measured in that plane.
                pickPoint = pickPoint.Project(gridPlane, AecColumnGridExUtilities.GetViewDir());
                Autodesk.AutoCAD.Geometry.Point3d ls1 = l1P1;
                // Chooses the first arc's end nearest the pick; the comparison is strict, so a tie
                // chooses the end point. E.g. a pick 2 units from the start and 5 from the end
                // chooses the start.
                if (l1P1.DistanceTo(pickPoint) < l1P2.DistanceTo(pickPoint))
                {
                    ls1 = l1P1;
                }
                else
                {
                    ls1 = l1P2;
                }
                // The chosen end goes back into ECS so the arc centre can be subtracted. This
                // gives the radial vector, whose length equals the radius, and that vector is then
                // turned into world space.
                Autodesk.AutoCAD.Geometry.Point2d l1Q = ls1.TransformBy(axis.Ecs.Inverse()).ToPoint2d();
                Autodesk.AutoCAD.Geometry.Vector2d diff1 = l1Q - line1.Center;
                Autodesk.AutoCAD.Geometry.Vector3d leaderLength1 = new Autodesk.AutoCAD.Geometry.Vector3d(diff1.X, diff1.Y, 0).TransformBy(axis.Ecs);

                m_line1 = new Autodesk.AutoCAD.DatabaseServices.Line(ls1, ls1 + leaderLength1);

                Autodesk.AutoCAD.Geometry.Point3d l2P1 =
                    new Autodesk.AutoCAD.Geometry.Point3d(line2.StartPoint.X, line2.StartPoint.Y, 0).TransformBy(axis.Ecs);
                Autodesk.AutoCAD.Geometry.Point3d l2P2 =
                    new Autodesk.AutoCAD.Geometry.Point3d(line2.EndPoint.X, line2.EndPoint.Y, 0).TransformBy(axis.Ecs);

                Autodesk.AutoCAD.Geometry.Point3d ls2 = l2P1;
                // The second arc's end is chosen by nearness to the first chosen end, not to the
                // pick, so the two extension points form the adjacent pair of ends.
                if (l2P1.DistanceTo(ls1) < l2P2.DistanceTo(ls1))
                {
                    ls2 = l2P1;
                }
                else
                {
                    ls2 = l2P2;
                }
                m_line2 = new Autodesk.AutoCAD.DatabaseServices.Line(ls2, ls2 + leaderLength1);

                // The dimension is moved into the grid's coordinate system before its points,
                // angle and normal are set.
                DimensionToAdd.TransformBy(axis.Ecs);

                DimensionToAdd.XLine1Point = ls1;
                DimensionToAdd.XLine2Point = ls2;

                // Rotation reference (cos r, -sin r, 0) in ECS. E.g. r = 0 gives (1,0,0). The
                // dimension rotation is the angle from it to the radial vector about the grid
                // normal, so the measured distance is taken along that radial direction.
                Autodesk.AutoCAD.Geometry.Vector3d xAxis = new Autodesk.AutoCAD.Geometry.Vector3d(Math.Cos(axis.Rotation), -Math.Sin(axis.Rotation), 0);

                xAxis = xAxis.TransformBy(axis.Ecs);

                DimensionToAdd.Rotation = xAxis.GetAngleTo(leaderLength1, axis.Normal);

                DimensionToAdd.Normal = axis.Normal;

                trans.Commit();

                JigUtilities.initializeDimensionStyle(DimensionToAdd);
            }
            catch (System.Exception ex)
            {
                // A null message prints as empty text; after the abort, the dimension keeps
                // whatever settings were made before the failing step.
                ed.WriteMessage(ex.Message ?? "");
                trans.Abort();
                return;
            }
        }
        #endregion

        #region Access to adding dimension

        /// <summary>
        /// The base was constructed with a RotatedDimension, so this cast returns the jig's own
        /// entity.
        /// </summary>
        public Autodesk.AutoCAD.DatabaseServices.RotatedDimension DimensionToAdd
        {
            get
            {
                return Entity as Autodesk.AutoCAD.DatabaseServices.RotatedDimension;
            }
        }
        #endregion

        #region Jig overrides

        /// <summary>
        /// Only the dimension line point follows the cursor; the extension points fixed in the
        /// constructor stay put.
        /// </summary>
        protected override bool Update()
        {
            DimensionToAdd.DimLinePoint = m_currentPoint;
            return (true);
        }

        /// <summary>
        /// Prompts for a point, accepting 3D input and an empty reply. Any status other than OK,
        /// including the empty reply, cancels the drag.
        /// </summary>
        protected override SamplerStatus Sampler(Autodesk.AutoCAD.EditorInput.JigPrompts prompts)
        {
            Autodesk.AutoCAD.EditorInput.JigPromptPointOptions options = new Autodesk.AutoCAD.EditorInput.JigPromptPointOptions();
            options.UserInputControls = Autodesk.AutoCAD.EditorInput.UserInputControls.Accept3dCoordinates | Autodesk.AutoCAD.EditorInput.UserInputControls.NoNegativeResponseAccepted | Autodesk.AutoCAD.EditorInput.UserInputControls.NullResponseAccepted;
            options.Message = "\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_DIMENSION_POINT_SELECT");

            Autodesk.AutoCAD.EditorInput.PromptPointResult result = prompts.AcquirePoint(options);
            // Check if we get a point back
            if (result.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
            {
                Autodesk.AutoCAD.Geometry.Point3d currentPoint = result.Value;
                // Elevation is read from the raw cursor point before projection and is added back
                // after it.
                double z1 = Aec.ColumnGridEx.AecColumnGridExUtilities.GetCurrentElevation(currentPoint);

                // Projects along the view direction onto the plane through the first extension
                // point with the dimension's normal, then shifts by the elevation along that
                // direction. An elevation of 0 leaves the point in the plane.
                Autodesk.AutoCAD.Geometry.Plane dimPlane = new Autodesk.AutoCAD.Geometry.Plane(DimensionToAdd.XLine1Point, DimensionToAdd.Normal);
                currentPoint = currentPoint.Project(dimPlane, AecColumnGridExUtilities.GetViewDir());
                currentPoint += z1 * AecColumnGridExUtilities.GetViewDir();

                // An unchanged point returns NoChange, so Update and a redraw are skipped.
                if (m_currentPoint == currentPoint)
                {
                    return (SamplerStatus.NoChange);
                }
                else
                {
                    m_currentPoint = currentPoint;
                    return (SamplerStatus.OK);
                }
            }
            else
            {
                return (SamplerStatus.Cancel);
            }
        }

        /// <summary>
        /// Explicit interface members hand the dimension entity and this jig to code that works
        /// through DimEntityJigEx.
        /// </summary>
        Autodesk.AutoCAD.DatabaseServices.Entity DimEntityJigEx.GetEntity()
        {
            return base.Entity;
        }

        EntityJig DimEntityJigEx.Jig
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Returns the foot of the perpendicular from m_currentPoint onto m_line1 extended both
        /// ways, so the result lies on the radial line through the first arc's chosen end.
        /// </summary>
        public Autodesk.AutoCAD.Geometry.Point3d GetDimPoint()
        {
            Autodesk.AutoCAD.Geometry.Point2d ptOrign = new Autodesk.AutoCAD.Geometry.Point2d(m_currentPoint.X, m_currentPoint.Y);
            return m_line1.GetClosestPointTo(m_currentPoint, true);
        }

        /// <summary>
        /// Sets the dimension line point directly, without prompting and without changing
        /// m_currentPoint.
        /// </summary>
        public void AddSimilar(AutoCAD.Geometry.Point3d point)
        {
            DimensionToAdd.DimLinePoint = point;
        }

        #endregion
    }
    /// <summary>
    /// Jig whose cursor sets the arc point of a three-point angular dimension, with its own Drag
    /// that adds the dimension on success.
    /// </summary>
    public class DimensionOffsetJigAxis : EntityJig, DimEntityJigEx
    {
        #region Private variable definitions

        private Autodesk.AutoCAD.DatabaseServices.Line m_line1;
        private Autodesk.AutoCAD.DatabaseServices.Line m_line2;

        #endregion

        #region Private data
        /// <summary>
        /// Last projected cursor point from Sampler; Update and GetDimPoint read it.
        /// </summary>
        Autodesk.AutoCAD.Geometry.Point3d m_currentPoint;
        #endregion

        #region Access to adding dimension

        public Autodesk.AutoCAD.DatabaseServices.Point3AngularDimension DimensionToAdd
        {
            get
            {
                return Entity as Autodesk.AutoCAD.DatabaseServices.Point3AngularDimension;
            }
        }
        #endregion

        #region Jig overrides

        /// <summary>
        /// Moves only the arc point, which sets where the angular dimension's arc is drawn.
        /// </summary>
        protected override bool Update()
        {
            DimensionToAdd.ArcPoint = m_currentPoint;
            return (true);
        }

        /// <summary>
        /// Unlike the rotated-dimension jigs, the cursor is projected onto the plane through the
        /// dimension's centre point, and no elevation shift is added.
        /// </summary>
        protected override SamplerStatus Sampler(Autodesk.AutoCAD.EditorInput.JigPrompts prompts)
        {
            Autodesk.AutoCAD.EditorInput.JigPromptPointOptions options = new Autodesk.AutoCAD.EditorInput.JigPromptPointOptions();
            options.UserInputControls = Autodesk.AutoCAD.EditorInput.UserInputControls.Accept3dCoordinates | Autodesk.AutoCAD.EditorInput.UserInputControls.NoNegativeResponseAccepted | Autodesk.AutoCAD.EditorInput.UserInputControls.NullResponseAccepted;
            options.Message = "\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_DIMENSION_POINT_SELECT");

            Autodesk.AutoCAD.EditorInput.PromptPointResult result = prompts.AcquirePoint(options);
            // Check if we get a point back
            if (result.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
            {
                Autodesk.AutoCAD.Geometry.Point3d currentPoint = result.Value;

                Autodesk.AutoCAD.Geometry.Plane dimPlane = new Autodesk.AutoCAD.Geometry.Plane(DimensionToAdd.CenterPoint, DimensionToAdd.Normal);
                currentPoint = currentPoint.Project(dimPlane, AecColumnGridExUtilities.GetViewDir());
                // Identical points return NoChange to skip Update; a prompt status other than OK
                // cancels.
                if (m_currentPoint == currentPoint)
                {
                    return (SamplerStatus.NoChange);
                }
                else
                {
                    m_currentPoint = currentPoint;
                    return (SamplerStatus.OK);
                }
            }
            else
            {
                return (SamplerStatus.Cancel);
            }
        }

        /// <summary>
        /// Runs the drag in the active editor. Only an OK result adds the dimension through
        /// JigUtilities.AddDimension with true; any other result, cancel included, returns Error
        /// and adds nothing.
        /// </summary>
        public Autodesk.AutoCAD.EditorInput.PromptStatus Drag()
        {
            Autodesk.AutoCAD.EditorInput.PromptResult pr = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.Drag(this);
            if (pr.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
            {
                JigUtilities.AddDimension(DimensionToAdd,true);
                return (Autodesk.AutoCAD.EditorInput.PromptStatus.OK);
            }
            else
            {
                return Autodesk.AutoCAD.EditorInput.PromptStatus.Error;
            }
        }

        Autodesk.AutoCAD.DatabaseServices.Entity DimEntityJigEx.GetEntity()
        {
            return base.Entity;
        }
        /// <summary>
        /// Returns the stored cursor point unchanged, unlike the arc jig's projection onto a line.
        /// </summary>
        public Autodesk.AutoCAD.Geometry.Point3d GetDimPoint()
        {
            return m_currentPoint;
        }

        /// <summary>
        /// Public property that satisfies the interface's Jig member implicitly.
        /// </summary>
        public Autodesk.AutoCAD.EditorInput.EntityJig Jig
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Sets the arc point directly, bypassing Sampler and leaving m_currentPoint as it was.
        /// </summary>
        public void AddSimilar(AutoCAD.Geometry.Point3d point)
        {
            DimensionToAdd.ArcPoint = point;
        }
        #endregion
    }
    /// <summary>
    /// Jig that dimensions the perpendicular spacing between two parallel straight grid segments.
    /// </summary>
    public class DimensionOffsetJigRectangle : EntityJig, DimEntityJigEx
    {
        #region Private variable definitions

        /// <summary>
        /// Full first segment in world coordinates, built from its ECS endpoints.
        /// </summary>
        private Autodesk.AutoCAD.DatabaseServices.Line m_line1;
        private Autodesk.AutoCAD.DatabaseServices.Line m_line2;

        #endregion

        #region Private data
        Autodesk.AutoCAD.Geometry.Point3d m_currentPoint;
        #endregion

        #region Constructor

        /// <summary>
        /// Same transaction and catch pattern as the arc jig: failures are printed, the transaction
        /// is aborted, and construction still completes.
        /// </summary>
        public DimensionOffsetJigRectangle(Autodesk.AutoCAD.DatabaseServices.ObjectId gridId, Int32 segmentId1, Int32 segmentId2, Autodesk.AutoCAD.Geometry.Point3d pickPoint)
            : base(new Dim())
        {

            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Autodesk.AutoCAD.DatabaseServices.Database database = doc.Database;
            Autodesk.AutoCAD.EditorInput.Editor ed = doc.Editor;

            Autodesk.AutoCAD.DatabaseServices.Transaction trans = doc.TransactionManager.StartTransaction();

            try
            {
                Autodesk.Aec.Structural.DatabaseServices.ColumnGrid axis = trans.GetObject(gridId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead, false) as Autodesk.Aec.Structural.DatabaseServices.ColumnGrid;
                GridCustomColumnEx column = GridCustomColumnEx.CreateFrom(axis);
                Autodesk.Aec.DatabaseServices.GridCustomSegment seg1 = column.GetSegmentFromId(segmentId1);
                Autodesk.Aec.DatabaseServices.GridCustomSegment seg2 = column.GetSegmentFromId(segmentId2);

                Autodesk.AutoCAD.Geometry.LineSegment2d line1 = seg1.Curve as Autodesk.AutoCAD.Geometry.LineSegment2d;
                Autodesk.AutoCAD.Geometry.LineSegment2d line2 = seg2.Curve as Autodesk.AutoCAD.Geometry.LineSegment2d;

                // Both segments must be straight and parallel; otherwise the message is printed by
                // the catch block.
                if (line1 == null || line2 == null || !line1.IsParallelTo(line2))
                {
                    throw new InvalidProgramException("Rectangle dimension offset jig error - invalid line type.");
                }
                Autodesk.AutoCAD.Geometry.Plane gridPlane = new Autodesk.AutoCAD.Geometry.Plane(axis.Location, axis.Normal);

                pickPoint = pickPoint.Project(gridPlane, AecColumnGridExUtilities.GetViewDir());

                Autodesk.AutoCAD.Geometry.Point3d l1P1 =
                    new Autodesk.AutoCAD.Geometry.Point3d(line1.StartPoint.X, line1.StartPoint.Y, 0).TransformBy(axis.Ecs);
                Autodesk.AutoCAD.Geometry.Point3d l1P2 =
                    new Autodesk.AutoCAD.Geometry.Point3d(line1.EndPoint.X, line1.EndPoint.Y, 0).TransformBy(axis.Ecs);

                m_line1 = new Autodesk.AutoCAD.DatabaseServices.Line(l1P1, l1P2);

                Autodesk.AutoCAD.Geometry.Point3d l2P1 =
                    new Autodesk.AutoCAD.Geometry.Point3d(line2.StartPoint.X, line2.StartPoint.Y, 0).TransformBy(axis.Ecs);
                Autodesk.AutoCAD.Geometry.Point3d l2P2 =
                    new Autodesk.AutoCAD.Geometry.Point3d(line2.EndPoint.X, line2.EndPoint.Y, 0).TransformBy(axis.Ecs);

                m_line2 = new Autodesk.AutoCAD.DatabaseServices.Line(l2P1, l2P2);

                Autodesk.AutoCAD.Geometry.Point3d ls1 = l1P1;
                // Nearest end of the first segment to the pick; a tie chooses the end point.
                if (l1P1.DistanceTo(pickPoint) < l1P2.DistanceTo(pickPoint))
                {
                    ls1 = l1P1;
                }
                else
                {
                    ls1 = l1P2;
                }

                Autodesk.AutoCAD.Geometry.Point3d ls2 = l2P1;
                // Unlike the arc jig, the second segment's end is chosen by nearness to the pick
                // itself.
                if (l2P1.DistanceTo(pickPoint) < l2P2.DistanceTo(pickPoint))
                {
                    ls2 = l2P1;
                }
                else
                {
                    ls2 = l2P2;
                }
                // Direction perpendicular to the first segment, normalized. E.g. a segment at
                // angle 0 gives (0,1).
                Autodesk.AutoCAD.Geometry.Vector2d offsetDir = (line1.Direction.Angle + Math.PI * 0.5).ToVector2d();
                Autodesk.AutoCAD.Geometry.Vector2d normal = offsetDir.GetNormal();
                Autodesk.AutoCAD.Geometry.Vector3d leaderLength = new Autodesk.AutoCAD.Geometry.Vector3d(normal.X, normal.Y, 0).TransformBy(axis.Ecs);



                // Database defaults are applied first, so the transform, points and normal set
                // afterwards take effect over them.
                DimensionToAdd.SetDatabaseDefaults();
                DimensionToAdd.TransformBy(axis.Ecs);

                DimensionToAdd.XLine1Point = ls1;
                DimensionToAdd.XLine2Point = ls2;
                DimensionToAdd.Normal = axis.Normal;

                Autodesk.AutoCAD.Geometry.Vector3d xAxis = new Autodesk.AutoCAD.Geometry.Vector3d(Math.Cos(axis.Rotation), -Math.Sin(axis.Rotation), 0);
                xAxis = xAxis.TransformBy(axis.Ecs);

                // With grid rotation 0 and an identity ECS, xAxis is (1,0,0) and a perpendicular
                // (0,1,0) gives pi/2. The dimension then measures along y, which is the gap
                // between two segments that run along x.
                DimensionToAdd.Rotation = xAxis.GetAngleTo(leaderLength, axis.Normal);

                trans.Commit();

                JigUtilities.initializeDimensionStyle(DimensionToAdd);
            }
            catch (System.Exception ex)
            {
                ed.WriteMessage(ex.Message ?? "");
                trans.Abort();
                return;
            }
        }
        #endregion

        #region Access to adding dimension

        public Autodesk.AutoCAD.DatabaseServices.RotatedDimension DimensionToAdd
        {
            get
            {
                return Entity as Autodesk.AutoCAD.DatabaseServices.RotatedDimension;
            }
        }
        #endregion

        #region Jig overrides

        protected override bool Update()
        {
            DimensionToAdd.DimLinePoint = m_currentPoint;
            return (true);
        }

        /// <summary>
        /// Same prompt, projection onto the first extension point's plane, and elevation shift as
        /// the arc jig's Sampler.
        /// </summary>
        protected override SamplerStatus Sampler(Autodesk.AutoCAD.EditorInput.JigPrompts prompts)
        {
            Autodesk.AutoCAD.EditorInput.JigPromptPointOptions options = new Autodesk.AutoCAD.EditorInput.JigPromptPointOptions();
            options.UserInputControls = Autodesk.AutoCAD.EditorInput.UserInputControls.Accept3dCoordinates | Autodesk.AutoCAD.EditorInput.UserInputControls.NoNegativeResponseAccepted | Autodesk.AutoCAD.EditorInput.UserInputControls.NullResponseAccepted;
            options.Message = "\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_DIMENSION_POINT_SELECT");

            Autodesk.AutoCAD.EditorInput.PromptPointResult result = prompts.AcquirePoint(options);
            // Check if we get a point back
            if (result.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
            {
                Autodesk.AutoCAD.Geometry.Point3d currentPoint = result.Value;
                //Asing z to point line
                double z1 = AecColumnGridExUtilities.GetCurrentElevation(currentPoint);

                Autodesk.AutoCAD.Geometry.Plane dimPlane = new Autodesk.AutoCAD.Geometry.Plane(DimensionToAdd.XLine1Point, DimensionToAdd.Normal);
                currentPoint = currentPoint.Project(dimPlane, AecColumnGridExUtilities.GetViewDir());
                currentPoint += z1 * AecColumnGridExUtilities.GetViewDir();

                if (m_currentPoint == currentPoint)
                {
                    return (SamplerStatus.NoChange);
                }
                else
                {
                    m_currentPoint = currentPoint;
                    return (SamplerStatus.OK);
                }
            }
            else
            {
                return (SamplerStatus.Cancel);
            }
        }

        Autodesk.AutoCAD.DatabaseServices.Entity DimEntityJigEx.GetEntity()
        {
            return base.Entity;
        }
        EntityJig DimEntityJigEx.Jig
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Returns the stored cursor point unchanged.
        /// </summary>
        public Autodesk.AutoCAD.Geometry.Point3d GetDimPoint()
        {
            return m_currentPoint;
        }

        /// <summary>
        /// Sets the dimension line point directly, bypassing Sampler.
        /// </summary>
        public void AddSimilar(AutoCAD.Geometry.Point3d point)
        {
            DimensionToAdd.DimLinePoint = point;
        }

        #endregion
    }
}
