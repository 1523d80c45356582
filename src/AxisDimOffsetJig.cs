/*
 * Lets the user place a three-point angular dimension between two straight segments of a column
 * grid. The constructor reads the grid in a short transaction and uses the intersection of the two
 * segments' lines as the vertex. On each line it takes the end whose distance from the vertex best
 * matches the pick point's distance. While dragging, Sampler projects the cursor onto the
 * dimension plane and stores it in m_currentPoint, which Update writes to ArcPoint. Drag runs the
 * editor drag and, only when it succeeds, passes the dimension to JigUtilities.AddDimension.
 */
using System;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.Aec.ColumnGridEx
{
    public class AxisDimOffsetJig : EntityJig, DimEntityJigEx
    {
        /// <summary>
        /// Both lines start empty and are replaced in the constructor by the two grid segments,
        /// transformed into world coordinates.
        /// </summary>
        private Line m_line1 = new Line();
        private Line m_line2 = new Line();

        /// <summary>
        /// The base dimension starts with every point at the origin, empty text and a null style,
        /// and this constructor fills in the geometry. Failures, including segments that are not
        /// straight lines, are written to the command line and the transaction is aborted, so the
        /// jig can still exist with an incomplete dimension.
        /// </summary>
        public AxisDimOffsetJig(ObjectId gridId, int segmentId1, int segmentId2, Point3d pickPoint)
            : base(new Point3AngularDimension(new Point3d(0, 0, 0),
                                              new Point3d(),
                                              new Point3d(),
                                              new Point3d(),
                                              "",
                                              ObjectId.Null))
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
                Autodesk.AutoCAD.Geometry.LineSegment2d ln1 = seg1.Curve as Autodesk.AutoCAD.Geometry.LineSegment2d;
                Autodesk.AutoCAD.Geometry.LineSegment2d ln2 = seg2.Curve as Autodesk.AutoCAD.Geometry.LineSegment2d;
                if (ln1 == null || ln2 == null)
                {
                    throw new InvalidProgramException("Axis dimension offset jig error - invalid line.");
                }

                // Elevation is read from the raw pick point; the point is then projected along the
                // view direction onto the grid plane and lifted by that elevation.
                double currentElevation = AecColumnGridExUtilities.GetCurrentElevation(pickPoint);

                // create new point
                Plane plane = new Plane(columnGrid.Location, columnGrid.Normal);
                pickPoint = pickPoint.Project(plane, AecColumnGridExUtilities.GetViewDir());
                pickPoint = pickPoint + (currentElevation * AecColumnGridExUtilities.GetViewDir());
                
                // Segment ends are grid coordinates, so each Line is built at Z=0 and transformed
                // by the ECS, after which startPt and endPt hold world points.
                Point3d startPt = new Point3d(ln1.StartPoint.X, ln1.StartPoint.Y, 0);
                Point3d endPt = new Point3d(ln1.EndPoint.X, ln1.EndPoint.Y, 0);
                m_line1 = new Line(startPt, endPt);
                m_line1.TransformBy(columnGrid.Ecs);
                startPt = m_line1.StartPoint;
                endPt = m_line1.EndPoint;

                Point3d startPt2 = new Point3d(ln2.StartPoint.X, ln2.StartPoint.Y, 0);
                Point3d endPt2 = new Point3d(ln2.EndPoint.X, ln2.EndPoint.Y, 0);
                m_line2 = new Line(startPt2, endPt2);
                m_line2.TransformBy(columnGrid.Ecs);
                startPt2 = m_line2.StartPoint;
                endPt2 = m_line2.EndPoint;

                Point2d iPt;
                Point3d centerPt;
                // Parallel lines have no vertex, so the grid coordinate origin becomes the center;
                // an empty intersection result falls back the same way.
                if (ln1.GetLine().IsParallelTo(ln2.GetLine()))
                {
                    iPt = new Point2d(0, 0);
                }
                else
                {
                    Point2d[] ptArray = ln1.GetLine().IntersectWith(ln2.GetLine());
                    if (ptArray == null || ptArray.Length == 0)
                    {
                        iPt = new Point2d(0,0);
                    }
                    else
                    {
                        iPt = ptArray[0];
                    }
                } 

                // The vertex is computed in grid coordinates and transformed here, so it is
                // comparable with the world-space ends and pick point.
                centerPt = new Point3d(iPt.X, iPt.Y, 0).TransformBy(columnGrid.Ecs);
                Point3d line1pt;
                // Each line contributes the end whose distance from the center is closest to the
                // pick point's distance. Example: a pick 12 from the center and ends at 5 and 20
                // give differences 7 and 8, so the start is used; a tie selects the end point.
                double origindist1 = pickPoint.DistanceTo(centerPt);
                if (Math.Abs(startPt.DistanceTo(centerPt) - origindist1 ) < Math.Abs(endPt.DistanceTo(centerPt) - origindist1 ) )
                    line1pt = startPt;
                else
                    line1pt = endPt;
                Point3d line2pt;
                // The second line is compared against the same pick distance, so both chosen ends
                // are those nearest the pick's radius around the vertex.
                if (Math.Abs(startPt2.DistanceTo(centerPt) - origindist1) < Math.Abs(endPt2.DistanceTo(centerPt) - origindist1) )
                    line2pt = startPt2;
                else
                    line2pt = endPt2;

                // Database defaults are applied first, then the normal, center and extension
                // points are set in world coordinates.
                DimensionToAdd.SetDatabaseDefaults();
                DimensionToAdd.TransformBy(columnGrid.Ecs);
                DimensionToAdd.Normal = columnGrid.Normal;
                DimensionToAdd.CenterPoint = centerPt;
                DimensionToAdd.XLine1Point = line1pt;
                DimensionToAdd.XLine2Point = line2pt;
                // Only the read transaction is committed; the dimension is added to the drawing
                // later, by Drag.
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
        /// The angular dimension that is being created
        /// </summary>
        public Point3AngularDimension DimensionToAdd
        {
            get { return Entity as Point3AngularDimension; }

        }

        // Update the DimensionToAdd to reflect the cross hairs position
        protected override bool Update()
        {
            // ArcPoint sets where the dimension arc is drawn; the center and extension points stay
            // as the constructor set them.
            DimensionToAdd.ArcPoint = m_currentPoint;
            return true;
        }

        private Point3d m_currentPoint = new Point3d();
        // Sample the mouse position as the user moves the cross hairs
        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            // Prompt the user for the dimension arc point
            JigPromptPointOptions opts = new JigPromptPointOptions();
            
            // A null response is accepted and falls through to the Cancel return below.
            opts.UserInputControls = (UserInputControls.Accept3dCoordinates | UserInputControls.NoNegativeResponseAccepted | UserInputControls.NullResponseAccepted);
            opts.Message = "\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_DIMENSION_POINT_SELECT");
            PromptPointResult res = prompts.AcquirePoint(opts);
            if (res.Status == PromptStatus.OK)
            {
                Point3d newPoint = res.Value;
                
                // create new point
                Plane plane = new Plane(DimensionToAdd.CenterPoint, DimensionToAdd.Normal);
                // The cursor is projected along the view direction onto the plane through the
                // vertex; unlike the constructor's pick point, it is not lifted by the current
                // elevation.
                newPoint = newPoint.Project(plane, AecColumnGridExUtilities.GetViewDir());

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

        /// <summary>
        /// The dimension is added with JigUtilities.AddDimension only when the drag ends with OK;
        /// every other result, including a cancel, is reported to the caller as Error.
        /// </summary>
        public new PromptStatus Drag()
        {
            PromptStatus retval = Application.DocumentManager.MdiActiveDocument.
               Editor.Drag(this).Status;

            if (retval == PromptStatus.OK)
            {
                JigUtilities.AddDimension(DimensionToAdd, true);
                return PromptStatus.OK;
            }
            return PromptStatus.Error;
        }

        Entity DimEntityJigEx.GetEntity()
        {
            return Entity;
        }

        #region DimEntityJigEx Members

        /// <summary>
        /// Last accepted arc point, or the origin if Sampler has not yet accepted one.
        /// </summary>
        public Point3d GetDimPoint()
        {
            return m_currentPoint;
        }

        /// <summary>
        /// Unlike the explicitly implemented GetEntity, this interface member is public on the
        /// class.
        /// </summary>
        public EntityJig Jig
        {
            get { return this; }
        }

        /// <summary>
        /// Sets the arc point directly, without Sampler or Update, so the same center and extension
        /// points can be reused with another arc position.
        /// </summary>
        public void AddSimilar(Point3d point)
        {
            DimensionToAdd.ArcPoint = point;
        }

        #endregion
    }
}
