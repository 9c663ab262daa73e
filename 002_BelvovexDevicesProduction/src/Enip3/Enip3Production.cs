/*
 * Reads and writes the device's serial number, MAC address and amplitude and phase calibration
 * over IEC 104 on TCP port 2404. Every request goes through SendRequestAndReadReply, which keeps
 * the first reply ASDU and throws unless its cause of transmission matches the expected one.
 * Calibration writes carry a 4-byte prefix computed by GetSecret from the serial number in
 * Description and a per-table constant, so Description must already hold the serial number.
 * Enip3ControllerBase wraps one Enip3Production for the device-controller framework.
 */
using System;
using Belvovex.Common;
using Belvovex.Common.IO;
using Belvovex.Devices.Common;
using Belvovex.Devices.Common.Protocols.Iec101;
using Belvovex.Devices.Common.Protocols.Modbus;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enip3;

namespace Belvovex.Devices.Production.Enip3
{
	/// <summary>
	/// Subclasses get a ready Enip3Production in _enip3; address, ASDU address and password come
	/// from the shared connection selector when SetConnection runs.
	/// </summary>
	public abstract class Enip3ControllerBase : DeviceController
	{
		private TcpIPConnection _connection;
		private Enip3Iec104ConnectionSelector _connectionSelector;

		protected Enip3Production _enip3;

		protected Enip3ControllerBase(Enip3Iec104ConnectionSelector connectionSelector, ConfigNode configNode)
		{
			_connectionSelector = connectionSelector;

			_enip3 = new Enip3Production();

			Initialize(_connectionSelector, configNode, new Display());
		}

		public override void SetConnection()
		{
			// A new connection is built on each call, on the standard IEC 60870-5-104 port.
			// Selector values are copied now, so later selector edits need another SetConnection.
			_connection = new TcpIPConnection
			              	{
			              		IPAddress = _connectionSelector.IPAddress,
			              		Port = 2404
			              	};

			_enip3.SetConnection(_connection);
			_enip3.AsduAddress = _connectionSelector.AsduAddress;
			_enip3.Password = _connectionSelector.Password;
		}

		public override void Connect()
		{
			_enip3.Connect();
		}

		public override void Disconnect()
		{
			_enip3.Disconnect();
		}

		/// <summary>
		/// Needs SetConnection to have run, since _connection is assigned only there.
		/// </summary>
		public override string GetConnectionDescription()
		{
			return _connection.ToString();
		}

		protected override DeviceDescription DoReadDescription()
		{
			return _enip3.ReadDescription().GetDescription();
		}
	}

	public class Enip3Production : Belvovex.Devices.Enip3.Enip3
	{
		#region Consts

		/// <summary>
		/// Per-table constants passed to GetSecret; amplitude and phase writes use different ones,
		/// so their prefixes differ for the same device.
		/// </summary>
		private const uint AmplitudeKey = 1201029882;

		private const uint PhaseKey = 3096884245;

		#endregion

		#region Public

		/// <summary>
		/// The serial number comes from Description, not from this reply; only the MAC is taken
		/// from the device's answer.
		/// </summary>
		public Enip3ProductionConfiguration ReadProductionSettings()
		{
			Asdu asdu = SendRequestAndReadReply(COT.RequestOrRequested, Enip3Request.ReadMacAddress);

			return new Enip3ProductionConfiguration
			{
				SerialNumber = Description.SerialNumber.Value,
				MacAddress = new MacAddress(asdu.Data)
			};		
		}

		public void WriteProductionSettings(Enip3ProductionConfiguration settings)
		{
			// Two separate requests; a wrong COT on the first throws before the serial number is
			// sent. The serial goes as the 4 bytes from BitConverter, in host byte order.
			SendRequestAndReadReply(COT.ActivationTermination, Enip3Request.WriteMacAddress, settings.MacAddress.Value);
			SendRequestAndReadReply(COT.ActivationTermination, Enip3Request.WriteSerialNumber, BitConverter.GetBytes(settings.SerialNumber));
		}

		public Enip3Calibration ReadAmplitudeCalibration()
		{
			Asdu asdu = SendRequestAndReadReply(COT.RequestOrRequested, Enip3Request.ReadAmplitudeCalibration);
			return Enip3Calibration.FromByteArray(asdu.Data);
		}

		public void WriteAmplitudeCalibration(Enip3Calibration calibration)
		{
			byte[] calibrationBytes = GetCalibrationBytes(calibration, AmplitudeKey);
			SendRequestAndReadReply(COT.ActivationTermination, Enip3Request.WriteAmplitudeCalibration, calibrationBytes);			
		}

