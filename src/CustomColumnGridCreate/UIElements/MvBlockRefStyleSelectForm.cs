namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    using System.Windows.Forms;

    internal partial class MvBlockRefStyleSelectForm : Form
    {
    }
}
