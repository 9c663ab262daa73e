// Stand-in for the maker's shared library (EsApplication.dll): a flat set of connection settings edited together.
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace Belvovex.Common.Selectors
{
    /// <summary>
    /// Connection settings of a device (port, baud rate, address, password, IP address ...). A
    /// subclass's public read/write instance properties are its settings; JointSelectorPanel shows
    /// one editor per setting in declaration order.
    /// </summary>
    public abstract class JointSelector
    {
        /// <summary>
        /// Values offered in a combo for the setting; free text stays allowed. Null means a plain
        /// text box. The base offers the serial ports of the machine for "PortName" and the usual
        /// rates for "BaudRate".
        /// </summary>
        public virtual IList<object> GetChoices(string settingName)
        {
            if (settingName == "PortName")
                return SerialPort.GetPortNames().OrderBy(x => x).Cast<object>().ToList();
            if (settingName == "BaudRate")
                return new List<object> { 9600, 19200, 38400, 57600, 115200 };

            return null;
        }
    }
}
