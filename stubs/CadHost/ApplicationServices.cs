// Stands in for the CAD host's application: one open drawing with its command line.
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document
    {
        public Document()
        {
            Database = new Database();
            Editor = new Editor(this);
        }

        public Database Database { get; }

        public Editor Editor { get; }

        public TransactionManager TransactionManager => Database.TransactionManager;
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }
    }

    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        /// <summary>
        /// Shows the form with no owner window, whereas AutoCAD parents the dialog to its main
        /// window.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowModalDialog(System.Windows.Forms.Form formToShow) => formToShow.ShowDialog();
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager => ApplicationServices.Application.DocumentManager;
    }
}
