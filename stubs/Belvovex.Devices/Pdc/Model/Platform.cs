// Stand-in for the maker's device library (Belvovex.Devices.dll): the hardware platforms of an ES PDC.
namespace Belvovex.Devices.Pdc.Model
{
    /// <summary>The hardware an ES PDC runs on; the names are the wire values of platform_type.</summary>
    public enum Platform
    {
        DEV,
        OBJECT,
        ENMV
    }
}
