using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    partial class GridConfigureForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridConfigureForm));
            this.gpCreateLabel = new System.Windows.Forms.GroupBox();
            this.lbIgnoreChars = new System.Windows.Forms.Label();
            this.gpSubGridSetting = new System.Windows.Forms.GroupBox();
            this.cbSubGridSplit = new System.Windows.Forms.ComboBox();
            this.cbSubGridPre = new System.Windows.Forms.ComboBox();
            this.lbSubGridLabelResult = new System.Windows.Forms.Label();
            this.lbSubGridLabelSample3 = new System.Windows.Forms.Label();
            this.lbSubGridLabelSample2 = new System.Windows.Forms.Label();
            this.lbSubGridLabelSample1 = new System.Windows.Forms.Label();
            this.lbSubGridLast = new System.Windows.Forms.Label();
            this.lbSubGridLabelFormat = new System.Windows.Forms.Label();
            this.btnAdvancedSetting = new System.Windows.Forms.Button();
            this.txIgnoreChars = new System.Windows.Forms.TextBox();
            this.chkShowLabels = new System.Windows.Forms.CheckBox();
            this.lbUpdownDir = new System.Windows.Forms.Label();
            this.lbLeftRightDir = new System.Windows.Forms.Label();
            this.picLabelSelectCheck = new System.Windows.Forms.PictureBox();
            this.cbYLabels = new System.Windows.Forms.ComboBox();
            this.cbXLabels = new System.Windows.Forms.ComboBox();
            this.chkLabelRight = new System.Windows.Forms.CheckBox();
            this.chkLabelLeft = new System.Windows.Forms.CheckBox();
            this.chkLabelDown = new System.Windows.Forms.CheckBox();
            this.chkLabelUp = new System.Windows.Forms.CheckBox();
            this.btnSelectLabelStyle = new System.Windows.Forms.Button();
            this.gpPreview = new System.Windows.Forms.GroupBox();
            this.pnPreview = new System.Windows.Forms.Panel();
            this.gpOverallConfig = new System.Windows.Forms.GroupBox();
            this.rbRadial = new System.Windows.Forms.RadioButton();
            this.rbLinear = new System.Windows.Forms.RadioButton();
            this.pnUCContainer = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gpLabelFormat = new System.Windows.Forms.GroupBox();
            this.gpGenerateBubbles = new System.Windows.Forms.GroupBox();
            this.chkCustomLabelDisplay = new System.Windows.Forms.CheckBox();
            this.chkCustomLabelNumbering = new System.Windows.Forms.CheckBox();
            this.gpCreateLabel.SuspendLayout();
            this.gpSubGridSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLabelSelectCheck)).BeginInit();
            this.gpPreview.SuspendLayout();
            this.gpOverallConfig.SuspendLayout();
            this.gpLabelFormat.SuspendLayout();
            this.gpGenerateBubbles.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpCreateLabel
            // 
            resources.ApplyResources(this.gpCreateLabel, "gpCreateLabel");
            this.gpCreateLabel.Controls.Add(this.gpGenerateBubbles);
            this.gpCreateLabel.Controls.Add(this.gpLabelFormat);
            this.gpCreateLabel.Controls.Add(this.gpSubGridSetting);
            this.gpCreateLabel.Name = "gpCreateLabel";
            this.gpCreateLabel.TabStop = false;
            // 
            // lbIgnoreChars
            // 
            resources.ApplyResources(this.lbIgnoreChars, "lbIgnoreChars");
            this.lbIgnoreChars.Name = "lbIgnoreChars";
            // 
            // gpSubGridSetting
            // 
            this.gpSubGridSetting.Controls.Add(this.cbSubGridSplit);
            this.gpSubGridSetting.Controls.Add(this.cbSubGridPre);
            this.gpSubGridSetting.Controls.Add(this.lbSubGridLabelResult);
            this.gpSubGridSetting.Controls.Add(this.lbSubGridLabelSample3);
            this.gpSubGridSetting.Controls.Add(this.lbSubGridLabelSample2);
            this.gpSubGridSetting.Controls.Add(this.lbSubGridLabelSample1);
            this.gpSubGridSetting.Controls.Add(this.lbSubGridLast);
            this.gpSubGridSetting.Controls.Add(this.lbSubGridLabelFormat);
            resources.ApplyResources(this.gpSubGridSetting, "gpSubGridSetting");
            this.gpSubGridSetting.Name = "gpSubGridSetting";
            this.gpSubGridSetting.TabStop = false;
            // 
            // cbSubGridSplit
            // 
            this.cbSubGridSplit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSubGridSplit.FormattingEnabled = true;
            resources.ApplyResources(this.cbSubGridSplit, "cbSubGridSplit");
            this.cbSubGridSplit.Name = "cbSubGridSplit";
            this.cbSubGridSplit.SelectedIndexChanged += new System.EventHandler(this.cbSubGridSplit_SelectedIndexChanged);
            // 
            // cbSubGridPre
            // 
            this.cbSubGridPre.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSubGridPre.FormattingEnabled = true;
            resources.ApplyResources(this.cbSubGridPre, "cbSubGridPre");
            this.cbSubGridPre.Name = "cbSubGridPre";
            this.cbSubGridPre.SelectedIndexChanged += new System.EventHandler(this.cbSubGridPre_SelectedIndexChanged);
            // 
            // lbSubGridLabelResult
            // 
            resources.ApplyResources(this.lbSubGridLabelResult, "lbSubGridLabelResult");
            this.lbSubGridLabelResult.Name = "lbSubGridLabelResult";
            // 
            // lbSubGridLabelSample3
            // 
            resources.ApplyResources(this.lbSubGridLabelSample3, "lbSubGridLabelSample3");
            this.lbSubGridLabelSample3.Name = "lbSubGridLabelSample3";
            // 
            // lbSubGridLabelSample2
            // 
            resources.ApplyResources(this.lbSubGridLabelSample2, "lbSubGridLabelSample2");
            this.lbSubGridLabelSample2.Name = "lbSubGridLabelSample2";
            // 
            // lbSubGridLabelSample1
            // 
            resources.ApplyResources(this.lbSubGridLabelSample1, "lbSubGridLabelSample1");
            this.lbSubGridLabelSample1.Name = "lbSubGridLabelSample1";
            // 
            // lbSubGridLast
            // 
            resources.ApplyResources(this.lbSubGridLast, "lbSubGridLast");
            this.lbSubGridLast.Name = "lbSubGridLast";
            // 
            // lbSubGridLabelFormat
            // 
            resources.ApplyResources(this.lbSubGridLabelFormat, "lbSubGridLabelFormat");
            this.lbSubGridLabelFormat.Name = "lbSubGridLabelFormat";
            // 
            // btnAdvancedSetting
            // 
            resources.ApplyResources(this.btnAdvancedSetting, "btnAdvancedSetting");
            this.btnAdvancedSetting.Name = "btnAdvancedSetting";
            this.btnAdvancedSetting.UseVisualStyleBackColor = true;
            this.btnAdvancedSetting.Click += new System.EventHandler(this.btnAdvancedSetting_Click);
            // 
            // txIgnoreChars
            // 
            resources.ApplyResources(this.txIgnoreChars, "txIgnoreChars");
            this.txIgnoreChars.Name = "txIgnoreChars";
            this.txIgnoreChars.TextChanged += new System.EventHandler(this.txIgnoreChars_TextChanged);
            // 
            // chkShowLabels
            // 
            resources.ApplyResources(this.chkShowLabels, "chkShowLabels");
            this.chkShowLabels.Checked = true;
            this.chkShowLabels.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowLabels.Name = "chkShowLabels";
            this.chkShowLabels.UseVisualStyleBackColor = true;
            this.chkShowLabels.CheckedChanged += new System.EventHandler(this.chkShowLabels_CheckedChanged);
            // 
            // lbUpdownDir
            // 
            resources.ApplyResources(this.lbUpdownDir, "lbUpdownDir");
            this.lbUpdownDir.Name = "lbUpdownDir";
            // 
            // lbLeftRightDir
            // 
            resources.ApplyResources(this.lbLeftRightDir, "lbLeftRightDir");
            this.lbLeftRightDir.Name = "lbLeftRightDir";
            // 
            // picLabelSelectCheck
            // 
            resources.ApplyResources(this.picLabelSelectCheck, "picLabelSelectCheck");
            this.picLabelSelectCheck.Name = "picLabelSelectCheck";
            this.picLabelSelectCheck.TabStop = false;
            // 
            // cbYLabels
            // 
            this.cbYLabels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbYLabels, "cbYLabels");
            this.cbYLabels.FormattingEnabled = true;
            this.cbYLabels.Items.AddRange(new object[] {
            resources.GetString("cbYLabels.Items"),
            resources.GetString("cbYLabels.Items1"),
            resources.GetString("cbYLabels.Items2"),
            resources.GetString("cbYLabels.Items3")});
            this.cbYLabels.Name = "cbYLabels";
            this.cbYLabels.SelectionChangeCommitted += new System.EventHandler(this.cbYLabels_SelectedIndexCommitted);
            // 
            // cbXLabels
            // 
            this.cbXLabels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbXLabels, "cbXLabels");
            this.cbXLabels.FormattingEnabled = true;
            this.cbXLabels.Items.AddRange(new object[] {
            resources.GetString("cbXLabels.Items"),
            resources.GetString("cbXLabels.Items1"),
            resources.GetString("cbXLabels.Items2"),
            resources.GetString("cbXLabels.Items3")});
            this.cbXLabels.Name = "cbXLabels";
            this.cbXLabels.SelectionChangeCommitted += new System.EventHandler(this.cbXLabels_SelectedIndexCommitted);
            // 
            // chkLabelRight
            // 
            resources.ApplyResources(this.chkLabelRight, "chkLabelRight");
            this.chkLabelRight.Name = "chkLabelRight";
            this.chkLabelRight.UseVisualStyleBackColor = true;
            this.chkLabelRight.CheckedChanged += new System.EventHandler(this.chkLabelRight_CheckedChanged);
            // 
            // chkLabelLeft
            // 
            resources.ApplyResources(this.chkLabelLeft, "chkLabelLeft");
            this.chkLabelLeft.Name = "chkLabelLeft";
            this.chkLabelLeft.UseVisualStyleBackColor = true;
            this.chkLabelLeft.CheckedChanged += new System.EventHandler(this.chkLabelLeft_CheckedChanged);
            // 
            // chkLabelDown
            // 
            resources.ApplyResources(this.chkLabelDown, "chkLabelDown");
            this.chkLabelDown.Name = "chkLabelDown";
            this.chkLabelDown.UseVisualStyleBackColor = true;
            this.chkLabelDown.CheckedChanged += new System.EventHandler(this.chkLabelDown_CheckedChanged);
            // 
            // chkLabelUp
            // 
            resources.ApplyResources(this.chkLabelUp, "chkLabelUp");
            this.chkLabelUp.Name = "chkLabelUp";
            this.chkLabelUp.UseVisualStyleBackColor = true;
            this.chkLabelUp.CheckedChanged += new System.EventHandler(this.chkLabelUp_CheckedChanged);
            // 
            // btnSelectLabelStyle
            // 
            resources.ApplyResources(this.btnSelectLabelStyle, "btnSelectLabelStyle");
            this.btnSelectLabelStyle.Name = "btnSelectLabelStyle";
            this.btnSelectLabelStyle.UseVisualStyleBackColor = true;
            this.btnSelectLabelStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSelectLabelStyle.Click += new System.EventHandler(this.btnSelectLabelStyle_Click);
            // 
            // gpPreview
            // 
            resources.ApplyResources(this.gpPreview, "gpPreview");
            this.gpPreview.Controls.Add(this.pnPreview);
            this.gpPreview.Name = "gpPreview";
            this.gpPreview.TabStop = false;
            // 
            // pnPreview
            // 
            this.pnPreview.BackColor = System.Drawing.Color.White;
            this.pnPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.pnPreview, "pnPreview");
            this.pnPreview.Name = "pnPreview";
            this.pnPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.pnPreview_Paint);
            this.pnPreview.Resize += new System.EventHandler(this.pnPreview_Resize);
            // 
            // gpOverallConfig
            // 
            resources.ApplyResources(this.gpOverallConfig, "gpOverallConfig");
            this.gpOverallConfig.Controls.Add(this.rbRadial);
            this.gpOverallConfig.Controls.Add(this.rbLinear);
            this.gpOverallConfig.Controls.Add(this.pnUCContainer);
            this.gpOverallConfig.Name = "gpOverallConfig";
            this.gpOverallConfig.TabStop = false;
            // 
            // rbRadial
            // 
            resources.ApplyResources(this.rbRadial, "rbRadial");
            this.rbRadial.Name = "rbRadial";
            this.rbRadial.TabStop = true;
            this.rbRadial.UseVisualStyleBackColor = true;
            this.rbRadial.Paint += new System.Windows.Forms.PaintEventHandler(this.rbRadius_Paint);
            this.rbRadial.Click += new System.EventHandler(this.rbRadius_Click);
            // 
            // rbLinear
            // 
            resources.ApplyResources(this.rbLinear, "rbLinear");
            this.rbLinear.Name = "rbLinear";
            this.rbLinear.TabStop = true;
            this.rbLinear.UseVisualStyleBackColor = true;
            this.rbLinear.Paint += new System.Windows.Forms.PaintEventHandler(this.rbLinear_Paint);
            this.rbLinear.Click += new System.EventHandler(this.rbLinear_Click);
            // 
            // pnUCContainer
            // 
            resources.ApplyResources(this.pnUCContainer, "pnUCContainer");
            this.pnUCContainer.Name = "pnUCContainer";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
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
            // gpLabelFormat
            // 
            this.gpLabelFormat.Controls.Add(this.chkCustomLabelNumbering);
            this.gpLabelFormat.Controls.Add(this.lbIgnoreChars);
            this.gpLabelFormat.Controls.Add(this.cbXLabels);
            this.gpLabelFormat.Controls.Add(this.cbYLabels);
            this.gpLabelFormat.Controls.Add(this.lbLeftRightDir);
            this.gpLabelFormat.Controls.Add(this.btnAdvancedSetting);
            this.gpLabelFormat.Controls.Add(this.lbUpdownDir);
            this.gpLabelFormat.Controls.Add(this.txIgnoreChars);
            resources.ApplyResources(this.gpLabelFormat, "gpLabelFormat");
            this.gpLabelFormat.Name = "gpLabelFormat";
            this.gpLabelFormat.TabStop = false;
            // 
            // gpGenerateBubbles
            // 
            this.gpGenerateBubbles.Controls.Add(this.chkCustomLabelDisplay);
            this.gpGenerateBubbles.Controls.Add(this.chkShowLabels);
            this.gpGenerateBubbles.Controls.Add(this.btnSelectLabelStyle);
            this.gpGenerateBubbles.Controls.Add(this.chkLabelUp);
            this.gpGenerateBubbles.Controls.Add(this.chkLabelDown);
            this.gpGenerateBubbles.Controls.Add(this.picLabelSelectCheck);
            this.gpGenerateBubbles.Controls.Add(this.chkLabelLeft);
            this.gpGenerateBubbles.Controls.Add(this.chkLabelRight);
            resources.ApplyResources(this.gpGenerateBubbles, "gpGenerateBubbles");
            this.gpGenerateBubbles.Name = "gpGenerateBubbles";
            this.gpGenerateBubbles.TabStop = false;
            // 
            // chkCustomLabelDisplay
            // 
            resources.ApplyResources(this.chkCustomLabelDisplay, "chkCustomLabelDisplay");
            this.chkCustomLabelDisplay.Name = "chkCustomLabelDisplay";
            this.chkCustomLabelDisplay.UseVisualStyleBackColor = true;
            this.chkCustomLabelDisplay.Click += new System.EventHandler(this.chkCustomLabelDisplay_Click);
            // 
            // chkCustomLabelNumbering
            // 
            resources.ApplyResources(this.chkCustomLabelNumbering, "chkCustomLabelNumbering");
            this.chkCustomLabelNumbering.Name = "chkCustomLabelNumbering";
            this.chkCustomLabelNumbering.UseVisualStyleBackColor = true;
            this.chkCustomLabelNumbering.Click += new System.EventHandler(this.chkCustomLabelNumbering_Click);
            // 
            // GridLineConfigureForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.gpCreateLabel);
            this.Controls.Add(this.gpPreview);
            this.Controls.Add(this.gpOverallConfig);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GridLineConfigureForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.GridLineConfigureForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GridLineConfigureForm_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridLineConfigureForm_KeyDown);
            this.gpCreateLabel.ResumeLayout(false);
            this.gpCreateLabel.PerformLayout();
            this.gpSubGridSetting.ResumeLayout(false);
            this.gpSubGridSetting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLabelSelectCheck)).EndInit();
            this.gpPreview.ResumeLayout(false);
            this.gpOverallConfig.ResumeLayout(false);
            this.gpOverallConfig.PerformLayout();
            this.gpLabelFormat.ResumeLayout(false);
            this.gpLabelFormat.PerformLayout();
            this.gpGenerateBubbles.ResumeLayout(false);
            this.gpGenerateBubbles.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        GroupBox gpCreateLabel;
        Label lbIgnoreChars;
        GroupBox gpSubGridSetting;
        ComboBox cbSubGridSplit;
        ComboBox cbSubGridPre;
        Label lbSubGridLabelResult;
        Label lbSubGridLabelSample3;
        Label lbSubGridLabelSample2;
        Label lbSubGridLabelSample1;
        Label lbSubGridLast;
        Label lbSubGridLabelFormat;
        Button btnAdvancedSetting;
        TextBox txIgnoreChars;
        CheckBox chkShowLabels;
        Label lbUpdownDir;
        Label lbLeftRightDir;
        PictureBox picLabelSelectCheck;
        ComboBox cbYLabels;
        ComboBox cbXLabels;
        CheckBox chkLabelRight;
        CheckBox chkLabelLeft;
        CheckBox chkLabelDown;
        CheckBox chkLabelUp;
        Button btnSelectLabelStyle;
        GroupBox gpPreview;
        Panel pnPreview;
        GroupBox gpOverallConfig;
        RadioButton rbRadial;
        RadioButton rbLinear;
        Panel pnUCContainer;
        Button btnHelp;
        Button btnCancel;
        Button btnOK;
        GroupBox gpLabelFormat;
        GroupBox gpGenerateBubbles;
        CheckBox chkCustomLabelDisplay;
        CheckBox chkCustomLabelNumbering;
    }
}
