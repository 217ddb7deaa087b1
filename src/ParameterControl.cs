/*
 * Displays one parameter as a row with a code label, a long label and a read-only value box, plus
 * a remove button. The text properties store null as an empty string. Clicking remove takes the
 * row off its FlowLayoutPanel parent and disposes it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ATV31OperatePanel
{
    [RefreshProperties(RefreshProperties.All)]
    public class parameterControl : UserControl
    {
        private Label lblShortLabel;
        private Label lblLongLabel;
        private TextBox txtBoxParamValue;
        internal Button btnRemoveCtl;

        public parameterControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(parameterControl));
            lblShortLabel = new Label();
            lblLongLabel = new Label();
            txtBoxParamValue = new TextBox();
            btnRemoveCtl = new Button();
            SuspendLayout();
            // 
            // lblShortLabel
            // 
            resources.ApplyResources(lblShortLabel, "lblShortLabel");
            lblShortLabel.Name = "lblShortLabel";
            // 
            // lblLongLabel
            // 
            resources.ApplyResources(lblLongLabel, "lblLongLabel");
            lblLongLabel.Name = "lblLongLabel";
            // 
            // txtBoxParamValue
            // 
            resources.ApplyResources(txtBoxParamValue, "txtBoxParamValue");
            txtBoxParamValue.Name = "txtBoxParamValue";
            txtBoxParamValue.ReadOnly = true;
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
            // parameterControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(btnRemoveCtl);
            Controls.Add(txtBoxParamValue);
            Controls.Add(lblLongLabel);
            Controls.Add(lblShortLabel);
            Name = "parameterControl";
            ResumeLayout(false);
            PerformLayout();
        }

        public String ParamCodeText
        {
            get { return lblShortLabel.Text; }
            set { lblShortLabel.Text = value ?? String.Empty; }
        }

        public String ParamLongLabelText
        {
            get { return lblLongLabel.Text; }
            set { lblLongLabel.Text = value ?? String.Empty; }
        }

        public String ParamValueText
        {
            get { return txtBoxParamValue.Text; }
            set { txtBoxParamValue.Text = value ?? String.Empty; }
        }

        /// <summary>
        /// Assumes the host is a FlowLayoutPanel; the control removes itself from that panel's
        /// Controls and is disposed.
        /// </summary>
        private void btnRemoveCtl_Click(object sender, EventArgs e)
        {
            // Removal comes before Dispose, so the panel never lists a disposed row.
            var flow = Parent as FlowLayoutPanel;
            flow.Controls.Remove(this);
            Dispose();
        }
    }
}
