/*
 * Opens MainForm with the debug level set in the registry and a CoreStub on port 2181 for it to
 * connect to. Its private fields and event handlers are reached through reflection.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using TrafficProcessor;
using Xunit;

namespace Tests
{
    public class MainFormTests
    {
        /// <summary>
        /// Returns the private field with this name if there is one. Otherwise it invokes the
        /// private method with the given arguments.
        /// </summary>
        private static object Member(Form form, string name, params object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var field = typeof(MainForm).GetField(name, flags);
            return field != null ? field.GetValue(form) : typeof(MainForm).GetMethod(name, flags).Invoke(form, args);
        }

        [Fact]
        public void LogWindowShowsLinesClearsAndToggles()
        {
            // The log window works in debug mode only.
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\NorviVio\PSIM\Debug").SetValue("DebugLevel", "1");
            using (new CoreStub(2181))
            using (var form = new MainForm())
            {
                var box = (TextBox)Member(form, "textBox1");
                DRAREREX.Logger.Logger.Instance.WriteLine("passage logged");
                // Logged lines reach the text box only on the timer tick, so the tick handler is
                // called directly.
                Member(form, "outputTextTimer_Tick", null, EventArgs.Empty);
                Assert.Contains("passage logged", box.Text);

                Member(form, "clearToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(string.Empty, box.Text);

                var doubleClick = new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0);
                // Each double-click on the tray icon switches the form between shown and hidden.
                Member(form, "notifyIcon_MouseDoubleClick", null, doubleClick);
                Assert.True(form.Visible);
                Member(form, "notifyIcon_MouseDoubleClick", null, doubleClick);
                Assert.False(form.Visible);
                form.Release();
            }
        }
    }
}
