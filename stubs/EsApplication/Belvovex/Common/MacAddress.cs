// Stand-in for the maker's shared library (EsApplication.dll): a MAC address, six bytes with a text form.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Belvovex.Common
{
    /// <summary>
    /// Six bytes in network order, written "00-1A-2B-3C-4D-5E". The type converter lets a
    /// formatted Text binding and the JSON serializer turn it into that text and back.
    /// </summary>
    [TypeConverter(typeof(MacAddressConverter))]
    public class MacAddress : IEquatable<MacAddress>
    {
        private const int Length = 6;

        private readonly byte[] _value;

        /// <summary>00-00-00-00-00-00.</summary>
        public MacAddress()
        {
            _value = new byte[Length];
        }

        public MacAddress(byte[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (value.Length != Length)
                throw new ArgumentException("Длина MAC-адреса должна быть 6 байт", "value");

            _value = (byte[])value.Clone();
        }

        /// <summary>A copy of the six bytes.</summary>
        public byte[] Value
        {
            get { return (byte[])_value.Clone(); }
        }

        /// <summary>
        /// Reads "00-1A-2B-3C-4D-5E", "00:1a:2b:3c:4d:5e" or "001A2B3C4D5E"; empty text gives
        /// 00-00-00-00-00-00. Anything else throws FormatException.
        /// </summary>
        public static MacAddress Parse(string text)
        {
            MacAddress result;
            if (!TryParse(text, out result))
                throw new FormatException("Неверный формат MAC-адреса: " + text);

            return result;
        }

        public static bool TryParse(string text, out MacAddress result)
        {
            result = null;
            string hex = (text ?? string.Empty).Trim();
            if (hex.Length == 0)
            {
                result = new MacAddress();
                return true;
            }

            if (hex.Length == 17)
            {
                char separator = hex[2];
                if (separator != '-' && separator != ':')
                    return false;
                for (int i = 2; i < 17; i += 3)
                {
                    if (hex[i] != separator)
                        return false;
                }
                hex = hex.Replace(separator.ToString(), string.Empty);
            }

            if (hex.Length != 2 * Length)
                return false;

            var bytes = new byte[Length];
            for (int i = 0; i < Length; i++)
            {
                if (!byte.TryParse(hex.Substring(2 * i, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out bytes[i]))
                    return false;
            }

            result = new MacAddress(bytes);
            return true;
        }

        public override string ToString()
        {
            return BitConverter.ToString(_value);
        }

        public bool Equals(MacAddress other)
        {
            if (ReferenceEquals(other, null))
                return false;
            for (int i = 0; i < Length; i++)
            {
                if (_value[i] != other._value[i])
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MacAddress);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }

    /// <summary>Converts a MacAddress to and from its text.</summary>
    public class MacAddressConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
                return MacAddress.Parse(text);

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return value == null ? string.Empty : value.ToString();

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
