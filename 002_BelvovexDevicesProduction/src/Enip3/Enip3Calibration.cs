/*
 * Holds two sets of six 16-bit coefficients (Ua, Ub, Uc, Ia, Ib, Ic) and converts them to and from
 * bytes through ByteReader and ByteWriter. FromByteArray reads twelve values, 24 bytes: first the
 * InMemory set, then the public set. GetBytes writes only the six public values, 12 bytes.
 */
using Belvovex.Common.IO;

namespace Belvovex.Devices.Production.Enip3
{
	public class Enip3Calibration
	{
		/// <summary>
		/// Set only by ReadCoefficients from the first six values; GetBytes never writes them.
		/// </summary>
		internal ushort InMemoryUa { get; set; }
		internal ushort InMemoryUb { get; set; }
		internal ushort InMemoryUc { get; set; }
		internal ushort InMemoryIa { get; set; }
		internal ushort InMemoryIb { get; set; }
		internal ushort InMemoryIc { get; set; }

		public ushort Ua { get; set; }
		public ushort Ub { get; set; }
		public ushort Uc { get; set; }
		public ushort Ia { get; set; }
		public ushort Ib { get; set; }
		public ushort Ic { get; set; }

		public static Enip3Calibration FromByteArray(byte[] bytes)
		{
			var result = new Enip3Calibration();
			result.Read(bytes);

			return result;
		}

		private void Read(byte[] bytes)
		{
			using (var reader = new ByteReader(bytes))
			{
				ReadCoefficients(reader);
			}
		}

		/// <summary>
		/// Each ReadUInt16 advances the reader, so reordering these lines shifts every coefficient.
		/// </summary>
		private void ReadCoefficients(ByteReader reader)
		{
			InMemoryUa = reader.ReadUInt16();
			InMemoryUb = reader.ReadUInt16();
			InMemoryUc = reader.ReadUInt16();

			InMemoryIa = reader.ReadUInt16();
			InMemoryIb = reader.ReadUInt16();
			InMemoryIc = reader.ReadUInt16();

			Ua = reader.ReadUInt16();
			Ub = reader.ReadUInt16();
			Uc = reader.ReadUInt16();

			Ia = reader.ReadUInt16();
			Ib = reader.ReadUInt16();
			Ic = reader.ReadUInt16();
		}

		public byte[] GetBytes()
		{
			return Write();
		}

		private byte[] Write()
		{
			using (var writer = new ByteWriter())
			{
				WriteCoefficients(writer);
				return writer.GetBuffer();
			}
		}

		/// <summary>
		/// Same channel order as the public half of ReadCoefficients.
		/// </summary>
		private void WriteCoefficients(ByteWriter writer)
		{
			writer.Write(Ua);
			writer.Write(Ub);
			writer.Write(Uc);

			writer.Write(Ia);
			writer.Write(Ib);
			writer.Write(Ic);
		}
	}
}
