namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    partial class GridTabRectangle
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;

        public List<GridLineConfigureUCRectangle> Configures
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

        private List<GridLineConfigureUCRectangle> m_configures = new List<GridLineConfigureUCRectangle>();

        public GridTabRectangle(List<GridConfigureInfoRectangle> rectConfigInfoList)
        {
            InitializeComponent();
            LoadLocalizedStrings();
            for (int tabControlNo = 0; tabControlNo < tabControl1.TabPages.Count; tabControlNo++)
            {
                TabPage tabPage = tabControl1.TabPages[tabControlNo];
                GridLineConfigureUCRectangle configUC = new GridLineConfigureUCRectangle(this, rectConfigInfoList[tabControlNo], tabControlNo);
                configUC.Configure.NumberDistances.Change += updateUI;
                configUC.NumberDistanceConfigUC.PreSetDistancesChange += NumberDistanceConfigUC_PreSetValuesChange;
                configUC.Dock = DockStyle.Fill;
                tabPage.Controls.Add(configUC);
                configUC.Configure.ConfigureType = (GridConfigureInfoRectangle.TypeOfConfigure)tabControlNo;
                Configures.Add(configUC);
                configUC.Clear += OnClear;
                configUC.SetFrom += OnSetFrom;
            }
            tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            SetCurrentAcitveLines(0);
            updateUI();
        }

        void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCurrentAcitveLines(tabControl1.SelectedIndex);
        }

        private void NumberDistanceConfigUC_PreSetValuesChange()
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
            for (int axisNo = 0; axisNo < Configures.Count; axisNo++)
            {
                Configures[axisNo].InitializeValuesFromRegistry(updateGridLineValues, axisNo);
            }
            updateUI();
        }

        internal void UpdateValuesToRegistry()
        {
            for (int axisNo = 0; axisNo < Configures.Count; axisNo++)
            {
                Configures[axisNo].UpdateValuesToRegistry();
            }
        }

        internal override void updateUI()
        {
            double axialLength1 = Configures[0].Configure.NumberDistances.Gross > Configures[1].Configure.NumberDistances.Gross ? Configures[0].Configure.NumberDistances.Gross : Configures[1].Configure.NumberDistances.Gross;
            double axialLength2 = Configures[2].Configure.NumberDistances.Gross > Configures[3].Configure.NumberDistances.Gross ? Configures[2].Configure.NumberDistances.Gross : Configures[3].Configure.NumberDistances.Gross;
            foreach (GridLineConfigureUCRectangle uc in Configures)
            {
                String axisLength1Str = Configures[0].Configure.NumberDistances.Valid && Configures[1].Configure.NumberDistances.Valid ? AecColumnGridExUtilities.GetStringFromDistance(axialLength1) : StringResource.GetString("AECID_STR_COLUMN_GRID_EX_VARIES");
                String axisLength2Str = Configures[2].Configure.NumberDistances.Valid && Configures[3].Configure.NumberDistances.Valid ? AecColumnGridExUtilities.GetStringFromDistance(axialLength2) : StringResource.GetString("AECID_STR_COLUMN_GRID_EX_VARIES");
                uc.lbHorizonSpan.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOTAL_HORIZONTAL_SPAN") + axisLength1Str;
                uc.lbVerticalSpan.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOTAL_VERTICAL_SPAN") + axisLength2Str;
            }
        }
        internal TabControl Tab
        {
            get { return tabControl1; }
        }

        #region IWorkingModeSwitchable 成员
        private WorkingMode m_mode;
        WorkingMode IWorkingModeSwitchable.Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                if (value == this.m_mode) return;

                m_mode = value;
                foreach (GridLineConfigureUCRectangle config in Configures)
                {
                    config.Mode = value;
                }
            }
        }
        #endregion

        internal void SetCurrentAcitveLines(int tabPage)
        {
            foreach (GridLineConfigureUCRectangle uc in m_configures)
            {
                uc.Configure.IsEditing = false;
            }
            m_configures[tabPage].Configure.IsEditing = true;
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

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridTabRectangle));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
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
            // tabPage3
            // 
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            resources.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // GridTabRectangle
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "RectGridTab";
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private void LoadLocalizedStrings()
        {
            tabPage1.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOP");
            tabPage2.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_BOTTOM");
            tabPage3.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_LEFT");
            tabPage4.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_RIGHT");
        }

        #endregion
    }
}
