using System.Windows.Forms;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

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
    }
}
