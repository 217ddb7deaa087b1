/*
 * Tests of editing settings in the frame window. Each test opens its own window, clicks into a
 * setting's editor, drives it with xdotool key and mouse steps, and leaves it by clicking into a
 * monitoring row. It then compares the editor's text, such as "30.0 Hz", with the value stored in
 * the settings group, such as "30.0". LFr starts at 25.0 and ACC at 3.0, and a setting that
 * carries a safety warning shows SafetyWarningDialog when its editor is entered.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GUILibraryInterfaces.UI;
using Host;
using ParametersManager.Valorizations.Parameters;
using Xunit;

namespace ATV31OperatePanel.Tests
{
    public class EditTests
    {
        /// <summary>
        /// Reads the value the model keeps, without a unit, so the tests can tell whether an edit
        /// was committed and not only shown in the editor.
        /// </summary>
        private static string Value(FrameWindow window, string code)
        {
            return window.Parameters.GetModel("DeviceParameters").GetGroup("ParametersListDataSources.TVPS3.Settings").GetParameter(code).GetAttribute("Value").AsString();
        }

        private static SpinEditControl Editor(FrameWindow window, string code)
        {
            return Ui.Find<SpinEditControl>(window, "SettingParam_" + code);
        }

        /// <summary>
        /// Clicks into the setting's editor, then runs the xdotool steps there.
        /// </summary>
        private static void Edit(FrameWindow window, string code, params string[] steps)
        {
            // The click comes ahead of the steps so the editor has focus before any key step.
            Ui.Pointer(Ui.Find<Control>(window, "SettingParam_" + code), new Point(30, 10), new[] { "click 1" }.Concat(steps));
        }

        /// <summary>
        /// Leaves the setting being edited for the value box of a monitoring row.
        /// </summary>
        private static void Leave(FrameWindow window)
        {
            Ui.Pointer(Ui.Find<Control>(window, "Monitoring_rFr"), new Point(280, 12), "click 1");
        }

        /// <summary>
        /// Ctrl+A selects the shown text so typing replaces it. Enter then commits 30 as "30.0" in
        /// the model and "30.0 Hz" in the editor.
        /// </summary>
        [Fact]
        public void TypedValueIsTakenOnEnter()
        {
            using (FrameWindow window = Ui.Open())
            {
                Edit(window, "LFr", "key ctrl+a", "type 30", "key Return");

                Assert.Equal("30.0", Value(window, "LFr"));
                Assert.Equal("30.0 Hz", Editor(window, "LFr").Value);
            }
        }

        /// <summary>
        /// Leaving the field commits the value too, and the monitoring row for the same parameter
        /// then shows it.
        /// </summary>
        [Fact]
        public void LeavingTheFieldTakesTheValueAndTheMonitoringRowShowsIt()
        {
            using (FrameWindow window = Ui.Open())
            {
                Edit(window, "LFr", "key ctrl+a", "type 45.5");
                Leave(window);

                Assert.Equal("45.5", Value(window, "LFr"));
                Assert.Equal("45.5 Hz", Editor(window, "LFr").Value);
                Assert.Equal("45.5 Hz", Ui.Find<parameterControl>(window, "Monitoring_LFr").ParamValueText);
            }
        }

        /// <summary>
        /// After its monitoring row is removed, an edit of LFr still reaches the model but brings
        /// no row back.
        /// </summary>
        [Fact]
        public void RemovedMonitoringRowGetsNoMoreUpdates()
        {
            using (FrameWindow window = Ui.Open())
            {
                ((Button)Ui.Find<Control>(window, "Monitoring_LFr").Controls["btnRemoveCtl"]).PerformClick();
                Edit(window, "LFr", "key ctrl+a", "type 30", "key Return");

                Assert.Equal("30.0", Value(window, "LFr"));
                Assert.Null(Ui.Find<Control>(window, "Monitoring_LFr"));
                Assert.Equal(5, Ui.Find<FlowLayoutPanel>(window, "ioFLPanel").Controls.Count);
            }
        }

        /// <summary>
        /// 99 is above the 50.0 limit that the step test reaches, and "abc" is not a number. Both
        /// leave the editor on 25.0 Hz and the model on 25.0.
        /// </summary>
        [Fact]
        public void OutOfRangeOrNotANumberShowsTheKeptValue()
        {
            using (FrameWindow window = Ui.Open())
            {
                Edit(window, "LFr", "key ctrl+a", "type 99");
                Leave(window);
                Assert.Equal("25.0 Hz", Editor(window, "LFr").Value);
                Edit(window, "LFr", "key ctrl+a", "type abc", "key Return");
                Assert.Equal("25.0 Hz", Editor(window, "LFr").Value);
                Assert.Equal("25.0", Value(window, "LFr"));
            }
        }

        /// <summary>
        /// Down from 50.0 gives 49.9, so a step is 0.1. From 49.95 both presses of up stop at 50.0,
        /// and 0.05 down stops at 0.0, so steps clamp to the range. The model stays at 25.0, so
        /// stepping alone commits nothing.
        /// </summary>
        [Fact]
        public void StepsStayWithinTheRange()
        {
            using (FrameWindow window = Ui.Open())
            {
                SpinEditControl editor = Editor(window, "LFr");
                // The cast throws InvalidCastException unless the editor's first child is the
                // SpinEditExt that holds the buttons.
                SpinEditExt buttons = (SpinEditExt)editor.Controls[0];
                editor.Value = "49.95";
                buttons.UpButton();
                Assert.Equal("50.0 Hz", editor.Value);
                buttons.UpButton();
                Assert.Equal("50.0 Hz", editor.Value);
                buttons.DownButton();
                Assert.Equal("49.9 Hz", editor.Value);
                editor.Value = "0.05";
                buttons.DownButton();
                Assert.Equal("0.0 Hz", editor.Value);
                Assert.Equal("25.0", Value(window, "LFr"));
            }
        }

        [Fact]
        public void EscapeBringsBackTheLastValidatedValue()
        {
            using (FrameWindow window = Ui.Open())
            {
                Edit(window, "LFr", "key ctrl+a", "type 33", "key Escape");

                Assert.Equal("25.0 Hz", Editor(window, "LFr").Value);
                Assert.Equal("25.0", Value(window, "LFr"));
            }
        }

        [Fact]
        public void PencilShowsWhileAnEditIsPending()
        {
            using (FrameWindow window = Ui.Open())
            {
                SettingParameterControl row = Ui.Find<SettingParameterControl>(window, "Setting_LFr");
                Edit(window, "LFr", "key ctrl+a", "type 33");
                Assert.True(row.PenIconVisible);

                Leave(window);
                Assert.False(row.PenIconVisible);
            }
        }

        [Fact]
        public void EnumeratedSettingChangesByTheListOrByEnter()
        {
            using (FrameWindow window = Ui.Open())
            {
                ComboBox combo = Ui.Find<ComboBox>(window, "SettingParam_tCt");
                Edit(window, "tCt", "click 1");
                // Clicks below the box, in its open list, at the middle of the third item. With a
                // box 21 high and items 15 high, y = 21 + 15 * 5 / 2 = 21 + 37 = 58, the integer
                // division dropping the half pixel; the test expects that item to be "Priority
                // FW".
                Ui.Pointer(combo, new Point(30, combo.Height + combo.ItemHeight * 5 / 2), "click 1");
                Assert.Equal("Priority FW", Value(window, "tCt"));

                combo.SelectedItem = "Level";
                Edit(window, "tCt", "key Return");
                Assert.Equal("Level", Value(window, "tCt"));
            }
        }

        [Fact]
        public void ReadOnlyAndGettingOffSettingsCannotBeEdited()
        {
            using (FrameWindow window = Ui.Open())
            {
                Assert.False(Editor(window, "ItH").Enabled);
                Assert.False(Ui.Find<ComboBox>(window, "SettingParam_bFr").Enabled);
            }
        }

        /// <summary>
        /// The first entry into ACC shows the warning, and OK lets the edit go on to store 5.0.
        /// Setting SafetyMessage and SafetyType on LFr at run time makes its next entry show the
        /// warning as well.
        /// </summary>
        [Fact]
        public void SafetyWarningShowsOnceAndOkLetsTheEditGoOn()
        {
            using (FrameWindow window = Ui.Open())
            {
                Assert.True(Ui.InDialog<SafetyWarningDialog>(() => Edit(window, "ACC"), dialog =>
                {
                    Assert.Equal("Acceleration", dialog.Text);
                    Assert.Equal("A change of acceleration takes effect at once on a running motor.", Ui.Find<Label>(dialog, "lblMessage").Text);
                    Ui.Find<Button>(dialog, "btnOk").PerformClick();
                }));
                // The test reads false as no warning opening on this second entry into ACC.
                Assert.False(Ui.InDialog<SafetyWarningDialog>(() => Edit(window, "ACC", "key ctrl+a", "type 5"), dialog => dialog.Close()));
                Leave(window);

                Assert.Equal("5.0", Value(window, "ACC"));
                Parameter frequency = (Parameter)window.Parameters.GetModel("DeviceParameters").GetGroup("ParametersListDataSources.TVPS3.Settings").GetParameter("LFr");
                frequency.SetAttribute("SafetyMessage", "A change of reference takes effect at once.");
                frequency.SetAttribute("SafetyType", "Warning");
                Assert.True(Ui.InDialog<SafetyWarningDialog>(() => Edit(window, "LFr"), dialog => Ui.Find<Button>(dialog, "btnOk").PerformClick()));
            }
        }

        /// <summary>
        /// Pressing Close in the warning keeps ACC at 3.0, both in the model and in the editor's
        /// text once GetValueWithoutUnit has stripped the unit.
        /// </summary>
        [Fact]
        public void SafetyWarningCloseLeavesTheValue()
        {
            using (FrameWindow window = Ui.Open())
            {
                Ui.InDialog<SafetyWarningDialog>(() => Edit(window, "ACC"), dialog => Ui.Find<Button>(dialog, "btnClose").PerformClick());

                Assert.Equal("3.0", Value(window, "ACC"));
                Assert.Equal("3.0", SpinEditControl.GetValueWithoutUnit(Editor(window, "ACC").Value));
            }
        }
    }
}
