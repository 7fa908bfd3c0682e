/*
 * Reaches frmMain's private fields and methods by reflection and runs the message loop on the test
 * thread so that clicks and timers take effect. Modal windows are answered by polling timers. Each
 * timer searches the open forms for a window its predicate accepts and then acts on that window
 * once. Tests run one at a time because they share one form setup, one records file and one
 * environment variable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VTMS.Tests {
    /// <summary>Drives frmMain as a user would: its controls are private, so they are reached by
    /// name, and modal windows are answered by a timer that finds them among the open forms.</summary>
    static class Ui {
        /// <summary>
        /// NonPublic is included because the form's controls and helpers are private.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static frmMain Start() {
            frmMain form = new frmMain();
            form.Show();
            Pump(300);
            return form;
        }

        public static T Get<T>(object o, string name) {
            // A misspelled name makes GetField return null, so this throws instead of returning a
            // default.
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args) {
            return o.GetType().GetMethod(name, Any).Invoke(o, args);
        }

        public static void Click(Form form, string button) {
            Get<Button>(form, button).PerformClick();
            // Pumping lets handlers posted by the click run before the test inspects the form.
            Pump(100);
        }

        public static string Status(Form form) {
            return Get<ToolStripStatusLabel>(form, "staMsg").Text;
        }

        public static DataGridView Grid(Form form) {
            return Get<DataGridView>(form, "dataVTMS");
        }

        public static void Pump(int ms) {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end) {
                // DoEvents processes queued messages, including Forms timer ticks, on this thread.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void WaitFor(Func<bool> done, int ms = 15000) {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end) Pump(20);
            // Done is checked again after the loop, so running out of time fails with "timed out"
            // rather than returning quietly.
            Assert.True(done(), "timed out");
        }

        public static IEnumerable<Control> All(Control parent) {
            foreach (Control c in parent.Controls) {
                yield return c;
                // Depth-first: each control is followed by all of its descendants.
                foreach (Control d in All(c)) yield return d;
            }
        }

        /// <summary>Once a window that match accepts is open, act answers it.</summary>
        public static System.Windows.Forms.Timer Answer(Func<Form, bool> match, Action<Form> act) {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) => {
                // Forms timers tick on the UI thread, even inside the nested message loop of a
                // modal dialog, so this can find a window that is blocking the test.
                Form found = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (found == null) return;
                // Stopping before act means each call answers only one window.
                timer.Stop();
                act(found);
            };
            timer.Start();
            return timer;
        }

        /// <summary>Types text into frmMain.InputBox and presses OK, or Cancel when text is null.</summary>
        public static void AnswerInputBox(string text) {
            // The prompt is recognised by its 請輸入車號 label, and setting DialogResult closes it.
            Answer(f => All(f).Any(c => c is Label && c.Text == "請輸入車號"), f => {
                if (text != null) All(f).OfType<TextBox>().First().Text = text;
                f.DialogResult = text != null ? DialogResult.OK : DialogResult.Cancel;
            });
        }

        /// <summary>Answers a file dialog: offered gets the name it proposes; a null path cancels.</summary>
        public static System.Windows.Forms.Timer AnswerFileDialog(string path, Action<string> offered = null) {
            return Answer(f => All(f).Any(c => c is Button && (c.Text == "Save" || c.Text == "Open")), f => {
                // The editable combo box is the one that carries the file name.
                ComboBox name = All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (offered != null) offered(name.Text);
                if (path == null) {
                    All(f).OfType<Button>().First(c => c.Text == "Cancel").PerformClick();
                    return;
                }
                name.Text = path;
                All(f).OfType<Button>().First(c => c.Text == "Save" || c.Text == "Open").PerformClick();
            });
        }
    }
}
