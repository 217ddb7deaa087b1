/*
 * Extends the Syncfusion TreeViewAdv with an owned component container, which InitializeComponent
 * creates and Dispose releases. The paint and mouse-up overrides only pass the event on to the
 * base class.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;


namespace ATV31OperatePanel
{
    public class PSTreeViewAdvn : TreeViewAdv
    {
        /// <summary>
        /// Created by InitializeComponent and disposed only when Dispose runs with disposing set to
        /// true.
        /// </summary>
        private IContainer components;
 
        public PSTreeViewAdvn()
        {
            InitializeComponent();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
