using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EnipTest
{
    /// <summary>
    /// The exchange log window: timestamped records, added from any thread (polling adds thousands a second);
    /// it shows the last <see cref="MaxRecords"/> of them, refreshed by its timer while visible (a list: a text box
    /// redraws too slowly for that); closing it only hides it.
    /// </summary>
    public class log : Form
    {
        private const int MaxRecords = 500;
        private readonly ListBox lbLog;
        private readonly Queue<string> records = new Queue<string>();
        private bool changed;

        public log()
        {
            lbLog = new ListBox();
            lbLog.IntegralHeight = false;
            lbLog.Dock = DockStyle.Fill;
            Controls.Add(lbLog);
            Text = "Журнал обмена";
            ClientSize = new System.Drawing.Size(420, 300);
            StartPosition = FormStartPosition.Manual;
            // Mono starts a timer only on a thread that already has a window; the log is made before the main window.
            CreateHandle();
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += ShowRecords;
            timer.Start();
        }

        public void add_record(string text)
        {
            string line = DateTime.Now.ToString("HH:mm:ss.fff") + "  " + text;
            lock (records)
            {
                records.Enqueue(line);
                if (records.Count > MaxRecords)
                    records.Dequeue();
                changed = true;
            }
        }

        private void ShowRecords(object sender, EventArgs e)
        {
            object[] shown;
            lock (records)
            {
                if (!Visible || !changed)
                    return;
                changed = false;
                shown = records.ToArray();
            }
            lbLog.BeginUpdate();
            lbLog.Items.Clear();
            lbLog.Items.AddRange(shown);
            lbLog.TopIndex = shown.Length - 1;
            lbLog.EndUpdate();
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