		public Enip3Calibration ReadPhaseCalibration()
		{
			Asdu asdu = SendRequestAndReadReply(COT.RequestOrRequested, Enip3Request.ReadPhaseCalibration);
			return Enip3Calibration.FromByteArray(asdu.Data);
		}

		public void WritePhaseCalibration(Enip3Calibration calibration)
		{
			// Phase values are each lowered by one before sending, amplitude values are not; Ua
			// 1000 is sent as 999.
			byte[] calibrationBytes = GetCalibrationBytes(DecreaseByOne(calibration), PhaseKey);
			SendRequestAndReadReply(COT.ActivationTermination, Enip3Request.WritePhaseCalibration, calibrationBytes);
		}

		#endregion

		#region Private

		/// <summary>
		/// Only the six public coefficients are copied; the InMemory ones stay zero. The ushort
		/// cast wraps, so a coefficient of 0 becomes 65535.
		/// </summary>
		private static Enip3Calibration DecreaseByOne(Enip3Calibration calibration)
		{
			return new Enip3Calibration
			       	{
			       		Ua = (ushort)(calibration.Ua - 1), 
						Ub = (ushort)(calibration.Ub - 1), 
						Uc = (ushort)(calibration.Uc - 1),
						Ia = (ushort)(calibration.Ia - 1), 
						Ib = (ushort)(calibration.Ib - 1),
						Ic = (ushort)(calibration.Ic - 1)
			       	};
		}

		private Asdu[] SendRequestAndReadReply(Enip3Request request, byte[] bytes = null)
		{
			return SendRequestAndReadReply((uint)request, bytes);
		}

		/// <summary>
		/// Only the first ASDU of the reply is examined; an empty reply array throws
		/// IndexOutOfRangeException. A mismatched COT throws InvalidOperationException with no
		/// message.
		/// </summary>
		private Asdu SendRequestAndReadReply(COT expectedCOT, Enip3Request request, byte[] bytes = null)
		{
			Asdu asdu = SendRequestAndReadReply(request, bytes)[0];

			if (asdu.COT != expectedCOT)
				throw new InvalidOperationException();

			return asdu;
		}

		/// <summary>
		/// Layout: 4-byte secret in host byte order, then the 12 calibration bytes, 16 bytes in
		/// all.
		/// </summary>
		private byte[] GetCalibrationBytes(Enip3Calibration calibration, uint key)
		{
			byte[] calibBytes = calibration.GetBytes();

			byte[] result = new byte[4 + calibBytes.Length];
			BitConverter.GetBytes(GetSecret(key)).CopyTo(result, 0);
			calibBytes.CopyTo(result, 4);

			return result;
		}

		private uint GetSecret(uint key)
		{
			return GetSecret(Description.SerialNumber.Value, key);
		}

		private static uint GetSecret(uint serial, uint key)
		{
			uint suSerial = serial;
			uint suKey = key;
			uint result = 0;
			uint Serial = serial;

			// These five swap steps (single bits, pairs, nibbles, bytes, halves) reverse the bit
			// order of the serial; 1 becomes 0x80000000.
			Serial = (((Serial & (uint)0x55555555) << 1) & 0xAAAAAAAA) | (((Serial & (uint)0xAAAAAAAA) >> 1) & 0x55555555);
			Serial = (((Serial & (uint)0x33333333) << 2) & 0xCCCCCCCC) | (((Serial & (uint)0xCCCCCCCC) >> 2) & 0x33333333);
			Serial = (((Serial & (uint)0x0F0F0F0F) << 4) & 0xF0F0F0F0) | (((Serial & (uint)0xF0F0F0F0) >> 4) & 0x0F0F0F0F);
			Serial = (((Serial & (uint)0x00FF00FF) << 8) & 0xFF00FF00) | (((Serial & (uint)0xFF00FF00) >> 8) & 0x00FF00FF);
			Serial = (((Serial & (uint)0x0000FFFF) << 16) & 0xFFFF0000) | (((Serial & (uint)0xFFFF0000) >> 16) & 0x0000FFFF);

			// Both serial copies shift left every round, so their bits drop out one by one; all
			// sums wrap modulo 2^32. With serial 0, each round adds key minus ~key, that is
			// 2*key+1, giving 32*(2*key+1).
			for (int i = 0; i < 32; i++)
			{
				result += suSerial ^ suKey;
				result -= Serial ^ ~suKey;

				suSerial <<= 1;
				Serial <<= 1;
			}

			return result;
		}

		#endregion
	}
}
