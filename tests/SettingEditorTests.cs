/*
 * Checks two settings-row controls on their own: how the spin editor strips a unit from its text,
 * how it takes a baseline value and flags an edit that differs from it, and how a setting row
 * places an editor control added to it.
 */
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ATV31OperatePanel.Tests
{
    public class SettingEditorTests
    {
        [Fact]
        public void UnitIsStrippedAtTheFirstSpace()
        {
            Assert.Equal("50.0", SpinEditControl.GetValueWithoutUnit("50.0 Hz"));
            Assert.Equal("abc", SpinEditControl.GetValueWithoutUnit("abc"));
            // A null text gives an empty string rather than null.
            Assert.Equal(string.Empty, SpinEditControl.GetValueWithoutUnit(null));
            // The first space is at the very start, so the part kept before it is empty.
            Assert.Equal(string.Empty, SpinEditControl.GetValueWithoutUnit(" 5 Hz"));
        }

        [Fact]
        public void FirstTextIsTheBaselineAndAnEditDiffersFromIt()
        {
            using (SpinEditControl editor = new SpinEditControl())
            {
                // The cast relies on the text box being the editor's second child control.
                TextBox text = (TextBox)editor.Controls[1];
                text.Text = "30 Hz";
                // The first text becomes the baseline, stored without its unit, and is not counted
                // as an edit.
                Assert.Equal("30", editor.previouslyValidatedValue);
                Assert.False(editor.ControlValidated);

                // "31" differs from the baseline "30", so the editor now reports an edit.
                text.Text = "31";
                Assert.True(editor.ControlValidated);

                // Setting Value moves the baseline to "31" and clears the edit flag, unlike typing
                // into the text box.
                editor.Value = "31 Hz";
                Assert.Equal("31", editor.previouslyValidatedValue);
                Assert.False(editor.ControlValidated);
            }
        }

        [Fact]
        public void AddedEditorIsAlignedAndHidesThePencil()
        {
            using (SettingParameterControl row = new SettingParameterControl())
            {
                Control remove = row.Controls["btnRemoveCtl"];
                Control pencil = row.Controls["picBoxPencil"];
                // The pencil is shown first so the test can see that adding an editor hides it.
                row.PenIconVisible = true;
                ComboBox editor = new ComboBox();
                // The editor starts below the row's buttons so the check at the top proves the row
                // moves it.
                editor.Location = new System.Drawing.Point(200, 40);
                editor.Width = 80;

                row.Controls.Add(editor);

                Assert.Equal(remove.Top, editor.Top);
                // These expected lefts hold for an editor at left 200 with width 80.
                Assert.Equal(286, remove.Left);
                Assert.Equal(170, pencil.Left);
                Assert.False(row.PenIconVisible);
            }
        }
    }
}
