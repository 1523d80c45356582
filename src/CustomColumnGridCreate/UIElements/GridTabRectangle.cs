using System.Windows.Forms;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    internal partial class GridTabRectangle : GridTab, IWorkingModeSwitchable
    {
    }
}
