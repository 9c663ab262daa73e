/*
 * Holds one HID device handle at a time, carries Modbus frames over it in 64-byte reports, and
 * lists attached devices of vendor 0x265E with their descriptions. Open and Close manage the
 * single hDevice handle that every other member reads and writes through. UpdateDeviceList drives
 * the rest: it finds paths with FindDevices and skips devices that named mutexes show as held. It
 * then opens each free device, checks its report sizes and CheckBootMode, and reads its details
 * with GetInfo, which uses WriteModbus and ReadModbus.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using System.Diagnostics;
using System.Runtime.InteropServices;

using AT.Modbus.Libs;

namespace EnipTest
{
public class UsbTransport : EnipTest.ITransport
{
	/// <summary>
	/// Handle of the currently open device, or IntPtr.Zero when none is open; Open replaces it and
	/// Close resets it.
	/// </summary>
	IntPtr hDevice;
	
	public UsbTransport()
	{
		hDevice = IntPtr.Zero;
	}
	
	/// <summary>
	/// Closes any handle already held, then opens devicePath. Errors from closing are ignored, and
	/// false is returned only when CreateFile throws.
	/// </summary>
	public bool Open(string devicePath)
	{
    	try
    	{
    		if (hDevice != IntPtr.Zero)
    			Kernel32.CloseHandle(hDevice);
    	}
    	catch (Exception) {}
    	
    	try
    	{
    		hDevice = Kernel32.CreateFile(devicePath);
    	}
    	catch (Exception) 
    	{ 
    		return false;
    	}
    	return true;
	}
	
	public void Close()
	{
	   	try
    	{
    		if (hDevice != IntPtr.Zero)
    		{
    			Kernel32.CloseHandle(hDevice);
    			hDevice = IntPtr.Zero;
	     	}
    	}
    	catch (Exception) {}		
	}
	
	/// <summary>
	/// Returns true only when no mutex with this name exists. An existing mutex, or one that cannot
	/// be opened for lack of access, gives false; the handle taken just for the check is closed at
	/// once. Any other error is traced and also gives false.
	/// </summary>
	public bool		check_mutex(string name)
	{
		Mutex mtx = null;
		
		try
		{
    	    mtx = Mutex.OpenExisting(name);
		}
		catch(WaitHandleCannotBeOpenedException e)
		{
			Trace.WriteLine(e.Message);
			
		    return true;
		}
		catch(System.UnauthorizedAccessException)
		{
		    return false;
		}
		catch(System.Exception e)
		{
			Trace.WriteLine(e.Message + " " + name);
		    return false;
		}
        
        if (null != mtx)
        {
          	mtx.Close();   
            
           	return false;
        }

		return true;
	}
	
	/// <summary>
	/// Uses the same request and decoding as HidDevice.GetInfo_, but sends through hDevice, which
	/// must already be open.
	/// </summary>
	DataTable GetInfo()
	{
		byte [] DeviceData = new byte[256];
		
		//Заполняем ModBUS пакет.
		DeviceData[0] = 0x01;
		DeviceData[1] = 0x64;
		DeviceData[2] = 0x00;
		DeviceData[3] = 0x00;
		DeviceData[4] = 0x00;
		DeviceData[5] = 0x0C;
		
		//отсылаем ModBUS запрос
		WriteModbus(DeviceData, 6);
		
		//считываем ответ
		int len;
		ReadModbus(DeviceData, out len);
		
		DataTable T = new DataTable();
		
		T.Columns.Clear();
		
		// A failed read leaves len at 0, so it also lands here with the one-row error table.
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
		
		string sHW = (DeviceData[6]/10).ToString() + "." + (DeviceData[6]%10).ToString();
		
		// Little-endian serial from bytes 7 to 10; four 0xFF bytes mean it is not set.
		ulong nSN = (uint)(((DeviceData[10] * 256 + DeviceData[9]) * 256 + DeviceData[8]) * 256 + DeviceData[7]);
		
		string sSN;
		
		if (nSN != 0xFFFFFFFF)
			sSN = nSN.ToString();
		else
			sSN = "не задан";
		
		string sFW = DeviceData[11].ToString() + "." + DeviceData[12].ToString() + "." + DeviceData[13].ToString() + "." + DeviceData[14].ToString();
		
		string sKT;
		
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
		
		ushort sUnom = (ushort)(DeviceData[23]+DeviceData[24]*256);
		ushort sInom = (ushort)(DeviceData[25]+DeviceData[26]*256);
		string sNOM_U, sNOM_I;
		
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
		
		if (sInom == 1000)
			sNOM_I = "5 А";
		else
			sNOM_I = "1 А";
		
		string sNAME;
		
		if (DeviceData[3] == 6) 
			sNAME = "ЭНИП-2-1"; //ЭНИП-2-1
		else
			sNAME = "ЭНИП-2-4";
			
		if (sInom == 1000)
			sNAME += "5/";
		else
			sNAME += "1/";
		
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
				
				if (DeviceData[3] == 5 || DeviceData[3] == 6) 
						sNAME += "32"; //ЭНИП-2-1 Обнуление вторичных
					else
						if (DeviceData[21] == 0) //old
							sNAME += "21";
						else
							sNAME += "11";
		}

		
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
	
	/// <summary>
	/// Same exchange as HidDevice.CheckBootMode_ but with a local buffer. A failed write or read
	/// returns true, which makes UpdateDeviceList skip the device.
	/// </summary>
	bool CheckBootMode()
	{
		byte[] Data = new byte[64];
		
		//Запрос перехода в режим программирования
		Data[0] = 0x01;
		Data[1] = 0xFF;
		Data[2] = 0x02;
		
		uint retLen;
		NativeMethods.WriteFile(hDevice, Data, 64, out retLen, IntPtr.Zero);
		
		if (retLen != 64)
			return true;
			
		NativeMethods.ReadFile(hDevice, Data, 64, out retLen, IntPtr.Zero);
		
		if (retLen != 64)
			return true;

		if (Data[2] == 0x02 && Data[3] == 0x55)
		{
			Data[0] = 0x01;
			Data[1] = 0xFF;
			Data[2] = 0x03;
			
			NativeMethods.WriteFile(hDevice, Data, 64, out retLen, IntPtr.Zero);
			
			return true;
		}

		return false;
	}

	
	/// <summary>
	/// Reads VID and PID from the path text instead of opening each device. The pattern is
	/// case-sensitive: only paths with lowercase vid_ and pid_ match, and the four characters after
	/// each are parsed as hex, so "vid_265e" gives 0x265E.
	/// </summary>
	string [] FindDevices(ushort vendorId, List<ushort> productId)
	{
		//Массив для хранения информации об устройствах
		List<String> aDevicesData = new List<String>();
		
		//Получаем GUID
		Guid guid = Hid.GetHidGuid();
		//Получаем массив путей устройств
		String[] aDevices = SetupApi.GetDevicePaths(guid);
		
		Regex r = new Regex(@"vid_(.{4}).*pid_(.{4})");
		foreach(String p in aDevices)
		{
			Match m = r.Match(p);
			
			string vid = m.Groups[1].Value.ToString();
			string pid = m.Groups[2].Value.ToString();
								
			// A failed match has empty groups, so this check has to come before the hex parse
			// below.
			if (!m.Success) continue;

			ushort _vid = Convert.ToUInt16(vid, 16);
			ushort _pid = Convert.ToUInt16(pid, 16);
			
			if (_vid != vendorId) continue;
			
			if (productId.IndexOf(_pid) == -1) continue;
			
				aDevicesData.Add(p);
		}
		
		return aDevicesData.ToArray();
	}
	
	/// <summary>
	/// Returns one display string per listed device, in step with paths, ids and infos. Returns
	/// null, with ids and infos null, when nothing is found or the global mutex exists; paths then
	/// still holds what FindDevices returned.
	/// </summary>
	public string[] UpdateDeviceList(out string[] paths, out int[] ids, out DataTable[] infos)
	{
		paths = null;
		ids = null;
		infos = null;
		
		byte[] pchar = new byte[256];
		
		IntPtr hPreparsedData = IntPtr.Zero;
		
		HidCapabilitites caps = new HidCapabilitites();
		
		// Any handle left from earlier use is closed first, because Open and the loop below reuse
		// hDevice.
		Close();
		
		//Массив для хранения информации об устройствах
		string[] aDevices = FindDevices(0x265E,Device.Types);
		List<string> aDevicesData = new List<string>();
		List<string> aDevicesPath = new List<string>();
		List<int> aDevicesType = new List<int>();
		List<DataTable> aDevicesInfo = new List<DataTable>();
			
		paths = aDevices;

		if (null == aDevices || aDevices.Length == 0) return null;
		
		// If the global mutex exists, the whole listing is abandoned.
		if (!check_mutex("ESGLOBALUSBMUTEX")) 
			return null;
		
		foreach(string p in aDevices)
		{
			// The per-device mutex name is the path upper-cased with '?' and '\' removed, so
			// \\?\hid#vid_265e… becomes HID#VID_265E…. Open is tried only when that mutex is
			// absent.
			if (!check_mutex(p.ToUpper().Replace("?", "").Replace(@"\", "")) || !Open(p))
			{
				Regex r = new Regex(@"vid_(.{4}).*pid_(.{4})");
				Match m = r.Match(p);
				
				string vid = m.Groups[1].Value.ToString();
				string pid = m.Groups[2].Value.ToString();
					
				// A held or unopenable device is still listed. It gets an empty table, the PID
				// from the path as its type, and the name at that PID's index in Device.Names,
				// with index 0 used when the PID is not listed.
				if (m.Success)
				{
					ushort _vid = Convert.ToUInt16(vid, 16);
					ushort _pid = Convert.ToUInt16(pid, 16);
					
					int index = Device.Types.IndexOf(_pid);
					
					if (index < 0)
						index = 0;
					
					aDevicesPath.Add(p);
					aDevicesInfo.Add(new DataTable());
					aDevicesType.Add(_pid);
					aDevicesData.Add(Device.Names[index] + " (занят другим приложением)");
				}

			}
			else
			{					
				// A device whose input or output report length is not 64 bytes is closed and left
				// out of the list.
				if (NativeMethods.HidD_GetPreparsedData(hDevice, out hPreparsedData))
				{
					if (!NativeMethods.HidP_GetCaps(hPreparsedData, out caps) || (caps.InputReportByteLength != 64) || (caps.OutputReportByteLength != 64))
					{
						Close();
						continue;
					}
					
					NativeMethods.HidD_FreePreparsedData(hPreparsedData);
				}
				else
				{
					Close();
					MessageBox.Show("Ошибка GetPreparsedData", "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Error);
					continue;
				}
				
				// A device for which CheckBootMode returns true is closed and left out of the
				// list.
				if (CheckBootMode() == true)
				{
					Close();
					continue;
				}

					// A failed call leaves no name, not the previous device's.
					if (!NativeMethods.HidD_GetProductString(hDevice, pchar, 256))
						Array.Clear(pchar, 0, pchar.Length);
					
					DataTable Info = GetInfo();
					
					string snpost;
					
					// The error table has a single row, so only a full table supplies the serial
					// number from row 1.
					if (Info.Rows.Count > 1)
		            	snpost = " S/N " + Info.Rows[1][1].ToString();
		            else
		            	snpost = " S/N Error";		
					
					// The product string is read as UTF-16 and cut at its first NUL character.
					string devicename = Encoding.Unicode.GetString(pchar).Split('\0')[0];
					
					aDevicesPath.Add(p);
					aDevicesInfo.Add(Info);
					
					// The type comes from finding the product string in Device.Names; an unknown
					// name gets 0xFFFF.
					int index = Device.Names.IndexOf(devicename);
					
					if (index >= 0)
						aDevicesType.Add(Device.Types[index]);
					else
						aDevicesType.Add(0XFFFF);
						
					aDevicesData.Add(devicename + snpost);
					
					Close();
			}
		}	
		
		paths = aDevicesPath.ToArray();
		ids = aDevicesType.ToArray();
		infos = aDevicesInfo.ToArray();
			
		return aDevicesData.ToArray();
	}

    /// <summary>
    /// Same rebuild as HidDevice.ReadModbus_ but with a local buffer, and it also fails when
    /// ReadFile returns false. count stays 0 unless the whole frame arrives in sequence and its CRC
    /// test gives 0. bytes must hold at least the announced length.
    /// </summary>
    public bool ReadModbus(byte [] bytes, out int count)
    {
		bool bStatus;
		byte [] buf = new byte[64];
   		int idx = 0, c, i;
   		uint actual;
   		int bix = 0;
   		int pos = 0;
    	
    	count = 0;

		//читаем
		buf[0] = 0x02; //код получения входных отчетов HID

		for (i = 1; i < 64; i++)
			buf[i] = 0;
		
		bStatus = NativeMethods.ReadFile(hDevice, buf, 64, out actual, System.IntPtr.Zero);
		
		if (bStatus == false) 
		{
			return false;
		}
		
		if (actual!=64) 
		{
			return false;
		}
		
		if (buf[1] != 0) 
		{
			return false;
		}
   		
		idx = 0;
		
   		c = buf[3];
   		c <<= 8;
   		c += buf[2];
   		bix = 4;
		
		// Lengths outside 5–256 are rejected before anything is copied.
		if ((c>256) || (c < 5)) 
		{
			return false;
		}
		
		while (pos<c)
		{
			for (i = bix; i < 64; i++)
			{
				bytes[pos++]=buf[i];
				
				if (pos>=c)
				{
					if (Modbus.Methods.crc(bytes, c) != 0)
						return false;
	   				count=c;
					return true;	
				}
			}

		    buf[0]=0x02;
			for (i = 1; i<64; i++) 		
				buf[i]=0;
	
			bStatus = NativeMethods.ReadFile(hDevice, buf, 64, out actual, System.IntPtr.Zero);
			
			if (bStatus == false) 
			{
				return false;
			}
			
			if (actual!=64) 
			{
				return false;
			}

			idx++;
			
			// Each later report must carry 1, 2, … in byte 1; report 0 was checked for 0 above.
			if (idx!=buf[1]) 
			{
				return false;
			}

			bix = 2;
		}
		
		return false;
    }
    
    /// <summary>
    /// Splits bytes[0..count) into 64-byte output reports, with no CRC added and no length check.
    /// Byte 0 is 0x01, byte 1 is the report number, and bytes 2–3 of the first report hold count
    /// little-endian. Report 0 carries 60 data bytes and each later report 62, with the tail
    /// zeroed, so a 100-byte payload goes out as 60 bytes, then 40.
    /// </summary>
    public bool WriteRAW(byte[] bytes, int count)
    {
    	bool bStatus;
		uint written;
		byte[] buf = new byte[64];
		int idx = 0;
		int i;
		int len;
		
		idx = 0;
		
		buf[0]=0x01;		
		buf[1]=0x00; //Report #1

		buf[2] = (byte)count;
		buf[3] = (byte)(count>>8);
		
		len = 4;
		
		while (idx<count)
		{
			for (i = len; i < 64; i++)
			{
				if (idx<count)
				{
					buf[i]=bytes[idx];
					idx++;
				}
				else
					buf[i]=0;
			}
			
			bStatus = NativeMethods.WriteFile(hDevice, buf, 64, out written, System.IntPtr.Zero);
			
			if (bStatus == false) 
			{
				return false;
			}
			
			if (written!=64) 
			{
				return false;
			}
			
			// Later reports start data at byte 2, since only the first report holds the length in
			// bytes 2–3.
			len=2;
			
			buf[1]++;
		}
		
		return true;
    }

    /// <summary>
    /// Accepts 3 to 254 bytes and writes the CRC, low byte first, into bytes[count] and
    /// bytes[count+1], so the array needs two spare bytes. The frame then goes to WriteRAW with
    /// count raised by 2.
    /// </summary>
    public bool WriteModbus(byte[] bytes, int count)
    {
  	    if ((count < 3) || (count>254))
   			return false;
  
   		ushort crc = Modbus.Methods.crc(bytes, count);
   		
   		bytes[count++] = (byte)(crc);
   		bytes[count++] = (byte)(crc>>8);
   		
   		return WriteRAW(bytes, count);
    }
}

}
