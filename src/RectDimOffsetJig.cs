/*
 * Builds a rotated dimension that measures the offset between two parallel column grid segments,
 * and lets the user drag where its dimension line sits. The constructor reads the grid in a
 * transaction and converts both segments' endpoints from grid coordinates to world points. It
 * takes the endpoint of each segment nearest the pick point as the extension line origins and sets
 * the dimension's rotation. During the drag, Sampler projects each acquired point and stores it,
 * and Update copies it into DimLinePoint. GetDimPoint and AddSimilar read and set that point from
 * outside.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Aec.ColumnGridEx;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// The jig object to move a linear dimension offset in one direction.
    /// </summary>
    public class RectDimOffsetJig : EntityJig, DimEntityJigEx
    {
        Line m_line1;
        Line m_line2;
        Point3d m_currentPoint;
        
        public RectDimOffsetJig(ObjectId gridId, int segmentId1, int segmentId2, Point3d pickPoint)
            : base(new RotatedDimension())
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // The transaction is aborted when the catch runs, so a failure leaves the dimension
            // only partly set up; it is disposed when the constructor ends.
            using Transaction tr = doc.TransactionManager.StartTransaction();

            // The InvalidProgramException thrown below lands in this catch, so construction still
            // completes after a bad segment pair.
            try
            {
                ColumnGrid grid = tr.GetObject(gridId, OpenMode.ForRead) as ColumnGrid;
                // create the grid proxy object to build connection
                GridCustomColumnEx gridobj = GridCustomColumnEx.CreateFrom(grid);

                GridCustomSegment seg = gridobj.GetSegmentFromId(segmentId1);
                GridCustomSegment seg1 = gridobj.GetSegmentFromId(segmentId2);
                LineSegment2d baseLine = seg.Curve as LineSegment2d;
                LineSegment2d offsetLine = seg1.Curve as LineSegment2d;
                // An arc segment makes the as cast give null, and non-parallel lines have no
                // single offset between them.
                if(baseLine==null || offsetLine==null || !baseLine.IsParallelTo(offsetLine))
                {
                    throw new InvalidProgramException("Rectangle dimension offset jig error - invalid line type.");
                }
                Plane plane = new Plane(grid.Location, grid.Normal);
                // The pick point is moved along the view direction onto the grid plane before the
                // distance tests below.
                pickPoint = pickPoint.Project(plane, AecColumnGridExUtilities.GetViewDir());

                // get 3d line from selected segment and current point
                Point3d post1 = new Point3d(baseLine.StartPoint.X, baseLine.StartPoint.Y, 0).TransformBy(grid.Ecs);
                Point3d post2 = new Point3d(baseLine.EndPoint.X, baseLine.EndPoint.Y, 0).TransformBy(grid.Ecs);

                m_line1 = new Line(post1, post2);

                Point3d post3 = new Point3d(offsetLine.StartPoint.X, offsetLine.StartPoint.Y, 0).TransformBy(grid.Ecs);
                Point3d post4 = new Point3d(offsetLine.EndPoint.X, offsetLine.EndPoint.Y, 0).TransformBy(grid.Ecs);

                m_line2 = new Line(post3, post4);

                Point3d refPoint1;
                // Picking near one end of the grid puts both extension lines at that end; on a tie
                // the end point is used.
                if(post1.DistanceTo(pickPoint) < post2.DistanceTo(pickPoint))
                {
                    refPoint1 = post1;
                }
                else
                {
                    refPoint1 = post2;
                }

                Point3d refPoint2;
                if(post3.DistanceTo(pickPoint) < post4.DistanceTo(pickPoint))
                {
                    refPoint2 = post3;
                }
                else
                {
                    refPoint2 = post4;
                }

                // Adding a quarter turn to the base line's angle gives its perpendicular, so a
                // base line at angle 0 gives (0, 1).
                Vector2d dir1 = new Vector2d(Math.Cos(baseLine.Direction.Angle + Math.PI / 2), Math.Sin(baseLine.Direction.Angle + Math.PI / 2)).GetNormal();
                Vector3d dir = new Vector3d(dir1.X, dir1.Y, 0).TransformBy(grid.Ecs);

                this.DimensionToAdd.SetDatabaseDefaults();
                this.DimensionToAdd.TransformBy(grid.Ecs);
                this.DimensionToAdd.XLine1Point = refPoint1;
                this.DimensionToAdd.XLine2Point = refPoint2;
                this.DimensionToAdd.Normal = grid.Normal;

                // For a Rotation of 0 this is (1, 0, 0), and with a base line at angle 0 in an
                // untransformed grid the angle below is π/2, so the dimension measures across the
                // two lines.
                Vector3d vecRef = new Vector3d(Math.Cos(grid.Rotation), -Math.Sin(grid.Rotation), 0);
                vecRef = vecRef.TransformBy(grid.Ecs);

                this.DimensionToAdd.Rotation = vecRef.GetAngleTo(dir, grid.Normal);

                tr.Commit();

                // Style setup runs after the commit, on the dimension held by the jig, which this
                // constructor does not add to the database.
                JigUtilities.initializeDimensionStyle(DimensionToAdd);
            }
            catch(System.Exception ex)
            {
                ed.WriteMessage(ex.Message??"");
                tr.Abort();
            }
        }

        public RotatedDimension DimensionToAdd
        {
            get
            {
                return Entity as RotatedDimension;
            }
        }

        protected override bool Update()
        {
            DimensionToAdd.DimLinePoint = m_currentPoint;
            return true;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptPointOptions prompt = new JigPromptPointOptions();
            prompt.UserInputControls = UserInputControls.Accept3dCoordinates | UserInputControls.NullResponseAccepted | UserInputControls.NoNegativeResponseAccepted;
            prompt.Message = "\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_DIMENSION_POINT_SELECT");

            PromptPointResult result = prompts.AcquirePoint(prompt);
            if(result.Status == PromptStatus.OK)
            {
                // convert the point to selected grid plane
                Point3d newPoint = result.Value;
                double elevation = AecColumnGridExUtilities.GetCurrentElevation(newPoint);

                // The plane passes through the first extension line origin with the dimension's
                // normal; the point is then shifted along the view direction by the current
                // elevation.
                Plane plane = new Plane(DimensionToAdd.XLine1Point, DimensionToAdd.Normal);
                newPoint = newPoint.Project(plane, AecColumnGridExUtilities.GetViewDir());
                newPoint += elevation * AecColumnGridExUtilities.GetViewDir();

                // don't update the grid if there wasn't a change in position
                if(m_currentPoint == newPoint)
                {
                    // Returning NoChange for an unchanged point skips an Update and redraw.
                    return SamplerStatus.NoChange;
                }

                m_currentPoint = newPoint;
                return SamplerStatus.OK;
            }

            // Any other status, including an Enter response, which is accepted as null input, ends
            // the jig as cancelled.
            return SamplerStatus.Cancel;
        }

        Entity DimEntityJigEx.GetEntity()
        {
            return this.Entity;
        }
        EntityJig DimEntityJigEx.Jig
        {
            get
            {
                return this;
            }
        }
        public Point3d GetDimPoint()
        {
            return m_currentPoint;
        }
        /// <summary>
        /// m_currentPoint is left as it is here, so GetDimPoint still returns the last sampled
        /// point.
        /// </summary>
        public void AddSimilar(Point3d point)
        {
            DimensionToAdd.DimLinePoint = point;
        }
    }
}
