// Stand-in for the maker's device library (Belvovex.Devices.dll): the controller of one device function over one transport.
using System;
using System.Collections.Generic;
using Belvovex.Common.Selectors;
using Belvovex.Devices.Configuration.Controls;

namespace Belvovex.Devices.Common
{
    /// <summary>
    /// What the host drives for the selected leaf: it sets the connection up from the connection
    /// selector, connects, identifies the device, runs a command and disconnects. A derived
    /// controller calls Initialize with its connection selector, config node and display.
    /// </summary>
    public abstract class DeviceController : IDisposable
    {
        private ApplicationCommand[] _applicationCommands;

        protected DeviceController()
        {
        }

        /// <summary>The settings the user edits to reach the device; null when there are none.</summary>
        public JointSelector ConnectionSelector { get; private set; }

        /// <summary>The configuration shown and edited in the host's configuration panel.</summary>
        public ConfigNode ConfigNode { get; private set; }

        /// <summary>The measurements shown on the host's diagram.</summary>
        public Display Display { get; private set; }

        /// <summary>
        /// Identify, read configuration and write configuration; the same instances on every call,
        /// since the host keeps one button per command instance.
        /// </summary>
        public virtual IEnumerable<ApplicationCommand> ApplicationCommands
        {
            get
            {
                if (_applicationCommands == null)
                {
                    _applicationCommands = new ApplicationCommand[]
                    {
                        new IdentifyCommand(),
                        new ReadConfigurationCommand(),
                        new WriteConfigurationCommand()
                    };
                }

                return _applicationCommands;
            }
        }

        protected void Initialize(JointSelector connectionSelector, ConfigNode configNode, Display display)
        {
            ConnectionSelector = connectionSelector;
            ConfigNode = configNode;
            Display = display;
        }

        /// <summary>Takes the connection parameters from the connection selector; throws when they are wrong.</summary>
        public virtual void SetConnection()
        {
        }

        /// <summary>Text of the connection parameters for the log, e.g. "USB" or "/dev/ttyUSB0:1".</summary>
        public virtual string GetConnectionDescription()
        {
            return string.Empty;
        }

        public virtual void Connect()
        {
        }

        /// <summary>Connects as the host does it, with a monitor for progress; calls Connect().</summary>
        public void Connect(Monitor monitor)
        {
            Connect();
        }

        public virtual void Disconnect()
        {
        }

        /// <summary>Reads the identification of the connected device; calls DoReadDescription().</summary>
        public virtual DeviceDescription ReadDescription(Monitor monitor)
        {
            return DoReadDescription();
        }

        protected virtual DeviceDescription DoReadDescription()
        {
            throw new NotSupportedException("Устройство не поддерживает идентификацию");
        }

        /// <summary>Forgets what identification found; nothing is sent to the device.</summary>
        public virtual void ResetDescription()
        {
        }

        /// <summary>Reads the configuration of the connected device into the config node.</summary>
        public virtual void ReadConfiguration()
        {
            throw new NotSupportedException("Устройство не поддерживает чтение конфигурации");
        }

        /// <summary>Writes the configuration of the config node to the connected device.</summary>
        public virtual void WriteConfiguration()
        {
            throw new NotSupportedException("Устройство не поддерживает запись конфигурации");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
