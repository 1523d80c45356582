/*
 * Commits drafted geometry to the active drawing. It adds or erases entities, adds a dimension on
 * a fixed layer, prepares a dimension's style and units from the drawing setup, and converts a 2D
 * geometry arc to a database Arc. Each database edit runs in its own transaction on the active
 * document. A failure is written to the command line and the transaction aborted, so callers see
 * no exception.
 */
using System;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Db = Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Aec.ColumnGridEx;
using Geom = Autodesk.AutoCAD.Geometry;
using Autodesk.Aec.Utility;
using Autodesk.Aec.DatabaseServices;

namespace Autodesk.Aec.ColumnGridEx
{
    public class JigUtilities
    {
        public static void AddDimension(Dimension dimension, bool showMessage)
        {
            Db.Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            Autodesk.AutoCAD.EditorInput.Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            Db.TransactionManager transMan = db.TransactionManager;

            AecColumnGridExUtilities.AddToCurrentSpace(dimension);
            ObjectId dimId = dimension.ObjectId;
            AecColumnGridExUtilities.CloseObject(dimension);    //完成草绘，继续使用临时内存的dimension已经是没有意义了，应该让dimension接受autocad manager的接管

            using Db.Transaction trans = transMan.StartTransaction();
            // Reopening by the saved ObjectId in a new transaction gives write access after the
            // close above, and the message text comes from the reopened object's measurement.
            try
            {
                Db.Dimension dim = trans.GetObject(dimId, Db.OpenMode.ForWrite) as Db.Dimension;
                dim.SetLayer("DIMLINE");

                if (showMessage)
                {
                    string text = getDimensionText(dim);
                    ed.WriteMessage("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_PR_GRID_DIMENSION_ADD_SUCCESS_SHOW_TEXT")
                        + text + "\n");
                }
                trans.Commit();
            }
            catch (System.Exception exp)
            {
                ed.WriteMessage(exp + "\n");
                trans.Abort();
            }
        }

        private static string getDimensionText(Dimension dimension)
        {
            // Rotated dimensions are formatted as distances with their own Dimlunit and Dimdec,
            // and three-point angular ones as angles with Dimaunit and Dimadec. Any other type
            // falls back to the plain number.
            double measurement = dimension.Measurement;
            RotatedDimension linearDim = dimension as RotatedDimension;
            if (linearDim != null)
            {
                return AecColumnGridExUtilities.GetStringFromDistance(measurement, dimension.Dimlunit, dimension.Dimdec);
            }
            Point3AngularDimension angularDim = dimension as Point3AngularDimension;
            if (angularDim != null)
            {
                // The angular measurement is converted from radians to degrees before formatting,
                // so PI/2 becomes 90.
                double arcMeasurement = measurement * 180 / Math.PI;
                return AecColumnGridExUtilities.GetStringFromAngle(arcMeasurement, dimension.Dimaunit, dimension.Dimadec);
            }
            return measurement.ToString();
        }

        internal static void initializeDimensionStyle(Dimension dimension)
        {
            Db.Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            Autodesk.AutoCAD.EditorInput.Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            Db.TransactionManager transMan = db.TransactionManager;

            using Db.Transaction trans = transMan.StartTransaction();
            // These defaults stay in effect if reading the drawing setup throws, because the catch
            // only reports the error.
            int linearFormat = 4;
            int angularFormat = 2;
            double scale = 1;
            double dwgScale = 96;    //若没有设置dwgscale，那么会设置dwgScale为96
            bool isInPaperSpace = false;
            try
            {
                DrawingSetupVariables dsv = trans.GetObject(DrawingSetupVariables.GetInstance(db, true), Db.OpenMode.ForRead) as DrawingSetupVariables;
                linearFormat = dsv.LinearDisplayFormat;
                angularFormat = dsv.AngularDisplayFormat;
                scale = db.Dimscale;
                dwgScale = dsv.DwgScale;
                // Choice of dwgScale below: with DIMSCALE near 0, model space keeps the setup's
                // scale and paper space uses 0. Otherwise paper space uses 1 and model space uses
                // DIMSCALE, so a DIMSCALE of 48 gives 48 in model space and 1 in paper space.
                isInPaperSpace = AecColumnGridExUtilities.IsPaperSpace(db, false);

                //没有根据数值情况来设置标注的调整单位，那么就需要使用DrawingSetupVariables中的信息
                if (EqualityUtility.FuzzyEqualScales(scale, 0))
                {
                    if (isInPaperSpace)
                        dwgScale = 0;   //不设置调整单位
                }
                else if (isInPaperSpace)
                    dwgScale = 1;
                else
                    dwgScale = scale;
                trans.Commit();
            }
            catch (System.Exception exp)
            {
                ed.WriteMessage(exp.Message + "\n");
                trans.Abort();
            }
            // Database defaults and the class's dimension style are applied before the scale and
            // unit overrides, so the style does not reset those overrides.
            dimension.SetDatabaseDefaults();
            Db.DimStyleTableRecord style = db.GetDimensionStyleChildData(dimension.GetRXClass());
            dimension.SetDimstyleData(style);

            // A dwgScale of 0 means no override, which leaves the Dimscale taken from the style.
            if (!EqualityUtility.FuzzyEqualScales(dwgScale, 0))
                dimension.Dimscale = dwgScale;
            if (dimension is RotatedDimension)
                dimension.Dimlunit = linearFormat;
            else if (dimension is Point3AngularDimension)
                dimension.Dimaunit = angularFormat;
            // The dimension is made non-annotative whatever the style specifies.
            dimension.Annotative = Db.AnnotativeStates.False;
        }

