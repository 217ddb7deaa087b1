/*
 * Drives the opened panel through its presenter as the drive side would: Send wraps a value in an
 * EventInfo keyed by an info id and passes it to SetMessagesFromExternal, then each test reads the
 * controls back by name. The tests cover value and terminal updates; the ForcedLocal, GETTING_OFF,
 * SYNC_MODE_CHANGED and REFERESH_DRIVE messages; delivery from a worker thread; messages that must
 * change nothing; an asynchronous request reaching the parameter model; and a window that is
 * closed with its layout destroyed. Observer windows are checked to ignore terminal changes and
 * keep settings disabled.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ATV31OperateCommonUtilities;
using Host;
using KernelInterfaces.ClassMetadata;
using UIMessagesLibrary;
using Xunit;

namespace ATV31OperatePanel.Tests
{
    public class UpdateTests
    {
        /// <summary>
        /// Adds nothing to EventInfo; SubclassOrOtherMessageChangesNothing sends one to show a
        /// message of a subclass type is not applied.
        /// </summary>
        private class DerivedEventInfo : EventInfo
        {
        }

        private static void Send(FrameWindow window, string infoId, object value)
        {
            // The assertions after a Send run without Settle, so on the test thread the update is
            // expected to be applied before the call returns.
            window.Presenter.SetMessagesFromExternal(new UiEventMessage[] { new EventInfo { InfoId = infoId, Value = value } });
        }

        private static ParameterControlInfo Input(string code, string assignment, int state, bool removed = false)
        {
            // A state of 1 gives the "Active" text; any other number gives "Inactive", while
            // LIActivateState keeps the raw number.
            return new ParameterControlInfo { Id = "IOTerminal_" + code, paramCodeText = code, paramLongLabelText = "Logic input", paramAssignment = assignment, paramAssignmentState = state == 1 ? "Active" : "Inactive", LIActivateState = state, paramAssignmentRemoved = removed };
        }

        private static Color Light(FrameWindow window, string code)
        {
            // The back color of the child named LIActiveStatus is the input's light.
            return Ui.Find<LITerminalParameterControl>(window, "IOTerminal_" + code).Controls["LIActiveStatus"].BackColor;
        }

        [Fact]
        public void ValueUpdateChangesTheRows()
        {
            using (FrameWindow window = Ui.Open())
            {
                Send(window, "Monitoring_rFr", new ParameterControlInfo { Id = "Monitoring_rFr", paramCodeText = "rFr", paramValue = "30.1 Hz" });
                Send(window, "Setting_LFr", new ParameterControlInfo { Id = "Setting_LFr", paramCodeText = "LFr", paramValue = "12.0 Hz", paramReadOnly = true });
                Send(window, "Setting_tCt", new ParameterControlInfo { Id = "Setting_tCt", paramCodeText = "tCt", paramValue = "Level", EnumItems = new List<string> { "Level", "Transition" } });

                Assert.Equal("30.1 Hz", Ui.Find<parameterControl>(window, "Monitoring_rFr").ParamValueText);
                Assert.Equal("12.0 Hz", Ui.Find<SpinEditControl>(window, "SettingParam_LFr").Value);
                // paramReadOnly set to true turns the editor off.
                Assert.False(Ui.Find<SpinEditControl>(window, "SettingParam_LFr").Enabled);
                ComboBox combo = Ui.Find<ComboBox>(window, "SettingParam_tCt");
                // The two sent items replace the three shown at start, so "Priority FW" is gone.
                Assert.Equal(new[] { "Level", "Transition" }, combo.Items.Cast<string>());
                Assert.Equal("Level", combo.SelectedItem);
                Assert.True(combo.Enabled);
            }
        }

        [Fact]
        public void LogicInputUpdateSetsLightsRemovesAndAddsRows()
        {
            using (FrameWindow window = Ui.Open())
            {
                // LI2 becomes active, LI1 inactive, LI3 is flagged removed and LI6, absent at
                // start, is sent new.
                Send(window, "IOTerminal_LI2", Input("LI2", "Jog", 1));
                Send(window, "IOTerminal_LI1", Input("LI1", "Forward", 0));
                Send(window, "IOTerminal_LI3", Input("LI3", string.Empty, 0, true));
                Send(window, "IOTerminal_LI6", Input("LI6", "Freewheel stop", 1));

                LITerminalParameterControl input = Ui.Find<LITerminalParameterControl>(window, "IOTerminal_LI2");
                Assert.Equal("Jog", input.ParamAssignmentText);
                Assert.Equal("Active", input.ParamActivationLabelText);
                Assert.Equal(Color.LawnGreen, Light(window, "LI2"));
                Assert.Equal(Color.Gray, Light(window, "LI1"));
                // The removed flag takes the row out of the panel.
                Assert.Null(Ui.Find<Control>(window, "IOTerminal_LI3"));
                // An update for a terminal without a control adds one.
                Assert.Equal("Freewheel stop", Ui.Find<LITerminalParameterControl>(window, "IOTerminal_LI6").ParamAssignmentText);
            }
        }

        [Fact]
        public void ObserverGetsNoTerminalChanges()
        {
            using (FrameWindow window = Ui.Open(true))
            {
                Send(window, "IOTerminal_LI2", Input("LI2", "Jog", 1));
                Send(window, "IOTerminal_LI6", Input("LI6", "Freewheel stop", 1));

                // The observer keeps LI2's start assignment "Reverse" and gets no LI6 control.
                Assert.Equal("Reverse", Ui.Find<LITerminalParameterControl>(window, "IOTerminal_LI2").ParamAssignmentText);
                Assert.Null(Ui.Find<Control>(window, "IOTerminal_LI6"));
            }
        }

        [Fact]
        public void ForcedLocalEnablesTheSettingsArea()
        {
            using (FrameWindow window = Ui.Open())
            {
                FlowLayoutPanel settings = Ui.Find<FlowLayoutPanel>(window, "settingsFLPanel");
                // The settings panel follows the sent bool: false turns it off, true back on.
                Send(window, "ForcedLocal", false);
                Assert.False(settings.Enabled);
                Send(window, "ForcedLocal", true);
                Assert.True(settings.Enabled);
            }
        }

        [Fact]
        public void GettingOffDisablesItsRowsAndEnablesAgainAllButReadOnly()
        {
            using (FrameWindow window = Ui.Open())
            {
                Button add = Ui.Find<Button>(window, "btnSettingsParamAdd");
                // GETTING_OFF true turns off the add button and bFr's remove button but leaves
                // LFr's remove button on.
                Send(window, "GETTING_OFF", true);
                Assert.False(add.Enabled);
                Assert.False(Ui.Find<Control>(window, "Setting_bFr").Controls["btnRemoveCtl"].Enabled);
                Assert.True(Ui.Find<Control>(window, "Setting_LFr").Controls["btnRemoveCtl"].Enabled);

                // GETTING_OFF false turns bFr's editor back on but not ItH's, which stays off as
                // read-only.
                Send(window, "GETTING_OFF", false);
                Assert.True(add.Enabled);
                Assert.True(Ui.Find<ComboBox>(window, "SettingParam_bFr").Enabled);
                Assert.False(Ui.Find<SpinEditControl>(window, "SettingParam_ItH").Enabled);
            }
            using (FrameWindow window = Ui.Open(true))
            {
                // For an observer GETTING_OFF false turns nothing back on.
                Send(window, "GETTING_OFF", false);
                Assert.False(Ui.Find<Button>(window, "btnSettingsParamAdd").Enabled);
                Assert.False(Ui.Find<SpinEditControl>(window, "SettingParam_LFr").Enabled);
            }
        }

        [Fact]
        public void SyncModeShowsStatusOrResetsTerminals()
        {
            using (FrameWindow window = Ui.Open())
            {
                Label[] labels = new[] { "lblMonitoringPnl", "lblSettingPnl", "lblSettingPnl1" }.Select(name => Ui.Find<Label>(window, name)).ToArray();
                // LI2 is made active first so that the NO mode below has something to reset.
                Send(window, "IOTerminal_LI2", Input("LI2", "Jog", 1));
                Send(window, "SYNC_MODE_CHANGED", "YES");
                Assert.All(labels, label => Assert.True(label.Visible));

                // NO hides the three labels and resets LI2 to a gray light and "Inactive".
                Send(window, "SYNC_MODE_CHANGED", "NO");
                Assert.All(labels, label => Assert.False(label.Visible));
                Assert.Equal(Color.Gray, Light(window, "LI2"));
                Assert.Equal("Inactive", Ui.Find<LITerminalParameterControl>(window, "IOTerminal_LI2").ParamActivationLabelText);
            }
        }

        [Fact]
        public void RefreshDriveSetsTheSettingsStatus()
        {
            using (FrameWindow window = Ui.Open())
            {
                Send(window, "REFERESH_DRIVE", "Refreshing from the drive");

                // The sent text goes to the settings status label.
                Assert.Equal("Refreshing from the drive", Ui.Find<Label>(window, "lblSettingPnl").Text);
            }
        }

        [Fact]
        public void UpdateFromAnotherThreadReachesThePanelOnItsOwnThread()
        {
            using (FrameWindow window = Ui.Open())
            {
                int changedOn = 0;
                // Records the id of the thread on which the value text box changed.
                Ui.Find<Control>(window, "Monitoring_rFr").Controls["txtBoxParamValue"].TextChanged += (sender, e) => changedOn = Thread.CurrentThread.ManagedThreadId;
                // The update is sent from a thread-pool thread, not the test thread.
                Task update = Task.Run(() => Send(window, "Monitoring_rFr", new ParameterControlInfo { Id = "Monitoring_rFr", paramCodeText = "rFr", paramValue = "7.5 Hz" }));
                // Pumps the message loop while the worker runs so an update marshaled to this
                // thread can be processed here.
                while (!update.IsCompleted)
                {
                    Application.DoEvents();
                }

                Assert.Equal("7.5 Hz", Ui.Find<parameterControl>(window, "Monitoring_rFr").ParamValueText);
                // The text changed on the test thread, not on the worker's.
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, changedOn);
            }
        }

        [Fact]
        public void SubclassOrOtherMessageChangesNothing()
        {
            using (FrameWindow window = Ui.Open())
            {
                ParameterControlInfo info = new ParameterControlInfo { Id = "Monitoring_rFr", paramCodeText = "rFr", paramValue = "7.5 Hz" };
                // One message of the subclass type carrying a valid rFr value and one bare
                // UiEventMessage; afterwards rFr must still show its start value.
                window.Presenter.SetMessagesFromExternal(new UiEventMessage[] { new DerivedEventInfo { InfoId = "Monitoring_rFr", Value = info }, new UiEventMessage() });

                Assert.Equal("24.8 Hz", Ui.Find<parameterControl>(window, "Monitoring_rFr").ParamValueText);
            }
        }

        [Fact]
        public void AsyncRequestReachesTheDataProvider()
        {
            using (FrameWindow window = Ui.Open())
            {
                // The monitoring group of the parameter model is taken before the request so it
                // can be watched for the change.
                var monitored = window.Parameters.GetModel("DeviceParameters").GetGroup("OperateMonitoringParameters");
                // Returns before the request is done, so the check below waits up to 5000 ms for
                // rFr to leave the group.
                window.Presenter.SendPerformActionRequestAsync("UnRegisterMonitoringParametersEvents", "rFr");

                Assert.True(SpinWait.SpinUntil(() => monitored.GetParameter("rFr") == null, 5000));
            }
        }

        [Fact]
        public void ClosingTheWindowUnloadsThePanel()
        {
            // Not in a using block, since the window is closed explicitly below.
            FrameWindow window = Ui.Open();
            SpinEditControl editor = Ui.Find<SpinEditControl>(window, "SettingParam_LFr");
            // The cast relies on the spin buttons being the editor's first child control.
            SpinEditExt buttons = (SpinEditExt)editor.Controls[0];
            window.Close();
            // The layout is destroyed after the window is closed, as the panel would be unloaded.
            window.Panel.DestroyLayout();

            // Pressing up after unloading must leave the value at its start "25.0 Hz".
            buttons.UpButton();
            Assert.Equal("25.0 Hz", editor.Value);
        }
    }
}
