/*
 * Talks to HID devices that carry Modbus frames in 64-byte reports, and wraps one opened device
 * path in a FileStream. The static methods work on a raw handle that the caller opens.
 * FindDevices_ picks device paths by vendor and product ID. SendModbus_ appends a CRC and splits a
 * frame across output reports, and ReadModbus_ rebuilds a reply from input reports and checks its
 * CRC. GetInfo_, GetSN_, CheckBootMode_ and Authorize_ build requests and decode replies on top of
 * these; GetSN_, CheckBootMode_ and ReadModbus_ share the static 64-byte HIDData buffer, so their
 * calls must not overlap.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

using System.Runtime.InteropServices;

using AT.Modbus.Libs;

namespace EnipTest
{
	/// <summary>
	/// Обертка для работы с устройствами HID.
	/// </summary>
	class HidDevice : IDisposable
	{
		/// <summary>
		/// Device path used by OpenStream; the Path setter refuses to change it while the stream's
		/// handle is open.
		/// </summary>
		private string path;
		/// <summary>
		/// Null until OpenStream runs; CheckFileStreamClosed and CheckFileStreamReady decide what
		/// is allowed from whether it exists and whether its handle is closed.
		/// </summary>
		private FileStream fileStream;
		
		/// <summary>
		/// One report buffer shared by GetSN_, CheckBootMode_ and ReadModbus_. Each call overwrites
		/// it, so a reply must be used before the next call. SendModbus_ declares a local buffer of
		/// the same name and leaves this one alone.
		/// </summary>
		static byte [] HIDData = new byte[64];
		
		//Ищет устройства с GUID
		public static string [] FindDevices_(ushort /* const */ vendorId, List<ushort> /* const */ productId)
		{
			//Массив для хранения информации об устройствах
			List<String> aDevicesData = new List<String>();
			
			//Получаем GUID
			Guid guid = Hid.GetHidGuid();
			//Получаем массив путей устройств
			String[] aDevices = SetupApi.GetDevicePaths(guid);

			IntPtr hDevice = IntPtr.Zero;
			
			//Заполняем массив
			foreach(String p in aDevices)
			{
				// Paths that cannot be opened are skipped, and the search goes on.
				if (!Kernel32.TryCreateFile(p, out hDevice))
					continue;
				
				HidAttributes attributes = Hid.GetHidAttributes(hDevice);
				
				// The handle is closed as soon as the attributes are read, so the returned paths
				// carry no open handle and the caller must open them again.
				Kernel32.CloseHandle(hDevice);
				
				if (attributes.VendorId != vendorId) 
					continue;
				
				// A product ID counts only if it is in the given list, so an empty list yields no
				// devices.
				if (productId.IndexOf(attributes.ProductId) == -1) 
					continue;				

				aDevicesData.Add(p);
			}
			
			return aDevicesData.ToArray();
		}
		
		/// <summary>
		/// Sends a fixed six-byte request, reads the reply into the same buffer and turns it into a
		/// name/value table of nine rows. Any reply that is not exactly 29 bytes gives a one-column
		/// error table with a single row instead; callers tell the two apart by row count.
		/// </summary>
		public static DataTable GetInfo_(IntPtr hDevice)
		{
			// 256 bytes leave room for SendModbus_ to append two CRC bytes after byte 5, and for
			// the longest reply ReadModbus_ accepts.
			byte [] DeviceData = new byte[256];
			
			//Заполняем ModBUS пакет.
			DeviceData[0] = 0x01;
			DeviceData[1] = 0x64;
			DeviceData[2] = 0x00;
			DeviceData[3] = 0x00;
			DeviceData[4] = 0x00;
			DeviceData[5] = 0x0C;
			
			//отсылаем ModBUS запрос
			SendModbus_(hDevice, DeviceData, 6);
			
			//считываем ответ
			int len;
			// The reply overwrites the request. The result flag is ignored; a failed read leaves
			// len at 0, which lands in the error branch below.
			ReadModbus_(hDevice, DeviceData, out len);
			
			DataTable T = new DataTable();
			
			T.Columns.Clear();
			
			if (len != 29)
			{
				T.Columns.Add("error");
				T.Rows.Add(new object[] { "Не удалось считать информацию об устройстве" });
				
				return T;
			}
			
			string sIEC;
			
			if (DeviceData[4] != 0)
				sIEC = "да";
			else
				sIEC = "нет";
			
			string sPOWER;
			
			// Unknown power codes fall back to the same text as code 0x01.
			switch (DeviceData[5])
			{
				case 0x01:
					sPOWER = "~/= 110 - 220 В";
				break;
				
				case 0x02:
					sPOWER = "От измерит. цепи";
				break;
				
				case 0x03:
					sPOWER = "=24 В";
				break;
				
				case 0x04:
					sPOWER = "=12 В";
				break;
				
				
				default:
					sPOWER = "~/= 110 - 220 В";
				break;
			}
			
			// Byte 6 is shown as two decimal digits; for example, 23 becomes "2.3".
			string sHW = (DeviceData[6]/10).ToString() + "." + (DeviceData[6]%10).ToString();
			
			// Bytes 7 to 10 form a little-endian 32-bit number. Bytes 04 03 02 01 give 0x01020304,
			// which is 16909060, and four 0xFF bytes mean the serial is not set.
			ulong nSN = (uint)(((DeviceData[10] * 256 + DeviceData[9]) * 256 + DeviceData[8]) * 256 + DeviceData[7]);
			
			string sSN;
			
			if (nSN != 0xFFFFFFFF)
				sSN = nSN.ToString();
			else
				sSN = "не задан";
			
			// Bytes 11 to 14 are printed as a dotted four-part firmware version.
			string sFW = DeviceData[11].ToString() + "." + DeviceData[12].ToString() + "." + DeviceData[13].ToString() + "." + DeviceData[14].ToString();
			
			string sKT;
			
			// Byte 3 selects the variant here and in the designation below. Byte 21 only matters
			// for variants other than 0, 5 and 6.
			if (DeviceData[3] == 0) //ЭНИП-2-4
				sKT = "0/0";
			else
				if (DeviceData[3] == 5 || DeviceData[3] == 6)  //ЭНИП-2-1
					sKT = "3/12";
				else
					if (DeviceData[21] == 0) //old
						sKT = "0/8";
					else
						sKT = "3/4";
			
			// Both nominal values are little-endian 16-bit words, at bytes 23–24 and 25–26.
			ushort sUnom = (ushort)(DeviceData[23]+DeviceData[24]*256);
			ushort sInom = (ushort)(DeviceData[25]+DeviceData[26]*256);
			string sNOM_U, sNOM_I;
			
			// Values other than 10, 20 and 40 fall back to the same text as 10.
			switch (sUnom)
			{
				case 10:
					sNOM_U = "57,7/100 В";
				break;
				
				case 20:
					sNOM_U = "127/220 В";
				break;
				
				case 40:
					sNOM_U = "220/380 В";
				break;
				
				default:
					sNOM_U = "57,7/100 В";
				break;
			}
			
			// Only the exact value 1000 is shown as 5 A; anything else is shown as 1 A.
			if (sInom == 1000)
				sNOM_I = "5 А";
			else
				sNOM_I = "1 А";
			
			// The designation is built in pieces from byte 3, the current and voltage words, and
			// byte 5. Traced example: byte 3 = 0, current 1000, voltage 10 and byte 5 = 1 give
			// "ЭНИП-2-4" + "5/" + "100-" + "220-" + "A1E0-01".
			string sNAME;
			
			if (DeviceData[3] == 6) 
				sNAME = "ЭНИП-2-1"; //ЭНИП-2-1
			else
				sNAME = "ЭНИП-2-4";
				
			if (sInom == 1000)
				sNAME += "5/";
			else
				sNAME += "1/";
			
			// Variant 6 writes a zero voltage field. Otherwise, any voltage word other than 10 or
			// 20 is written as 380.
			if (DeviceData[3] == 6)
				sNAME += "0-";
			else
				if (sUnom == 10)
					sNAME += "100-";
				else
					if (sUnom == 20)
						sNAME += "220-";
					else
						sNAME += "380-";
				
			// Only power code 1 writes 220; every other code, including 2 and 4, writes 24.
			if (DeviceData[5] == 1) //питание от сети 220
				sNAME += "220-";
			else sNAME += "24-";
			
			if (DeviceData[3] == 0) 
				sNAME += "A1E0-01"; //ЭНИП-2-4
			else			
			{
				if (DeviceData[3] == 1) 
					sNAME += "A2E0-"; //ЭНИП-2 без ТУ/ТС (А2Е1)
				else				
					if (DeviceData[3] == 2) 
							sNAME += "A3E4-"; //ЭНИП-3
						else					
							if (DeviceData[3] == 3)
								sNAME += "A2E4x2-"; //2-х ЭНИП-2
							else
								if (DeviceData[3] == 4) 
									sNAME += "A2E4x2FX-"; //ЭНИП-2 с 2-мя опт. модулями
								else
									if (DeviceData[3] == 5 || DeviceData[3] == 6) 
										sNAME += "A2E0-"; //ЭНИП-2-1 Обнуление вторичных
									else
										sNAME += "UNCNOWN-"; //Неизвестный
					
					// This suffix is added for every variant except 0, whose full code was already
					// appended above.
					if (DeviceData[3] == 5 || DeviceData[3] == 6) 
							sNAME += "32"; //ЭНИП-2-1 Обнуление вторичных
						else
							if (DeviceData[21] == 0) //old
								sNAME += "21";
							else
								sNAME += "11";
			}
	
			
			// Row 1 holds the serial number, and UpdateDeviceList reads it by that position from
			// the matching table in UsbTransport, so the row order must stay the same in both.
			T.Columns.Add("name");
			T.Columns.Add("value");
			
			T.Rows.Add(new object[] { "Условное обозначение", sNAME });
			T.Rows.Add(new object[] { "Серийный номер", sSN });
			T.Rows.Add(new object[] { "Версия firmware", sFW });
			T.Rows.Add(new object[] { "Версия hardware", sHW });
			T.Rows.Add(new object[] { "Количество ТУ/ТС", sKT });
			T.Rows.Add(new object[] { "Поддержка 61850", sIEC });
			T.Rows.Add(new object[] { "Номинальный ток", sNOM_I });
			T.Rows.Add(new object[] { "Номинальное напряжение", sNOM_U });
			T.Rows.Add(new object[] { "Напряжение питания", sPOWER });
					
			return T;
		}
		
		//Получает серийный номер устройства
		//В случае не удачи, возвращает " S/N error"
		public static string GetSN_(IntPtr hDevice)
		{
			// Only bytes 0 to 2 are set; the other 61 bytes go out as the previous call left them
			// in the shared buffer.
			HIDData[0] = 0x01;
			HIDData[1] = 0xFF;
			HIDData[2] = 0x01;
			
			uint retLen;
			NativeMethods.WriteFile(hDevice, HIDData, 64, out retLen, IntPtr.Zero);
			
			// A short write or read gives the same " S/N error" text as a bad reply, so callers
			// cannot tell the causes apart.
			if (retLen != 64)
				return " S/N error";
				
			NativeMethods.ReadFile(hDevice, HIDData, 64, out retLen, IntPtr.Zero);
			
			if (retLen != 64)
				return " S/N error";
	
			// A valid reply has 1 in byte 2 and the serial little-endian in bytes 3 to 6, folded
			// here from the high byte down. Bytes 10 00 00 00 give 16.
			if (HIDData[2] == 1)
			{
				uint SN = HIDData[6];
				SN *= 256 ;
				SN += HIDData[5];
				SN *= 256 ;
				SN += HIDData[4];
				SN *= 256 ;
				SN += HIDData[3];
				
				if (SN == 0xFFFFFFFF)
					return " S/N не задан";
				
				return " S/N " + SN.ToString();
			}
	
			return " S/N error";
		}
		
		/// <summary>
		/// Returns true when the device is not to be used as a normal device. That covers a failed
		/// write or read, and a reply with 0x02 in byte 2 and 0x55 in byte 3, after which a report
		/// with 0x03 in byte 2 is sent and its result is not read. Only a complete exchange with
		/// any other reply returns false.
		/// </summary>
		public static bool CheckBootMode_(IntPtr hDevice)
		{
			//Запрос перехода в режим программирования
			HIDData[0] = 0x01;
			HIDData[1] = 0xFF;
			HIDData[2] = 0x02;
			
			uint retLen;
			NativeMethods.WriteFile(hDevice, HIDData, 64, out retLen, IntPtr.Zero);
			
			if (retLen != 64)
				return true;
				
			NativeMethods.ReadFile(hDevice, HIDData, 64, out retLen, IntPtr.Zero);
			
			if (retLen != 64)
				return true;
	
			if (HIDData[2] == 0x02 && HIDData[3] == 0x55)
			{
				HIDData[0] = 0x01;
				HIDData[1] = 0xFF;
				HIDData[2] = 0x03;
				
				// This write's result is not checked; true is returned either way.
				NativeMethods.WriteFile(hDevice, HIDData, 64, out retLen, IntPtr.Zero);
				
				return true;
			}
			
			return false;
		}
		
		//Получает полный пакет ответа по ModBUS
		public static bool ReadModbus_(IntPtr hDevice, byte [] Data, out int DataLen)
		{
			// Reads input reports until a whole Modbus frame is copied into Data. Report 0 has a
			// little-endian frame length in bytes 2–3 and payload from byte 4, so it holds up to
			// 60 bytes. Each later report must carry its sequence number 1, 2, … in byte 1 and
			// holds 62 bytes from byte 2. For example, a 100-byte frame takes 60 bytes from report
			// 0 and 40 from report 1.
			uint retLen = 0;
			int taskLen;
			int reportCounter = 0;
			int pDataLen = 0;
			int dataPos = 0;
			int i;
	
			//Кол-во считанных записей
			DataLen = 0;
			
			// The buffer is prepared this same way before every ReadFile, here and inside the
			// loop.
			HIDData[0] = 0x02; 		//код получения входных отчетов HID
	
			for (i = 1; i < 64; i++)	
				HIDData[i] = 0;
			
			NativeMethods.ReadFile(hDevice, HIDData, 64, out retLen, IntPtr.Zero);
			
			if (retLen != 64)
			{
				return false;
			}
			
			if (HIDData[1] != 0) //число отчетов должно быть равно 0
			{
				return false;
			}
			
			//Обнуляем счетчик отчетов
			reportCounter = 0;
	
			//Узнаем полную длину пакета ModBUS
			taskLen = HIDData[3];
			// For example, bytes 2 and 3 of 0x1D and 0x00 give a length of 29.
			taskLen <<= 8;
			taskLen += HIDData[2];
			
			//Данные в первом отчете начинаются после заголовка
			pDataLen = 4;
			
			//Проверяем длину
			if ((taskLen<=256) && (taskLen >= 5))
			{
				// Data must hold at least taskLen bytes. A length outside 5–256 skips the loop
				// entirely, so nothing is copied.
				while (dataPos<taskLen)
				{
					for (i = pDataLen; i < 64; i++)
					{
						Data[dataPos++]=HIDData[i];
						
						//Если весь пакет прочитан
						if (dataPos>=taskLen)
						{
							//Проверяем CRC
							if (Modbus.Methods.crc(Data, taskLen) != 0)
								return false;

							// DataLen stays 0 on every failure path and is set only here. The
							// frame is accepted when crc over all taskLen bytes, the two CRC bytes
							// included, comes out as 0.
							DataLen = taskLen;

							return true;	
						}
					}
	
				    HIDData[0]=0x02;	
					for (i = 1; i<64; i++) 		
						HIDData[i]=0; 
				
					NativeMethods.ReadFile(hDevice, HIDData, 64, out retLen, IntPtr.Zero);
					
					//Если устройство удалено
					if (retLen != 64) 
					{
						return false;
					}
					
					// Later reports are counted from 1, so a lost or repeated report fails the
					// sequence check below and the whole read returns false.
					reportCounter++;
					
					//Если полученный пакет не в порядке очередности
					if (reportCounter != HIDData[1]) 
					{
						return false;
					}
	
					//Смещаемся за первый зарезирвированный байт
					pDataLen = 2;
				}
			}
			
			// Reached only when the announced length is out of range, since the loop itself always
			// ends in a return.
			return false;
		}
		
		/// <summary>
		/// Sends Data[0..nDataLen) as one frame. The CRC is appended in place, low byte first, so
		/// Data needs two spare bytes. Lengths under 3 or over 254 are refused, which keeps the
		/// frame with CRC at most 256 bytes, the largest length ReadModbus_ accepts.
		/// </summary>
		public static bool SendModbus_(IntPtr hDevice, byte [] Data, int nDataLen)
		{
			// This local buffer hides the static HIDData, so sending does not disturb a reply
			// still held there.
			byte[] HIDData = new byte[64];
			
			int DataPtr = 0; //позиция в Data
			
			//Длина не может быть маленькой
			if ((nDataLen<3) || (nDataLen>254))
				return false;
			
			//Добавляем в конец CRC
			ushort crc = Modbus.Methods.crc(Data, nDataLen);
	   		Data[nDataLen++] = (byte)(crc);
	   		Data[nDataLen++] = (byte)(crc>>8);

			int BufPtr;
			uint written;
			HIDData[0]=0x01;		
			HIDData[1]=0x00; 				//Report #1
			
			//запись длины
			HIDData[2] = (byte)nDataLen;
			// The total length, CRC included, goes little-endian into bytes 2–3. A 6-byte request
			// becomes 8 bytes and is written as 08 00.
			HIDData[3] = (byte)(nDataLen>>8);
					
			//Данные в первом отчете начинаются после заголовка
			BufPtr=4;
			
			// Uses the layout ReadModbus_ expects: 60 payload bytes in report 0, 62 in each later
			// report, and unused tail bytes zeroed. The 41-byte request from Authorize_ becomes 43
			// bytes and fits in one report.
			while (DataPtr<nDataLen)
			{
				int i;
				
				for (i = BufPtr; i < 64; i++)
				{
					//Если еще есть данные для записи
					if (DataPtr<nDataLen)
					{
						HIDData[i]=Data[DataPtr];
						DataPtr++;
					}
					else
						//в противном случае - добиваем нулями
						HIDData[i]=0;
				}
				//записываем на устройство
				NativeMethods.WriteFile(hDevice, HIDData, 64, out written, IntPtr.Zero);
				
				//Выход, если запись не удалась
				if (written != 64) 
					return false;
				
				//Сдвигаем указатель буфера, т.к. первый байт в пакете зарезервирован
				BufPtr=2;
				
				//Увеличиваем счетчик количества пакетов
				HIDData[1]++;
			}
			
			return true;
		}
		
		/// <summary>
		/// Throws if a stream exists whose handle is still open; a null stream or a closed one
		/// passes.
		/// </summary>
		void CheckFileStreamClosed()
		{
			if (fileStream != null && !fileStream.SafeFileHandle.IsClosed)
				throw new InvalidOperationException("Handle is opened");
		}

		/// <summary>
		/// Throws unless a stream exists and its handle is still open; guards CloseStream and
		/// Write.
		/// </summary>
		void CheckFileStreamReady()
		{
			if (fileStream == null)
				throw new InvalidOperationException("Stream is not initialized");
			
			if (fileStream.SafeFileHandle.IsClosed)
				throw new InvalidOperationException("Stream is already closed");
		}
		
		public string Path
		{
			set
			{
				CheckFileStreamClosed();
				this.path = value;
			}
			
			get
			{
				return path;
			}
		}
		
		/// <summary>
		/// Requires Path and no open stream. The CreateFile handle is wrapped with ownsHandle true,
		/// so closing or disposing the stream also closes the device handle. The 64-byte stream
		/// buffer matches the report size.
		/// </summary>
		public void OpenStream()
		{
			if (string.IsNullOrEmpty(Path))
				throw new InvalidOperationException("Path is not set");
			
			CheckFileStreamClosed();

			IntPtr hDevice = Kernel32.CreateFile(path);
			fileStream = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(hDevice, true), FileAccess.ReadWrite, 64);
		}
		
		public void CloseStream()
		{
			CheckFileStreamReady();
			fileStream.Close();
		}
		
		public void Write(byte [] bytes)
		{
			CheckFileStreamReady();
			// Bytes go to the stream as given; no report framing or CRC is added here.
			fileStream.Write(bytes, 0, bytes.Length);
		}

		#region IDisposable Members
		/// <summary>
		/// Disposing a stream that CloseStream already closed is allowed, so the two can both be
		/// called.
		/// </summary>
		public void Dispose()
		{
			if (fileStream != null)
				fileStream.Dispose();
		}
		#endregion
		
		/// <summary>
		/// Runs a three-step login and throws on any failure, returning normally only when the
		/// device reports itself authorized. It queries the status, sends the password if needed,
		/// then queries the status again. Data is reused for every request and reply, so each step
		/// refills the header bytes.
		/// </summary>
		public static void Authorize_(IntPtr hDevice, String pass)
		{
	 		byte [] Data = new byte[256];
	 		
	 		Data[0] = 0x01;
			Data[1] = 0x64;
			Data[2] = 0x9E;
			Data[3] = 0x28;
			Data[4] = 0x00;
			Data[5] = 0x01;
			
			if (!SendModbus_(hDevice, Data, 6))
				throw new Exception("Не удалось отправить команду авторизации");
	   		
	   		int len;
	   		
   			if (!ReadModbus_(hDevice, Data, out len))
				throw new Exception("Не удалось принять ответ на команду авторизации");
   			
			// A 5-byte reply with 1 in byte 0 and the top bit of byte 1 set ends the method
			// without error; any other 5-byte reply throws.
			if (len == 0x05) //статус авторизации
			{
				if ((Data[0] == 1) && ((Data[1] & 0x80) == 0x80)) 
				{
					return;
				}
				else
				{
					throw new Exception("Некорректный ответ на команду авторизации: " + System.BitConverter.ToString(Data, 0, 5).Replace("-", " "));
				}
			}
			
			bool bErr = true;
			
			// A 7-byte status reply with 1 in byte 4 means no password is needed. Any other value
			// in byte 4 moves on to send the password, and any other reply shape throws below.
			if ((len == 0x07) && (Data[0] == 0x01) && (Data[2] == 0x02) && (Data[3] == 0x00))
			{
				if (Data[4] == 1)
				{
					return;
				}
				
				bErr = false;
			}
			
			if (bErr) 
			{
				throw new Exception("Некорректный ответ на команду авторизации: " + System.BitConverter.ToString(Data, 0, 7).Replace("-", " "));
			}
			
			Data[0] = 0x01;
			Data[1] = 0x65;
			Data[2] = 0x9E;
			Data[3] = 0x28;
			Data[4] = 0x00;
			Data[5] = 0x11;
			Data[6] = 0x22;
			Data[7] = 0x00;
			// Byte 8 holds the password length. Bytes 9 to 40 hold up to 32 characters, each cut
			// to its low byte, with unused positions zeroed, which gives the 41-byte frame sent
			// below.
			Data[8] = (byte)pass.Length;
			
			for (int i = 0; i < 32; i++)
			{
				if (i<pass.Length)
					Data[9+i] = (byte)pass[i];
				else
					Data[9+i] = 0;
			}
							
			//Отправляем запрос авторизации
			if (!SendModbus_(hDevice, Data, 41))
			{
				throw new Exception("Не удалось отправить команду авторизации");
	   		}
	   		
   			//Ждем ответ
   			if (!ReadModbus_(hDevice, Data, out len))
				throw new Exception("Не удалось принять ответ на команду авторизации");
   			
   			//Проверяем ответ
			bErr = true;
			
			// The 8-byte reply must echo bytes 0 to 5 of the request.
			if ((len == 0x08) && (Data[0] == 0x01) && (Data[1] == 0x65) && (Data[2] == 0x9E) && (Data[3] == 0x28) && (Data[4] == 0x00) && (Data[5] == 0x11))
			{
				bErr = false;
			}
			
			if (bErr)
			{
				throw new Exception("Некорректный ответ на команду авторизации: " + System.BitConverter.ToString(Data, 0, 7).Replace("-", " "));
			}

			Data[0] = 0x01;
			Data[1] = 0x64;
			Data[2] = 0x9E;
			Data[3] = 0x28;
			Data[4] = 0x00;
			Data[5] = 0x01;
			
			if (!SendModbus_(hDevice, Data, 6))
			{
				throw new Exception("Не удалось отправить команду авторизации");
	   		}

   			if (!ReadModbus_(hDevice, Data, out len))
				throw new Exception("Не удалось принять ответ на команду авторизации");
   			
			// The final status query decides: 1 in byte 4 is success, and any other value means
			// the password was rejected.
			if ((len == 0x07) && (Data[0] == 0x01) && (Data[2] == 0x02) && (Data[3] == 0x00)) 
			{
				if (Data[4] == 1)
				{
					return;
				}
				
				throw new Exception("Авторизация не удалась. Возможно задан неправильный пароль.");
			}
			
			throw new Exception("Некорректный ответ на команду авторизации: " + System.BitConverter.ToString(Data, 0, 7).Replace("-", " "));
		}
	}
}
