using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// The jig object to move a a grid line offset in the normal direction
    /// </summary>
    public class NormalGridLineOffsetJig : EntityJig
    {
        private LineSegment3d m_baseLine;
        private ColumnGrid m_grid;
        private Point3d m_selectedPoint = new Point3d(0.0, 0.0, 0.0); // selected point on the move

        public NormalGridLineOffsetJig(LineSegment3d baseLine, ColumnGrid grid)
            : base(new Line())
        {
            m_baseLine = baseLine;
            m_grid = grid;
        }

        private LineSegment2d newLine
        {
            get
            {
                Line line = Entity as Line;
                return new LineSegment2d(new Point2d(line.StartPoint.X, line.StartPoint.Y), new Point2d(line.EndPoint.X, line.EndPoint.Y));
            }
        }

        public Line GetLineToAdd()
        {
            return Entity as Line;
        }

        /// <summary>
        /// Keeps the new line parallel to the base line: only the perpendicular part of the cursor
        /// offset is used. With a base line from (0,0) to (10,0) and a point at (3,4), the offset
        /// is (0,4), giving a line from (0,4) to (10,4).
        /// </summary>
        protected override bool Update()
        {
            // convert the selected point to be along the projection from the base line segment
            Line3d line = m_baseLine.GetLine();
            PointOnCurve3d pointOnCurve = line.GetClosestPointTo(m_selectedPoint);
            Point3d ptOnCurve = pointOnCurve.Point;
            Vector3d vec = m_selectedPoint - ptOnCurve;

            // update only the start and end so old other properties are preserved
            Line lineSeg = Entity as Line;
            // Only the end points change, so layer, colour and other properties already on the
            // line stay as they are.
            lineSeg.StartPoint = m_baseLine.StartPoint + vec;
            lineSeg.EndPoint = m_baseLine.EndPoint + vec;
            return true;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            // These locals are not used by the prompt below.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            
            JigPromptPointOptions prompt = new JigPromptPointOptions(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_POINT_SELECT"));
            prompt.UserInputControls = UserInputControls.Accept3dCoordinates | UserInputControls.NullResponseAccepted | UserInputControls.NoNegativeResponseAccepted;

            PromptPointResult result = prompts.AcquirePoint(prompt);
            if(result.Status == PromptStatus.OK)
            {
                // convert the point to selected grid plane
                Point3d newPoint = result.Value;
                double elevation = AecColumnGridExUtilities.GetCurrentElevation(newPoint);

                // Projecting onto the grid plane along the view direction lets picks from any view
                // map onto the grid before the elevation is added back.
                Plane plane = new Plane(this.m_grid.Location, this.m_grid.Normal);
                newPoint = newPoint.Project(plane, AecColumnGridExUtilities.GetViewDir());
                newPoint += elevation * AecColumnGridExUtilities.GetViewDir();

                // don't update the grid if there wasn't a change in position
                if(m_selectedPoint == newPoint)
                {
                    return SamplerStatus.NoChange;
                }

                m_selectedPoint = newPoint;
                return SamplerStatus.OK;
            }

            // Unlike the dimension jig, a failed or empty prompt returns NoChange here rather than
            // Cancel.
            return SamplerStatus.NoChange;
        }
    }
}
