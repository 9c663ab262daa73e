/*
 * Extends the device class with production commands: reading and writing the MAC address and
 * serial number, and reading and writing calibration. Every command goes through
 * SendRequestAndReadReply, which keeps only the first reply ASDU and checks its cause of
 * transmission. A calibration write is prefixed with a 4-byte value derived from the serial number
 * in Description and the CalibrationKey constant.
 */
namespace Belvovex.Devices.Production.Enmv3
{
    using System;
    using Belvovex.Devices.Common.Protocols.Iec101;
    using Belvovex.Devices.Enmv3;

    public class Enmv3Production: Belvovex.Devices.Enmv3.Enmv3
    {
        private const uint CalibrationKey = 0x479642FA;

        public Enmv3ProductionConfiguration ReadProductionSettings()
        {
            var mac = SendRequestAndReadReply(COT.Request, Enmv3Request.ReadMacAddress);

            return new Enmv3ProductionConfiguration
            {
                SerialNumber = Description.SerialNumber.Value,
                MacAddress = new Belvovex.Common.MacAddress(mac.Data)
            };
        }

        public void WriteProductionSettings(Enmv3ProductionConfiguration settings)
        {
            //mac
            SendRequestAndReadReply(COT.ActivationTermination, Enmv3Request.WriteMacAddress, settings.MacAddress.Value);
            // The MAC is written before the serial number. BitConverter gives the serial's 4 bytes
            // in the host's byte order.
            SendRequestAndReadReply(COT.ActivationTermination, Enmv3Request.WriteSerialNumber, BitConverter.GetBytes(settings.SerialNumber));
        }

        public Enmv3Calibration ReadCalibration()
        {
            var asdu = SendRequestAndReadReply(COT.Request, Enmv3Request.ReadCalibration);

            return Enmv3Calibration.FromByteArray(asdu.Data);
        }

        public void WriteCalibration(Enmv3Calibration calibration)
        {
            var data = GetCalibrationBytes(calibration, CalibrationKey);
            
            SendRequestAndReadReply(COT.ActivationTermination, Enmv3Request.WriteCalibration, data);
        }

        private Asdu[] SendRequestAndReadReply(Enmv3Request request, byte[] bytes = null)
        {
            return SendRequestAndReadReply((uint)request, bytes);
        }

        private Asdu SendRequestAndReadReply(COT expectedCOT, Enmv3Request request, byte[] bytes = null)
        {
            // Only element 0 is used, so an empty reply array throws IndexOutOfRangeException.
            var asdu = SendRequestAndReadReply(request, bytes)[0];

            // Reads expect COT.Request and writes expect COT.ActivationTermination; any other
            // cause throws.
            if (asdu.COT != expectedCOT)
            {
                throw new InvalidOperationException();
            }

            return asdu;
        }

        private byte[] GetCalibrationBytes(Enmv3Calibration calibration, uint key)
        {
            var bytes = calibration.GetBytes();
            // Layout is the 4-byte derived value followed by the calibration bytes, so the two
            // coefficients give 8 bytes in all.
            var data = new byte[4 + bytes.Length];

            BitConverter.GetBytes(GetSecret(key)).CopyTo(data, 0);
            bytes.CopyTo(data, 4);

            return data;
        }

        private uint GetSecret(uint key)
        {
            return GetSecret(Description.SerialNumber.Value, key);
        }

        private static uint GetSecret(uint serial, uint key)
        {
            uint secret = 0;
            uint mirrored = serial;

            // These five steps reverse the serial's bit order by swapping ever larger groups of
            // bits; serial 1, for example, becomes 0x80000000.
            mirrored = ((mirrored & 0x55555555) << 1) | ((mirrored & 0xAAAAAAAA) >> 1);
            mirrored = ((mirrored & 0x33333333) << 2) | ((mirrored & 0xCCCCCCCC) >> 2);
            mirrored = ((mirrored & 0x0F0F0F0F) << 4) | ((mirrored & 0xF0F0F0F0) >> 4);
            mirrored = ((mirrored & 0x00FF00FF) << 8) | ((mirrored & 0xFF00FF00) >> 8);
            mirrored = ((mirrored & 0x0000FFFF) << 0x10) | ((mirrored & 0xFFFF0000) >> 0x10);

            // Each of the 32 rounds adds serial XOR key and subtracts mirrored XOR the inverted
            // key. Both values then shift left one bit, so later rounds use fewer of the original
            // bits. The sum wraps modulo 2^32 in the default unchecked context.
            for (int i = 0; i < 0x20; i++)
            {
                secret += serial ^ key;
                secret -= mirrored ^ ~key;
                serial = serial << 1;
                mirrored = mirrored << 1;
            }

            return secret;
        }
    }
}
