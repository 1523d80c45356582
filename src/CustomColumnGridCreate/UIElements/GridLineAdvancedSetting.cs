/*
 * Shows a modal dialog for three non-negative grid distances: bubble extension, grid extension and
 * grid end space. The caller sets Data before showing the dialog, and the Load handler scales
 * those values by the current factor into the edit boxes. OK divides the box values by the same
 * factor, writes them back into Data, and closes with DialogResult.OK. Default replaces Data with
 * the system defaults and redisplays them.
 */
namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

    public class GridLineAdvancedSetting : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox gpGridFormatting;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.PictureBox picPreView;
        private System.Windows.Forms.Label lbGridEndExtension;
        private System.Windows.Forms.Label lbGridExtension;
        private System.Windows.Forms.Label lbBubbleExtension;
        private System.Windows.Forms.Button btnDefault;
        private AecDistanceEditBox txGridEndExtension;
        private AecDistanceEditBox txGridExtension;
        private AecDistanceEditBox txBubbleExtension;

        /// <summary>
        /// Holds the caller's values in unscaled units. The edit boxes show these values multiplied
        /// by GetCurrentFactor.
        /// </summary>
        public EditingData Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        private EditingData m_data = new EditingData();

        #region contructor
        public GridLineAdvancedSetting()
        {
            InitializeComponent();
            InitializeAecControls();
            LoadLocalizedStrings();
            // Set default icon as form icon 
            Icon icon = AecColumnGridExUtilities.LoadDefaultIcon();
            if (icon != null)
                this.Icon = icon;
        }
        #endregion

        private void InitializeAecControls()
        {
            this.txBubbleExtension.FieldName = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_A_BUBBLE_EXTENSION_FIELDNAME");
            this.txGridExtension.FieldName = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_B_GRID_EXTENSION_FIELDNAME");
            this.txGridEndExtension.FieldName = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_C_GRID_END_SPACE_FIELDNAME");
            this.txBubbleExtension.DistanceType = DistanceType.NoNeg;
            this.txGridEndExtension.DistanceType = DistanceType.NoNeg;
            this.txGridExtension.DistanceType = DistanceType.NoNeg;
        }

        /// <summary>
        /// Multiplies each stored value by the factor for display. For example, with a factor of 2
        /// a stored 1.5 is shown as 3.
        /// </summary>
        private void UpdateConfigureDataToUI()
        {
            double factor = AecColumnGridExUtilities.GetCurrentFactor();
            this.txBubbleExtension.Value = Data.m_bubbleExtension * factor;
            this.txGridExtension.Value = Data.m_gridExtension * factor;
            this.txGridEndExtension.Value = Data.m_gridEndExtension * factor;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            UpdateConfigureUIToData();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Reverses the display scaling: with a factor of 2, a box value of 3 is stored as 1.5.
        /// </summary>
        private void UpdateConfigureUIToData()
        {
            double factor = AecColumnGridExUtilities.GetCurrentFactor();
            Data.m_bubbleExtension = this.txBubbleExtension.Value / factor;
            Data.m_gridExtension = this.txGridExtension.Value / factor;
            Data.m_gridEndExtension = this.txGridEndExtension.Value / factor;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #region Localization

        void LoadLocalizedStrings()
        {
            this.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_ADVANCED_SETTINGS_TITLE");
            this.gpGridFormatting.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_GRID_FORMATTING");
            this.lbBubbleExtension.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_A_BUBBLE_EXTENSION");
            this.lbGridExtension.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_B_GRID_EXTENSION");
            this.lbGridEndExtension.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_C_GRID_END_SPACE");
            this.picPreView.Image = StringResource.GetObject("column_gridex_advanced_setting") as Image;
            this.btnDefault.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_C_GRID_ADV_DEFAULT");
            this.btnOK.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_OK");
            this.btnCancel.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CANCEL");
            this.btnHelp.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_HELP");
        }
        #endregion

        /// <summary>
        /// The boxes are filled at Load rather than in the constructor, so a Data object assigned
        /// after construction is the one displayed.
        /// </summary>
        private void GridLineAdvancedSetting_Load(object sender, EventArgs e)
        {
            this.UpdateConfigureDataToUI();
        }

        /// <summary>
        /// Writes the defaults straight into Data, then refreshes the boxes from it.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            Data.m_bubbleExtension = SystemDefaultGridLineSetting.BubbleExtention;
            Data.m_gridExtension = SystemDefaultGridLineSetting.GridLineExtend;
            Data.m_gridEndExtension = SystemDefaultGridLineSetting.GridEndExtension;
            this.UpdateConfigureDataToUI();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            AecColumnGridExUtilities.ShowHelpFile(this, this.Name);
        }

        /// <summary>
        /// KeyPreview is on, so these keys reach the form before the focused control. F1 opens
        /// help, Escape acts as Cancel and Return acts as OK.
        /// </summary>
        private void GridLineAdvancedSetting_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                AecColumnGridExUtilities.ShowHelpFile(this, this.Name);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                this.btnCancel.PerformClick();
            }   
            else if (e.KeyCode == Keys.Return)
            {
                this.btnOK.PerformClick();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridLineAdvancedSetting));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gpGridFormatting = new System.Windows.Forms.GroupBox();
            this.txGridExtension = new AecDistanceEditBox();
            this.txBubbleExtension = new AecDistanceEditBox();
            this.txGridEndExtension = new AecDistanceEditBox();
            this.btnDefault = new System.Windows.Forms.Button();
            this.lbGridEndExtension = new System.Windows.Forms.Label();
            this.lbGridExtension = new System.Windows.Forms.Label();
            this.lbBubbleExtension = new System.Windows.Forms.Label();
            this.btnHelp = new System.Windows.Forms.Button();
            this.picPreView = new System.Windows.Forms.PictureBox();
            this.gpGridFormatting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreView)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // gpGridFormatting
            // 
            this.gpGridFormatting.Controls.Add(this.txGridExtension);
            this.gpGridFormatting.Controls.Add(this.txBubbleExtension);
            this.gpGridFormatting.Controls.Add(this.txGridEndExtension);
            this.gpGridFormatting.Controls.Add(this.btnDefault);
            this.gpGridFormatting.Controls.Add(this.lbGridEndExtension);
            this.gpGridFormatting.Controls.Add(this.lbGridExtension);
            this.gpGridFormatting.Controls.Add(this.lbBubbleExtension);
            resources.ApplyResources(this.gpGridFormatting, "gpGridFormatting");
            this.gpGridFormatting.Name = "gpGridFormatting";
            this.gpGridFormatting.TabStop = false;
            // 
            // txGridExtension
            // 
            this.txGridExtension.DistanceType = DistanceType.NoNeg;
            this.txGridExtension.FieldName = "";
            this.txGridExtension.HandleEscape = false;
            resources.ApplyResources(this.txGridExtension, "txGridExtension");
            this.txGridExtension.Name = "txGridExtension";
            // 
            // txBubbleExtension
            // 
            this.txBubbleExtension.DistanceType = DistanceType.NoNeg;
            this.txBubbleExtension.FieldName = "";
            this.txBubbleExtension.HandleEscape = false;
            resources.ApplyResources(this.txBubbleExtension, "txBubbleExtension");
            this.txBubbleExtension.Name = "txBubbleExtension";
            // 
            // txGridEndExtension
            // 
            this.txGridEndExtension.DistanceType = DistanceType.NoNeg;
            this.txGridEndExtension.FieldName = "";
            this.txGridEndExtension.HandleEscape = false;
            resources.ApplyResources(this.txGridEndExtension, "txGridEndExtension");
            this.txGridEndExtension.Name = "txGridEndExtension";
            // 
            // btnDefault
            // 
            resources.ApplyResources(this.btnDefault, "btnDefault");
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // lbGridEndExtension
            // 
            resources.ApplyResources(this.lbGridEndExtension, "lbGridEndExtension");
            this.lbGridEndExtension.Name = "lbGridEndExtension";
            // 
            // lbGridExtension
            // 
            resources.ApplyResources(this.lbGridExtension, "lbGridExtension");
            this.lbGridExtension.Name = "lbGridExtension";
            // 
            // lbBubbleExtension
            // 
            resources.ApplyResources(this.lbBubbleExtension, "lbBubbleExtension");
            this.lbBubbleExtension.Name = "lbBubbleExtension";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // picPreView
            // 
            this.picPreView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.picPreView, "picPreView");
            this.picPreView.Name = "picPreView";
            this.picPreView.TabStop = false;
            // 
            // GridLineAdvancedSetting
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.picPreView);
            this.Controls.Add(this.gpGridFormatting);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GridLineAdvancedSetting";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.GridLineAdvancedSetting_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridLineAdvancedSetting_KeyDown);
            this.gpGridFormatting.ResumeLayout(false);
            this.gpGridFormatting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Stores the three extension distances as plain public fields in unscaled units.
        /// </summary>
        public class EditingData
        {
            public double m_bubbleExtension;
            public double m_gridExtension;
            public double m_gridEndExtension;
        }
    }
}
