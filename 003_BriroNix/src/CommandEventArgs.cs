/*
 * Carries the ApplicationCommand that a CommandPanel button click asks the application to run.
 */
using System;

using Belvovex.Devices.Common;

namespace BriroNix
{
  public class CommandEventArgs : EventArgs
  {
    public ApplicationCommand Command { get; set; }

    public CommandEventArgs(ApplicationCommand command)
    {
      Command = command;
    }
  }
}
