/*
 * A composite control pairs a text box with a spin button that does not change the value itself:
 * up and down presses are re-raised as OnIncrement and OnDecrement carrying the current text, so
 * the owner computes and assigns the new Value. The field previouslyValidatedValue holds a
 * unit-free baseline. It is updated when either child validates, when text first appears, and when
 * Value is set while the spin button is not active. ControlValidated compares that baseline with
 * the current text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GUILibrary.Common;
using GUILibraryInterfaces.Common.PropertyModel;

namespace ATV31OperatePanel
{
    public class SpinEditControl : UserControl
    {
        SpinEditExt spinEditExt;
        GUILibrary.Controls.WindowsForms.PSTextBox psTextBox;
        /// <summary>
        /// Unit-free baseline text; it starts empty, and while it is empty the next TextChanged
        /// captures it.
        /// </summary>
        public string previouslyValidatedValue;
        private void InitializeComponent()
        {
            this.psTextBox = new GUILibrary.Controls.WindowsForms.PSTextBox();
            this.spinEditExt = new ATV31OperatePanel.SpinEditExt();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditExt)).BeginInit();
            this.SuspendLayout();
            // 
            // psTextBox
            // 
            this.psTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.psTextBox.Location = new System.Drawing.Point(0, 0);
            this.psTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.psTextBox.Name = "psTextBox";
            this.psTextBox.PropertyObjectType = null;
            this.psTextBox.PSText.AttributeName = "";
            this.psTextBox.PSText.AttributeType = "String";
            this.psTextBox.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.SetValue;
            this.psTextBox.Size = new System.Drawing.Size(102, 20);
            this.psTextBox.TabIndex = 4;
            this.psTextBox.TextChanged += new System.EventHandler(this.psTextBox_TextChanged);
            this.psTextBox.Validated += new System.EventHandler(psTextBox_Validated);
            // 
            // spinEditExt
            // 
            this.spinEditExt.Location = new System.Drawing.Point(83, 0);
            this.spinEditExt.Name = "spinEditExt";
            this.spinEditExt.NumericType = GUILibrary.Common.NumericDataTypes.Undefined;
            this.spinEditExt.OnDecrement = null;
            this.spinEditExt.OnIncrement = null;
            this.spinEditExt.PropertyObjectType = null;
            this.spinEditExt.PSCurrentValue.AttributeName = "";
            this.spinEditExt.PSCurrentValue.AttributeType = "";
            this.spinEditExt.PSCurrentValue.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.SetValue;
            this.spinEditExt.PSMaximum.AttributeName = "";
            this.spinEditExt.PSMaximum.AttributeType = "";
            this.spinEditExt.PSMaximum.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.SetValue;
            this.spinEditExt.PSMinimum.AttributeName = "";
            this.spinEditExt.PSMinimum.AttributeType = "";
            this.spinEditExt.PSMinimum.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.SetValue;
            this.spinEditExt.Size = new System.Drawing.Size(18, 20);
            this.spinEditExt.TabIndex = 5;
            this.spinEditExt.Validated += new System.EventHandler(this.spinEditExt_Validated);
            // 
            // SpinEditControl
            // 
            this.Controls.Add(this.spinEditExt);
            this.Controls.Add(this.psTextBox);
            this.Name = "SpinEditControl";
            this.Size = new System.Drawing.Size(102, 20);
            ((System.ComponentModel.ISupportInitialize)(this.spinEditExt)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public SpinEditControl()
        {
            InitializeComponent();
            // Focusing the text box rewrites Value without its unit, so "50 Hz" becomes "50" for
            // editing.
            psTextBox.GotFocus += new System.EventHandler(psTextBox_GotFocus);
            spinEditExt.OnIncrement += spinEdit_OnIncrement;
            spinEditExt.OnDecrement += spinEdit_OnDecrement;
            // Only the text box is in the tab order; the spin button is reached by mouse.
            spinEditExt.TabStop = false;
            psTextBox.TabStop = true;
            previouslyValidatedValue = string.Empty;
        }

        private void psTextBox_GotFocus(object sender, EventArgs e)
        {
            GUILibrary.Controls.WindowsForms.PSTextBox textBox = sender as GUILibrary.Controls.WindowsForms.PSTextBox;
            if (textBox != null)
            {
                this.Value= GetValueWithoutUnit(textBox.Text);
            }
            if (GotFocus != null)
                GotFocus(this, e);
        }

        /// <summary>
        /// Returns the text before the first space: "50 Hz" gives "50", "50" gives "50", and " 50"
        /// gives an empty string because the first split element is empty. Null or empty input
        /// gives an empty string.
        /// </summary>
        public static string GetValueWithoutUnit(string numericText)
        {
            if (string.IsNullOrEmpty(numericText))
            {
                return string.Empty;
            }

            string str = string.Empty;
            string[] string_array = numericText.Split(' ');
            // Split always returns at least one element, so this branch is always taken.
            if (string_array.Length > 0)
            {
                str = string_array[0];
            }
            return str;
        }

        #region OPERATE_PANEL - DDTS 1144
        public event EventHandler<EventArgs> GotFocus;
        #endregion

        #region Events
        public event EventHandler<EventArgs> TextChanged;

        public event EventHandler<EventArgs<string>> OnIncrement;

        public event EventHandler<EventArgs<string>> OnDecrement;

        public event EventHandler<EventArgs<string>> OnKeyDown;
        #endregion

        #region Properties
        [DescriptionAttribute("Gets or sets the displayed value of the control")]
        [BrowsableAttribute(true)]
        public string Value
        {
            get { return psTextBox.Text; }

            set
            {
                psTextBox.Text = value ?? string.Empty;
                // While the spin button is active the baseline is not moved. For example, with
                // baseline "50" and a spin press setting "51 Hz", the baseline stays "50" and
                // ControlValidated returns true until a Validated handler runs.
                if (this.ActiveControl != this.spinEditExt)
                {
                    if (!string.Equals(GetValueWithoutUnit(value), previouslyValidatedValue))
                    {
                        previouslyValidatedValue = GetValueWithoutUnit(value);
                    }
                }
            }
        }
        /// <summary>
        /// True when the unit-free text differs from the baseline.
        /// </summary>
        public bool ControlValidated
        {
            get
            {
                return !string.Equals(previouslyValidatedValue, GetValueWithoutUnit(psTextBox.Text));
            }
        }
        #endregion
        /// <summary>
        /// Focuses only the text box, which triggers the unit stripping in psTextBox_GotFocus.
        /// </summary>
        public void Select()
        {
            psTextBox.Focus();
        }

        void spinEdit_OnIncrement(object sender, EventArgs<string> e)
        {
            if (OnIncrement != null)
            {
                // Forwards the full text, unit included, instead of the incoming args, which
                // SpinEditExt passes as null.
                EventArgs<string> args = new EventArgs<string>(psTextBox.Text);
                OnIncrement(this, args);
            }
        }

        void spinEdit_OnDecrement(object sender, EventArgs<string> e)
        {
            if (OnDecrement != null)
            {
                EventArgs<string> args = new EventArgs<string>(psTextBox.Text);
                OnDecrement(this, args);
            }
        }

        private void psTextBox_TextChanged(object sender, EventArgs e)
        {
            // The baseline is captured only while it is empty, so only the first non-empty text
            // sets it here.
            if (string.IsNullOrEmpty(previouslyValidatedValue))
            {
                previouslyValidatedValue = GetValueWithoutUnit(psTextBox.Text);
            }

            if (TextChanged != null)
            {
                TextChanged(this, e);
            }
        }

        private void psTextBox_Validated(object sender, EventArgs e)
        {
            // Empty text never overwrites the baseline.
            if (!string.IsNullOrEmpty(this.psTextBox.Text))
            {
                previouslyValidatedValue = GetValueWithoutUnit(psTextBox.Text);
            }
        }

        private void spinEditExt_Validated(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.psTextBox.Text))
            {
                previouslyValidatedValue = GetValueWithoutUnit(psTextBox.Text);
            }
        }
    }

    /// <summary>
    /// Overrides the spin buttons so that a press invokes a delegate instead of changing the value.
    /// </summary>
    public class SpinEditExt : GUILibrary.Controls.WindowsForms.PSSpinEdit
    {
        #region Events
        /// <summary>
        /// This is a delegate property, not an event. The designer assigns null to it, so the
        /// constructor's += must run after InitializeComponent.
        /// </summary>
        public EventHandler<EventArgs<string>> OnIncrement { get; set; }

        public EventHandler<EventArgs<string>> OnDecrement { get; set; }
        #endregion

        public override void UpButton()
        {
            if (OnIncrement != null)
            {
                // Passes null args; the subscriber in SpinEditControl reads the text box instead.
                OnIncrement(this, null);
            }
        }

        public override void DownButton()
        {
            if (OnDecrement != null)
            {
                OnDecrement(this, null);
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
