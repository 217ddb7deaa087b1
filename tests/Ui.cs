using System.Windows.Forms;
using Host;

namespace ATV31OperatePanel.Tests
{
    /// <summary>
    /// Opens the panel through the start, and finds its controls by name.
    /// </summary>
    internal static class Ui
    {
        public static FrameWindow Open(bool userIsObserver = false)
        {
            FrameWindow window = new FrameWindow(userIsObserver);
            window.Show();
            Application.DoEvents();
            return window;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            Control[] found = parent.Controls.Find(name, true);
            return found.Length > 0 ? (T)found[0] : null;
        }
    }
}
