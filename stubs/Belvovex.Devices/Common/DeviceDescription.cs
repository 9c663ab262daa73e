// Stand-in for the maker's device library (Belvovex.Devices.dll): the identification of a device as key/value lines.
using System.Collections;
using System.Collections.Generic;

namespace Belvovex.Devices.Common
{
    /// <summary>
    /// Lines such as "Модель: ЭНМВ", "Серийный номер: 1234" in the order they were added. A plain
    /// enumerable, not a list, so a binding copies it instead of clearing it.
    /// </summary>
    public class DeviceDescription : IEnumerable<DeviceDescriptor>
    {
        private readonly List<DeviceDescriptor> _descriptors = new List<DeviceDescriptor>();

        public void Add(string key, string value)
        {
            _descriptors.Add(new DeviceDescriptor(key, value));
        }

        /// <summary>
        /// Changes the description in place and returns it: the line keyed <paramref name="oldValue"/>
        /// gets the text <paramref name="newValue"/>, and so does every value equal to
        /// <paramref name="oldValue"/>.
        /// </summary>
        public DeviceDescription Replace(string oldValue, string newValue)
        {
            foreach (var descriptor in _descriptors)
            {
                if (descriptor.Key == oldValue || descriptor.Value == oldValue)
                    descriptor.Value = newValue;
            }

            return this;
        }

        public IEnumerator<DeviceDescriptor> GetEnumerator()
        {
            return _descriptors.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>One line of a device description.</summary>
    public class DeviceDescriptor
    {
        public DeviceDescriptor(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public override string ToString()
        {
            return Key + ": " + Value;
        }
    }
}
