namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Aec.DatabaseServices;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;

    internal partial class MvBlockRefStyleSelectForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Button btnHelp;

        internal string SelectedStyleName { get; private set; }

        public MvBlockRefStyleSelectForm(string currentStyleName)
        {
            InitializeComponent();
            LoadLocalizedStrings();

            this.SelectedStyleName = currentStyleName;

            // Using Default ICON
            Icon icon = AecColumnGridExUtilities.LoadDefaultIcon();
            if (icon != null)
            {
                this.Icon = icon;
            }

            ColumnHeader styleNameColHeader = new ColumnHeader();
            styleNameColHeader.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_LABEL_STYLE_NAME");
            styleNameColHeader.Width = 200;
            listView1.Columns.Add(styleNameColHeader);

            ColumnHeader styleDescriptColHeader = new ColumnHeader();
            styleDescriptColHeader.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_LABEL_STYLE_DESCRIPT");
            styleDescriptColHeader.Width = 300;
            listView1.Columns.Add(styleDescriptColHeader);

            //从数据库中获取,添加Style,并且检测当前名称在用的样式是否存在.
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Autodesk.AutoCAD.DatabaseServices.TransactionManager transManager = db.TransactionManager;
            using Transaction trans = transManager.StartTransaction();
            int selectedIndex = -1;
            try
            {
                DictionaryMultiViewBlockDefinition blockDefinitions= new DictionaryMultiViewBlockDefinition(db);
                for (int i = 0; i < blockDefinitions.Records.Count; i++)
                {
                    ObjectId objId = blockDefinitions.Records[i];
                    DictionaryRecord record = trans.GetObject(objId, OpenMode.ForRead) as DictionaryRecord;
                    string styleName = record.Name;
                    string styleDescript = record.Description;
                    listView1.Items.Add(new ListViewItem(new string[] { styleName, styleDescript }));
                    if (styleName == currentStyleName)
                    {
                        selectedIndex = i;
                    }
                }
                trans.Commit();
            }
            catch (Exception ex)
            {
                doc.Editor.WriteMessage(ex.Message + "\n");
            }
            if (selectedIndex != -1)
            {
                listView1.Items[selectedIndex].Selected = true;
                listView1.Select();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count >= 1)
            {
                SelectedStyleName = listView1.SelectedItems[0].SubItems[0].Text;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.btnOK_Click(null, null);
        }

        private void MvBlockRefStyleSelectForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
                AecColumnGridExUtilities.ShowHelpFile(this, this.Name);
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            AecColumnGridExUtilities.ShowHelpFile(this, this.Name);
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MvBlockRefStyleSelectForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.btnHelp = new System.Windows.Forms.Button();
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
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // listView1
            // 
            this.listView1.FullRowSelect = true;
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDoubleClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // MvBlockRefStyleSelectForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MvBlockRefStyleSelectForm";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MvBlockRefStyleSelectForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private void LoadLocalizedStrings()
        {
            btnCancel.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CANCEL");
            btnOK.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_OK");
            btnHelp.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_HELP");
            this.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SELECT_LABEL_STYLE");
        }
        #endregion
    }
}
