namespace ATV31OperatePanel
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Event arguments carrying a single value.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the<see cref="EventArgs{T}"/>class.
        /// </summary>
        /// <param name="value">The value.</param>
        public EventArgs(T value)
        {
            // The private setter fixes Value once constructed.
            Value = value;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public T Value { get; private set; }
    }

    /// <summary>
    /// Displays the parameters of a logic input terminal.
    /// </summary>
    public class LITerminalParameterControl : UserControl
    {
        /// <summary>
        /// LIActiveStatus is the status indicator and starts gray. These labels are internal, so
        /// code elsewhere in the assembly can restyle them directly.
        /// </summary>
        internal Label LIActiveStatus;
        internal Label LICodeLabel;
        internal Label LIDescriptionLabel;
        internal Label LIAssignmentLabel;
        internal Label LIActiveStatusDisplayLabel;
        /// <summary>
        /// Defaults to 0 until LIActivatationState is set.
        /// </summary>
        private int _lIActivateStatus;

        /// <summary>
        /// Initializes a new instance of the<see cref="LITerminalParameterControl"/>class.
        /// </summary>
        public LITerminalParameterControl()
        {
            // The labels are created in InitializeComponent, so it must run before any Param
            // property is read or set, or those accessors would hit null fields.
            InitializeComponent();
        }

        #region " Windows Form Designer generated code "

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LITerminalParameterControl));
            this.LIActiveStatusDisplayLabel = new System.Windows.Forms.Label();
            this.LIActiveStatus = new System.Windows.Forms.Label();
            this.LICodeLabel = new System.Windows.Forms.Label();
            this.LIDescriptionLabel = new System.Windows.Forms.Label();
            this.LIAssignmentLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // LIActiveStatusDisplayLabel
            //
  resources.ApplyResources(this.LIActiveStatusDisplayLabel, "LIActiveStatusDisplayLabel");
            this.LIActiveStatusDisplayLabel.Name = "LIActiveStatusDisplayLabel";
            //
            // LIActiveStatus
            //
            this.LIActiveStatus.BackColor = System.Drawing.Color.Gray;
  resources.ApplyResources(this.LIActiveStatus, "LIActiveStatus");
            this.LIActiveStatus.Name = "LIActiveStatus";
            //
            // LICodeLabel
            //
  resources.ApplyResources(this.LICodeLabel, "LICodeLabel");
            this.LICodeLabel.Name = "LICodeLabel";
            //
            // LIDescriptionLabel
            //
  resources.ApplyResources(this.LIDescriptionLabel, "LIDescriptionLabel");
            this.LIDescriptionLabel.Name = "LIDescriptionLabel";
            //
            // LIAssignmentLabel
            //
  resources.ApplyResources(this.LIAssignmentLabel, "LIAssignmentLabel");
            this.LIAssignmentLabel.Name = "LIAssignmentLabel";
            //
            // LITerminalParameterControl
            //
  resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.LIAssignmentLabel);
            this.Controls.Add(this.LIDescriptionLabel);
            this.Controls.Add(this.LICodeLabel);
            this.Controls.Add(this.LIActiveStatus);
            this.Controls.Add(this.LIActiveStatusDisplayLabel);
            this.Name = "LITerminalParameterControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion " Windows Form Designer generated code "

        /// <summary>
        /// Gets or sets the parameter code text.
        /// </summary>
        /// <value>The parameter code text.</value>
        public string ParamCodeText
        {
            get { return LICodeLabel.Text; }
            // Null is stored as an empty string, so these text properties read back empty rather
            // than null.
            set { LICodeLabel.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the parameter long label text.
        /// </summary>
        /// <value>The parameter long label text.</value>
        public string ParamLongLabelText
        {
            get { return LIDescriptionLabel.Text; }
            set { LIDescriptionLabel.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the parameter assignment text.
        /// </summary>
        /// <value>The parameter assignment text.</value>
        public string ParamAssignmentText
        {
            get { return LIAssignmentLabel.Text; }
            set { LIAssignmentLabel.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the parameter activation label text.
        /// </summary>
        /// <value>The parameter activation label text.</value>
        public string ParamActivationLabelText
        {
            get { return LIActiveStatusDisplayLabel.Text; }
            set { LIActiveStatusDisplayLabel.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets state of the LI activatation.
        /// </summary>
        /// <value>State of the LI activatation.</value>
        public int LIActivatationState
        {
            get { return _lIActivateStatus; }
            // Any int is stored as given, with no range check, and setting it does not change
            // LIActiveStatus or any label.
            set { _lIActivateStatus = value; }
        }
    }
}
