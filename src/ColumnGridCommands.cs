using System.Windows.Forms;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Line = Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// The commands of the plug-in, one for each job.
    /// </summary>
    public class ColumnGridCommands
    {
        /// <summary>
        /// Sets up a new grid in the dialog, then places it by a point and an angle.
        /// </summary>
        [CommandMethod("CUSTOMCOLUMNGRIDCREATE")]
        public static void CreateColumnGrid()
        {
            GridConfigureForm form = new GridConfigureForm(false);
            if (form.ShowDialogAcad() != DialogResult.OK)
            {
                return;
            }
            GridConfiguration config = form.CurrentConfig;
            ColumnGrid grid = config.CreateColumnGridByConfiguration();
            CustomColumnGridCreateEx jig = new CustomColumnGridCreateEx(grid, config);
            CustomColumnGridCreateEx.DoItWithKeyWord(jig);
        }

        /// <summary>
        /// Opens a picked grid in the dialog and writes the edited lines and settings back.
        /// </summary>
        [CommandMethod("CUSTOMCOLUMNGRIDEDIT")]
        public static void EditColumnGrid()
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            PromptEntityOptions options = new PromptEntityOptions("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ"));
            options.SetRejectMessage("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG") + "\n");
            options.AddAllowedClass(typeof(ColumnGrid), true);
            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                GridCustomColumnEx gridEx;
                while (true)
                {
                    PromptEntityResult per = doc.Editor.GetEntity(options);
                    if (per.Status != PromptStatus.OK)
                    {
                        return;
                    }
                    gridEx = GridCustomColumnEx.CreateFrom((ColumnGrid)tr.GetObject(per.ObjectId, OpenMode.ForWrite));
                    if (!gridEx.IsRecognisedGrid)
                    {
                        doc.Editor.WriteMessage("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG2") + "\n");
                    }
                    else if (!gridEx.ValidateSegmentEditable())
                    {
                        doc.Editor.WriteMessage("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG3") + "\n");
                    }
                    else
                    {
                        break;
                    }
                }
                GridConfigureForm form = new GridConfigureForm(true);
                GridConfiguration config = form.GetConfigFrom(gridEx.Grid, true);
                config.RegenerateGridLinesAndLabels();
                IGridEditable editable = (IGridEditable)config;
                editable.ArbitraryLabelsOfXDirection = CreateLabels(config, true);
                editable.ArbitraryLabelsOfYDirection = CreateLabels(config, false);
                if (form.ShowEdit(config) == DialogResult.OK)
                {
                    config.UpdateGridLines(gridEx);
                    config.UpdateGridAttributes(gridEx);
                    tr.Commit();
                }
            }
        }

        /// <summary>
        /// The labels of the grid's lines in one direction, numbered by its label settings: X
        /// labels on the lines across, Y labels on the lines along. An end is labelled where the
        /// grid shows labels on that side and the line is extended toward it, as the grid's lines
        /// are labelled when they are made.
        /// </summary>
        private static ArbitraryLabelInfoCollection CreateLabels(GridConfiguration config, bool isXDirection)
        {
            CustomConfigure setting = config.CustomSetting;
            Line[] lines = isXDirection ? config.GetGridLinesOfYDirection() : config.GetGridLinesOfXDirection();
            bool labelP = isXDirection ? setting.AddLabelOnTop : setting.AddLabelOnLeft;
            bool labelN = isXDirection ? setting.AddLabelOnBottom : setting.AddLabelOnRight;
            TypeOfExtension onlyP = isXDirection ? TypeOfExtension.Upper : TypeOfExtension.Left;
            TypeOfExtension onlyN = isXDirection ? TypeOfExtension.Down : TypeOfExtension.Right;
            double extension = setting.LabelExtension;
            if (!isXDirection && config is GridConfigurationRadial)
            {
                extension += setting.GridLineExtension;
            }
            LabelInfo start = isXDirection ? setting.StartLabelX : setting.StartLabelY;
            ArbitraryLabelInfo[] labels = new ArbitraryLabelInfo[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                TypeOfExtension extendType = lines[i].ExtendAttributes.ExtendType;
                labels[i] = new ArbitraryLabelInfo();
                labels[i].GridLine = lines[i];
                labels[i].SubLabelP = new SubArbitraryLabelInfo(extension, labelP && extendType != onlyN ? start : null);
                labels[i].SubLabelN = new SubArbitraryLabelInfo(extension, labelN && extendType != onlyP ? start : null);
            }
            ArbitraryLabelInfoCollection collection = new ArbitraryLabelInfoCollection(labels, null, isXDirection, extension);
            collection.ResetLabelSettings(setting, true);
            return collection;
        }
    }
}
