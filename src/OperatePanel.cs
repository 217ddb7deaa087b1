/*
 * Hosts a functional panel with three flow-layout areas: monitoring rows, input-terminal rows and
 * editable setting rows, all built from ParameterControlInfo data that the HMI presenter returns.
 * On load the panel asks the presenter for the observer flag and the three initial row sets. Later
 * updates arrive through SetControlValue, which moves itself onto the UI thread when needed. Each
 * setting row holds a combo box or a spin editor. Their focus, key and validation events send
 * values back to the presenter and show a safety dialog through the function manager the first
 * time a parameter is entered. The shared fields currentParameter and safetyCheckDone link the
 * entry, validation and removal handlers, and layOutDestroyed makes handler detachment run once
 * per load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using UIMessagesLibrary;
using ATV31OperatePanel.Properties;
using GUILibraryInterfaces;
using ArchitectureLayer = ArchitectureLayer.Architecture;
using ATV31OperateCommonUtilities;
using GUILibraryInterfaces.UIPresenter;
using GUILibrary.Controls.WindowsForms;
using GUILibraryInterfaces.UI;
using Syncfusion.Windows.Forms.Tools;
using DD.FM.Architecture;

namespace ATV31OperatePanel
{
    /// <summary>
    /// FunctionalPanel supplies the kernel and the layout lifecycle. CreateHMIPresenter and
    /// SetKernel must both have run before OnLoad, because loading queries the presenter and
    /// resolves the function manager through the kernel.
    /// </summary>
    public class OperatePanel : GUILibraryInterfaces.FunctionalPanel.FunctionalPanel
    {
        #region Private Members
        /// <summary>
        /// Designer-built layout: splitContainer1 holds splitContainer2 (monitoring group and IO
        /// terminal group) in its first pane and the settings group in its second.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox gpMonitoring;
        private System.Windows.Forms.GroupBox gpIOTerminal;
        private System.Windows.Forms.GroupBox gpSettings;
        private System.Windows.Forms.Panel pnlMonitoringAddBtn;
        private System.Windows.Forms.Panel pnlSettingAddBtn;
        private System.Windows.Forms.FlowLayoutPanel ioFLPanel;
        private System.Windows.Forms.FlowLayoutPanel settingsFLPanel;
        private System.Windows.Forms.Button btnMonitoringParamAdd;
        private System.Windows.Forms.Button btnSettingsParamAdd;
        private System.Windows.Forms.FlowLayoutPanel monitoringFLPanel;
        private System.Windows.Forms.Label lblMonitoringPnl;
        private System.Windows.Forms.Label lblSettingPnl1;
        private System.Windows.Forms.Label lblSettingPnl;
        private System.Windows.Forms.SplitContainer splitContainer1;

        /// <summary>
        /// MonitoringGroup and SettingGroup are each sent as the only element of the initial data
        /// when the matching add button opens the parameter selection dialog.
        /// </summary>
        private string MonitoringGroup = "CanOpen_Monitoring";
        private string SettingGroup = "ParametersListDataSources.TVPS3.Settings";
        private string IOGroup = "ParametersListDataSources.TVMenu.OperateIOParameters";

        /// <summary>
        /// Has the same shape as SetControlValue, so that method can re-enter itself through Invoke
        /// on the UI thread.
        /// </summary>
        public delegate void UpdateControlValue(object objID, object newValue);
        public delegate void UpdateControlFocus(SettingParameterControl settingParameterCntrl);
        public delegate void ReturnControlFocus(SettingParameterControl settingParameterCntrl, ComboBox comboBox);
        /// <summary>
        /// Used with BeginInvoke, so the combo box style change runs after the current focus or
        /// validation event has finished.
        /// </summary>
        private delegate void UpdateComboBoxDropDownStyleDelegate(ComboBox PSComboBox, ComboBoxStyle comboBoxDropDownStyle);

        /// <summary>
        /// Has the same shape as AddIOParameterToPanel, so it can marshal itself onto the UI
        /// thread.
        /// </summary>
        public delegate void UpdateUIHandler(ParameterControlInfo paramInfo);

        /// <summary>
        /// Created once in CreateHMIPresenter. Every data fetch, value validation and
        /// unregistration request goes through it.
        /// </summary>
        private ATV31OperatePanelHMIPresenter hmiPresenter;
        /// <summary>
        /// Filled from the presenter's "Initialize" reply. When true, add buttons, remove buttons
        /// and value controls are disabled as rows are built or updated, and IO updates are ignored
        /// entirely.
        /// </summary>
        private bool userIsObserver = false;

        /// <summary>
        /// Each prefix is joined to paramCodeText to form a control name. For example, code P1
        /// gives row key "Setting_P1" and value control "SettingParam_P1". Key lookups in a
        /// WinForms ControlCollection ignore case.
        /// </summary>
        private const string monitoringParameterControlID = "Monitoring_";
        private const string settingParameterControlValueID = "SettingParam_";
        private const string IOParameterControlID = "IOTerminal_";
        private const string settingParameterControlID = "Setting_"; 

        // Ids

        public const string _ParamSelectDialogId = "ATV31ParamSelectDialog";
        /// <summary>
        /// Path resolved through the kernel in InitializeData. The resulting brick shows both the
        /// parameter selection dialog and the safety warning dialog.
        /// </summary>
        private const string _FunctionManagerBrickPath = "ATV31#FunctionModule#FunctionModule.DD.UserFunctions";
        private FunctionsManagerBrick functionManager = null;

        /// <summary>
        /// Compared with ParameterControlInfo.LIActivateState: a value of 1 colours the row
        /// indicator LawnGreen, and any other value colours it gray.
        /// </summary>
        private const int ACTIVE_LI_STATE = 1;
        private const int DE_ACTIVE_LI_STATE = 0;
        /// <summary>
        /// Set true when the user accepts a safety dialog. While true, cmbBox_Enter skips its whole
        /// check and numUpDown_Enter does not show a dialog. It is cleared by both validation
        /// handlers and by the Close answer.
        /// </summary>
        private bool safetyCheckDone = false;
        /// <summary>
        /// Read and reset only by ReturnFocusToControlCode, which moves selection back to the combo
        /// box only when this field holds 1.
        /// </summary>
        private int safetyParamCall = 0;
        /// <summary>
        /// Code of the parameter whose safety message was last requested, so re-entering the same
        /// row does not ask again. It is reset by the Close answer and whenever a setting row is
        /// removed.
        /// </summary>
        private string currentParameter;
        /// <summary>
        /// Stops UnRegisterEvents from running more than once per load, whether Unload or
        /// DestroyLayout comes first. OnLoad clears it.
        /// </summary>
        private bool layOutDestroyed = false;
        #endregion Private Members

        #region Private Methods
        /// <summary>
        /// Suspends layout on every container, applies sizes, texts and positions from the resource
        /// file, wires the two add buttons, then resumes layout in the same nesting order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OperatePanel));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.gpMonitoring = new System.Windows.Forms.GroupBox();
            this.monitoringFLPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlMonitoringAddBtn = new System.Windows.Forms.Panel();
            this.lblMonitoringPnl = new System.Windows.Forms.Label();
            this.btnMonitoringParamAdd = new System.Windows.Forms.Button();
            this.gpIOTerminal = new System.Windows.Forms.GroupBox();
            this.ioFLPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.gpSettings = new System.Windows.Forms.GroupBox();
            this.settingsFLPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlSettingAddBtn = new System.Windows.Forms.Panel();
            this.lblSettingPnl1 = new System.Windows.Forms.Label();
            this.btnSettingsParamAdd = new System.Windows.Forms.Button();
            this.lblSettingPnl = new System.Windows.Forms.Label();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.gpMonitoring.SuspendLayout();
            this.pnlMonitoringAddBtn.SuspendLayout();
            this.gpIOTerminal.SuspendLayout();
            this.gpSettings.SuspendLayout();
            this.pnlSettingAddBtn.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gpSettings);
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.gpMonitoring);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.gpIOTerminal);
            // 
            // gpMonitoring
            // 
            this.gpMonitoring.Controls.Add(this.monitoringFLPanel);
            this.gpMonitoring.Controls.Add(this.pnlMonitoringAddBtn);
            resources.ApplyResources(this.gpMonitoring, "gpMonitoring");
            this.gpMonitoring.Name = "gpMonitoring";
            this.gpMonitoring.TabStop = false;
            // 
            // monitoringFLPanel
            // 
            resources.ApplyResources(this.monitoringFLPanel, "monitoringFLPanel");
            this.monitoringFLPanel.Name = "monitoringFLPanel";
            this.monitoringFLPanel.Tag = "DTMHelp::IDH_OPERATE_TAB;";
            // 
            // pnlMonitoringAddBtn
            // 
            this.pnlMonitoringAddBtn.Controls.Add(this.lblMonitoringPnl);
            this.pnlMonitoringAddBtn.Controls.Add(this.btnMonitoringParamAdd);
            resources.ApplyResources(this.pnlMonitoringAddBtn, "pnlMonitoringAddBtn");
            this.pnlMonitoringAddBtn.Name = "pnlMonitoringAddBtn";
            // 
            // lblMonitoringPnl
            // 
            resources.ApplyResources(this.lblMonitoringPnl, "lblMonitoringPnl");
            this.lblMonitoringPnl.Name = "lblMonitoringPnl";
            // 
            // btnMonitoringParamAdd
            // 
            this.btnMonitoringParamAdd.Image = global::ATV31OperatePanel.Properties.Resources.add_button;
            resources.ApplyResources(this.btnMonitoringParamAdd, "btnMonitoringParamAdd");
            this.btnMonitoringParamAdd.Name = "btnMonitoringParamAdd";
            this.btnMonitoringParamAdd.UseVisualStyleBackColor = true;
            this.btnMonitoringParamAdd.Click += new System.EventHandler(this.btnMonitoringParamAdd_Click);
            // 
            // gpIOTerminal
            // 
            this.gpIOTerminal.Controls.Add(this.ioFLPanel);
            resources.ApplyResources(this.gpIOTerminal, "gpIOTerminal");
            this.gpIOTerminal.Name = "gpIOTerminal";
            this.gpIOTerminal.TabStop = false;
            // 
            // ioFLPanel
            // 
            resources.ApplyResources(this.ioFLPanel, "ioFLPanel");
            this.ioFLPanel.Name = "ioFLPanel";
            this.ioFLPanel.Tag = "DTMHelp::IDH_OPERATE_TAB;";
            // 
            // gpSettings
            // 
            this.gpSettings.Controls.Add(this.settingsFLPanel);
            this.gpSettings.Controls.Add(this.pnlSettingAddBtn);
            resources.ApplyResources(this.gpSettings, "gpSettings");
            this.gpSettings.Name = "gpSettings";
            this.gpSettings.TabStop = false;
            // 
            // settingsFLPanel
            // 
            resources.ApplyResources(this.settingsFLPanel, "settingsFLPanel");
            this.settingsFLPanel.Name = "settingsFLPanel";
            this.settingsFLPanel.Tag = "DTMHelp::IDH_OPERATE_TAB;";
            // 
            // pnlSettingAddBtn
            // 
            this.pnlSettingAddBtn.Controls.Add(this.lblSettingPnl);
            this.pnlSettingAddBtn.Controls.Add(this.lblSettingPnl1);
            this.pnlSettingAddBtn.Controls.Add(this.btnSettingsParamAdd);
            resources.ApplyResources(this.pnlSettingAddBtn, "pnlSettingAddBtn");
            this.pnlSettingAddBtn.Name = "pnlSettingAddBtn";
            // 
            // lblSettingPnl1
            // 
            resources.ApplyResources(this.lblSettingPnl1, "lblSettingPnl1");
            this.lblSettingPnl1.Name = "lblSettingPnl1";
            // 
            // btnSettingsParamAdd
            // 
            this.btnSettingsParamAdd.Image = global::ATV31OperatePanel.Properties.Resources.add_button;
            resources.ApplyResources(this.btnSettingsParamAdd, "btnSettingsParamAdd");
            this.btnSettingsParamAdd.Name = "btnSettingsParamAdd";
            this.btnSettingsParamAdd.UseVisualStyleBackColor = true;
            this.btnSettingsParamAdd.Click += new System.EventHandler(this.btnSettingsParamAdd_Click);
            // 
            // lblSettingPnl
            // 
            resources.ApplyResources(this.lblSettingPnl, "lblSettingPnl");
            this.lblSettingPnl.Name = "lblSettingPnl";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.splitContainer1);
            this.Name = "OperatePanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.SetValue;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.SetValue;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.SetValue;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.gpMonitoring.ResumeLayout(false);
            this.pnlMonitoringAddBtn.ResumeLayout(false);
            this.pnlMonitoringAddBtn.PerformLayout();
            this.gpIOTerminal.ResumeLayout(false);
            this.gpSettings.ResumeLayout(false);
            this.pnlSettingAddBtn.ResumeLayout(false);
            this.pnlSettingAddBtn.PerformLayout();
            this.ResumeLayout(false);
        }
      
        /// <summary>
        /// function to initialize the Monitoring Panel
        /// </summary>
      
        private void InitializeMonitoringPanel()
        {
            // The reply is typed as object. When it is not null it must be a Dictionary<string,
            // ParameterControlInfo>, otherwise the cast throws. Rows are added in dictionary
            // order, and an entry whose row already exists is updated instead.
            object monitoringParamDictData = hmiPresenter.SendGetInfoRequest("InitializeMonitoringPanel");
            if (monitoringParamDictData != null)
            {
                foreach (var keyvaluePair in (Dictionary<string, ParameterControlInfo>)monitoringParamDictData)
                {
                    AddMonitoringParameterToPanel(keyvaluePair.Value);
                }         
            }
        }
        /// <summary>
        /// function to initialize the Setting Panel
        /// </summary>
     
        private void InitializeSettingPanel()
        {
            // Same contract as the monitoring request: null means no rows. Otherwise each
            // dictionary entry becomes a new setting row or refreshes an existing one.
            object settingsParamDictData = hmiPresenter.SendGetInfoRequest("InitializeSettingPanel");
            if (settingsParamDictData != null)
            {
                foreach (var keyValuePair in (Dictionary<string, ParameterControlInfo>)settingsParamDictData)
                {
                    AddSettingParameterToPanel(keyValuePair.Value);
                }
            }
        }
        #endregion Private Methods
    
        /// <summary>
        /// Initializes a new instance of the <see cref="OperatePanel"/> class.
        /// </summary>
        public OperatePanel()
        {
            // Builds only the static layout. Rows are added later in OnLoad, once the presenter
            // and kernel are available.
            InitializeComponent();
        }
        

        /// <summary>
        /// function to update the monitoring status label
        /// </summary>
        /// <param name="syncStatus">status to display</param>
      
        public void UpdateMonitorinStatusLbl(string syncStatus)
        {

            // Only the exact, case-sensitive string "YES" shows all three status labels. Any other
            // text, including null, hides them.
            if(syncStatus == "YES")
                    {
                        lblMonitoringPnl.Visible = true;
                        lblSettingPnl.Visible = true;
                        lblSettingPnl1.Visible = true;
                    }
                    else
                   {
                        lblMonitoringPnl.Visible = false;
                        lblSettingPnl.Visible = false;
                        lblSettingPnl1.Visible = false;
                   }
        }

        /// <summary>
        /// function to update the Setting Panel status label
        /// </summary>
        /// <param name="lblStatus">status to display</param>
        public void UpdateSettingPnlStatusLbl(string lblStatus)
        {
           // Changes only the text. Whether the label shows depends on the last
           // UpdateMonitorinStatusLbl call.
           lblSettingPnl.Text = lblStatus;        
         
        }
      

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            // The presenter is built on the first call only. Later calls return that same instance
            // and ignore their id argument.
            if (hmiPresenter == null)
            {
                hmiPresenter = new ATV31OperatePanelHMIPresenter(id, this);
            }

            return hmiPresenter;
        }

        public override void SetKernel(global::ArchitectureLayer.Architecture.IKernel kernel)
        {
            base.SetKernel(kernel);
          
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // set the autoscroll property true manually
            monitoringFLPanel.AutoScroll = true;
            // Rows are built only after base.OnLoad has run. InitializePanel needs hmiPresenter
            // and kernel, so both must already be set.
            InitializePanel();
            // Cleared so that the next Unload or DestroyLayout detaches the handlers attached
            // during this load.
            layOutDestroyed = false;

        }


        /// <summary>
        /// function to add the Monitoring parameters
        /// </summary>
        /// <param name="paramInfo">info to be added</param>
     
        private void AddMonitoringParameterToPanel(ParameterControlInfo paramInfo)
        {
            // The duplicate check uses the prefixed key, but a new row is named paramInfo.Id. The
            // update branch is taken only when some child's name equals "Monitoring_" plus the
            // code text.
            string controlKey = monitoringParameterControlID + paramInfo.paramCodeText;
            if (!monitoringFLPanel.Controls.ContainsKey(controlKey))
            {
                parameterControl newMonitoringParamCntrl = new parameterControl();
                newMonitoringParamCntrl.Name = paramInfo.Id;
                newMonitoringParamCntrl.ParamCodeText = paramInfo.paramCodeText;
                newMonitoringParamCntrl.ParamLongLabelText = paramInfo.paramLongLabelText;
                newMonitoringParamCntrl.ParamValueText = paramInfo.paramValue;
                // Observers keep the row but cannot remove it.
                if (userIsObserver == true)
                {
                    newMonitoringParamCntrl.btnRemoveCtl.Enabled = false;
                }
                monitoringFLPanel.Controls.Add(newMonitoringParamCntrl);
            }
            else
            {
                // Only the value text is refreshed. The code and long label keep the text they
                // were created with.
                UpdateMonitoringParameterInPanel(paramInfo);

            }
        }

       /// <summary>
        /// function to update the Monitoring parameters
        /// </summary>
        /// <param name="paramInfo">info to be added</param>
      
    
        private void UpdateMonitoringParameterInPanel(ParameterControlInfo paramInfo)
        {
            string controlKey = monitoringParameterControlID + paramInfo.paramCodeText;
            // Only the add path calls this, after ContainsKey found the key, so the lookup returns
            // an existing child.
            parameterControl updateMonitoringParamCntrl = monitoringFLPanel.Controls[controlKey] as parameterControl;
            updateMonitoringParamCntrl.ParamValueText = paramInfo.paramValue;
            if (userIsObserver == true)
            {
                updateMonitoringParamCntrl.btnRemoveCtl.Enabled = false;
            }
        }

        /// <summary>
        /// function to add the setting parameters to the Panel
        /// </summary>
        /// <param name="paramInfo">info to be added</param>
     
        private void AddSettingParameterToPanel(ParameterControlInfo paramInfo)
        {
            // Setting rows follow the same key rule as monitoring rows: existence is tested on
            // "Setting_" plus the code text, while new rows are named paramInfo.Id.
            string controlKey = settingParameterControlID + paramInfo.paramCodeText;
            if (!settingsFLPanel.Controls.ContainsKey(controlKey))
            {
                SettingParameterControl newSettingParamCntrl = new SettingParameterControl();
                newSettingParamCntrl.Name = paramInfo.Id;
                newSettingParamCntrl.ParamCodeText = paramInfo.paramCodeText;
                newSettingParamCntrl.ParamLongLabelText = paramInfo.paramLongLabelText;
                // The info object stays on the row so ApplyGettingOff can later read paramReadOnly
                // and gettingOffParam without asking the presenter.
                newSettingParamCntrl.Tag = paramInfo;

                // Only the ComboBox and UpDown types get a value control. Any other type produces
                // a row with no value control added here.
                if (paramInfo.ValueControlType == ValueControlType.ComboBox)
                {
                    ComboBox cmbBox = new ComboBox();
                    cmbBox.Name = settingParameterControlValueID + paramInfo.paramCodeText;
                    // Starts in Simple style. cmbBox_GotFocus switches it to DropDownList while
                    // editing, and the deferred call from cmbBox_Validated restores Simple once
                    // the box no longer has focus.
                    cmbBox.DropDownStyle = ComboBoxStyle.Simple;

                    foreach (string enumItem in paramInfo.EnumItems)
                    {
                        cmbBox.Items.Add(enumItem);
                    }
                    // Enabled only if the parameter is neither read-only nor getting-off, and the
                    // observer check below overrides both. For example, paramReadOnly false with
                    // gettingOffParam true gives a disabled box.
                    cmbBox.Enabled = !paramInfo.paramReadOnly;
                    if( cmbBox.Enabled )
                        cmbBox.Enabled = !paramInfo.gettingOffParam;
                    cmbBox.SelectedItem = paramInfo.paramValue;
                    // GotFocus and Enter prepare the box (style and safety dialog). KeyDown,
                    // Validated and SelectionChangeCommitted send the chosen item to the
                    // presenter. UnRegisterEvents detaches exactly this set.
                    cmbBox.GotFocus += new EventHandler(cmbBox_GotFocus);
                    cmbBox.KeyDown += new System.Windows.Forms.KeyEventHandler(cmbBox_KeyDown);
                    cmbBox.Validated += new EventHandler(cmbBox_Validated);
                    cmbBox.SelectionChangeCommitted += new EventHandler(cmbBox_SelectionChangeCommitted);
                    cmbBox.Enter += new EventHandler(cmbBox_Enter);
                  
                    // Location is set first and Top afterwards, so the final vertical position
                    // lines up with the row's remove button.
                    cmbBox.Size = new System.Drawing.Size(102, 20);
                    cmbBox.Location = new System.Drawing.Point(210, 5);
                    // Fix for DIDT00238347: Resetting location of Combo box control
                    cmbBox.Top = newSettingParamCntrl.btnRemoveCtl.Top;
                    if (userIsObserver == true)
                    {
                        cmbBox.Enabled = false;
                    }

                    newSettingParamCntrl.Controls.Add(cmbBox);
                }
                else if (paramInfo.ValueControlType == ValueControlType.UpDown)
                {
                    // The spin control's children are addressed by index: Controls[0] is taken as
                    // the SpinEditExt arrow part and Controls[1] as the PSTextBox. Every spin
                    // handler and UnRegisterEvents rely on the same order.
                    SpinEditControl numUpDown = new SpinEditControl();

                    numUpDown.Name = settingParameterControlValueID + paramInfo.paramCodeText;
                    numUpDown.Value = paramInfo.paramValue;
                    SpinEditExt spnEdit = numUpDown.Controls[0] as SpinEditExt;
                    if( spnEdit != null )
                    {
                        // The arrows stay hidden until the control gains focus. Enter and Escape
                        // pressed on the arrows go to spinEdit_KeyDown.
                        spnEdit.Visible = false;                     
                        spnEdit.KeyDown += new KeyEventHandler(spinEdit_KeyDown);

                    }
                    // Same enable rule as the combo box: read-only or getting-off disables it, and
                    // observers are disabled further below.
                    numUpDown.Enabled = !paramInfo.paramReadOnly;
                    if( numUpDown.Enabled )
                        numUpDown.Enabled = !paramInfo.gettingOffParam;


                    // Focus events toggle the arrows. Enter runs the safety check. Increment,
                    // decrement and Validated exchange values with the presenter, and TextChanged
                    // keeps the pen icon in step.
                    numUpDown.GotFocus += new EventHandler<EventArgs>(numUpDown_GotFocus);
                    numUpDown.LostFocus += new EventHandler(numUpDown_LostFocus);
                    numUpDown.OnIncrement += new EventHandler<EventArgs<string>>(numUpDown_OnIncrement);
                    numUpDown.OnDecrement += new EventHandler<EventArgs<string>>(numUpDown_OnDecrement);
                    numUpDown.Enter += new EventHandler(numUpDown_Enter);
                    numUpDown.TextChanged += new EventHandler<EventArgs>(numUpDown_TextChanged);
                    //Fix for DIDT00238347: Resetting location of UpDown control
                    numUpDown.Top = newSettingParamCntrl.btnRemoveCtl.Top;

                    // Handlers on the text part give Enter and Escape the same behaviour as on the
                    // arrow part.
                    PSTextBox psTextBox = numUpDown.Controls[1] as PSTextBox;
                    
                    if (psTextBox != null)
                    {
                        psTextBox.KeyDown += new KeyEventHandler(psTextBox_KeyDown);
                    
                    }
                    numUpDown.Validated += new EventHandler(numUpDown_Validated);                  
                    numUpDown.Location = new System.Drawing.Point(210, 5);
                    if (userIsObserver == true)
                    {
                        numUpDown.Enabled = false;
                    }
                    newSettingParamCntrl.Controls.Add(numUpDown);
                }

                // Observers also lose the remove button, on top of the value control already
                // disabled above.
                if (userIsObserver == true)
                {
                    newSettingParamCntrl.btnRemoveCtl.Enabled = false;
                }

                settingsFLPanel.Controls.Add(newSettingParamCntrl);
            }
            else
            {
                // An existing row gets its items, value and read-only state refreshed instead of a
                // second row being created.
                UpdateSettingParameterInPanel(paramInfo);
               
            }
        }

        /// <summary>
        /// Enter sends the text box content to the presenter with true as the third element, then
        /// moves focus to the row's code label. Escape restores the last validated value and
        /// reports "esc_keydown", but only when a previously validated value exists. The chain
        /// arrow part → SpinEditControl → SettingParameterControl must hold, or the key is ignored.
        /// </summary>
        private void spinEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                SpinEditExt spnEdit = sender as SpinEditExt;
                if (spnEdit != null)
                {
                    SpinEditControl spinEdit = spnEdit.Parent as SpinEditControl;
                    if (spinEdit != null)
                    {
                    SettingParameterControl settingParameterCntrl = spinEdit.Parent as SettingParameterControl;
                    if (settingParameterCntrl != null)
                    {
                            PSTextBox psTextBox = spinEdit.Controls[1] as PSTextBox;
                            if (psTextBox != null)
                                {
                                    string codeText = settingParameterCntrl.SettingCodeLabel.Text;
                                     string participatingValue = psTextBox.Text;
                                    object[] paramArray = new object[] { codeText, participatingValue, true };
                                    hmiPresenter.SendPerformActionRequest("settingParamControl_Validated", paramArray);
                                    TransferFocusToControlCode(settingParameterCntrl);
                                }
                     }
                        
                    }
                }
            }

            else if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                SpinEditExt spnEdit = sender as SpinEditExt;
                if (spnEdit != null)
                {
                    SpinEditControl spinEdit = spnEdit.Parent as SpinEditControl;
                    if (spinEdit != null)
                    {
                        SettingParameterControl settingParameterCntrl = spinEdit.Parent as SettingParameterControl;
                        if (settingParameterCntrl != null)
                        {
                            PSTextBox psTextBox = spinEdit.Controls[1] as PSTextBox;
                            if (spinEdit.previouslyValidatedValue != string.Empty && psTextBox !=null)
                            {
                                string codeText = settingParameterCntrl.SettingCodeLabel.Text;
                                // The typed text is read before Value is reset, so the presenter
                                // receives the abandoned text, not the restored value.
                                string participatingValue = psTextBox.Text;
                                object[] paramArray = new object[] { codeText, participatingValue };
                                spinEdit.Value = spinEdit.previouslyValidatedValue;
                                hmiPresenter.SendSetInfoRequest("esc_keydown", paramArray);
                                TransferFocusToControlCode(settingParameterCntrl);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the row's pen icon opposite to ControlValidated and tells the presenter when the
        /// validated state flips.
        /// </summary>
        void numUpDown_TextChanged(object sender, EventArgs e)
        {
            SpinEditControl psSpinEditControl;
            if ((psSpinEditControl = sender as SpinEditControl) != null)
            {
                SettingParameterControl psSettingParameterControl = psSpinEditControl.Parent as SettingParameterControl;
                if (psSettingParameterControl != null)
                {
                    // Acts only while the spin editor is the active child of its row, so value
                    // changes made while another control is active leave the pen icon alone.
                    if (psSettingParameterControl.ActiveControl == psSpinEditControl)//defect fix DIDT00242706
                    {
                        // The presenter is told only when the icon is about to change. Pen hidden
                        // with ControlValidated false are equal, so it receives false and the pen
                        // becomes visible. Pen visible with ControlValidated true sends true and
                        // hides it. Mismatched states send nothing.
                        if (psSettingParameterControl.PenIconVisible == psSpinEditControl.ControlValidated)
                        {
                            hmiPresenter.SendSetInfoRequest("settingParamControl_ControlValidatedChanged", new object[] { psSettingParameterControl.ParamCodeText, psSpinEditControl.ControlValidated });
                        }
                        psSettingParameterControl.PenIconVisible = !psSpinEditControl.ControlValidated;
                    }
                }
            }
        }
            /// <summary>
            /// A committed list choice is handled exactly like validation, so the value reaches the
            /// presenter without waiting for focus to leave.
            /// </summary>
            private void cmbBox_SelectionChangeCommitted(object sender, EventArgs e)
            {
                cmbBox_Validated(sender, e);
            }

            /// <summary>
            /// Shows a parameter's safety warning once when its row is entered. The
            /// "GetSafetyMessage" reply must be a four-element array: items 1 and 2 name the
            /// buttons, and item 3 is a three-element array of message, title and safety type name.
            /// Any other shape shows nothing, but currentParameter is still recorded.
            /// </summary>
            private void cmbBox_Enter(object sender, EventArgs e)
            {
               if(!safetyCheckDone)
               {
                ComboBox cmbBox = sender as ComboBox;
                if (cmbBox != null)
                {
                    SettingParameterControl settingParameterCntrl = cmbBox.Parent as SettingParameterControl;
                    if (settingParameterCntrl != null)
                    { 
                      string paramCode = settingParameterCntrl.SettingCodeLabel.Text;

                      // Defect Fix(DIDT00239796)
                      if (currentParameter == null || currentParameter != paramCode)
                      {
                        currentParameter = paramCode;

                        object safetyObj = hmiPresenter.SendPerformActionRequest("GetSafetyMessage", paramCode);
                        if (safetyObj != null)
                        {
                          object[] safetyArr = safetyObj as object[];
                          if (safetyArr != null && safetyCheckDone == false && safetyArr.Length == 4)
                          {
                              string cancel_button = safetyArr[1].ToString();
                              string btn_type = safetyArr[2].ToString();
                              object[] contextArr = safetyArr[3] as object[];
                              if (contextArr != null && contextArr.Length == 3)
                              {
                                  string message = contextArr[0].ToString();
                                  string title = contextArr[1].ToString();

                                  // Enum.Parse throws if the third context item is not a member
                                  // name of eSafetyType.
                                  SafetyParams safetyArgs = new SafetyParams((SafetyParams.eSafetyType)
                                                   Enum.Parse(typeof(SafetyParams.eSafetyType), contextArr[2].ToString()),
                                                   title,
                                                   SafetyParams.ePopupButtonType.NONE,
                                                   btn_type,
                                                   cancel_button,
                                                   message,
                                                   string.Empty);

                                  // functionManager is set in InitializeData. The first dialog
                                  // result is unboxed as int, so it must be a boxed int.
                                  object[] results = functionManager.DisplayComplexDialogBoxNoBorder("SafetyWarningDialogId",
                                                                                                     new object[] { safetyArgs });
                                  if (results != null && results.Length >= 1)
                                  {
                                      // Close button was pressed
                                      int dialogResult = (int)results[0];
                                      // Answer 0 clears both safety fields, selects the code label
                                      // and sends the current selection as if validated. Answer 1
                                      // records acceptance. Any other answer changes neither
                                      // field, and currentParameter still blocks a second prompt
                                      // for this row.
                                      if (dialogResult == 0) // Close buttons gettting pressed
                                      {
                                          safetyCheckDone = false;
                                          currentParameter = null;
                                          settingParameterCntrl.SettingCodeLabel.Select();
                                          cmbBox_Validated(sender, e);
                                      }
                                      else if (dialogResult == 1) // ok button
                                      {
                                          safetyCheckDone = true;

                                      }

                                  }
                              }

                          }
                        }
                      }
                    }
                }
               }
            }

        /// <summary>
        /// Selects the row's code label. When safetyParamCall is 1, selection goes back to the
        /// combo box and both safety fields are reset.
        /// </summary>
        private void ReturnFocusToControlCode(SettingParameterControl currentControl, ComboBox comboBox)
        {
            Label codeLabel = currentControl.SettingCodeLabel;
            if (codeLabel != null)
            {
                codeLabel.Select();
            }
            if (safetyParamCall == 1)
            {
                comboBox.Select();
                safetyCheckDone = false;
                safetyParamCall = 0;
            }
        }

        /// <summary>
        /// Used after Enter or Escape to move focus from the value control to the row's code label.
        /// </summary>
        private void TransferFocusToControlCode(SettingParameterControl currentControl)
        {
            Label codeLabel = currentControl.SettingCodeLabel;
            if (codeLabel != null)
            {
                codeLabel.Focus();
            }
        }


 
        /// <summary>
        /// Presenter entry point for value pushes. Off the UI thread it re-enters itself through
        /// Invoke and blocks until done. A null value is ignored on both paths.
        /// </summary>
        public void SetControlValue(object objectId, object newValue)
        {
            if (this.InvokeRequired)
            {
                if (newValue != null)
                {
                    UpdateControlValue updateUIHandler = new UpdateControlValue(SetControlValue);
                    Invoke(updateUIHandler, new object[] { objectId, newValue });
                }
            }

            else
            {
                if (newValue != null)
                {
                    // A bool value is honoured only for the id "ForcedLocal": true enables the
                    // whole settings area and false disables it. Bools with other ids are ignored.
                    if (newValue is bool)
                    {
                        if (objectId.ToString() == "ForcedLocal")
                        {
                            if ((bool)newValue == true)
                            {
                              this.settingsFLPanel.Enabled = true;
                          
                            }
                            else
                            {
                                this.settingsFLPanel.Enabled = false;
                              
                            }
                        }
                    }
                    else
                    {
                        // Any non-bool value must be a ParameterControlInfo. Routing is by Id,
                        // which matches the Name given to monitoring and setting rows. Anything
                        // not found in those two panels is treated as an IO terminal update.
                        string controlID = (newValue as ParameterControlInfo).Id;
                        if (monitoringFLPanel.Controls.ContainsKey(controlID))
                        {
                            (monitoringFLPanel.Controls[controlID] as parameterControl).ParamValueText = (newValue as ParameterControlInfo).paramValue;
                        } 
                        else if (settingsFLPanel.Controls.ContainsKey(controlID))
                        {
                            // The settings update then finds its row by "Setting_" plus the code
                            // text, not by Id.
                            UpdateSettingParameterInPanel(newValue as ParameterControlInfo);
                        }
                         
                        else
                        {
                            UpdateIOParameterInPanel(newValue as ParameterControlInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True disables every child of each getting-off row, plus the add button. False re-enables
        /// every child of each row that is not read-only, plus the add button, unless the user is an
        /// observer.
        /// </summary>
        public void ApplyGettingOff( object isGettingOf)
        {
            
            // The unboxing throws unless a boxed bool is passed. In both branches, rows without a
            // ParameterControlInfo tag are skipped.
            if ((bool)isGettingOf)
            {
                foreach (Control control in settingsFLPanel.Controls)
                {
                    SettingParameterControl settingParameterCntrl = control as SettingParameterControl;
                    if (settingParameterCntrl != null)
                    {
                        ParameterControlInfo info = settingParameterCntrl.Tag as ParameterControlInfo;
                        if (info != null)
                        {
                            if (info.gettingOffParam)
                            {
                                foreach (Control tmpControl in settingParameterCntrl.Controls)
                                {
                                    tmpControl.Enabled = false;
                                }
                            }
                        }
                    }
                }
                btnSettingsParamAdd.Enabled = false;
            }
            else if (!userIsObserver)
            {
                foreach (Control control in settingsFLPanel.Controls)
                {
                    SettingParameterControl settingParameterCntrl = control as SettingParameterControl;
                    if (settingParameterCntrl != null)
                    {
                        ParameterControlInfo info = settingParameterCntrl.Tag as ParameterControlInfo;
                        if (info != null)
                        {
                            // Read-only rows are left untouched. Because true disables every child
                            // of a getting-off row, a row that is both read-only and getting-off
                            // stays disabled after false.
                            if (!info.paramReadOnly == true)
                            {
                                foreach (Control tmpControl in settingParameterCntrl.Controls)
                                {
                                    tmpControl.Enabled = true;
                                }
                            }
                        }
                    }
                }
                btnSettingsParamAdd.Enabled = true;
            }
        }

        /// <summary>
        /// Resets every IO row to gray with the inactive text, without asking the presenter. The
        /// typed foreach requires every child of ioFLPanel to be a LITerminalParameterControl.
        /// </summary>
        public void UpdateIOAssignment()
        {
            foreach (LITerminalParameterControl IOParam in ioFLPanel.Controls)
            {
                if (IOParam != null)
                {
                      IOParam.LIActiveStatus.BackColor = Color.Gray;
                      IOParam.ParamActivationLabelText = Resources.INACTIVE_STATE;
                               
                }
            }
        }

        /// <summary>
        /// function to update the setting Parameters in the Panel
        /// </summary>
        /// <param name="paramInfo">info to be updated</param>
        private void UpdateSettingParameterInPanel(ParameterControlInfo paramInfo)
        {
            // The row must already exist under "Setting_" plus the code text. SetControlValue
            // reaches this by matching the row's Id, so both names must refer to the same row.
            string controlKey = settingParameterControlID + paramInfo.paramCodeText;
            SettingParameterControl updateSettingsParamCntrl = settingsFLPanel.Controls[controlKey] as SettingParameterControl;
            string valueControlKey = settingParameterControlValueID + paramInfo.paramCodeText;

            if (updateSettingsParamCntrl.Controls.ContainsKey(valueControlKey))
            {
                if (updateSettingsParamCntrl.Controls[valueControlKey] is ComboBox)
                {
                    ComboBox tempComboBox = updateSettingsParamCntrl.Controls[valueControlKey] as ComboBox;
                    // Items are rebuilt from the incoming list before reselecting, so a changed
                    // enumeration fully replaces the old one.
                    tempComboBox.Items.Clear();
                    foreach (string enumItem in paramInfo.EnumItems)
                    {
                        tempComboBox.Items.Add(enumItem);
                    }
                    tempComboBox.SelectedItem = paramInfo.paramValue;
                    if (!userIsObserver)
                    {
                        // Only read-only is rechecked here. gettingOffParam is not consulted, and
                        // observers keep whatever disabled state they have.
                        tempComboBox.Enabled = !paramInfo.paramReadOnly;
                    }
                }
                else if (updateSettingsParamCntrl.Controls[valueControlKey] is SpinEditControl)
                {
                    (updateSettingsParamCntrl.Controls[valueControlKey] as SpinEditControl).Value = paramInfo.paramValue;
                    if (!userIsObserver)
                    {
                        (updateSettingsParamCntrl.Controls[valueControlKey] as SpinEditControl).Enabled = !paramInfo.paramReadOnly;
                    }
                }
            }
        }


        private void UpdateIOParameterInPanel(ParameterControlInfo paramInfo)
        {
            // Observers get no IO changes at all: no updates, removals or new rows.
            if (!userIsObserver)
            {
                string controlKey = IOParameterControlID + paramInfo.paramCodeText;
                if (ioFLPanel.Controls.ContainsKey(controlKey))
                {
                    LITerminalParameterControl updateIOParamCntrl = ioFLPanel.Controls[controlKey] as LITerminalParameterControl;
                    // If the assignment is still present, the assignment text, state text and
                    // indicator colour are refreshed. Otherwise the row is removed and disposed.
                    if (paramInfo.paramAssignmentRemoved != true)
                    {
                        updateIOParamCntrl.ParamAssignmentText = paramInfo.paramAssignment;
                        updateIOParamCntrl.ParamActivationLabelText = paramInfo.paramAssignmentState;
                        if (paramInfo.LIActivateState == ACTIVE_LI_STATE)
                        {
                            updateIOParamCntrl.LIActiveStatus.BackColor = Color.LawnGreen;
                        }
                        else
                        {
                            updateIOParamCntrl.LIActiveStatus.BackColor = Color.Gray;
                        }
                    }
                    else
                    {
                        RemoveIOParameterFromPanel(updateIOParamCntrl);
                    }
                }
                else
                {
                    // A key not yet present is added by AddIOParameterToPanel, which skips it
                    // again if its assignment is flagged removed.
                    AddIOParameterToPanel(paramInfo);
                }
            }
        }

        /// <summary>
        /// The row is taken out of the panel first, so the layout no longer references it when its
        /// resources are released.
        /// </summary>
        private void RemoveIOParameterFromPanel(LITerminalParameterControl IOParamCntrl)
        {
            ioFLPanel.Controls.Remove(IOParamCntrl);
            IOParamCntrl.Dispose();
        }

        /// <summary>
        /// Sends the spin value with false as the third element and writes back whatever the
        /// presenter accepts; a null reply empties the field. The arrows are then hidden, the pen
        /// icon cleared and the safety acceptance reset, so the next new row prompts again.
        /// </summary>
        void numUpDown_Validated(object sender, EventArgs e)
        {

            SpinEditControl spinControl = sender as SpinEditControl;
            if (spinControl != null)
            {
                SettingParameterControl settingParameterCntrl = spinControl.Parent as SettingParameterControl;
                if (settingParameterCntrl != null)
                {
                    string codeText = settingParameterCntrl.SettingCodeLabel.Text;
                    string participatingValue = spinControl.Value;
                    object[] paramArray = new object[] { codeText, participatingValue, false };
                    object acceptedValue = hmiPresenter.SendPerformActionRequest("settingParamControl_Validated", paramArray);
                    spinControl.Value = acceptedValue != null ? acceptedValue.ToString() : string.Empty;
                    SpinEditExt spinEditor = spinControl.Controls[0] as SpinEditExt;
                    spinEditor.Visible = false;
                    settingParameterCntrl.PenIconVisible = false;
                    safetyCheckDone = false;
                    
                 }
            }
        }
        /// <summary>
        /// Mirrors spinEdit_KeyDown for keys typed into the text part. Escape does nothing while
        /// previouslyValidatedValue is empty.
        /// </summary>
        private void psTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                PSTextBox psTextBox = sender as PSTextBox;
                if (psTextBox != null)
                {
                    SpinEditControl spinEdit = psTextBox.Parent as SpinEditControl;
                    if (spinEdit != null)
                    {
                        SettingParameterControl settingParameterCntrl = spinEdit.Parent as SettingParameterControl;
                        if (settingParameterCntrl != null)
                        {
                            string codeText = settingParameterCntrl.SettingCodeLabel.Text;
                            string participatingValue = psTextBox.Text;
                            object[] paramArray = new object[] { codeText, participatingValue, true };
                            hmiPresenter.SendPerformActionRequest("settingParamControl_Validated", paramArray);
                            TransferFocusToControlCode(settingParameterCntrl);
                        }
                    }
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                PSTextBox psTextBox = sender as PSTextBox;
                if (psTextBox != null)
                {
                    SpinEditControl spinEdit = psTextBox.Parent as SpinEditControl;
                    if (spinEdit != null)
                    {
                        SettingParameterControl settingParameterCntrl = spinEdit.Parent as SettingParameterControl;
                        if (settingParameterCntrl != null)
                        {
                            if (spinEdit.previouslyValidatedValue != string.Empty)
                            {
                                string codeText = settingParameterCntrl.SettingCodeLabel.Text;
                                string participatingValue = psTextBox.Text;
                                object[] paramArray = new object[] { codeText, participatingValue };
                                spinEdit.Value = spinEdit.previouslyValidatedValue;
                                hmiPresenter.SendSetInfoRequest("esc_keydown", paramArray);
                                TransferFocusToControlCode(settingParameterCntrl);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Spin-editor counterpart of cmbBox_Enter with the same reply shapes. Here safetyCheckDone
        /// is checked only after the message is requested, so entering a new row still records
        /// currentParameter and asks the presenter while an earlier acceptance stands.
        /// </summary>
        void numUpDown_Enter(object sender, EventArgs e)
        {
             SpinEditControl spinEdit = sender as SpinEditControl;
             SpinEditExt spinExt = spinEdit.Controls[0] as SpinEditExt;
            if (spinEdit != null)
            {
                SettingParameterControl settingParameterCntrl = spinEdit.Parent as SettingParameterControl;
                if (settingParameterCntrl != null)
                {
                    string paramCode = settingParameterCntrl.SettingCodeLabel.Text;

                    // fix for issue DIDT00239796

                    if (currentParameter == null || currentParameter != paramCode)
                    {
                        currentParameter = paramCode;
                        object safetyObj = hmiPresenter.SendPerformActionRequest("GetSafetyMessage", paramCode);
                        if (safetyObj != null)
                        {
                            object[] safetyArr = safetyObj as object[];
                            if (safetyArr != null && safetyCheckDone == false && safetyArr.Length == 4)
                            {
                                string cancel_button = safetyArr[1].ToString();
                                string btn_type = safetyArr[2].ToString();
                                object[] contextArr = safetyArr[3] as object[];
                                if (contextArr != null && contextArr.Length == 3)
                                {
                                    string message = contextArr[0].ToString();
                                    string title = contextArr[1].ToString();

                                    SafetyParams safetyArgs = new SafetyParams((SafetyParams.eSafetyType)
                                                     Enum.Parse(typeof(SafetyParams.eSafetyType), contextArr[2].ToString()),
                                                     title,
                                                     SafetyParams.ePopupButtonType.NONE,
                                                     btn_type,
                                                     cancel_button,
                                                     message,
                                                     string.Empty);

                                    object[] results = functionManager.DisplayComplexDialogBoxNoBorder("SafetyWarningDialogId",
                                                                                                       new object[] { safetyArgs });
                                    if (results != null && results.Length >= 1)
                                    {
                                        // Close button was pressed
                                        int dialogResult = (int)results[0];
                                        if (dialogResult == 0) // Close buttons gettting pressed
                                        {
                                            safetyCheckDone = false;
                                            currentParameter = null;
                                            settingParameterCntrl.SettingCodeLabel.Select();
                                            // On Close the arrows are hidden and the value goes
                                            // through numUpDown_Validated, which also clears the
                                            // pen icon and the acceptance.
                                            spinExt.Visible = false;
                                            numUpDown_Validated(sender, e);
                                        }
                                        else if (dialogResult == 1) // ok button
                                        {
                                            safetyCheckDone = true;
                                            // Returning after acceptance leaves the arrows as
                                            // GotFocus left them.
                                            return;

                                        }

                                    }
                                }

                            }
                        }
                    }
                }
                else
                {
                    // Runs only when the spin control's parent is not a setting row; the arrows
                    // are then shown without any safety check.
                    spinExt.Visible = true;
                       
                }


            }


        }


       
        /// <summary>
        /// Sends the current value under "numUpDown_OnDecrement"; the presenter's reply replaces
        /// the field text, and a null reply empties it. Unlike TextChanged, this only notifies the
        /// presenter of a validated-state flip and leaves PenIconVisible unchanged.
        /// </summary>
        void numUpDown_OnDecrement(object sender, EventArgs<string> e)
        {
            SpinEditControl spinContol = sender as SpinEditControl;
            if (spinContol != null)
            {
                SettingParameterControl settingParameterCntrl = spinContol.Parent as SettingParameterControl;
                if (settingParameterCntrl != null)
                {
                    string codeText = settingParameterCntrl.SettingCodeLabel.Text;
                    string participatingValue = spinContol.Value;
                    object[] paramArray = new object[] { codeText, participatingValue };
                    object acceptedValue = hmiPresenter.SendPerformActionRequest("numUpDown_OnDecrement", paramArray);
                    spinContol.Value = acceptedValue != null ? acceptedValue.ToString() : string.Empty;
                    if (settingParameterCntrl.PenIconVisible == spinContol.ControlValidated)//defect fix DIDT00242706
                    {
                        hmiPresenter.SendSetInfoRequest("settingParamControl_ControlValidatedChanged", new object[] { codeText, spinContol.ControlValidated });
                    }
                }
               
            }
                  

        }

        /// <summary>
        /// Same exchange as numUpDown_OnDecrement under "numUpDown_OnIncrement". The first line
        /// casts the sender and its parent directly, so it expects a spin control inside a setting
        /// row.
        /// </summary>
        void numUpDown_OnIncrement(object sender, EventArgs<string> e)
        {
            string codeText = ((sender as SpinEditControl).Parent as SettingParameterControl).SettingCodeLabel.Text;
            string participatingValue = (sender as SpinEditControl).Value;
            object[] paramArray = new object[] { codeText, participatingValue };
            object acceptedValue = hmiPresenter.SendPerformActionRequest("numUpDown_OnIncrement", paramArray);
            (sender as SpinEditControl).Value = acceptedValue != null ? acceptedValue.ToString() : string.Empty ;
            //Fix for DIDT00242706
            SpinEditControl spinControl = sender as SpinEditControl;
            if (spinControl != null)
            {
                SettingParameterControl settingParameterCntrl = spinControl.Parent as SettingParameterControl;
                if (settingParameterCntrl != null)
                {
                    if (settingParameterCntrl.PenIconVisible == spinControl.ControlValidated)
                    {
                        hmiPresenter.SendSetInfoRequest("settingParamControl_ControlValidatedChanged", new object[] { codeText, spinControl.ControlValidated });
                    }
                }
            }
         

        }
       

        /// <summary>
        /// Arrow visibility follows focus: they are hidden here and shown again in
        /// numUpDown_GotFocus.
        /// </summary>
        void numUpDown_LostFocus(object sender, EventArgs e)
        {
            SpinEditExt spnEdit = (sender as SpinEditControl).Controls[0] as SpinEditExt;
            
            spnEdit.Visible = false;
        }

        void numUpDown_GotFocus(object sender, EventArgs e)
        {
             SpinEditExt spnEdit = (sender as SpinEditControl).Controls[0] as SpinEditExt;
            spnEdit.Visible = true;
         
        }


        /// <summary>
        /// When an item is selected, sends it with false as the third element and clears the safety
        /// acceptance. A box with no selection sends nothing but still queues the style reset.
        /// </summary>
        void cmbBox_Validated(object sender, EventArgs e)
        {
            ComboBox psComboBox = sender as ComboBox;
            if (psComboBox != null)
            {
                SettingParameterControl settingParameterCntrl = psComboBox.Parent as SettingParameterControl;
                if (settingParameterCntrl != null)
                {
                    string paramCode = settingParameterCntrl.SettingCodeLabel.Text;
                    if (psComboBox.SelectedItem != null)
                    {
                        string participatingValue = psComboBox.SelectedItem.ToString();
                        object[] paramArray = new object[] { paramCode, participatingValue, false };
                        hmiPresenter.SendPerformActionRequest("settingParamControl_Validated", paramArray);
                        safetyCheckDone = false;
                    }
                        // Queued with BeginInvoke, so it runs after the current event. When
                        // reached from SelectionChangeCommitted the box normally still has focus,
                        // so UpdateComboBoxDropDownStyle keeps DropDownList until a later
                        // Validated call.
                        BeginInvoke(new UpdateComboBoxDropDownStyleDelegate(UpdateComboBoxDropDownStyle), psComboBox, ComboBoxStyle.Simple);
                    }


                }
            }
        /// <summary>
        /// GetNextControl with forward true returns the next control in tab order within
        /// settingsFLPanel. The explicit cast throws if that control is not a setting row.
        /// </summary>
        private void TransferFocusToNextControl(SettingParameterControl currentControl)
        {
            SettingParameterControl nextControl = (SettingParameterControl)settingsFLPanel.GetNextControl(currentControl, true);
            if (nextControl != null)
            {
                nextControl.Focus();
            }
        }

        /// <summary>
        /// The target style is applied only after focus has settled, because the call always
        /// arrives through BeginInvoke.
        /// </summary>
        private void UpdateComboBoxDropDownStyle(ComboBox psComboBox, ComboBoxStyle comboBoxDropDownStyle)
        {
            if (!psComboBox.Focused)//Defect DIDT00231728: the style is only changed while the combo box is not focused
            {
                psComboBox.DropDownStyle = comboBoxDropDownStyle;
            }
        }

        /// <summary>
        /// Return sends the selection with true as the third element, and focus moves to the code
        /// label even when nothing is selected. Other keys get the default combo box handling.
        /// </summary>
        void cmbBox_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.KeyCode == System.Windows.Forms.Keys.Return)
                           {
                               ComboBox psComboBox = sender as ComboBox;
                               if (psComboBox != null)
                               {
                                   SettingParameterControl settingParameterCntrl = psComboBox.Parent as SettingParameterControl;
                                   if (settingParameterCntrl != null)
                                   {
                                       string paramCode = settingParameterCntrl.SettingCodeLabel.Text;
                                       if (psComboBox.SelectedItem != null)
                                       {
                                           string participatingValue = psComboBox.SelectedItem.ToString();
                                           object[] paramArray = new object[] { paramCode, participatingValue, true };
                                           hmiPresenter.SendPerformActionRequest("settingParamControl_Validated", paramArray);
                                       }
                                       
                                       TransferFocusToControlCode(settingParameterCntrl);

                                   }
                               }
                           }
         }
        void cmbBox_GotFocus(object sender, EventArgs e)
        {
            ComboBox psComboBox = sender as ComboBox;
            if (psComboBox != null)
            {
                // DropDownList while focused, so only listed enum values can be picked. Deferred
                // until the click that focused the box is handled: the change replaces its text box.
                BeginInvoke(new UpdateComboBoxDropDownStyleDelegate((comboBox, style) => comboBox.DropDownStyle = style), psComboBox, ComboBoxStyle.DropDownList);
            }
        }
        #region events

        /// <summary>
        /// Opens the selection dialog for MonitoringGroup. A boxed int in result[0] adds nothing;
        /// otherwise the first element of result[0] must be the list of selected codes. A presenter
        /// reply that is not the dictionary type becomes null through as and adds nothing. Nothing
        /// happens until kernel and functionManager are set.
        /// </summary>
        private void btnMonitoringParamAdd_Click(object sender, EventArgs e)
        {
            Dictionary<string, ParameterControlInfo> monitoringParamDictData = new Dictionary<string, ParameterControlInfo>();
            object[] intialData = new object[] { MonitoringGroup };
            if (kernel != null && functionManager != null)
            {
                object[] result = functionManager.DisplayComplexDialogBox(_ParamSelectDialogId, intialData);
                List<string> selectedParams = new List<string>();
                if (!(result[0] is int) && ((object[])result[0])[0] != null)
                {
                    selectedParams = ((object[])result[0])[0] as List<string>;
                    if (selectedParams != null)
                    {
                        monitoringParamDictData = hmiPresenter.SendPerformActionRequest("MonitoringAddButtonClick", selectedParams) as Dictionary<string, ParameterControlInfo>;
                    }
                }
                if (monitoringParamDictData != null)
                {
                    foreach (var keyValuePair in monitoringParamDictData)
                    {
                        AddMonitoringParameterToPanel(keyValuePair.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the monitoring add button, using SettingGroup and "SettingAddButtonClick".
        /// Selected codes already shown are refreshed rather than duplicated.
        /// </summary>
        private void btnSettingsParamAdd_Click(object sender, EventArgs e)
        {
            Dictionary<string, ParameterControlInfo> settingsParamDictData = new Dictionary<string, ParameterControlInfo>();
            object[] intialData = new object[] { SettingGroup };
            if (kernel != null && functionManager != null)
            {
                object[] result = functionManager.DisplayComplexDialogBox(_ParamSelectDialogId, intialData);
                List<string> selectedParams = new List<string>();
                if (!(result[0] is int) && ((object[])result[0])[0] != null)
                {
                    selectedParams = ((object[])result[0])[0] as List<string>;
                    if (selectedParams != null)
                    {
                        settingsParamDictData = hmiPresenter.SendPerformActionRequest("SettingAddButtonClick", selectedParams) as Dictionary<string, ParameterControlInfo>;
                    }
                }
                if (settingsParamDictData != null)
                {
                    foreach (var keyValuePair in settingsParamDictData)
                    {
                        AddSettingParameterToPanel(keyValuePair.Value);
                    }
                }
            }
        }
    #endregion events

        /// <summary>
        /// function to initialize the Panel
        /// </summary>
      
       private void InitializePanel()
        {
            // InitializeData runs first because it sets userIsObserver and functionManager, which
            // the row builders and add buttons depend on.
            InitializeData();
            InitializeMonitoringPanel();
            InitializeSettingPanel();
            InitializeIOPanel();

              // The ControlRemoved handlers are attached only after the initial rows exist.
              RegisterEvents();
        }

        void RegisterEvents()
      {
          this.settingsFLPanel.ControlRemoved+=new ControlEventHandler(settingsFLPanel_ControlRemoved);
          this.monitoringFLPanel.ControlRemoved += new ControlEventHandler(monitoringFLPanel_ControlRemoved);
      }

      /// <summary>
      /// Each removed monitoring row is reported to the presenter by its code text. Every child
      /// removed from this panel must be a parameterControl, or entry is null.
      /// </summary>
      void monitoringFLPanel_ControlRemoved(object sender, ControlEventArgs e)
      {
          parameterControl entry = (e.Control) as parameterControl;
          hmiPresenter.SendPerformActionRequest("UnRegisterMonitoringParametersEvents", entry.ParamCodeText);

      }

       /// <summary>
       /// Each removed setting row is reported to the presenter by its code text. Every child
       /// removed from this panel must be a SettingParameterControl.
       /// </summary>
       void settingsFLPanel_ControlRemoved(object sender, ControlEventArgs e)
       {
           SettingParameterControl entry = (e.Control) as SettingParameterControl;
           hmiPresenter.SendPerformActionRequest("UnRegisterSettingParametersEvents", entry.ParamCodeText);
           // Clearing currentParameter lets the next row entered show its safety prompt, even if
           // the removed parameter is added again.
           currentParameter = null;
       }

       /// <summary>
       /// function to Initialize the IO Panel
       /// </summary>
      
       private void InitializeIOPanel()
        {
            // Here the cast happens before the null check. Casting a null reply gives null, so no
            // rows are added.
            Dictionary<string, ParameterControlInfo> ioParamDictData = (Dictionary<string, ParameterControlInfo>)hmiPresenter.SendGetInfoRequest("InitializeIOPanel");

            if (ioParamDictData != null)
            {
                foreach (var keyvaluePair in ioParamDictData)
                {
                    AddIOParameterToPanel(keyvaluePair.Value);


                }
            }
        }

      /// <summary>
        /// funtion to add the parameter to IO panel
        /// </summary>
        /// <param name="paramInfo">parameters info</param>
     
        private void AddIOParameterToPanel(ParameterControlInfo paramInfo)
        {
            // Off the UI thread it re-enters itself through Invoke and blocks until the row is
            // added.
            if (this.InvokeRequired)
            {
                UpdateUIHandler updateUIHandler = new UpdateUIHandler(AddIOParameterToPanel);
                Invoke(updateUIHandler, new object[] { paramInfo });
            }
            else
            {
                string controlKey = IOParameterControlID + paramInfo.paramCodeText;
                if (!ioFLPanel.Controls.ContainsKey(controlKey) && !paramInfo.paramAssignmentRemoved)
                {
                    LITerminalParameterControl newIOParamCntrl = new LITerminalParameterControl();
                    // IO rows are named with the prefixed key, so the ContainsKey lookup in
                    // UpdateIOParameterInPanel finds them.
                    newIOParamCntrl.Name = controlKey;
                    newIOParamCntrl.ParamCodeText = paramInfo.paramCodeText;
                    newIOParamCntrl.ParamLongLabelText = paramInfo.paramLongLabelText;
                    newIOParamCntrl.ParamAssignmentText = paramInfo.paramAssignment;
                    newIOParamCntrl.ParamActivationLabelText = paramInfo.paramAssignmentState;
                    newIOParamCntrl.LIActivatationState = paramInfo.LIActivateState;
                    ioFLPanel.Controls.Add(newIOParamCntrl);
                }
            }
        }




        /// <summary>
        /// function to initialize the panel data
        /// </summary>
    
        private void InitializeData()
        {
            // When present, the "Initialize" reply must be a boxed bool. A null reply leaves
            // userIsObserver false and the add buttons enabled.
            object masterPanelData = hmiPresenter.SendGetInfoRequest("Initialize");
            if (masterPanelData != null)
            {
                userIsObserver = (bool)masterPanelData;
                if (userIsObserver == true)
                {
                    this.btnMonitoringParamAdd.Enabled = false;
                    this.btnSettingsParamAdd.Enabled = false;
                }
            }
            // kernel must be set by this point; the add buttons and safety dialogs use the brick
            // resolved here.
            this.functionManager = kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(_FunctionManagerBrickPath);
                        
        }

       /// <summary>
       /// Whichever of Unload or DestroyLayout runs first detaches the value-control handlers, and
       /// the other skips that step. The base call runs in both.
       /// </summary>
       public override void Unload()
       {
           if (layOutDestroyed == false)
           {
               UnRegisterEvents();
               layOutDestroyed = true;
           }
           base.Unload();
       }

       public override void DestroyLayout()
       {
           if (layOutDestroyed == false)
           {
               UnRegisterEvents();
               layOutDestroyed = true;
           }
           base.DestroyLayout();
       }

       /// <summary>
       /// Walks every setting row and removes the handlers that AddSettingParameterToPanel
       /// attached. Removing with new delegate instances works because C# delegates compare equal
       /// when their target and method match. The GetType equality tests match only exact ComboBox
       /// and SpinEditControl children.
       /// </summary>
       private void UnRegisterEvents()
       {
           foreach (object settingControl in settingsFLPanel.Controls)
           {
               SettingParameterControl intenrnalCtrl;
               if ((intenrnalCtrl = settingControl as SettingParameterControl) != null)
               {
                   foreach (Control iterator in intenrnalCtrl.Controls)
                   {
                       if (iterator.GetType() == typeof(ComboBox))
                       {
                           ComboBox CtrlCmbBox = iterator as ComboBox;
                           if (CtrlCmbBox != null)
                           {
                               CtrlCmbBox.GotFocus -= new EventHandler(cmbBox_GotFocus);
                               CtrlCmbBox.KeyDown -= new KeyEventHandler(cmbBox_KeyDown);
                               CtrlCmbBox.Validated -= new EventHandler(cmbBox_Validated);
                               CtrlCmbBox.Enter -= new EventHandler(cmbBox_Enter);
                               CtrlCmbBox.SelectionChangeCommitted -= new EventHandler(cmbBox_SelectionChangeCommitted);
                           }
                       }
                       if (iterator.GetType() == typeof(SpinEditControl))
                       {
                           SpinEditControl CtrlSpinEdit = iterator as SpinEditControl;
                           if (CtrlSpinEdit != null)
                           {
                               CtrlSpinEdit.GotFocus -= new EventHandler<EventArgs>(numUpDown_GotFocus);
                               CtrlSpinEdit.LostFocus -= new EventHandler(numUpDown_LostFocus);
                               CtrlSpinEdit.OnIncrement -= new EventHandler<EventArgs<string>>(numUpDown_OnIncrement);
                               CtrlSpinEdit.OnDecrement -= new EventHandler<EventArgs<string>>(numUpDown_OnDecrement);
                               CtrlSpinEdit.Enter -= new EventHandler(numUpDown_Enter);
                               CtrlSpinEdit.Validated -= new EventHandler(numUpDown_Validated);
                               CtrlSpinEdit.TextChanged -= new EventHandler<EventArgs>(numUpDown_TextChanged);

                               PSTextBox psTextBox = CtrlSpinEdit.Controls[1] as PSTextBox;
                               if (psTextBox != null)
                               {
                                   psTextBox.KeyDown -= new System.Windows.Forms.KeyEventHandler(psTextBox_KeyDown);
                               }
                               SpinEditExt spinExt = CtrlSpinEdit.Controls[0] as SpinEditExt;
                               if (spinExt != null)
                               {
                                   spinExt.KeyDown -= new System.Windows.Forms.KeyEventHandler(spinEdit_KeyDown);

                               }
                           }
                       }

                   }
               }
           }
       }



    }

    }
