/*
 * Shows a dialog that lists the device parameters of one group and returns the IDs the user picks.
 * The group name arrives as the first user-data item. SetUserData resolves the drive's parameter
 * model and fills a flat tree with one "Id: long label" node per parameter. It then works out
 * which parameters are already present and grays their nodes. Selecting a non-gray node enables
 * the add button; add or double-click runs ValidateDialog, which matches the selected node text
 * back to parameters and stores the new IDs in Result, while cancel stores a cancel marker. A
 * search box steps through the nodes whose text contains the typed string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DD.SysDev.Architecture;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.DialogBox;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using Syncfusion.Windows.Forms.Tools;
using TreeNodeAdv = Syncfusion.Windows.Forms.Tools.TreeNodeAdv;
using Syncfusion.Drawing;
using DD.SysDev;
using KernelInterfaces.DomainsArchitecture;

namespace ATV31OperatePanel
{
    public class ParamSelectParameterDialog : PSDialogBoxGeneric
    {
        private TextBox txtBoxSearch;
        private Button btnFindNext;
        private PSTreeViewAdvn psTreeView;
        private Button btnCancel;
        private Button btnAddOrSelect;
        private Label lblSearch;

        /// <summary>
        /// list of searched Node.
        /// </summary>
        private readonly List<TreeNodeAdv> searchNodeList = new List<TreeNodeAdv>();

        /// <summary>
        /// boolean for search next.
        /// </summary>
        private bool searchTextChanged;

        /// <summary>
        /// this variable stores the value of no of times the text is searched.
        /// </summary>
        private int searchParameterCount;
        /// <summary>
        /// Parameters shown in the tree, in node order; SetUserData fills it, and ValidateDialog
        /// matches node text against it.
        /// </summary>
        private IList<IParameter> supportedParamList;
        /// <summary>
        /// Resolved the first time it is needed, then reused by later SetUserData and
        /// UpdateExistingParameterList calls.
        /// </summary>
        private ParametersManagerBrick provider;
        /// <summary>
        /// Compared with the group name from user data to choose monitoring mode; SettingGroup
        /// chooses settings mode.
        /// </summary>
        private string MonitoringGroup = "CanOpen_Monitoring";
        private string Persisted_Moitoring_Param = "OperateMonitoringParameters";
        private string Default_Moitoring_Param = "OperateMonitoringParameters";
        private const string SPDParamID = "MonitoredParameter";
        /// <summary>
        /// Monitoring parameters already persisted; ValidateDialog skips these, and
        /// UpdateSelectedNodesColor grays their nodes through the ID list below.
        /// </summary>
        private List<IParameter> existingMonitoringParamList;
        private List<string> existingMonitoringParamsID;

        private string SPDGroup = "MonitoringDataSources.TVMonitoring.SPD";
        private const string RPIParamID = "Settings_2";
        private string SettingGroup = "ParametersListDataSources.TVPS3.Settings";
        /// <summary>
        /// Settings parameters whose OperateVisible attribute is true, so they are treated as
        /// already shown.
        /// </summary>
        private List<IParameter> existingSettingParamList;
        private List<string> existingSettingParamsID;

       private const string deviceModelName = "DeviceParameters";
        private const string OperateVisibleAttributeName = "OperateVisible";
        /// <summary>
        /// Text color that marks a node as already present; AfterSelect keeps the add button
        /// disabled for such a node.
        /// </summary>
        private readonly Color _selectedNodeColor = Color.Gray;
        private const string LongLabelAttributeName = "LongLabel";
        /// <summary>
        /// Mode switch taken from user data. Any value other than the two group names leaves every
        /// node uncolored, and ValidateDialog then never sets Result.
        /// </summary>
        string groupSupported = string.Empty;
        private const string MODEL_PATH = "ATV31#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";
        /// <summary>
        /// Default drive name, used unless SetCurrentDriveInformation finds a sub-device ending in
        /// "31".
        /// </summary>
        string driveName = "DriveAtv312";

        /// <summary>
        /// Initializes a new instance of the <see cref="ParamSelectParameterDialog"/> class.
        /// </summary>
        public ParamSelectParameterDialog()
        {
            InitializeComponent();
            // Wired after InitializeComponent so the controls already exist; the other handlers
            // are attached inside InitializeComponent.
            txtBoxSearch.KeyDown += txtBoxSearch_KeyDown;
            psTreeView.DoubleClick += psTreeView_DoubleClick;
            psTreeView.AfterSelect += psTreeView_AfterSelect;
           
        }

        /// <summary>
        /// Scans the system device's sub-device keys and switches driveName at the first key that
        /// ends with "31". The name never switches back, so a later call cannot restore the
        /// default.
        /// </summary>
        private void SetCurrentDriveInformation()
        {
            IDeviceBrick SystemDeviceProvider = kernel.ElementsProvider.GetElement<DeviceBrick>(MODEL_PATH);
            if (SystemDeviceProvider.SubDevices.Count > 0)
            {
                foreach (string subDevice in SystemDeviceProvider.SubDevices.Keys)
                {
                    if (subDevice.EndsWith("31"))
                    {
                        driveName = "DriveAtv31";
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole tree for the group named in userData[0], so it must run before the
        /// dialog is used. A null userData leaves the tree untouched.
        /// </summary>
        public override void SetUserData(params object[] userData)
        {            
            base.SetUserData(userData);

            if (userData == null)
                return;
            // Runs before the model path is built, because the path embeds driveName.
            SetCurrentDriveInformation();      
            // Stays disabled until AfterSelect sees a selection that is not grayed.
            btnAddOrSelect.Enabled = false;
            groupSupported = userData[0].ToString();
            if (provider == null)
            {
                // For example, with driveName "DriveAtv31" this gives
                // "ATV31#DEV#DriveAtv31#DeviceModule.CD.ParameterModel".
                string modelPath = "ATV31#DEV#" + driveName + "#DeviceModule.CD.ParameterModel";
                provider = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(modelPath);
            }
            if (provider != null)
            {
                supportedParamList = provider.GetModel(deviceModelName).GetGroup(groupSupported).GetParameters() as List<IParameter>;
                // In monitoring mode the SPD parameter, which lives in a separate group, is
                // appended so it appears as the last node.
                if (groupSupported == MonitoringGroup)
                {
                    IParameter SPD = provider.GetModel(deviceModelName).GetGroup(SPDGroup).GetParameter(SPDParamID);
                    if (SPD != null)
                    {
                        supportedParamList.Add(SPD);
                    }
                }
            }
            //Prepare List of parameters to be actually shown inside Select Parameter dialog
            if (groupSupported == SettingGroup)
            {
                IParameter RPI = provider.GetModel(deviceModelName).GetGroup(groupSupported).GetParameter(RPIParamID);
                if (RPI != null && supportedParamList.Contains(RPI))
                {
                    supportedParamList.Remove(RPI);
                }
            }

            psTreeView.Nodes.Clear();
            foreach (IParameter parameterHosted in supportedParamList)
            {
                var node = new TreeNodeAdv();
                IAttribute longlabel = parameterHosted.GetAttribute(LongLabelAttributeName);
                string NodelongLabel = "";
                if (longlabel != null)
                {
                    NodelongLabel = longlabel.AsString();
                }
                // For example, Id "P1" with long label "Speed" gives "P1: Speed". ValidateDialog
                // and UpdateSelectedNodesColor split on ':' to get the Id back, so an Id that
                // contains ':' would not match.
                if (!string.IsNullOrEmpty(NodelongLabel))
                {
                    node.Text = parameterHosted.Id + ": " + NodelongLabel;
                }
                else
                {
                    node.Text = parameterHosted.Id;
                }
                psTreeView.Nodes.Add(node);
            }
            // The existing-ID lists must be rebuilt before coloring, because
            // UpdateSelectedNodesColor reads them.
            UpdateExistingParameterList();
            UpdateSelectedNodesColor();
            if (psTreeView.Nodes.Count > 0)
            {
                psTreeView.SelectedNode = psTreeView.Nodes[0];
            }
            // Multi-selection lets several parameters be added in one go. With HideSelection off
            // and the highlight brush as the inactive background, the selection looks the same
            // when the tree loses focus.
            psTreeView.SelectionMode = TreeSelectionMode.MultiSelectAll;
            psTreeView.HideSelection = false;
            var info = new BrushInfo(SystemColors.Highlight);
            psTreeView.InactiveSelectedNodeBackground = info;
        }

        /// <summary>
        /// Rebuilds the lists of parameters that count as already present. In monitoring mode these
        /// are members of the monitoring or SPD group that also appear in the persisted group. In
        /// settings mode they are settings whose OperateVisible attribute is true.
        /// </summary>
        private void UpdateExistingParameterList()
        {
            // New lists on each call drop stale entries; the lists for the mode not in use stay
            // empty.
            existingMonitoringParamList = new List<IParameter>();
            existingMonitoringParamsID = new List<string>();
            existingSettingParamList = new List<IParameter>();
            existingSettingParamsID = new List<string>();
            if (groupSupported == MonitoringGroup)
            { 
                if (provider == null)
                {
                    provider = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(string.Format(MODEL_PATH, kernel.DomainId));
                }
                if (provider != null)
                {
                    List<IParameter> monitoringGroupParams = provider.GetModel(deviceModelName).GetGroup(MonitoringGroup).GetParameters() as List<IParameter>;
                    List<IParameter> persistedParams = provider.GetModel(deviceModelName).GetGroup(Persisted_Moitoring_Param).GetParameters() as List<IParameter>;
                   

                    // Keeps only monitoring parameters that are also in the persisted group.
                    foreach (IParameter parameter in monitoringGroupParams)
                    {
                        if (persistedParams.Contains(parameter))
                        {
                            existingMonitoringParamList.Add(parameter);
                        }
                    }
                    // SPD-group parameters are checked against the same persisted group, so the
                    // appended SPD node can be grayed too.
                    List<IParameter> spdGroupParams = provider.GetModel(deviceModelName).GetGroup(SPDGroup).GetParameters() as List<IParameter>;
                    foreach (IParameter parameter in spdGroupParams)
                    {
                        if (persistedParams.Contains(parameter))
                        {
                            existingMonitoringParamList.Add(parameter);
                        }
                    }
                }
                // Builds the ID list without duplicates, because a parameter could be collected
                // from both groups.
                foreach (IParameter param in existingMonitoringParamList)
                {
                    if (!existingMonitoringParamsID.Contains(param.Id))
                    {
                        existingMonitoringParamsID.Add(param.Id);
                    }
                }
            }
            else if (groupSupported == SettingGroup)
            {
               if (provider == null)
                {
                    provider = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(string.Format(MODEL_PATH, kernel.DomainId));
                }
                if (provider != null)
                {
                    List<IParameter> settingsGrpParList = provider.GetModel(deviceModelName).GetGroup(SettingGroup).GetParameters() as List<IParameter>;


                    // A missing OperateVisible attribute counts as not visible, so that parameter
                    // stays selectable.
                    foreach (IParameter parameter in settingsGrpParList)
                    {
                        IAttribute visibility = parameter.GetAttribute(OperateVisibleAttributeName);
                        if (visibility != null && visibility.AsBoolean())
                        {
                            existingSettingParamList.Add(parameter);
                        }
                    }
                }
                foreach (IParameter param in existingSettingParamList)
                {
                    if (!existingSettingParamsID.Contains(param.Id))
                    {
                        existingSettingParamsID.Add(param.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Only the primary SelectedNode's color is checked. The add button is enabled when
        /// something is selected and that node is not gray.
        /// </summary>
        private void psTreeView_AfterSelect(object sender, EventArgs e)
        {
            if (psTreeView.SelectedNodes.Count > 0 && psTreeView.SelectedNode.TextColor != _selectedNodeColor)
            {
                btnAddOrSelect.Enabled = true;
                return;
            }
            btnAddOrSelect.Enabled = false;
        }

        /// <summary>
        /// Routes a double-click to the add path by passing btnAddOrSelect as the sender. Any
        /// exception is swallowed, so a failure leaves the dialog open.
        /// </summary>
        private void psTreeView_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (psTreeView.SelectedNode != null)
                    btnAddOrSelect_Click(btnAddOrSelect, EventArgs.Empty);
            }
            catch
            {
            }
        }

        /// <summary>
        /// TxtBoxSearch_KeyDown
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">KeyEventArgs e</param>
        private void txtBoxSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter starts the search directly, even when the Find Next button is disabled because
            // the text is empty.
            if (e.KeyCode == Keys.Return)
            {
                btnFindNext_Click(null, null);
            }
        }

        /// <summary>
        /// Both buttons get DialogResult.Cancel, and both Click events go to btnAddOrSelect_Click,
        /// which tells them apart by sender.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ParamSelectParameterDialog));
            TreeNodeAdvStyleInfo treeNodeAdvStyleInfo1 = new TreeNodeAdvStyleInfo();
            lblSearch = new Label();
            txtBoxSearch = new TextBox();
            btnFindNext = new Button();
            btnCancel = new Button();
            btnAddOrSelect = new Button();
            psTreeView = new PSTreeViewAdvn();
            ((ISupportInitialize)psTreeView).BeginInit();
            SuspendLayout();
            // 
            // lblSearch
            // 
            resources.ApplyResources(lblSearch, "lblSearch");
            lblSearch.Name = "lblSearch";
            // 
            // txtBoxSearch
            // 
            resources.ApplyResources(txtBoxSearch, "txtBoxSearch");
            txtBoxSearch.Name = "txtBoxSearch";
            txtBoxSearch.TextChanged += new EventHandler(txtBoxSearch_TextChanged);
            // 
            // btnFindNext
            // 
            resources.ApplyResources(btnFindNext, "btnFindNext");
            btnFindNext.Image = ATV31OperatePanel.Properties.Resources.find_next;
            btnFindNext.Name = "btnFindNext";
            btnFindNext.UseVisualStyleBackColor = true;
            btnFindNext.Click += new EventHandler(btnFindNext_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnAddOrSelect_Click);
            // 
            // btnAddOrSelect
            // 
            btnAddOrSelect.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(btnAddOrSelect, "btnAddOrSelect");
            btnAddOrSelect.Name = "btnAddOrSelect";
            btnAddOrSelect.UseVisualStyleBackColor = true;
            btnAddOrSelect.Click += new EventHandler(btnAddOrSelect_Click);
            // 
            // psTreeView
            // 
            treeNodeAdvStyleInfo1.EnsureDefaultOptionedChild = true;
            psTreeView.BaseStylePairs.AddRange(new StyleNamePair[] { new StyleNamePair("Standard", treeNodeAdvStyleInfo1) });
            psTreeView.HelpTextControl.BorderStyle = BorderStyle.FixedSingle;
            psTreeView.HelpTextControl.Location = (Point)resources.GetObject("psTreeView.HelpTextControl.Location");
            psTreeView.HelpTextControl.Name = "helpText";
            psTreeView.HelpTextControl.Size = (Size)resources.GetObject("psTreeView.HelpTextControl.Size");
            psTreeView.HelpTextControl.TabIndex = (int)resources.GetObject("psTreeView.HelpTextControl.TabIndex");
            psTreeView.HelpTextControl.Text = resources.GetString("psTreeView.HelpTextControl.Text");
            resources.ApplyResources(psTreeView, "psTreeView");
            psTreeView.Name = "psTreeView";
            psTreeView.ToolTipControl.BackColor = SystemColors.Info;
            psTreeView.ToolTipControl.BorderStyle = BorderStyle.FixedSingle;
            psTreeView.ToolTipControl.Location = (Point)resources.GetObject("psTreeView.ToolTipControl.Location");
            psTreeView.ToolTipControl.Name = "toolTip";
            psTreeView.ToolTipControl.Size = (Size)resources.GetObject("psTreeView.ToolTipControl.Size");
            psTreeView.ToolTipControl.TabIndex = (int)resources.GetObject("psTreeView.ToolTipControl.TabIndex");
            psTreeView.ToolTipControl.Text = resources.GetString("psTreeView.ToolTipControl.Text");
            // 
            // ParamSelectParameterDialog
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(btnCancel);
            Controls.Add(btnAddOrSelect);
            Controls.Add(psTreeView);
            Controls.Add(btnFindNext);
            Controls.Add(txtBoxSearch);
            Controls.Add(lblSearch);
            Name = "ParamSelectParameterDialog";
            PSBackColor.AttributeName = "";
            PSBackColor.AttributeType = "";
            PSBackColor.Operation = OperationValue.SetValue;
            PSVisible.AttributeName = "";
            PSVisible.AttributeType = "";
            PSVisible.Operation = OperationValue.SetValue;
            PSWidgetIdentifer.AttributeName = "";
            PSWidgetIdentifer.AttributeType = "";
            PSWidgetIdentifer.Operation = OperationValue.SetValue;
            ((ISupportInitialize)psTreeView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #region Private Methods

        private void btnFindNext_Click(object sender, EventArgs e)
        {
            FindByText();
        }

        /// <summary>
        /// Result is inherited from the base dialog; slot 0 carries the outcome back to the caller.
        /// </summary>
        private void CancelDialog()
        {
            Result[0] = new object[] { "Cancel" };
        }

        /// <summary>
        /// Collects the selected parameters that are not already present, passes true to their
        /// OperateVisible attribute through ChangeFrom, and stores their IDs with "OK" in
        /// Result[0]. With no selected nodes, Result is not touched here.
        /// </summary>
        private void ValidateDialog()
        {
            List<IParameter> selectedParamList = new List<IParameter>();
            List<string> selectedParamListID = new List<string>();
            

            foreach (TreeNodeAdv node in psTreeView.SelectedNodes)
            {
                foreach (IParameter parameterHosted in supportedParamList)
                {
                    // For node text "P1: Speed", splitNode[0] is "P1", which is compared with each
                    // parameter Id.
                    string[] splitNode = node.Text.Split(':');
                    if (groupSupported == MonitoringGroup)
                    {
                        if (parameterHosted.Id == splitNode[0])
                        {
                            // Already-present parameters are skipped, so selecting a grayed node
                            // adds nothing.
                            if (!existingMonitoringParamList.Contains(parameterHosted))
                            {
                                selectedParamList.Add(parameterHosted);
                                selectedParamListID.Add(parameterHosted.Id);
                                IAttribute visibility = parameterHosted.GetAttribute(OperateVisibleAttributeName);
                                if (visibility != null)
                                {
                                    visibility.ChangeFrom(this, true);
                                }
                            }
                        }
                        // Rewritten on every inner pass with the same list object, so after the
                        // loops it holds every ID that was collected.
                        Result[0] = new object[] { selectedParamListID, "OK" };
                    }
                    else if (groupSupported == SettingGroup)
                    {
                        if (parameterHosted.Id == splitNode[0])
                        {
                            if (!existingSettingParamList.Contains(parameterHosted))
                            {
                                selectedParamList.Add(parameterHosted);
                                selectedParamListID.Add(parameterHosted.Id);

                                IAttribute visibility = parameterHosted.GetAttribute(OperateVisibleAttributeName);
                                if (visibility != null)
                                {
                                    visibility.ChangeFrom(this, true);
                                }
                            }
                        }
                        Result[0] = new object[] { selectedParamListID, "OK" };
                    }
                }
            }
            // Recolors from the current existing-ID lists; ValidateDialog does not add to those
            // lists.
            UpdateSelectedNodesColor();
        }

        /// <summary>
        /// Grays the nodes whose Id prefix is in the current mode's existing-ID list. It never
        /// restores other colors, so a grayed node stays gray.
        /// </summary>
        internal void UpdateSelectedNodesColor()
        {
            if (groupSupported == MonitoringGroup)
            {
                foreach (TreeNodeAdv node in psTreeView.Nodes)
                {
                    string[] splitNode = node.Text.Split(':');
                    if (existingMonitoringParamsID.Contains(splitNode[0]))
                    {
                        node.TextColor = _selectedNodeColor;
                    }
                }
            }
            else if (groupSupported == SettingGroup)
            {
                foreach (TreeNodeAdv node in psTreeView.Nodes)
                {
                    string[] splitNode = node.Text.Split(':');
                    if (existingSettingParamsID.Contains(splitNode[0]))
                    {
                        node.TextColor = _selectedNodeColor;
                    }
                }
            }
        }

        #endregion

        #region FindByText and FindNodes and Event Handlers

        /// <summary>
        /// to find the node by text in current tree
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs e</param>
        private void  txtBoxSearch_TextChanged(object sender, EventArgs e)
        {
            txtBoxSearch.ForeColor = Color.Black;
            // Find Next is usable only when there is search text.
            btnFindNext.Enabled = !string.IsNullOrEmpty(txtBoxSearch.Text);
            // Makes the next FindByText run a fresh search instead of stepping to the next match.
            searchTextChanged = true;
        }

        /// <summary>
        /// To search for node with same text
        /// </summary>
        private void FindByText()
        {
            // Each call shows one match and moves searchParameterCount to the next. With 3
            // matches, the first call after typing shows match 0 and sets the count to 1, the
            // second shows 1, the third shows 2 and wraps to 0, and the fourth shows 0 again.
            TreeNodeAdvCollection nodes = psTreeView.Nodes;

            // After the text changes, old matches are discarded; both branches reset the same way.
            if (searchTextChanged && searchNodeList.Count > 0)
            {
                if ((searchParameterCount - 1) < 0)
                {
                    searchParameterCount = 0;
                    searchNodeList.Clear();
                }
                else
                {
                    searchParameterCount = 0;
                    searchNodeList.Clear();
                }
            }

            // A fresh search is run only when the text changed; otherwise the stored matches are
            // reused.
            if (searchParameterCount == 0 && searchTextChanged)
            {
                if (searchNodeList.Count == 0)
                {
                    FindNodes(nodes);
                    if (searchNodeList.Count > 0)
                    {
                        // The tree's fore color reports the result: black when there are matches,
                        // red when there are none.
                        psTreeView.ForeColor = Color.Black;
                        {
                            searchNodeList[searchParameterCount].TreeView.SelectedNode =
                                searchNodeList[searchParameterCount];
                            searchNodeList[searchParameterCount].TreeView.ActiveNode = searchNodeList[searchParameterCount];
                            _ExpandCurrentNode(searchNodeList[searchParameterCount]);
                            searchNodeList[searchParameterCount].TreeView.EnsureVisible(
                                searchNodeList[searchParameterCount].TreeView.ActiveNode);
                        }
                    }
                    else
                    {
                        // With no matches the list stays empty, so later presses do nothing until
                        // the text changes again.
                        psTreeView.ForeColor = Color.Red;
                    }
                }

                // Cleared so that later presses walk the stored matches.
                searchTextChanged = false;
                searchParameterCount = 0;
            }
            else if (searchNodeList.Count > 0)
            {
                searchNodeList[searchParameterCount].TreeView.SelectedNode = searchNodeList[searchParameterCount];
                searchNodeList[searchParameterCount].TreeView.ActiveNode = searchNodeList[searchParameterCount];
                _ExpandCurrentNode(searchNodeList[searchParameterCount]);
                searchNodeList[searchParameterCount].TreeView.EnsureVisible(
                    searchNodeList[searchParameterCount].TreeView.ActiveNode);
            }

            // Moves forward while matches remain, then wraps to the first match.
            if ((searchNodeList.Count - 1) > searchParameterCount)
                searchParameterCount++;
            else
            {
                searchParameterCount = 0;
            }
        }

        /// <summary>
        /// Expand the node currently Focus
        /// </summary>
        /// <param name="node">node</param>
        internal static void _ExpandCurrentNode(TreeNodeAdv node)
        {
            // A hidden node is revealed by climbing to its root and expanding that whole subtree.
            if (!node.IsVisible)
            {
                while (node.Parent != null)
                {
                    node = node.Parent;
                }
                node.ExpandAll();
            }
        }

        /// <summary>
        /// Find the key in the nodes collections
        /// </summary>
        /// <param name="treeNodes">Tree Nodes</param>
        private void FindNodes(TreeNodeAdvCollection treeNodes)
        {
            // Scans only the given collection, not child nodes; SetUserData builds a flat list. An
            // empty search text matches every node, because every string contains "".
            foreach (TreeNodeAdv nod in treeNodes)
            {
                if (nod.Text != null)
                {
                    string name = nod.Text;
                    // An exact match ignoring case under the current culture is tried first, then
                    // a lower-cased substring test.
                    if (name.Equals(txtBoxSearch.Text, StringComparison.CurrentCultureIgnoreCase))
                        searchNodeList.Add(nod);
                    else
                    {
                        if (name.ToLower().Contains(txtBoxSearch.Text.ToLower()))
                            searchNodeList.Add(nod);
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// Shared by add, cancel and double-click, and tells them apart by sender. Any other sender
        /// neither validates nor cancels, but still clears matches and closes the dialog.
        /// </summary>
        private void btnAddOrSelect_Click(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button == btnAddOrSelect)
            {
                ValidateDialog();
            }
            else if (button == btnCancel)
            {
                CancelDialog();
            }
            searchNodeList.Clear();
            CloseDialogBox();
        }      
    }
}
