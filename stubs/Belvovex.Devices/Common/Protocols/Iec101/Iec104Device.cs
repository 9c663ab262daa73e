// Stand-in for the maker's device library (Belvovex.Devices.dll): a device reached over IEC 60870-5-104 with the maker's private requests.
using System;
using System.Collections.Generic;
using System.Text;

namespace Belvovex.Devices.Common.Protocols.Iec101
{
    /// <summary>
    /// Base of the IEC 104 drivers (ЭНИП-2 (PMU), ЭНМВ-3). Private requests travel in ASDUs of type
    /// <see cref="PrivateTypeId"/> whose object address is the request code and whose elements are the
    /// request data; a read goes out with COT request and data-less, a write with COT activation.
    /// Connect opens the link, starts data transfer and logs in with <see cref="Password"/>.
    /// </summary>
    public abstract class Iec104Device
    {
        /// <summary>Type id of the private requests (private range 128..255).</summary>
        private const byte PrivateTypeId = 200;

        /// <summary>Private request: log in; data = the password in UTF-8.</summary>
        private const uint LoginRequest = 1;

        /// <summary>Private request: identify; reply data = serial number (4 bytes LE), firmware major, minor.</summary>
        private const uint DescriptionRequest = 2;

        private const byte InterrogationTypeId = 100;
        private const byte StationInterrogation = 20;

        private TcpIPConnection _connection;
        private Iec104Link _link;

        public ushort AsduAddress { get; set; }

        public string Password { get; set; }

        public void SetConnection(TcpIPConnection connection)
        {
            _connection = connection;
        }

        /// <summary>Throws <see cref="PasswordException"/> when the device refuses the password.</summary>
        public void Connect()
        {
            Disconnect();
            _link = new Iec104Link();
            try
            {
                _link.Open(_connection.IPAddress, _connection.Port);
                Asdu reply = SendRequestAndReadReply(LoginRequest, Encoding.UTF8.GetBytes(Password ?? ""))[0];
                if (reply.Negative || reply.COT != COT.ActivationTermination)
                    throw new PasswordException("Неверный пароль");
            }
            catch
            {
                _link.Dispose();
                _link = null;
                throw;
            }
        }

        public void Disconnect()
        {
            if (_link == null)
                return;

            Iec104Link link = _link;
            _link = null;
            link.Close();
        }

        /// <summary>
        /// Sends a private request (data null for a read) and returns the reply ASDUs: the ones that
        /// answer this request, other traffic of the station being skipped.
        /// </summary>
        protected Asdu[] SendRequestAndReadReply(uint request, byte[] data)
        {
            Send(PrivateTypeId, data == null ? COT.Request : COT.Activation, request, data);

            while (true)
            {
                Asdu asdu = Receive();
                if (asdu.TypeId == PrivateTypeId && asdu.ObjectAddress == request)
                    return new[] { asdu };
            }
        }

        /// <summary>Reads serial number and firmware version (private request <see cref="DescriptionRequest"/>).</summary>
        protected void ReadIdentity(out uint serialNumber, out Version firmware)
        {
            Asdu reply = SendRequestAndReadReply(DescriptionRequest, null)[0];
            if (reply.Negative || reply.COT != COT.Request || reply.Data.Length < 6)
                throw new InvalidOperationException("Устройство не ответило на запрос описания");

            serialNumber = BitConverter.ToUInt32(reply.Data, 0);
            firmware = new Version(reply.Data[4], reply.Data[5]);
        }

        /// <summary>
        /// General interrogation (C_IC_NA_1, QOI 20): returns the ASDUs the station sends between its
        /// activation confirmation and its activation termination.
        /// </summary>
        protected IList<Asdu> Interrogate()
        {
            Send(InterrogationTypeId, COT.Activation, 0, new[] { StationInterrogation });

            var result = new List<Asdu>();
            while (true)
            {
                Asdu asdu = Receive();
                if (asdu.TypeId != InterrogationTypeId)
                {
                    if (asdu.COT == COT.InterrogatedByStation)
                        result.Add(asdu);
                    continue;
                }
                if (asdu.Negative)
                    throw new InvalidOperationException("Устройство отклонило опрос");
                if (asdu.COT == COT.ActivationTermination)
                    return result;
            }
        }

        private void Send(byte typeId, COT cot, uint objectAddress, byte[] data)
        {
            if (_link == null)
                throw new InvalidOperationException("Нет соединения с устройством");

            _link.Send(new Asdu { TypeId = typeId, COT = cot, CommonAddress = AsduAddress, ObjectAddress = objectAddress, Data = data });
        }

        private Asdu Receive()
        {
            Asdu asdu = _link.Receive();
            if (asdu.COT == COT.UnknownCommonAddress)
                throw new InvalidOperationException("Неверный адрес ASDU: " + AsduAddress);
            return asdu;
        }
    }
}
