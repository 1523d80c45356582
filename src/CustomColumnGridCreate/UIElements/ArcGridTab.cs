/*
 * Provides a two-page tab control for the settings of a radial grid, with one
 * ArcGridLineConfigureUC editor on each page. Page 0 edits angle divisions and page 1 edits radial
 * bay sizes. Handlers keep the clockwise direction and the inner depth the same on both editors.
 * Any change to an editor's configuration refreshes the overall-angle and overall-span labels on
 * every page, using page 0's and page 1's gross totals. Switching tabs flags only the selected
 * page's configuration as the one being edited.
 */
namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    using System.Drawing;
    using Autodesk.AutoCAD.DatabaseServices;
    using System.Xml.Serialization;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;
    using ArcGridLineConfigureUC = Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements.GridLineConfigureUCRadial;

    internal class ArcGridTab : System.Windows.Forms.UserControl, IWorkingModeSwitchable
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;

        #region new members
        /// <summary>
        /// Holds the editors in tab order: index 0 is the angle editor and index 1 the span editor.
        /// Config_Change and the mode setter index these positions directly, so the list needs at
        /// least two entries once construction ends.
        /// </summary>
        public List<ArcGridLineConfigureUC> Configures
        {
            get { return m_configures; }
            internal set { m_configures = value; }
        }
        List<ArcGridLineConfigureUC> m_configures = new List<ArcGridLineConfigureUC>();

        #endregion
        #region Constructors/ Destructors / Override Methods

        public ArcGridTab()
        {
            InitializeComponent();
            LoadLocalizedStrings();
            // Builds one editor per designer tab page, so Configures[i] always sits on
            // TabPages[i].
            for (int i = 0; i < this.tabControl1.TabCount; i++)
            {
                ArcGridLineConfigureUC config = new ArcGridLineConfigureUC(new GridConfigureInfoRadial(), i);
                if (i == 0)
                {
                    config.NumberDistanceConfigUC.ConfigureType = NumberDistanceConfigureUC.TypeOfConfigure.Angle;
                    config.NumberDistanceConfigUC.StringOfNumber = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_NUMBER");
                    config.NumberDistanceConfigUC.StringOfDistance = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_ANGLE");
                    // Seeds the data's direction from the radio button's initial state so that
                    // data and UI start out matching.
                    config.Configure.ClockWise = config.rbClockWise.Checked;
                }
                else
                {
                    config.NumberDistanceConfigUC.ConfigureType = NumberDistanceConfigureUC.TypeOfConfigure.Distances;
                    config.NumberDistanceConfigUC.StringOfNumber = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_NUMBER");
                    config.NumberDistanceConfigUC.StringOfDistance = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_BAY_SIZE");
                    // The default depth is scaled by the current factor, and the same scaled value
                    // goes into both the data and the edit box.
                    double ind = SystemDefaultGridLineSetting.IniIndepth * AecColumnGridExUtilities.GetCurrentFactor();
                    config.Configure.IniIndepth = ind;
                    config.txIndepth.Value = ind;
                }
                config.NumberDistanceConfigUC.PreSetDistancesChange += this.NumberDistanceConfigureUC_PreSetValuesChange;
                this.tabControl1.TabPages[i].Controls.Add(config);
                // Every data change on either editor refreshes the overall labels on all pages.
                config.Configure.Change += () => Config_Change(true);
                config.Dock = DockStyle.Fill;
                config.Clear += config.ClearData;
                this.Configures.Add(config);
                // These three handlers are shared by both editors, which is how a change made on
                // one page reaches the other.
                config.txIndepth.Validated += this.txIndepth_Validated;
                config.rbClockWise.CheckedChanged += this.rbClockWise_Click;
                config.rbNClockWise.CheckedChanged += this.rbNClockWise_Click;
            }
            this.tabControl1.SelectedIndexChanged += this.tabControl1_SelectedIndexChanged;
            // Runs only after the loop because it indexes m_configures. Config_Change then fills
            // the labels once before any edit happens.
            this.SetCurrentAcitveLines(0);
            this.Config_Change(false);
        }

        /// <summary>
        /// A preset list changed in one editor is reapplied to every editor, then forwarded through
        /// PreSetValueChange to this control's subscribers.
        /// </summary>
        private void NumberDistanceConfigureUC_PreSetValuesChange()
        {
            foreach (ArcGridLineConfigureUC config in this.Configures)
            {
                config.NumberDistanceConfigUC.SetPreSetValues();
            }
            
            this.OnPreSetValuesChange();
        }

        /// <summary>
        /// Reapplies the preset values to every editor like the handler above, but raises no event.
        /// </summary>
        internal void SetPreSetDistances()
        {
            foreach (ArcGridLineConfigureUC config in this.Configures)
            {
                config.NumberDistanceConfigUC.SetPreSetValues();
            }
        }
        public event NumberDistanceConfigureUC.PreSetDistancesChangeHandle PreSetValueChange;
        private void OnPreSetValuesChange()
        {
            if (this.PreSetValueChange != null)
                this.PreSetValueChange();
        } 

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArcGridTab));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // ArcGridTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "ArcGridTab";
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        #region Localization

        private void LoadLocalizedStrings()
        {
            this.tabPage1.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CENTRAL_ANGLE");
            this.tabPage2.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SPAN");
        }

        #endregion
        #region Methods
        internal void InitializeValuesFromRegistry()
        {
            foreach (ArcGridLineConfigureUC config in Configures)
            {
                config.InitializeValuesFromRegistry(false);
            }
        }
        internal void UpdateValuesToRegistry()
        {
            foreach (ArcGridLineConfigureUC config in Configures)
            {
                config.UpdateValuesToRegistry();
            }
        }
        #endregion
        #region Events
        /// <summary>
        /// Copies the validated depth into both editors' boxes, and into the span editor's data as
        /// IniIndepth. Senders that are not AecDistanceEditBox are ignored.
        /// </summary>
        private void txIndepth_Validated(object sender, EventArgs e)
        {
            AecDistanceEditBox editBox = sender as AecDistanceEditBox;
            if (editBox == null)
                return;
            this.AxisUC.txIndepth.Value = editBox.Value;
            this.ArcUC.txIndepth.Value = editBox.Value;
            this.ArcUC.Configure.IniIndepth = editBox.Value;
        }
        private void bnInsertPoint_Click(object sender, EventArgs e)
        {
            ArcGridLineConfigureInfo.InsertPointPositon pos = this.InsertPointPosition;
            // Steps to the next of five positions and wraps around, for example 4 becomes (4+1)%5
            // = 0.
            int a = ((int)pos + 1) % 5;
            pos = (ArcGridLineConfigureInfo.InsertPointPositon)a;
            this.InsertPointPosition = pos;
        }

        ArcGridLineConfigureInfo.InsertPointPositon m_insertPosition;
        private ArcGridLineConfigureInfo.InsertPointPositon InsertPointPosition
        {
            get
            {
                return m_insertPosition;
            }
            set
            {
                m_insertPosition = value;
            }
        }
        /// <summary>
        /// Mirrors the sender's state into both editors' data and clockwise buttons. The nested
        /// CheckedChanged calls stop because a RadioButton raises the event only when Checked
        /// actually changes.
        /// </summary>
        private void rbClockWise_Click(object sender, EventArgs e)
        {

            RadioButton rb = sender as RadioButton;
            this.AxisUC.Configure.ClockWise = rb.Checked;
            this.ArcUC.Configure.ClockWise = rb.Checked;
            this.AxisUC.rbClockWise.Checked = rb.Checked;
            this.ArcUC.rbClockWise.Checked = rb.Checked;
        }

        /// <summary>
        /// Left empty; UpdateLabelConfigUIToData writes direction the other way.
        /// </summary>
        internal void UpdateLabelConfigDataToUI()
        {
        }

        internal void UpdateLabelConfigUIToData()
        {
            foreach (ArcGridLineConfigureUC config in this.Configures)
            {
                // The axis page's button is the single source for the direction stored in every
                // configuration.
                config.Configure.ClockWise = this.AxisUC.rbClockWise.Checked;
            }
        }

        private void rbNClockWise_Click(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Both configurations are suspended while the direction is written. After
            // RestoreMessage, one SendMessage is issued on the axis configuration only.
            this.AxisUC.Configure.SuspendMessage();
            this.ArcUC.Configure.SuspendMessage();

            this.AxisUC.Configure.ClockWise = !rb.Checked;
            this.ArcUC.Configure.ClockWise = !rb.Checked;
            this.AxisUC.rbNClockWise.Checked = rb.Checked;
            this.ArcUC.rbNClockWise.Checked = rb.Checked;

            this.AxisUC.Configure.RestoreMessage();
            this.ArcUC.Configure.RestoreMessage();

            this.AxisUC.Configure.SendMessage();
        }

        private void Config_Change(bool updateObject)
        {
            // Requires Configures to have at least two entries. The angle total comes from page 0
            // and the span total from page 1, and both appear on every page.
            double total = this.Configures[0].Configure.NumberDistances.Gross;
            double vertical = this.Configures[1].Configure.NumberDistances.Gross;
            foreach (ArcGridLineConfigureUC config in this.Configures)
            {
                config.lbOverallAngle.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOTAL_ANGLE") + " " +
                                                AecColumnGridExUtilities.GetStringFromAngle(total);
                config.lbOverallIndepth.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOTAL_VERTICAL_SPAN") + " " +
                                                AecColumnGridExUtilities.GetStringFromDistance(vertical);
            }
        }
        private void NDLChange()
        {
            this.Config_Change(true);
        }

        /// <summary>
        /// Relies on the editor being the first control on page 0, as the constructor adds it.
        /// ArcUC makes the same assumption for page 1.
        /// </summary>
        private ArcGridLineConfigureUC AxisUC
        {
            get
            {
                return this.tabControl1.TabPages[0].Controls[0] as ArcGridLineConfigureUC;
            }
        }

        private ArcGridLineConfigureUC ArcUC
        {
            get
            {
                return this.tabControl1.TabPages[1].Controls[0] as ArcGridLineConfigureUC;
            }
        }

        WorkingMode m_mode;
        WorkingMode IWorkingModeSwitchable.Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                m_mode = value;
                // Entering Edit mode makes every editor show page 0's stored direction and depth,
                // with the depth converted by the current factor.
                if (m_mode == WorkingMode.Edit)
                {
                    double factor = AecColumnGridExUtilities.GetCurrentFactor();
                    foreach (ArcGridLineConfigureUC config in this.Configures)
                    {
                        if (this.Configures[0].Configure.ClockWise)
                            config.rbClockWise.Checked = true;
                        else
                            config.rbNClockWise.Checked = true;
                        config.txIndepth.Value = this.Configures[0].Configure.IniIndepth * factor;
                        // From this point on, changes to the number/distance list also refresh the
                        // overall labels.
                        config.Configure.NumberDistances.Change += NDLChange;
                    }
                    this.Config_Change(false);

                }
                else
                {
                    // In any mode other than Edit, every direct child control of each editor is
                    // re-enabled.
                    foreach (ArcGridLineConfigureUC config in this.Configures)
                    {
                        foreach (Control ctrl in config.Controls)
                        {
                            ctrl.Enabled = true;
                        }
                    }
                }
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCurrentAcitveLines(this.tabControl1.SelectedIndex);
        }

        /// <summary>
        /// Exactly one configuration ends up with IsEditing true: the one at the given tab index.
        /// </summary>
        private void SetCurrentAcitveLines(int tabPage)
        {
            foreach (ArcGridLineConfigureUC config in this.m_configures)
            {
                config.Configure.IsEditing = false;
            }
            this.m_configures[tabPage].Configure.IsEditing = true;
        }

        /// <summary>
        /// Returns the smallest offset reported by any editor. With no editors it returns
        /// int.MaxValue.
        /// </summary>
        public int GetMinHeightOffset()
        {
            int offset = int.MaxValue;
            foreach (ArcGridLineConfigureUC config in Configures)
            {
                int off = config.GetMinHeightOffset();
                if (off < offset)
                    offset = off;
            }

            return offset;
           
        }
        #endregion
    }
}
