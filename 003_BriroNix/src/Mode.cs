/*
 * Defines the application's modes, each pairing a command category with a display name and an
 * icon. The private constructor means Configuring and Measuring are the only instances.
 */
using Belvovex.Devices.Common;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace BriroNix
{
  public class Mode
  {
    public ApplicationCommandCategory Category { get; private set; }
    public string Name { get; private set; }
    public Image Image { get; private set; }

    private Mode(ApplicationCommandCategory category, string name, Image image)
    {
      Category = category;
      Name = name;
      Image = image;
    }

    public static Mode Configuring = new Mode(ApplicationCommandCategory.Configuration, "Конфигурирование", Properties.Resources.cog);
    public static Mode Measuring = new Mode(ApplicationCommandCategory.Measurement, "Опрос", Properties.Resources.monitor);

    /// <summary>
    /// Read-only list in display order. ModePanel selects its first entry by default and compares
    /// modes by reference.
    /// </summary>
    public static IList<Mode> Modes = Array.AsReadOnly(new[]
      {
        Configuring, Measuring
      });
  }
}
