/*
 * Displays one setting parameter as a row with a code label, a description label, a pencil icon
 * and a remove button. When an editor named SpinEditControl or ComboBox is added as a child, the
 * row lines the editor up with the remove button and repositions the icon and button around it.
 * For a SpinEditControl the row also tracks its text changes, so the pencil shows the editor's
 * validation state while the user is editing it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ATV31OperatePanel
{
    [RefreshProperties(RefreshProperties.All)]
    public class SettingParameterControl : UserControl
    {
        internal Label SettingCodeLabel;
        internal Button btnRemoveCtl;
        private PictureBox picBoxPencil;
        internal Label SettingDescriptionLabel;

        public SettingParameterControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ControlAdded is attached after the designer's Controls.Add calls, so only children added
        /// later by the host reach the handler. The description label is capped at 180 by 14
        /// pixels.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SettingParameterControl));
            SettingCodeLabel = new Label();
            SettingDescriptionLabel = new Label();
            btnRemoveCtl = new Button();
            picBoxPencil = new PictureBox();
            ((ISupportInitialize)picBoxPencil).BeginInit();
            SuspendLayout();
            // 
            // SettingCodeLabel
            // 
            resources.ApplyResources(SettingCodeLabel, "SettingCodeLabel");
            SettingCodeLabel.Name = "SettingCodeLabel";
            // 
            // SettingDescriptionLabel
            // 
            resources.ApplyResources(SettingDescriptionLabel, "SettingDescriptionLabel");
            SettingDescriptionLabel.MaximumSize = new System.Drawing.Size(180, 14);
            SettingDescriptionLabel.Name = "SettingDescriptionLabel";
            // 
            // btnRemoveCtl
            // 
            btnRemoveCtl.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(btnRemoveCtl, "btnRemoveCtl");
            btnRemoveCtl.Image = ATV31OperatePanel.Properties.Resources.Remove_Btn;
            btnRemoveCtl.Name = "btnRemoveCtl";
            btnRemoveCtl.UseVisualStyleBackColor = true;
            btnRemoveCtl.Click += new EventHandler(btnRemoveCtl_Click);
            // 
            // picBoxPencil
            // 
            picBoxPencil.Image = ATV31OperatePanel.Properties.Resources.pencil;
            resources.ApplyResources(picBoxPencil, "picBoxPencil");
            picBoxPencil.Name = "picBoxPencil";
            picBoxPencil.TabStop = false;
            // 
            // SettingParameterControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(picBoxPencil);
            Controls.Add(btnRemoveCtl);
            Controls.Add(SettingDescriptionLabel);
            Controls.Add(SettingCodeLabel);
            Name = "SettingParameterControl";
            ControlAdded += new ControlEventHandler(SettingParameterControl_ControlAdded);
            ((ISupportInitialize)picBoxPencil).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        public String ParamCodeText
        {
            get { return SettingCodeLabel.Text; }
            set { SettingCodeLabel.Text = value ?? String.Empty; }
        }

        public String ParamLongLabelText
        {
            get
            {
                return SettingDescriptionLabel.Text;
            }

            set
            {
                SettingDescriptionLabel.Text = value ?? String.Empty;
            }
        }

        /// <summary>
        /// Shown or hidden directly; the spin editor's validation state drives it while that editor
        /// is active.
        /// </summary>
        public bool PenIconVisible
        {
            get
            {
                return picBoxPencil.Visible;
            }
            set
            {
                picBoxPencil.Visible = value;
            }
        }
        private void btnRemoveCtl_Click(object sender, EventArgs e)
        {
            // Removes and disposes the row only when it is hosted in a FlowLayoutPanel; otherwise
            // the click does nothing.
            var flow = Parent as FlowLayoutPanel;
            if (flow != null)
            {
                flow.Controls.Remove(this);
                Dispose();
            }
        }
        private void SettingParameterControl_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
        {
            if(e.Control!=null)
            {
                // Matches on the type's simple name only, so any class named SpinEditControl or
                // ComboBox gets this layout.
                if(e.Control.GetType().Name=="SpinEditControl" || e.Control.GetType().Name=="ComboBox")
                {
                    e.Control.Top = btnRemoveCtl.Top;
                    PenIconVisible = false;
                    // For an editor at X=100 that is 80 wide, the remove button moves to X=186 and
                    // the pencil to X=70, keeping their Y positions.
                    this.btnRemoveCtl.Location = new System.Drawing.Point(e.Control.Location.X + e.Control.Size.Width + 6, this.btnRemoveCtl.Location.Y);
                    this.picBoxPencil.Location = new System.Drawing.Point(e.Control.Location.X - 30, this.picBoxPencil.Location.Y);
                }
                // Only spin editors are tracked, so a ComboBox leaves the pencil hidden.
                if (e.Control.GetType().Name == "SpinEditControl")
                {
                    SpinEditControl control = e.Control as SpinEditControl;
                    if(control!=null)
                    {
                        control.TextChanged += spinEditControl_TextChanged;
                    }
                }
            }
        }

        private void spinEditControl_TextChanged(object sender, System.EventArgs e)
        {
            SpinEditControl spinControl = sender as SpinEditControl; 
            if(spinControl!=null)
            {
                // Only changes made while the spin editor has focus in this row update the pencil,
                // so values set from code while it is inactive leave the icon alone.
                if(this.ActiveControl==spinControl)
                {
                    PenIconVisible = spinControl.ControlValidated;
                } 
            }            
        }
    }
}
