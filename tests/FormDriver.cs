using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plays the user on modal forms: each step waits until its condition holds, then acts. A step
    /// that opens another modal form keeps the later steps running inside that form's loop.
    /// </summary>
    class FormDriver
    {
        readonly List<KeyValuePair<Func<bool>, Action>> steps = new List<KeyValuePair<Func<bool>, Action>>();
        public readonly List<string> MessageBoxes = new List<string>();
        Exception failure;

        public FormDriver When(Func<bool> condition, Action action)
        {
            steps.Add(new KeyValuePair<Func<bool>, Action>(condition, action));
            return this;
        }

        public FormDriver OnForm<T>(Action<T> action) where T : Form
        {
            return When(() => Open<T>() != null, () => action(Open<T>()));
        }

        /// <summary>
        /// Answers the next message box with OK, keeping its text.
        /// </summary>
        public FormDriver CloseMessageBox()
        {
            return When(() => MessageBox() != null, () =>
            {
                Form box = MessageBox();
                MessageBoxes.Add(Convert.ToString(box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box)));
                Button ok = All(box).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
                if (ok != null)
                    ok.PerformClick();
                else
                    box.Close();
            });
        }

        /// <summary>
        /// Types a file name into the open file dialog and presses its Open button.
        /// </summary>
        public FormDriver ChooseFile(string path)
        {
            return When(() => FileDialog() != null, () =>
            {
                Form dialog = FileDialog();
                Control box = All(dialog).First(c => c is ComboBox && c.Name != "dirComboBox" && !(c.Parent is ToolStrip) && c.Visible && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown);
                box.Text = path;
                ((Button)dialog.AcceptButton).PerformClick();
            });
        }

        /// <summary>
        /// Runs the action (which shows a modal form) while the steps play; all must have run.
        /// </summary>
        public void Run(Action action)
        {
            int next = 0;
            DateTime deadline = DateTime.Now.AddSeconds(60);
            using (Control invoker = new Control())
            using (Timer timer = new Timer { Interval = 50 })
            {
                invoker.CreateControl();
                timer.Tick += (s, e) =>
                {
                    if (DateTime.Now > deadline)
                    {
                        failure = failure ?? new TimeoutException("step " + next + " never ran");
                        foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray())
                            f.Close();
                    }
                    try
                    {
                        if (next < steps.Count && failure == null && steps[next].Key())
                        {
                            // Acted on after the tick returns, so that the timer keeps ticking in
                            // a modal loop that the action opens.
                            Action act = steps[next++].Value;
                            invoker.BeginInvoke((MethodInvoker)(() =>
                            {
                                try { act(); }
                                catch (Exception ex) { failure = failure ?? ex; }
                            }));
                        }
                    }
                    catch (Exception ex)
                    {
                        failure = failure ?? ex;
                    }
                };
                timer.Start();
                action();
                timer.Stop();
            }
            if (failure != null)
                throw new Exception("form step failed", failure);
            Assert.Equal(steps.Count, next);
        }

        public static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
        }

        static Form MessageBox()
        {
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
        }

        static Form FileDialog()
        {
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in All(c))
                    yield return child;
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void Call(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }
    }
}
