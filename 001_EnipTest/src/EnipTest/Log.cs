using System;
using System.Windows.Forms;

namespace EnipTest
{
    /// <summary>The exchange log window: timestamped records, added from any thread; closing it only hides it.</summary>
    public class log : Form
    {
        private readonly TextBox tbLog;

        public log()
        {
            tbLog = new TextBox();
            tbLog.Multiline = true;
            tbLog.ReadOnly = true;
            tbLog.ScrollBars = ScrollBars.Vertical;
            tbLog.Dock = DockStyle.Fill;
            Controls.Add(tbLog);
            Text = "Журнал обмена";
            ClientSize = new System.Drawing.Size(420, 300);
            StartPosition = FormStartPosition.Manual;
            // The window handle exists from the start, so records from the poll thread are marshalled even while it is hidden.
            CreateHandle();
        }

        public void add_record(string text)
        {
            string line = DateTime.Now.ToString("HH:mm:ss.fff") + "  " + text + Environment.NewLine;
            if (InvokeRequired)
                BeginInvoke(new Action<string>(tbLog.AppendText), line);
            else
                tbLog.AppendText(line);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
