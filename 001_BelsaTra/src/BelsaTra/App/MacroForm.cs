using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelsaTra.App
{
    // Lets a running macro reach a form: while it is shown, the macro's steps go to it (and its extra components).
    public static class MacroForm
    {
        public static void Attach(Form form, List<Component> extra)
        {
            if (!MacroEngine.IsActive)
            {
                return;
            }
            MacroEngine engine = MacroEngine.Instance;
            Form previousForm = null;
            List<Component> previousExtra = null;
            form.Shown += (s, e) =>
            {
                previousForm = engine.CurrentForm;
                previousExtra = engine.Extra;
                engine.SetCurrentForm(form, extra);
            };
            form.FormClosed += (s, e) =>
            {
                if (previousForm != null && previousForm != form)
                {
                    engine.SetCurrentForm(previousForm, previousExtra);
                }
            };
        }
    }
}
