/*
 * Creates a radial grid line by rotating a copy of an existing line about the grid centre,
 * following the cursor or a typed angle. The constructor keeps the base line's nearer and farther
 * endpoint distances from the centre. It also sets up one editable angular dimension whose first
 * extension point is the base line's midpoint. Sampler projects each picked point onto the grid
 * plane and stores it. Update rebuilds the jig line along the centre-to-cursor direction and
 * places the dimension's second point and arc point. A typed angle rotates the base midpoint into
 * a new cursor point and reruns Update.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Structural.DatabaseServices;
using System;
using Autodesk.Aec.Utility;

namespace Autodesk.Aec.ColumnGridEx
{
    public class GridLineOffsetJigAxis : DynamicInputJig
    {
        Point3d m_center;
        Point3d m_selectedPoint;
        Line m_baseLine;
        double m_distanceInner;
        double m_distanceOuter;
        ColumnGrid m_grid;
        /// <summary>
        /// True when the base segment passes through the centre; the new line's start is then
        /// placed on the opposite side of the centre from the cursor.
        /// </summary>
        bool m_bCrossCenter;
        /// <summary>
        /// Sweep side chosen by the last Update; a typed angle is applied in this same direction.
        /// </summary>
        bool m_bClockWiseDirection = true;

        public GridLineOffsetJigAxis(Line baseLine, Point3d center, ColumnGrid grid)
             : base(new Line())
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            m_center = center;
            m_grid = grid;
            m_baseLine = baseLine;
            Point3d p = baseLine.GetClosestPointTo(center, false);
            // With extend false the closest point lies on the segment itself, so a zero distance
            // means the centre is on the base line.
            m_bCrossCenter = EqualityUtility.FuzzyEqualDistances(p.DistanceTo(center), 0);

            double dist_1 = baseLine.StartPoint.DistanceTo(center);
            double dist_2 = baseLine.EndPoint.DistanceTo(center);
            // Inner and outer are the nearer and farther endpoint distances, whichever end they
            // come from; ends at 8 and 3 from the centre give inner 3, outer 8.
            if (dist_1 > dist_2)
            {
                m_distanceInner = dist_2;
                m_distanceOuter = dist_1;
            }
            else
            {
                m_distanceInner = dist_1;
                m_distanceOuter = dist_2;
            }

            // The first extension point stays at the base line's midpoint, so the dimension
            // measures the angle swept from the base line.
            Point3d midPoint = baseLine.GetPointAtParameter((baseLine.StartParam + baseLine.EndParam) / 2.0);
            Point3AngularDimension dim = new Point3AngularDimension();
            dim.CenterPoint = center;
            dim.Normal = grid.Normal;
            dim.XLine1Point = midPoint;
            dim.DynamicDimension = true;
            DynamicDimensionData data = new DynamicDimensionData(dim, true, true);
            data.Editable = true;
            data.Focal = true;
            data.Visible = true;
            m_dimDatas.Add(data);
        }

        public Line GetLineToAdd()
        {
            Line line = Entity as Line;
            return line;
        }

        protected override bool Update()
        {
            // A cursor exactly on the centre gives no direction, so the line stays as it was.
            if (m_selectedPoint == m_center)
            {
                return false;
            }
            Line line = Entity as Line;
            line.StartPoint = new Point3d();
            line.EndPoint = new Point3d();

            Vector3d vec = m_selectedPoint - m_center;
            // Unit direction from centre to cursor.
            vec /= vec.Length;

            if (m_bCrossCenter)
            {
                // For a base through the centre with inner 2 and outer 10, the new line runs from
                // 2 behind the centre to 10 ahead along the cursor direction.
                line.StartPoint = m_center - vec * m_distanceInner;
            }
            else
            {
                line.StartPoint = m_center + vec * m_distanceInner;
            }
            line.EndPoint = m_center + vec * m_distanceOuter;

            Point3AngularDimension angularDim = m_dimDatas[0].Dimension as Point3AngularDimension;
            Point3d midPoint = GetLineToAdd().GetPointAtParameter((GetLineToAdd().StartParam + GetLineToAdd().EndParam) / 2.0);
            // A new midpoint on top of the first extension point leaves no angle to show, so the
            // arc point goes there and the sweep side is left unchanged.
            if (EqualityUtility.FuzzyEqualDistances(midPoint.DistanceTo(angularDim.XLine1Point), 0))
            {
                angularDim.XLine2Point = midPoint;
                angularDim.ArcPoint = midPoint;
                return true;
            }
            angularDim.XLine2Point = midPoint;
            GridCustomColumnRadialEx gridRadial = GridCustomColumnEx.CreateFrom(m_grid) as GridCustomColumnRadialEx;

            double startAngle = CalculateUtility.regulateAngle(gridRadial.CounterClockWiseStartAngle);
            double endAngle = CalculateUtility.regulateAngle(gridRadial.CounterClockWiseEndAngle);

            // Angles are measured in the grid plane from the grid's start direction, which is the
            // ECS X axis rotated by the start angle about the normal.
            Vector3d xAxis = Vector3d.XAxis.TransformBy(m_grid.Ecs);
            Vector3d startDirection = xAxis.RotateBy(startAngle, m_grid.Normal);
            double cursorAngle = CalculateUtility.regulateAngle(startDirection.GetAngleTo(vec, m_grid.Normal));
            Vector3d baseDirection = m_baseLine.GetPointAtParameter((m_baseLine.StartParam + m_baseLine.EndParam) / 2.0) - m_center;
            double baseAngle = CalculateUtility.regulateAngle(startDirection.GetAngleTo(baseDirection, m_grid.Normal));

            // The sweep is counterclockwise when the cursor lies past the base line but below half
            // the grid's total angle plus pi. For example, with base 0.5, total pi and cursor 1.0,
            // the cursor lies between 0.5 and 1.5·pi, so the sweep is counterclockwise.
            if (cursorAngle < (gridRadial.TotalAngle / 2.0 + Math.PI) && cursorAngle > baseAngle)
            {
                m_bClockWiseDirection = false;
            }
            else
            {
                m_bClockWiseDirection = true;
            }

            // The arc point sits halfway through the sweep: the first extension point rotated
            // about the centre by half the base-to-cursor angle, turning one way or the other to
            // match the chosen side.
            Point3d medPoint = angularDim.XLine1Point;
            double angle = CalculateUtility.regulateAngle(baseDirection.GetAngleTo(vec, m_grid.Normal));
            if (m_bClockWiseDirection)
            {
                // For a clockwise sweep the angle is negated before halving and applied about the
                // reversed normal.
                angle = CalculateUtility.regulateAngle(-angle) / 2;
                medPoint = medPoint.RotateBy(angle, -angularDim.Normal, m_center);
            }
            else
            {
                angle = CalculateUtility.regulateAngle(angle) / 2;
                medPoint = medPoint.RotateBy(angle, angularDim.Normal, m_center);
            }

            CircularArc3d arc = new CircularArc3d(angularDim.XLine1Point, medPoint, angularDim.XLine2Point);
            double dRadius = angularDim.XLine1Point.DistanceTo(m_center);
            arc.Radius = dRadius;
            angularDim.ArcPoint = medPoint;
            return true;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            JigPromptPointOptions jigOpts = new JigPromptPointOptions(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_POINT_SELECT"));
            jigOpts.UserInputControls = (UserInputControls.Accept3dCoordinates
                    | UserInputControls.NullResponseAccepted
                    | UserInputControls.NoZeroResponseAccepted
                    | UserInputControls.NoNegativeResponseAccepted);

            PromptPointResult ret = prompts.AcquirePoint(jigOpts);
            if (ret.Status == PromptStatus.OK)
            {
                Point3d curPoint = ret.Value;
                // Picked points are projected along the view direction onto the grid plane and
                // then moved by the current elevation along that direction.
                double dElevation = AecColumnGridExUtilities.GetCurrentElevation(curPoint);
                Plane plane = new Plane(m_grid.Location, m_grid.Normal);
                curPoint = curPoint.Project(plane, AecColumnGridExUtilities.GetViewDir());
                curPoint = curPoint + dElevation * AecColumnGridExUtilities.GetViewDir();
                // An unchanged point returns NoChange, so the jig skips Update and redraw.
                if (curPoint == m_selectedPoint)
                {
                    return SamplerStatus.NoChange;
                }
                m_selectedPoint = curPoint;
                return SamplerStatus.OK;
            }
            else if (ret.Status == PromptStatus.Other)
            {
                return SamplerStatus.OK;
            }
            return SamplerStatus.NoChange;
        }

        protected override void OnDimensionValuedChangedEx(DynamicDimensionChangedEventArgs e)
        {
            // A typed angle is measured from the base line's midpoint, rotated about the centre in
            // the last sweep direction; the result becomes the cursor point that Update works
            // from.
            Point3d midPoint = m_baseLine.GetPointAtParameter((m_baseLine.StartParam + m_baseLine.EndParam) / 2.0);
            if (m_bClockWiseDirection)
            {
                m_selectedPoint = midPoint.RotateBy(e.Value, -m_grid.Normal, m_center);
            }
            else
            {
                m_selectedPoint = midPoint.RotateBy(e.Value, m_grid.Normal, m_center);
            }

            // Update is called directly so the line and dimension follow the typed value at once.
            Update();
        }

    }
}
