namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    partial class GridTabRadial
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;

        public List<GridLineConfigureUCRadial> Configures
        {
            get { return m_configures; }
            internal set { m_configures = value; }
        }

        internal override IEnumerable<GridLineConfigureUC> GetConfigures()
        {
            List<GridLineConfigureUC> configures = new List<GridLineConfigureUC>();
            foreach (var config in Configures)
            {
                configures.Add(config);
            }
            return configures;
        }
        private List<GridLineConfigureUCRadial> m_configures = new List<GridLineConfigureUCRadial>();

        public GridTabRadial(List<GridConfigureInfoRadial> arcGridConfigs)
        {
            InitializeComponent();
            LoadLocalizedStrings();
            for (int tabControlNo = 0; tabControlNo < tabControl1.TabCount; tabControlNo++)
            {
                GridLineConfigureUCRadial configUC = new GridLineConfigureUCRadial(arcGridConfigs[tabControlNo], tabControlNo);
                if (tabControlNo == 0)
                {
                    configUC.NumberDistanceConfigUC.ConfigureType = NumberDistanceConfigureUC.TypeOfConfigure.Angle;
                    configUC.NumberDistanceConfigUC.StringOfNumber = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_NUMBER");
                    configUC.NumberDistanceConfigUC.StringOfDistance = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_ANGLE");
                    configUC.Configure.ClockWise = configUC.rbClockWise.Checked;
                }
                else
                {
                    configUC.NumberDistanceConfigUC.ConfigureType = NumberDistanceConfigureUC.TypeOfConfigure.Distances;
                    configUC.NumberDistanceConfigUC.StringOfNumber = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_NUMBER");
                    configUC.NumberDistanceConfigUC.StringOfDistance = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_BAY_SIZE");
                    double indepth = SystemDefaultGridLineSetting.IniIndepth;//get prefered indepth
                    configUC.Configure.IniIndepth = indepth;
                    configUC.txIndepth.Value = indepth;
                }

                configUC.Configure = arcGridConfigs[tabControlNo];
                configUC.Clear += OnClear;
                configUC.SetFrom += OnSetFrom;
                configUC.NumberDistanceConfigUC.PreSetDistancesChange += NumberDistanceConfigureUC_PreSetValuesChange;
                tabControl1.TabPages[tabControlNo].Controls.Add(configUC);
                configUC.Configure.Change += updateUI;
                configUC.Dock = DockStyle.Fill;
                Configures.Add(configUC);

                configUC.txIndepth.Validated += new System.EventHandler(this.txIndepth_Validated);
                configUC.rbClockWise.CheckedChanged += new System.EventHandler(this.rbClockWise_Click);
                configUC.rbNClockWise.CheckedChanged += new System.EventHandler(this.rbNClockWise_Click);
            }
            tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            SetCurrentAcitveLines(0);
            updateUI();
        }

        private void NumberDistanceConfigureUC_PreSetValuesChange()
        {
            foreach (var config in Configures)
            {
                config.NumberDistanceConfigUC.SetPreSetValues();
            }
            OnPreSetValuesChange();
        }

        internal void SetPreSetDistances()
        {
            foreach (var config in Configures)
            {
                config.NumberDistanceConfigUC.SetPreSetValues();
            }
        }

        public event NumberDistanceConfigureUC.PreSetDistancesChangeHandle PreSetValueChange;

        private void OnPreSetValuesChange()
        {
            if (PreSetValueChange != null) PreSetValueChange();
        }

        internal void InitializeValuesFromRegistry(bool updateGridLineValues)
        {
            foreach (var config in Configures)
            {
                config.InitializeValuesFromRegistry(updateGridLineValues);
            }
            updateUI();
        }

        internal void UpdateValuesToRegistry()
        {
            foreach (var config in Configures)
            {
                config.UpdateValuesToRegistry();
            }
        }

        #region 使径向标注直排和横排的中心点的垂直距离和夹角同步

        private void txIndepth_Validated(object sender, System.EventArgs e)
        {
            AecDistanceEditBox control = sender as AecDistanceEditBox;
            if (control == null)
            {
                return;
            }
            this.AxisUC.txIndepth.Value = control.Value;
            this.ArcUC.txIndepth.Value = control.Value;
            ArcUC.Configure.IniIndepth = control.Value;
        }

        private void rbClockWise_Click(object sender, System.EventArgs e)
        {
            RadioButton control = sender as RadioButton;
            this.AxisUC.Configure.ClockWise = control.Checked;
            this.ArcUC.Configure.ClockWise = control.Checked;
            this.AxisUC.rbClockWise.Checked = control.Checked;
            this.ArcUC.rbClockWise.Checked = control.Checked;
        }

        internal void UpdateLabelConfigUIToData()
        {
            foreach (GridLineConfigureUCRadial uc in Configures)
            {
                uc.Configure.ClockWise = this.AxisUC.rbClockWise.Checked;
            }
        }

        private void rbNClockWise_Click(object sender, System.EventArgs e)
        {
            RadioButton control = sender as RadioButton;
            this.AxisUC.Configure.SuspendMessage();
            this.ArcUC.Configure.SuspendMessage();
            this.AxisUC.Configure.ClockWise = !control.Checked;
            this.ArcUC.Configure.ClockWise = !control.Checked;
            this.AxisUC.rbNClockWise.Checked = control.Checked;
            this.ArcUC.rbNClockWise.Checked = control.Checked;
            this.AxisUC.Configure.RestoreMessage();
            this.ArcUC.Configure.RestoreMessage();
            this.AxisUC.Configure.SendMessage();
        }
        #endregion
        internal override void updateUI()
        {
            double axialAngle = Configures[0].Configure.NumberDistances.Gross;
            double axialLength = Configures[1].Configure.NumberDistances.Gross;

            foreach (GridLineConfigureUCRadial uc in Configures)
            {
                String axialAngleStr = Configures[0].Configure.NumberDistances.Valid ? AecColumnGridExUtilities.GetStringFromAngle(axialAngle) : StringResource.GetString("AECID_STR_COLUMN_GRID_EX_VARIES");

                String axialLengthStr = Configures[1].Configure.NumberDistances.Valid ? AecColumnGridExUtilities.GetStringFromDistance(axialLength) : StringResource.GetString("AECID_STR_COLUMN_GRID_EX_VARIES");

                uc.lbOverallAngle.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOTAL_ANGLE") + axialAngleStr;
                uc.lbOverallIndepth.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOTAL_VERTICAL_SPAN") + axialLengthStr;
            }
        }

        #region IWorkingModeSwitchable 成员

        private GridLineConfigureUCRadial AxisUC
        {
            get { return this.tabControl1.TabPages[0].Controls[0] as GridLineConfigureUCRadial; }
        }

        private GridLineConfigureUCRadial ArcUC
        {
            get { return this.tabControl1.TabPages[1].Controls[0] as GridLineConfigureUCRadial; }
        }
        private WorkingMode m_mode;
        WorkingMode IWorkingModeSwitchable.Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                m_mode = value;
                foreach (GridLineConfigureUCRadial config in Configures)
                {
                    config.Mode = value;
                }
            }
        }

        #endregion

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCurrentAcitveLines(tabControl1.SelectedIndex);
        }

        internal void SetCurrentAcitveLines(int tabPage)
        {
            foreach (GridLineConfigureUCRadial uc in m_configures)
            {
                uc.Configure.IsEditing = false;
            }
            m_configures[tabPage].Configure.IsEditing = true;
        }

        public int GetMinHeightOffset()
        {
            int min = int.MaxValue;
            foreach (GridLineConfigureUCRadial uc in Configures)
            {
                int hOffset = uc.GetMinHeightOffset();
                if (hOffset < min)
                {
                    min = hOffset;
                }
            }
            return min;
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridTabRadial));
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
            // GridTabRadial
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "ArcGridTab";
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        private void LoadLocalizedStrings()
        {
            tabPage1.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CENTRAL_ANGLE");
            tabPage2.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SPAN");
        }

        #endregion
    }
}
