using System.Text;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;


namespace Autodesk.Aec.ColumnGridEx
{
	/// <summary>
	/// An jig used to ask for an offset.
	/// </summary>
	public class AxisGridLineOffsetJig : EntityJig
	{
		#region Member

		/// <summary>
		/// Private member,store the center of the arc.
		/// </summary>
		private Point3d m_center;
		/// <summary>
		/// Last projected cursor point; Update builds the new line along the ray from the center
		/// through it.
		/// </summary>
		private Point3d m_selectedPoint;
		private Aec.Structural.DatabaseServices.ColumnGrid m_grid;
		private double distance1;
		private double distance2;

		#endregion //Member

		#region Constructor

		/// <summary>
		///Constructor
		/// </summary>
		/// <param name="baseLine">The base line used to generate the new line </param>
		/// <param name="center">The base center</param>
		/// <param name="grid">The column grid the line belongs to</param>
		public AxisGridLineOffsetJig( Line baseLine, Point3d center, Autodesk.Aec.Structural.DatabaseServices.ColumnGrid grid ):
			base( new Line() ) {
			m_center = center;
			m_grid = grid;

			Point3d startpoint = baseLine.StartPoint;
			double dis1 = startpoint.DistanceTo( center );
			double dis2 = baseLine.EndPoint.DistanceTo( center );
			// Sorting the two distances keeps the new line's start nearer the center than its end,
			// whichever way the base line runs.
			if ( dis1 > dis2 ) {
				distance1 = dis2;
				distance2 = dis1;
			} else {
				distance1 = dis1;
				distance2 = dis2;
			}
		}
		#endregion //Constructor

		#region public function

		/// <summary>
		/// Get the line used to be added into database.
		/// </summary>
		/// <returns>the line</returns>
		public Line GetLineToAdd() {
			return ( base.Entity as Line );
		}
		#endregion //public function

		#region protect function
		/// <summary>
		/// Update the line function
		/// </summary>
		/// <returns></returns>
		protected override bool Update() {
			// A pick exactly on the center gives no direction, so the line stays as it was.
			if ( m_selectedPoint == m_center ) {
				return false;
			}
			Line l = base.Entity as Line;
			//To make the line reverse available.
			l.StartPoint = new Point3d();
			l.EndPoint = new Point3d();
			Vector3d v = m_selectedPoint - m_center;
			// Normalizing keeps the offset line the same length as the base line, e.g. distances 2
			// and 5 give a line of length 3 from radius 2 to 5.
			v /= v.Length;
			l.StartPoint = m_center + v * distance1;
			l.EndPoint = m_center + v * distance2;
			return true;
		}
		/// <summary>
		/// The function for jig to sample the position
		/// </summary>
		/// <param name="prompts">The cross object that used to sample</param>
		/// <returns></returns>
		protected override SamplerStatus Sampler( JigPrompts prompts ) {

			Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

			Database db = doc.Database;

			Editor ed = doc.Editor;

			JigPromptPointOptions jppo = new JigPromptPointOptions( StringResource.GetString( "AECID_STR_COLUMN_GRID_EX_PR_GRID_POINT_SELECT" ) );

			jppo.UserInputControls = ( UserInputControls.NullResponseAccepted |
									   UserInputControls.NoNegativeResponseAccepted |
									   UserInputControls.Accept3dCoordinates );

			PromptPointResult ppr = prompts.AcquirePoint( jppo );

			if ( ppr.Status == PromptStatus.OK ) {
				Point3d pt = ppr.Value;

				// The elevation is read before projecting because projection onto the grid plane
				// discards it; it is added back along the view direction afterwards.
				double oldelevation = AecColumnGridExUtilities.GetCurrentElevation( pt );//Keep the elevation of the picked point

				Plane pl = new Plane( m_grid.Location, m_grid.Normal );
				pt = pt.Project( pl, AecColumnGridExUtilities.GetViewDir() );//Get the point projected

				pt = pt + oldelevation * AecColumnGridExUtilities.GetViewDir();

				// Returning NoChange for an unchanged point avoids redrawing the jig on every
				// cursor event.
				if ( pt == m_selectedPoint ) {
					return SamplerStatus.NoChange;
				} else {
					m_selectedPoint = pt;
					return SamplerStatus.OK;
				}
			} else {
				// An empty response or other non-point status leaves the line where it is.
				return SamplerStatus.NoChange;
			}

		}

		#endregion //protect function
	}
}
