using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailSend.Other.Func;
using Xunit;

namespace MailSend.Tests
{
    public class ControlsEventTests
    {
        // Whether the handler lets the key through a box with this Tag, text and caret.
        static bool Passes(object tag, char key, string text = "", int caret = 0)
        {
            using (var tb = new TextBox { Tag = tag, Text = text })
            {
                tb.SelectionStart = caret;
                var e = new KeyPressEventArgs(key);
                ControlsEvent.TextBoxNumberOnly(tb, e);
                return !e.Handled;
            }
        }

        [Fact]
        public void NumberOnlyTextBoxFollowsItsTag()
        {
            Assert.True(Passes(null, '7'));
            Assert.False(Passes(null, 'a'));
            Assert.True(Passes(null, '\b'));
            Assert.True(Passes(null, '-'));
            Assert.True(Passes(null, '.', "12", 2));
            Assert.False(Passes(null, '.', "1.2", 3));
            Assert.False(Passes(null, '-', "12", 1));
            Assert.False(Passes(null, '-', "-12", 0));

            Assert.True(Passes("+ i", '5'));
            Assert.False(Passes("+ i", '-'));
            Assert.False(Passes("+ i", '.', "5", 1));

            Assert.True(Passes("- d", '-'));
            Assert.True(Passes("- d", '.', "5", 1));
            Assert.True(Passes("+ i - D", '-'));
        }

        // Answers the next file dialog from a timer, as a user would.
        static bool Browse(ref string path, Action<Form> answer)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault();
                if (dialog == null) return;
                timer.Stop();
                answer(dialog);
            };
            timer.Start();
            try { return ControlsEvent.BrowseFile(ref path, "文本文件|*.txt|所有文件|*.*", Path.GetTempPath()); }
            finally { timer.Dispose(); }
        }

        [Fact]
        public void BrowseFileGivesTheChosenFileOrKeepsThePathOnCancel()
        {
            string file = Path.GetTempFileName();
            try
            {
                string path = "before";
                bool chosen = Browse(ref path, dialog =>
                {
                    dialog.ActiveControl.Text = file;
                    ((Button)dialog.AcceptButton).PerformClick();
                });
                Assert.True(chosen);
                Assert.Equal(file, path);

                path = "before";
                Assert.False(Browse(ref path, dialog => ((Button)dialog.CancelButton).PerformClick()));
                Assert.Equal("before", path);
            }
            finally { File.Delete(file); }
        }
    }
}
