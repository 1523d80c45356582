/*
 * Drives interactive placement of a column grid: an EntityJig previews the grid while the user
 * picks an insertion point and then an angle, and on success the grid is added to the database
 * with its configuration. DoIt runs the two drag stages in order and uses the status field to tell
 * Sampler which prompt to show. Update moves and rotates the preview from the values Sampler
 * stored. The Rotate keyword toggles a half-turn flag that both Update and the final transform
 * use. DoItWithKeyWord repeats DoIt until it ends in OK or Cancel.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.ColumnGridEx;

namespace Autodesk.Aec.ColumnGridEx
{
	public class CustomColumnGridCreateEx : EntityJig
	{
		/// <summary>
		/// Drag stage: 1 asks for the insertion point and 2 for the angle; DoIt advances it and
		/// nothing resets it, so a repeated DoIt resumes at the angle prompt.
		/// </summary>
		public int status = 1;
		Point3d m_startPoint = new Point3d(0.0, 0.0, 0.0);
		double m_angle;
		/// <summary>
		/// Angle between the UCS X axis and the ECS X axis, subtracted from the rotation in the
		/// constructor, in Update and in the final transform in DoIt.
		/// </summary>
		double m_ecsExtraRot;
		Autodesk.Aec.Structural.DatabaseServices.ColumnGrid m_grid;
		/// <summary>
		/// Set by the Rotate keyword; Update adds PI to the preview rotation and DoIt adds a
		/// half-turn to the final transform.
		/// </summary>
		bool m_ORotate; // 旋转控制
		GridConfiguration m_config;

		public CustomColumnGridCreateEx(Autodesk.Aec.Structural.DatabaseServices.ColumnGrid grid, GridConfiguration config)
			: base(grid)
		{
			m_grid = grid;
			m_config = config;

			m_ecsExtraRot = AecColumnGridExUtilities.GetEcsXAxisRotationFromUcsXAxis(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database);

			Autodesk.AutoCAD.EditorInput.Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

			// Moves the grid into the current UCS; the following rotation equals what Update sets
			// for a zero angle without the flip.
			m_grid.TransformBy(ed.CurrentUserCoordinateSystem);

			m_grid.Rotation = -m_ecsExtraRot;
		}

		protected override SamplerStatus Sampler(JigPrompts prompts)
		{
			Autodesk.AutoCAD.EditorInput.Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

			if (status == 1)
			{
				JigPromptPointOptions jppo = new JigPromptPointOptions();

				jppo.UserInputControls = UserInputControls.NullResponseAccepted |
							UserInputControls.Accept3dCoordinates |
							UserInputControls.NoNegativeResponseAccepted;

				jppo.Cursor = CursorType.Crosshair;

				jppo.Message = "\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_POINT_SELECT_OR");

				jppo.Keywords.Add("Rotate", "Rotate", StringResource.GetString("AECID_STR_COLUMN_GRID_EX_KW_GRID_ADD_ROTATE"));

				PromptPointResult ppr = prompts.AcquirePoint(jppo);

				if (ppr.Status == PromptStatus.OK)
				{
					Point3d temp = ppr.Value;

					double ucsElevation = AecColumnGridExUtilities.GetCurrentElevation(temp);

					Plane ucsPlane = AecColumnGridExUtilities.GetUcsPlane(Application.DocumentManager.MdiActiveDocument.Database);

					Vector3d ucsZaxis = ed.CurrentUserCoordinateSystem.CoordinateSystem3d.Zaxis;

					// The pick is projected onto the UCS plane along the UCS Z axis and then
					// lifted by the current elevation, so a 3D pick lands on the working plane at
					// that elevation.
					temp = temp.Project(ucsPlane, ucsZaxis);

					temp = temp + (ucsElevation * ucsZaxis);

					// An unchanged point returns NoChange so the jig does not redraw.
					if (temp == m_startPoint)
					{
						return SamplerStatus.NoChange;
					}

					m_startPoint = temp;

					return SamplerStatus.OK;
				}
				else if (ppr.Status == PromptStatus.Keyword)
				{
					string strKey = ppr.StringResult;

					if (strKey == "Rotate")
					{
						// Toggling leaves the point as it is; DoIt sees the Keyword result and
						// drags again.
						m_ORotate = !m_ORotate;

						return SamplerStatus.NoChange;
					}
					else
					{
						return SamplerStatus.NoChange;
					}
				}
				else
				{
					return SamplerStatus.NoChange;
				}
			}
			else if (status == 2)
			{
				JigPromptAngleOptions jpao = new JigPromptAngleOptions();

				jpao.UserInputControls = UserInputControls.NullResponseAccepted |
							UserInputControls.Accept3dCoordinates |
							UserInputControls.NoNegativeResponseAccepted;

				jpao.Message = "\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_ANGLE_SELECT");

				// The angle is measured from the chosen insertion point.
				jpao.BasePoint = m_startPoint;

				jpao.UseBasePoint = true;

				jpao.DefaultValue = 0;

				PromptDoubleResult pdr = prompts.AcquireAngle(jpao);

				if (pdr.Status == PromptStatus.OK)
				{
					if (m_angle == pdr.Value)
					{
						return SamplerStatus.NoChange;
					}

					m_angle = pdr.Value;

					return SamplerStatus.OK;
				}
				else if (pdr.Status == PromptStatus.Cancel)
				{
					return SamplerStatus.Cancel;
				}
				else
				{
					return SamplerStatus.NoChange;
				}
			}
			else
			{
				return SamplerStatus.NoChange;
			}
		}



		protected override bool Update()
		{
			try
			{
				Autodesk.AutoCAD.EditorInput.Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

				m_grid.Location = m_startPoint;

				// Example: a picked angle of 0.5 with an ECS offset of 0.2 gives 0.3, or 0.3 + PI
				// when the flip is on.
				double finalAngle = m_angle - m_ecsExtraRot;

				if (m_ORotate)
				{
					finalAngle += Math.PI;
				}

				m_grid.Rotation = finalAngle;
			}
			catch (System.Exception)
			{
				// Any exception while setting the grid makes Update report failure to the jig.
				return false;
			}

			return true;
		}

		public Autodesk.AutoCAD.DatabaseServices.Entity GetEntity()
		{
			return m_grid;
		}

		// 这是定义点击功能请求后调用的方法
		public PromptStatus DoIt()
		{
			Document doc = Application.DocumentManager.MdiActiveDocument;

			Database db = doc.Database;

			Autodesk.AutoCAD.EditorInput.Editor ed = doc.Editor;

			PromptResult pr = ed.Drag(this);

			// Only OK or Keyword from the point stage continue; any other result ends the command
			// without adding the grid.
			if (pr.Status != PromptStatus.OK && pr.Status != PromptStatus.Keyword)
			{
				return PromptStatus.Cancel;
			}

			// While连续判断鼠标状态，是否为点击状态
			while (status == 1)
			{
				// OK means a point was taken: the stage moves to the angle and the next drag
				// leaves the loop; a keyword repeats the point drag.
				if (pr.Status == PromptStatus.OK)
				{
					++status;

					pr = ed.Drag(this);
				}
				else if (pr.Status == PromptStatus.Keyword)
				{
					pr = ed.Drag(this);
				}
				else
				{
					return PromptStatus.Cancel;
				}
			}

			// 若成功执行，则返回状态 OK
			if (pr.Status == PromptStatus.OK)
			{
				// The cast guards against other result types, in which case the grid is added
				// without this extra rotation.
				PromptDoubleResult result = pr as PromptDoubleResult;

				if (result != null)
				{
					//角度转矩阵系数

					Matrix3d mat2 = Matrix3d.Rotation(result.Value - m_grid.Rotation - m_ecsExtraRot, Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem.CoordinateSystem3d.Zaxis, m_grid.Location);

					// The rotation above turns the grid about the UCS Z axis through its location
					// by the picked angle minus its current rotation and the ECS offset; this
					// identity is replaced by a half-turn about the grid's own ECS Z when the flip
					// is set.
					Matrix3d matIdentity = Matrix3d.Identity;

					if (m_ORotate) // 绕ECS自身方向旋转
					{
						matIdentity = Matrix3d.Rotation(Math.PI, new Vector3d(0.0, 0.0, 1.0).TransformBy(m_grid.Ecs), m_grid.Location);
					}

					//坐标系矩阵置换
					m_grid.TransformBy(mat2.PostMultiplyBy(matIdentity));
				}

				// Reached for every OK angle result, after the grid has its final location and
				// rotation.
				AddColumnGridIntoDB();

				return PromptStatus.OK;
			}
			else if (pr.Status == PromptStatus.Keyword)
			{
				// A keyword at the angle stage is passed up, so DoItWithKeyWord calls DoIt again
				// at stage 2.
				return PromptStatus.Keyword;
			}

			return PromptStatus.Cancel;
		}

		public static PromptStatus DoItWithKeyWord(CustomColumnGridCreateEx jig)
		{
			Document doc = Application.DocumentManager.MdiActiveDocument;

			Database db = doc.Database;

			Autodesk.AutoCAD.EditorInput.Editor ed = doc.Editor;

			bool breakFlag = false;

			bool cancelled = false; //欲跳出选项标志

			do
			{
				//规划执行jig动态协助
				PromptStatus status = jig.DoIt();

				// OK and Cancel end the loop and Keyword repeats DoIt; the return value tells the
				// caller whether the grid was placed.
				if (status == PromptStatus.OK)
				{
					breakFlag = true;
				}
				else if (status == PromptStatus.Keyword)
				{
					breakFlag = false;
				}
				else if (status == PromptStatus.Cancel)
				{
					breakFlag = true;

					cancelled = true;
				}
				else
				{
					cancelled = true;
				}
			} while (!breakFlag);

			if (!cancelled)
			{
				return PromptStatus.OK;
			}

			return PromptStatus.Cancel;
		}

		void AddColumnGridIntoDB()
		{
			// The jig was built on the same grid held in m_grid, so this is the transformed grid.
			Autodesk.Aec.Structural.DatabaseServices.ColumnGrid grid = Entity as Autodesk.Aec.Structural.DatabaseServices.ColumnGrid;

			ColumnGridUtilities.AddNewGridIntoDB(grid, m_config);
		}
	}
}
