// Stand-in for the maker's device library (Belvovex.Devices.dll): the byte link a device driver talks through.
namespace Belvovex.Devices.Common.Providers
{
    /// <summary>
    /// Carries whole request frames to a device and the bytes of its replies back. Open and
    /// Close bracket a session; Read throws TimeoutException when the bytes do not come in time.
    /// </summary>
    public interface IProvider
    {
        bool IsOpen { get; }

        void Open();

        void Close();

        /// <summary>Drops whatever arrived and was not read (a late reply to an earlier request).</summary>
        void DiscardInput();

        void Write(byte[] frame);

        /// <summary>Exactly <paramref name="count"/> bytes of the reply.</summary>
        byte[] Read(int count, int timeout);
    }
}
