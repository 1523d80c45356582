/*
 * Checks the create dialog's smaller dialogs and the tools of its bay tables, using the same host
 * session as the command tests. The helpers reach below the public surface of Windows Forms. They
 * move the focus to trigger an edit box's check, raise protected On* handlers and read private
 * fields by reflection, and answer file dialogs by typing a path. Each test opens a tool from the
 * create dialog inside host.Later, then adds bays and presses OK. It then checks the grid the
 * command adds at the origin, or a file the dialog wrote. RunRefusingFirstEntry handles the
 * sequence of a child dialog, the message that refuses its first entry, and the accepted second
 * entry.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements;
using Autodesk.Aec.Structural.DatabaseServices;
using Xunit;

namespace ColumnGridEx.Tests
{
    /// <summary>
    /// The create dialog's smaller dialogs and the tools of its bay tables, each followed to the
    /// grid the command then places at the origin.
    /// </summary>
    public class CreateDialogToolsTests
    {
        /// <summary>
        /// Moves the focus to the dialog's OK button as pressing it does; an edit box checks its
        /// entry when it loses the focus to OK and then clicks OK itself.
        /// </summary>
        private static void PressOk(Form dialog, string box)
        {
            // The box gets the focus first, so the later move to OK makes it lose the focus and
            // check its entry.
            HostSession.Find<TextBox>(dialog, box).Focus();
            // BeginInvoke posts the move to the form's message queue, so it runs after the current
            // handler returns rather than inside it.
            dialog.BeginInvoke(new Action(() => HostSession.Find<Button>(dialog, "btnOK").Focus()));
        }

        /// <summary>
        /// The text of the message box, which is then closed.
        /// </summary>
        private static string Alert(Form box)
        {
            // The box is closed first, and its text is then read through reflection from the
            // private msgbox_text field of the message box's form.
            box.Close();
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // Calls the protected handler of the given name, such as OnClick or OnKeyDown, by
            // reflection. This lets the test fire input on controls that have no public method for
            // it, such as check boxes and key presses.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Types the path as the file name of the file dialog and accepts it.
        /// </summary>
        private static void AnswerFile(Form dialog, string path)
        {
            // The file name box is found as the first ComboBox of exactly that type with the
            // DropDown style. Subclasses and other styles are skipped, so the dialog's other combo
            // boxes are not matched.
            HostSession.All(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            ((Button)dialog.AcceptButton).PerformClick();
        }

        private static void AddBaysAndPressOk(Form form)
        {
            // This is the smallest layout the tests need for a grid: bays of 3000 and 6000 across
            // and one of 4500 up.
            HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 0), "3000", "6000");
            HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 2), "4500");
            HostSession.Find<Button>(form, "btnOK").PerformClick();
        }

        private static ColumnGrid Grid(HostSession host)
        {
            return Assert.IsType<ColumnGrid>(host.Entities.Last());
        }

        /// <summary>
        /// Runs the command with the dialog that the action opens from the create dialog: its
        /// first entry is refused with the message, its second is taken with OK.
        /// </summary>
        private static ColumnGrid RunRefusingFirstEntry(Action<Form> open, Action<Form> badEntry, string message, Action<Form> goodEntry)
        {
            HostSession host = new HostSession();
            Form main = null;
            Form dialog = null;
            // The answers "0,0;0" place the grid at the origin with no rotation. The handlers
            // after the first receive, in turn, the child dialog and the message box that refuses
            // its entry.
            host.Run("CUSTOMCOLUMNGRIDCREATE", "0,0;0", form =>
            {
                main = form;
                // The bays and OK come only after open returns, once the child dialog has been
                // dealt with.
                host.Later(form, () =>
                {
                    open(form);
                    AddBaysAndPressOk(form);
                });
            }, opened =>
            {
                dialog = opened;
                badEntry(opened);
            }, box =>
            {
                // The good entry comes before the message closes, as the focus going back may
                // check the entry again (and then press OK itself).
                goodEntry(dialog);
                // OK is clicked through the main form's queue, so the click comes after the
                // message box below has closed.
                host.Later(main, () => HostSession.Find<Button>(dialog, "btnOK").PerformClick());
                // Alert closes the box and returns its text, which must be the expected refusal.
                Assert.Equal(message, Alert(box));
            });
            return Grid(host);
        }

        [Fact]
        public void CustomLabelSettingNumbersTheGridAndABadStartLabelIsRefused()
        {
            // Q becomes a skip character, and X label choice 3 opens the custom label dialog.
            ColumnGrid grid = RunRefusingFirstEntry(form =>
            {
                HostSession.Find<TextBox>(form, "txIgnoreChars").Text = "Q";
                HostSession.Choose(HostSession.Find<ComboBox>(form, "cbXLabels"), 3);
            }, labels =>
            {
                HostSession.Find<TextBox>(labels, "txPrefix").Text = "G";
                // Q is one of the skip characters typed in the create dialog.
                HostSession.Find<TextBox>(labels, "txNumber").Text = "Q";
                PressOk(labels, "txNumber");
            }, "The label contains a character that is set to be skipped.", labels =>
            {
                HostSession.Find<TextBox>(labels, "txNumber").Text = "C";
                // Anticlockwise order and sequence index 1 are expected to give a descending X
                // direction and the NoNumAtStart style.
                HostSession.Find<RadioButton>(labels, "rbUnClockWise").Checked = true;
                HostSession.Find<ComboBox>(labels, "cbSeq").SelectedIndex = 1;
            });

            // The prefix G and the start label C are stored together as "G,C".
            Assert.Equal("G,C", grid.EnhancedData.StartLabelStringX);
            Assert.False(grid.EnhancedData.IsXDirectionAscending);
            Assert.Equal(LabelSortingStyle.NoNumAtStart, grid.EnhancedData.XLabelSortingStyle);
        }

        [Fact]
        public void AdvancedSettingsReachTheGridAndANegativeValueIsRefused()
        {
            // The advanced dialog opens from its button. The values 900 and -5 are typed, and the
            // -5 is refused.
            ColumnGrid grid = RunRefusingFirstEntry(form => HostSession.Find<Button>(form, "btnAdvancedSetting").PerformClick(), advanced =>
            {
                HostSession.Find<TextBox>(advanced, "txGridExtension").Text = "900";
                HostSession.Find<TextBox>(advanced, "txGridEndExtension").Text = "-5";
                PressOk(advanced, "txGridEndExtension");
            }, "Grid end extension: The value cannot be negative.", advanced =>
            {
                // Default, clicked once the message has closed, puts back the 900 too.
                HostSession.Find<TextBox>(advanced, "txGridEndExtension").Text = "0";
                // Default is raised through the dialog's queue, after the message has closed. It
                // resets both extensions, and the label extension is then typed as 2000.
                advanced.BeginInvoke(new Action(() =>
                {
                    Raise(HostSession.Find<Button>(advanced, "btnDefault"), "OnClick", EventArgs.Empty);
                    HostSession.Find<TextBox>(advanced, "txBubbleExtension").Text = "2000";
                }));
            });

            // 600 and 450 are the values Default restores, so the 900 typed earlier is gone.
            Assert.Equal(600, grid.EnhancedData.GridLineExtension);
            Assert.Equal(450, grid.EnhancedData.GridEndExtension);
            Assert.Equal(2000, grid.EnhancedData.LabelExtension);
            // There is one 4500 bay up, so the first line runs from -600 to 4500 + 600 = 5100,
            // showing the line extension of 600 in use.
            Assert.Equal("0,-600 0,5100", CreateCommandTests.LocalSegments(grid)[0]);
        }

        [Fact]
        public void ChosenBubbleStyleBecomesTheGridsLabelStyle()
        {
            HostSession host = new HostSession();
            // The style dialog opens from the create dialog, and its handler runs before the bays
            // are added and OK is pressed.
            host.Run("CUSTOMCOLUMNGRIDCREATE", "0,0;0", form => host.Later(form, () =>
            {
                HostSession.Find<Button>(form, "btnSelectLabelStyle").PerformClick();
                AddBaysAndPressOk(form);
            }), styles =>
            {
                ListView list = HostSession.Find<ListView>(styles, "listView1");
                Assert.Equal(new[] { "Hexagon Bubble", "Square Bubble", "Grid Bubble" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                // Grid Bubble is the single item selected when the dialog opens.
                Assert.Equal("Grid Bubble", list.SelectedItems.Cast<ListViewItem>().Single().Text);
                // The old selection is cleared first, so only Square Bubble is chosen when OK is
                // pressed.
                list.Items[2].Selected = false;
                list.Items[1].Selected = true;
                HostSession.Press(styles, "btnOK");
            });

            Assert.Equal("Square Bubble", Grid(host).EnhancedData.LabelStyleName);
        }

        /// <summary>
        /// Turns on the edit mode of the preset list, types the new value over the preset and
        /// leaves the edit mode, which keeps it.
        /// </summary>
        private static void EditPreset(Control table, string value, string newValue)
        {
            // Edit mode is switched on before the preset is clicked, so the click opens an edit
            // box instead of adding a bay.
            CheckBox edit = HostSession.Find<CheckBox>(table, "chkInEdit");
            edit.Checked = true;
            HostSession.ClickPresets(table, value);
            // The edit box is a child control of the preset list, and Single fails the test unless
            // exactly one is open.
            HostSession.Find<ListBox>(table, "lsbPreSetValue").Controls.OfType<AecDistanceEditBox>().Single().Text = newValue;
            // Leaving edit mode keeps the typed value as the preset.
            edit.Checked = false;
        }

        [Fact]
        public void PresetsAreEditedExportedAndImported()
        {
            // Two temp files are used. The first is deleted so the export writes it afresh, and
            // the second holds XML of another shape for the refused import.
            string file = Path.Combine(Path.GetTempPath(), "ColumnGridExPresets.xml");
            string other = Path.Combine(Path.GetTempPath(), "ColumnGridExOther.xml");
            File.Delete(file);
            File.WriteAllText(other, "<root><Other>1</Other></root>");
            HostSession host = new HostSession();
            host.Run("CUSTOMCOLUMNGRIDCREATE", "0,0;0", form => host.Later(form, () =>
            {
                Control top = HostSession.Page<GridTabRectangle>(form, 0);
                EditPreset(top, "4500", "5000");
                // The export comes after the first edit, so the file holds 5000 and not the later
                // 5500.
                Raise(HostSession.Find<CheckBox>(top, "chkOutportPreSetValue"), "OnClick", EventArgs.Empty);
                EditPreset(top, "5000", "5500");
                // The first import picks the other file and is refused with the format message;
                // the second picks the exported file and brings 5000 back.
                Raise(HostSession.Find<CheckBox>(top, "chkImportPreSetValue"), "OnClick", EventArgs.Empty);
                Raise(HostSession.Find<CheckBox>(top, "chkImportPreSetValue"), "OnClick", EventArgs.Empty);
                // The imported 5000 adds a bay.
                HostSession.ClickPresets(top, "5000");
                HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 2), "3000");
                HostSession.Find<Button>(form, "btnOK").PerformClick();
            }), save => AnswerFile(save, file), open => AnswerFile(open, other),
                box => Assert.Equal("The preset file is not in the expected format.", Alert(box)),
                open => AnswerFile(open, file));

            // The exported file keeps the edited preset as a Value element.
            Assert.Contains("<Value>5000</Value>", File.ReadAllText(file));
            // The first two lines are at 0 and at the imported 5000 bay, each running from -600 to
            // 3000 + 600 = 3600.
            Assert.Equal(new[] { "0,-600 0,3600", "5000,-600 5000,3600" }, CreateCommandTests.LocalSegments(Grid(host)).Take(2));
        }

        [Fact]
        public void FractionalBaysOfTheLastDialogComeBackUnderAnotherCulture()
        {
            // The culture is saved here and restored in finally, because CurrentCulture is shared
            // with any later test on the same thread.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // Kept with a comma as the decimal mark in force, read back with a point.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                HostSession host = new HostSession();
                host.Run("CUSTOMCOLUMNGRIDCREATE", "0,0;0", form => host.Later(form, () =>
                {
                    Control top = HostSession.Page<GridTabRectangle>(form, 0);
                    HostSession.ClickPresets(top, "4500");
                    // The bay's size is typed in its cell.
                    DataGridView bays = HostSession.Find<DataGridView>(top, "dgvGridLineLayout");
                    bays.Focus();
                    // Column 0 of row 1, the 4500 bay, is pressed through the protected handler,
                    // which brings up the embedded edit combo box for that cell.
                    typeof(DataGridView).GetMethod("OnCellMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(bays, new object[] { new DataGridViewCellMouseEventArgs(0, 1, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
                    // 4500.5 in this cell and 6000.5 in the preset below are the fractional values
                    // that must carry across the culture change.
                    HostSession.Find<ComboBox>(top, "cbEmbededDistanceEdit").Text = "4500.5";
                    HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 2), "3000");
                    EditPreset(top, "6000", "6000.5");
                    HostSession.Find<Button>(form, "btnOK").PerformClick();
                }));
                // The second run reads the kept values back under the invariant culture.
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                host.Run("CUSTOMCOLUMNGRIDCREATE", "0,0;0", form =>
                {
                    // The preset edited in the first run is listed with a point as the decimal
                    // mark.
                    Assert.Contains("6000.5", HostSession.Find<ListBox>(HostSession.Page<GridTabRectangle>(form, 0), "lsbPreSetValue").Items.Cast<string>());
                    // OK is pressed with no bays added, so the grid comes from the bays the last
                    // dialog left behind.
                    HostSession.Press(form, "btnOK");
                });

                // The second line sits at 4500.5, so the fractional bay came back unrounded.
                Assert.Equal(4500.5, Grid(host).CustomGrid.Segments[1].StartPoint.X);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Selects the row, right-clicks it and chooses the item of the row menu.
        /// </summary>
        private static void RowMenu(Control top, int row, string item)
        {
            DataGridView rows = HostSession.Find<DataGridView>(top, "dgvGridLineLayout");
            rows.ClearSelection();
            rows.Rows[row].Selected = true;
            // The right-click lands 2 pixels inside column 1 of the chosen row.
            Rectangle cell = rows.GetCellDisplayRectangle(1, row, false);
            Raise(rows, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0));
            NumberDistanceConfigureUC table = HostSession.All(top).OfType<NumberDistanceConfigureUC>().Single();
            // The row menu is a private field of the bay table, read by reflection, and its items
            // are then looked up by name.
            ContextMenuStrip menu = (ContextMenuStrip)typeof(NumberDistanceConfigureUC).GetField("cmsRCMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(table);
            menu.Items[item].PerformClick();
        }

        [Fact]
        public void RowMenuAndDeleteKeyChangeTheBays()
        {
            HostSession host = new HostSession();
            host.Run("CUSTOMCOLUMNGRIDCREATE", "0,0;0", form => host.Later(form, () =>
            {
                Control top = HostSession.Page<GridTabRectangle>(form, 0);
                // The rows hold 0, 3000, 4500, 6000 and 7500, so row 2 is the 4500 bay and row 3
                // the 6000 bay.
                HostSession.ClickPresets(top, "3000", "4500", "6000", "7500");
                RowMenu(top, 2, "tsMunuCat");      // 3000, 6000, 7500
                RowMenu(top, 3, "tsMunuPaste");    // 3000, 6000, 4500
                RowMenu(top, 2, "tsMenuCopy");
                RowMenu(top, 1, "tsMenuInsert");   // 6000, 3000, 6000, 4500
                RowMenu(top, 2, "tsMenuDelete");   // 6000, 6000, 4500
                // The Delete key on row 3, the 4500 bay, leaves bays of 6000 and 6000.
                DataGridView rows = HostSession.Find<DataGridView>(top, "dgvGridLineLayout");
                rows.ClearSelection();
                rows.Rows[3].Selected = true;
                Raise(rows, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                HostSession.ClickPresets(HostSession.Page<GridTabRectangle>(form, 2), "3000");
                HostSession.Find<Button>(form, "btnOK").PerformClick();
            }));

            // Lines at 0, 6000 and 12000, then the bottom line from -600 to 12000 + 600 = 12600.
            Assert.Equal(new[] { "0,-600 0,3600", "6000,-600 6000,3600", "12000,-600 12000,3600", "-600,0 12600,0" },
                CreateCommandTests.LocalSegments(Grid(host)).Take(4));
        }
    }
}
