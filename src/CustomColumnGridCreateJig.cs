/*
 * Places a new column grid interactively in two drag stages: first a location point, with a Rotate
 * keyword that turns the grid by a half turn, then a rotation angle measured from that point.
 * Sampler reads input for the stage held in status, and Update copies the sampled location and
 * angle onto the grid. DoIt drives ed.Drag, moves status from 1 to 2 once a point is accepted,
 * applies the final rotation and hands the grid to GridCustomColumnEx.AddNewGridIntoDB.
 * DoItWithKeyWord calls DoIt again each time it returns Keyword.
 */
using System;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

namespace Autodesk.Aec.ColumnGridEx
{
	/// <summary>
	///  The class to implements the standard jig
	///  for the creation of column grid
	/// </summary>
	public class CustomColumnGridCreateJig : EntityJig
	{
		#region Member
		/// <summary>
		/// The private data which stores the start point and angle
		/// </summary>
		private Point3d m_startPoint = new Point3d( 0, 0, 0 );
		/// <summary>
		/// Angle last sampled in stage 2, in radians; it starts at 0, the same as the angle
		/// prompt's default value.
		/// </summary>
		private double m_angle;
		/// <summary>
		/// Value from GetEcsXAxisRotationFromUcsXAxis, subtracted from every rotation that Update
		/// and DoIt write to the grid.
		/// </summary>
		private double m_ecsExtraRot;

		/// <summary>
		/// The member which stores the Column Grid
		/// </summary>
		private ColumnGrid m_grid;

		/// <summary>
		/// The member which show if the status need to be exit
		/// </summary>
		public int status = 1;
		/// <summary>
		/// Flipped by each Rotate keyword at the point stage; when true, Update and DoIt add a half
		/// turn (π) to the grid.
		/// </summary>
		private bool m_ORotate;
		/// <summary>
		/// Passed on to GridCustomColumnEx.AddNewGridIntoDB when the grid is added.
		/// </summary>
		private GridLineCreateConfiguration m_config;
		#endregion //Member

		#region Constructor
		/// <summary>
		/// Constructor,transform the the grid into ucs firstly.
		/// </summary>
		public CustomColumnGridCreateJig( Autodesk.Aec.Structural.DatabaseServices.ColumnGrid grid, GridLineCreateConfiguration config )
			: base( grid ) {
			m_grid = grid;
			m_config = config;
			m_ecsExtraRot = AecColumnGridExUtilities.GetEcsXAxisRotationFromUcsXAxis( Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database );
			Editor ed = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
			// The grid is moved into the current UCS before any sampling, and its rotation is then
			// set to -m_ecsExtraRot, the same value Update writes when m_angle is 0 and no flip is
			// set.
			m_grid.TransformBy( ed.CurrentUserCoordinateSystem );
			m_grid.Rotation = -m_ecsExtraRot;
		}
		#endregion //Constructor

		#region protect function
		/// <summary>
		/// The function called by the jig to sample the points
		/// </summary>
		/// <param name="prompts"></param>
		/// <returns></returns>
		protected override SamplerStatus Sampler( JigPrompts prompts ) {

			Editor ed = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;

			if ( status == 1 ) { // prepare to set the locaton of the grid

				JigPromptPointOptions jppo = new JigPromptPointOptions();

				jppo.UserInputControls = ( UserInputControls.NullResponseAccepted |
										   UserInputControls.NoNegativeResponseAccepted |
										   UserInputControls.Accept3dCoordinates );
				jppo.Cursor = CursorType.Crosshair;
				jppo.Message = "\n" + StringResource.GetString( "AECID_STR_COLUMN_GRID_EX_PR_GRID_POINT_SELECT_OR" );
				jppo.Keywords.Add( "Rotate", "Rotate", StringResource.GetString( "AECID_STR_COLUMN_GRID_EX_KW_GRID_ADD_ROTATE" ) );
				PromptPointResult ppr = prompts.AcquirePoint( jppo );

				if ( ppr.Status == PromptStatus.OK ) {
					Point3d pt = ppr.Value;
					double oldelevation = AecColumnGridExUtilities.GetCurrentElevation( pt );//Keep the elevation of the picked point
					Plane pl = AecColumnGridExUtilities.GetUcsPlane( Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database );
					Vector3d dir = ed.CurrentUserCoordinateSystem.CoordinateSystem3d.Zaxis;
					// The pick is projected onto the UCS plane along the UCS Z axis and then
					// lifted by the elevation read before projecting, so a point read at elevation
					// 5 ends 5 units above the plane along Z.
					pt = pt.Project( pl, dir );
					pt = pt + oldelevation * dir;

					// Returning NoChange for an unchanged point lets the jig skip Update and the
					// redraw.
					if ( pt == m_startPoint ) {
						return SamplerStatus.NoChange;
					} else {
						m_startPoint = pt;
						return SamplerStatus.OK;
					}
				} else {
					if ( ppr.Status == PromptStatus.Keyword ) {
						string result = ppr.StringResult;
						if ( result == "Rotate" ) {
							// After a keyword the drag ends with Keyword status and DoIt starts it
							// again, so the flip shows on the next Update.
							m_ORotate = !m_ORotate;

							return SamplerStatus.NoChange;
						} else {
							return SamplerStatus.NoChange;
						}
					}
					return SamplerStatus.NoChange;
				}


			} else if ( status == 2 ) {

				JigPromptAngleOptions jpao = new JigPromptAngleOptions();

				jpao.UserInputControls = ( UserInputControls.NullResponseAccepted |
										   UserInputControls.NoNegativeResponseAccepted |
										   UserInputControls.Accept3dCoordinates );

				jpao.Message = "\n" + StringResource.GetString( "AECID_STR_COLUMN_GRID_EX_PR_GRID_ANGLE_SELECT" );
				// The angle is measured from the chosen location, so the rubber-band line starts
				// there.
				jpao.BasePoint = m_startPoint;

				jpao.UseBasePoint = true;

				jpao.DefaultValue = 0;

				PromptDoubleResult pr = prompts.AcquireAngle( jpao );

				if ( pr.Status == PromptStatus.OK ) {

					if ( m_angle == pr.Value )
						return SamplerStatus.NoChange;
					m_angle = pr.Value;
					return SamplerStatus.OK;

				} else if ( pr.Status == PromptStatus.Cancel ) {

					// Only Cancel ends the angle drag as cancelled; any other non-OK result leaves
					// the grid as it was.
					return SamplerStatus.Cancel;

				} else {
					return SamplerStatus.NoChange;
				}
			}
			return SamplerStatus.NoChange;
		}

