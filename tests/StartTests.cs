/*
 * Opens the whole panel through the host window and checks its first state as filled from the
 * drive data: monitoring rows with labels and values, setting editors with their values and
 * choices, and logic-input terminals with assignment and activation, plus rows that must be
 * absent. The second test opens the same panel as an observer and checks that the rows still
 * appear but adding, removing and editing are turned off.
 */
using System.Linq;
using System.Windows.Forms;
using Host;
using Xunit;

namespace ATV31OperatePanel.Tests
{
    public class StartTests
    {
        [Fact]
        public void PanelOpensFilledFromTheDrive()
        {
            using (FrameWindow window = Ui.Open())
            {
                // Rows are found by their name searched through all nested controls, so the name
                // is the row's id.
                parameterControl monitoring = Ui.Find<parameterControl>(window, "Monitoring_rFr");
                Assert.Equal("Output frequency", monitoring.ParamLongLabelText);
                Assert.Equal("24.8 Hz", monitoring.ParamValueText);
                // Only two monitoring rows exist at start.
                Assert.Equal(2, Ui.Find<FlowLayoutPanel>(window, "monitoringFLPanel").Controls.Count);

                // A numeric setting appears as a spin editor whose Value keeps the unit.
                Assert.Equal("25.0 Hz", Ui.Find<SpinEditControl>(window, "SettingParam_LFr").Value);
                ComboBox combo = Ui.Find<ComboBox>(window, "SettingParam_tCt");
                Assert.Equal("Transition", combo.SelectedItem);
                // The choices are checked in order, not just as a set.
                Assert.Equal(new[] { "Level", "Transition", "Priority FW" }, combo.Items.Cast<string>());
                // The dEC setting exists in no row at start.
                Assert.Null(Ui.Find<Control>(window, "Setting_dEC"));

                LITerminalParameterControl input = Ui.Find<LITerminalParameterControl>(window, "IOTerminal_LI1");
                Assert.Equal("Forward", input.ParamAssignmentText);
                // LI1 starts active and LI2 inactive, so both activation texts are checked.
                Assert.Equal("Active", input.ParamActivationLabelText);
                Assert.Equal("Inactive", Ui.Find<LITerminalParameterControl>(window, "IOTerminal_LI2").ParamActivationLabelText);
                // Only terminals present at start get a control; LI6 has none.
                Assert.Null(Ui.Find<Control>(window, "IOTerminal_LI6"));
            }
        }

        [Fact]
        public void ObserverGetsTheSameRowsDisabled()
        {
            // Passing true opens the panel as an observer.
            using (FrameWindow window = Ui.Open(true))
            {
                Assert.False(Ui.Find<Button>(window, "btnMonitoringParamAdd").Enabled);
                Assert.False(Ui.Find<Button>(window, "btnSettingsParamAdd").Enabled);
                Control[] rows = Ui.Find<FlowLayoutPanel>(window, "monitoringFLPanel").Controls.Cast<Control>()
                    .Concat(Ui.Find<FlowLayoutPanel>(window, "settingsFLPanel").Controls.Cast<Control>()).ToArray();
                // Seven rows in total across the monitoring and settings panels.
                Assert.Equal(7, rows.Length);
                // Each row of both panels has its remove button turned off.
                Assert.All(rows, row => Assert.False(row.Controls["btnRemoveCtl"].Enabled));
                Assert.False(Ui.Find<SpinEditControl>(window, "SettingParam_LFr").Enabled);
                Assert.False(Ui.Find<ComboBox>(window, "SettingParam_tCt").Enabled);
                // The observer still sees five terminal controls in the terminal panel.
                Assert.Equal(5, Ui.Find<FlowLayoutPanel>(window, "ioFLPanel").Controls.Count);
            }
        }
    }
}
