namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    partial class RecGridLineConfigureUC
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecGridLineConfigureUC));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lbVerticalSpan = new System.Windows.Forms.Label();
            this.lbHorizonSpan = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lbVerticalSpan);
            this.splitContainer1.Panel2.Controls.Add(this.lbHorizonSpan);
            this.splitContainer1.Panel2.Controls.Add(this.btnClear);
            // 
            // lbVerticalSpan
            // 
            resources.ApplyResources(this.lbVerticalSpan, "lbVerticalSpan");
            this.lbVerticalSpan.Name = "lbVerticalSpan";
            // 
            // lbHorizonSpan
            // 
            resources.ApplyResources(this.lbHorizonSpan, "lbHorizonSpan");
            this.lbHorizonSpan.Name = "lbHorizonSpan";
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.OnClear);
            // 
            // RecGridLineConfigureUC
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "RecGridLineConfigureUC";
            this.Load += new System.EventHandler(this.RecGridLineConfigureUC_Load);
            this.Resize += new System.EventHandler(this.RecGridLineConfigureUC_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RecGridLineConfigureUC_KeyDown);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.Label lbHorizonSpan;
        internal System.Windows.Forms.Label lbVerticalSpan;
        internal System.Windows.Forms.Button btnClear;
        internal System.Windows.Forms.SplitContainer splitContainer1;
        private NumberDistanceConfigureUC m_configuc;
    }


    partial class RecGridLineConfigureUC
    {

        private void LoadLocalizedStrings()
        {
            lbHorizonSpan.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOTAL_HORIZONTAL_SPAN");
            lbVerticalSpan.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOTAL_VERTICAL_SPAN");
            btnClear.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_RESET");
        }
    }
}
