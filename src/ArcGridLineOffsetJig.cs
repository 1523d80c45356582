/*
 * Lets the user drag a concentric copy of a selected arc to pick a new radius. The constructor
 * builds a fresh Arc with the selection's center, angles and normal, and DoIt hands the jig to
 * Editor.Drag. During the drag, Sampler reads the cursor, projects it onto the grid plane along
 * the view direction and shifts it by the current elevation, and Update sets the radius from that
 * point. m_selectPoint is the state Sampler writes and Update reads; GetArc returns the dragged
 * arc once Drag ends.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Aec.Structural.DatabaseServices;
namespace Autodesk.Aec.ColumnGridEx
{
	public class ArcGridLineOffsetJig : EntityJig
	{
        private Arc m_arcLine;
		private ColumnGrid m_grid;
        /// <summary>
        /// Starts at the origin, so a first sample exactly at the origin returns NoChange and
        /// Update does not run for it.
        /// </summary>
        private Point3d m_selectPoint = new Point3d(0, 0, 0);

		public ArcGridLineOffsetJig(Arc selectedArc, ColumnGrid grid)
            : base(new Arc())
		{
            // The radius is not copied from the selection; Update sets it from each sampled point.
            m_arcLine = Entity as Arc;
            m_arcLine.Center = selectedArc.Center;
            m_arcLine.StartAngle = selectedArc.StartAngle;
            m_arcLine.EndAngle = selectedArc.EndAngle;
            m_arcLine.Normal = selectedArc.Normal;
            m_grid = grid;
		}
		
        protected override bool Update()
        {
            // The radius is the 3D distance to the center: a point at (13, 0, 0) with center (10,
            // 4, 0) gives 5.
            LineSegment3d l = new LineSegment3d(m_selectPoint, m_arcLine.Center);
            m_arcLine.Radius = l.Length;
            return true;
        }

		protected override SamplerStatus Sampler(JigPrompts prompts)
		{
			Document doc = Application.DocumentManager.MdiActiveDocument;
			Database db = doc.Database;
			Editor ed = doc.Editor;
            JigPromptPointOptions pr = new JigPromptPointOptions(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_POINT_SELECT"));
            // Accepting a null response lets Enter end the drag without a point.
            pr.UserInputControls = (Autodesk.AutoCAD.EditorInput.UserInputControls.NullResponseAccepted |
               Autodesk.AutoCAD.EditorInput.UserInputControls.NoNegativeResponseAccepted |
               Autodesk.AutoCAD.EditorInput.UserInputControls.Accept3dCoordinates);
            PromptPointResult ppr = prompts.AcquirePoint(pr);
            if (ppr.Status == PromptStatus.OK)
            {
                Point3d location = ppr.Value;
                double elevation = AecColumnGridExUtilities.GetCurrentElevation(location);
                Plane plane1 = new Plane(m_grid.Location, m_grid.Normal);
                // The point is projected onto the grid plane along the view direction, then moved
                // elevation units along that direction.
                location = location.Project(plane1, AecColumnGridExUtilities.GetViewDir());
                location = location + elevation * AecColumnGridExUtilities.GetViewDir();

                // Skipping an unchanged point spares a redundant Update and redraw.
                if (location == m_selectPoint)
                    return SamplerStatus.NoChange;
                m_selectPoint = location;
                return SamplerStatus.OK;
            }
            else
            {
                // Any non-OK input leaves the arc as it was; Drag reports that status to the
                // caller.
                return SamplerStatus.NoChange;
            }
		}

		public PromptResult DoIt()
		{
			Document doc = Application.DocumentManager.MdiActiveDocument;
			Database db = doc.Database;
			Editor ed = doc.Editor;
			// The caller should check the result's Status before using GetArc.
			PromptResult pr = ed.Drag(this);
			return pr;
		}

        public Arc GetArc()
        {
            return m_arcLine;
        }
    }
}
