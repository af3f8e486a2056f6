/*
 * Plays macro steps from a UI-thread timer. LaunchMacro queues the lines, and every 200 ms Step
 * looks for the name in the step at the head of the queue. If the target is missing, the step
 * waits for later ticks; after 50 tries it is logged as not found and dropped. A found target is
 * acted on through BeginInvoke, so a modal dialog opened by a click does not block the timer.
 * MacroForm changes which form is current as forms are shown and closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelsaTra.App.Options;

namespace BelsaTra.App
{
    // Runs a .sdam macro: a text file, one step per line, each naming a control or menu item (by its Name) that is clicked.
    // "Name=text" sets a text box's or combo box's text, "Name=true|false" a check box; blank lines and lines starting with '#' are skipped.
    // Steps go to the newest open dialog first, then to the form given to SetCurrentForm (and its extra components).
    public class MacroEngine
    {
        /// <summary>
        /// Number of ticks a step waits for its target. At the 200 ms interval that is about 10
        /// seconds.
        /// </summary>
        private const int Attempts = 50;
        private static MacroEngine instance;
        /// <summary>
        /// A step is peeked at and removed only once it is found or given up on, so steps keep
        /// their order and none runs early.
        /// </summary>
        private readonly Queue<string> steps = new Queue<string>();
        private readonly Timer timer = new Timer { Interval = 200 };
        private Form currentForm;
        /// <summary>
        /// Never null, because SetCurrentForm replaces a null argument with an empty list.
        /// </summary>
        private List<Component> extra = new List<Component>();
        /// <summary>
        /// Ticks spent so far on the step at the head of the queue. It is reset to 0 when a step is
        /// dequeued or a macro is launched.
        /// </summary>
        private int attempt;

        private MacroEngine()
        {
            timer.Tick += (s, e) => Step();
        }

        /// <summary>
        /// MacroForm.Attach does nothing unless this is true; OfferExit sets it back to false.
        /// </summary>
        public static bool IsActive { get; set; }

        public static MacroEngine Instance
        {
            get { return instance ?? (instance = new MacroEngine()); }
        }

        internal Form CurrentForm
        {
            get { return currentForm; }
        }

        internal List<Component> Extra
        {
            get { return extra; }
        }

        public void SetCurrentForm(Form form, List<Component> extraComponents)
        {
            currentForm = form;
            extra = extraComponents ?? new List<Component>();
        }

        public void LaunchMacro(string path)
        {
            Logging.Instance.WriteLine("Macro " + path);
            // If the file cannot be read, ReadAllLines throws before anything is queued or the
            // timer starts.
            foreach (string line in File.ReadAllLines(path))
            {
                string step = line.Trim();
                if (step.Length > 0 && !step.StartsWith("#"))
                {
                    steps.Enqueue(step);
                }
            }
            // A second launch appends its steps behind any that are still queued. Resetting
            // attempt gives the head step a full set of tries.
            attempt = 0;
            timer.Start();
        }

        public void OfferExit()
        {
            timer.Stop();
            steps.Clear();
            IsActive = false;
        }

        private void Step()
        {
            // An empty queue stops the timer; the next LaunchMacro starts it again.
            if (steps.Count == 0)
            {
                timer.Stop();
                return;
            }
            string step = steps.Peek();
            int split = step.IndexOf('=');
            // The name is the text before the first '='. For example, "TitleBox = My file" gives
            // the name "TitleBox" and, below, the value "My file".
            string name = split < 0 ? step : step.Substring(0, split).Trim();
            object target = Find(name);
            // The target is not there yet, so the step stays queued and is tried again on the next
            // tick until 50 tries have passed.
            if (target == null && ++attempt < Attempts)
            {
                return;
            }
            steps.Dequeue();
            attempt = 0;
            Logging.Instance.WriteLine("Macro step " + step + (target == null ? ": not found" : string.Empty));
            if (target != null)
            {
                // run outside the tick: the click may open a modal dialog, in whose message loop the next steps then run
                string value = split < 0 ? null : step.Substring(split + 1).Trim();
                // The value keeps any later '=' characters and is trimmed. With no '=' it is null,
                // which makes Run click the target instead of setting it.
                currentForm.BeginInvoke(new MethodInvoker(() => Run(target, value)));
            }
        }

        /// <summary>
        /// With a value, Run sets the target's check state or text; a value for a check box must
        /// parse as true or false, or bool.Parse throws.
        /// </summary>
        private static void Run(object target, string value)
        {
            // Without a value the target is clicked, a radio button is selected, or a check box is
            // toggled. ToolStripSplitButton is tested before ToolStripItem so that its ButtonClick
            // runs.
            if (value != null)
            {
                if (target is CheckBox)
                {
                    ((CheckBox)target).Checked = bool.Parse(value);
                }
                else if (target is ToolStripItem)
                {
                    ((ToolStripItem)target).Text = value;
                }
                else
                {
                    ((Control)target).Text = value;
                }
            }
            else if (target is ToolStripSplitButton)
            {
                ((ToolStripSplitButton)target).PerformButtonClick();
            }
            else if (target is ToolStripItem)
            {
                ((ToolStripItem)target).PerformClick();
            }
            else if (target is IButtonControl)
            {
                ((IButtonControl)target).PerformClick();
            }
            else if (target is RadioButton)
            {
                ((RadioButton)target).Checked = true;
            }
            else if (target is CheckBox)
            {
                ((CheckBox)target).Checked = !((CheckBox)target).Checked;
            }
        }

        private object Find(string name)
        {
            var roots = new List<object>();
            // Walks OpenForms from the end, most recently opened first, and keeps only visible
            // modal forms other than the current one.
            for (int i = System.Windows.Forms.Application.OpenForms.Count - 1; i >= 0; i--)
            {
                Form form = System.Windows.Forms.Application.OpenForms[i];
                if (form != currentForm && form.Visible && form.Modal)
                {
                    roots.Add(form);
                }
            }
            // A disposed current form is skipped, so steps can still reach the extra components.
            if (currentForm != null && !currentForm.IsDisposed)
            {
                roots.Add(currentForm);
            }
            // Extra components are searched last, so a name found on a form takes precedence over
            // the same name among them.
            roots.AddRange(extra);
            foreach (object root in roots)
            {
                object found = Search(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first search by Name through a control's child controls and its context menu, any
        /// ToolStripItemCollection Items, drop-down items, and a hosted control. The first match in
        /// that order wins, so a duplicate name resolves to the earliest one.
        /// </summary>
        private static object Search(object item, string name)
        {
            var control = item as Control;
            var toolStripItem = item as ToolStripItem;
            if ((control != null && control.Name == name) || (toolStripItem != null && toolStripItem.Name == name))
            {
                return item;
            }
            var children = new List<object>();
            if (control != null)
            {
                children.AddRange(control.Controls.Cast<object>());
                if (control.ContextMenuStrip != null)
                {
                    children.Add(control.ContextMenuStrip);
                }
            }
            // Matches only an Items property whose type is ToolStripItemCollection, which covers
            // tool strips and menus without naming each class. A ComboBox's Items has a different
            // type and is not searched.
            var itemsProperty = item.GetType().GetProperty("Items", typeof(ToolStripItemCollection));
            if (itemsProperty != null)
            {
                children.AddRange(((IEnumerable)itemsProperty.GetValue(item, null)).Cast<object>());
            }
            var dropDownItem = item as ToolStripDropDownItem;
            if (dropDownItem != null)
            {
                children.AddRange(dropDownItem.DropDownItems.Cast<object>());
            }
            var host = item as ToolStripControlHost;
            if (host != null)
            {
                children.Add(host.Control);
            }
            foreach (object child in children)
            {
                object found = Search(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
