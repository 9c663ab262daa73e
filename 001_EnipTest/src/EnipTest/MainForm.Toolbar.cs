using System;
using System.Drawing;
using System.Windows.Forms;

namespace EnipTest
{
    public partial class MainForm
    {
        /// <summary>Settings dialog; a confirmed choice is applied to the transport at once.</summary>
        private void btCfg_Click(object sender, EventArgs e)
        {
            using (formConfig form = new formConfig(ref mainCfg))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    setTransport();
            }
        }

        /// <summary>Scans again; a typed address fills the info tab itself, as setTransport does (the lists do it on selection).</summary>
        private void btUpdate_Click(object sender, EventArgs e)
        {
            scanDevices();
            if (mainCfg.connect == formConfig.Connect.cbTCP && !mainCfg.autoscan)
                updateDeviceInfo();
        }

        /// <summary>Shows the log window beside the main window, or hides it.</summary>
        private void btLog_Click(object sender, EventArgs e)
        {
            if (app_log.Visible)
            {
                app_log.Hide();
                return;
            }
            app_log.Show();
            app_log.Left = this.Left + this.Width;
            app_log.Top = this.Top;
        }

        /// <summary>Shows or hides the graph settings (anti-aliasing, legend) that Load collapses.</summary>
        private void btGraphCfg_Click(object sender, EventArgs e)
        {
            scGraph.Panel1Collapsed = !scGraph.Panel1Collapsed;
        }

        /// <summary>Paints the point selector's background bitmap (btBac) in the panel's colour, framed, and shows it.</summary>
        private void UpdatePointBack()
        {
            using (Graphics g = Graphics.FromImage(btBac))
            {
                g.Clear(pPointBack.BackColor);
                g.DrawRectangle(SystemPens.ControlDark, 0, 0, btBac.Width - 1, btBac.Height - 1);
            }
            pPointBack.Invalidate();
        }
    }
}
