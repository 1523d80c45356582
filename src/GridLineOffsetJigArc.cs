/*
 * Drags a copy of a selected grid arc to a new radius around the same centre, with a dynamic
 * dimension that shows and accepts the offset. The constructor copies the centre, angles and
 * normal into the jig's arc and adds one focal, editable rotated dimension running from the
 * original arc's midpoint to the copy's. Sampler stores the cursor, projected onto the grid plane
 * and shifted by elevation, in m_selectPoint. Update sets the radius from that point and moves the
 * dimension's second point. A typed value sets the radius through OnDimensionValuedChangedEx
 * instead.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Exception = System.Exception;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Aec.DatabaseServices;
using Entity = Autodesk.AutoCAD.DatabaseServices.Entity;
using Line = Autodesk.AutoCAD.DatabaseServices.Line;
using Arc = Autodesk.AutoCAD.DatabaseServices.Arc;
using Point2d = Autodesk.AutoCAD.Geometry.Point2d;
using Point3d = Autodesk.AutoCAD.Geometry.Point3d;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// Grid Line Offset Jig
    /// </summary>
    public class GridLineOffsetJigArc : DynamicInputJig
    {
        /// <summary>
        /// The jig's own entity, edited in place; only its radius changes while dragging.
        /// </summary>
        private Arc m_arcLine;
        /// <summary>
        /// Selected arc, read for its midpoint and its radius when a value is typed.
        /// </summary>
        private Arc m_originalArcLine;
        private ColumnGrid m_grid;
        private Point3d m_selectPoint = new Point3d(0, 0, 0);

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors"), SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public GridLineOffsetJigArc(Arc selectedArc, ColumnGrid grid)
            : base(new Arc())
        {
            Document doc = AcadApp.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            m_originalArcLine = selectedArc;
            m_arcLine = Entity as Arc;
            m_arcLine.Center = selectedArc.Center;
            m_arcLine.StartAngle = selectedArc.StartAngle;
            m_arcLine.EndAngle = selectedArc.EndAngle;
            m_arcLine.Normal = selectedArc.Normal;
            m_grid = grid;
            // Midpoints use the mean of start and end parameters; e.g. parameters 0 and pi give
            // pi/2.
            Point3d gridPoint1 = selectedArc.GetPointAtParameter((selectedArc.StartParam + selectedArc.EndParam) / 2);
            Point3d gridPoint2 = GetArc().GetPointAtParameter((GetArc().StartParam + GetArc().EndParam) / 2);

            RotatedDimension dim = new RotatedDimension(grid.Rotation, gridPoint1, gridPoint2, gridPoint2, null, db.Dimstyle);
            dim.SetDatabaseDefaults();

            Vector3d normalXAxis = new Vector3d(Math.Cos(grid.Rotation), -Math.Sin(grid.Rotation), 0);

            normalXAxis = normalXAxis.TransformBy(grid.Ecs);
            Vector3d leaderLength = gridPoint1 - gridPoint2;
            Vector3d xAxis = Vector3d.XAxis;
            xAxis = xAxis.TransformBy(grid.Ecs);
            // Angle from the ECS x axis to the vector from the copy's midpoint to the original's,
            // measured about the grid normal.
            dim.Rotation = xAxis.GetAngleTo(leaderLength, grid.Normal);


            dim.Normal = grid.Normal;
            dim.DynamicDimension = true;


            // Stored at index 0 of m_dimDatas, which Update and the value-change handler read
            // back.
            DynamicDimensionData data1 = new DynamicDimensionData(dim, true, true);
            data1.Focal = true;
            data1.Editable = true;
            data1.Visible = true;
            m_dimDatas.Add(data1);
        }

        protected override bool Update()
        {
            // The radius is the cursor's distance from the centre; e.g. centre (0,0,0) and cursor
            // (3,4,0) give 5. Centre, angles and normal stay as copied.
            LineSegment3d s = new LineSegment3d(m_selectPoint, m_arcLine.Center);
            m_arcLine.Radius = s.Length;
            RotatedDimension dim = m_dimDatas[0].Dimension as RotatedDimension;
            // Both the second extension point and the dimension line follow the new midpoint.
            dim.XLine2Point = m_arcLine.GetPointAtParameter((m_arcLine.StartParam + m_arcLine.EndParam) / 2);
            dim.DimLinePoint = dim.XLine2Point;
            return true;
        }

        protected override SamplerStatus Sampler(Autodesk.AutoCAD.EditorInput.JigPrompts prompts)
        {
            Document doc = AcadApp.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            JigPromptPointOptions options = new JigPromptPointOptions(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_POINT_SELECT"));
            options.UserInputControls = Autodesk.AutoCAD.EditorInput.UserInputControls.Accept3dCoordinates | Autodesk.AutoCAD.EditorInput.UserInputControls.NoNegativeResponseAccepted | Autodesk.AutoCAD.EditorInput.UserInputControls.NullResponseAccepted;
            PromptPointResult result = prompts.AcquirePoint(options);
            if (result.Status == PromptStatus.OK)
            {
                Point3d currentPoint = result.Value;
                double z1 = AecColumnGridExUtilities.GetCurrentElevation(currentPoint);

                Plane gridPlane = new Plane(m_grid.Location, m_grid.Normal);
                currentPoint = currentPoint.Project(gridPlane, AecColumnGridExUtilities.GetViewDir());
                currentPoint += z1 * AecColumnGridExUtilities.GetViewDir();

                if (currentPoint == m_selectPoint)
                {
                    return SamplerStatus.NoChange;
                }
                else
                {
                    m_selectPoint = currentPoint;
                    return SamplerStatus.OK;
                }
            }
            else if (result.Status == PromptStatus.Other)
            {
                // Status Other returns OK without storing a point, so Update reruns with the
                // current m_selectPoint.
                return SamplerStatus.OK;
            }
            else
            {
                // Every other status, cancel included, returns NoChange, so this sampler never
                // returns Cancel.
                return SamplerStatus.NoChange;
            }

        }

        public Arc GetArc()
        {
            return m_arcLine;
        }

        protected override void OnDimensionValuedChangedEx(DynamicDimensionChangedEventArgs e)
        {
            RotatedDimension dim = m_dimDatas[0].Dimension as RotatedDimension;
            LineSegment3d cursorToCenter = new LineSegment3d(m_selectPoint, m_arcLine.Center);
            // The cursor side sets the sign. E.g. original radius 10 and typed 3 give 13 with the
            // cursor 12 from the centre, and 7 with it 8 from the centre.
            if (cursorToCenter.Length > m_originalArcLine.Radius)
            {
                m_arcLine.Radius = m_originalArcLine.Radius + e.Value;
            }
            else
            {
                m_arcLine.Radius = m_originalArcLine.Radius - e.Value;
            }
            // The cursor goes onto the new radius, so the Update that follows keeps it.
            m_selectPoint = m_arcLine.StartPoint;
        }

    }



}
