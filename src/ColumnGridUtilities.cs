/*
 * Helpers for column grids in the AutoCAD drawing. They order points along a direction and turn
 * them into step vectors, read a vector's angle in the XY plane, translate custom grid segments,
 * and add a new ColumnGrid to model space. AddNewGridIntoDB works in two transactions: the first
 * appends the grid, and the second reopens it by its Id and applies the configuration.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Aec.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Aec.Structural.DatabaseServices;

namespace Autodesk.Aec.ColumnGridEx
{
    internal static class ColumnGridUtilities
    {
        /// <summary>
        /// Sorts in place along the direction from startPoint to endPoint: by Y when both share an
        /// X, otherwise by X, reversed when that coordinate decreases. Example: start (0,0) and end
        /// (-5,0) give descending X. Points with equal keys may come out in any order, because
        /// List.Sort is not stable.
        /// </summary>
        public static void SortPointList(List<Point3d> points, Point3d startPoint, Point3d endPoint)
        {
            // Fewer than two points need no order.
            if (points.Count < 2)
                return;

            List<Point3d> pointList = new List<Point3d>();
            foreach (Point3d p in points)
            {
                pointList.Add(p);
            }
            if (startPoint.X == endPoint.X)
            {
                //Sort points by Y
                pointList.Sort(SortPointY);
                if (startPoint.Y > endPoint.Y)
                    pointList.Reverse();
            }
            else
            {
                //Sort points by X
                pointList.Sort(SortPointX);
                if (startPoint.X > endPoint.X)
                    pointList.Reverse();
            }
            // Results are written back into the caller's list rather than returned as a new one.
            points.Clear();
            foreach (Point3d p in pointList)
            {
                points.Add(p);
            }
        }

        public static List<Vector3d> GetVectorsFromPoints(List<Point3d> sortedPoints)
        {
            List<Vector3d> vectors = new List<Vector3d>();
            // Builds one vector per neighbouring pair, each pointing from one point to the next,
            // so n points give n - 1 vectors and fewer than two points give an empty list.
            for (int i = 1; i < sortedPoints.Count; i++)
            {
                vectors.Add(sortedPoints[i] - sortedPoints[i - 1]);
            }
            return vectors;
        }

        private static int SortPointY(Point3d p1, Point3d p2)
        {
            if (p1.Y < p2.Y)
                return -1;
            else if (p1.Y == p2.Y)
                return 0;
            else
                return 1;
        }

        private static int SortPointX(Point3d p1, Point3d p2)
        {
            if (p1.X < p2.X)
                return -1;
            else if (p1.X == p2.X)
                return 0;
            else
                return 1;
        }

        /// <summary>
        /// Drops Z and returns Vector2d.Angle, the angle measured from the +X axis.
        /// </summary>
        public static double GetVectorAngleOnXY(Vector3d vector3d)
        {
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            Vector2d v = new Vector2d(vector3d.X, vector3d.Y);
            return v.Angle;
        }

        public static void MoveXY(GridCustomSegment segment, Vector2d offset)
        {
            // Only the exact runtime types LineSegment2d and CircularArc2d are moved; any other
            // curve is left as is.
            var type = segment.Curve.GetType();
            if (type == typeof(LineSegment2d))
            {
                var line = (segment.Curve as LineSegment2d);
                // The new ends are built from the segment's StartPoint and EndPoint plus the
                // offset, and set on the curve itself.
                line.Set(segment.StartPoint + offset, segment.EndPoint + offset);
            }
            else if (type == typeof(CircularArc2d))
            {
                var arc = (segment.Curve as CircularArc2d);
                // The angles are read before the centre moves and set again afterwards, so the arc
                // keeps the same angular span around the new centre.
                var startAngle = arc.StartAngle;
                var endAngle = arc.EndAngle;
                arc.Center = arc.Center + offset;
                arc.SetAngles(startAngle, endAngle);
            }
        }

        public static void AddNewGridIntoDB(ColumnGrid grid, GridConfiguration config)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            // The first transaction adds the grid to model space and commits, so the second can
            // reopen it through grid.Id.
            Transaction Tx = doc.TransactionManager.StartTransaction();
            try
            {
                BlockTable bt = (BlockTable)Tx.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord btr = (BlockTableRecord)Tx.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                grid.SetDatabaseDefaults(db);
                btr.AppendEntity(grid);
                AecColumnGridExUtilities.SetLayer(grid);
                Tx.AddNewlyCreatedDBObject(grid, true);
                Tx.Commit();

                // Create the First Empty Grid
                Tx = doc.TransactionManager.StartTransaction();
                grid = Tx.GetObject(grid.Id, OpenMode.ForWrite) as ColumnGrid;

                // Configurations of any other type leave GridType unchanged.
                if (config is GridConfigurationRectangle)
                    grid.EnhancedData.GridType = Autodesk.Aec.Structural.DatabaseServices.GridTypeEx.Rectangular;
                else if (config is GridConfigurationRadial)
                    grid.EnhancedData.GridType = Autodesk.Aec.Structural.DatabaseServices.GridTypeEx.Radial;
                AecColumnGridExUtilities.SetEcs(grid, grid.Ecs);
                GridCustomColumnEx agc = GridCustomColumnEx.CreateFrom(grid);
                config.UpdateGridAttributes(agc);
                agc.IsRecognisedGrid = true;

                Tx.Commit();
                doc.TransactionManager.QueueForGraphicsFlush();
            }
            catch (Exception ex)
            {
                // Any exception is reported on the command line, and the transaction currently
                // held in Tx is aborted. If the first commit already ran, the appended grid stays
                // in the drawing.
                ed.WriteMessage(ex.Message + "\n");
                Tx.Abort();
            }
        }
    }
}
