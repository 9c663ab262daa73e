// Stand-in for the maker's device library (Belvovex.Devices.dll): the "info" part of an ES PDC's description.
namespace Belvovex.Devices.Pdc.Model.Implementations
{
    /// <summary>Property names are the wire names.</summary>
    public class PdcInfo
    {
        public int serial_no { get; set; }

        public Platform platform_type { get; set; }
    }
}
