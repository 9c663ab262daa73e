/*
 * Implements the transport over TCP port 80 and adds UDP broadcast discovery. Open connects,
 * exchanges a text handshake, and then carries Modbus frames with CRC through WriteModbus and
 * ReadModbus. UpdateDeviceList calls FindDevices, which binds a broadcast socket on the adapter
 * named by currentIf and runs send_scan and scan_ip on two threads. scan_ip feeds each reply to
 * process_record, which fills records. The results are then filtered to local subnets and sorted
 * by IP. Each device is opened, queried with GetInfo and closed in turn. The client, records,
 * IPList, findSocket and the scan_started flag are shared instance state.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Data;
using System.Threading;
using System.Diagnostics;
using System.Text;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using Modbus;

namespace EnipTest
{
	public class TCPTransport : ITransport
	{
		/// <summary>
		/// Stays null until the first Open. ReadModbus, WriteRAW and WriteModbus dereference it
		/// without a null check.
		/// </summary>
		private System.Net.Sockets.TcpClient client = null;
		/// <summary>
		/// Compared with NetworkInterface.Name. Discovery fails when no up, non-loopback adapter
		/// has exactly this name.
		/// </summary>
		public string currentIf;
		IPEndPoint BroadcastEp;
		/// <summary>
		/// FindDevices sets this to true, and scan_ip clears it when its receive window ends.
		/// FindDevices polls it to know when records is complete.
		/// </summary>
		private bool scan_started;
		private Socket findSocket = null;

		/// <summary>
		/// One parsed discovery reply. The error and warning flags are set by the duplicate checks
		/// in process_record.
		/// </summary>
		class IPRecord
		{
			public int index;
			public String DevName;
			public String Serial;
			public String MAC;
			public uint IP;
			public String IPstr;
			public String SubnetMask;
			public String Gateway;
			public bool DHCP;
			public bool DefaultName;
			public String NBName;
			public bool error;
			public bool warning;
		}

		/// <summary>
		/// Filled by process_record on the scan_ip thread and read by FindDevices only after
		/// scan_started turns false.
		/// </summary>
		List<IPRecord> records = new List<IPRecord>();
		/// <summary>
		/// IPv4 addresses of the selected adapter, which FindDevices uses to keep only devices on a
		/// local subnet.
		/// </summary>
		List<UnicastIPAddressInformation> IPList = new List<UnicastIPAddressInformation>();

		public bool Open(String devicePath)
		{
			try
			{
				// On the first call client is null, so this throws, and the empty catch ignores
				// it.
				client.Close();
			}
			catch (System.Exception)
			{

			}

			Thread.Sleep(100);

			client = new TcpClient();

			try
			{
				string str_req = "POST modbus";
				string str_resp = "POST modbus OK";

				
				IAsyncResult ar;

				IPAddress ip;
				if (IPAddress.TryParse(devicePath, out ip))
				{
					ar = client.BeginConnect(ip, 80, null, null);
				}
				else
				{
					ar = client.BeginConnect(devicePath, 80, null, null);
				}

				// Waits at most one second for the connection. Connected is checked next because
				// WaitOne also returns on timeout.
				ar.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(1));

				if (!client.Connected)
					throw new Exception("Failed to connect.");
				client.EndConnect(ar);
			

				NetworkStream ns = client.GetStream();
				ns.Write(System.Text.Encoding.Default.GetBytes("POST modbus"), 0, str_req.Length);
				byte[] rx_bytes = new byte[256];
				// The handshake reply must arrive within 10 ms. Otherwise Read throws and Open
				// returns false.
				ns.ReadTimeout = 10;
				int rxlen = ns.Read(rx_bytes, 0, 256);
				string rs = System.Text.Encoding.Default.GetString(rx_bytes, 0, rxlen);
				// NUL padding is trimmed before the exact comparison with the expected reply.
				String r = rs.Trim(new char[] { '\0' });
				if (str_resp != r)
				{
					return false;
				}
			}
			catch (System.Exception)
			{
				return false;
			}

			return true;
		}

		public void Close()
		{
			if (client != null)
			{
				try
				{
					client.Close();
				}
				catch (Exception)
				{

				}
			}
		}

		/// <summary>
		/// Waits up to 2 s for the first byte, then makes one further Read of up to 255 bytes with
		/// a 5 ms timeout. For example, if 28 more bytes arrive, count is 29. If the second Read
		/// throws, rxlen keeps the value 1 and count becomes 2.
		/// </summary>
		public bool ReadModbus(byte[] bytes, out int count)
		{
			if (!client.Connected)
			{
				count = 0;
				return false;
			}

			int rxlen = 0;

			NetworkStream ns = client.GetStream();
			ns.ReadTimeout = 2000;

			try
			{
				rxlen = ns.Read(bytes, 0, 1);
			}
			catch (System.Exception)
			{

			}

			if (rxlen != 1)
			{
				count = 0;
				return false;
			}

			ns.ReadTimeout = 5;

			try
			{
				rxlen = ns.Read(bytes, 1, 255);
			}
			catch (System.Exception)
			{

			}

			count = rxlen + 1;
			return true;
		}

		/// <summary>
		/// Returns false only when the client is not connected. An exception from Write is
		/// swallowed, and the method still returns true.
		/// </summary>
		public bool WriteRAW(byte[] bytes, int count)
		{
			if (!client.Connected)
			{
				return false;
			}

			NetworkStream ns = client.GetStream();
			try
			{
				ns.Write(bytes, 0, count);
			}
			catch (Exception)
			{

			}
			return true;
		}

		public bool WriteModbus(byte[] bytes, int count)
		{
			// The range 3 to 254 keeps the frame plus its two CRC bytes within 256 bytes. The
			// caller's buffer must have room for count + 2 bytes.
			if (count < 3 || count > 254)
			{
				return false;
			}

			ushort crc = Modbus.Methods.crc(bytes, count);
			// The CRC goes low byte first. For example, with count 6 the CRC fills indexes 6 and
			// 7, and 8 bytes are sent.
			bytes[count++] = (byte)crc;
			bytes[count++] = (byte)(crc >> 8);

			return WriteRAW(bytes, count);
		}

		/// <summary>
		/// Selects the adapter named by currentIf and records all of its IPv4 addresses. It binds
		/// one UDP socket to the first of them on an OS-chosen port, with broadcast enabled and the
		/// given receive timeout.
		/// </summary>
		bool openFindsocket(int timeout)
		{
			bool ifok = false;
			NetworkInterface selectedif = null;

			try
			{
				foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
						adapter.OperationalStatus == OperationalStatus.Up)
					{
						if (adapter.Name == currentIf)
						{
							selectedif = adapter;
							ifok = true;
							break;
						}
					}
				}

				if (!ifok)
				{
					return false;
				}

				IPAddress ip = IPAddress.Parse("127.0.0.1");

				// Scan requests go to the limited broadcast address on port 4553.
				BroadcastEp = new IPEndPoint(IPAddress.Parse("255.255.255.255"), 4553);


				findSocket = null;

				IPList.Clear();

				foreach (UnicastIPAddressInformation Ipx in selectedif.GetIPProperties().UnicastAddresses)
				{
					if (Ipx.Address.AddressFamily == AddressFamily.InterNetwork)
					{
						ip = Ipx.Address;
						IPList.Add(Ipx);
						// Only the first IPv4 address gets the socket, but every IPv4 address is
						// kept in IPList for the subnet filter.
						if (findSocket == null)
						{
							findSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram,
							ProtocolType.Udp);


							IPEndPoint iep1 = new IPEndPoint(ip, 0);
							findSocket.Bind(iep1);
							findSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
							findSocket.ReceiveTimeout = timeout;
						}



					}
				}

				if (findSocket == null)
				{
					return false;
				}

			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Accepts only a 50-byte frame with 'E','S' in bytes 0 and 1, the length in byte 2, zeros
		/// in bytes 3 and 5, and a nonzero byte 4. A request like the one send_scan broadcasts has
		/// byte 4 equal to 0, so it is rejected here.
		/// </summary>
		void process_record(byte[] buf, int rxlen)
		{
			if (rxlen < 6)
			{
				return;
			}

			if (buf[0] != 'E' || buf[1] != 'S')
			{
				return;
			}

			if (buf[2] != rxlen || buf[3] != 0)
			{
				return;
			}

			if (buf[4] == 0)
			{
				return;
			}

			if (buf[5] != 0)
			{
				return;
			}

			if (rxlen != 50)
			{
				return;
			}

			IPRecord rec = new IPRecord();

			rec.index = records.Count;


			// Little-endian from bytes 6 to 9. For example, bytes 02 E2 F2 32 give 0x32F2E202.
			uint devid = buf[9];
			devid = devid * 256 + buf[8];
			devid = devid * 256 + buf[7];
			devid = devid * 256 + buf[6];

			switch (devid)
			{
				case 0x32F2E202:
					rec.DevName = "ЭНИП-2 (V2)";
					break;
				case 0x4070E20E:
					rec.DevName = "ЭНИП-2 (V2) 2-Eth";
					break;
				// A reply with any other device ID is discarded.
				default:
					return;
			}

			uint serial = buf[13];
			serial = serial * 256 + buf[12];
			serial = serial * 256 + buf[11];
			serial = serial * 256 + buf[10];

			// A serial of all ones is shown as a fixed text instead of a number.
			if (serial == 0xFFFFFFFF)
			{
				rec.Serial = "Не задан";
			}
			else
			{
				rec.Serial = serial.ToString();
			}

			// Bytes 14 to 19 become hyphen-separated hex pairs, such as "00-1A-2B-3C-4D-5E".
			rec.MAC = BitConverter.ToString(buf, 14, 6);

			// buf[20] lands in the lowest byte. On a little-endian machine this matches the
			// BitConverter.ToUInt32 layout that FindDevices compares against.
			rec.IP = buf[20];
			rec.IP |= (uint)(buf[21] << 8);
			rec.IP |= (uint)(buf[22] << 16);
			rec.IP |= (uint)(buf[23] << 24);

			rec.IPstr = buf[20].ToString() + ".";
			rec.IPstr += buf[21].ToString() + '.';
			rec.IPstr += buf[22].ToString() + '.';
			rec.IPstr += buf[23].ToString();

			rec.SubnetMask = buf[24].ToString() + ".";
			rec.SubnetMask += buf[25].ToString() + '.';
			rec.SubnetMask += buf[26].ToString() + '.';
			rec.SubnetMask += buf[27].ToString();

			rec.Gateway = buf[28].ToString() + ".";
			rec.Gateway += buf[29].ToString() + '.';
			rec.Gateway += buf[30].ToString() + '.';
			rec.Gateway += buf[31].ToString();

			rec.DHCP = (buf[32] == 0 ? false : true);
			rec.DefaultName = (buf[33] == 0 ? false : true);
			

			rec.NBName = "";

			// Reads at most 15 bytes, from 34 to 48, and stops at the first space.
			for (int i = 0; i < 15; i++)
			{
				if (buf[34 + i] == ' ')
				{
					break;
				}

				rec.NBName += (char)(buf[34 + i]);
			}

			rec.error = false;
			rec.warning = false;

			// An equal IP with a different MAC marks both records with a warning. The first record
			// with the same MAC decides the outcome. If it or any stored record matches on every
			// field, the reply is dropped. Otherwise both records are flagged as errors and the
			// new one is added.
			foreach (IPRecord rec2 in records)
			{
				if (rec2.IP == rec.IP && rec2.MAC != rec.MAC)
				{
					rec.warning = true;
					rec2.warning = true;
				}

				if (rec2.MAC == rec.MAC)
				{
					if (rec2.DevName == rec.DevName &&
						rec2.Serial == rec.Serial &&
						rec2.IP == rec.IP &&
						rec2.SubnetMask == rec.SubnetMask &&
						rec2.Gateway == rec.Gateway &&
						rec2.DHCP == rec.DHCP &&
						rec2.DefaultName == rec.DefaultName &&
						rec2.NBName == rec.NBName)
					{
						return;
					}

					foreach (IPRecord rec3 in records)
					{
						if (rec3.MAC == rec.MAC &&
						rec3.DevName == rec.DevName &&
						rec3.Serial == rec.Serial &&
						rec3.IP == rec.IP &&
						rec3.SubnetMask == rec.SubnetMask &&
						rec3.Gateway == rec.Gateway &&
						rec3.DHCP == rec.DHCP &&
						rec3.DefaultName == rec.DefaultName &&
						rec3.NBName == rec.NBName)
						{
							return;
						}
					}



					rec.error = true;
					rec2.error = true;
					records.Add(rec);
					return;
				}
			}

			records.Add(rec);
		}


		/// <summary>
		/// Receives for 500 ms. Each Receive blocks up to the socket timeout, and timeout
		/// exceptions are swallowed so the elapsed time is checked again. Closing the socket and
		/// clearing scan_started releases FindDevices.
		/// </summary>
		void scan_ip()
		{
			byte[] buf = new byte[256];
			int rxlen;
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();

			while (stopwatch.ElapsedMilliseconds < 500)
			{
				try
				{
					rxlen = findSocket.Receive(buf);
					if (rxlen != 0)
						process_record(buf, rxlen);
				}
				catch (Exception)
				{
				}
			}

			stopwatch.Stop();
			findSocket.Close();
			scan_started = false;
		}

		/// <summary>
		/// Sends the 6-byte request five times, 50 ms apart. That is about 250 ms, which falls
		/// inside scan_ip's 500 ms window.
		/// </summary>
		void send_scan()
		{
			byte[] buf = new byte[256];
			buf[0] = (byte)'E';
			buf[1] = (byte)'S';
			buf[2] = 6;
			buf[3] = 0;
			buf[4] = 0;
			buf[5] = 0;

			int j = 5;
			while (j-- != 0)
			{
				try
				{
					findSocket.SendTo(buf, 0, 6, SocketFlags.None, BroadcastEp);
				}
				catch (Exception)
				{
				}

				Thread.Sleep(50);
			}
		}


		/// <summary>
		/// Sends a 6-byte Modbus request to address 1 with function byte 100 and expects a 29-byte
		/// reply, CRC included. The reply fields are turned into a two-column table of display
		/// strings. Any other reply length gives a one-row error table and devType 0.
		/// </summary>
		DataTable GetInfo(out int devType)
		{
			byte[] buf = new byte[256];


			buf[0] = 1;
			buf[1] = 100;
			buf[2] = 0;
			buf[3] = 0;
			buf[4] = 0;
			buf[5] = 12;
			WriteModbus(buf, 6);

			int count;
			ReadModbus(buf, out count);

			devType = 0;

			DataTable dt = new DataTable();
			dt.Columns.Clear();

			if (count != 29)
			{
				dt.Columns.Add("error");
				dt.Rows.Add("Не удалось считать информацию об устройстве");
				return dt;
			}

			devType = buf[3];

			String s_DMArea;
			if (buf[4] != 0)
			{
				s_DMArea = "да";
			}
			else
			{
				s_DMArea = "нет";
			}


			String s_PW;
			switch (buf[5])
			{
				case 1:
					s_PW = ("~/= 110 - 220 В");
					break;
				case 2:
					s_PW = ("От измерит. цепи");
					break;
				case 3:
					s_PW = ("=24 В");
					break;
				case 4:
					s_PW = ("=12 В");
					break;
				default:
					s_PW = ("~/= 110 - 220 В");
					break;
			}

			// For example, buf[6] = 23 gives "2.3".
			String s_HW = (buf[6] / 10).ToString();
			s_HW += ".";
			s_HW += (buf[6] % 10).ToString();


			UInt64 serial;
			String s_Serial;

			// In the default unchecked context the int arithmetic wraps. The uint cast restores
			// the 32-bit value, so all ones still equals 0xFFFFFFFF.
			serial = (uint)(((((buf[10] * 256 + buf[9]) * 256) + buf[8]) * 256) + buf[7]);

			if (serial != 0xFFFFFFFF)
			{
				s_Serial = serial.ToString();
			}
			else
			{
				s_Serial = "не задан";
			}

			String s_FW = buf[11].ToString();
			s_FW += ".";
			s_FW += buf[12].ToString();
			s_FW += ".";
			s_FW += buf[13].ToString();
			s_FW += ".";
			s_FW += buf[14].ToString();

			String s_IO;
			if (buf[3] == 0)
			{
				s_IO = "0/0";
			}
			else
			if (buf[3] == 5 || buf[3] == 6)
			{
				s_IO = "3/12";
			}
			else
			if (buf[21] == 0)
			{
				s_IO = "0/8";
			}
			else
			{
				s_IO = "3/4";
			}



			// Both values are little-endian 16-bit fields, at bytes 23–24 and 25–26.
			UInt16 nomU_raw = (UInt16)(buf[23] + buf[24] * 256);
			UInt16 nomI_raw = (UInt16)(buf[25] + buf[26] * 256);


			String s_Unom;

			switch (nomU_raw)
			{
				case 10:
					s_Unom = "57,7/100 В";
					break;
				case 20:
					s_Unom = "127/220 В";
					break;
				case 40:
					s_Unom = "220/380 В";
					break;
				default:
					s_Unom = "57,7/100 В";
					break;
			}

			String s_Inom;

			// Only a raw value of 1000 selects the first text. Every other value falls to the
			// second.
			if (nomI_raw == 1000)
			{
				s_Inom = "5 А";
			}
			else
			{
				s_Inom = "1 А";
			}

			String s_Name;

			// The name is built piece by piece. For example, nomI_raw 1000, buf[3] 2, nomU_raw 20,
			// buf[5] 1 and a nonzero buf[21] append "5/", "220-", "220-", "A3E4-" and "11".
			s_Name = "ЭНИП-2-4";

			if (nomI_raw == 1000)
			{
				s_Name += "5/";
			}
			else
			{
				s_Name += "1/";
			}

			if (buf[3] == 6)
			{
				s_Name += "0-";
			}
			else
			if (nomU_raw == 10)
			{
				s_Name += "100-";
			}
			else
			if (nomU_raw == 20)
			{
				s_Name += "220-";
			}
			else
			{
				s_Name += "380-";
			}

			if (buf[5] == 1)
			{
				s_Name += "220-";
			}
			else
			{
				s_Name += "24-";
			}


			if (buf[3] == 0)
			{
				s_Name += "A1E0-01";
			}
			else
			{
				switch (buf[3])
				{
					case 1:
						s_Name += "A2E0-";
						break;
					case 2:
						s_Name += "A3E4-";
						break;
					case 3:
						s_Name += "A2E4x2-";
						break;
					case 4:
						s_Name += "A2E4x2FX-";
						break;
					case 5:
						s_Name += "A2E0-";
						break;
					case 6:
						s_Name += "A2E0-";
						break;
					default:
						s_Name += "UNCNOWN-";
						break;
				}

				if (buf[3] == 5 || buf[3] == 6)
				{
					s_Name += "32";
				}
				else
				if (buf[21] == 0)
				{
					s_Name += "21";
				}
				else
				{
					s_Name += "11";
				}
			}

			dt.Columns.Add("name");
			dt.Columns.Add("value");

			// The serial must stay at row index 1, because both update methods read it through
			// Rows[1][1].
			dt.Rows.Add("Условное обозначение", s_Name);
			dt.Rows.Add("Серийный номер", s_Serial);
			dt.Rows.Add("Версия firmware", s_FW);
			dt.Rows.Add("Версия hardware", s_HW);
			dt.Rows.Add("Количество ТУ/ТС", s_IO);
			dt.Rows.Add("Поддержка 61850", s_DMArea);
			dt.Rows.Add("Номинальный ток", s_Inom);
			dt.Rows.Add("Номинальное напряжение", s_Unom);
			dt.Rows.Add("Напряжение питания", s_PW);

			return dt;
		}


		/// <summary>
		/// Returns null if the socket cannot be opened, if no valid replies arrive, or if no reply
		/// lies on one of the adapter's subnets. It blocks while polling scan_started every 100 ms.
		/// </summary>
		IPRecord[] FindDevices()
		{
			List<IPRecord> final_list = new List<IPRecord>();

			records.Clear();

			if (!openFindsocket(100))
			{
				return null;
			}

			scan_started = true;

			Thread t1 = new Thread(new ThreadStart(this.scan_ip));
			Thread t2 = new Thread(new ThreadStart(this.send_scan));

			t1.Start();
			t2.Start();


			while (scan_started)
			{
				Thread.Sleep(100);
			}

			if (records.Count == 0)
			{
				return null;
			}

			final_list.Clear();

			foreach (IPRecord rec in records)
			{
				bool ok = false;

				foreach (UnicastIPAddressInformation l_addr in IPList)
				{
					uint l_ip = BitConverter.ToUInt32(l_addr.Address.GetAddressBytes(), 0);
					uint l_mask = BitConverter.ToUInt32(l_addr.IPv4Mask.GetAddressBytes(), 0);

					uint l_net = l_ip & l_mask;

					if (l_net == (rec.IP & l_mask))
					{
						ok = true;
					}
				}

				if (ok)
				{
					final_list.Add(rec);
				}


			}


			if (final_list.Count == 0)
			{
				return null;
			}



			return final_list.ToArray();
		}

		public String[] UpdateDeviceList(out String[] paths, out int[] ids, out DataTable[] infos)
		{
			paths = null;
			ids = null;
			infos = null;

			List<String> name_list = new List<String>();
			List<String> path_list = new List<String>();
			List<int> id_list = new List<int>();
			List<DataTable> dt_list = new List<DataTable>();

			IPRecord[] recs = FindDevices();
			if (recs == null || recs.Length == 0)
			{
				return null;
			}

			bool done = false;
			while (!done)
			{
				done = true;
				for (int x = 1; x < recs.Length; x++)
				{
					if (recs[x].IP < recs[x - 1].IP)
					{
						done = false;
						IPRecord t = recs[x];
						recs[x] = recs[x - 1];
						recs[x - 1] = t;

					}
				}
			}

			foreach (IPRecord rec in recs)
			{
				// Devices that fail Open are skipped. All four lists grow together, so their
				// indexes stay aligned.
				if (Open(rec.IPstr))
				{
					int devtype;
					DataTable dt = GetInfo(out devtype);
					String s_sn;

					if (dt.Rows.Count > 1)
					{
						s_sn = " S/N " + dt.Rows[1][1].ToString();
					}
					else
					{
						s_sn = " S/N Error";
					}

					path_list.Add(rec.IPstr);
					dt_list.Add(dt);

					if (rec.DevName == "ЭНИП-2 (V2)")
					{
						id_list.Add(57858);
					}
					else
					{
						id_list.Add(58082);
					}

					// 15 characters is the longest dotted IPv4 string, so the names line up in
					// columns.
					String ipPadded = rec.IPstr.PadRight(15, ' ');
					name_list.Add(ipPadded + rec.DevName + s_sn);

					// Each connection is closed before the next Open, because client is shared.
					Close();
				}
			}

			paths = path_list.ToArray();
			ids = id_list.ToArray();
			infos = dt_list.ToArray();

			return name_list.ToArray();
		}

		/// <summary>
		/// Queries one address directly, without discovery. Unlike UpdateDeviceList, it leaves the
		/// connection open when it returns.
		/// </summary>
		public String[] UpdateSingleDevice(String ip, out String[] paths, out int[] ids, out DataTable[] infos)
		{
			paths = null;
			ids = null;
			infos = null;

			List<String> name_list = new List<String>();
			List<String> path_list = new List<String>();
			List<int> id_list = new List<int>();
			List<DataTable> dt_list = new List<DataTable>();

			if (!Open(ip))
			{
				return null;
			}

			int devtype;
			DataTable dt = GetInfo(out devtype);
			String s_sn;

			if (dt.Rows.Count > 1)
			{
				s_sn = " S/N " + dt.Rows[1][1].ToString();
			}
			else
			{
				s_sn = " S/N Error";
			}

			String name;
			// The name and ID come from devtype: below 3, then 3 or 4, then 5 and up. A failed
			// GetInfo gives devtype 0 and so the first branch.
			if (devtype < 3)
			{
				name = ("ЭНИП-2 (V2)");
				id_list.Add(57858);
			}
			else
				if (devtype < 5)
			{
				name = ("ЭНИП-2 (V2) 2-Eth");
				id_list.Add(58082);
			}
			else
			{
				name = ("ЭНИП-2-КП");
				id_list.Add(57859);
			}

			path_list.Add(ip);
			dt_list.Add(dt);

			name_list.Add(name + s_sn);

			paths = path_list.ToArray();
			ids = id_list.ToArray();
			infos = dt_list.ToArray();

			return name_list.ToArray();
		}
	}
}
