/*
 * Runs an application command against a device controller in a fixed sequence: report start,
 * identify the device, run the command, disconnect, then report the outcome on the UI thread.
 * Identification sets the connection, connects and reads the device description into the UI. The
 * command runs only if the UI then counts the device as identified. Failures become status reports
 * rather than exceptions, except when no controller is set. Each controller call gets a fresh
 * monitor from the factory.
 */
using Belvovex.Devices.Common;
using System;

namespace BriroNix
{
  public class Configurator
  {
    private DeviceController _controller;
    private StatusReporter _statusReporter;
    private ApplicationUI _ui;
    private MonitorFactory _monitorFactory;

    /// <summary>
    /// Assigning null to this or the UI and MonitorFactory properties installs a do-nothing
    /// implementation, so later calls need no null checks.
    /// </summary>
    public StatusReporter StatusReporter
    {
      get { return _statusReporter; }
      set { _statusReporter = value ?? new DummyStatusReporter(); }
    }

    public ApplicationUI UI
    {
      get { return _ui; }
      set { _ui = value ?? new DummyUI(); }
    }

    public MonitorFactory MonitorFactory
    {
      get { return _monitorFactory; }
      set { _monitorFactory = value ?? new DummyMonitorFactory(); }
    }

    public DeviceController Controller
    {
      get { return _controller; }
      set { _controller = value; }
    }

    public void Run(ApplicationCommand command)
    {
      // Running the identify command on a device that is already identified acts as a toggle: it
      // clears the description and skips connecting.
      if (command is IdentifyCommand && _ui.DeviceIdentified)
      {
        ResetDescription();
        return;
      }

      if (_controller == null)
      {
        throw new InvalidOperationException();
      }

      bool success = false;
      Exception exception = null;
      _statusReporter.ReportAction(command.StartMessage);
      // If identification fails, nothing more is reported here; the connection and read steps
      // report their own errors.
      if (IdentifyDevice())
      {
        try
        {
          command.Run(_controller, _monitorFactory.CreateMonitor());
          success = true;
        }
        catch (Exception e)
        {
          exception = e;
        }
        // Disconnects before the outcome is reported, whether the command succeeded or threw.
        DisconnectGracefully();

        // The outcome handlers run through the UI's Invoke. With the do-nothing UI they never run.
        _ui.Invoke(() =>
          {
            if (success)
            {
              command.OnSuccess(_controller, _ui);
              _statusReporter.ReportSuccess(command.SuccessMesssage);
            }
            else
            {
              command.OnError(_controller, _ui);
              _statusReporter.ReportError(command.ErrorMessage, exception);
            }
          });
      }
    }

    private bool IdentifyDevice()
    {
      if (TrySetConnection() && TryConnect())
      {
        // A failed read passes null to the UI.
        _ui.SetDescription(TryReadDescription());
        _ui.Reset();
        // Identification is judged by the UI after the new description is set. If the device is
        // not identified, the connection is closed straight away.
        if (!_ui.DeviceIdentified)
        {
          DisconnectGracefully();
        }
      }
      else
      {
        ResetDescription();
      }

      return _ui.DeviceIdentified;
    }

    private bool TrySetConnection()
    {
      try
      {
        _controller.SetConnection();
      }
      catch (Exception e)
      {
        _statusReporter.ReportError(Properties.Resources.ConnectionSettingsErrorMessage, e);
        return false;
      }

      // Only reached on success. The message is built from the resource format and the
      // controller's connection description.
      _statusReporter.Report(String.Format(Properties.Resources.ConnectionSettingsMessageFormat, _controller.GetConnectionDescription()));
      return true;
    }

    private bool TryConnect()
    {
      try
      {
        _controller.Connect(_monitorFactory.CreateMonitor());
      }
      catch (Exception e)
      {
        // Closes any half-open connection before reporting, so the next attempt starts
        // disconnected.
        DisconnectGracefully();
        ReportError(e);
        return false;
      }

      return true;
    }

    private DeviceDescription TryReadDescription()
    {
      DeviceDescription description = null;
      try
      {
        description = _controller.ReadDescription(_monitorFactory.CreateMonitor());
      }
      catch (Exception e)
      {
        ReportError(e);
      }

      return description;
    }

    private void ResetDescription()
    {
      _controller.ResetDescription();
      _ui.SetDescription(null);
      _ui.Reset();
    }

    private void DisconnectGracefully()
    {
      try
      {
        // Disconnect errors are swallowed so cleanup never replaces the error that led to it.
        _controller.Disconnect();
      }
      catch {}
    }

    private void ReportError(Exception e)
    {
      _statusReporter.ReportError(GetErrorMessage(e), e);
    }

    private static string GetErrorMessage(Exception e)
    {
      // The password check looks at the exception itself, and the other checks look only at its
      // inner exception. The first match wins, and anything else gets the generic connection
      // message.
      if (e is PasswordException)
      {
        return Properties.Resources.WrongPasswordMessage;
      }

      if (e.InnerException is UnauthorizedAccessException)
      {
        return Properties.Resources.UnauthorizedAccessMessage;
      }
      
      if (e.InnerException is Es.IO.Usb.HidMutexAccessException)
      {
        return Properties.Resources.MutexAccessErrorMessage;
      }
      
      return Properties.Resources.ConnectionErrorMessage;
    }

    private class DummyStatusReporter : StatusReporter
    {
      public void ReportAction(string message)
      {
      }

      public void ReportSuccess(string message)
      {
      }

      public void ReportError(string message, Exception exception)
      {
      }

      public void Report(string message)
      {
      }
    }

    /// <summary>
    /// Reports the device as never identified and ignores every call, including Invoke, so queued
    /// UI actions are dropped.
    /// </summary>
    private class DummyUI : ApplicationUI
    {
      public bool DeviceIdentified
      {
        get { return false; }
      }

      public void Reset()
      {
      }

      public void SetDescription(DeviceDescription description)
      {
      }

      public void UpdateConnection()
      {
      }

      public void Invoke(Action action)
      {
      }
    }

    private class DummyMonitorFactory : MonitorFactory
    {
      /// <summary>
      /// Returns a new Monitor on each call, so progress is not shared between steps.
      /// </summary>
      public Monitor CreateMonitor()
      {
        return new Monitor();
      }
    }
  }
}
