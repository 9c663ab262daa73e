/*
 * Shows one button-styled radio button per mode, with the mode name as its tooltip, and raises
 * SelectedModeChanged when a different button becomes checked. Setting SelectedMode only checks
 * the matching button; the stored value and the event follow from that button's CheckedChanged.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace BriroNix
{
  public class ModePanel : FlowLayoutPanel
  {
    public event EventHandler SelectedModeChanged = delegate {};

    private ToolTip toolTip;
    private Mode _selectedMode;

    public Mode SelectedMode
    {
      get { return _selectedMode; }
      set
      {
        // A value that matches no button is ignored, leaving the current selection in place.
        ModeRadioButton button = Controls.OfType<ModeRadioButton>().FirstOrDefault(x => x.Mode == value);
        if (button != null)
        {
          button.Checked = true;
        }
      }
    }

    public ModePanel()
    {
      InitializeComponents();
      // Runs after the buttons exist, so the first mode is checked and the change event fires
      // during construction.
      SelectedMode = Mode.Modes[0];
    }

    private void InitializeComponents()
    {
      toolTip = new ToolTip();
      foreach (Mode mode in Mode.Modes)
      {
        var button = new ModeRadioButton(mode)
          {
            Size = new System.Drawing.Size(32, 24)
          };
        button.CheckedChanged += OnModeRadioChecked;
        toolTip.SetToolTip(button, mode.Name);
        Controls.Add(button);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        toolTip.Dispose();
      }
      base.Dispose(disposing);
    }

    private void OnModeRadioChecked(object sender, EventArgs e)
    {
      var button = sender as ModeRadioButton;
      // CheckedChanged also fires for the button being unchecked. Only the newly checked button
      // updates the selection.
      if (button != null && button.Checked)
      {
        _selectedMode = button.Mode;
        SelectedModeChanged(this, EventArgs.Empty);
      }
    }

    private class ModeRadioButton : RadioButton
    {
      public Mode Mode { get; private set; }

      public ModeRadioButton(Mode mode)
      {
        Mode = mode;
        Image = mode.Image;
        Appearance = Appearance.Button;
      }
    }
  }
}
