/*
 * Tests of the parameter-selection dialog. Each test opens its own frame window, clicks a panel's
 * add button, and drives the dialog by pointer steps, direct selection or its buttons. It then
 * checks the rows the window shows. Grey node text marks a parameter the window already shows, and
 * the tests check this both after adding rows and after removing them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DD.SysDev;
using Host;
using ParametersManager.Architecture;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace ATV31OperatePanel.Tests
{
    public class DialogTests
    {
        private static PSTreeViewAdvn Tree(Form dialog)
        {
            return Ui.Find<PSTreeViewAdvn>(dialog, "psTreeView");
        }

        /// <summary>
        /// Takes the text before the first colon, so "rFr: Output frequency" gives "rFr". First
        /// throws InvalidOperationException when no node has that id.
        /// </summary>
        private static TreeNodeAdv Node(Form dialog, string id)
        {
            return Tree(dialog).Nodes.First(node => node.Text.Split(':')[0] == id);
        }

        /// <summary>
        /// Uses the row height TreeViewAdv paints and hit-tests with, Font.Height + 4, and aims at
        /// the middle of the row. With a 13-pixel font a row is 17 pixels, so index 2 gives y = 34
        /// + 8 = 42, and TreeViewAdv.OnMouseDown maps that back to 42 / 17 = 2. The scroll offset
        /// is left out, so the point is right only while the list is scrolled to its top.
        /// </summary>
        private static Point RowOf(Form dialog, string id)
        {
            PSTreeViewAdvn tree = Tree(dialog);
            int rowHeight = tree.Font.Height + 4;
            return new Point(20, tree.Nodes.IndexOf(Node(dialog, id)) * rowHeight + rowHeight / 2);
        }

        private static void Choose(FrameWindow window, string addButton, System.Action<ParamSelectParameterDialog> act)
        {
            Ui.InDialog(() => Ui.Find<Button>(window, addButton).PerformClick(), act);
            Ui.Settle();
        }

        private static void Add(ParamSelectParameterDialog dialog)
        {
            Ui.Find<Button>(dialog, "btnAddOrSelect").PerformClick();
        }

        /// <summary>
        /// A click on LCr and a Ctrl-click on MonitoredParameter add both as rows showing their
        /// values, and on the next opening both nodes are grey.
        /// </summary>
        [Fact]
        public void TwoMonitoringParametersChosenWithCtrlAreAdded()
        {
            using (FrameWindow window = Ui.Open())
            {
                Choose(window, "btnMonitoringParamAdd", dialog =>
                {
                    dialog.SetUserData("CanOpen_Monitoring");
                    Assert.Equal(new[] { "rFr: Output frequency", "LFr: Frequency reference", "LCr: Motor current", "ULn: Mains voltage", "tHr: Motor thermal state", "MonitoredParameter: Motor speed" }, Tree(dialog).Nodes.Select(node => node.Text));
                    // rFr is grey because the window starts with a Monitoring_rFr row. With
                    // nothing selected, Add starts disabled.
                    Assert.Equal(Color.Gray, Node(dialog, "rFr").TextColor);
                    Assert.False(Ui.Find<Button>(dialog, "btnAddOrSelect").Enabled);

                    // The MouseUp handler shows that the click step delivered a release as well as
                    // the mouse-down that TreeViewAdv selects on.
                    bool released = false;
                    Tree(dialog).MouseUp += (sender, e) => released = true;
                    Ui.Pointer(Tree(dialog), RowOf(dialog, "LCr"), "click 1");
                    Assert.True(released);
                    Assert.True(Ui.Find<Button>(dialog, "btnAddOrSelect").Enabled);
                    // Holding Ctrl over the click takes the MultiSelectAll branch, which adds
                    // MonitoredParameter to the selection instead of replacing it.
                    Ui.Pointer(Tree(dialog), RowOf(dialog, "MonitoredParameter"), "keydown ctrl", "click 1", "keyup ctrl");
                    Assert.Equal(2, Tree(dialog).SelectedNodes.Count);
                    Add(dialog);
                });

                Assert.Equal("1.2 A", Ui.Find<parameterControl>(window, "Monitoring_LCr").ParamValueText);
                Assert.Equal("1450 rpm", Ui.Find<parameterControl>(window, "Monitoring_MonitoredParameter").ParamValueText);
                Choose(window, "btnMonitoringParamAdd", dialog =>
                {
                    Assert.Equal(Color.Gray, Node(dialog, "LCr").TextColor);
                    Assert.Equal(Color.Gray, Node(dialog, "MonitoredParameter").TextColor);
                    // A plain click replaces the selection, so only the already shown LCr stays
                    // selected and Add is disabled.
                    Ui.Pointer(Tree(dialog), RowOf(dialog, "ULn"), "click 1");
                    Ui.Pointer(Tree(dialog), RowOf(dialog, "LCr"), "click 1");
                    Assert.False(Ui.Find<Button>(dialog, "btnAddOrSelect").Enabled);
                    dialog.Close();
                });
            }
        }

        /// <summary>
        /// Settings_2 is never listed, and ACC is grey from the window's starting Setting_ACC row.
        /// dEC is selected through the SelectedNode setter, which raises AfterSelect as a click
        /// does, and is then added.
        /// </summary>
        [Fact]
        public void SettingIsAddedAndSettings2IsNeverOffered()
        {
            using (FrameWindow window = Ui.Open())
            {
                Choose(window, "btnSettingsParamAdd", dialog =>
                {
                    Assert.DoesNotContain(Tree(dialog).Nodes, node => node.Text.StartsWith("Settings_2"));
                    Assert.Equal(Color.Gray, Node(dialog, "ACC").TextColor);
                    Tree(dialog).SelectedNode = Node(dialog, "dEC");
                    Add(dialog);
                });

                Assert.Equal("3.0 s", Ui.Find<SpinEditControl>(window, "SettingParam_dEC").Value);
            }
        }

        /// <summary>
        /// The xdotool step clicks button 1 twice, 60 ms apart, which makes a double click; ULn is
        /// added without the Add button.
        /// </summary>
        [Fact]
        public void DoubleClickAddsTheNode()
        {
            using (FrameWindow window = Ui.Open())
            {
                Choose(window, "btnMonitoringParamAdd", dialog => Ui.Pointer(Tree(dialog), RowOf(dialog, "ULn"), "click --repeat 2 --delay 60 1"));

                Assert.Equal("231 V", Ui.Find<parameterControl>(window, "Monitoring_ULn").ParamValueText);
            }
        }

        /// <summary>
        /// Neither Cancel nor closing the dialog adds LCr, so the monitoring panel keeps its two
        /// starting rows.
        /// </summary>
        [Fact]
        public void CancelOrClosingAddsNothing()
        {
            using (FrameWindow window = Ui.Open())
            {
                Choose(window, "btnMonitoringParamAdd", dialog =>
                {
                    Tree(dialog).SelectedNode = Node(dialog, "LCr");
                    Ui.Find<Button>(dialog, "btnCancel").PerformClick();
                });
                Choose(window, "btnMonitoringParamAdd", dialog =>
                {
                    Tree(dialog).SelectedNode = Node(dialog, "LCr");
                    dialog.Close();
                });

                Assert.Equal(2, Ui.Find<FlowLayoutPanel>(window, "monitoringFLPanel").Controls.Count);
            }
        }

        /// <summary>
        /// Every hit has "Mo" in capitals, in "Motor current", "Motor thermal state" and
        /// "MonitoredParameter", so the expected order holds only if the match ignores case. The
        /// fourth click wraps back to LCr.
        /// </summary>
        [Fact]
        public void FindNextSelectsEachMatchInTurnAndWraps()
        {
            using (FrameWindow window = Ui.Open())
            {
                Choose(window, "btnMonitoringParamAdd", dialog =>
                {
                    TextBox search = Ui.Find<TextBox>(dialog, "txtBoxSearch");
                    Button findNext = Ui.Find<Button>(dialog, "btnFindNext");
                    Assert.False(findNext.Enabled);
                    search.Text = "mo";
                    Assert.True(findNext.Enabled);
                    List<string> found = new List<string>();
                    for (int i = 0; i < 4; i++)
                    {
                        findNext.PerformClick();
                        found.Add(Tree(dialog).SelectedNode.Text.Split(':')[0]);
                    }
                    Assert.Equal(new[] { "LCr", "tHr", "MonitoredParameter", "LCr" }, found);

                    search.Text = "zzz";
                    findNext.PerformClick();
                    Assert.Equal(Color.Red, Tree(dialog).ForeColor);
                    search.Text = string.Empty;
                    Assert.False(findNext.Enabled);
                    dialog.Close();
                });
            }
        }

        /// <summary>
        /// The remove button inside a row takes the row off the window. After that, Ui.Find gives
        /// null and the node is listed again in normal colour.
        /// </summary>
        [Fact]
        public void RemovedRowIsOfferedAgain()
        {
            using (FrameWindow window = Ui.Open())
            {
                ((Button)Ui.Find<Control>(window, "Monitoring_LFr").Controls["btnRemoveCtl"]).PerformClick();
                ((Button)Ui.Find<Control>(window, "Setting_ACC").Controls["btnRemoveCtl"]).PerformClick();

                Assert.Null(Ui.Find<Control>(window, "Monitoring_LFr"));
                Assert.Null(Ui.Find<Control>(window, "Setting_ACC"));
                Choose(window, "btnMonitoringParamAdd", dialog =>
                {
                    Assert.NotEqual(Color.Gray, Node(dialog, "LFr").TextColor);
                    dialog.Close();
                });
                Choose(window, "btnSettingsParamAdd", dialog =>
                {
                    Assert.NotEqual(Color.Gray, Node(dialog, "ACC").TextColor);
                    dialog.Close();
                });
            }
        }

        /// <summary>
        /// The dialog lists the drive connected under the system device. Here that drive is loaded
        /// from Drive.xml with ULn removed from its monitoring group and made the only sub-device,
        /// so ULn is not offered.
        /// </summary>
        [Fact]
        public void ModelIsTheConnectedDrives()
        {
            using (FrameWindow window = Ui.Open())
            {
                DeviceBrick systemDevice = window.Kernel.ElementsProvider.GetElement<DeviceBrick>(FrameWindow.SystemDevicePath);
                ParametersManagerBrick atv312 = ParametersManagerBrick.Load(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Drive.xml"));
                atv312.GetModel("DeviceParameters").GetGroup("CanOpen_Monitoring").Remove(atv312.GetModel("DeviceParameters").GetGroup("CanOpen_Monitoring").GetParameter("ULn"));
                window.Kernel.ElementsProvider.Register("ATV31#DEV#DriveAtv312#DeviceModule.CD.ParameterModel", atv312);
                systemDevice.SubDevices.Clear();
                systemDevice.SubDevices.Add("ATV312", atv312);

                Choose(window, "btnMonitoringParamAdd", dialog =>
                {
                    Assert.DoesNotContain(Tree(dialog).Nodes, node => node.Text.StartsWith("ULn"));
                    dialog.Close();
                });
            }
        }
    }
}
