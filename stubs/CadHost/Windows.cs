// Stands in for the CAD host's task dialogs: a plain Windows Forms question with Yes and No.
using System;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.Windows
{
    public enum TaskDialogResult
    {
        Yes = 6,
        No = 7
    }

    public class TaskDialog
    {
        private readonly string m_question;

        private TaskDialog(string question)
        {
            m_question = question;
        }

        /// <summary>
        /// The host keeps its dialogs in a file under ids such as "Group.DiscardCustomLabelNumbers";
        /// the stand-in asks the question the id's last part names.
        /// </summary>
        public static TaskDialog CreateFromFile(Uri file, string id)
        {
            string name = id.Substring(id.LastIndexOf('.') + 1);
            StringBuilder question = new StringBuilder();
            foreach (char c in name)
            {
                if (char.IsUpper(c) && question.Length > 0)
                {
                    question.Append(' ');
                    question.Append(char.ToLowerInvariant(c));
                }
                else
                {
                    question.Append(c);
                }
            }
            return new TaskDialog(question + "?");
        }

        public object Show(IWin32Window owner)
        {
            DialogResult answer = MessageBox.Show(owner, m_question, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return answer == DialogResult.Yes ? TaskDialogResult.Yes : TaskDialogResult.No;
        }
    }
}
