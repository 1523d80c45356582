/*
 * Lets the user place a rotated linear dimension between the ends of two arc segments of a column
 * grid. The constructor reads the grid in a short transaction. It takes the end of the first arc
 * nearest the pick point and the end of the second arc nearest that end. From these it fixes the
 * extension line points and a rotation taken from the radius through the first chosen end. While
 * dragging, Sampler projects each cursor point onto the dimension's plane and stores it in
 * m_currentPoint, and Update copies that point into DimLinePoint.
 */
using System;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.Aec.ColumnGridEx
{
    public class ArcDimOffsetJig : EntityJig, DimEntityJigEx
    {
        /// <summary>
        /// Radial line that starts at the chosen end of the first arc; it stays null if the
        /// constructor fails before assigning it.
        /// </summary>
        private Line m_line1 = null;
        /// <summary>
        /// Line through the chosen end of the second arc, running in the same direction as m_line1.
        /// </summary>
        private Line m_line2 = null;

        /// <summary>
        /// Any failure, including segments that are not circular arcs, is caught: the message goes
        /// to the command line and the transaction is aborted, leaving the dimension with only the
        /// values already set.
        /// </summary>
        public ArcDimOffsetJig(ObjectId gridId, int segmentId1, int segmentId2, Point3d pickPoint)
            : base(new RotatedDimension())
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            using Transaction transaction = doc.TransactionManager.StartTransaction();
            try
            {
                // Generate new dimension point
                Autodesk.Aec.Structural.DatabaseServices.ColumnGrid columnGrid = transaction.GetObject(gridId, OpenMode.ForRead) as Autodesk.Aec.Structural.DatabaseServices.ColumnGrid;
                GridCustomColumnEx columnEx = GridCustomColumnEx.CreateFrom(columnGrid);
                Autodesk.Aec.DatabaseServices.GridCustomSegment seg1 = columnEx.GetSegmentFromId(segmentId1);
                Autodesk.Aec.DatabaseServices.GridCustomSegment seg2 = columnEx.GetSegmentFromId(segmentId2);
                Autodesk.AutoCAD.Geometry.CircularArc2d cv1 = seg1.Curve as Autodesk.AutoCAD.Geometry.CircularArc2d;
                Autodesk.AutoCAD.Geometry.CircularArc2d cv2 = seg2.Curve as Autodesk.AutoCAD.Geometry.CircularArc2d;

                // Both segments must be arcs; this exception is caught below, so the jig is still
                // built, but without its extension line points.
                if (cv1 == null || cv2 == null)
                {
                    throw new InvalidProgramException("Axis dimension offset jig error - invalid line.");
                }

                // find line from center to pick point
                Point3d firstPoint = new Point3d(cv1.StartPoint.X, cv1.StartPoint.Y, 0).TransformBy(columnGrid.Ecs);
                Point3d edgePoint = new Point3d(cv1.EndPoint.X, cv1.EndPoint.Y, 0).TransformBy(columnGrid.Ecs);
                Plane columnPlane = new Plane(columnGrid.Location, columnGrid.Normal);
                // The pick point is projected onto the grid plane along the view direction, so
                // distances to the arc ends are measured in that plane.
                pickPoint = pickPoint.Project(columnPlane, AecColumnGridExUtilities.GetViewDir());
            
                Point3d lineSelectPoint;
                // A tie selects the end point; for example, ends at distances 3 and 7 from the
                // pick select the start point.
                if (firstPoint.DistanceTo(pickPoint) < (edgePoint.DistanceTo(pickPoint)) ) lineSelectPoint = firstPoint;
                else lineSelectPoint = edgePoint;
                // The chosen end is taken back into grid coordinates so it can be subtracted from
                // the arc center, which is stored in those coordinates.
                Point2d edgeCenter = new Point2d(lineSelectPoint.TransformBy(columnGrid.Ecs.Inverse()).X,
                                                 lineSelectPoint.TransformBy(columnGrid.Ecs.Inverse()).Y);
                // Example: center (0,0) and chosen end (10,0) give (10,0), so in grid coordinates
                // m_line1 runs from (10,0) out to (20,0), away from the center.
                Vector2d edgeVect = edgeCenter - cv1.Center;
                Vector3d edgeVect3 = new Vector3d(edgeVect.X, edgeVect.Y, 0).TransformBy(columnGrid.Ecs);

                // Radial line from the chosen end of the first arc, pointing away from the arc
                // center.
                m_line1 = new Line(lineSelectPoint, lineSelectPoint+edgeVect3);

                Point3d firstPoint1 = new Point3d(cv2.StartPoint.X, cv2.StartPoint.Y, 0).TransformBy(columnGrid.Ecs);
                Point3d edgePoint1 = new Point3d(cv2.EndPoint.X, cv2.EndPoint.Y, 0).TransformBy(columnGrid.Ecs);
                Point3d edge2point;
                // The second end is chosen by nearness to the first chosen end, not to the pick
                // point, so the two extension points lie close together.
                if (firstPoint1.DistanceTo(lineSelectPoint)  < edgePoint1.DistanceTo(lineSelectPoint) )
                    edge2point = firstPoint1;
                else
                {
                    edge2point = edgePoint1;
                }
                // This uses the first arc's radial vector, not one computed from the second arc.
                m_line2 = new Line(edge2point, edge2point + edgeVect3);

                // set up new dimension
                DimensionToAdd.TransformBy(columnGrid.Ecs);
                DimensionToAdd.XLine1Point = lineSelectPoint;
                DimensionToAdd.XLine2Point = edge2point;
                // Reference direction built from the grid rotation and taken into world space;
                // Rotation is the signed angle about the grid normal from it to the radial vector.
                Vector3d rotVect = new Vector3d(Math.Cos(columnGrid.Rotation), -Math.Sin(columnGrid.Rotation), 0);
                rotVect = rotVect.TransformBy(columnGrid.Ecs);
                DimensionToAdd.Rotation = rotVect.GetAngleTo(edgeVect3, columnGrid.Normal);
                DimensionToAdd.Normal = columnGrid.Normal;
                // Committing only ends the read transaction; the dimension itself is not added to
                // the database in this constructor.
                transaction.Commit();
                JigUtilities.initializeDimensionStyle(DimensionToAdd);
            }
            catch (System.Exception exc)
            {
                ed.WriteMessage(exc.Message);
                transaction.Abort();
            }
        }

        /// <summary>
        /// The rotated dimension that is being created
        /// </summary>
        public RotatedDimension DimensionToAdd
        {
            get { 
                return Entity as RotatedDimension; 
            }

        }

        // Update the DimensionToAdd to reflect the cross hairs position
        protected override bool Update()
        {
            // Runs after Sampler returns OK; moving DimLinePoint shifts the dimension line while
            // both extension line points stay fixed.
            DimensionToAdd.DimLinePoint = m_currentPoint;
            return true;
        }

        private Point3d m_currentPoint = new Point3d();
        // Sample the mouse position as the user moves the cross hairs
        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            // Prompt the user for the dimension line point
            JigPromptPointOptions opts = new JigPromptPointOptions();
            
            // A null response is accepted, so pressing Enter ends the drag through the Cancel path
            // below instead of being rejected.
            opts.UserInputControls = (UserInputControls.Accept3dCoordinates | UserInputControls.NoNegativeResponseAccepted | UserInputControls.NullResponseAccepted);
            opts.Message = "\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_DIMENSION_POINT_SELECT");
            PromptPointResult res = prompts.AcquirePoint(opts);
            if (res.Status == PromptStatus.OK)
            {
                Point3d newPoint = res.Value;
                
                // get current elevation
                double currentElevation = AecColumnGridExUtilities.GetCurrentElevation(newPoint);

                // create new point
                Plane plane = new Plane(DimensionToAdd.XLine1Point, DimensionToAdd.Normal);
                // The cursor point is projected along the view direction onto the plane through
                // the first extension point, then lifted by the elevation read before projection.
                newPoint = newPoint.Project(plane, AecColumnGridExUtilities.GetViewDir());
                newPoint = newPoint + (currentElevation * AecColumnGridExUtilities.GetViewDir());

                // Check if it has changed or not
                // (cursor moved, but projected point hasn't changed)
                if (m_currentPoint == newPoint) 
                {
                    return SamplerStatus.NoChange;
                }

                // Set the value for the Updated() method to use
                m_currentPoint = newPoint;
                return SamplerStatus.OK;
            }

            // Any other status, including a null response, ends the drag.
            return SamplerStatus.Cancel;

        }

        Entity DimEntityJigEx.GetEntity()
        {
            return Entity;
        }

        EntityJig DimEntityJigEx.Jig
        {
            get
            {
                return this;
            }
        }


        #region DimEntityJigEx Members

        /// <summary>
        /// Last accepted dimension line point, or the origin if Sampler has not yet accepted one.
        /// </summary>
        public Point3d GetDimPoint()
        {
            return m_currentPoint;
        }


        /// <summary>
        /// Sets the dimension line point directly, without Sampler or Update, so the extension
        /// points already set can be reused at another offset.
        /// </summary>
        public void AddSimilar(Point3d point)
        {
            DimensionToAdd.DimLinePoint = point;
        }

        #endregion
    }
}
