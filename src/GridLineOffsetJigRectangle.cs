/*
 * Creates a grid line parallel to a base segment, offset to the cursor or by a typed distance. The
 * constructor sets up one editable rotated dimension, turned a quarter turn from the base
 * direction in the grid plane, so it measures the perpendicular offset. Sampler projects picked
 * points onto the grid plane into m_selectedPoint. Update shifts both base ends by the
 * perpendicular vector from the base line to that point and extends the dimension from the base
 * midpoint by the same vector. A typed distance moves the cursor point along that perpendicular
 * and reruns Update.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Aec.Structural.DatabaseServices;
using System;
using Autodesk.Aec.DatabaseServices;

namespace Autodesk.Aec.ColumnGridEx
{
    public class GridLineOffsetJigRectangle : DynamicInputJig
    {
        /// <summary>
        /// Foot of the perpendicular from the cursor onto the infinite base line, refreshed on each
        /// Update.
        /// </summary>
        Point3d m_originalPoint;
        Point3d m_selectedPoint = new Point3d(0, 0, 0);
        LineSegment3d m_baseLine;
        ColumnGrid m_grid;

        public GridLineOffsetJigRectangle(LineSegment3d baseLine, ColumnGrid grid)
            : base(new Line())
        {
            m_baseLine = baseLine;
            m_grid = grid;

            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            // The dimension's points are set in Update; here it only takes its style, orientation
            // and normal.
            RotatedDimension rotatedDimension = new RotatedDimension(grid.Rotation, m_originalPoint, m_selectedPoint, m_selectedPoint, null, db.Dimstyle);
            rotatedDimension.SetDatabaseDefaults();
            rotatedDimension.TransformBy(grid.Ecs);
            Vector3d transVec = new Vector3d(Math.Cos(grid.Rotation), -Math.Sin(grid.Rotation), 0);
            transVec = transVec.TransformBy(grid.Ecs);
            Vector3d vec = m_baseLine.StartPoint - m_baseLine.EndPoint;
            // The rotation is the angle from the grid's X axis to the base direction turned a
            // quarter turn, so a base along grid X gives a dimension measuring along grid Y.
            vec = vec.RotateBy(Math.PI/2.0, grid.Normal);
            Vector3d tmpVec = Vector3d.XAxis;
            tmpVec = tmpVec.TransformBy(grid.Ecs);
            rotatedDimension.Rotation = tmpVec.GetAngleTo(vec, grid.Normal);
            rotatedDimension.Normal = grid.Normal;
            rotatedDimension.DynamicDimension = true;
            DynamicDimensionData data = new DynamicDimensionData(rotatedDimension, true, true);
            data.Focal = true;
            data.Editable = true;
            data.Visible = true;
            m_dimDatas.Add(data);
        }

        private LineSegment2d newLine
        {
            get
            {
                Line entity = Entity as Line;
                LineSegment2d arg = new LineSegment2d(new Point2d(entity.StartPoint.X, entity.StartPoint.Y),
                      new Point2d(entity.EndPoint.X, entity.EndPoint.Y));
                return arg;
            }
        }

        public Line GetLineToAdd()
        {
            Line line = Entity as Line;
            return line;
        }

        protected override bool Update()
        {
            Line3d line = m_baseLine.GetLine();

            // The closest point is taken on the infinite line, not the segment, so the offset
            // stays perpendicular even when the cursor is beyond the base ends.
            PointOnCurve3d point = line.GetClosestPointTo(m_selectedPoint);
            m_originalPoint = point.Point;

            RotatedDimension rotatedDimension = m_dimDatas[0].Dimension as RotatedDimension;
            rotatedDimension.XLine1Point = m_baseLine.MidPoint;

            Vector3d vec = m_selectedPoint - m_originalPoint;

            Line entity = Entity as Line;
            // For example, with base (0,0)-(10,0) and cursor (4,3), the foot is (4,0) and the
            // offset (0,3). The new line runs (0,3)-(10,3) and the dimension spans (5,0) to (5,3).
            entity.StartPoint = m_baseLine.StartPoint + vec;
            entity.EndPoint = m_baseLine.EndPoint + vec;
            rotatedDimension.XLine2Point = rotatedDimension.XLine1Point + vec;
            rotatedDimension.DimLinePoint = rotatedDimension.XLine2Point;

            return true;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            JigPromptPointOptions jigOpts = new JigPromptPointOptions();
            jigOpts.UserInputControls = (UserInputControls.Accept3dCoordinates
                    | UserInputControls.NullResponseAccepted
                    | UserInputControls.NoZeroResponseAccepted
                    | UserInputControls.NoNegativeResponseAccepted);
            jigOpts.Message = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_POINT_SELECT");
            jigOpts.UseBasePoint = false;
            // With UseBasePoint false, no rubber-band line is drawn from this point.
            jigOpts.BasePoint = m_originalPoint;
            PromptPointResult ret = prompts.AcquirePoint(jigOpts);
            if (ret.Status == PromptStatus.OK)
            {
                Point3d curPoint = ret.Value;
                double dElevation = AecColumnGridExUtilities.GetCurrentElevation(curPoint);
                Plane plane = new Plane(m_grid.Location, m_grid.Normal);
                // As in the radial jig, the pick is projected along the view direction onto the
                // grid plane and then raised by the current elevation.
                curPoint = curPoint.Project(plane, AecColumnGridExUtilities.GetViewDir());
                curPoint = curPoint + dElevation * AecColumnGridExUtilities.GetViewDir();
                // An unchanged point returns NoChange, so no Update or redraw follows.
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
            // Keeps the cursor's side of the base line and sets its distance to the typed value;
            // if the cursor lies on the line the direction has zero length and is undefined. The
            // foot is taken on the infinite line, as in Update, so the distance is perpendicular.
            Point3d closetPoint = m_baseLine.GetLine().GetClosestPointTo(m_selectedPoint).Point;
            Vector3d tmpVec = m_selectedPoint - closetPoint;
            tmpVec /= tmpVec.Length;
            tmpVec *= e.Value;
            // For example, with foot (4,0), cursor (4,3) and a typed 5, the unit direction (0,1)
            // becomes (0,5) and the cursor moves to (4,5).
            m_selectedPoint = closetPoint + tmpVec;

            Update();
        }

    }
}
