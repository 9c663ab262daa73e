/*
 * List box for log lines, with a context menu and keyboard shortcuts to select all lines, copy the
 * selected lines as text and clear the list. Clearing empties the bound data source rather than
 * the Items collection, so it only has an effect when DataSource is an IList.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Collections;

using Es.Common.Forms;

namespace BriroNix
{
  public class LogListBox : EsListBox
  {
    public LogListBox() : base()
    {
      ContextMenuStrip = new ContextMenuStrip();
      ContextMenuStrip.Items.Add("Выделить все", null, (s, e) => SelectAll());
      ContextMenuStrip.Items.Add("Копировать", null, (s, e) => CopySelectedItemsTextToClipboard());
      ContextMenuStrip.Items.Add("Очистить", null, (s, e) => ClearDataSource());
    }

    public void ScrollToBottom()
    {
      BeginUpdate();
      // Top index is item count plus one minus the visible rows, floored at zero. For example, 50
      // items, height 160 and item height 16 give 10 rows and TopIndex 41.
      TopIndex = Math.Max(1 + Items.Count - ClientSize.Height / ItemHeight, 0);
      EndUpdate();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (e.Control)
      {
        // Shortcuts need Ctrl held down. The base handler still runs for every key.
        switch (e.KeyCode)
        {
        case Keys.Delete:
          ClearDataSource();
          break;
        case Keys.A:
          SelectAll();
          break;
        case Keys.Insert:
        case Keys.C:
          CopySelectedItemsTextToClipboard();
          break;
        }
      }
      base.OnKeyDown(e);
    }

    private void ClearDataSource()
    {
      IList list = this.DataSource as IList;
      if (list != null)
      {
        list.Clear();
      }
    }

    private void SelectAll()
    {
      BeginUpdate();
      for (int i = 0; i < Items.Count; i++)
      {
        SetSelected(i, true);
      }
      EndUpdate();
    }

    private void CopySelectedItemsTextToClipboard()
    {
      try
      {
        // Clipboard failures are swallowed. The text has one line per selected item, each ending
        // in a newline.
        Clipboard.SetText(GetSelectedItemsText());
      }
      catch {}
    }

    private string GetSelectedItemsText()
    {
      StringBuilder text = new StringBuilder();
      foreach (object item in SelectedItems)
      {
        text.AppendLine(item.ToString());
      }
      return text.ToString();
    }
  }
}
