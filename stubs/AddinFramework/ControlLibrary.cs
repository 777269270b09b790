// Stand-in for the host application's add-in framework: its shared dialogs and cursors.
using System;
using System.Windows.Forms;

namespace XSplit.ControlLibrary
{
    public static class frmMessageBox
    {
        /// <summary>Set by a test alone: answers in the message box's place, given the text it would show.</summary>
        public static Func<string, DialogResult> Answer;

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Answer != null ? Answer(text) : MessageBox.Show(owner, text, caption, buttons, icon);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(null, text, caption, buttons, icon);
        }
    }

    /// <summary>Shows the wait cursor until it is disposed.</summary>
    public class WaitCursor : IDisposable
    {
        public WaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = Cursors.Default;
        }
    }
}
