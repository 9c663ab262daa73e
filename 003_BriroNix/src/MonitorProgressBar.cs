/*
 * Progress bar that follows a Monitor's ProgressChanged events and switches to a marquee when the
 * monitor reports no total byte count. Replacing Monitor moves the subscription to the new monitor
 * and shows its current progress, or zero when there is none.
 */
using System;
using System.Windows.Forms;

using Belvovex.Devices.Common;

namespace BriroNix
{
  public class MonitorProgressBar : ToolStripProgressBar
  {
    private Monitor _monitor;
    public Monitor Monitor
    {
      get { return _monitor; }
      set
      {
        if (_monitor != null)
        {
          _monitor.ProgressChanged -= OnMonitorProgressChanged;
        }

        _monitor = value;
        
        if (_monitor != null)
        {
          _monitor.ProgressChanged += OnMonitorProgressChanged;
        }

        Update(_monitor != null ? _monitor.Progress : 0);
      }
    }

    private void Update(int progress)
    {
      // Capped at Maximum: with Maximum 100, progress 150 shows 100.
      this.Value = Math.Min(progress, Maximum);
      this.Style = _monitor != null && _monitor.TotalBytes > 0
                 ? ProgressBarStyle.Continuous
                 : ProgressBarStyle.Marquee;
    }

    private void OnMonitorProgressChanged(object sender, MonitorProgressEventArgs e)
    {
      // Updates are dropped while the bar has no parent with a created handle.
      if (Parent != null && Parent.IsHandleCreated)
      {
        // We must use asynchronous operation to avoid deadlocks
        Parent.BeginInvoke(new Action(() => Update(e.Progress)));
      }
    }
  }
}
