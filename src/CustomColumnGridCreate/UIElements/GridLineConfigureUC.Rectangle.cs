/*
 * A WinForms panel configures a rectangular column grid with span labels, Set From and Clear
 * buttons, and an embedded NumberDistanceConfigureUC in distance mode that holds the actual
 * values. The constructor builds the layout, attaches the panel to its parent, links the given
 * GridConfigureInfoRectangle to the embedded editor and loads registry values. Registry load and
 * save, and UpdateFromConfigInfo, are all handed to the embedded editor. Mode enables or disables
 * the controls, and either Alt+E or the Clear button raises the base Clear event.
 */
using System;
using System.Windows.Forms;

using Autodesk.AutoCAD.Geometry;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    /// <summary>
    /// Configuration part for rectangle grid.
    /// </summary>
    internal class GridLineConfigureUCRectangle : GridLineConfigureUC, IWorkingModeSwitchable
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.Label lbHorizonSpan;
        internal System.Windows.Forms.Button btnClear;
        internal System.Windows.Forms.Label lbVerticalSpan;
        internal System.Windows.Forms.Button btnSetFrom;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Replaced in the constructor through the Configure setter.
        /// </summary>
        GridConfigureInfoRectangle m_configure = new GridConfigureInfoRectangle();

        public GridLineConfigureUCRectangle(Control parent, GridConfigureInfoRectangle configure, int index)
        {
            InitializeComponent();

            // The embedded editor must exist before Configure is set, because the setter writes to
            // it.
            NumberDistanceConfigUC = new NumberDistanceConfigureUC(index);
            this.Controls.Add(NumberDistanceConfigUC);
            this.Controls.SetChildIndex(NumberDistanceConfigUC, 0);

            // Parent is assigned after InitializeComponent, which therefore chose its scaling mode
            // from the Parent value as it stood before this line.
            this.Parent = parent;
            
            Configure = configure;

            LoadLocalizedStrings();

            // Switches the embedded editor to its distance-only configuration type.
            NumberDistanceConfigUC.ConfigureType = NumberDistanceConfigureUC.TypeOfConfigure.Distances;

            // Links the configuration's NumberDistances to the embedded editor's object before
            // registry values are loaded into it.
            Configure.NumberDistances = NumberDistanceConfigUC.Configure;
            InitializeValuesFromRegistry(false, index);
            AddToolTips();
        }

        public GridConfigureInfoRectangle Configure
        {
            get
            {
                return m_configure;
            }
            // Unlike the radial panel, every assignment reassigns and pushes NumberDistances to
            // the embedded editor, even for the same object; a null value fails when
            // NumberDistances is read.
            internal set
            {
                m_configure = value;
                m_configure.NumberDistances = value.NumberDistances;
                this.NumberDistanceConfigUC.Configure = value.NumberDistances;
            }
        }

        /// <summary>
        /// Add tooltips for controls in this user control
        /// </summary>
        private void AddToolTips()
        {
            AecUiToolTip toolTips = new AecUiToolTip();

            // Buttons
            toolTips.SetToolTip(this.btnClear, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_CLEAR"));
            toolTips.SetToolTip(this.btnSetFrom, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_SETFROM"));
        }

        /// <summary>
        /// Initialize all controls based on Registry setting
        /// </summary>
        internal void InitializeValuesFromRegistry(bool updateGridLineValues, int index)
        {
            // Rectangle grids persist nothing beyond the number/distance list, so loading is left
            // entirely to the embedded editor.
            NumberDistanceConfigUC.InitializeValuesFromRegistry(updateGridLineValues, index);

        }

        /// <summary>
        /// Update values to registry based on dialog status
        /// </summary>
        internal void UpdateValuesToRegistry()
        {
            NumberDistanceConfigUC.UpdateValuesToRegistry();
        }

        /// <summary>
        /// Click handler for btnClear that raises the base Clear event.
        /// </summary>
        private void OnClear(Object sender, EventArgs e)
        {
            OnClear();
        }

        /// <summary>
        /// KeyDown event, we need fast key for Clear
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RecGridLineConfigureUC_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+E acts as a click on Clear, but only while that button is enabled.
            if (e.Alt && e.KeyCode == Keys.E)
            {
                if (this.btnClear.Enabled)
                {
                    this.btnClear.PerformClick();
                }
            }
        }


        private void btnSetFrom_Click(object sender, EventArgs e)
        {
            OnSetFrom();
        }

        /// <summary>
        /// Update from column grid information
        /// </summary>
        /// <param name="config">column grid config information</param>
        internal override void UpdateFromConfigInfo(GridConfigureInfo config)
        {
            // Only rectangle configurations are applied, and only their number/distance list;
            // other types or null are ignored.
            GridConfigureInfoRectangle curConfigureRect = config as GridConfigureInfoRectangle;
            if (curConfigureRect != null)
            {
                NumberDistanceConfigUC.UpdateFromNumberDistanceList(config.NumberDistances);
            }
        }

        private WorkingMode m_mode;

        public WorkingMode Mode
        {
            set
            {
                // Assigning the current mode returns early.
                if (value == m_mode)
                    return;

                m_mode = value;
                NumberDistanceConfigUC.Mode = value;

                switch (m_mode)
                {
                    case WorkingMode.General:
                        foreach (Control child in this.Controls)
                        {
                            child.Enabled = true;
                        }
                        btnSetFrom.Enabled = true;
                        break;
                    case WorkingMode.Edit:
                        foreach (Control child in this.Controls)
                        {
                            child.Enabled = true;
                        }
                        btnSetFrom.Enabled = false;
                        break;
                    case WorkingMode.EditDisabled:
                        // btnClear sits in the table panel, which stays enabled for it.
                        foreach (Control child in this.Controls)
                        {
                            if (!child.Contains(btnClear))
                            {
                                child.Enabled = false;
                            }
                        }
                        // The table panel stays enabled for btnClear, so Set From, which sits in
                        // the same table, is disabled on its own.
                        btnSetFrom.Enabled = false;
                        break;
                    default:
                        // Unknown modes throw after m_mode and the embedded editor's mode have
                        // already changed.
                        throw new InvalidProgramException("Unexpected editing type.");

                }

            }
            get
            {
                return m_mode;
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Row 0 holds the vertical span label, Set From and Clear, and row 1 the
        /// horizontal span label. Under a ContainerControl parent the panel inherits its scaling;
        /// otherwise it scales by DPI from a 96 DPI design.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridLineConfigureUCRectangle));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lbHorizonSpan = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.lbVerticalSpan = new System.Windows.Forms.Label();
            this.btnSetFrom = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // tableLayoutPanel1
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lbHorizonSpan, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnClear, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lbVerticalSpan, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnSetFrom, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // lbHorizonSpan
            resources.ApplyResources(this.lbHorizonSpan, "lbHorizonSpan");
            this.lbHorizonSpan.Name = "lbHorizonSpan";
            // btnClear
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.OnClear);
            // lbVerticalSpan
            resources.ApplyResources(this.lbVerticalSpan, "lbVerticalSpan");
            this.lbVerticalSpan.Name = "lbVerticalSpan";
            // btnSetFrom
            resources.ApplyResources(this.btnSetFrom, "btnSetFrom");
            this.btnSetFrom.Name = "btnSetFrom";
            this.btnSetFrom.UseVisualStyleBackColor = true;
            this.btnSetFrom.Click += new System.EventHandler(this.btnSetFrom_Click);
            // GridLineConfigureUCRectangle
            this.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this, "$this");
            if (this.Parent is ContainerControl)
            {
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            }
            else
            {
                this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            }
            this.Name = "GridLineConfigureUCRectangle";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RecGridLineConfigureUC_KeyDown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Must run after InitializeComponent, which creates these controls.
        /// </summary>
        private void LoadLocalizedStrings()
        {
            this.lbHorizonSpan.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOTAL_HORIZONTAL_SPAN");
            lbVerticalSpan.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOTAL_VERTICAL_SPAN");
            btnClear.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_RESET");
            btnSetFrom.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SETFROM");
        }
    }
}
