/*
 * Shows one button per application command in a flow layout and raises CommandTriggered with the
 * clicked button's command. SetCommands rebuilds the visible buttons, reusing any button whose
 * command is already cached, then disposes cached buttons that are no longer shown. Each button
 * follows its command's Started and Stopped events to update its text and enabled state on the UI
 * thread. The identify command's label is driven by DeviceIdentified instead.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

using Belvovex.Devices.Common;

namespace BriroNix
{
  public class CommandPanel : FlowLayoutPanel
  {
    /// <summary>
    /// Initialised with an empty delegate so the event can be raised without a null check.
    /// </summary>
    public event EventHandler<CommandEventArgs> CommandTriggered = delegate {};

    private bool deviceIdentified;
    private List<CommandButton> buttonsCache;

    public bool DeviceIdentified
    {
      get { return deviceIdentified; }
      set
      {
        deviceIdentified = value;
        // Relabels the identify button: a fixed reset label while identified, the command's own
        // name otherwise. Nothing happens if no such button is cached, for example before
        // SetCommands has run.
        CommandButton identificationButton = buttonsCache.FirstOrDefault(x => x.Command is IdentifyCommand);
        if (identificationButton != null)
        {
          identificationButton.Text = deviceIdentified ? "Сбросить вид" : identificationButton.Command.Name;
        }
      }
    }

    public CommandPanel()
    {
      buttonsCache = new List<CommandButton>();
    }

    public void SetCommands(IEnumerable<ApplicationCommand> commands)
    {
      SuspendLayout();
      // Clearing removes buttons without disposing them, so GetButton below can still find and
      // reuse them in the old cache.
      Controls.Clear();

      foreach (ApplicationCommand command in commands)
      {
        Controls.Add(GetButton(command));
      }
      ResumeLayout(true);

      // Must run after the controls are filled. Any button left in the old cache but not re-added
      // is disposed here.
      UpdateButtonsCache();
    }

    private CommandButton GetButton(ApplicationCommand command)
    {
      // Matches by reference to the command object. A new button is created only for a command
      // with no cached button.
      return buttonsCache.Find(x => x.Command == command) ?? CreateButton(command);
    }

    private CommandButton CreateButton(ApplicationCommand command)
    {
      var button = new CommandButton(command)
        {
          Text = command.Name,
          Size = new System.Drawing.Size(130, 24),
        };
      button.Click += OnButtonClicked;
      return button;
    }

    private void UpdateButtonsCache()
    {
      var buttons = Controls.OfType<CommandButton>().ToList();

      foreach (CommandButton cachedButton in buttonsCache.Where(x => !buttons.Contains(x)))
      {
        cachedButton.Dispose();
      }
      buttonsCache = buttons;
    }

    private void OnButtonClicked(object sender, EventArgs e)
    {
      CommandButton button = sender as CommandButton;
      CommandTriggered(this, new CommandEventArgs(button.Command));
    }

    private class CommandButton : Button
    {
      public ApplicationCommand Command { get; private set; }

      public CommandButton(ApplicationCommand command)
      {
        Command = command;
        command.Started += OnCommandRun;
        command.Stopped += OnCommandRun;
      }

      protected override void Dispose(bool disposing)
      {
        if (disposing)
        {
          // Unsubscribing stops the command from keeping a disposed button alive or calling into
          // it.
          Command.Started -= OnCommandRun;
          Command.Stopped -= OnCommandRun;
        }
        base.Dispose(disposing);
      }

      private void OnCommandRun(object sender, EventArgs e)
      {
        if (!this.InvokeRequired)
        {
          Text = Command is IdentifyCommand ? Text : Command.Name;
          // Enabled only while the command is running and is one the user may stop.
          Enabled = Command.UserStopsCommand && Command.Running;
        }
        else
        {
          // When raised on another thread, the handler re-enters itself on the UI thread through a
          // blocking Invoke.
          Invoke(new EventHandler(OnCommandRun), sender, e);
        }
      }
    }
  }
}
