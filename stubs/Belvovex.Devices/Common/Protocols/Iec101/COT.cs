// Stand-in for the maker's device library (Belvovex.Devices.dll): IEC 60870-5-101/104 cause of transmission.
namespace Belvovex.Devices.Common.Protocols.Iec101
{
    /// <summary>
    /// Cause of transmission (the low six bits of the COT octet). <see cref="Request"/> and
    /// <see cref="RequestOrRequested"/> are the same cause: a read is sent with it and answered with it.
    /// </summary>
    public enum COT : byte
    {
        Request = 5,
        RequestOrRequested = 5,
        Activation = 6,
        ActivationTermination = 10,
        InterrogatedByStation = 20,
        UnknownCommonAddress = 46,
    }
}
