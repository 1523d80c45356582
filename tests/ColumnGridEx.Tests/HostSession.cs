using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Aec.ColumnGridEx;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using CadHost;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ColumnGridEx.Tests
{
    /// <summary>
    /// A drawing with the plug-in loaded in the host's command line: commands are typed with
    /// their answers, and dialogs are answered by actions that find the open form.
    /// </summary>
    internal sealed class HostSession
    {
        private readonly StringWriter m_output = new StringWriter();
        private readonly Queue<Action<Form>> m_dialogs = new Queue<Action<Form>>();
        private readonly HashSet<Form> m_answered = new HashSet<Form>();
        private readonly HashSet<Form> m_seen = new HashSet<Form>();
        private Exception m_failure;

        public HostSession()
        {
            // Each session starts from the settings a new user has.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\ColumnGridEx", false);
            CommandLine = new CommandLine(typeof(ColumnGridCommands).Assembly);
            Editor.Output = m_output;
        }

        public CommandLine CommandLine { get; }

        public string Output => m_output.ToString();

        public Database Database => CommandLine.Document.Database;

        public List<Entity> Entities => Database.ModelSpaceEntities.ToList();

        /// <summary>
        /// Runs the command with the answers, one line each; each dialog that opens is handed to
        /// the next action.
        /// </summary>
        public void Run(string command, string answers, params Action<Form>[] dialogs)
        {
            Editor.Input = new StringReader(answers.Replace(";", "\n"));
            foreach (Action<Form> dialog in dialogs)
            {
                m_dialogs.Enqueue(dialog);
            }
            // An exception in a dialog's own handlers fails the test rather than opening the
            // runtime's error dialog.
            System.Threading.ThreadExceptionEventHandler failed = (sender, e) => Fail(e.Exception);
            Application.ThreadException += failed;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) => AnswerDialog();
                timer.Start();
                CommandLine.Execute(command);
            }
            Application.ThreadException -= failed;
            if (m_failure != null)
            {
                throw new InvalidOperationException("A dialog action failed.", m_failure);
            }
            Assert.Empty(m_dialogs);
        }

        private void AnswerDialog()
        {
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !m_answered.Contains(f));
            // A form is answered at the tick after the one it was first seen at, once it has loaded.
            if (form == null || m_dialogs.Count == 0 || m_seen.Add(form))
            {
                return;
            }
            m_answered.Add(form);
            // A form that is hidden and shown again is answered again.
            form.VisibleChanged += (sender, e) =>
            {
                m_answered.Remove(form);
                m_seen.Remove(form);
            };
            try
            {
                m_dialogs.Dequeue()(form);
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        /// <summary>
        /// Runs the action once the current one has returned, so that the dialogs it opens run in
        /// the host's own loop and are answered by the actions queued after it.
        /// </summary>
        public void Later(Form form, Action action)
        {
            form.BeginInvoke(new Action(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Fail(e);
                }
            }));
        }

        /// <summary>
        /// Keeps the failure and closes the open forms, so that the command ends and Run throws.
        /// </summary>
        private void Fail(Exception e)
        {
            m_failure = e;
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Close();
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).First(c => c is T);
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>
        /// The page of the tab control inside the first control of type T.
        /// </summary>
        public static TabPage Page<T>(Form form, int index) where T : Control
        {
            return All(All(form).OfType<T>().First()).OfType<TabControl>().First().TabPages[index];
        }

        /// <summary>
        /// Presses the button once the action that found it has returned, so that a dialog the
        /// button opens runs in the host's own loop.
        /// </summary>
        public static void Press(Form form, string buttonName)
        {
            Button button = Find<Button>(form, buttonName);
            form.BeginInvoke(new Action(button.PerformClick));
        }

        /// <summary>
        /// Raises the mouse-down a click at the point of the control gives.
        /// </summary>
        public static void MouseDown(Control control, System.Drawing.Point point)
        {
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });
        }

        /// <summary>
        /// Raises the click of the control, as a click of the user does after any change of its
        /// state.
        /// </summary>
        public static void RaiseClick(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Chooses the item as the user does, which commits the selection.
        /// </summary>
        public static void Choose(ComboBox comboBox, int index)
        {
            comboBox.SelectedIndex = index;
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(comboBox, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Clicks the preset values of the bay table one after another, each adding a bay.
        /// </summary>
        public static void ClickPresets(Control table, params string[] values)
        {
            ListBox presets = Find<ListBox>(table, "lsbPreSetValue");
            foreach (string value in values)
            {
                int index = presets.Items.IndexOf(value);
                presets.SelectedIndex = index;
                System.Drawing.Rectangle item = presets.GetItemRectangle(index);
                MouseDown(presets, new System.Drawing.Point(item.X + 2, item.Y + item.Height / 2));
            }
        }
    }
}
