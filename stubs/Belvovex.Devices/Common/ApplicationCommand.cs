// Stand-in for the maker's device library (Belvovex.Devices.dll): the commands the host runs against a controller.
using System;

namespace Belvovex.Devices.Common
{
    [Flags]
    public enum ApplicationCommandCategory
    {
        /// <summary>Listed in the configuring mode.</summary>
        Configuration = 1,

        /// <summary>Listed in the measuring mode.</summary>
        Measurement = 2,

        /// <summary>Opens a mode of its own; the host shows the mode switch when more than one command has it.</summary>
        Mode = 4
    }

    /// <summary>
    /// One button of the host. Run goes on the worker thread after the host has connected and
    /// identified the device; OnSuccess/OnError follow on the UI thread.
    /// </summary>
    public abstract class ApplicationCommand
    {
        private volatile bool _running;
        private volatile bool _stopRequested;

        protected ApplicationCommand(string name, ApplicationCommandCategory category)
        {
            Name = name;
            Category = category;
        }

        public event EventHandler Started;

        public event EventHandler Stopped;

        public string Name { get; private set; }

        public ApplicationCommandCategory Category { get; private set; }

        /// <summary>Shown in the status bar while the command runs.</summary>
        public string StartMessage { get; protected set; }

        public string SuccessMesssage { get; protected set; }

        /// <summary>An empty message suppresses the error report.</summary>
        public string ErrorMessage { get; protected set; }

        /// <summary>True for commands that run until the user clicks them again.</summary>
        public bool UserStopsCommand { get; protected set; }

        public bool Running
        {
            get { return _running; }
        }

        /// <summary>True once Stop was called during the current run.</summary>
        protected bool StopRequested
        {
            get { return _stopRequested; }
        }

        public void Run(DeviceController controller, Monitor monitor)
        {
            _stopRequested = false;
            try
            {
                _running = true;
                Raise(Started);
                Execute(controller, monitor);
            }
            finally
            {
                _running = false;
                Raise(Stopped);
            }
        }

        public void Stop()
        {
            _stopRequested = true;
        }

        public virtual void OnSuccess(DeviceController controller, ApplicationUI ui)
        {
        }

        public virtual void OnError(DeviceController controller, ApplicationUI ui)
        {
        }

        protected abstract void Execute(DeviceController controller, Monitor monitor);

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Identifies the device: the host connects and reads the description before any command, so
    /// nothing is left to do here. Listed in both modes.
    /// </summary>
    public class IdentifyCommand : ApplicationCommand
    {
        public IdentifyCommand()
            : base("Идентифицировать", ApplicationCommandCategory.Configuration | ApplicationCommandCategory.Measurement)
        {
            StartMessage = "Идентификация устройства...";
            SuccessMesssage = "Устройство идентифицировано";
            ErrorMessage = "Ошибка идентификации устройства";
        }

        protected override void Execute(DeviceController controller, Monitor monitor)
        {
        }
    }

    /// <summary>Reads the configuration from the device and shows it.</summary>
    public class ReadConfigurationCommand : ApplicationCommand
    {
        public ReadConfigurationCommand()
            : base("Прочитать", ApplicationCommandCategory.Configuration)
        {
            StartMessage = "Чтение конфигурации...";
            SuccessMesssage = "Конфигурация прочитана";
            ErrorMessage = "Ошибка чтения конфигурации";
        }

        protected override void Execute(DeviceController controller, Monitor monitor)
        {
            controller.ReadConfiguration();
        }

        /// <summary>The view re-binds, so objects replaced by the read reach the screen.</summary>
        public override void OnSuccess(DeviceController controller, ApplicationUI ui)
        {
            ui.Reset();
        }
    }

    /// <summary>Writes the configuration being edited to the device.</summary>
    public class WriteConfigurationCommand : ApplicationCommand
    {
        public WriteConfigurationCommand()
            : base("Записать", ApplicationCommandCategory.Configuration)
        {
            StartMessage = "Запись конфигурации...";
            SuccessMesssage = "Конфигурация записана";
            ErrorMessage = "Ошибка записи конфигурации";
        }

        protected override void Execute(DeviceController controller, Monitor monitor)
        {
            controller.WriteConfiguration();
        }
    }
}
