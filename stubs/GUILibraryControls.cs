// Stand-in for the frame's Windows Forms controls: a text box and a spin editor whose properties
// the designer binds to the frame's object model. The spin editor is WinForms' NumericUpDown.
using System.Windows.Forms;
using GUILibraryInterfaces.Common.PropertyModel;

namespace GUILibrary.Common
{
    public enum NumericDataTypes
    {
        Undefined
    }
}

namespace GUILibrary.Controls.WindowsForms
{
    using GUILibrary.Common;

    public class PSTextBox : TextBox
    {
        public PSTextBox()
        {
            PSText = new PropertyBinding();
        }

        public object PropertyObjectType { get; set; }

        public PropertyBinding PSText { get; private set; }
    }

    public class PSSpinEdit : NumericUpDown
    {
        public PSSpinEdit()
        {
            PSCurrentValue = new PropertyBinding();
            PSMaximum = new PropertyBinding();
            PSMinimum = new PropertyBinding();
        }

        public NumericDataTypes NumericType { get; set; }

        public object PropertyObjectType { get; set; }

        public PropertyBinding PSCurrentValue { get; private set; }

        public PropertyBinding PSMaximum { get; private set; }

        public PropertyBinding PSMinimum { get; private set; }
    }
}
