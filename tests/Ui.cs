using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Host;

namespace ATV31OperatePanel.Tests
{
    /// <summary>
    /// Opens the panel through the start, finds its controls by name, acts in its modal dialogs
    /// and clicks with the X server's pointer, as a user would.
    /// </summary>
    internal static class Ui
    {
        public static FrameWindow Open(bool userIsObserver = false)
        {
            FrameWindow window = new FrameWindow(userIsObserver);
            window.Show();
            Settle();
            return window;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            Control[] found = parent.Controls.Find(name, true);
            return found.Length > 0 ? (T)found[0] : null;
        }

        /// <summary>
        /// Runs open, which may show a modal dialog of type T, and acts on the dialog once it shows;
        /// the act closes it. A failure in the act closes the dialog and is thrown here. Returns
        /// whether the dialog showed.
        /// </summary>
        public static bool InDialog<T>(Action open, Action<T> act) where T : Form
        {
            bool shown = false;
            Exception failure = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(form => form.Visible);
                if (dialog == null)
                {
                    return;
                }
                timer.Dispose();
                shown = true;
                try
                {
                    Settle();
                    act(dialog);
                }
                catch (Exception exception)
                {
                    failure = exception;
                    dialog.Close();
                }
            };
            timer.Start();
            open();
            timer.Dispose();
            if (failure != null)
            {
                throw new Exception("In the dialog", failure);
            }
            return shown;
        }

        /// <summary>
        /// Moves the X pointer to a point of the control, then runs each xdotool step there, such
        /// as "click 1", letting the panel take it in before the next.
        /// </summary>
        public static void Pointer(Control control, Point at, params string[] steps)
        {
            Pointer(control, at, (IEnumerable<string>)steps);
        }

        public static void Pointer(Control control, Point at, IEnumerable<string> steps)
        {
            Point screen = control.PointToScreen(at);
            foreach (string step in new[] { "mousemove --sync " + screen.X + " " + screen.Y }.Concat(steps))
            {
                using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", step) { UseShellExecute = false }))
                {
                    xdotool.WaitForExit();
                }
                Settle();
            }
        }

        public static void Settle()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
