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
            while (true)
            {
                try { return Application.OpenForms.Cast<Form>().ToArray(); }
                catch (InvalidOperationException) { }
                catch (ArgumentException) { }
            }
        }

        // Runs action while answering each form it opens, on whatever thread shows it: handlers are
        // tried in order on every new form, and the first whose form type name or caption matches runs
        // on the form's thread; a message box with no handler gets OK. Returns the log of the forms
        // seen, as "caption: message" or the type name.
        public static List<string> Run(Action action, params Tuple<string, Action<Form>>[] handlers)
        {
            var log = new List<string>();
            var seen = new HashSet<Form>(OpenForms());
            Exception failed = null;
            bool done = false;
            var watcher = new Thread(() =>
            {
                while (!done)
                {
                    foreach (Form f in OpenForms())
                    {
                        if (seen.Contains(f) || !f.Visible || !f.IsHandleCreated) continue;
                        seen.Add(f);
                        string text = MessageText(f);
                        lock (log) log.Add(text != null ? f.Text + ": " + text : f.GetType().Name);
                        var h = handlers.FirstOrDefault(x => x.Item1 == f.GetType().Name || x.Item1 == f.Text);
                        if (h != null) f.BeginInvoke((Action)(() =>
                        {
                            try { h.Item2(f); }
                            catch (Exception e) { failed = failed ?? e; f.DialogResult = DialogResult.Abort; }
                        }));
                        else if (text != null) f.BeginInvoke((Action)(() => f.DialogResult = DialogResult.OK));
                    }
                    Thread.Sleep(50);
                }
            }) { IsBackground = true };
            watcher.Start();
            try { action(); }
            finally { done = true; watcher.Join(); }
            if (failed != null) throw new Exception("in a dialog: " + failed.Message + " [" + string.Join("|", log) + "]", failed);
            lock (log) return new List<string>(log);
        }

        // A tap on a control, as the device reports it.
        public static void Tap(Control c)
        {
            c.GetType().GetMethod("OnClick", Any).Invoke(c, new object[] { EventArgs.Empty });
        }

        public static void TapAt(Control c, int x, int y)
        {
            var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            c.GetType().GetMethod("OnMouseDown", Any).Invoke(c, new object[] { e });
            c.GetType().GetMethod("OnMouseUp", Any).Invoke(c, new object[] { e });
        }

        public static void Key(Form f, Keys key)
        {
            f.GetType().GetMethod("OnKeyDown", Any).Invoke(f, new object[] { new KeyEventArgs(key) });
        }

        // The pixels of a picture, to tell frames apart.
        public static string Pixels(System.Drawing.Image image)
        {
            if (image == null) return null;
            using (var ms = new System.IO.MemoryStream())
            {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                return Convert.ToBase64String(ms.ToArray());
            }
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
