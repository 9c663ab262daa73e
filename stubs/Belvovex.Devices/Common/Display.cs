// Stand-in for the maker's device library (Belvovex.Devices.dll): what a controller offers to the measurement diagram.
namespace Belvovex.Devices.Common
{
    /// <summary>
    /// The measured values a controller shows on the diagram; the host's timer calls Update to
    /// publish them. No controller of this program measures, so there is nothing to publish.
    /// </summary>
    public class Display
    {
        public void Update()
        {
        }
    }
}
