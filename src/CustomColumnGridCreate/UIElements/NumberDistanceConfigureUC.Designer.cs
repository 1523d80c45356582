namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Text;
    using System.Windows.Forms;
    using System.Linq;
    using System.Collections.Specialized;
    using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;
    using SystemDefaultGridLineSetting = Autodesk.Aec.ColumnGridEx.SystemDefaultGridLineSetting;

    using System.Runtime.InteropServices;
    using System.Xml;
    using System.Xml.Serialization;
    internal partial class NumberDistanceConfigureUC : UserControl, IWorkingModeSwitchable
    {
        private void AddToolTips()
        {
            AecUiToolTip toolTip = new AecUiToolTip();
            toolTip.SetToolTip(this.chkInEdit, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_EDIT_TABLE_VALUE"));
            toolTip.SetToolTip(this.chkImportPreSetValue, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_EDIT_IMPORT_XML"));
            toolTip.SetToolTip(this.chkOutportPreSetValue, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_EDIT_EXPORT_XML"));

        }

        /// <summary>
        /// Initialization before this UC can actual used
        /// Different initialization is required by different way to consume this UC
        /// Typically is to add all control to the global temporary control. And keep it invisible
        /// </summary>
        private void InitializeEmbedControls()
        {
            // preset value editbox
            this.m_presetValueEditBox = new AecDistanceEditBox("", StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_BAY_SIZE"), DistanceType.NoNegNoZero);
            this.lsbPreSetValue.Controls.Add(m_presetValueEditBox);
            this.m_presetValueEditBox.HandleEscape = true;
            this.m_presetValueEditBox.Visible = false;
            this.m_presetValueEditBox.Leave += new EventHandler(this.m_presetValueEditBox_Leave);
            this.m_presetValueEditBox.KeyDown += new KeyEventHandler(this.m_presetValueEditBox_KeyDown);
            this.m_presetValueEditBox.KillFocus += new AecEditBox.KillFocusDelegate(m_presetValueEditBox_KillFocus);
            // angle box
            this.m_presetAngleEditBox = new AecAngleEditBox("", StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_ANGLE"), 0.0, 360.0);
            this.lsbPreSetValue.Controls.Add(m_presetAngleEditBox);
            this.m_presetAngleEditBox.HandleEscape = true;
            this.m_presetAngleEditBox.Visible = false;
            this.m_presetAngleEditBox.Leave += new EventHandler(this.m_presetAngleEditBox_Leave);
            this.m_presetAngleEditBox.KeyDown += new KeyEventHandler(this.m_presetAngleEditBox_KeyDown);
            this.m_presetAngleEditBox.KillFocus += new AecEditBox.KillFocusDelegate(m_presetAngleEditBox_KillFocus);
        }

        private void m_presetAngleEditBox_KillFocus(Control sender)
        {
            if (sender == this.m_presetAngleEditBox || sender == this.lsbPreSetValue || sender == null || sender == chkInEdit)
            {
                return;
            }
            chkInEdit.Checked = false;
        }

        private void m_presetValueEditBox_KillFocus(Control sender)
        {
            if (sender == this.m_presetValueEditBox || sender == this.lsbPreSetValue || sender == null || sender == chkInEdit)
            {
                return;
            }
            chkInEdit.Checked = false;
        }
        /// <summary>
        /// Initialization the first two lines that cannot be edited
        /// </summary>
        private void InitializeFirstLine()
        {
            DataGridViewRow dgvr = new DataGridViewRow();
            this.dgvGridLineLayout.Rows.Add(dgvr);
            this.dgvGridLineLayout.Rows[0].Selected = false;
            DataGridViewRow dgvrSum = new DataGridViewRow();
            this.dgvGridLineLayout.Rows.Add(dgvrSum);
            this.dgvGridLineLayout.Rows[1].Selected = false;
        }

        /// <summary>
        /// Update Distances, Angles, CacheFile to Registry
        /// </summary>
        internal void InitializeValuesFromRegistry(Boolean updateGridLineValues,int index)
        {
            s_defaultDistanceListI = SystemDefaultGridLineSetting.DialogRegistry.GetString(SystemDefaultGridLineSetting.DefaultDistanceListIRegString, SystemDefaultGridLineSetting.DefaultDistanceListI);
            s_defaultDistanceListM = SystemDefaultGridLineSetting.DialogRegistry.GetString(SystemDefaultGridLineSetting.DefaultDistanceListMRegString, SystemDefaultGridLineSetting.DefaultDistanceListM);
            s_defaultAngleList = SystemDefaultGridLineSetting.DialogRegistry.GetString(SystemDefaultGridLineSetting.DefaultAngleListIRegString, SystemDefaultGridLineSetting.DefaultAngleList);

            if (updateGridLineValues)
            {
                string number_distance_list_cache = "";
                if (this.ConfigureType == TypeOfConfigure.Distances)
                {
                    if (SystemDefaultGridLineSetting.DialogRegistry.IsImperial)
                    {
                        number_distance_list_cache = SystemDefaultGridLineSetting.DialogRegistry.GetString(SystemDefaultGridLineSetting.LastInputNumberListLinearIRegString + index.ToString(), "");
                    }
                    else
                    {
                        number_distance_list_cache = SystemDefaultGridLineSetting.DialogRegistry.GetString(SystemDefaultGridLineSetting.LastInputNumberListLinearMRegString + index.ToString(), "");
                    }
                }
                else if (this.ConfigureType == TypeOfConfigure.Angle)
                {
                    number_distance_list_cache = SystemDefaultGridLineSetting.DialogRegistry.GetString(SystemDefaultGridLineSetting.LastInputNumberListRadialRegString, "");
                }

                this.Configure.SuspendMessage();
                this.Configure.Clear();
                this.Configure.LoadFrom(number_distance_list_cache, this.ConfigureType == TypeOfConfigure.Distances);
                if (this.Configure.Count >= 2)
                {
                    this.dgvGridLineLayout.Rows.Add(this.Configure.Count - 1);
                }
                this.Configure.RestoreMessage();
                this.Configure.SendMessage();
            }
        }

        /// <summary>
        /// Update Distances, Angles, CacheFile from Registry
        /// </summary>
        internal void UpdateValuesToRegistry()
        {
            string strPreSetValues = "";
            if (this.ConfigureType == TypeOfConfigure.Distances)
            {
                List<double> values = new List<double>();
                double factor = AecColumnGridExUtilities.GetCurrentFactor();

                foreach (Object obj in lsbPreSetValue.Items)
                {
                    double v = AecColumnGridExUtilities.GetDistanceFromString(obj.ToString()) / factor;
                    values.Add(v);
                }
                values.Sort();
                strPreSetValues = MergeStringArray(values);

                string number_distance_list_cache = this.Configure.SaveToString(m_index,true);

                if (SystemDefaultGridLineSetting.DialogRegistry.IsImperial)
                {
                    SystemDefaultGridLineSetting.DialogRegistry.Write(SystemDefaultGridLineSetting.DefaultDistanceListIRegString, strPreSetValues);
                    SystemDefaultGridLineSetting.DialogRegistry.Write(SystemDefaultGridLineSetting.LastInputNumberListLinearIRegString + m_index.ToString(), number_distance_list_cache);
                }
                else
                {
                    SystemDefaultGridLineSetting.DialogRegistry.Write(SystemDefaultGridLineSetting.DefaultDistanceListMRegString, strPreSetValues);
                    SystemDefaultGridLineSetting.DialogRegistry.Write(SystemDefaultGridLineSetting.LastInputNumberListLinearMRegString + m_index.ToString(), number_distance_list_cache);
                }
            }
            else if (this.ConfigureType == TypeOfConfigure.Angle)
            {
                List<double> values = new List<double>();

                foreach (Object obj in lsbPreSetValue.Items)
                {
                    if (AecColumnGridExUtilities.IsAngleValid(obj.ToString(), "", false))
                    {
                        double v = AecColumnGridExUtilities.GetAngleFromString(obj.ToString());
                        values.Add(v);
                    }
                }
                values.Sort();
                strPreSetValues = MergeStringArray(values);
                SystemDefaultGridLineSetting.DialogRegistry.Write(SystemDefaultGridLineSetting.DefaultAngleListIRegString, strPreSetValues);
                string number_distance_list_cache = this.Configure.SaveToString(m_index, false);
                SystemDefaultGridLineSetting.DialogRegistry.Write(SystemDefaultGridLineSetting.LastInputNumberListRadialRegString, number_distance_list_cache);

            }
        }
        /// <summary>
        /// Scrolled position of the current configureview list
        /// </summary>
        private int m_currentScrollNumber
        {
            get
            {
                return this.dgvGridLineLayout.FirstDisplayedScrollingRowIndex;
            }
        }
        /// <summary>
        /// Event call-back for pre-set distances change
        /// </summary>
        public delegate void PreSetDistancesChangeHandle();

        /// <summary>
        /// Event Handler for Pre-set distances Change
        /// the distances in the left box
        /// </summary>
        public event PreSetDistancesChangeHandle PreSetDistancesChange;

        /// <summary>
        /// Raise Preset distances change Event
        /// </summary>
        private void OnPreSetDistancesChange()
        {
            if (PreSetDistancesChange != null)
            {
                PreSetDistancesChange();
            }
        }

        /// <summary>
        /// Underlaying data holder list
        /// acutal data are kept in this object
        /// </summary>
        public NumberDistanceList Configure
        {
            get
            {
                return this.m_information;
            }
            internal set
            {
                this.m_information = value;
                this.m_information.Change += new NumberDistanceList.ConfigureChangeHandle(this.Configure_Change);
            }
        }

        /// <summary>
        /// header of the n column of the listview
        /// </summary>
        public string StringOfNumber
        {
            get
            {
                return this.dgvGridLineLayout.Columns[(int)ColumnType.Number].HeaderText;
            }
            set
            {
                this.dgvGridLineLayout.Columns[(int)ColumnType.Number].HeaderText = value;
            }
        }

        /// <summary>
        /// header of the s (spaicing) column of the listview
        /// </summary>
        public string StringOfDistance
        {
            get
            {
                return this.dgvGridLineLayout.Columns[(int)ColumnType.DistanceOrAngle].HeaderText;
            }
            set
            {
                this.dgvGridLineLayout.Columns[(int)ColumnType.DistanceOrAngle].HeaderText = value;
            }
        }

        /// <summary>
        /// Control the dropdown checkbox
        /// </summary>
        public bool IsInEditMode
        {
            get
            {
                return this.chkInEdit.Checked;
            }
            set
            {
                if (value == false)
                {
                    chkInEdit.Checked = false;
                    if (ConfigureType == TypeOfConfigure.Distances)
                    {
                        this.m_presetValueEditBox_Leave(null, null);
                    }
                    else
                    {
                        this.m_presetAngleEditBox_Leave(null, null);
                    }
                    this.m_presetValueEditBox.Visible = false;
                    this.m_presetAngleEditBox.Visible = false;
                    this.UpdatePreSetValues();
                    this.OnPreSetDistancesChange();
                }
                else
                {
                    if (this.lsbPreSetValue.SelectedIndex >= 0)
                    {
                        this.m_presetListSelectEditIndex = this.lsbPreSetValue.SelectedIndex;
                        DisplayPresetValueTextBox((string)this.lsbPreSetValue.SelectedItem);
                    }
                }
            }
        }
        /// <summary>
        /// Distances or angles
        /// </summary>
        public TypeOfConfigure ConfigureType
        {
            get
            {
                string strTag = lsbPreSetValue.Tag as string;
                if (strTag == "A")
                {
                    return TypeOfConfigure.Angle;
                }
                return TypeOfConfigure.Distances;
            }
            set
            {
                if (value == TypeOfConfigure.Distances)
                {
                    lsbPreSetValue.Tag = "D";
                }
                else
                {
                    lsbPreSetValue.Tag = "A";
                }
                SetPreSetValues();

            }
        }

        /// <summary>
        /// display the text box upon the select string in the list 
        /// </summary>
        /// <param name="preSetValue"></param>
        private void DisplayPresetValueTextBox(string preSetValue)
        {
            AecEditBox matchBox;
            if (this.ConfigureType == TypeOfConfigure.Distances)
            {
                matchBox = this.m_presetValueEditBox;
            }
            else
            {
                matchBox = this.m_presetAngleEditBox;
            }

            matchBox.Text = preSetValue;
            matchBox.Validate(false);

            Rectangle Rc = this.lsbPreSetValue.GetItemRectangle(m_presetListSelectEditIndex);
            matchBox.Location = new Point(Rc.X, Rc.Y - 1);
            matchBox.Multiline = true;
            matchBox.Height = this.lsbPreSetValue.ItemHeight + 1;
            matchBox.Width = this.lsbPreSetValue.Width - 1;
            matchBox.Visible = true;
            matchBox.BringToFront();
            matchBox.Focus();
            matchBox.SelectAll();
        }

        /// <summary>
        /// set the preset values
        /// </summary>
        /// <param name="listValue"></param>
        public void SetPreSetValues(StringCollection listValue)
        {
            Object[] sa = new Object[listValue.Count];
            for (int i = 0; i < listValue.Count; i++)
            {
                sa[i] = listValue[i];
            }
            this.lsbPreSetValue.Items.Clear();
            this.lsbPreSetValue.Items.AddRange(sa);
        }

        /// <summary>
        /// set the preset values from registry cache
        /// </summary>
        public void SetPreSetValues()
        {
                if (this.ConfigureType == TypeOfConfigure.Distances)
                {

                    String[] splittedValues;
                    if (SystemDefaultGridLineSetting.DialogRegistry.IsImperial)
                    {
                        splittedValues = SplitString(s_defaultDistanceListI);
                    }
                    else
                    {
                        splittedValues = SplitString(s_defaultDistanceListM);
                    }
                    this.lsbPreSetValue.Items.Clear();
                    double factor = AecColumnGridExUtilities.GetCurrentFactor();
                    foreach (String number in splittedValues)
                    {
                        if (Double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                        {
                            value = value * factor;
                            this.lsbPreSetValue.Items.Add(AecColumnGridExUtilities.GetStringFromDistance(value));
                        }
                    }
                }
                else if (this.ConfigureType == TypeOfConfigure.Angle)
                {

                    String[] splittedValues = SplitString(s_defaultAngleList);
                    this.lsbPreSetValue.Items.Clear();
                    foreach (String number in splittedValues)
                    {
                        if (Double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                        {
                            String angleValue = AecColumnGridExUtilities.GetStringFromAngle(value);

                            this.lsbPreSetValue.Items.Add(angleValue);
                        }
                    }
                }
            }
        
        /// <summary>
        /// Update preset values from listvalues
        /// </summary>
        public void UpdatePreSetValues()
        {
            if (this.ConfigureType == TypeOfConfigure.Distances)
            {
                List<double> values = new List<double>();
                String strPreSetValues = "";
                double factor = AecColumnGridExUtilities.GetCurrentFactor();
                foreach (Object obj in lsbPreSetValue.Items)
                {
                    double v = AecColumnGridExUtilities.GetDistanceFromString(obj.ToString()) / factor;
                    values.Add(v);
                }
                values.Sort();
                strPreSetValues = MergeStringArray(values);
                if (SystemDefaultGridLineSetting.DialogRegistry.IsImperial)
                {
                    s_defaultDistanceListI = strPreSetValues;
                }
                else
                {
                    s_defaultDistanceListM = strPreSetValues;
                }
            }
            else if (this.ConfigureType == TypeOfConfigure.Angle)
            {
                List<double> values = new List<double>();
                String strPreSetValues = "";
                foreach (Object obj in lsbPreSetValue.Items)
                {
                    if (AecColumnGridExUtilities.IsAngleValid(obj.ToString(), "", false))
                    {
                        double v = AecColumnGridExUtilities.GetAngleFromString(obj.ToString());
                        values.Add(v);
                    }
                }
                values.Sort();
                strPreSetValues = MergeStringArray(values);
                s_defaultAngleList = strPreSetValues;
            }
        }

        /// <summary>
        /// Update the configureview according the underlaying list
        /// </summary>
        /// <param name="list"></param>
        public void UpdateFromNumberDistanceList(NumberDistanceList list)
        {
            this.Configure = list;
            this.dgvGridLineLayout.Rows.Clear();
            this.dgvGridLineLayout.Rows.Add(2);
            if (list.Count > 1)
            {
                this.dgvGridLineLayout.Rows.Add(list.Count - 1);
            }
            this.dgvGridLineLayout.Refresh();
        }

        /// <summary>
        /// Automaitc calculate the angles
        /// </summary>
        public void Configure_Change()
        {
            // The rows are painted from Configure; a form's Refresh does not reach this nested
            // grid on every runtime.
            this.dgvGridLineLayout.Invalidate();
            if (this.ConfigureType == TypeOfConfigure.Distances)
            {
                return;
            }
            if (Configure.Gross < 360 || Configure.Count <= 0)
            {
                return;

            }
            {
                AecColumnGridExUtilities.IsAngleValueInRange(Configure.Gross, 0, 360, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOTAL_ANGLE_1"), true);
                while (Configure.Gross > 360)
                {
                    this.dgvGridLineLayout.Focus();
                    if (Configure[Configure.Count - 1].Number > 1)
                    {
                        Configure[Configure.Count - 1].Number--;
                        continue;
                    }
                    if (Configure[Configure.Count - 1].Number > 0)
                    {
                        Configure.RemoveAt(Configure.Count - 1);
                        if (Configure.Count > 1)
                        {
                            this.dgvGridLineLayout.Rows.RemoveAt(this.dgvGridLineLayout.Rows.Count - 1);
                        }
                        continue;
                    }
                    Configure.RemoveAt(Configure.Count - 1);
                    if (Configure.Count > 1)
                    {
                        this.dgvGridLineLayout.Rows.RemoveAt(this.dgvGridLineLayout.Rows.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Clear the listview
        /// </summary>
        public void Clear()
        {
            this.Configure.Clear();
            int rowCount = this.dgvGridLineLayout.Rows.Count;
            for (int i = 0; i < rowCount - 2; i++)
            {
                this.dgvGridLineLayout.Rows.RemoveAt(0);
            }
        }

        [DllImport("user32.dll")]
        internal static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
        private const int CB_SETITEMHEIGHT = 339;   // Combo box message that sets an item height.

        internal static void AdjustComboBoxHeight(ComboBox control, int height)
        {
            SendMessage(control.Handle, CB_SETITEMHEIGHT, -1, height);
        }



        /// <summary>
        /// Gets the current height offset of the preset listbox
        /// compare with the height of the containor
        /// </summary>
        /// <returns></returns>
        public int GetMiniHeightOffset()
        {
            int height = lsbPreSetValue.ItemHeight * 8;
            height += 2 * SystemInformation.Border3DSize.Height;
            return lsbPreSetValue.Height - height;
        }

        /// <summary>
        /// Copy the Selected lines,any line will be copied to the new list
        /// the first line and last line will not be copied
        /// </summary>
        /// <returns></returns>
        private List<DataGridViewRow> selectedRowToCopy()
        {
            List<DataGridViewRow> returnRow = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in this.dgvGridLineLayout.SelectedRows)
            {
                if (row.Index != 0 && row.Index != this.dgvGridLineLayout.Rows.Count - 1)
                    returnRow.Add(row);
            }
            return returnRow;
        }

        /// <summary>
        /// Select lines to delete,any line will be copied to the new list
        /// the first line and last line will not be deleted
        /// </summary>
        /// <returns></returns>
        private List<DataGridViewRow> selectedRowToDelete()
        {
            List<DataGridViewRow> returnRow = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in this.dgvGridLineLayout.SelectedRows)
            {
                if (row.Index != 0 && row.Index != this.dgvGridLineLayout.Rows.Count - 1)
                    returnRow.Add(row);
            }
            return returnRow;
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            this.cmsRCMenu.Items[(int)ConfigureUCRowContectMenuItems.Insert].Enabled = true;
            if (this.selectedRowToCopy().Count == 0)
            {
                this.cmsRCMenu.Items[(int)ConfigureUCRowContectMenuItems.Copy].Enabled = false;
                this.cmsRCMenu.Items[(int)ConfigureUCRowContectMenuItems.Cat].Enabled = false;
            }
            else
            {
                this.cmsRCMenu.Items[(int)ConfigureUCRowContectMenuItems.Copy].Enabled = true;
                this.cmsRCMenu.Items[(int)ConfigureUCRowContectMenuItems.Cat].Enabled = true;
            }
            if (s_copiedNumberDistances.Count == 0 || s_copiedDataType != ConfigureType)
            {
                this.cmsRCMenu.Items[(int)ConfigureUCRowContectMenuItems.Paste].Enabled = false;
            }
            else
            {
                this.cmsRCMenu.Items[(int)ConfigureUCRowContectMenuItems.Paste].Enabled = true;
            }
            if (this.selectedRowToDelete().Count == 0)
            {
                this.cmsRCMenu.Items[(int)ConfigureUCRowContectMenuItems.Delete].Enabled = false;
            }
            else
            {
                this.cmsRCMenu.Items[(int)ConfigureUCRowContectMenuItems.Delete].Enabled = true;
            }
        }
        /// <summary>
        /// Event from right click context menu item "insert"
        /// Insert a new row to the current grid
        /// the new line will be inserted before the right click line
        /// </summary>
        private void tsMenuInsert_Click(object sender, EventArgs e)
        {
            insertNewLine(this.m_currentRCLine);
        }
        /// <summary>
        /// Event from right click context menu item "copy"
        /// Copy selected row to the last copy cache
        /// </summary>
        private void tsMenuCopy_Click(object sender, EventArgs e)
        {
            this.copySelectedLines();
        }
        /// <summary>
        /// Event from right click context menu item "Cat" (copy cache and delete the line)
        /// </summary>
        private void tsMunuCat_Click(object sender, EventArgs e)
        {
            this.catSelectedLines();
        }
        /// <summary>
        /// Event from right click context menu item "Paste"
        /// Paste the cached copied lines
        /// override first before delete
        /// insert rows if necessary
        /// </summary>
        private void tsMunuPaste_Click(object sender, EventArgs e)
        {
            this.pasteCopiedLines();
        }
        /// <summary>
        /// Event from right click context menu item "Delete"
        /// </summary>
        private void tsMenuDelete_Click(object sender, EventArgs e)
        {
            this.removeSelectedLines();
        }

        /// <summary>
        /// copy the last selected rows to the last selection cache;
        /// </summary>
        private void copySelectedLines()
        {
            if (this.dgvGridLineLayout.SelectedRows.Count == 0)
            {
                return;
            }
            s_copiedNumberDistances.Clear();
            List<int> rows = new List<int>();
            foreach (DataGridViewRow row in this.selectedRowToCopy())
            {
                rows.Add(row.Index);
            }
            rows.Sort();
            foreach (int row in rows)
            {
                if (row < Configure.Count)
                    s_copiedNumberDistances.Add(
                    new NumberDistanceList.NumberDistancePair(this.Configure[row].Number, this.Configure[row].Distance, this.Configure[row].IsMainSegment)
                    );
            }
            s_copiedDataType = this.ConfigureType;
        }

        /// <summary>
        /// Copy and Delete the selected lines (Cat action)
        /// </summary>
        private void catSelectedLines()
        {
            this.copySelectedLines();
            this.removeSelectedLines();
        }
        /// <summary>
        /// Remove all selected Lines
        /// </summary>
        private void removeSelectedLines()
        {

            if (this.dgvGridLineLayout.SelectedRows.Count == 0)
            {
                return;
            }

            List<int> rows = new List<int>();
            int minSelectedRows = Int32.MaxValue;
            foreach (DataGridViewRow row in this.dgvGridLineLayout.SelectedRows)
            {
                if (row.Index < minSelectedRows)
                {
                    minSelectedRows = row.Index;
                }
                rows.Add(row.Index);
            }

            rows.Sort();


            int rowCount = rows.Count;
            for (int i = rowCount - 1; i >= 0; i--)
            {
                if (rows[i] < this.dgvGridLineLayout.Rows.Count && rows[i] < Configure.Count)
                {
                    if (rows[i] == 0)
                    {
                        if (Configure.Count == 1)
                        {
                            Configure.RemoveAt(0);
                        }
                    }
                    else
                    {
                        Configure.RemoveAt(rows[i]);
                    }
                }

                if (rows[i] != this.dgvGridLineLayout.Rows.Count - 1 && rows[i] != 0) // not delete the last line
                    this.dgvGridLineLayout.Rows.RemoveAt(rows[i]);
            }
            if (minSelectedRows >= 0)
            {
                // reselect the row after delete
                int selectIndex = -1;
                if (minSelectedRows < this.dgvGridLineLayout.Rows.Count - 1)
                {
                    selectIndex = minSelectedRows;
                }
                else if (minSelectedRows == this.dgvGridLineLayout.Rows.Count - 1)
                {
                    if (this.dgvGridLineLayout.Rows.Count >= 2)
                    {
                        selectIndex = this.dgvGridLineLayout.Rows.Count - 2;
                    }
                    else
                    {
                        selectIndex = -1;
                    }
                }
                if (selectIndex >= 0)
                {
                    this.dgvGridLineLayout.Rows[selectIndex].Selected = true;

                foreach (DataGridViewCell cell in dgvGridLineLayout.SelectedCells)
                {
                    if (cell.RowIndex != selectIndex)
                    {
                        cell.Selected = false;
                    }
                }
                }
            }
            this.Configure.OnChange();


        }

        /// <summary>
        /// insert a new line befor the line with given index
        /// </summary>
        /// <param name="index">if less than 0 then as append</param>
        private void insertNewLine(int index)
        {
            NumberDistanceList.NumberDistancePair newPair = null;
            if (s_copiedNumberDistances.Count == 1 && s_copiedDataType == this.ConfigureType)
            {
                newPair = s_copiedNumberDistances[0];
            }
            if (index < 0)  // append
            {
                this.dgvGridLineLayout.Rows.Add(new DataGridViewRow());
                double initDistance = this.GetDoubleFromString(this.lsbPreSetValue.Items[0].ToString());
                if (newPair == null)
                    Configure.Add(
                        new NumberDistanceList.NumberDistancePair(1, initDistance, true)
                        );
                else
                    Configure.Add(newPair);
            }
            else
            {
                this.dgvGridLineLayout.Rows.Insert(this.m_currentRCLine, new DataGridViewRow());
                if (index < Configure.Count)
                {
                    if (newPair == null)
                        Configure.Insert(this.m_currentRCLine,
                                new NumberDistanceList.NumberDistancePair(Configure[index].Number,
                                                                     Configure[index].Distance, Configure[index].IsMainSegment)
                                                                     );
                    else
                        Configure.Insert(this.m_currentRCLine, newPair);
                }
                else if (index >= Configure.Count)
                {
                    if (Configure.Count > 1)
                    {
                        if (newPair == null)
                            Configure.Insert(this.m_currentRCLine,
                                new NumberDistanceList.NumberDistancePair(Configure[index - 1].Number,
                                                                     Configure[index - 1].Distance, Configure[index - 1].IsMainSegment)
                                                                     );
                        else
                            Configure.Insert(this.m_currentRCLine, newPair);
                    }
                    else if (Configure.Count == 1)
                    {
                        double initDistance = this.GetDoubleFromString(this.lsbPreSetValue.Items[0].ToString());
                        if (newPair == null)
                            Configure.Insert(this.m_currentRCLine, new NumberDistanceList.NumberDistancePair(1, initDistance, true)
                                                                    );
                        else
                            Configure.Insert(this.m_currentRCLine, newPair);
                    }
                    else
                    {
                        Configure.Add(new NumberDistanceList.NumberDistancePair(1, 0, true));
                        double initDistance = this.GetDoubleFromString(this.lsbPreSetValue.Items[0].ToString());
                        if (newPair == null)
                            Configure.Insert(this.m_currentRCLine, new NumberDistanceList.NumberDistancePair(1, initDistance, true)
                                                                    );
                        else
                            Configure.Insert(this.m_currentRCLine, newPair);
                    }
                }
            }
        }

        /// <summary>
        /// Paste Copied Lines
        /// </summary>
        private void pasteCopiedLines()
        {
            if (s_copiedDataType != this.ConfigureType)
            {
                return;
            }
            List<DataGridViewRow> selectedRows = selectedRowToCopy();
            if (s_copiedNumberDistances.Count == 1 && selectedRows.Count >= 1)
            {
                NumberDistanceList.NumberDistancePair pair = s_copiedNumberDistances[0];
                List<int> rows = new List<int>();
                foreach (DataGridViewRow row in selectedRows)
                {
                    rows.Add(row.Index);
                }
                rows.Sort();
                int rowCount = rows.Count;

                for (int i = rowCount - 1; i >= 0; i--)
                {
                    if (rows[i] != 0)
                    {
                        Configure.RemoveAt(rows[i]);
                        Configure.Insert(rows[i], new NumberDistanceList.NumberDistancePair(
                              pair.Number, pair.Distance, pair.IsMainSegment));
                    }
                }
                return;
            }

            this.removeSelectedLines();

            if (Configure.Count == 0)
            {
                Configure.Add(new NumberDistanceList.NumberDistancePair(1, 0, true));
            }

            for (int i = 0; i < s_copiedNumberDistances.Count; i++)
            {
                NumberDistanceList.NumberDistancePair pair = s_copiedNumberDistances[i];
                this.dgvGridLineLayout.Rows.Add(new DataGridViewRow());
                if (this.m_currentRCLine >= 0 && this.m_currentRCLine + i < Configure.Count)
                {
                    Configure.Insert(this.m_currentRCLine + i, new NumberDistanceList.NumberDistancePair(pair.Number, pair.Distance, pair.IsMainSegment));
                }
                else
                {
                    Configure.Add(new NumberDistanceList.NumberDistancePair(pair.Number, pair.Distance, pair.IsMainSegment));
                }
            }
        }

        private bool IsStringValid(String strFromList1, bool message)
        {
            // can distance value
            if (lsbPreSetValue.Tag.ToString() == "D")
            {
                return AecColumnGridExUtilities.IsDistanceValid(strFromList1, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_BAY_SIZE"), (int)DistanceType.NoNegNoZero, message);
            }
            else
            {
                bool bValidAngle = AecColumnGridExUtilities.IsAngleValid(strFromList1, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_ANGLE"), message);
                if (bValidAngle)
                {
                    double angle = AecColumnGridExUtilities.GetAngleFromString(strFromList1);
                    if (AecColumnGridExUtilities.IsAngleValueInRange(angle, 0, 360, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_ANGLE"), message))
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }

        private double GetDoubleFromString(String str)
        {
            if (!this.IsStringValid(str, false))
            {
                throw new System.InvalidProgramException();
            }
            if (lsbPreSetValue.Tag.ToString() == "D")
            {
                return AecColumnGridExUtilities.GetDistanceFromString(str);
            }
            else
            {
                return AecColumnGridExUtilities.GetAngleFromString(str);
            }
        }

        private double GetAngleOrDistanceFromString(String str)
        {
            if (this.ConfigureType == TypeOfConfigure.Distances)
            {
                return AecColumnGridExUtilities.GetDistanceFromString(str);
            }
            else
            {
                return AecColumnGridExUtilities.GetAngleFromString(str);
            }
        }

        /// <summary>
        /// draw string helper
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="brush"></param>
        /// <param name="layoutRect"></param>
        static void DrawString(Graphics graphics, string text, Font font, Brush brush, RectangleF layoutRect)
        {
            SizeF stringSize = new SizeF();
            stringSize = UIUtilities.MeasureDisplayStringWidth(graphics, text, font);
            if (stringSize.Width < layoutRect.Width)
            {
                graphics.DrawString(text, font, brush, layoutRect);
                return;
            }
            if (UIUtilities.MeasureDisplayStringWidth(graphics, "...", font).Width >=
                layoutRect.Width)
            {
                graphics.DrawString("...", font, brush, layoutRect);
                return;
            }
            string measureString = "";
            foreach (char g in text)
            {
                if ((UIUtilities.MeasureDisplayStringWidth(graphics, measureString.TrimEnd(',') + g + "...", font).Width + 4) > layoutRect.Width)
                {
                    graphics.DrawString(measureString.TrimEnd(',') + "...", font, brush, layoutRect);
                    return;
                }
                measureString += g;
            }
            graphics.DrawString(measureString, font, brush, layoutRect);
        }

        /// <summary>
        /// draw string helper
        /// </summary>
        /// <param name="e"></param>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="brush"></param>
        /// <param name="layoutRect"></param>
        private void DrawStringWithSuspension(DataGridViewCellPaintingEventArgs e, string text, Font font, Brush brush, RectangleF layoutRect)
        {
            DataGridViewCell cell = this.dgvGridLineLayout[e.ColumnIndex, e.RowIndex];
            SizeF stringSize = new SizeF();
            stringSize = UIUtilities.MeasureDisplayStringWidth(e.Graphics, text, font);
            if (stringSize.Width < layoutRect.Width)
            {
                e.Graphics.DrawString(text, font, brush, layoutRect);
                cell.ToolTipText = null;
                return;
            }
            string measureString = "";
            foreach (char g in text)
            {
                if ((UIUtilities.MeasureDisplayStringWidth(e.Graphics, measureString + g + "...", font).Width + 4) > layoutRect.Width)
                {
                    e.Graphics.DrawString(measureString + "...", font, brush, layoutRect);
                    cell.ToolTipText = MergeStringArray(Configure[e.RowIndex].Labels);
                    return;
                }
                measureString += g;
            }
            e.Graphics.DrawString(measureString, font, brush, layoutRect);
            return;
        }


        /// <summary>
        /// see if the scrollbar is visible
        /// this wont change the status
        /// set this to prevent to show
        /// extra right line in the edit grid
        /// </summary>
        /// <returns></returns>
        private bool IsVertScrollBarVisible()
        {
            int listViewHeight = this.dgvGridLineLayout.Height;
            int visibleListViewHeight = this.dgvGridLineLayout.ColumnHeadersHeight;
            for (int i = 0; i < this.dgvGridLineLayout.Rows.Count; i++)
            {
                visibleListViewHeight += this.dgvGridLineLayout.Rows[i].Height;
            }
            if (visibleListViewHeight > listViewHeight)
            {
                return true;
            }
            return false;
        }

        private void FillCombobox(System.Windows.Forms.ComboBox combobox, int index, bool isMain)
        {
            combobox.Items.Clear();
            combobox.DropDownStyle = ComboBoxStyle.DropDownList;
            combobox.Items.Add(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_MAIN"));
            combobox.Items.Add(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SUB"));
            if (isMain)
            {
                combobox.SelectedIndex = 0;
            }
            else
            {
                combobox.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// call back function for combo box
        /// when focus leave,fill the combox when cell is selcted
        /// </summary>
        /// <param name="combobox"></param>
        /// <param name="index"></param>
        private void FillCombobox(System.Windows.Forms.ComboBox combobox, int index, double initialData)
        {
            combobox.DropDownStyle = ComboBoxStyle.DropDown;
            combobox.DropDownStyle = ComboBoxStyle.DropDown;
            combobox.Show();
            combobox.Items.Clear();
            if (index == 0)         // distance or angle values
            {
                Object[] bankOfPreSetValues = new object[this.lsbPreSetValue.Items.Count];
                this.lsbPreSetValue.Items.CopyTo(bankOfPreSetValues, 0);
                combobox.Items.AddRange(bankOfPreSetValues);
                if (this.ConfigureType == TypeOfConfigure.Distances)
                {
                    combobox.Text = AecColumnGridExUtilities.GetStringFromDistance(initialData);
                }
                else
                {
                    combobox.Text = AecColumnGridExUtilities.GetStringFromAngle(initialData);
                }
                combobox.MaxDropDownItems = combobox.Items.Count;
            }
            if (index == 1)         // bay number
            {
                combobox.Text = initialData.ToString();
                for (int i = 1; i < 100; i++)       // max 100  bay
                {
                    combobox.Items.Add(i);
                }
                combobox.MaxDropDownItems = 10;
            }
        }

        /// <summary>
        /// wether to show the drop down pickback of the combobox
        /// </summary>
        /// <param name="message"></param>
        /// <param name="disppearAfterSuccess"></param>
        private void UpdateCurrectValueInCombobox(bool message, bool disppearAfterSuccess)
        {
            if (this.m_currentSelectedCell == null)
            {
                return;
            }

            if (this.m_currentSelectedCell.ColumnIndex == (int)ColumnType.Number)
            {
                int parsedInteger = 0;
                bool numberIsOk = int.TryParse(this.cbEmbededDistanceEdit.Text, out parsedInteger);

                if (!numberIsOk)
                {
                    if (message)
                    {
                        AecColumnGridExUtilities.IsDistanceValid("Invalid", StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_BAY_NUMBER"), (int)DistanceType.Any, message);
                    }
                    return;
                }
                else if (parsedInteger <= 0 || parsedInteger >= 100)
                {
                    if (message && !AecColumnGridExUtilities.IsAngleValueInRange(parsedInteger, 1, 99, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_BAY_NUMBER"), message))
                    {
                        this.cbEmbededDistanceEdit.Focus();     // for give message back to user.
                    }
                    return;
                }

                this.m_information[this.m_currentSelectedCell.RowIndex].Number = parsedInteger;
                if (disppearAfterSuccess)
                {
                    this.dgvGridLineLayout.Focus();
                }

            }
            else
            if (this.m_currentSelectedCell.ColumnIndex == (int)ColumnType.DistanceOrAngle)
            {
                double dSegment = this.m_information[this.m_currentSelectedCell.RowIndex].Distance;
                if (this.IsStringValid(cbEmbededDistanceEdit.Text, message))
                {
                    dSegment = this.GetDoubleFromString(cbEmbededDistanceEdit.Text);
                    this.m_information[this.m_currentSelectedCell.RowIndex].Distance = dSegment;
                    if (disppearAfterSuccess)
                    {
                        this.dgvGridLineLayout.Focus();
                    }
                }
                else
                {
                    if (message)
                    {
                        this.cbEmbededDistanceEdit.Focus();
                        return;
                    }
                }
            }
            else
            if (this.m_currentSelectedCell.ColumnIndex == (int)ColumnType.MainSubLabel)
            {
                bool preMainValue = this.m_information[this.m_currentSelectedCell.RowIndex].IsMainSegment;
                if (this.cbEmbededDistanceEdit.SelectedIndex == 0)
                {
                    this.m_information[this.m_currentSelectedCell.RowIndex].IsMainSegment = true;
                }
                else
                {
                    this.m_information[this.m_currentSelectedCell.RowIndex].IsMainSegment = false;
                }
                if (disppearAfterSuccess)
                {
                    this.dgvGridLineLayout.Focus();
                }
            }
        }

        private void lsbPreSetValue_Leave(object sender, EventArgs e)
        {
            if (sender != this.lsbPreSetValue)
            {
                chkInEdit.Checked = false;
            }
        }

        private void NumberDistanceConfigureUC_Leave(object sender, EventArgs e)
        {
            chkInEdit.Checked = false;
        }

        private void NumberDistanceConfigureUC_Load(object sender, EventArgs e)
        {
            foreach (DataGridViewCell aDataGridViewCell in dgvGridLineLayout.SelectedCells)
            {
                aDataGridViewCell.Selected = false;
            }
        }

        private void m_presetValueEditBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.lsbPreSetValue.Focus();
                return;
            }
            if (e.KeyCode == Keys.Tab)
            {
                this.lsbPreSetValue.Focus();
                return;
            }
        }

        private void lsbPreSetValue_Scroll(object Sender, ScrollListBox.ListBoxScrollArgs e)
        {
            this.m_presetValueEditBox.Visible = false;
            this.m_presetAngleEditBox.Visible = false;
        }

        private void lsbPreSetValue_Resize(object sender, EventArgs e)
        {
            this.lsbPreSetValue.Refresh();
        }

        private void lsbPreSetValue_KillFocus(Control control)
        {
            if (control != m_presetAngleEditBox
                && control != m_presetValueEditBox)
            {
                this.chkInEdit.Checked = false;
                return;
            }
        }

        private void lsbPreSetValue_MouseLeave(object sender, EventArgs e)
        {
            this.m_toolTipToShowPreSetValue.CloseTip();
        }

        private void lsbPreSetValue_MouseMove(object sender, MouseEventArgs e)
        {
            if (sender != this.lsbPreSetValue)
            {
                this.m_toolTipToShowPreSetValue.CloseTip();
            }

            using Graphics graphics = lsbPreSetValue.CreateGraphics();
            for (int i = 0; i < this.lsbPreSetValue.Items.Count; i++)
            {
                Rectangle rect = this.lsbPreSetValue.GetItemRectangle(i);
                if (rect.Contains(e.Location))
                {
                    if (UIUtilities.MeasureDisplayStringWidth(graphics, this.lsbPreSetValue.Items[i].ToString(), this.lsbPreSetValue.Font).Width >=
                        rect.Width)
                    {
                        this.m_toolTipToShowPreSetValue.Show(lsbPreSetValue.Items[i].ToString(), this.lsbPreSetValue, rect.Location);
                    }
                    else
                    {
                        this.m_toolTipToShowPreSetValue.CloseTip();
                    }
                }
            }
        }

        private void m_presetValueEditBox_Leave(object sender, EventArgs e)
        {
            if (m_presetListSelectEditIndex >= 0 && m_presetListSelectEditIndex < this.lsbPreSetValue.Items.Count)
            {
                StringCollection aStringCollection = new StringCollection();
                foreach (Object obj in this.lsbPreSetValue.Items)
                {
                    aStringCollection.Add(obj.ToString());
                }
                aStringCollection[m_presetListSelectEditIndex] = m_presetValueEditBox.DisplayString();
                Object[] bankOfPreSetValues = new Object[aStringCollection.Count];
                for (int i = 0; i < aStringCollection.Count; i++)
                {
                    bankOfPreSetValues[i] = aStringCollection[i];
                }
                this.SetPreSetValues(aStringCollection);
                m_presetListSelectEditIndex = -1;
            }

        }

        private void m_presetAngleEditBox_KeyDown(object sender, KeyEventArgs e)
        {
            this.m_presetValueEditBox_KeyDown(sender, e);
        }

        private void m_presetAngleEditBox_Leave(object sender, EventArgs e)
        {
            if (m_presetListSelectEditIndex >= 0 && m_presetListSelectEditIndex < this.lsbPreSetValue.Items.Count)
            {
                StringCollection aStringCollection = new StringCollection();
                foreach (Object obj in this.lsbPreSetValue.Items)
                {
                    aStringCollection.Add(obj.ToString());
                }
                aStringCollection[m_presetListSelectEditIndex] = m_presetAngleEditBox.DisplayString();
                Object[] bankOfPreSetValues = new Object[aStringCollection.Count];
                for (int i = 0; i < aStringCollection.Count; i++)
                {
                    bankOfPreSetValues[i] = aStringCollection[i];
                }
                this.SetPreSetValues(aStringCollection);
                m_presetListSelectEditIndex = -1;
            }
        }


        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                this.dgvGridLineLayout.Rows[e.RowIndex].Height = 20;
            }
            if (e.RowIndex == 0 && e.ColumnIndex >= 0)
            {
                #region Paint First Line
                e.PaintBackground(e.CellBounds, true);
                DataGridViewCell cell = this.dgvGridLineLayout.Rows[0].Cells[e.ColumnIndex];
                Brush backGroundBrush, textColorBrush;
                if (cell.Selected && Mode != WorkingMode.EditDisabled)
                {
                    backGroundBrush = SystemBrushes.Highlight;
                    textColorBrush = SystemBrushes.HighlightText;
                }
                else
                {
                    backGroundBrush = SystemBrushes.Control;
                    textColorBrush = SystemBrushes.WindowText;
                }
                if (Configure.Count == 0)
                {
                    if (e.ColumnIndex < 0)
                    {
                        return;
                    }
                    e.Graphics.FillRectangle(backGroundBrush, e.CellBounds);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, e.CellBounds);

                    if (e.ColumnIndex == 0 || e.ColumnIndex == 1)
                    {
                        if (e.ColumnIndex == 0)
                        {
                            DrawString(e.Graphics, AecColumnGridExUtilities.GetStringFromDistance(0), this.Font, textColorBrush, e.CellBounds);
                        }
                        else
                        {
                            DrawString(e.Graphics, "0", this.Font, textColorBrush, e.CellBounds);
                        }
                    }
                    else if (e.ColumnIndex == 2)
                    {
                        DrawString(e.Graphics, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_MAIN"), this.Font, textColorBrush, e.CellBounds);
                    }
                    else if (e.ColumnIndex == 3)
                    {

                    }

                }
                else
                {
                    if (e.ColumnIndex == (int)ColumnType.DistanceOrAngle)
                    {

                        e.Graphics.FillRectangle(backGroundBrush, e.CellBounds);
                        e.Graphics.DrawRectangle(SystemPens.ControlDark, e.CellBounds);
                        string distanceString;
                        if (this.ConfigureType == TypeOfConfigure.Distances)
                        {
                            if (this.m_information[e.RowIndex].Distance < 0)
                            {
                                if (this.m_information[e.RowIndex].SegmentValidInformation.Valid)
                                    distanceString = AecColumnGridExUtilities.GetStringFromDistance(0);
                                else
                                    distanceString = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_VARIES");
                            }
                            else
                            {
                                distanceString = AecColumnGridExUtilities.GetStringFromDistance(this.m_information[e.RowIndex].Distance);
                            }
                        }
                        else
                        {
                            distanceString = AecColumnGridExUtilities.GetStringFromAngle(this.m_information[e.RowIndex].Distance);
                        }

                        DrawString(e.Graphics,
                            distanceString,
                            this.Font, textColorBrush, e.CellBounds);

                    }
                    else if (e.ColumnIndex == (int)ColumnType.Number)
                    {
                        e.Graphics.FillRectangle(backGroundBrush, e.CellBounds);
                        e.Graphics.DrawRectangle(SystemPens.ControlDark, e.CellBounds);
                        DrawString(e.Graphics,
                            Configure[0].Number.ToString(),
                            this.Font, textColorBrush, e.CellBounds);
                    }
                    else if (e.ColumnIndex == (int)ColumnType.MainSubLabel)
                    {
                        if (this.Mode == WorkingMode.EditDisabled)
                        {
                            e.Graphics.FillRectangle(SystemBrushes.Control, e.CellBounds);
                            e.Graphics.DrawRectangle(SystemPens.ControlDark, e.CellBounds);
                        }
                        if (Configure[0].IsMainSegment)
                        {
                            DrawString(e.Graphics,
                                StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_MAIN"),
                                this.Font, textColorBrush, e.CellBounds);
                        }
                        else
                        {
                            DrawString(e.Graphics,
                                StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SUB"),
                                this.Font, textColorBrush, e.CellBounds);
                        }
                    }
                    else if (e.ColumnIndex == (int)ColumnType.Labels)
                    {
                        e.Graphics.FillRectangle(backGroundBrush, e.CellBounds);
                        e.Graphics.DrawRectangle(SystemPens.ControlDark, e.CellBounds);
                        StringCollection labelsToShow = m_information[e.RowIndex].Labels;
                        DrawStringWithSuspension(e,
                            MergeStringArray(labelsToShow), this.Font, textColorBrush, e.CellBounds);
                    }
                }
                #endregion



                e.Handled = true;
            }
            else if ((e.RowIndex == 1 && Configure.Count == 0 && e.ColumnIndex == -1)
                || (e.RowIndex == Configure.Count && e.ColumnIndex == -1 && Configure.Count > 0))
            {
                //Draw the "+" botton
                e.PaintBackground(e.CellBounds, true);
                Rectangle paintRect = new Rectangle(e.CellBounds.Left + 2, e.CellBounds.Top + 2, e.CellBounds.Width - 2, e.CellBounds.Height - 2);
                Brush textColorBrush;
                if (this.dgvGridLineLayout.Rows[e.RowIndex].Selected)
                {
                    textColorBrush = SystemBrushes.HighlightText;
                }
                else
                {
                    textColorBrush = SystemBrushes.WindowText;
                }
                e.Graphics.DrawString("+".ToString(),
                     e.CellStyle.Font,
                     textColorBrush,
                     paintRect);
                e.Handled = true;
            }
            else if ((e.RowIndex == Configure.Count && e.ColumnIndex >= 0) //last line
                || (e.RowIndex == 1 && Configure.Count == 0))            // the only line
            {
                DataGridViewCell cell = this.dgvGridLineLayout.Rows[e.RowIndex].Cells[e.ColumnIndex];
                string text = "--";
                if (cell.Selected)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, e.CellBounds);
                    DrawString(e.Graphics,
                        text,
                        this.Font, SystemBrushes.HighlightText, e.CellBounds);
                }
                else
                {
                    if (Mode == WorkingMode.EditDisabled)
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Control, e.CellBounds);
                        e.Graphics.DrawRectangle(SystemPens.ControlDark, e.CellBounds);
                    }
                    else
                        e.Graphics.FillRectangle(SystemBrushes.Window, e.CellBounds);
                    DrawString(e.Graphics,
                        text,
                        this.Font, SystemBrushes.WindowText, e.CellBounds);
                }
                e.Handled = true;
            }
            else if (e.ColumnIndex >= 0
                && e.RowIndex >= 1
                && e.RowIndex < this.dgvGridLineLayout.Rows.Count
                && e.ColumnIndex < this.dgvGridLineLayout.Columns.Count
                && e.RowIndex < Configure.Count)

            {
                e.PaintBackground(e.ClipBounds, true);
                if (this.Mode == WorkingMode.EditDisabled)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Control, e.CellBounds);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, e.CellBounds);
                }
                String displayString = "";
                if (e.ColumnIndex == (int)ColumnType.DistanceOrAngle)
                {
                    if (!this.m_information[e.RowIndex].SegmentValidInformation.Valid || this.m_information[e.RowIndex].Distance < 0)
                    {
                        displayString = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_VARIES");
                    }
                    else if (this.ConfigureType == TypeOfConfigure.Distances)
                    {
                        displayString = AecColumnGridExUtilities.GetStringFromDistance(
                            this.m_information[e.RowIndex].Distance
                            );
                    }
                    else
                    {
                        displayString = AecColumnGridExUtilities.GetStringFromAngle(
                            this.m_information[e.RowIndex].Distance
                            );
                    }
                }
                else if (e.ColumnIndex == (int)ColumnType.Number)
                {
                    displayString = this.m_information[e.RowIndex].Number.ToString();
                }
                else if (e.ColumnIndex == (int)ColumnType.MainSubLabel)
                {
                    if (this.m_information[e.RowIndex].IsMainSegment)
                    {
                        displayString = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_MAIN");
                    }
                    else
                    {
                        displayString = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SUB");
                    }
                }
                if (e.ColumnIndex == (int)ColumnType.Labels)
                {
                    StringCollection labelsToShow = m_information[e.RowIndex].Labels;
                    displayString = MergeStringArray(labelsToShow);
                }
                DataGridViewCell cell = this.dgvGridLineLayout.Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (cell.Selected)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, e.CellBounds);
                    DrawString(e.Graphics,
                    displayString, this.Font, SystemBrushes.HighlightText, e.CellBounds);
                }
                else
                {
                    if (e.ColumnIndex == (int)ColumnType.Labels)
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Control, e.CellBounds);
                        e.Graphics.DrawRectangle(SystemPens.ControlDark, e.CellBounds);
                        DrawStringWithSuspension(e,
                        displayString, this.Font, SystemBrushes.WindowText, e.CellBounds);
                    }
                    else
                    {
                        DrawString(e.Graphics,
                            displayString, this.Font, SystemBrushes.WindowText, e.CellBounds);
                    }
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Select the string from ListBox
        /// then add a new line to the right box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSelectPreSetValue(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (this.lsbPreSetValue.SelectedItem == null)
            {
                return;
            }
            if (!this.IsInEditMode)
            {
                this.m_toolTipToShowPreSetValue.CloseTip();
                string preSetValueString = (string)this.lsbPreSetValue.SelectedItem;
                if (preSetValueString == null)
                {
                    return;
                }
                double preSetValue = this.GetDoubleFromString(preSetValueString);
                if (this.m_information.Count > 0 && this.m_information[m_information.Count - 1].Distance == preSetValue)
                {
                    m_currentSelectedCell = this.dgvGridLineLayout.Rows[this.m_information.Count - 1].Cells[(int)ColumnType.Number];
                    m_information[m_information.Count - 1].Number += 1;
                    this.dgvGridLineLayout.Refresh();
                    return;
                }

                if (this.Configure.Count == 0)
                {
                    this.Configure.Add(new NumberDistanceList.NumberDistancePair(1, 0, true));//Add this call back will refersh the view;
                }
                DataGridViewRow dgv = new DataGridViewRow();
                this.dgvGridLineLayout.Rows.Add(dgv);
                this.Configure.Add(
                    new NumberDistanceList.NumberDistancePair(1, preSetValue, true)
                    );
                m_currentSelectedCell = this.dgvGridLineLayout.Rows[this.dgvGridLineLayout.Rows.Count - 1].Cells[(int)ColumnType.Number];
                this.dgvGridLineLayout.Refresh();
            }
            else
            {
                this.m_presetListSelectEditIndex = this.lsbPreSetValue.SelectedIndex;
                if (this.m_presetListSelectEditIndex < 0)
                {
                    return;
                }
                string preSetValue = this.lsbPreSetValue.Items[this.m_presetListSelectEditIndex].ToString();
                DisplayPresetValueTextBox(preSetValue);
            }
        }
        private void OnLeaveComboboxFocus(object sender, EventArgs e)
        {
            //to see wether the currently editing cell value is valid
            UpdateCurrectValueInCombobox(false, false);
            this.cbEmbededDistanceEdit.Visible = false;
            if (m_currentSelectedCell != null)
            {
                m_currentSelectedCell.Selected = false;
            }
        }
        private void OnGridResize(object sender, EventArgs e)
        {
            int totalWidth = this.dgvGridLineLayout.RowHeadersWidth;
            foreach (DataGridViewColumn dgvc in this.dgvGridLineLayout.Columns)
            {
                totalWidth += dgvc.Width;
            }
            this.dgvGridLineLayout.Columns[(int)ColumnType.Labels].Width =
                this.dgvGridLineLayout.Width - totalWidth + this.dgvGridLineLayout.Columns[(int)ColumnType.Labels].Width;
            this.dgvGridLineLayout.Focus();
        }
        private void OnScroll(object sender, ScrollEventArgs e)
        {
            this.dgvGridLineLayout.Focus();
        }

        private void dataGridView1_Leave(object sender, EventArgs e)
        {
            // Focus that moves on to the cell's edit box stays there; some runtimes raise this
            // while the box takes the focus.
            if (!this.cbEmbededDistanceEdit.Visible)
                this.txFocusBox.Focus();
        }


        private void dgvGridLineLayout_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            int totalWidth = this.dgvGridLineLayout.RowHeadersWidth;
            foreach (DataGridViewColumn dgvc in this.dgvGridLineLayout.Columns)
            {
                totalWidth += dgvc.Width;
            }
            int remainingWidth = this.dgvGridLineLayout.Width - totalWidth +
                this.dgvGridLineLayout.Columns[(int)ColumnType.Labels].Width;
            if (this.dgvGridLineLayout.Columns[(int)ColumnType.Labels].Width < remainingWidth)
            {
                this.dgvGridLineLayout.Columns[(int)ColumnType.Labels].Width = remainingWidth;
            }
            this.dgvGridLineLayout.Focus();
        }
        private void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.dgvGridLineLayout.Focus();
                // Right click, if the clicking position is over the last line or the "+" line
                // right click menu will pop-up
                m_currentRCLine = e.RowIndex;
                if (e.RowIndex >= 1 && e.RowIndex < this.dgvGridLineLayout.Rows.Count)
                {
                    Rectangle rc = dgvGridLineLayout.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                    Point p = new Point(rc.Left + e.X + this.cmsRCMenu.Width - this.dgvGridLineLayout.RowHeadersWidth,
                        rc.Top + e.Y);
                    this.cmsRCMenu.Show(PointToScreen(p));
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                Point p = e.Location;
                if (e.RowIndex == 0)
                {
                    if (e.ColumnIndex != (int)ColumnType.MainSubLabel)
                    {
                        return;
                    }
                    if (e.ColumnIndex == (int)ColumnType.MainSubLabel && this.m_information.Count == 0)
                    {
                        return;
                    }
                }
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.RowIndex < Configure.Count)
                {
                    this.m_currentSelectedCell = this.dgvGridLineLayout.Rows[e.RowIndex].Cells[e.ColumnIndex];
                }
                else
                {
                    if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
                    {
                        if ((e.RowIndex == Configure.Count && this.m_information.Count > 0) || (e.RowIndex == 1 && this.m_information.Count == 0))
                        {
                            DataGridViewRow dgv = new DataGridViewRow();
                            this.dgvGridLineLayout.Rows.Add(dgv);
                            int preConfigureCount = Configure.Count;
                            if (preConfigureCount == 0)
                            {
                                this.Configure.Add(new NumberDistanceList.NumberDistancePair(1, 0, true));
                            }
                            double value;
                            bool preIsMain;
                            if (e.RowIndex > 1)
                            {
                                value = Configure[e.RowIndex - 1].Distance;
                                preIsMain = Configure[e.RowIndex - 1].IsMainSegment;
                            }
                            else
                            {
                                value = this.GetDoubleFromString(this.lsbPreSetValue.Items[0].ToString());
                                preIsMain = true;
                            }
                            this.Configure.Add(new NumberDistanceList.NumberDistancePair(1, value, preIsMain));
                            if (preConfigureCount == this.Configure.Count)
                            {
                                return;
                            }
                            this.m_currentSelectedCell = this.dgvGridLineLayout.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        }
                        else
                        {
                            this.m_currentSelectedCell = null;
                            return;
                        }
                    }
                    else
                    {
                        this.m_currentSelectedCell = null;
                        return;
                    }
                }
                // event handler for edit combobox coming in

                if (m_currentSelectedCell.ColumnIndex < (int)ColumnType.Labels && m_currentSelectedCell.ColumnIndex >= 0)
                {
                    Rectangle rc = this.dgvGridLineLayout.GetCellDisplayRectangle(
                        this.m_currentSelectedCell.ColumnIndex, this.m_currentSelectedCell.RowIndex, true);
                    this.cbEmbededDistanceEdit.Location = new Point(rc.X, rc.Y);
                    this.cbEmbededDistanceEdit.Width = rc.Width;
                    if (e.ColumnIndex == (int)ColumnType.DistanceOrAngle)
                    {
                        this.FillCombobox(this.cbEmbededDistanceEdit, 0, this.m_information[e.RowIndex].Distance);
                    }
                    else if (e.ColumnIndex == (int)ColumnType.Number)
                    {
                        this.FillCombobox(this.cbEmbededDistanceEdit, 1, this.m_information[e.RowIndex].Number);
                    }
                    else if (e.ColumnIndex == (int)ColumnType.MainSubLabel)
                    {
                        this.FillCombobox(this.cbEmbededDistanceEdit, 2, this.m_information[e.RowIndex].IsMainSegment);
                    }
                    AdjustComboBoxHeight(cbEmbededDistanceEdit, this.dgvGridLineLayout.Rows[e.RowIndex].Height -
                        2 * SystemInformation.Border3DSize.Height);
                    this.cbEmbededDistanceEdit.Visible = true;
                    this.cbEmbededDistanceEdit.Focus();
                    this.cbEmbededDistanceEdit.BringToFront();
                }
                this.cbEmbededDistanceEdit.Focus();
            }
        }
        /// <summary>
        /// Combobox Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox1_TextUpdate(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Combobox Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox1_TextChanged(object sender, EventArgs e)
        {
            UpdateCurrectValueInCombobox(false, false);
        }

        /// <summary>
        /// Combobox Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbEmbededDistanceEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cbEmbededDistanceEdit.DropDownStyle == ComboBoxStyle.DropDownList)//For the drop-down list boxes, the event will be only triggered by the clicked pre-set value, no need for validation
            {
                UpdateCurrectValueInCombobox(false, false);
            }
        }

        /// <summary>
        /// Combobox Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbEmbededDistanceEdit_DropDown(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// action for add new line
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex == Configure.Count) //add new value
            {
                Object value = this.dgvGridLineLayout.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                if (value == null)
                {
                    return;
                }
                string valueAsString = value.ToString();
                if (this.IsStringValid(valueAsString, true))//add new Angle
                {
                    double valueData = this.GetDoubleFromString(valueAsString);
                    DataGridViewRow dgv = new DataGridViewRow();
                    this.dgvGridLineLayout.Rows.Add(dgv);
                    int preConfigureCount = Configure.Count;
                    if (preConfigureCount == 0)
                    {
                        this.Configure.Add(new NumberDistanceList.NumberDistancePair(1, 0, true));
                    }
                    this.Configure.Add(
                        new NumberDistanceList.NumberDistancePair(1, this.GetDoubleFromString(this.lsbPreSetValue.Items[0].ToString()), true));
                    if (preConfigureCount == this.Configure.Count)
                    {
                        return;
                    }
                    this.m_currentSelectedCell = this.dgvGridLineLayout.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    if (e.ColumnIndex == (int)ColumnType.Number)
                    {
                        if (valueData < 0 || valueData > 100)
                        {
                            return;
                        }
                        this.Configure[e.RowIndex].Number = (int)valueData;
                    }
                    else if (e.ColumnIndex == (int)ColumnType.DistanceOrAngle)
                    {
                        if (valueData < 0)
                        {
                            return;
                        }
                        this.Configure[e.RowIndex].Distance = valueData;
                    }
                }
                this.dgvGridLineLayout.Focus();
            }
            else if (e.RowIndex >= 0 && e.RowIndex < Configure.Count)
            {
                Object value = this.dgvGridLineLayout.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                if (value == null)
                {
                    return;
                }
                String valueString = value.ToString();
                if (e.ColumnIndex == (int)ColumnType.Number)
                {
                    if (int.TryParse(valueString, out int valueInt))
                    {
                        double valueData = valueInt;
                        if (e.ColumnIndex == (int)ColumnType.Number)
                        {
                            if (valueData < 0 || valueData > 100)
                            {
                                return;
                            }
                            this.Configure[e.RowIndex].Number = (int)valueData;
                        }
                    }
                }
                else if (e.ColumnIndex == (int)ColumnType.DistanceOrAngle)
                {
                    if (this.IsStringValid(valueString, true))
                    {
                        double valueData = this.GetDoubleFromString(valueString);
                        this.Configure[e.RowIndex].Distance = valueData;
                    }
                }
            }
        }

        private void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                this.removeSelectedLines();
            }
        }

        /// <summary>
        /// Event for listbox to redraw its contents
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 ||
                        e.Index >= this.lsbPreSetValue.Items.Count)
            {
                return;
            }

            Brush textColorBrush;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                textColorBrush = SystemBrushes.HighlightText;
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                textColorBrush = SystemBrushes.WindowText;
            }
            if (Mode == WorkingMode.EditDisabled)
            {
                e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
            }

            DrawString(e.Graphics, this.lsbPreSetValue.Items[e.Index].ToString(), this.lsbPreSetValue.Font,
                    textColorBrush, e.Bounds);
        }

        /// <summary>
        /// Escape and enter for quit edit mode
        /// </summary>
        private void comboBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                UpdateCurrectValueInCombobox(true, true);
            }
            else if (e.KeyCode == Keys.Tab)
            {
                UpdateCurrectValueInCombobox(true, true);
            }
            if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Cancel)
            {
                // restore to display mode.
                this.dgvGridLineLayout.Focus();
            }
        }

        private void chkInEdit_CheckedChanged(object sender, EventArgs e)
        {
            this.IsInEditMode = this.chkInEdit.Checked;
        }

        /// <summary>
        /// Export the current settings to a file
        /// </summary>
        /// <param name="exportFileName"></param>
        private void ExportCurrentPresetValues(string exportFileName)
        {
            PreSetValueInformationForXML newInformation = new PreSetValueInformationForXML();
            newInformation.Version = "1.0";

            PreSetValueInformationForXML.Distance dis = new PreSetValueInformationForXML.Distance();
            dis.Unit_Imperial = SplitString(s_defaultDistanceListI);
            dis.Unit_Metric = SplitString(s_defaultDistanceListM);
            newInformation.Distances = dis;
            newInformation.Angles = SplitString(s_defaultAngleList);
            SerializeObjects(newInformation, exportFileName);
        }

        /// <summary>
        /// Import the settings from a file
        /// </summary>
        /// <param name="importFileName"></param>
        private void ImportCurrentPresetValues(string importFileName)
        {
            PreSetValueInformationForXML newInformation = DeserializeObjects(importFileName);
            if (newInformation != null)
            {
                s_defaultDistanceListI = MergeStringArray(newInformation.Distances.Unit_Imperial);
                s_defaultDistanceListM = MergeStringArray(newInformation.Distances.Unit_Metric);
                s_defaultAngleList = MergeStringArray(newInformation.Angles);
                this.OnPreSetDistancesChange();
            }
        }

        /// <summary>
        /// Write preset values to file in XML format
        /// </summary>
        /// <param name="presetValues">XML format information</param>
        /// <param name="fileName">Specify the file name and path to save</param>
        static void SerializeObjects(PreSetValueInformationForXML presetValues, string fileName)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "  ";
            settings.ConformanceLevel = ConformanceLevel.Auto;

            try
            {

                using (XmlWriter writer = XmlWriter.Create(fileName, settings))
                {
                    //<root>
                    writer.WriteStartDocument();
                    writer.WriteStartElement(s_xmlRoot);
                    writer.WriteComment(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_XML_EXPORT_COMMENTS"));
                    //<Version>
                    writer.WriteStartElement(s_xmlVersion);
                    writer.WriteString(presetValues.Version);
                    writer.WriteEndElement();
                    //<Bay_Size>
                    writer.WriteStartElement(s_xmlBaysize);
                    //<Unit_Imperial>
                    writer.WriteStartElement(s_xmlUnitImperial);
                    foreach (string value in presetValues.Distances.Unit_Imperial)
                    {
                        //<Value>
                        writer.WriteStartElement(s_xmlValue);//value element
                        writer.WriteString(value);//value value
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    //<Unit_Metric>
                    writer.WriteStartElement(s_xmlUnitMetric);
                    foreach (string value in presetValues.Distances.Unit_Metric)
                    {
                        //<Value>
                        writer.WriteStartElement(s_xmlValue);//value element
                        writer.WriteString(value);//value value
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    //<Angles>
                    writer.WriteStartElement(s_xmlAngle);
                    foreach (string value in presetValues.Angles)
                    {
                        //<Value>
                        writer.WriteStartElement(s_xmlValue);//value element
                        writer.WriteString(value);//value value
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    //</root>
                    writer.WriteEndElement();

                    writer.WriteEndDocument();
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                AecColumnGridExUtilities.ShowAlert(ex.Message);
            }
        }

        /// <summary>
        /// Read preset values from file in XML format
        /// </summary>
        /// <param name="fileName">Specify the file name and path to read</param>
        static PreSetValueInformationForXML DeserializeObjects(string fileName)
        {
            PreSetValueInformationForXML presetValues = new PreSetValueInformationForXML();

            Boolean bCheckAngle = false;
            Boolean bCheckImperial = false;
            Boolean bCheckMetric = false;

            try
            {
                using (XmlReader reader = XmlReader.Create(fileName))
                {
                    while (!reader.EOF)
                    {
                        XmlNodeType nType = reader.MoveToContent();
                        if (nType == XmlNodeType.Element)
                        {
                            if (reader.Name == s_xmlUnitImperial)
                            {
                                StringCollection check_distance_unit_imperial_list = new StringCollection();

                                if (reader.ReadToDescendant(s_xmlValue))
                                {
                                    do
                                    {
                                        check_distance_unit_imperial_list.Add(reader.ReadString().Trim());
                                        reader.ReadEndElement();
                                    }
                                    while (reader.ReadToNextSibling(s_xmlValue));
                                    presetValues.Distances.Unit_Imperial = new String[check_distance_unit_imperial_list.Count];
                                    check_distance_unit_imperial_list.CopyTo(presetValues.Distances.Unit_Imperial, 0);

                                }
                                if (check_distance_unit_imperial_list.Count != 0)
                                {
                                    bCheckImperial = true;
                                }
                            }
                            else if (reader.Name == s_xmlUnitMetric)
                            {
                                StringCollection check_distance_unit_metric_list = new StringCollection();

                                if (reader.ReadToDescendant(s_xmlValue))
                                {
                                    do
                                    {
                                        check_distance_unit_metric_list.Add(reader.ReadString().Trim());
                                        reader.ReadEndElement();
                                    }
                                    while (reader.ReadToNextSibling(s_xmlValue));
                                    presetValues.Distances.Unit_Metric = new String[check_distance_unit_metric_list.Count];
                                    check_distance_unit_metric_list.CopyTo(presetValues.Distances.Unit_Metric, 0);
                                }
                                if (check_distance_unit_metric_list.Count != 0)
                                {
                                    bCheckMetric = true;
                                }
                            }
                            else if (reader.Name == s_xmlAngle)
                            {
                                StringCollection check_angles_list = new StringCollection();

                                if (reader.ReadToFollowing(s_xmlValue))
                                {
                                    do
                                    {
                                        check_angles_list.Add(reader.ReadString().Trim());
                                        reader.ReadEndElement();
                                    }
                                    while (reader.ReadToNextSibling(s_xmlValue));
                                    presetValues.Angles = new String[check_angles_list.Count];
                                    check_angles_list.CopyTo(presetValues.Angles, 0);
                                    if (presetValues.Angles.Length != 0)
                                    {
                                        bCheckAngle = true;
                                    }
                                }
                            }
                            else
                            {
                                reader.Read();
                                continue;
                            }
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                    reader.Close();

                    //The content in the file are mandatory
                    if (!bCheckAngle
                        || SystemDefaultGridLineSetting.DialogRegistry.IsImperial && !bCheckImperial
                        || !SystemDefaultGridLineSetting.DialogRegistry.IsImperial && !bCheckMetric)
                    {
                        AecColumnGridExUtilities.ShowAlert(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_PRESET_FILE_BAD_FORMAT"));
                        return null;
                    }
                }
            }
            catch (Exception)
            {
                AecColumnGridExUtilities.ShowAlert(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_PRESET_FILE_BAD_FORMAT"));
                return null;
            }

            return presetValues;
        }

        private void chkImportPreSetValue_Click(object sender, EventArgs e)
        {
            this.chkImportPreSetValue.Checked = false;
            String fileName;
            Boolean isFileChosed = AecColumnGridExUtilities.GetFileNameForRead(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_PRESET_FILE_IMPORT"), "xml", out fileName);
            if (isFileChosed)
            {
                this.ImportCurrentPresetValues(fileName);
            }
        }

        private void chkOutportPreSetValue_Click(object sender, EventArgs e)
        {
            this.chkOutportPreSetValue.Checked = false;
            String fileName;
            Boolean isFileChosed = AecColumnGridExUtilities.GetFileNameForWrite(StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_PRESET_FILE_EXPORT"), "xml", StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_PRESET_FILE_EXPORT_DEFAULT_FILE_NAME"), out fileName);
            if (isFileChosed)
            {
                this.ExportCurrentPresetValues(fileName);
            }
        }

        private void cbEmbededDistanceEdit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            this.comboBox1_KeyDown(sender, new KeyEventArgs(e.KeyCode));

        }

        /// <summary>
        /// Merge strings with comma
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        static string MergeStringArray(IEnumerable values)
        {
            String sa = "";

            foreach (Object obj in values)
            {
                String value = Convert.ToString(obj, CultureInfo.InvariantCulture).Trim();
                if (value != "")
                {
                    sa = sa + Convert.ToString(obj, CultureInfo.InvariantCulture) + ",";
                }
            }
            sa = sa.TrimEnd(new char[] { ',' });
            return sa;
        }

        /// <summary>
        /// Split string into delimited strings
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        static string[] SplitString(string value)
        {
            List<String> sa = new List<string>();
            string[] stringToSplit = value.Trim().Split(new char[] { ';', ',', '\n' });
            foreach (Object obj in stringToSplit)
            {
                String item = obj.ToString().Trim();
                if (item != null && item != "")
                {
                    sa.Add(item);
                }
            }
            return sa.ToArray();
        }

        /// <summary>
        /// Working mode of the control
        /// </summary>
        public WorkingMode Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                if (value == m_mode)
                {
                    return;
                }
                m_mode = value;
                if (value == WorkingMode.EditDisabled)
                {
                    this.lsbPreSetValue.BackColor = SystemColors.Control;
                }
            }
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private AecDistanceNumberEditComboBox cbEmbededDistanceEdit;
        private System.Windows.Forms.ContextMenuStrip cmsRCMenu;
        private System.Windows.Forms.ToolStripMenuItem tsMenuInsert;
        private System.Windows.Forms.ToolStripMenuItem tsMenuDelete;
        private System.Windows.Forms.ToolStripMenuItem tsMenuCopy;
        private System.Windows.Forms.TextBox txFocusBox;
        private System.Windows.Forms.ToolStripMenuItem tsMunuPaste;
        private System.Windows.Forms.ToolStripMenuItem tsMunuCat;
        private ScrollListBox lsbPreSetValue;
        private System.Windows.Forms.DataGridView dgvGridLineLayout;
        private System.Windows.Forms.Panel pnShowEdit;
        private System.Windows.Forms.CheckBox chkInEdit;
        private System.Windows.Forms.CheckBox chkImportPreSetValue;
        private System.Windows.Forms.CheckBox chkOutportPreSetValue;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumberDistanceConfigureUC));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnShowEdit = new System.Windows.Forms.Panel();
            this.chkInEdit = new System.Windows.Forms.CheckBox();
            this.chkImportPreSetValue = new System.Windows.Forms.CheckBox();
            this.chkOutportPreSetValue = new System.Windows.Forms.CheckBox();
            this.txFocusBox = new System.Windows.Forms.TextBox();
            this.dgvGridLineLayout = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsRCMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsMunuCat = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMunuPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsMenuInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.lsbPreSetValue = new ScrollListBox();
            this.cbEmbededDistanceEdit = new AecDistanceNumberEditComboBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnShowEdit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGridLineLayout)).BeginInit();
            this.cmsRCMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            this.splitContainer1.Panel1.Controls.Add(this.txFocusBox);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dgvGridLineLayout);
            this.splitContainer1.Panel2.Controls.Add(this.cbEmbededDistanceEdit);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lsbPreSetValue, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pnShowEdit, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // pnShowEdit
            // 
            this.pnShowEdit.Controls.Add(this.chkInEdit);
            this.pnShowEdit.Controls.Add(this.chkImportPreSetValue);
            this.pnShowEdit.Controls.Add(this.chkOutportPreSetValue);
            resources.ApplyResources(this.pnShowEdit, "pnShowEdit");
            this.pnShowEdit.Name = "pnShowEdit";
            // 
            // chkInEdit
            // 
            resources.ApplyResources(this.chkInEdit, "chkInEdit");
            this.chkInEdit.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkInEdit.Name = "chkInEdit";
            this.chkInEdit.UseVisualStyleBackColor = false;
            this.chkInEdit.CheckedChanged += new System.EventHandler(this.chkInEdit_CheckedChanged);
            // 
            // chkImportPreSetValue
            // 
            resources.ApplyResources(this.chkImportPreSetValue, "chkImportPreSetValue");
            this.chkImportPreSetValue.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkImportPreSetValue.Name = "chkImportPreSetValue";
            this.chkImportPreSetValue.UseVisualStyleBackColor = false;
            this.chkImportPreSetValue.Click += new System.EventHandler(this.chkImportPreSetValue_Click);
            // 
            // chkOutportPreSetValue
            // 
            resources.ApplyResources(this.chkOutportPreSetValue, "chkOutportPreSetValue");
            this.chkOutportPreSetValue.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.chkOutportPreSetValue.Name = "chkOutportPreSetValue";
            this.chkOutportPreSetValue.UseVisualStyleBackColor = false;
            this.chkOutportPreSetValue.Click += new System.EventHandler(this.chkOutportPreSetValue_Click);
            this.lsbPreSetValue.Scroll += new ScrollListBox.BetterListBoxScrollDelegate(this.lsbPreSetValue_Scroll);
            // 
            // txFocusBox
            // 
            resources.ApplyResources(this.txFocusBox, "txFocusBox");
            this.txFocusBox.Name = "txFocusBox";
            // 
            // dgvGridLineLayout
            // 
            this.dgvGridLineLayout.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvGridLineLayout.AutoResizeRows();
            this.dgvGridLineLayout.AllowUserToAddRows = false;
            this.dgvGridLineLayout.AllowUserToDeleteRows = false;
            this.dgvGridLineLayout.AllowUserToResizeRows = false;
            this.dgvGridLineLayout.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvGridLineLayout.ColumnHeadersHeight = 24;
            this.dgvGridLineLayout.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvGridLineLayout.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
            resources.ApplyResources(this.dgvGridLineLayout, "dgvGridLineLayout");
            this.dgvGridLineLayout.Name = "dgvGridLineLayout";
            this.dgvGridLineLayout.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvGridLineLayout.RowTemplate.Height = 24;
            // A right click selects the cell under it on some runtimes, so whole rows are selected
            // for the row menu to act on.
            this.dgvGridLineLayout.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvGridLineLayout.StandardTab = true;
            this.dgvGridLineLayout.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnScroll);
            this.dgvGridLineLayout.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseClick);
            this.dgvGridLineLayout.Leave += new System.EventHandler(this.dataGridView1_Leave);
            this.dgvGridLineLayout.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dgvGridLineLayout.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataGridView1_CellPainting);
            this.dgvGridLineLayout.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView1_KeyDown);
            this.dgvGridLineLayout.Resize += new System.EventHandler(this.OnGridResize);
            this.dgvGridLineLayout.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgvGridLineLayout_ColumnWidthChanged);
            // 
            // Column1
            // 
            this.Column1.FillWeight = 50F;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.FillWeight = 75F;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // Column4
            // 
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // cmsRCMenu
            // 
            this.cmsRCMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsMunuCat,
            this.tsMenuCopy,
            this.tsMunuPaste,
            this.toolStripMenuItem1,
            this.tsMenuInsert,
            this.tsMenuDelete});
            this.cmsRCMenu.Name = "contextMenuStrip1";
            this.cmsRCMenu.ShowImageMargin = false;
            resources.ApplyResources(this.cmsRCMenu, "cmsRCMenu");
            this.cmsRCMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // tsMunuCat
            // 
            this.tsMunuCat.Name = "tsMunuCat";
            resources.ApplyResources(this.tsMunuCat, "tsMunuCat");
            this.tsMunuCat.Click += new System.EventHandler(this.tsMunuCat_Click);
            // 
            // tsMenuCopy
            // 
            this.tsMenuCopy.Name = "tsMenuCopy";
            resources.ApplyResources(this.tsMenuCopy, "tsMenuCopy");
            this.tsMenuCopy.Click += new System.EventHandler(this.tsMenuCopy_Click);
            // 
            // tsMunuPaste
            // 
            this.tsMunuPaste.Name = "tsMunuPaste";
            resources.ApplyResources(this.tsMunuPaste, "tsMunuPaste");
            this.tsMunuPaste.Click += new System.EventHandler(this.tsMunuPaste_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // tsMenuInsert
            // 
            this.tsMenuInsert.Name = "tsMenuInsert";
            resources.ApplyResources(this.tsMenuInsert, "tsMenuInsert");
            this.tsMenuInsert.Click += new System.EventHandler(this.tsMenuInsert_Click);
            // 
            // tsMenuDelete
            // 
            this.tsMenuDelete.Name = "tsMenuDelete";
            resources.ApplyResources(this.tsMenuDelete, "tsMenuDelete");
            this.tsMenuDelete.Click += new System.EventHandler(this.tsMenuDelete_Click);
            // 
            // lsbPreSetValue
            // 
            resources.ApplyResources(this.lsbPreSetValue, "lsbPreSetValue");
            this.lsbPreSetValue.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.lsbPreSetValue.FormattingEnabled = true;
            this.lsbPreSetValue.Name = "lsbPreSetValue";
            this.lsbPreSetValue.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox1_DrawItem);
            this.lsbPreSetValue.Resize += new System.EventHandler(this.lsbPreSetValue_Resize);
            this.lsbPreSetValue.Leave += new System.EventHandler(this.lsbPreSetValue_Leave);
            this.lsbPreSetValue.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lsbPreSetValue_MouseMove);
            this.lsbPreSetValue.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnSelectPreSetValue);
            this.lsbPreSetValue.MouseLeave += new System.EventHandler(this.lsbPreSetValue_MouseLeave);
            // 
            // cbEmbededDistanceEdit
            // 
            this.cbEmbededDistanceEdit.DropDownHeight = 200;
            this.cbEmbededDistanceEdit.FieldName = "";
            this.cbEmbededDistanceEdit.FormattingEnabled = true;
            this.cbEmbededDistanceEdit.HandleEscape = false;
            resources.ApplyResources(this.cbEmbededDistanceEdit, "cbEmbededDistanceEdit");
            this.cbEmbededDistanceEdit.Name = "cbEmbededDistanceEdit";
            this.cbEmbededDistanceEdit.SelectedIndexChanged += new System.EventHandler(this.cbEmbededDistanceEdit_SelectedIndexChanged);
            this.cbEmbededDistanceEdit.Leave += new System.EventHandler(this.OnLeaveComboboxFocus);
            this.cbEmbededDistanceEdit.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.cbEmbededDistanceEdit_PreviewKeyDown);
            this.cbEmbededDistanceEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBox1_KeyDown);
            this.cbEmbededDistanceEdit.TextUpdate += new System.EventHandler(this.comboBox1_TextUpdate);
            this.cbEmbededDistanceEdit.DropDown += new System.EventHandler(this.cbEmbededDistanceEdit_DropDown);
            this.cbEmbededDistanceEdit.TextChanged += new System.EventHandler(this.comboBox1_TextChanged);
            // 
            // NumberDistanceConfigureUC
            // 
            resources.ApplyResources(this, "$this");
            if (this.Parent is System.Windows.Forms.ContainerControl)
            {
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            }
            else
            {
                this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            }
            this.Controls.Add(this.splitContainer1);
            this.Name = "NumberDistanceConfigureUC";
            this.Load += new System.EventHandler(this.NumberDistanceConfigureUC_Load);
            this.Leave += new System.EventHandler(this.NumberDistanceConfigureUC_Leave);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnShowEdit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvGridLineLayout)).EndInit();
            this.cmsRCMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            scale = new SizeF(scale.Width * factor.Width, scale.Height * factor.Height);
            Fix(splitContainer1);
            lsbPreSetValue.ItemHeight = (int)(lsbPreSetValue.ItemHeight * factor.Height);
            ScaleGridViewColumns(factor);
            base.ScaleControl(factor, specified);
        }

        /// <summary>
        /// Scale the splitter distance of a fixed first panel
        /// </summary>
        /// <param name="splitContainer"></param>
        private void Fix(SplitContainer splitContainer)
        {
            float ratio = splitContainer.Orientation == Orientation.Vertical ? scale.Width : scale.Height;
            if (splitContainer.FixedPanel == FixedPanel.Panel1)
            {
                splitContainer.SplitterDistance = (int)Math.Round(splitContainer.SplitterDistance * ratio);
            }
        }

        private void ScaleGridViewColumns(SizeF factor)
        {
            foreach (DataGridViewColumn column in this.dgvGridLineLayout.Columns)
            {
                column.Width = (int)(column.Width * factor.Width);
            }
            this.dgvGridLineLayout.ColumnHeadersHeight = (int)(this.dgvGridLineLayout.ColumnHeadersHeight * factor.Height);
            this.dgvGridLineLayout.RowHeadersWidth = (int)(this.dgvGridLineLayout.RowHeadersWidth * factor.Width);
        }

        /// <summary>
        /// Resize the image with the current scale
        /// </summary>
        public Bitmap ResizeImage(Image image, double width, double height)
        {
            int scaledWidth = (int)(image.Width * scale.Width);
            int scaledHeight = (int)(image.Height * scale.Height);
            Bitmap resized = new Bitmap(scaledWidth, scaledHeight);
            using (Graphics graphics = Graphics.FromImage(resized))
            {
                graphics.DrawImage(image, 0, 0, scaledWidth, scaledHeight);
            }
            return resized;
        }

        private void LoadLocalizedStrings()
        {
            this.tsMenuInsert.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_INSERT");
            this.tsMenuDelete.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_DELETE");
            this.tsMunuCat.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CLIP");
            this.tsMenuCopy.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_COPY");
            this.tsMunuPaste.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_PASTE");
            this.Column1.HeaderText = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_BAY_SIZE");
            this.Column2.HeaderText = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_NUMBER");
            this.Column3.HeaderText = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TYPE");
            this.Column4.HeaderText = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_LABELS");
            Image image = StringResource.GetObject("column_gridex_edit_offset") as Image;
            Bitmap bitmap = ResizeImage(image, this.chkInEdit.Width, this.chkInEdit.Height);
            this.chkInEdit.Image = bitmap;
            image = StringResource.GetObject("column_gridex_tableimport_dialog") as Image;
            bitmap = ResizeImage(image, this.chkImportPreSetValue.Width, this.chkImportPreSetValue.Height);
            this.chkImportPreSetValue.Image = bitmap;
            image = StringResource.GetObject("column_gridex_tableexport_dialog") as Image;
            bitmap = ResizeImage(image, this.chkOutportPreSetValue.Width, this.chkOutportPreSetValue.Height);
            this.chkOutportPreSetValue.Image = bitmap;
            this.chkInEdit.ImageAlign = ContentAlignment.MiddleCenter;
        }
    }
}