        /// <summary>
        /// Appends to model space whatever the current space, unlike AddDimension, and registers
        /// the entity with the transaction. AppendEntity requires an entity that does not already
        /// belong to a database.
        /// </summary>
        public static void AddEntity(Db.Entity entity)
        {
            Db.Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            Autodesk.AutoCAD.EditorInput.Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            Db.TransactionManager transMan = db.TransactionManager;

            using Db.Transaction trans = transMan.StartTransaction();
            try
            {
                Db.BlockTable bt = (Db.BlockTable)trans.GetObject(db.BlockTableId, Db.OpenMode.ForRead);
                Db.BlockTableRecord modelSpace = (Db.BlockTableRecord)trans.GetObject(bt[Db.BlockTableRecord.ModelSpace], Db.OpenMode.ForWrite);
                modelSpace.AppendEntity(entity);
                trans.AddNewlyCreatedDBObject(entity, true);
                trans.Commit();
            }
            catch (System.Exception exp)
            {
                ed.WriteMessage(exp.Message + "\n");
                trans.Abort();
            }
        }

        public static void RemoveEntity(Db.Entity entity)
        {
            Db.Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            Autodesk.AutoCAD.EditorInput.Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            Db.TransactionManager transMan = db.TransactionManager;

            using Db.Transaction trans = transMan.StartTransaction();
            try
            {
                // An already erased entity is skipped and the transaction still commits. Otherwise
                // the entity is reopened for write by its ObjectId before erasing.
                if (!entity.ObjectId.IsErased)
                {
                    entity = trans.GetObject(entity.ObjectId, Db.OpenMode.ForWrite) as Db.Entity;
                    entity.Erase();
                }
                trans.Commit();
            }
            catch (System.Exception exp)
            {
                ed.WriteMessage(exp.Message + "\n");
                trans.Abort();
            }
        }

        public static Arc GetDbArcFromGeoArc(CircularArc2d a2d)
        {
            // A database Arc runs counter-clockwise from its start to its end angle, measured from
            // the X axis, while the 2D arc's angles are measured from its reference vector. A
            // counter-clockwise arc is shifted by the rotation between its reference vector and
            // the X axis. A clockwise one has its angles negated and start and end swapped, so the
            // same span runs counter-clockwise.
            double from, to, rotateAngle;
            if (a2d.IsClockWise)
            {
                rotateAngle = CalculateUtility.GetCounterClockWiseRotationTo(a2d.ReferenceVector, Vector2d.XAxis);
                from = -a2d.EndAngle - rotateAngle;
                to = -a2d.StartAngle - rotateAngle;
            }
            else
            {
                rotateAngle = CalculateUtility.GetClockWiseRotationTo(a2d.ReferenceVector, Vector2d.XAxis);
                from = a2d.StartAngle + rotateAngle;
                to = a2d.EndAngle + rotateAngle;
            }
            // The result lies in the XY plane at Z 0 with a +Z normal.
            Autodesk.AutoCAD.Geometry.Point3d center = new Autodesk.AutoCAD.Geometry.Point3d(a2d.Center.X, a2d.Center.Y, 0);
            return new Arc(center, Vector3d.ZAxis, a2d.Radius, from, to);
        }
    }
}