		/// <summary>
		/// The function called by the jig to update the grid
		/// </summary>
		/// <returns></returns>
		protected override bool Update() {
			try {
				Editor ed = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
				m_grid.Location = m_startPoint;

				// With m_angle π/2 and m_ecsExtraRot 0.1 the rotation is π/2 − 0.1, or 3π/2 − 0.1
				// when the flip is set.
				double rotation = m_angle - m_ecsExtraRot;
				if ( m_ORotate ) {
					rotation = rotation + Math.PI;
				}
				m_grid.Rotation = rotation;
			} catch ( System.Exception ) {
				// A failure while setting the location or rotation returns false, so that frame is
				// not redrawn.
				return false;
			}
			return true;
		}
		#endregion // protect function

		#region public function
		/// <summary>
		/// The public function to return the result entity
		///
		/// </summary>
		/// <returns></returns>
		public Entity GetEntity() {
			return m_grid;
		}


		public PromptStatus DoIt() {
			Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

			Database db = doc.Database;

			Editor ed = doc.Editor;
			PromptResult pr = ed.Drag( this );
			if ( pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword ) {

				// status is 1 only until a point is accepted: an accepted point advances to the
				// angle stage and drags again, while a keyword repeats the point drag. A later
				// call to DoIt, with status already 2, goes straight to the angle drag.
				while ( status == 1 ) {

					if ( pr.Status == PromptStatus.OK ) {
						status++;
						pr = ed.Drag( this );
					} else if ( pr.Status == PromptStatus.Keyword ) {
						pr = ed.Drag( this );
					} else {
						return PromptStatus.Cancel;
					}
	 
				}
				if ( pr.Status == PromptStatus.OK ) {
					PromptDoubleResult pdr = pr as PromptDoubleResult;
					if ( pdr != null ) {
						// If Rotation reads back what Update last set (m_angle − m_ecsExtraRot,
						// plus π when flipped), this angle comes to pdr.Value − m_angle, minus π
						// when flipped, and matrix3 adds that π back.
						Matrix3d matrix2 = Matrix3d.Rotation( pdr.Value - m_grid.Rotation - m_ecsExtraRot, ed.CurrentUserCoordinateSystem.CoordinateSystem3d.Zaxis, m_grid.Location );
						Matrix3d matrix3 = Matrix3d.Identity;
						if ( m_ORotate ) {
							matrix3 = Matrix3d.Rotation( Math.PI,
										 new Vector3d( 0, 0, 1 ).TransformBy( m_grid.Ecs ), m_grid.Location );
						}

						// PostMultiplyBy forms matrix2 × matrix3, so the flip in matrix3 is
						// applied to the grid before matrix2.
						m_grid.TransformBy( matrix2.PostMultiplyBy( matrix3 ) );
					}
					// The grid is added only after an accepted angle; a keyword or cancel at the
					// angle stage adds nothing.
					AddColumnGridIntoDB();
					return PromptStatus.OK;
				} else if ( pr.Status == PromptStatus.Keyword ) {
					return pr.Status;
				} else {
					return PromptStatus.Cancel;
				}
			}
			return PromptStatus.Cancel;
		}
		public static PromptStatus DoItWithKeyWord( CustomColumnGridCreateJig jig )
		{
			Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

			Database db = doc.Database;

		  	Editor ed = doc.Editor;
			bool finish = false;
			bool cancal = false;
			while ( finish == false ) {
 
				// A Keyword result repeats DoIt at the stage status now holds; OK ends with OK and
				// Cancel ends with Cancel.
				PromptStatus ps = jig.DoIt();
				if ( ps == PromptStatus.OK ) {
					finish = true;
				} else if ( ps == PromptStatus.Keyword ) {
					finish = false;
				} else if ( ps == PromptStatus.Cancel ) {
					finish = true;
					cancal = true;
				} else {
					cancal = true;
				}
			}
			if ( cancal == false ) {
				return PromptStatus.OK;
			} else {
				return PromptStatus.Cancel;
			}
		}
		#endregion //public function


		/// <summary>
		/// Private member function to add the grid into database
		/// </summary>
		private void AddColumnGridIntoDB() {
			ColumnGrid ent = this.Entity as ColumnGrid;
			GridCustomColumnEx.AddNewGridIntoDB( ent, m_config );

		}
	}
}
