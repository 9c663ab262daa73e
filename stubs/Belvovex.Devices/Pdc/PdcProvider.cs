// Stand-in for the maker's device library (Belvovex.Devices.dll): the message link to an ES PDC.
namespace Belvovex.Devices.Pdc
{
    /// <summary>
    /// Carries whole text messages (JSON requests and replies) between the program and an ES PDC.
    /// </summary>
    public abstract class PdcProvider
    {
        /// <summary>Opens the link to the device set by the provider's connection.</summary>
        public abstract void Open();

        /// <summary>Closes the link; does nothing when it is not open.</summary>
        public abstract void Close();

        public abstract void Send(string message);

        /// <summary>
        /// Returns the next whole message; throws <see cref="System.TimeoutException"/> when none
        /// comes within <paramref name="timeoutMs"/> milliseconds.
        /// </summary>
        public abstract string Receive(int timeoutMs);
    }
}
