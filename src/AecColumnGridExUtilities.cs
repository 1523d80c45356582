using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements;
using Autodesk.Aec.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// Helpers between the plug-in and the host: units and number formats, the current
    /// coordinate system and space, database access, and the small dialogs the plug-in shows.
    /// </summary>
    internal static class AecColumnGridExUtilities
    {
        /// <summary>
        /// Layer the grids are put on.
        /// </summary>
        private const string GridLayerName = "GRIDLINE";

        /// <summary>
        /// Text height of the labels, before the annotation scale.
        /// </summary>
        private const double LabelTextHeight = 2.5;

        private static Document ActiveDocument
        {
            get
            {
                return Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            }
        }

        /// <summary>
        /// Factor from the base units of the defaults (millimetres, or inches in an imperial
        /// drawing) to the drawing's units. Drawings hold lengths in those base units.
        /// </summary>
        public static double GetCurrentFactor()
        {
            return 1.0;
        }

        public static double GetTextHeight()
        {
            return LabelTextHeight;
        }

        /// <summary>
        /// The drawing scale of the drawing setup.
        /// </summary>
        public static double GetAnnotationScale()
        {
            Database db = ActiveDocument.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                DrawingSetupVariables dsv = trans.GetObject(DrawingSetupVariables.GetInstance(db, true), OpenMode.ForRead) as DrawingSetupVariables;
                double scale = dsv.DwgScale;
                trans.Commit();
                return scale;
            }
        }

        /// <summary>
        /// The elevation new objects are placed at; the point is the one being placed.
        /// </summary>
        public static double GetCurrentElevation(Point3d point)
        {
            return ActiveDocument.Database.Elevation;
        }

        /// <summary>
        /// The direction the current view looks along: the plan view's Z axis.
        /// </summary>
        public static Vector3d GetViewDir()
        {
            return Vector3d.ZAxis;
        }

        public static Plane GetUcsPlane(Database db)
        {
            CoordinateSystem3d ucs = ActiveDocument.Editor.CurrentUserCoordinateSystem.CoordinateSystem3d;
            return new Plane(ucs.Origin, ucs.Zaxis);
        }

        /// <summary>
        /// Angle from the X axis of the coordinate system an entity gets on the UCS plane to the
        /// UCS X axis.
        /// </summary>
        public static double GetEcsXAxisRotationFromUcsXAxis(Database db)
        {
            CoordinateSystem3d ucs = ActiveDocument.Editor.CurrentUserCoordinateSystem.CoordinateSystem3d;
            GetUcsPlane(db).GetCoordinateSystem(out Point3d origin, out Vector3d ecsX, out Vector3d ecsY);
            return ecsX.GetAngleTo(ucs.Xaxis, ucs.Zaxis);
        }

        public static bool IsPaperSpace(Database db, bool checkViewport)
        {
            // The drawings have model space only.
            return false;
        }

        public static void SetLayer(Entity entity)
        {
            entity.SetLayer(GridLayerName);
        }

        /// <summary>
        /// Places the grid by the coordinate system: its origin, Z axis and X axis.
        /// </summary>
        public static void SetEcs(LayoutGrid2d grid, Matrix3d ecs)
        {
            CoordinateSystem3d cs = ecs.CoordinateSystem3d;
            grid.Location = cs.Origin;
            grid.Normal = cs.Zaxis;
            Plane plane = new Plane(cs.Origin, cs.Zaxis);
            plane.GetCoordinateSystem(out Point3d origin, out Vector3d planeX, out Vector3d planeY);
            grid.Rotation = planeX.GetAngleTo(cs.Xaxis, cs.Zaxis);
        }

        /// <summary>
        /// Appends the entity to the current space in a transaction of its own.
        /// </summary>
        public static void AddToCurrentSpace(Entity entity)
        {
            Database db = ActiveDocument.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord space = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                space.AppendEntity(entity);
                trans.AddNewlyCreatedDBObject(entity, true);
                trans.Commit();
            }
        }

        public static void CloseObject(DBObject obj)
        {
            obj.Dispose();
        }

        /// <summary>
        /// Segments are edited in place on grids that their commands open for write, so there is
        /// nothing more to open here.
        /// </summary>
        public static void AssertParentWriteEnabled(GridCustomSegment segment, bool autoUpgrade, bool notify)
        {
        }

        /// <summary>
        /// The id of the label bubble definition of the style, which is added to the drawing when
        /// it has none of that name.
        /// </summary>
        public static ObjectId GetHardWireGridBubble(string styleName)
        {
            Database db = ActiveDocument.Database;
            DictionaryMultiViewBlockDefinition definitions = new DictionaryMultiViewBlockDefinition(db);
            ObjectId id = definitions.GetAt(styleName);
            if (id.IsNull)
            {
                DictionaryRecord record = new DictionaryRecord();
                record.Description = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_BUBBLE_BLOCK_DESCRIPTION");
                id = definitions.AddNewRecord(styleName, record);
            }
            return id;
        }

        public static string GetStringFromDistance(double value)
        {
            return GetStringFromDistance(value, 2, 4);
        }

        /// <summary>
        /// The value in decimal notation with at most precision decimals; every unit format is
        /// written as decimal.
        /// </summary>
        public static string GetStringFromDistance(double value, int unit, int precision)
        {
            return GetDecimalString(value, precision);
        }

        public static string GetStringFromAngle(double degrees)
        {
            return GetStringFromAngle(degrees, 0, 4);
        }

        /// <summary>
        /// The angle in decimal degrees with at most precision decimals.
        /// </summary>
        public static string GetStringFromAngle(double degrees, int unit, int precision)
        {
            return GetDecimalString(degrees, precision);
        }

        private static string GetDecimalString(double value, int precision)
        {
            return Math.Round(value, precision).ToString("0." + new string('#', precision), CultureInfo.InvariantCulture);
        }

        public static double GetDistanceFromString(string text)
        {
            double value;
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            return value;
        }

        /// <summary>
        /// Degrees, with or without a trailing degree sign.
        /// </summary>
        public static double GetAngleFromString(string text)
        {
            double value;
            TryParseAngle(text, out value);
            return value;
        }

        private static bool TryParseAngle(string text, out double value)
        {
            return double.TryParse(text.Trim().TrimEnd('°', 'd'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Whether the text is a distance of the kind the DistanceType value names; with message
        /// the user is told why it is not.
        /// </summary>
        public static bool IsDistanceValid(string text, string fieldName, int distanceType, bool message)
        {
            double value;
            bool valid = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            string reason = "AECID_STR_COLUMN_GRID_EX_GUI_INVALID_NUMBER";
            if (valid)
            {
                DistanceType kind = (DistanceType)distanceType;
                if (value < 0 && (kind == DistanceType.NoNeg || kind == DistanceType.NoNegNoZero))
                {
                    valid = false;
                    reason = "AECID_STR_COLUMN_GRID_EX_GUI_NEGATIVE_NOT_ALLOWED";
                }
                else if (value == 0 && (kind == DistanceType.NoZero || kind == DistanceType.NoNegNoZero))
                {
                    valid = false;
                    reason = "AECID_STR_COLUMN_GRID_EX_GUI_ZERO_NOT_ALLOWED";
                }
            }
            if (!valid && message)
            {
                ShowAlert(fieldName + ": " + StringResource.GetString(reason));
            }
            return valid;
        }

        public static bool IsAngleValid(string text, string fieldName, bool message)
        {
            double value;
            bool valid = TryParseAngle(text, out value);
            if (!valid && message)
            {
                ShowAlert(fieldName + ": " + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_INVALID_NUMBER"));
            }
            return valid;
        }

        public static bool IsAngleValueInRange(double value, double minValue, double maxValue, string fieldName, bool message)
        {
            bool valid = value >= minValue && value <= maxValue;
            if (!valid && message)
            {
                ShowAlert(fieldName + ": " + string.Format(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_VALUE_OUT_OF_RANGE"),
                    minValue.ToString(CultureInfo.InvariantCulture), maxValue.ToString(CultureInfo.InvariantCulture)));
            }
            return valid;
        }

        public static void ShowAlert(string message)
        {
            MessageBox.Show(message, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_ALERT_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Tells the user on the command line that a grid type is not handled.
        /// </summary>
        public static void AecAssert(string message)
        {
            ActiveDocument.Editor.WriteMessage("\n" + message + "\n");
        }

        public static void ShowWarningDialogForNoneDelimiter()
        {
            ShowAlert(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_WARNING_NONE_DELIMITER"));
        }

        /// <summary>
        /// Asks whether grid lines that would end up with no length may be removed.
        /// </summary>
        public static bool ShowWarningDialogForRemoveMinusGridLine()
        {
            return MessageBox.Show(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_WARNING_REMOVE_ZERO_LENGTH_LINE"),
                StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_ALERT_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        /// <summary>
        /// The help viewer is not available; the topic is named on the command line.
        /// </summary>
        public static void ShowHelpFile(Control owner, string topic)
        {
            ActiveDocument.Editor.WriteMessage("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_HELP_TOPIC") + topic + "\n");
        }

        public static Icon LoadDefaultIcon()
        {
            return StringResource.GetIcon("column_gridex_default");
        }

        public static bool GetFileNameForRead(string title, string extension, out string fileName)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = title;
                dialog.DefaultExt = extension;
                dialog.Filter = "*." + extension + "|*." + extension;
                bool chosen = dialog.ShowDialog() == DialogResult.OK;
                fileName = chosen ? dialog.FileName : null;
                return chosen;
            }
        }

        public static bool GetFileNameForWrite(string title, string extension, string defaultName, out string fileName)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = title;
                dialog.DefaultExt = extension;
                dialog.FileName = defaultName;
                dialog.Filter = "*." + extension + "|*." + extension;
                bool chosen = dialog.ShowDialog() == DialogResult.OK;
                fileName = chosen ? dialog.FileName : null;
                return chosen;
            }
        }
    }
}
