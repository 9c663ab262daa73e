// Stand-in for the maker's device library (Belvovex.Devices.dll): the network settings the ЭНИП-2 (PMU) service link writes.
namespace Belvovex.Devices.Enip3
{
    /// <summary>
    /// The PMU's own network settings (IPv4 addresses as text, so they save to JSON as they are
    /// shown) and the common address of its IEC 104 ASDUs.
    /// </summary>
    public class Enip3ServiceConfiguration
    {
        public string IPAddress { get; set; } = "127.0.0.1";

        public string SubnetMask { get; set; } = "255.0.0.0";

        /// <summary>0.0.0.0 = no gateway.</summary>
        public string Gateway { get; set; } = "0.0.0.0";

        public ushort AsduAddress { get; set; } = 1;
    }
}
