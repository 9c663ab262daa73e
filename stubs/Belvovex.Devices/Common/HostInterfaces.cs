// Stand-in for the maker's device library (Belvovex.Devices.dll): what the host offers to modules and commands.
using System;

namespace Belvovex.Devices.Common
{
    /// <summary>The host as a module sees it.</summary>
    public interface IApplication
    {
        /// <summary>Folder where modules keep their state between sessions.</summary>
        string AutosavePath { get; }

        event EventHandler CommandStarted;

        event EventHandler CommandStopped;
    }

    /// <summary>Runs a command the way the host's buttons do.</summary>
    public interface IRunCommand
    {
        void Run(ApplicationCommand command);
    }

    /// <summary>The window parts a command may update; every member may be called off the UI thread except where noted.</summary>
    public interface ApplicationUI
    {
        bool DeviceIdentified { get; }

        /// <summary>Makes the configuration view re-read its config node.</summary>
        void Reset();

        /// <summary>Shows the description; null means not identified.</summary>
        void SetDescription(DeviceDescription description);

        /// <summary>Rebuilds the selector panels, e.g. after the list of devices changed.</summary>
        void UpdateConnection();

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        void Invoke(Action action);
    }

    public interface StatusReporter
    {
        void ReportAction(string message);

        void ReportSuccess(string message);

        void ReportError(string message, Exception exception);

        void Report(string message);
    }

    public interface MonitorFactory
    {
        Monitor CreateMonitor();
    }

    public interface LoggingService
    {
        void Log(string message);

        void LogException(Exception exception);
    }
}
