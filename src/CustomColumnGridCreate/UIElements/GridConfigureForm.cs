/*
 * Runs a modal dialog that sets up a column grid, either for creating one (rectangular or radial)
 * or for editing an existing one, and draws a live preview of the result. Two tab user controls,
 * one per grid shape, share pnUCContainer. The CurrentConfigureType setter picks which tab is
 * visible, and CurrentConfig maps that type to one of four configuration objects. Label controls
 * write into CurrentConfig.CustomSetting through UpdateLabelConfigUIToData, and
 * UpdateLabelConfigDataToUI copies data back into the controls while m_uiChangeEventAvailable is
 * false, so the control events it raises write nothing back. Most changes end in Refresh, which
 * regenerates lines and labels and repaints pnPreview. In create modes, Load reads defaults from
 * the dialog registry and OK writes them back; closing the form stores its position and size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using AcEd = Autodesk.AutoCAD.EditorInput;
using AecDb = Autodesk.Aec.Structural.DatabaseServices;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    /// <summary>
    /// For UI functions
    /// </summary>
    public partial class GridConfigureForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Backing value for CurrentConfigureType. CurrentConfig maps only the four rectangular and
        /// radial create and edit values to a configuration and throws for any other value.
        /// </summary>
        private CreateType m_currentStatus;
        /// <summary>
        /// Added to pnUCContainer before the radial tab, so it is Controls[0]. The
        /// CurrentConfigureType setter shows and hides the tabs by those indexes.
        /// </summary>
        private GridTabRectangle m_rectangularGridTab;
        /// <summary>
        /// Added second, so it is pnUCContainer.Controls[1].
        /// </summary>
        private GridTabRadial m_radialGridTab;
        
        /// <summary>
        /// Create configurations for each shape. The tabs are built on the line info of whichever
        /// create or edit object these fields hold at construction. OnSetFrom and GetConfigFrom
        /// clear these objects and refill them rather than replacing them.
        /// </summary>
        GridConfigurationRectangleCreate m_rectConfigure = new GridConfigurationRectangleCreate();
        GridConfigurationRadialCreate m_arcConfigure = new GridConfigurationRadialCreate();

        /// <summary>
        /// Edit configurations, filled by GetConfigFrom when the form is used to edit an existing
        /// grid.
        /// </summary>
        GridConfigurationRectangleEdit m_rectEditConfigure = new GridConfigurationRectangleEdit();
        GridConfigurationRadialEdit m_arcEditConfigure = new GridConfigurationRadialEdit();

        /// <summary>
        /// While false, UpdateLabelConfigUIToData returns at once. This lets code set control
        /// values without each control event writing half-updated values back into the
        /// configuration.
        /// </summary>
        bool m_uiChangeEventAvailable = true;

        /// <summary>
        /// Snapshot of the label settings, copied on load and after a grid is picked. It is passed
        /// to CustomLabelSettingForm and supplies the text of the fourth entry in both label combo
        /// boxes.
        /// </summary>
        CustomConfigure m_customConfigure = new CustomConfigure();

        /// <summary>
        /// One tooltip helper shared by all controls. updateToolTip_displayString releases and
        /// re-adds combo box tips on it.
        /// </summary>
        AecUiToolTip m_tooltip = new AecUiToolTip();
        /// <summary>
        /// Running product of the factors passed to ScaleControl, starting at 1 by 1. It converts
        /// the stored dialog size and scales the icons drawn on the radio buttons.
        /// </summary>
        SizeF scale = new SizeF(1, 1);
        /// <summary>
        /// Last committed index of each label combo box. It is restored when the custom label
        /// dialog is cancelled.
        /// </summary>
        int m_currentComboboxIndexX;
        int m_currentComboboxIndexY;

        /// <summary>
        /// Constructor with paramter to indicate whether it's edit mode
        /// </summary>
        /// <param name="editMode">If the value is true, it will be edit mode.</param>
        public GridConfigureForm(bool editMode)
        {
            // Windows Form Designer support
            InitializeComponent();

            // Initialize aec component for internal use
            InitializeAecComponent();
            // Must follow InitializeComponent, because it adds the tabs to pnUCContainer.
            // LoadLocalizedStrings then replaces the combo items that the designer loaded from
            // resources.
            InitializeCustomUserControls(editMode);

            //Localize all UI elements of this form.
            LoadLocalizedStrings(); 
        }
        /// <summary>
        /// InitializeCustomUserControls
        /// </summary>
        /// <param name="editMode"></param>
        private void InitializeCustomUserControls(bool editMode)
        {
            // When no default icon is found, the icon from the form's resources stays in place.
            Icon icon = AecColumnGridExUtilities.LoadDefaultIcon();
            if(icon!=null)
                this.Icon = icon;
            // The tab is bound to the edit or the create line info once, and the binding holds for
            // the life of the form. That is why the constructor must know the mode.
            if (editMode)
                m_rectangularGridTab = new GridTabRectangle(GridEditConfigureRectangle.RetGridLineInfo);
            else
                m_rectangularGridTab = new GridTabRectangle(GridCreateConfigureRectangle.RetGridLineInfo);
            // Both tabs raise Clear and SetFrom back to this form, so clearing and picking a grid
            // work the same way for either shape.
            m_rectangularGridTab.Clear += new GridTab.OnClearHandle(OnClear);
            m_rectangularGridTab.SetFrom += new GridTab.OnSetFromHandle(OnSetFrom);
            if (editMode)
                m_radialGridTab = new GridTabRadial(GridEditConfigureRadial.ArcGridLineInfo);
            else
                m_radialGridTab = new GridTabRadial(GridCreateConfigureRadial.ArcGridLineInfo);
            m_radialGridTab.Clear += new GridTab.OnClearHandle(OnClear);
            m_radialGridTab.SetFrom += new GridTab.OnSetFromHandle(OnSetFrom);
            // The order of these two Add calls fixes the indexes 0 (rectangular) and 1 (radial)
            // used in CurrentConfigureType.
            pnUCContainer.Controls.Add(m_rectangularGridTab);
            pnUCContainer.Controls.Add(m_radialGridTab);
            // Both tabs fill the same area, so only their Visible flags decide which one is seen.
            m_rectangularGridTab.Dock = DockStyle.Fill;
            m_radialGridTab.Dock = DockStyle.Fill;

            // All four configurations report changes to Configure_Change. Refresh then works on
            // CurrentConfig, so a change in an inactive configuration also repaints the preview of
            // the active one.
            GridCreateConfigureRectangle.Change +=new GridConfiguration.ConfigureChangeHandle(Configure_Change);
            GridEditConfigureRectangle.Change += new GridConfiguration.ConfigureChangeHandle(Configure_Change);
            GridEditConfigureRadial.Change += new GridConfiguration.ConfigureChangeHandle(Configure_Change);
            GridCreateConfigureRadial.Change += new GridConfiguration.ConfigureChangeHandle(Configure_Change);

            // A preset change in either tab refreshes the preset distances in both tabs, which
            // keeps their preset lists in step.
            m_rectangularGridTab.PreSetValueChange += new NumberDistanceConfigureUC.PreSetDistancesChangeHandle(Tab_PreSetValueChange);
            m_radialGridTab.PreSetValueChange += new NumberDistanceConfigureUC.PreSetDistancesChangeHandle(Tab_PreSetValueChange);
        }
        /// <summary>
        /// OnSetFrom
        /// </summary>
        private void OnSetFrom()
        {
            // Hides the dialog so the user can pick a grid in the drawing. It is shown again after
            // the loop or in the catch block.
            this.Visible = false;
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
                return;
            Database db = doc.Database;
            AcEd.Editor ed = doc.Editor;

            using Transaction tr = doc.TransactionManager.StartTransaction();
            try
            {
                // The prompt accepts only column grid objects (the exact-match flag is set) and
                // does not allow an empty response.
                AcEd.PromptEntityOptions options = new AcEd.PromptEntityOptions("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ"));
                options.SetRejectMessage("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG") + "\n");
                options.AddAllowedClass(typeof(AecDb.ColumnGrid), true);
                options.AllowNone = false;
                // Repeats the prompt until a usable grid is picked or the user cancels. Any other
                // non-OK status asks again.
                while (true)
                {
                    AcEd.PromptEntityResult per = ed.GetEntity(options);
                    if (per.Status == AcEd.PromptStatus.OK)
                    {
                        // The object is read inside the transaction, which is committed or aborted
                        // below.
                        AecDb.ColumnGrid grid = tr.GetObject(per.ObjectId, OpenMode.ForWrite) as AecDb.ColumnGrid;
                        // Only custom-type grids go through the recognition and segment checks. A
                        // failure prints a message and restarts the prompt. Other grid types go
                        // straight to reading the configuration.
                        if (grid.GridType == Autodesk.Aec.DatabaseServices.GridType.Custom)
                        {
                            GridCustomColumnEx customGrid = GridCustomColumnEx.CreateFrom(grid);
                            if (!customGrid.IsRecognisedGrid)
                            {
                                ed.WriteMessage("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG2") + "\n");
                                continue;
                            }
                            if (!customGrid.ValidateSegmentEditable())
                            {
                                ed.WriteMessage("\n" + StringResource.GetString("AECID_STR_COLUMN_GRID_EX_CMD_SELECT_COLUMNGRID_OBJ_REJECT_MSG3") + "\n");
                                continue;
                            }
                        }
                        // Both create configurations are emptied first, so whichever does not
                        // match the grid holds no leftover lines.
                        GridCreateConfigureRectangle.Clear();
                        GridCreateConfigureRadial.Clear();

                        // The rectangular reader is tried first. On success, panel i of the tab is
                        // filled from line info i, the tab redraws, and the type switches to
                        // rectangular create, which shows that tab.
                        if( GridCreateConfigureRectangle.GetConfigurationFromGrid(grid))
                        {
                            for (int i = 0; i < m_rectangularGridTab.Configures.Count; i++ )
                            {
                                m_rectangularGridTab.Configures[i].UpdateFromConfigInfo(GridCreateConfigureRectangle.RetGridLineInfo[i]);
                            }
                            m_rectangularGridTab.updateUI();
                            CurrentConfigureType = CreateType.RectGridCreate;
                        }
                        else if( GridCreateConfigureRadial.GetConfigurationFromGrid(grid))
                        {
                            // Same pairing by index for the radial tab and ArcGridLineInfo. If
                            // neither reader accepts the grid, the type stays as it was and the
                            // labels below come from the current configuration.
                            for (int i = 0; i < m_radialGridTab.Configures.Count; i++)
                            {
                                m_radialGridTab.Configures[i].UpdateFromConfigInfo(GridCreateConfigureRadial.ArcGridLineInfo[i]);
                            }
                            m_radialGridTab.updateUI();
                            CurrentConfigureType = CreateType.RadialGridCreate;
                        }
                        // Refresh the snapshot so the custom label entry and dialog reflect the
                        // grid just read.
                        m_customConfigure.CopyFrom(CurrentConfig.CustomSetting);
                        UpdateLabelConfigDataToUI();
                        
                        break;
                    }
                    else
                    {
                        // Cancel ends the loop and leaves the configuration unchanged. Other
                        // statuses fall through and prompt again.
                        if (per.Status == AcEd.PromptStatus.Cancel)
                            break;
                    }
                }
                // The form is shown again before the commit. The graphics flush then queues a
                // redraw of the drawing after the commit.
                this.Visible = true;
                tr.Commit();
                doc.TransactionManager.QueueForGraphicsFlush();
            }
            catch (System.Exception ex)
            {
                // Errors are printed on the command line, the transaction is aborted, and the
                // dialog is shown again so the session continues.
                ed.WriteMessage(ex.Message + "\n");
                tr.Abort();
                this.Visible = true;
            }
        }
        void OnClear()
        {
            // Change messages are suspended on all four configurations and UI events are blocked.
            // This way clearing data and panels fires no Refresh or write-back partway through.
            suspendConfigureMessage();
            this.m_uiChangeEventAvailable = false;
            // Clears only the active configuration and its matching tab. The other shape keeps its
            // values.
            CurrentConfig.Clear();
            if (CurrentConfig is GridConfigurationRectangle)
            {
                m_rectangularGridTab.ClearPanels();
            }
            else if (CurrentConfig is GridConfigurationRadial)
            {
                m_radialGridTab.ClearPanels();
            }
            // Flag and messages are restored before the single Refresh and UI sync, so the preview
            // is rebuilt once from the cleared state.
            this.m_uiChangeEventAvailable = true;
            restoreConfigureMessage();

            Refresh();
            UpdateLabelConfigDataToUI();
        }
        /// <summary>
        /// Handle pre set value change. Need to change UI.
        /// </summary>
        private void Tab_PreSetValueChange()
        {
            // Both tabs are updated, not only the visible one, so switching shape later shows the
            // same preset list.
            m_rectangularGridTab.SetPreSetDistances();
            m_radialGridTab.SetPreSetDistances();
        }
        
        /// <summary>
        /// Call aec api to initialize values
        /// </summary>
        private void InitializeAecComponent()
        {
            //It's mandatory to initialize bubble style at the very first.
            AecColumnGridExUtilities.GetHardWireGridBubble(SystemDefaultGridLineSetting.LabelStyleName);
        }
        /// <summary>
        /// Called when the form closes. It stores the semicolon-separated geometry string built by
        /// getGeometryMainDialogInfo.
        /// </summary>
        void UpdateDlgGeoToRegistry()
        {
            SystemDefaultGridLineSetting.DialogRegistry.Write(SystemDefaultGridLineSetting.GeometryMainDialogInfoRegString,
                getGeometryMainDialogInfo());
        }

        /// <summary>
        /// Edit configurations (those implementing IGridEditable) keep OK enabled even with no
        /// lines. A create configuration with zero lines to generate disables OK. Example: a new
        /// rectangular grid with every line removed gives a count of 0, not editable, so OK is
        /// disabled.
        /// </summary>
        public override void Refresh()
        {
            IGridEditable editable = CurrentConfig as IGridEditable;
            //Disable the OK button when no member is in the lines collection.
            if (CurrentConfig.GetAllLinesToGenerate().Count == 0 && editable == null)
                btnOK.Enabled = false;
            else
                btnOK.Enabled = true;
            
            // Lines and labels are rebuilt before the preview is invalidated, so the Paint that
            // follows draws current data.
            CurrentConfig.RegenerateGridLinesAndLabels();

            // The preview sits inside a group box, which a form's Refresh does not reach on every
            // runtime.
            pnPreview.Invalidate();
            // base.Refresh is called after the preview has been invalidated.
            base.Refresh();
        }
        /// <summary>
        /// Create type changed, need to update UI
        /// </summary>
        public CreateType CurrentConfigureType
        {
            get
            {
                return m_currentStatus;
            }
            set
            {
                // The field is set first, because CurrentConfig (used at the end of this setter)
                // reads it.
                m_currentStatus = value;
                // Rectangular create shows the rectangular tab and checks the linear radio.
                // Setting Checked in code does not raise the radio's Click handler, so the type is
                // not set a second time.
                if (m_currentStatus == CreateType.RectGridCreate)
                {
                    pnUCContainer.Controls[0].Visible = true;
                    pnUCContainer.Controls[1].Visible = false;
                    rbLinear.Checked = true;
                }
                else if (value == CreateType.RadialGridCreate)
                {
                    pnUCContainer.Controls[0].Visible = false;
                    pnUCContainer.Controls[1].Visible = true;
                    rbRadial.Checked = true;
                }
                else if (value == CreateType.CommonEdit)
                {
                    pnUCContainer.Controls[0].Visible = true;
                    pnUCContainer.Controls[1].Visible = false;
                    pnUCContainer.Controls[0].Enabled = false;
                }
                else if (value == CreateType.RectGridEdit)
                {
                    pnUCContainer.Controls[0].Visible = true;
                    pnUCContainer.Controls[1].Visible = false;
                    rbLinear.Checked = true;
                    rbLinear.Enabled = false;
                    rbRadial.Enabled = false;
                    for(int i=0;i<m_rectangularGridTab.Configures.Count;i++)
                    {
                        m_rectangularGridTab.Configures[i].UpdateFromConfigInfo(m_rectangularGridTab.Configures[i].Configure);
                    }
                    m_rectangularGridTab.updateUI();
                    // Edit mode allows changes. EditDisabled is used when GridValidness reports
                    // the grid is not editable.
                    IWorkingModeSwitchable tab = m_rectangularGridTab as IWorkingModeSwitchable;
                    if (GridEditConfigureRectangle.GridValidness.IsEditable )
                    {
                        tab.Mode = WorkingMode.Edit;
                    }
                    else
                    {
                        tab.Mode = WorkingMode.EditDisabled;
                    }
                }
                else if (value == CreateType.RadialGridEdit)
                {
                    pnUCContainer.Controls[1].Visible = true;
                    pnUCContainer.Controls[0].Visible = false;
                    rbRadial.Checked = true;
                    rbLinear.Enabled = false;
                    rbRadial.Enabled = false;

                    
                    IWorkingModeSwitchable tab = m_radialGridTab as IWorkingModeSwitchable;
                    if (GridEditConfigureRadial.GridValidness.IsEditable)
                    {
                        tab.Mode = WorkingMode.Edit;
                    }
                    else
                    {
                        tab.Mode = WorkingMode.EditDisabled;
                    }
                    for (int i = 0; i < m_radialGridTab.Configures.Count; i++)
                    {
                        m_radialGridTab.Configures[i].UpdateFromConfigInfo(m_radialGridTab.Configures[i].Configure);
                    }
                    m_radialGridTab.updateUI();
                    
                }
                // Only edit configurations expose per-label status, so the two custom checkboxes
                // are shown only for them.
                IGridEditable editable = CurrentConfig as IGridEditable;
                if (editable != null)
                {
                    chkCustomLabelDisplay.Visible = true;
                    chkCustomLabelNumbering.Visible = true;
                    // The generate-label controls stay enabled when no direction has Partial
                    // status on either node side. If any of the four statuses is Partial, the
                    // group is locked and the custom display box is checked. Example: the X
                    // direction has labels on some P nodes only, so the status is Partial, the
                    // group is disabled, and the box is checked.
                    if ((editable.ArbitraryLabelsOfXDirection.HasLabelOnNNodes != LabelStatus.Partial)
                        && (editable.ArbitraryLabelsOfXDirection.HasLabelOnPNodes != LabelStatus.Partial)    
                        && (editable.ArbitraryLabelsOfYDirection.HasLabelOnNNodes != LabelStatus.Partial)    
                        && (editable.ArbitraryLabelsOfYDirection.HasLabelOnPNodes != LabelStatus.Partial))
                    {
                        setGenerateLabelGroupEnabled(false);
                    }
                    else
                    {
                        setGenerateLabelGroupEnabled(true);
                    }
                    // The numbering rules stay usable only when every label in both directions is
                    // standard. Otherwise the custom numbering state is shown.
                    if (editable.ArbitraryLabelsOfXDirection.IsAllLabelsStandard && 
                        editable.ArbitraryLabelsOfYDirection.IsAllLabelsStandard)
                        setLabelRuleGroupEnabled(false);
                    else
                    {
                        setLabelRuleGroupEnabled(true);
                    }
                    
                }
                else
                {
                    chkCustomLabelDisplay.Visible = false;
                    chkCustomLabelNumbering.Visible = false;
                }
                // Pushes the chosen configuration's label settings into the controls after the
                // type change.
                UpdateLabelConfigDataToUI();
            }
        }

        /// <summary>
        /// Accessor for the radial create configuration. The radial tab and the Change subscription
        /// were taken from the object held at construction.
        /// </summary>
        GridConfigurationRadialCreate GridCreateConfigureRadial
        {
            get
            {
                return m_arcConfigure;
            }
            set
            {
                m_arcConfigure = value;
            }
        }

        GridConfigurationRectangleCreate GridCreateConfigureRectangle
        {
            get
            {
                return m_rectConfigure;
            }
            set
            {
                m_rectConfigure = value;
            }
        }

        GridConfigurationRectangleEdit GridEditConfigureRectangle
        {
            get
            {
                return m_rectEditConfigure;
            }
            set
            {
                m_rectEditConfigure = value;
            }
        }

        GridConfigurationRadialEdit GridEditConfigureRadial
        {
            get
            {
                return m_arcEditConfigure;
            }
            set
            {
                m_arcEditConfigure = value;
            }
        }

        /// <summary>
        /// Maps the current type to its configuration object. Callers across the form depend on
        /// this, so the type must be one of these four before any of them runs.
        /// </summary>
        public GridConfiguration CurrentConfig
        {
            get
            {
                if (CurrentConfigureType == CreateType.RectGridCreate )
                    return GridCreateConfigureRectangle;
                if (CurrentConfigureType == CreateType.RectGridEdit)
                    return GridEditConfigureRectangle;
                if (CurrentConfigureType == CreateType.RadialGridCreate)
                    return GridCreateConfigureRadial;
                if (CurrentConfigureType == CreateType.RadialGridEdit)
                    return GridEditConfigureRadial;
                // Reached for CommonEdit or any other value, which have no configuration of their
                // own.
                throw new System.InvalidProgramException("Invalid config type.");
            }
        }
        /// <summary>
        /// Show Dialog
        /// </summary>
        /// <returns></returns>
        public DialogResult ShowDialogAcad()
        {
            // Plain modal display. The result comes from the OK or Cancel handlers, which also
            // carry matching DialogResult values from the designer.
            return  ShowDialog();
        }
        /// <summary>
        /// Get Configuration from a grid
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        public GridConfiguration GetConfigFrom(AecDb.ColumnGrid grid, bool edit)
        {
            // Edit path: tries the rectangular edit reader, then the radial one, and returns the
            // first that accepts the grid. It returns null when neither does.
            if (edit)
            {
                if (GridEditConfigureRectangle.GetConfigurationFromGrid(grid))
                {
                    return GridEditConfigureRectangle;
                }
                else if (GridEditConfigureRadial.GetConfigurationFromGrid(grid))
                {
                    return GridEditConfigureRadial;
                }
                else
                    return null;
            }
            else
            {
                // Create path: both create configurations are cleared before reading, so the one
                // returned holds only this grid's data and the other is empty.
                GridCreateConfigureRectangle.Clear();
                GridCreateConfigureRadial.Clear();

                if (GridCreateConfigureRectangle.GetConfigurationFromGrid(grid))
                {
                    return GridCreateConfigureRectangle;
                }
                else if (GridCreateConfigureRadial.GetConfigurationFromGrid(grid))
                {
                    return GridCreateConfigureRadial;
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Show Edit
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        public DialogResult ShowEdit(GridConfiguration config)
        {
            // Any other configuration type leaves the current type and visible tab unchanged.
            if (config is GridConfigurationRectangleEdit)
            {
                CurrentConfigureType = CreateType.RectGridEdit;
            }
            else if (config is GridConfigurationRadialEdit )
            {
                CurrentConfigureType = CreateType.RadialGridEdit;
            }
            // The label controls are synced again before the dialog opens.
            UpdateLabelConfigDataToUI();
            return ShowDialogAcad();
        }
        /// <summary>
        /// Get global values from registry
        /// </summary>
        /// <param name="updateGridLineValues"></param> When it's true, initial values 
        /// for distances and designations must also be get when global settings exist.
        internal void InitializeValuesFromRegistry(bool updateGridLineValues)
        {
            #region common config data

            // Only create modes read registry defaults. Edit modes keep the values that came from
            // the grid.
            if ((CurrentConfigureType == CreateType.RectGridCreate) || (CurrentConfigureType == CreateType.RadialGridCreate))
            {
                AecColumnGridExRegistry dialogReg = SystemDefaultGridLineSetting.DialogRegistry;
                // Unit factor used to convert registry lengths to drawing units.
                double factor = AecColumnGridExUtilities.GetCurrentFactor();
                // A missing key defaults to true, which selects rectangular. The type is set
                // before anything else so the calls below target the right configuration and tab.
                if (dialogReg.GetBool(SystemDefaultGridLineSetting.GridLineCreatModeRegString, true))
                {
                    CurrentConfigureType = CreateType.RectGridCreate;
                }
                else
                    CurrentConfigureType = CreateType.RadialGridCreate;
                // Both create configurations receive the same label settings whatever the mode, so
                // switching between linear and radial keeps them.
                List<GridConfiguration> configures = new List<GridConfiguration>();
                configures.Add(m_arcConfigure);
                configures.Add(m_rectConfigure);

                foreach (GridConfiguration configure in configures)
                {
                    // Each assignment below would raise a change message. Suspending until
                    // RestoreMessage avoids a refresh per property.
                    configure.CustomSetting.SuspendMessage();
                    //Overall setting
                    if (dialogReg.IsImperial)
                    {
                        // The default is divided by the factor and the result multiplied by it, so
                        // a missing key yields the system default exactly. Example: factor 10 and
                        // default 50 give 5 read, times 10 = 50.
                        configure.CustomSetting.LabelExtension =
                            dialogReg.GetUnitDependentDouble(SystemDefaultGridLineSetting.LabelExtensionIRegString, SystemDefaultGridLineSetting.BubbleExtention / factor, false) * factor;
                        configure.CustomSetting.GridLineExtension =
                            dialogReg.GetUnitDependentDouble(SystemDefaultGridLineSetting.GridLineExtensionIRegString, SystemDefaultGridLineSetting.GridLineExtend / factor, false) * factor;
                        configure.CustomSetting.GridEndExtension =
                            dialogReg.GetUnitDependentDouble(SystemDefaultGridLineSetting.GridEndExtensionIRegString, SystemDefaultGridLineSetting.GridEndExtension / factor, false) * factor;
                    }
                    else
                    {
                        configure.CustomSetting.LabelExtension =
                            dialogReg.GetUnitDependentDouble(SystemDefaultGridLineSetting.LabelExtensionMRegString, SystemDefaultGridLineSetting.BubbleExtention / factor, false) * factor;
                        configure.CustomSetting.GridLineExtension =
                            dialogReg.GetUnitDependentDouble(SystemDefaultGridLineSetting.GridLineExtensionMRegString, SystemDefaultGridLineSetting.GridLineExtend / factor, false) * factor;
                        configure.CustomSetting.GridEndExtension =
                            dialogReg.GetUnitDependentDouble(SystemDefaultGridLineSetting.GridEndExtensionMRegString, SystemDefaultGridLineSetting.GridEndExtension / factor, false) * factor;
                    }
                    // A missing sort kind reads as 0 cast to SortStyle. A missing sort style falls
                    // back to the system default.
                    configure.CustomSetting.XLabelSortKind = (SortStyle)dialogReg.GetInt(SystemDefaultGridLineSetting.XLabelSortKindRegString, 0);
                    configure.CustomSetting.YLabelSortKind = (SortStyle)dialogReg.GetInt(SystemDefaultGridLineSetting.YLabelSortKindRegString, 0);
                    configure.CustomSetting.XLabelSortStyle = (Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle)dialogReg.GetInt(SystemDefaultGridLineSetting.XLabelSortStyleRegString, (int)SystemDefaultGridLineSetting.XLabelSortStyle);
                    configure.CustomSetting.YLabelSortStyle = (Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle)dialogReg.GetInt(SystemDefaultGridLineSetting.YLabelSortStyleRegString, (int)SystemDefaultGridLineSetting.YLabelSortStyle);
                    configure.CustomSetting.LabelStyleName = dialogReg.GetString(SystemDefaultGridLineSetting.LabelStyleNameRegString, SystemDefaultGridLineSetting.LabelStyleName);
                    configure.CustomSetting.ShowLabels = dialogReg.GetBool(SystemDefaultGridLineSetting.ShowLabelsRegString, true);
                    configure.CustomSetting.ShowLabelOnTop = dialogReg.GetBool(SystemDefaultGridLineSetting.ShowLabelOnTopRegString, true);
                    configure.CustomSetting.ShowLabelOnLeft = dialogReg.GetBool(SystemDefaultGridLineSetting.ShowLabelOnLeftRegString, true);
                    configure.CustomSetting.ShowLabelOnRight = dialogReg.GetBool(SystemDefaultGridLineSetting.ShowLabelOnRightRegString, true);
                    configure.CustomSetting.ShowLabelOnBottom = dialogReg.GetBool(SystemDefaultGridLineSetting.ShowLabelOnBottomRegString, true);

                    // A missing skip list defaults to the characters I, O and Z.
                    configure.CustomSetting.SkipCharacters = dialogReg.GetString(SystemDefaultGridLineSetting.SkipCharactersRegString, "I,O,Z");
                    configure.CustomSetting.IsMainBeforeSub = dialogReg.GetBool(SystemDefaultGridLineSetting.IsMainBeforeSubRegString, SystemDefaultGridLineSetting.IsMainBeforeSub);

                    // The value is stored as display text. getSplitCharFrom maps the localized
                    // space and none words back to ' ' and '\0'.
                    string splitCharString = dialogReg.GetString(SystemDefaultGridLineSetting.SplitCharRegString, SystemDefaultGridLineSetting.SplitChar.ToString());
                    configure.CustomSetting.SplitChar = getSplitCharFrom(splitCharString);


                    // Prefixes default to empty, the X start to "1" and the Y start to "A".
                    string xPrefix = dialogReg.GetString(SystemDefaultGridLineSetting.XLabelPrefixRegString, "");
                    string yPrefix = dialogReg.GetString(SystemDefaultGridLineSetting.YLabelPrefixRegString, "");
                    string xStartLabel = dialogReg.GetString(SystemDefaultGridLineSetting.XLabelStartStringRegString, "1");
                    string yStartLabel = dialogReg.GetString(SystemDefaultGridLineSetting.YLabelStartStringRegString, "A");

                    // Built from the skip characters, split char, main-before-sub flag and sort
                    // style just read. Those assignments must come before this point. The prefix
                    // and start text are joined into a label object.
                    StandardLabelInfoCollection xLabels = new StandardLabelInfoCollection(configure.CustomSetting.IsMainBeforeSub,
                        StandardLabelInfoCollection.ToCharArray(configure.CustomSetting.SkipCharacters),
                        configure.CustomSetting.SplitChar, configure.CustomSetting.XLabelSortStyle);
                    configure.CustomSetting.StartLabelX = xLabels.CreateLabel(xPrefix, xStartLabel);
                    StandardLabelInfoCollection yLabels = new StandardLabelInfoCollection(configure.CustomSetting.IsMainBeforeSub,
                        StandardLabelInfoCollection.ToCharArray(configure.CustomSetting.SkipCharacters),
                        configure.CustomSetting.SplitChar, configure.CustomSetting.YLabelSortStyle);
                    configure.CustomSetting.StartLabelY = yLabels.CreateLabel(yPrefix, yStartLabel);

                    // Pairs with the SuspendMessage above for this configuration.
                    configure.CustomSetting.RestoreMessage();
                }
                // The visible tab then loads its own distances. updateGridLineValues decides
                // whether line values also come from the registry.
                if (CurrentConfigureType == CreateType.RectGridCreate)
                {
                    m_rectangularGridTab.InitializeValuesFromRegistry(updateGridLineValues);
                }
                else if (CurrentConfigureType == CreateType.RadialGridCreate)
                {
                    m_radialGridTab.InitializeValuesFromRegistry(updateGridLineValues);
                }
                // The label controls are synced with the values just read.
                UpdateLabelConfigDataToUI();
            }
            #endregion
        }
        /// <summary>
        /// write changed global setting values to registry
        /// </summary>
        internal void UpdateValuesToRegistry()
        {
            // Only create modes persist defaults. The values come from the active configuration
            // alone.
            if (CurrentConfigureType == CreateType.RadialGridCreate || CurrentConfigureType == CreateType.RectGridCreate)
            {
                CustomConfigure customConfig = this.CurrentConfig.CustomSetting;
                AecColumnGridExRegistry dialogReg = SystemDefaultGridLineSetting.DialogRegistry;
                double factor = AecColumnGridExUtilities.GetCurrentFactor();
                // true means rectangular, matching the read at load, where a missing key also
                // means rectangular.
                dialogReg.Write(SystemDefaultGridLineSetting.GridLineCreatModeRegString, rbLinear.Checked);
                // Extension lengths go to imperial or metric keys depending on the registry's unit
                // system, the same choice made when reading.
                if (dialogReg.IsImperial)
                {
                    dialogReg.WriteUnitDependentDouble(SystemDefaultGridLineSetting.LabelExtensionIRegString, customConfig.LabelExtension, true);
                    dialogReg.WriteUnitDependentDouble(SystemDefaultGridLineSetting.GridLineExtensionIRegString, customConfig.GridLineExtension, true);
                    dialogReg.WriteUnitDependentDouble(SystemDefaultGridLineSetting.GridEndExtensionIRegString, customConfig.GridEndExtension, true);
                }
                else
                {
                    dialogReg.WriteUnitDependentDouble(SystemDefaultGridLineSetting.LabelExtensionMRegString, customConfig.LabelExtension, true);
                    dialogReg.WriteUnitDependentDouble(SystemDefaultGridLineSetting.GridLineExtensionMRegString, customConfig.GridLineExtension, true);
                    dialogReg.WriteUnitDependentDouble(SystemDefaultGridLineSetting.GridEndExtensionMRegString, customConfig.GridEndExtension, true);
                }
                dialogReg.Write(SystemDefaultGridLineSetting.LabelStyleNameRegString, customConfig.LabelStyleName);
                dialogReg.Write(SystemDefaultGridLineSetting.ShowLabelsRegString, customConfig.ShowLabels);
                dialogReg.Write(SystemDefaultGridLineSetting.ShowLabelOnTopRegString, customConfig.ShowLabelOnTop);
                dialogReg.Write(SystemDefaultGridLineSetting.ShowLabelOnLeftRegString, customConfig.ShowLabelOnLeft);
                dialogReg.Write(SystemDefaultGridLineSetting.ShowLabelOnRightRegString, customConfig.ShowLabelOnRight);
                dialogReg.Write(SystemDefaultGridLineSetting.ShowLabelOnBottomRegString, customConfig.ShowLabelOnBottom);
                dialogReg.Write(SystemDefaultGridLineSetting.SkipCharactersRegString, customConfig.SkipCharacters);
                dialogReg.Write(SystemDefaultGridLineSetting.IsMainBeforeSubRegString, customConfig.IsMainBeforeSub);
                
                // Stored as display text: space and none become their localized words, and any
                // other char is written as itself. Example: '-' is written as "-" and read back as
                // '-'.
                dialogReg.Write(SystemDefaultGridLineSetting.SplitCharRegString, getSplitStringFrom(customConfig.SplitChar));
                dialogReg.Write(SystemDefaultGridLineSetting.XLabelSortStyleRegString, (int)customConfig.XLabelSortStyle);
                dialogReg.Write(SystemDefaultGridLineSetting.YLabelSortStyleRegString, (int)customConfig.YLabelSortStyle);
                dialogReg.Write(SystemDefaultGridLineSetting.XLabelSortKindRegString, (int)customConfig.XLabelSortKind);
                dialogReg.Write(SystemDefaultGridLineSetting.YLabelSortKindRegString, (int)customConfig.YLabelSortKind);
                // The start labels are stored as a prefix plus sort string.
                // InitializeValuesFromRegistry joins them again with CreateLabel.
                dialogReg.Write(SystemDefaultGridLineSetting.XLabelPrefixRegString,
                    customConfig.StartLabelX.PrefixString);
                dialogReg.Write(SystemDefaultGridLineSetting.YLabelPrefixRegString,
                    customConfig.StartLabelY.PrefixString);
                dialogReg.Write(SystemDefaultGridLineSetting.XLabelStartStringRegString,
                    customConfig.StartLabelX.LabelStringForSorting);
                dialogReg.Write(SystemDefaultGridLineSetting.YLabelStartStringRegString,
                    customConfig.StartLabelY.LabelStringForSorting);

                // Distances and designations are written by the tab of the active shape.
                if (CurrentConfig is GridConfigurationRectangle)
                {
                    m_rectangularGridTab.UpdateValuesToRegistry();
                }
                else
                {
                    m_radialGridTab.UpdateValuesToRegistry();
                }
            }
        }

        /// <summary>
        /// Builds "left;top;width;height;type". Sizes are divided by the accumulated scale, so at
        /// scale 1.5 a width of 900 is stored as 600.
        /// </summary>
        string getGeometryMainDialogInfo()
        {
            //left, top, width, height, gridType
            string str = this.Location.X.ToString() + ";" +
                this.Location.Y.ToString() + ";" +
                ((int)((double)this.Width / scale.Width)).ToString() + ";" +
                ((int)((double)this.Height / scale.Width)).ToString() + ";";
            // Type is 0 for rectangular and 1 for radial. Any other configuration leaves the fifth
            // field empty, and setFromGeometryMainDialogInfo rejects that string because the empty
            // field is not an integer.
            if (CurrentConfig is GridConfigurationRectangle)
                str += "0";
            else if (CurrentConfig is GridConfigurationRadial)
                str += "1";

            return str;
        }

        void setFromGeometryMainDialogInfo(string geoMainDialogInfo)
        {
            // The string must have exactly five fields, each an integer. Otherwise the method
            // returns and the form keeps its current bounds. An empty registry value also fails
            // this check.
            string[] values = geoMainDialogInfo.Split(new char[] { ';' }); 
            if (values.Length != 5)
                return;
            int ret = 0;
            foreach (string item in values)
            {
                if (!Int32.TryParse(item, out ret))
                    return;
            }
            // The current bounds are the start values, so only parsed fields change them.
            int left = this.Location.X;
            int top = this.Location.Y;
            int width = Width;
            int height = Height;
            // Fields are already known to parse here. The fifth (type) is read but no case uses
            // it.
            for (int i = 0; i < values.Length; i++)
            {
                string value = values[i];
                int ret2;
                if (Int32.TryParse(value, out ret2))
                {
                    switch (i)
                    {
                        case 0: left = ret2; break;
                        case 1: top = ret2; break;
                        // Stored sizes are multiplied back by the scale. Example:
                        // "100;50;600;400;0" at scale 1.5 sets width 900 and height 600, then
                        // moves the form to (100, 50).
                        case 2: Width = (int)(ret2 * scale.Width); break;
                        case 3: Height = (int)(ret2 * scale.Width); break;
                        default: break;
                    }
                }
            }
            // Location is applied once, after the sizes.
            Location = new System.Drawing.Point(left, top);
            return;
        }

        /// <summary>
        /// Update label UI configure data to core data
        /// </summary>
        void UpdateLabelConfigUIToData()
        {
            //This is for avoid unnecessary update here as follows.
            if (!m_uiChangeEventAvailable)
                return;
            // This handler runs for every label control event. Errors go to the command line, and
            // the finally block still refreshes the preview.
            CustomConfigure customConfig = CurrentConfig.CustomSetting;
            try
            {
                #region standardname
                
                // Checkbox and text values are copied as they stand. Disabled direction checkboxes
                // still pass their checked state.
                customConfig.ShowLabels = this.chkShowLabels.Checked;
                customConfig.ShowLabelOnTop = this.chkLabelUp.Checked;
                customConfig.ShowLabelOnBottom = this.chkLabelDown.Checked;
                customConfig.ShowLabelOnLeft = this.chkLabelLeft.Checked;
                customConfig.ShowLabelOnRight = this.chkLabelRight.Checked;
                customConfig.SkipCharacters = this.txIgnoreChars.Text;
                
                // One collection with the Std style builds the start labels for both axes. The
                // chosen sort style is assigned separately below.
                StandardLabelInfoCollection label = new StandardLabelInfoCollection(customConfig.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(customConfig.SkipCharacters), customConfig.SplitChar,
                    Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.Std);
                // Index 0 means start "1" Std, index 1 means "A" Std, and index 2 means "A"
                // NoNumAtStart. Index 3 (custom) leaves the X settings as the custom label dialog
                // set them.
                m_currentComboboxIndexX = this.cbXLabels.SelectedIndex;
                if (this.cbXLabels.SelectedIndex == 0)
                {
                    customConfig.XLabelSortKind = SortStyle.Positive;
                    customConfig.StartLabelX = label.CreateLabel("", "1","");
                    customConfig.XLabelSortStyle = Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.Std;
                }
                else if (this.cbXLabels.SelectedIndex == 1)
                {
                    customConfig.XLabelSortKind = SortStyle.Positive;
                    customConfig.StartLabelX = label.CreateLabel("", "A","");
                    customConfig.XLabelSortStyle = Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.Std;
                }
                else if (this.cbXLabels.SelectedIndex == 2)
                {
                    customConfig.XLabelSortKind = SortStyle.Positive;
                    customConfig.StartLabelX = label.CreateLabel("", "A","");
                    customConfig.XLabelSortStyle = Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.NoNumAtStart;
                }

                // Same mapping for the Y axis.
                this.m_currentComboboxIndexY = this.cbYLabels.SelectedIndex;
                if (this.cbYLabels.SelectedIndex == 0)
                {
                    customConfig.YLabelSortKind = SortStyle.Positive;
                    customConfig.StartLabelY = label.CreateLabel("", "1","");
                    customConfig.YLabelSortStyle = Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.Std;
                }
                else if (this.cbYLabels.SelectedIndex == 1)
                {
                    customConfig.YLabelSortKind = SortStyle.Positive;
                    customConfig.StartLabelY = label.CreateLabel("", "A", "");
                    customConfig.YLabelSortStyle = Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.Std;
                }
                else if (this.cbYLabels.SelectedIndex == 2)
                {
                    customConfig.YLabelSortKind = SortStyle.Positive;
                    customConfig.StartLabelY = label.CreateLabel("", "A", "");
                    customConfig.YLabelSortStyle = Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.NoNumAtStart;
                }
                #endregion


                // Index 0 means the main label comes first, so the trailing caption names the sub
                // part. Index 1 reverses the order.
                if (cbSubGridPre.SelectedIndex == 0)
                {
                    customConfig.IsMainBeforeSub = true;
                    lbSubGridLast.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SUB");
                }
                else
                {
                    customConfig.IsMainBeforeSub = false;
                    lbSubGridLast.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_MAIN");
                }
                // Split char from the combo text. '\0' means no delimiter and gives an empty
                // separator in the sample.
                customConfig.SplitChar = getSplitCharFrom(this.cbSubGridSplit.Text);
                string splitText;
                if (customConfig.SplitChar == '\0')
                    splitText = "";
                else
                    splitText = customConfig.SplitChar.ToString();
                // Sample labels, for example with '-': main first gives "2-1, 2-2, " and sub first
                // gives "1-2, 2-2, ". With no delimiter the first becomes "21, 22, ".
                if (customConfig.IsMainBeforeSub)
                {
                    this.lbSubGridLabelSample2.Text = "2" + splitText + "1, 2" + splitText + "2, ";
                }
                else
                {
                    this.lbSubGridLabelSample2.Text = "1" + splitText + "2, 2" + splitText + "2, ";
                }
                // The sample labels are laid end to end, because the width of sample 2 changes
                // with its text.
                lbSubGridLabelSample2.Location = new System.Drawing.Point(lbSubGridLabelSample1.Location.X + lbSubGridLabelSample1.Width, lbSubGridLabelSample1.Location.Y);
                lbSubGridLabelSample3.Location = new System.Drawing.Point(lbSubGridLabelSample2.Location.X + lbSubGridLabelSample2.Width, lbSubGridLabelSample2.Location.Y);

                // Radial grids also push tab-level label data. The arc direction is then copied
                // from the first arc line, so ArcGridLineInfo needs at least one entry.
                if (CurrentConfig is GridConfigurationRadial)
                {
                    m_radialGridTab.UpdateLabelConfigUIToData();
                    GridConfigurationRadial customConfigRadial = CurrentConfig as GridConfigurationRadial;
                    customConfigRadial.CustomSetting.IsClockWiseArc = customConfigRadial.ArcGridLineInfo[0].ClockWise;
                }
            }
            catch (System.Exception ex)
            {
                // Errors go to the active document's editor.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(ex.Message + "\n");
            }
            finally
            {
                Refresh();
            }
        }
        /// <summary>
        /// Get split char from control
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        static char getSplitCharFrom(string text)
        {
            // The localized space and none words map to ' ' and '\0'. Other text uses its first
            // character, and empty text falls back to the system default. Example: "_" gives '_'.
            if(text == StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_DELIMITER_SPCE") )
                return ' ';
            else if(text == StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_DELIMITER_NONE"))
                return '\0';
            else if (text.Length >= 1)
                return text[0];
            else
                return SystemDefaultGridLineSetting.SplitChar;
        }
        /// <summary>
        /// get control text from split char
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        static string getSplitStringFrom(char c)
        {
            // Inverse of getSplitCharFrom. The returned text matches an item that
            // LoadLocalizedStrings puts in the split combo.
            if (c== ' ')
                return StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_DELIMITER_SPCE");
            if (c == '\0')
            {
                return StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_DELIMITER_NONE");
            }
            else return c.ToString();
        }
        /// <summary>
        /// Update label UI configure data to UI controls
        /// </summary>
        void UpdateLabelConfigDataToUI()
        {
            
            // Suspending the configuration's messages and clearing the flag means none of the
            // control assignments below writes back or refreshes until the finally block.
            CustomConfigure customConfig = this.CurrentConfig.CustomSetting;
            try
            {
                customConfig.SuspendMessage();
                m_uiChangeEventAvailable = false;
                // Radios follow the shape of the current type, for both create and edit.
                if (CurrentConfigureType == CreateType.RectGridCreate || CurrentConfigureType == CreateType.RectGridEdit)
                {
                    rbLinear.Checked = true;
                }
                else if (CurrentConfigureType == CreateType.RadialGridCreate || CurrentConfigureType == CreateType.RadialGridEdit)
                {
                    rbRadial.Checked = true;
                }
                this.chkShowLabels.Checked = customConfig.ShowLabels;
                // Direction checkboxes are enabled only when labels are shown and the show-labels
                // box itself is enabled. setGenerateLabelGroupEnabled can disable that box.
                bool enable = customConfig.ShowLabels && this.chkShowLabels.Enabled;
                this.chkLabelUp.Enabled = enable;
                this.chkLabelDown.Enabled = enable;
                this.chkLabelLeft.Enabled = enable;
                this.chkLabelRight.Enabled = enable;
                this.chkLabelUp.Checked = customConfig.ShowLabelOnTop;
                this.chkLabelDown.Checked = customConfig.ShowLabelOnBottom;
                this.chkLabelLeft.Checked = customConfig.ShowLabelOnLeft;
                this.chkLabelRight.Checked = customConfig.ShowLabelOnRight;
                this.txIgnoreChars.Text = customConfig.SkipCharacters;

                #region standardname
                // Reverse of the mapping in UpdateLabelConfigUIToData. A start of "1" with
                // positive order picks 0 whatever the style. "A" with Std picks 1 and "A" with
                // NoNumAtStart picks 2. Anything else, for example a start of "B", picks 3 and
                // gets a tooltip with its generated sequence.
                if (customConfig.StartLabelX.LabelString == "1" && customConfig.XLabelSortKind  == SortStyle.Positive)
                {
                    this.cbXLabels.SelectedIndex = 0;
                }
                else if (customConfig.StartLabelX.LabelString == "A" && customConfig.XLabelSortKind  == SortStyle.Positive
                    && customConfig.XLabelSortStyle == Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.Std)
                {
                    this.cbXLabels.SelectedIndex = 1;
                }
                else if (customConfig.StartLabelX.LabelString == "A" && customConfig.XLabelSortKind  == SortStyle.Positive
                    && customConfig.XLabelSortStyle == Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.NoNumAtStart)
                {
                    this.cbXLabels.SelectedIndex = 2;
                }
                else 
                {
                    this.cbXLabels.SelectedIndex = 3;
                    updateToolTip_displayString(cbXLabels, GetCustomLabelSettingString(customConfig, true,true));
                }

                if (customConfig.StartLabelY.LabelString == "1" && customConfig.YLabelSortKind  == SortStyle.Positive)
                {
                    this.cbYLabels.SelectedIndex = 0;
                }
                else if (customConfig.StartLabelY.LabelString == "A" && customConfig.YLabelSortKind  == SortStyle.Positive
                    && customConfig.YLabelSortStyle == Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.Std)
                {
                    this.cbYLabels.SelectedIndex = 1;
                }
                else if (customConfig.StartLabelY.LabelString == "A" && customConfig.YLabelSortKind  == SortStyle.Positive
                    && customConfig.YLabelSortStyle == Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.NoNumAtStart)
                {
                    this.cbYLabels.SelectedIndex = 2;
                }
                else
                {
                    this.cbYLabels.SelectedIndex = 3;
                    updateToolTip_displayString(cbYLabels, GetCustomLabelSettingString(customConfig, false, true));
                }

                // Shows which part comes first and sets the trailing caption to the other part.
                if (customConfig.IsMainBeforeSub)
                {
                    this.cbSubGridPre.SelectedIndex = 0;
                    lbSubGridLast.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SUB");
                }
                else
                {
                    this.cbSubGridPre.SelectedIndex = 1;
                    lbSubGridLast.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_MAIN");
                }
                // Shows the entry whose text matches the stored split char.
                this.cbSubGridSplit.Text = getSplitStringFrom(customConfig.SplitChar);
                // Records the indexes just shown, so a cancelled custom dialog can return to them.
                this.m_currentComboboxIndexX = this.cbXLabels.SelectedIndex;
                this.m_currentComboboxIndexY = this.cbYLabels.SelectedIndex;

                string splitText;
                if (customConfig.SplitChar == '\0')
                    splitText = "";
                else
                    splitText = customConfig.SplitChar.ToString();
                if (customConfig.IsMainBeforeSub)
                {
                    this.lbSubGridLabelSample2.Text = "2" + splitText + "1, 2" + splitText + "2, ";
                }
                else
                {
                    this.lbSubGridLabelSample2.Text = "1" + splitText + "2, 2" + splitText + "2, ";
                }
                lbSubGridLabelSample2.Location = new System.Drawing.Point(lbSubGridLabelSample1.Location.X + lbSubGridLabelSample1.Width, lbSubGridLabelSample1.Location.Y);
                lbSubGridLabelSample3.Location = new System.Drawing.Point(lbSubGridLabelSample2.Location.X + lbSubGridLabelSample2.Width, lbSubGridLabelSample2.Location.Y);

                // Runs after the branches above, so the fourth entry shows the text built from the
                // m_customConfigure snapshot.
                cbXLabels.Items[3] = GetDisplayString(cbXLabels, GetCustomLabelSettingString(m_customConfigure, true,true));
                cbYLabels.Items[3] = GetDisplayString(cbYLabels, GetCustomLabelSettingString(m_customConfigure, false,true));
                #endregion
            }
            catch (System.Exception ex)
            {
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(ex.Message + "\n");
            }
            finally
            {
                // Flag and messages are restored even after an error, so later user edits are
                // applied.
                m_uiChangeEventAvailable = true;
                customConfig.RestoreMessage();
            }
            // Refresh runs after the restore so the preview reflects the synced settings.
            Refresh();
        }
        /// <summary>
        /// Configure changed event handler, update UI
        /// </summary>
        void Configure_Change(bool updateObject)
        {
            // The flag is not used. Any configuration change just refreshes the form and preview.
            Refresh();
        }

        void Configure_Change()
        {
            this.Configure_Change(false);
        }
        /// <summary>
        /// to get full labels string from custom label setting data.
        /// </summary>
        /// <param name="config"></param>
        /// <param name="isLabelSettingX"></param>
        /// <param name="isCustom"></param>
        /// <returns></returns>
        string GetCustomLabelSettingString(CustomConfigure config, bool isLabelSettingX, bool isCustom)
        {

            // Picks the X or Y sort kind, start label and sorting style.
            LabelInfo startLabel;
            SortStyle sortKind;
            Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle sortingStyle;
            if (isLabelSettingX)
            {
                sortKind = config.XLabelSortKind;
                startLabel = config.StartLabelX;
                sortingStyle = config.XLabelSortStyle;
            }
            else
            {
                sortKind = config.YLabelSortKind;
                startLabel = config.StartLabelY;
                sortingStyle = config.YLabelSortStyle;
            }
            string text_values = "";
            string text4custom = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CUSTOM_LABEL") + "  ";
            // The three preset combinations return the same text as the first three combo items,
            // prefixed by the custom caption when isCustom is set. Example: "A", positive, Std
            // with isCustom gives the caption plus "A,B,C...A1,B1,C1".
            if (startLabel.LabelString == "1" && sortKind == SortStyle.Positive)
            {
                text_values = "1,2,3... ";
                if (isCustom)
                    text_values = text4custom + text_values;
                return text_values;
            }
            else if (startLabel.LabelString == "A" && sortKind == SortStyle.Positive
                && sortingStyle == Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.Std)
            {
                text_values = "A,B,C...A1,B1,C1";
                if (isCustom)
                    text_values = text4custom + text_values;
                return text_values;
            }
            else if (startLabel.LabelString == "A" && sortKind == SortStyle.Positive
                && sortingStyle == Autodesk.Aec.Structural.DatabaseServices.LabelSortingStyle.NoNumAtStart)
            {
                text_values = "A,B,C...AA,AB,AC";
                if (isCustom)
                    text_values = text4custom + text_values;
                return text_values;
            }

            // Any other combination is rendered by generating labels with the configuration's
            // rules, starting from the start label.
            StandardLabelInfoCollection label = new StandardLabelInfoCollection(config.IsMainBeforeSub, StandardLabelInfoCollection.ToCharArray(config.SkipCharacters), config.SplitChar, sortingStyle);
            label.SetInitialLabel(startLabel);

            bool isPositive = sortKind == SortStyle.Positive;

            // Two appends after the initial label give three labels, at indexes 0 to 2.
            label.Append(true);
            label.Append(true);

            // Positive order lists L0,L1,L2 followed by "...". Any other order lists "..."
            // followed by L2,L1,L0.
            if (isPositive)
            {
                text_values += label[0].LabelString;
                text_values += ",";
                text_values += label[1].LabelString;
                text_values += ",";
                text_values += label[2].LabelString;
                text_values += "...";
            }
            else
            {
                text_values += "...";
                text_values += label[2].LabelString;
                text_values += ",";
                text_values += label[1].LabelString;
                text_values += ",";
                text_values += label[0].LabelString;
            }
            // This generated text carries the custom caption whatever isCustom says.
            return text4custom+text_values;

        }

        /// <summary>
        /// A new painter is created for each paint and draws the active configuration's lines as
        /// regenerated by the last Refresh.
        /// </summary>
        private void pnPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.PreViewClasses.PreViewPainter painter =
            new Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.PreViewClasses.PreViewPainter(g, CurrentConfig);
            painter.Draw();
        }

        /// <summary>
        /// Forces an immediate repaint of the preview panel.
        /// </summary>
        private void OnPreviewResize(object sender, System.EventArgs e)
        {
            pnPreview.Refresh();
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Defaults are written from the configuration first. Label controls are then applied
            // to the data and refreshed once more before the form closes.
            UpdateValuesToRegistry();
            UpdateLabelConfigUIToData();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closes without touching the registry or configuration. The configuration keeps any
            // edits already applied through change events.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // The help topic is chosen by the form's Name.
            AecColumnGridExUtilities.ShowHelpFile(this, this.Name);
        }

        private void GridLineConfigureForm_Load(object sender, System.EventArgs e)
        {
            // Tooltips are added here because they refer to controls and localized text that are
            // ready only after construction.
            AddToolTips();
            if (CurrentConfigureType == CreateType.RectGridCreate || CurrentConfigureType == CreateType.RectGridEdit)
            {
                rbLinear.Checked = true;
            }
            else if (CurrentConfigureType == CreateType.RadialGridCreate || CurrentConfigureType == CreateType.RadialGridEdit)
            {
                rbRadial.Checked = true;
            }
            // The form's minimum size lets the preview shrink until its width is 0.618 of its
            // height. Example: a 500 by 400 preview gives offset 500 - 247 = 253 off the current
            // width. The height margin comes from the radial tab.
            int minHeightOffset = m_radialGridTab.GetMinHeightOffset();
            int minWidthOffset = pnPreview.Width - (int)(pnPreview.Height * 0.618); //0.618:the golden ratio
            MinimumSize = new System.Drawing.Size(this.Width - minWidthOffset, this.Height - minHeightOffset);
            // Restores the saved position and size. An empty or malformed value leaves the
            // designer bounds.
            string geoMainDialogInfo = SystemDefaultGridLineSetting.DialogRegistry.GetString(SystemDefaultGridLineSetting.GeometryMainDialogInfoRegString, "");
            setFromGeometryMainDialogInfo(geoMainDialogInfo);
            // Create modes load registry defaults and regenerate once with messages suspended.
            // Edit modes keep the data read from the grid.
            if (CurrentConfigureType == CreateType.RectGridCreate || CurrentConfigureType == CreateType.RadialGridCreate)
            {
                //  if it's in edit mode, don't suspend messge.
                suspendConfigureMessage();
                InitializeValuesFromRegistry(true);
                this.CurrentConfig.RegenerateGridLinesAndLabels();
                restoreConfigureMessage();
            }
            // Snapshot for the custom label entry and dialog, taken after the defaults are loaded.
            m_customConfigure.CopyFrom(CurrentConfig.CustomSetting);
            UpdateLabelConfigDataToUI();
            Refresh();
        }

        /// <summary>
        /// Each direction checkbox just re-applies all label controls to the data and refreshes.
        /// </summary>
        private void chkLabelLeft_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        // for chkLabelRight.CheckedChanged 
        private void chkLabelRight_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        // for chkLabelUp.CheckedChanged 
        private void chkLabelUp_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        // for chkLabelDown.CheckedChanged 
        private void chkLabelDown_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        // for cbXLabels.SelectionChangeCommitted 
        private void cbXLabels_SelectedIndexCommitted(object sender, System.EventArgs e)
        {
            // The fourth entry opens the custom label dialog only while the configuration's
            // messages are active. OK keeps the new index, and Cancel returns the combo to the
            // last committed index.
            if (this.cbXLabels.SelectedIndex == 3)
            {
                if (CurrentConfig.CustomSetting.IsMessageActive)
                {
                    using CustomLabelSettingForm dlg = new CustomLabelSettingForm(true, this.CurrentConfig.CustomSetting, m_customConfigure);
                    DialogResult result = dlg.ShowDialog();
                    if (DialogResult.OK == result)
                    {
                        m_currentComboboxIndexX = this.cbXLabels.SelectedIndex;
                    }
                    else
                    {
                        this.cbXLabels.SelectedIndex = m_currentComboboxIndexX;
                    }
                }
            }
            else
            {
                m_currentComboboxIndexX = this.cbXLabels.SelectedIndex;
            }
            // The data is updated from the controls, and the combo text or tooltip is rebuilt.
            // Index 3 marks the text as custom.
            UpdateLabelConfigUIToData();
            updateToolTip_displayString(cbXLabels, GetCustomLabelSettingString(this.CurrentConfig.CustomSetting, true,this.cbXLabels.SelectedIndex==3));
            this.Refresh();

        }

        // for cbYLabels.SelectionChangeCommitted 
        private void cbYLabels_SelectedIndexCommitted(object sender, System.EventArgs e)
        {
            // Same flow as the X combo, using the Y settings and the Y saved index.
            if (this.cbYLabels.SelectedIndex == 3)
            {
                if (CurrentConfig.CustomSetting.IsMessageActive)
                {
                    using CustomLabelSettingForm dlg = new CustomLabelSettingForm(false, CurrentConfig.CustomSetting, m_customConfigure);
                    DialogResult result = dlg.ShowDialog();
                    if (DialogResult.OK == result)
                    {
                        m_currentComboboxIndexY = this.cbYLabels.SelectedIndex;
                    }
                    else
                    {
                        this.cbYLabels.SelectedIndex = m_currentComboboxIndexY;
                    }
                }
            }
            else
            {
                m_currentComboboxIndexY = this.cbYLabels.SelectedIndex;
            }
            UpdateLabelConfigUIToData();
            updateToolTip_displayString(cbYLabels,GetCustomLabelSettingString(this.CurrentConfig.CustomSetting,false,this.cbYLabels.SelectedIndex==3));

            this.Refresh();
        }
        /// <summary>
        /// to determine whether to add a tooltip to the combobox, if the lables are shown out of bounds.
        /// </summary>
        /// <param name="cbLabels"></param>
        /// <param name="originalString"></param>
        void updateToolTip_displayString(ComboBox cbLabels, string originalString)
        {
            using Graphics g = cbLabels.CreateGraphics();
            // The text is compared with the combo width minus a scrollbar width. A tip is added
            // only when the text does not fit. The old tip is released first in both cases, so
            // tips never pile up.
            if (UIUtilities.MeasureDisplayStringWidth(g, originalString, cbLabels.Font).Width <=
                cbLabels.Width - SystemInformation.VerticalScrollBarWidth)
            {
                m_tooltip.ReleaseToolTip(cbLabels);
            }
            else
            {
                m_tooltip.ReleaseToolTip(cbLabels);
                m_tooltip.SetToolTip(cbLabels, originalString);
            }
            // The selected item's text is replaced by the fitted text, so SelectedIndex must be
            // valid here.
            cbLabels.Items[cbLabels.SelectedIndex] = GetDisplayString(cbLabels, originalString);
        }
        /// <summary>
        /// to get display string which is shown in the combobox.
        /// </summary>
        /// <param name="cbLabels"></param>
        /// <param name="originalString"></param>
        /// <returns></returns>
        static string GetDisplayString(ComboBox cbLabels, string originalString)
        {
            using Graphics g = cbLabels.CreateGraphics();
            // Text that fits within the combo width less a scrollbar width is returned unchanged.
            Size displayStringSize = UIUtilities.MeasureDisplayStringWidth(g, originalString, cbLabels.Font);
            if (displayStringSize.Width <= cbLabels.Width - SystemInformation.VerticalScrollBarWidth)
            {
                return originalString;
            }
            else
            {
                string displayString = "";
                // Grows the prefix one char at a time. Each step measures the prefix with trailing
                // dots trimmed, plus the next char, plus "...". The first char that would overflow
                // ends the loop and returns the prefix with "..." added.
                for (int i = 0; i < originalString.Length; i++)
                {
                    char c = originalString[i];
                    SizeF sizeF = UIUtilities.MeasureDisplayStringWidth(g, displayString.TrimEnd('.') + c + "...", cbLabels.Font);
                    if (sizeF.Width + SystemInformation.VerticalScrollBarWidth > cbLabels.Width)
                    {
                        return displayString + "...";
                    }
                    displayString += c;
                }
                // Reached only when every char fitted in the loop. The full text then comes back
                // without an ellipsis.
                return displayString;
            }
        }
        // for btnSelectLabelStyle.Click 
        private void btnSelectLabelStyle_Click(object sender, System.EventArgs e)
        {
            using MvBlockRefStyleSelectForm dlg = new MvBlockRefStyleSelectForm(this.CurrentConfig.CustomSetting.LabelStyleName);
            // Only OK changes the bubble style name. Cancel leaves it unchanged.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                CurrentConfig.CustomSetting.LabelStyleName = dlg.SelectedStyleName;
            }
        }

        private void GridLineConfigureForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees keys before its controls. Enter and Escape click
            // OK or Cancel only when that button is enabled.
            if (e.KeyCode == Keys.Enter)
            {
                if (this.btnOK.Enabled)
                    this.btnOK.PerformClick();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                if (this.btnCancel.Enabled)
                    this.btnCancel.PerformClick();
            }
            else if (e.Alt && e.KeyCode == Keys.N)
            {
                // Alt+N and Alt+R only check the radio. The type switch in rbLinear_Click and
                // rbRadius_Click runs on Click.
                if (!this.rbLinear.Checked)
                    this.rbLinear.Checked = true;
            }
            else if (e.Alt && e.KeyCode == Keys.R)
            {
                if (!this.rbRadial.Checked)
                    this.rbRadial.Checked = true;
            }
            else if (e.KeyCode == Keys.F1)
            {
                // F1 opens the same help topic as the Help button.
                AecColumnGridExUtilities.ShowHelpFile(this, this.Name);
            }
        }

        private void chkShowLabels_CheckedChanged(object sender, System.EventArgs e)
        {
            //to determine if the label selection groups are usable.
            bool enable = this.chkShowLabels.Checked && this.chkShowLabels.Enabled;
            // Direction checkboxes follow both the show-labels state and that box's own enabled
            // state, the same rule used in UpdateLabelConfigDataToUI.
            this.chkLabelUp.Enabled = enable;
            this.chkLabelLeft.Enabled = enable;
            this.chkLabelRight.Enabled = enable;
            this.chkLabelDown.Enabled = enable;
            UpdateLabelConfigUIToData();
        }

        private void chkIgnoreChars_CheckedChanged(object sender, System.EventArgs e)
        {
            // Re-applies all label controls to the data.
            UpdateLabelConfigUIToData();
        }

        private void rbLinear_Click(object sender, System.EventArgs e)
        {
            // The radios are disabled in the edit modes, so a click always means a switch to a
            // create type.
            CurrentConfigureType = CreateType.RectGridCreate;
        }

        private void rbRadius_Click(object sender, System.EventArgs e)
        {
            CurrentConfigureType = CreateType.RadialGridCreate;
        }
        /// <summary>
        /// Click event handler for AdvancedSetting Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdvancedSetting_Click(object sender, System.EventArgs e)
        {
            // Create configurations are always editable. Edit configurations take their editable
            // state from GridValidness.
            CustomConfigure customConfig = CurrentConfig.CustomSetting;
            bool editable = true;
            IGridEditable editableGrid = CurrentConfig as IGridEditable;
            if (editableGrid != null)
                editable = CurrentConfig.GridValidness.IsEditable;
            using GridAdvancedSetting advancedSetting = new GridAdvancedSetting(editable);
            GridAdvancedSetting.EditingData data = new GridAdvancedSetting.EditingData();
            // The three extension lengths are copied in, and copied back only on OK. The preview
            // is refreshed either way.
            data.m_bubbleExtension = customConfig.LabelExtension;
            data.m_gridExtension = customConfig.GridLineExtension;
            data.m_gridEndExtension = customConfig.GridEndExtension;
            advancedSetting.Data = data;
            if (advancedSetting.ShowDialog() == DialogResult.OK)
            {
                customConfig.GridLineExtension = advancedSetting.Data.m_gridExtension;
                customConfig.LabelExtension = advancedSetting.Data.m_bubbleExtension;
                customConfig.GridEndExtension = advancedSetting.Data.m_gridEndExtension;
            }
            Refresh();
        }

        private void cbSubGridPre_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-applies the main or sub order and redraws the sample labels.
            UpdateLabelConfigUIToData();
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // Factors accumulate across calls. Example: 1.25 then 1.2 gives a scale of 1.5.
            scale = new SizeF(scale.Width * factor.Width, scale.Height * factor.Height);
            base.ScaleControl(factor, specified);
        }

        private void rbLinear_Paint(object sender, PaintEventArgs e)
        {
            Icon icon = StringResource.GetIcon("column_gridex_linear_grid_draw");
            // The icon is drawn 16 scaled pixels from the left of the clip rectangle and centred
            // vertically, over a filled background. Example: clip height 30, icon 16, scale 1
            // gives offY 7.
            int offY = (int)(e.ClipRectangle.Height - (icon.Height * scale.Height)) / 2;
            Rectangle rc = new Rectangle(e.ClipRectangle.X + (int)(scale.Width * 16), e.ClipRectangle.Y + offY, (int)(icon.Width * scale.Width), (int)(icon.Height * scale.Height));
            e.Graphics.FillRectangle(SystemBrushes.Control, rc);
            e.Graphics.DrawIcon(icon, rc);
        }

        private void rbRadius_Paint(object sender, PaintEventArgs e)
        {
            Icon icon = StringResource.GetIcon("column_gridex_radial_grid_draw");
            // Same placement as the linear radio, with the radial icon.
            int offY = (int)(e.ClipRectangle.Height - (icon.Height * scale.Height)) / 2;
            Rectangle rc = new Rectangle(e.ClipRectangle.X + (int)(scale.Width * 16), e.ClipRectangle.Y + offY, (int)(icon.Width * scale.Width), (int)(icon.Height * scale.Height));
            e.Graphics.FillRectangle(SystemBrushes.Control, rc);
            e.Graphics.DrawIcon(icon, rc);
        }

        private void cbSubGridSplit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The warning appears only for a user change to no delimiter. While the flag is false,
            // during code updates, it is skipped.
            UpdateLabelConfigUIToData();
            if (CurrentConfig.CustomSetting.SplitChar == '\0' && m_uiChangeEventAvailable)
            {
                AecColumnGridExUtilities.ShowWarningDialogForNoneDelimiter();
            }
        }

        private void txIgnoreChars_TextChanged(object sender, EventArgs e)
        {
            UpdateLabelConfigUIToData();
        }

        private void GridLineConfigureForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Geometry is saved on every close, whether through OK, Cancel or the window frame.
            UpdateDlgGeoToRegistry();
        }
        private void pnPreview_Resize(object sender, EventArgs e)
        {
            // A resize runs a full Refresh, so lines and labels are regenerated for the new panel
            // size before repainting.
            Refresh();
        }

        private void chkCustomLabelNumbering_Click(object sender, EventArgs e)
        {
            // Click runs after the box toggles. The box is enabled only while numbering is custom,
            // so the only user action is unchecking, and a checked box means nothing to do.
            if (chkCustomLabelNumbering.Checked)
                return;
            Autodesk.Windows.TaskDialog td = Autodesk.Windows.TaskDialog.CreateFromFile(
                new System.Uri("/AecUiWindows;component/TaskDialogs.xaml", System.UriKind.RelativeOrAbsolute),
                "AecsStructure.EnhancedCustomColumnGrid.DiscardCustomLabelNumbers");

            // Yes re-enables the numbering rules, resets the custom numbering and refreshes. Any
            // other answer re-checks the box.
            Autodesk.Windows.TaskDialogResult dlgRet = (Autodesk.Windows.TaskDialogResult)td.Show(this);
            if (dlgRet == Autodesk.Windows.TaskDialogResult.Yes)
            {
                IGridEditable editableGrid = CurrentConfig as IGridEditable;
                if( editableGrid != null)
                {
                    setLabelRuleGroupEnabled(false);
                    editableGrid.CustomizeLabelSettings();
                    Refresh();
                }
            }
            else
                chkCustomLabelNumbering.Checked = true;
        }

        private void chkCustomLabelDisplay_Click(object sender, EventArgs e)
        {
            // Same confirm-and-reset flow for custom label display. Yes re-enables the
            // generate-label group before resetting.
            if (chkCustomLabelDisplay.Checked)
                return;
            Autodesk.Windows.TaskDialog td = Autodesk.Windows.TaskDialog.CreateFromFile(
                new System.Uri("/AecUiWindows;component/TaskDialogs.xaml", System.UriKind.RelativeOrAbsolute),
                "AecsStructure.EnhancedCustomColumnGrid.DiscardCustomLabelDisplay");

            Autodesk.Windows.TaskDialogResult dlgRet = (Autodesk.Windows.TaskDialogResult)td.Show(this);
            if (dlgRet == Autodesk.Windows.TaskDialogResult.Yes)
            {
                IGridEditable editableGrid = CurrentConfig as IGridEditable;
                if (editableGrid != null)
                {
                    setGenerateLabelGroupEnabled(false);
                    editableGrid.CustomizeLabelDisplay();
                    Refresh();
                }
            }
            else
                chkCustomLabelDisplay.Checked = true;
        }

        /// <summary>
        /// All four configurations are suspended, not only the active one. Each call must be paired
        /// with restoreConfigureMessage.
        /// </summary>
        void suspendConfigureMessage()
        {
            GridCreateConfigureRectangle.SuspendMessage();
            GridEditConfigureRectangle.SuspendMessage();
            GridEditConfigureRadial.SuspendMessage();
            GridCreateConfigureRadial.SuspendMessage();
        }

        /// <summary>
        /// Restores every configuration suspended by suspendConfigureMessage.
        /// </summary>
        void restoreConfigureMessage()
        {
            GridCreateConfigureRectangle.RestoreMessage();
            GridEditConfigureRectangle.RestoreMessage();
            GridEditConfigureRadial.RestoreMessage();
            GridCreateConfigureRadial.RestoreMessage();
        }

        void setLabelRuleGroupEnabled(bool custom)
        {
            // custom true disables every control in the secondary label format group.
            foreach (Control ctrl in gpSubGridSetting.Controls)
            {
                ctrl.Enabled = !custom;
            }

            // The Advanced Settings button stays as it is. The numbering checkbox sits in this
            // group, so the loop sets it too before the lines below override it.
            foreach (Control ctrl in gpLabelFormat.Controls)
            {
                if (ctrl != btnAdvancedSetting)
                {
                    ctrl.Enabled = !custom;
                }
            }
            // The box is checked and enabled only while numbering is custom. Unchecking it then
            // disables it.
            this.chkCustomLabelNumbering.Checked = custom;
            this.chkCustomLabelNumbering.Enabled = custom;
        }

        void setGenerateLabelGroupEnabled(bool custom)
        {
            // custom true disables the bubble group except the style button. The display checkbox
            // is in this group and is set again below.
            foreach (Control ctrl in gpGenerateBubbles.Controls)
            {
                if (ctrl != btnSelectLabelStyle)
                {
                    ctrl.Enabled = !custom;
                }
            }
            // Checked and enabled together, so the box can only be used to leave the custom state.
            this.chkCustomLabelDisplay.Checked = custom;
            this.chkCustomLabelDisplay.Enabled = custom;
        }
        /// <summary>
        /// Get Current UI tab control
        /// </summary>
        TabControl RectTabControl
        {
            get
            {
                // Exposes the rectangular tab's inner tab control.
                return m_rectangularGridTab.Tab;
            }
        }
        /// <summary>
        /// Add tool tip to controls
        /// </summary>
        void AddToolTips()
        {
            // The tooltip texts come from string resources.
            m_tooltip.SetToolTip(this.rbLinear, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_ORTHOGONAL"));
            m_tooltip.SetToolTip(this.rbRadial, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_RADIAL"));
            m_tooltip.SetToolTip(this.chkShowLabels, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_SHOW_LABEL"));
            m_tooltip.SetToolTip(this.chkLabelUp, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_LABEL_UP"));
            m_tooltip.SetToolTip(this.chkLabelLeft, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_LABEL_LEFT"));
            m_tooltip.SetToolTip(this.chkLabelRight, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_LABEL_RIGHT"));
            m_tooltip.SetToolTip(this.chkLabelDown, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_LABEL_DOWN"));
            m_tooltip.SetToolTip(this.btnSelectLabelStyle, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_SELECT_BUBBLE_STYLE"));
            m_tooltip.SetToolTip(this.btnAdvancedSetting, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_ADVANCED_SETTINGS"));
            m_tooltip.SetToolTip(this.chkCustomLabelDisplay, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_CUSTOM_LABEL_DISPLAY"));
            m_tooltip.SetToolTip(this.chkCustomLabelNumbering, StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_TOOLTIP_CUSTOM_LABEL_SETTINGS"));


        }
        /// <summary>
        /// Localize texts and items of the UI elements
        /// </summary>
        void LoadLocalizedStrings()
        {
            try
            {
                // The flag is cleared first, so the TextChanged raised by filling the skip-chars
                // box does not write to the configuration.
                m_uiChangeEventAvailable = false;
                this.gpCreateLabel.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CREATE_LABELS");
                this.chkShowLabels.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_LABEL_LOCATION");
                this.lbUpdownDir.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_VERTICAL_LABEL");
                this.lbLeftRightDir.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_HORIZONTAL_LABEL");
                this.lbIgnoreChars.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_LABEL_EXTENSION");
                this.lbIgnoreChars.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_IS_SKIP_CHARS");
                this.txIgnoreChars.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SKIP_CHARS");
                this.btnAdvancedSetting.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_ADVANCED_SETTINGS");
                this.picLabelSelectCheck.Image = StringResource.GetIcon("column_gridex_grid_extension_enter").ToBitmap();
                // Items are replaced with the fixed sequence texts that
                // GetCustomLabelSettingString returns for the three presets. The fourth item is
                // the custom entry.
                this.cbYLabels.Items.Clear();
                this.cbYLabels.Items.AddRange(new object[] {
                    "1,2,3... ",
                    "A,B,C...A1,B1,C1",
                    "A,B,C...AA,AB,AC",
                    StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CUSTOM")});
                this.cbXLabels.Items.Clear();
                this.cbXLabels.Items.AddRange(new object[] {
                    "1,2,3... ",
                    "A,B,C...A1,B1,C1",
                    "A,B,C...AA,AB,AC",
                    StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CUSTOM")});
                this.btnSelectLabelStyle.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_COLUMN_BUBBLE");
                this.btnCancel.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_CANCEL");
                this.btnHelp.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_HELP");
                this.btnOK.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_OK");
                this.gpPreview.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_PREVIEW");
                this.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_GENERATE_GRID");
                this.gpOverallConfig.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_OVERALL_CONFIG");
                this.gpSubGridSetting.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SECONDARY_LABEL_FORMAT_TEXT");
                this.lbSubGridLabelFormat.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SUB_GRID_FORMAT");
                this.lbSubGridLabelResult.Text = StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SUB_GRID_FORMAT_RESULT");
                // Index 0 is main first and index 1 is sub first, as UpdateLabelConfigUIToData
                // expects.
                this.cbSubGridPre.Items.Clear();
                this.cbSubGridPre.Items.AddRange(new object[] {
                    StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_MAIN"),
                    StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_SUB")});
                this.cbSubGridSplit.Items.Clear();
                // Five literal delimiters, then the localized space and none words that
                // getSplitCharFrom matches.
                this.cbSubGridSplit.Items.AddRange(new object[] {
                    "\\",
                    "/",
                    "-",
                    ".",
                    "_",
                    StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_DELIMITER_SPCE"),
                    StringResource.GetString("AECID_STR_COLUMN_GRID_EX_GUI_GRID_DELIMITER_NONE")});
            }
            catch
            {
            }
            finally
            {
                // Exceptions above are caught and dropped, and the flag is reset in any case.
                m_uiChangeEventAvailable = true;
            }
        }
    }
}
