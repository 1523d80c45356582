
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    partial class GridAdvancedSetting
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridAdvancedSetting));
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
            // GridAdvancedSetting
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
    }
}
