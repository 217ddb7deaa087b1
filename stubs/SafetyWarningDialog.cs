// Stand-in for the frame's safety warning dialog: shows a SafetyParams' title and message with its
// OK and cancel buttons, and answers 1 for OK, 0 for Close.
using System;
using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.DialogBox;

namespace GUILibraryInterfaces.UI
{
    public class SafetyWarningDialog : PSDialogBoxGeneric
    {
        private Label lblTitle;
        private Label lblMessage;
        private Button btnOk;
        private Button btnClose;

        public SafetyWarningDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lblTitle = new Label();
            lblMessage = new Label();
            btnOk = new Button();
            btnClose = new Button();
            SuspendLayout();
            // 
            // lblTitle
            // 
            lblTitle.Font = new Font(Font, FontStyle.Bold);
            lblTitle.Location = new Point(12, 12);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(336, 20);
            // 
            // lblMessage
            // 
            lblMessage.Location = new Point(12, 40);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(336, 60);
            // 
            // btnOk
            // 
            btnOk.Location = new Point(192, 110);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 24);
            btnOk.Click += new EventHandler(btnOk_Click);
            // 
            // btnClose
            // 
            btnClose.Location = new Point(273, 110);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 24);
            btnClose.Click += new EventHandler(btnClose_Click);
            // 
            // SafetyWarningDialog
            // 
            ClientSize = new Size(360, 146);
            Controls.Add(lblTitle);
            Controls.Add(lblMessage);
            Controls.Add(btnOk);
            Controls.Add(btnClose);
            Name = "SafetyWarningDialog";
            ResumeLayout(false);
        }

        /// <summary>
        /// userData[0] is the SafetyParams to show.
        /// </summary>
        public override void SetUserData(params object[] userData)
        {
            SafetyParams safety = (SafetyParams)userData[0];
            Text = safety.Title;
            lblTitle.Text = safety.SafetyType + ": " + safety.Title;
            lblMessage.Text = safety.Message;
            btnOk.Text = safety.OkButtonText;
            btnClose.Text = safety.CancelButtonText;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Result[0] = 1;
            CloseDialogBox();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Result[0] = 0;
            CloseDialogBox();
        }
    }
}
