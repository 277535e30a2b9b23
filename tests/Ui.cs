using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    // Drives the program's forms as a user would: calls their menu handlers and answers the modal
    // dialogs that they open.
    static class Ui
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Get(object target, string field)
        {
            return target.GetType().GetField(field, Any).GetValue(target);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Get(target, field);
        }

        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, Any);
            if (args.Length == 0 && m.GetParameters().Length == 2)
                args = new object[] { null, EventArgs.Empty };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        // Clicks a menu item by its text, as a user would.
        public static void Click(Menu menu, string text)
        {
            foreach (MenuItem mi in menu.MenuItems)
                if (mi.Text == text) { mi.PerformClick(); return; }
            throw new InvalidOperationException("no menu item " + text);
        }

        public static string MessageText(Form box)
        {
            FieldInfo f = box.GetType().GetField("msgbox_text", Any);
            return f == null ? null : (string)f.GetValue(box);
        }

        public static Form[] OpenForms()
        {
            lock (typeof(Ui)) { return Application.OpenForms.Cast<Form>().ToArray(); }
        }

        // Runs action while answering each modal form it opens: handlers are tried in order on every
        // new form; the first whose form type name or caption matches gets it. Returns the log of the
        // forms answered, as "caption: message" or the type name.
        public static List<string> Run(Action action, params Tuple<string, Action<Form>>[] handlers)
        {
            var log = new List<string>();
            var seen = new HashSet<Form>(OpenForms());
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form f in OpenForms())
                {
                    if (seen.Contains(f) || !f.Visible) continue;
                    seen.Add(f);
                    string text = MessageText(f);
                    log.Add(text != null ? f.Text + ": " + text : f.GetType().Name);
                    var h = handlers.FirstOrDefault(x => x.Item1 == f.GetType().Name || x.Item1 == f.Text);
                    if (h != null) h.Item2(f); else if (text != null) f.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return log;
        }

        // Answers the profile picker with its first profile.
        public static readonly Tuple<string, Action<Form>> PickProfile = On("ProfilesLoader", f =>
        {
            Get<ListBox>(f, "ProfilesListBox").SelectedIndex = 0;
            Click(f.Menu, "Select");
        });

        public static Tuple<string, Action<Form>> On(string name, Action<Form> act)
        {
            return Tuple.Create(name, act);
        }

        // Pumps the message loop until cond holds or the time runs out.
        public static bool WaitFor(Func<bool> cond, int ms = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!cond())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
