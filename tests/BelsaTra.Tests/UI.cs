using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelsaTra.Program;

namespace BelsaTra.Tests
{
    // Runs the program as its users do: Main on a thread of its own, driven from the test's thread
    // through the window's named controls and the dialogs it opens.
    public sealed class UI : IDisposable
    {
        public readonly MainForm Form;
        readonly Thread thread;

        public UI(params string[] args)
        {
            Directory.CreateDirectory(Temp);
            thread = new Thread(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { args }));
            // Windows Forms needs a single-threaded apartment for its UI thread.
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread cannot keep the test process alive if the program hangs.
            thread.IsBackground = true;
            thread.Start();
            Form = WaitFor<MainForm>(f => f.Visible);
            Idle();
        }

        /// <summary>
        /// One folder per process, so test runs side by side share no files; it is set before the
        /// static constructor runs.
        /// </summary>
        public static string Temp = Path.Combine(Path.GetTempPath(), "belsatra-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);

        /// <summary>
        /// Runs before the first UI is made, so the variable is set before Main starts.
        /// </summary>
        static UI()
        {
            // The program keeps its options and logs in the user's folder: a folder of the tests' own.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Temp, "config"));
        }

        public void Dispose()
        {
            // Closes what is open, dialogs first, as often as the program asks something more on its way out.
            Assert(() =>
            {
                // Newest first, so dialogs close before the window under them; the copy keeps
                // closing from changing the list being walked.
                foreach (Form open in Application.OpenForms.Cast<Form>().Reverse().ToArray())
                {
                    // BeginInvoke, because Close may open a modal question that would block
                    // Invoke.
                    open.BeginInvoke(new Action(open.Close));
                }
                // While the thread is still alive, the loop closes again whatever has opened
                // since.
                return thread.Join(500);
            }, "the program did not end", 30);
        }

        // A field of the main window (its controls are private, as the designer makes them).
        public T Field<T>(string name) where T : class
        {
            // The name must be a field of MainForm; a field of another type gives null.
            return typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form) as T;
        }

        // Clicks a ribbon, menu or tool bar item of the main window, as a user does; returns at once (it may open a dialog).
        public void Click(string itemName)
        {
            var item = Field<ToolStripItem>(itemName);
            // Posted, so a modal dialog the click opens does not block the test thread.
            Form.BeginInvoke(new Action(() => item.PerformClick()));
        }

        public void Do(Action action)
        {
            Form.Invoke(action);
        }

        public T Get<T>(Func<T> value)
        {
            return (T)Form.Invoke(value);
        }

        // Waits for an open form of that type and returns it.
        public static T WaitFor<T>(Func<T, bool> condition = null) where T : Form
        {
            T found = null;
            // The condition is run on the form's own thread, which needs its handle; of several
            // matches the newest is taken.
            Assert(() => (found = Application.OpenForms.Cast<Form>().ToArray().OfType<T>().LastOrDefault(f => f.IsHandleCreated && f.Visible && (condition == null || (bool)f.Invoke(new Func<bool>(() => condition(f)))))) != null, "no " + typeof(T).Name + " showed");
            return found;
        }

        // Answers the dialog of that type: sets the named text box (if any) and presses OK.
        public static void Answer<T>(string textBoxName = null, string text = null) where T : Form
        {
            T dialog = WaitFor<T>();
            dialog.Invoke(new Action(() =>
            {
                if (textBoxName != null)
                {
                    // Throws if no control has that name.
                    dialog.Controls.Find(textBoxName, true)[0].Text = text;
                }
                ((IButtonControl)dialog.AcceptButton).PerformClick();
            }));
        }

        // Waits until the window takes input again: no dialog over it and no work going on.
        public void Idle()
        {
            // One open form and an enabled window mean no dialog is up and no work is running.
            Assert(() => Application.OpenForms.Count == 1 && Get(() => Form.Enabled), "the window stayed busy");
            Thread.Sleep(200);
            // An empty Invoke returns only after the messages posted before it have been handled.
            Form.Invoke(new Action(() => { }));
        }

        public static void Assert(Func<bool> condition, string message, int seconds = 60)
        {
            // The condition is checked at least once and then every 100 ms until it holds or the
            // time runs out.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException(message);
                }
                Thread.Sleep(100);
            }
        }

        // Waits until the program ends by itself (as it does once its work is done in /scan and /pdf modes).
        public void WaitForExit()
        {
            Assert(() => thread.Join(100), "the program did not end");
        }

        // Clicks the button part of a split button, e.g. Convert (PerformClick does not reach its ButtonClick); returns at once.
        public void ClickButton(string splitButtonName)
        {
            var button = Field<ToolStripSplitButton>(splitButtonName);
            Form.BeginInvoke(new Action(button.PerformButtonClick));
        }
    }
}
