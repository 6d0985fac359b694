using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TestSupport
{
    /// <summary>
    /// Answers the modal dialogs the code under test opens, as a user clicking their default
    /// button would, and keeps their text (a message box's message, or any other form's title).
    /// </summary>
    public sealed class DialogCloser : IDisposable
    {
        readonly Timer _timer = new Timer { Interval = 100 };
        public readonly List<string> Texts = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        public Action<Form> OnDialog;

        public DialogCloser()
        {
            _timer.Tick += (s, e) => _answer();
            _timer.Start();
        }

        void _answer()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Modal || form.DialogResult != DialogResult.None) { continue; }
                FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Texts.Add(message != null ? (string)message.GetValue(form) : form.Text);
                if (OnDialog != null) { OnDialog(form); }
                form.DialogResult = Answer;
            }
        }

        public string All { get { return string.Join("\n", Texts); } }

        public void Dispose()
        {
            _timer.Stop();
            _timer.Dispose();
        }
    }
}
