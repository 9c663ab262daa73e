/*
 * Polls a measuring device for one form: a background loop sends Modbus-style requests through
 * WriteModbus and ReadModbus, decodes each reply into modbusData, statistic, diocfg, newDIOState
 * and newACTS, and appends raw values to the ring buffer Points for the graph. btnStartTest_Click
 * is the toggle. It resets counters and the DIO grid, opens the device, reads the DIO
 * configuration, sets started and launches RunTest, which loops until started is cleared. Every
 * exchange adds to bytesSent and bytesRead and calls OnFailure on a transport error. start_test2
 * and RunTest2 form a separate path that takes fixed 8-byte frames from a serial port.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using Modbus;
using DIO;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO.Ports;


namespace EnipTest
{
	public partial class MainForm: System.Windows.Forms.Form
	{
		/// <summary>
		/// Reads three consecutive blocks of 80 registers into rows 0, 1 and 2 of points, and sets
		/// max_value to the largest absolute sample among the curves whose A, B or C box is
		/// checked.
		/// </summary>
		private void read_samples()
		{
			int len;
			byte[] buff = new byte[256];
			float ymax = 0, par;

			//запрос первой выборки
			buff[0] = 1; buff[1] = 0x64;
			// The start address depends on the graph mode, and each later request moves it up by
			// 0x50 (80), so the three blocks follow each other with no gap, for example 0x9c40,
			// 0x9c90 and 0x9ce0.
			if (graph_mode == GraphModeCurveI)
			{
				buff[2] = 0x9c; buff[3] = 0x40;
			}
			else
			{
				buff[2] = 0x9d; buff[3] = 0x30;
			}
			// Bytes 4 and 5 hold the register count, here 80, which matches the 80 samples parsed
			// below.
			buff[4] = 0; buff[5] = 80;
			if (!WriteModbus(buff, 6))
			{
				OnFailure();	//ошибка подключения
				return;
			}
			// The counter adds 8 for a 6-byte request, two more bytes than the request handed to
			// WriteModbus.
			bytesSent += 8;

			//получение первой выборки
			if (!ReadModbus(buff, out len)) //получение ответа
			{
				OnFailure();	//ошибка подключения
				return;
			}
			bytesRead += len;

			// Register data starts at byte 3 of the reply, so sample i is read at offset 3+2i; for
			// example sample 79 is read at offset 161.
			for (int i = 0; i < 80; i++)
			{
				points[0, i] = Modbus.Transform.ToFloat(buff, i * 2 + 3, 1, true);
				// Only checked curves feed ymax, so hidden curves do not change the vertical
				// scale.
				if (cbGraphA.Checked)
				{
					par = Math.Abs(points[0, i]);
					if (par > ymax) ymax = par;
				}
			}

			//запрос второй выборки
			buff[0] = 1; buff[1] = 0x64;
			if (graph_mode == GraphModeCurveI)
			{
				buff[2] = 0x9c; buff[3] = 0x90;
			}
			else
			{
				buff[2] = 0x9d; buff[3] = 0x80;
			}
			buff[4] = 0; buff[5] = 80;
			if (!WriteModbus(buff, 6))
			{
				OnFailure();	//ошибка подключения
				return;
			}
			bytesSent += 8;

			//получение второй выборки
			if (!ReadModbus(buff, out len)) //получение ответа
			{
				OnFailure();	//ошибка подключения
				return;
			}
			bytesRead += len;

			for (int i = 0; i < 80; i++)
			{
				points[1, i] = Modbus.Transform.ToFloat(buff, i * 2 + 3, 1, true);
				if (cbGraphB.Checked)
				{
					par = Math.Abs(points[1, i]);
					if (par > ymax) ymax = par;
				}
			}

			//запрос третьей выборки
			buff[0] = 1; buff[1] = 0x64;
			if (graph_mode == GraphModeCurveI)
			{
				buff[2] = 0x9c; buff[3] = 0xe0;
			}
			else
			{
				buff[2] = 0x9d; buff[3] = 0xd0;
			}
			buff[4] = 0; buff[5] = 80;
			if (!WriteModbus(buff, 6))
			{
				OnFailure();	//ошибка подключения
				return;
			}
			bytesSent += 8;

			//получение третьей выборки
			if (!ReadModbus(buff, out len)) //получение ответа
			{
				OnFailure();	//ошибка подключения
				return;
			}
			bytesRead += len;

			for (int i = 0; i < 80; i++)
			{
				points[2, i] = Modbus.Transform.ToFloat(buff, i * 2 + 3, 1, true);
				if (cbGraphC.Checked)
				{
					par = Math.Abs(points[2, i]);
					if (par > ymax) ymax = par;
				}
			}

			// max_value is written only when all three exchanges succeed; an early return keeps
			// the old value even though some rows of points may already be updated.
			max_value = ymax;
		}

		/// <summary>
		/// Asks the device for the name of DIO channel index. It returns "ERROR" if the exchange
		/// fails, if the reply has the wrong function code, or if the reply length does not agree
		/// with the length byte.
		/// </summary>
		private string read_dio_name(int index)
		{
			int len;
			byte[] buf = new byte[256];

			//запрос на получение имени
			buf[0] = 1; buf[1] = 0x14;
			buf[2] = 7; buf[3] = 6;
			buf[4] = 0; buf[5] = 3;
			buf[6] = 0;
			buf[7] = (byte)index;
			buf[8] = 0; buf[9] = 0;

			if (WriteModbus(buf, 10) == false)
			{
				OnFailure();
				return "ERROR";
			}
			bytesSent += 12;

			//получение ответа
			if (ReadModbus(buf, out len) == false)
			{
				OnFailure();
				return "ERROR";
			}
			bytesRead += len;

			// buf[3] is the length byte and the whole reply must be 6 bytes longer than it. The
			// name is buf[3]-1 bytes starting at offset 5; for example buf[3]=11 requires len 17
			// and yields a 10-byte name.
			if (buf[1] != 0x14) return "ERROR";
			if (buf[3] + 6 != len) return "ERROR";
			len = buf[3] - 1;	//байтов в имени
			// Encoding.Default is the system's default code page on .NET Framework, so non-ASCII
			// names decode according to the PC's settings.
			string res = System.Text.Encoding.Default.GetString(buf, 5, len);
			return res;
		}

		/// <summary>
		/// Fills diocfg from the device when its softVer is at least 0x01030005, with one request
		/// per channel; otherwise it writes a fixed default layout for the first 32 entries.
		/// </summary>
		private void read_dio_config()
		{
			int i, len;
			byte[] buf = new byte[256];
			byte[] d = new byte[36];

			//новые устройства
			if (device.softVer >= 0x01030005ul)
			{
				// Each channel reply carries a 36-byte record at offset 5, which
				// DIOMethods.setDIOCfg unpacks into diocfg[k].
				for (int k = 0; k < DIO_COUNT; k++)
				{
					//запрос
					buf[0] = 1; buf[1] = 0x14;
					buf[2] = 7; buf[3] = 6;
					buf[4] = 0; buf[5] = 2;
					buf[6] = 0; buf[7] = (byte)k;
					buf[8] = 0; buf[9] = 0x12;
					if (WriteModbus(buf, 10) == false)
					{
						OnFailure();
						return;
					}
					bytesSent += 12;

					//получение ответа
					if (ReadModbus(buf, out len) == false)
					{
						OnFailure();
						return;
					}
					bytesRead += len;

					// A reply must be exactly 0x2b (43) bytes. Any other length stops the whole
					// loop, so the remaining channels keep their previous configuration.
					if (len != 0x2b) return;
					Array.Copy(buf, 5, d, 0, d.Length);
					// id is cleared before unpacking, so a description is requested only when
					// setDIOCfg sets a real id.
					diocfg[k].control.id = TDIOID.idNone;
					DIOMethods.setDIOCfg(d, ref diocfg[k]);
					diocfg[k].control.description = "";
					// The name is fetched only for channels that are enabled, have an id and have
					// a nonzero descrIndex; all other channels get an empty description.
					if (diocfg[k].control.enabled != 0 && diocfg[k].control.id != TDIOID.idNone && diocfg[k].control.descrIndex != 0)
						diocfg[k].control.description = read_dio_name(k);
				}
				return;
			}

			//старые устройства
			for (i = 0; i < 8; i++)
			{
				// Default layout: channels 0 to 7 are TU with index 0 to 7, 8 to 15 are TS with hw
				// 1 and hw_ts 0 to 7, 16 to 21 are setpoints, and 22 to 31 are TS with hw 0 and
				// extTSIndex 0 to 9.
				diocfg[i].control.enabled = 1;
				diocfg[i].control.id = TDIOID.idTU;
				diocfg[i].control.description = "";
				diocfg[i].tu.hw = -1;
				diocfg[i].tu.index = (byte)i;
			}
			for (i = 8; i < 16; i++)
			{
				diocfg[i].control.enabled = 1;
				diocfg[i].control.id = TDIOID.idTS;
				diocfg[i].control.description = "";
				diocfg[i].ts.hw = 1;
				diocfg[i].ts.hw_ts = (byte)(i - 8);
				diocfg[i].ts.power_type = -1;
			}
			for (i = 16; i < 22; i++)
			{
				diocfg[i].control.enabled = 1;
				diocfg[i].control.id = TDIOID.idSetpoint;
				diocfg[i].control.description = "";
				diocfg[i].sp.sourse = -1;
			}
			for (i = 22; i < 32; i++)
			{
				diocfg[i].control.enabled = 1;
				diocfg[i].control.id = TDIOID.idTS;
				diocfg[i].control.description = "";
				diocfg[i].ts.hw = 0;
				diocfg[i].ts.extDevIndex = -1;
				diocfg[i].ts.extTSIndex = (byte)(i - 22);
			}
		}

		/// <summary>
		/// Reads 8 registers into newACTS. A reply of unexpected length zeroes all eight values,
		/// while a transport failure leaves them unchanged.
		/// </summary>
		private void read_AC_TS()
		{
			int len, i;
			byte[] buf = new byte[256];

			//запрос
			buf[0] = 1; buf[1] = 0x64;
			buf[2] = 0x9e; buf[3] = 0x20;
			buf[4] = 0; buf[5] = 8;
			if (!WriteModbus(buf, 6))
			{
				OnFailure();
				return;
			}
			bytesSent += 8;

			//получение ответа
			if (!ReadModbus(buf, out len))
			{
				OnFailure();
				return;
			}
			bytesRead += len;

			// A valid reply is 21 bytes, with the 16 data bytes of the 8 registers starting at
			// offset 3.
			if (len != 21)
			{
				for (i = 0; i < 8; i++) newACTS[i] = 0;
				return;
			}

			//парсинг ответа
			ushort val;
			for (i = 0; i < 8; i++)
			{
				// Each register is high byte first; for example the bytes 0x01, 0x2C give 300.
				val = buf[3 + i * 2];
				val *= 256;
				val += buf[4 + i * 2];
				newACTS[i] = val;
			}
		}

		/// <summary>
		/// On devices with softVer of at least 0x01030005, reads a 32-bit mask from two registers
		/// into the quality of each newDIOState entry, then refreshes the AC TS values.
		/// </summary>
		private void read_dio_data()
		{
			int len, i;
			ulong val;
			byte[] buf = new byte[256];

			// Older firmware has no DIO state registers here, so the quality values stay at the -1
			// that btnStartTest_Click set.
			if (device.softVer < 0x01030005ul)
			{
				return;
			}

			//запрос
			buf[0] = 1; buf[1] = 0x64;
			buf[2] = 0x9e; buf[3] = 0x41;
			buf[4] = 0; buf[5] = 2;
			if (!WriteModbus(buf, 6))
			{
				OnFailure();
				return;
			}
			bytesSent += 8;

			//получение ответа
			if (!ReadModbus(buf, out len))
			{
				OnFailure();
				return;
			}
			bytesRead += len;
			if (len != 9) return;
			// The first register holds the low 16 bits and each register is high byte first. For
			// example buf[3..6] = 00 05 00 01 gives 0x00010005, so channels 0, 2 and 16 get
			// quality 1.
			val = buf[4];
			val |= (ulong)buf[3] << 8;
			val |= (ulong)buf[6] << 16;
			val |= (ulong)buf[5] << 24;
			for (i = 0; i < DIO_COUNT; i++)
			{
				// Only quality is updated here; bit i of the mask maps to channel i.
				newDIOState[i].quality = ((val & ((ulong)1 << i)) != 0 ? 1 : 0);
			}

			// read_AC_TS is also called here, so when show_service and show_dio are both set it
			// runs twice per cycle.
			read_AC_TS();
		}

		/// <summary>
		/// Reads the device statistics block into statistic. In network graph mode it also appends
		/// the Ethernet counters to Points, at most once per second.
		/// </summary>
		private void read_statistic()
		{
			int len;
			byte[] buf = new byte[256];
			byte[] buf2 = new byte[108];	//данные для парсинга
			ulong v;
			int i, j;

			//запрос
			buf[0] = 1; buf[1] = 0x64;
			buf[2] = 0xa0; buf[3] = 0x28;
			buf[4] = 0; buf[5] = 52;
			// 52 registers are requested, or 54 for "normal" devices with softVer of at least
			// 0x01020005 and for "kp" devices with softVer of at least 0x01010502.
			if (device.type == "normal" && device.softVer >= 0x01020005ul ||
				device.type == "kp" && device.softVer >= 0x01010502ul)
			{
				buf[5] += 2;
			}
			if (!WriteModbus(buf, 6))
			{
				OnFailure();
				return;
			}
			bytesSent += 8;

			//получение ответа
			if (!ReadModbus(buf, out len))
			{
				OnFailure();
				return;
			}
			bytesRead += len;

			//распаковка данных
			for (i = 0; i < 27 * 2; i++)
			{
				// Swaps the two bytes of each register, so buf2 holds every register low byte
				// first. The loops below then build each multi-register value from its highest
				// byte index downwards, which makes the first register the least significant.
				buf2[i * 2] = buf[3 + i * 2 + 1];
				buf2[i * 2 + 1] = buf[3 + i * 2];
			}

			//RS-485, RS-232
			ulong u1, u2;
			// Bytes 0 to 31 of buf2 hold four 64-bit receive counters and bytes 32 to 63 hold four
			// 64-bit send counters, 8 bytes per port.
			for (i = 0; i < 4; i++)
			{
				u1 = 0;
				u2 = 0;
				for (j = 0; j < 8; j++)
				{
					u1 <<= 8;
					u2 <<= 8;
					u1 += buf2[i * 8 + 7 - j];
					u2 += buf2[i * 8 + 32 + 7 - j];
				}
				statistic.rs_in[i] = u1;
				statistic.rs_out[i] = u2;
			}

			//ETH
			u1 = 0; u2 = 0;
			// The Ethernet receive counter is in bytes 64 to 71 and the send counter in bytes 72
			// to 79.
			for (i = 0; i < 8; i++)
			{
				u1 <<= 8;
				u2 <<= 8;
				u1 += buf2[72 - 1 - i];
				u2 += buf2[80 - 1 - i];
			}
			statistic.eth_in = u1;
			statistic.eth_out = u2;

			//другие параметры
			uint v1 = 0, v2 = 0, v3 = 0, v4 = 0;
			// Bytes 80 to 83 give uptime, 84 to 87 last_error, 88 to 91 ts_count and 92 to 95
			// tu_count; the variable names do not follow the field order.
			for (i = 0; i < 4; i++)
			{
				v1 <<= 8; v2 <<= 8; v3 <<= 8; v4 <<= 8;
				v1 += buf2[84 - 1 - i];
				v4 += buf2[88 - 1 - i];
				v2 += buf2[92 - 1 - i];
				v3 += buf2[96 - 1 - i];
			}
			statistic.uptime = v1;
			statistic.ts_count = v2;
			statistic.tu_count = v3;
			statistic.last_error = v4;

			//тайминги
			ushort[] w = {0, 0, 0, 0};
			// Four 16-bit timings sit in bytes 96 to 103. Pass i=0 takes the high byte at 97+2j
			// and pass i=1 the low byte at 96+2j.
			for (i = 0; i < 2; i++) for (j = 0; j < 4; j++)
				{
					w[j] <<= 8;
					w[j] += buf2[96 + 2 * j + 1 - i];
				}
			statistic.conv_time_av = w[0];
			statistic.conv_time_max = w[1];
			statistic.main_cycle_time_av = w[2];
			statistic.main_cycle_time_max = w[3];

			//кол-во ошибок АЦ
			v = 0;
			// The ADC error count is the 32-bit value in bytes 104 to 107, the last 4 bytes of
			// buf2.
			for (i = 0; i < 4; i++)
			{
				v <<= 8;
				v += buf2[108 - 1 - i];
			}
			statistic.adc_error_cnt = v;

			if (graph_mode == GraphModeNet)
			{
				//добавление точек к графику трафика
				DateTime nw = DateTime.Now;
				TimeSpan sp = nw.Subtract(stat_update);
				// Replies that arrive less than 1000 ms after the last stored point are decoded
				// into statistic but do not add a graph point.
				if (sp.TotalMilliseconds < 1000) return;
				stat_update = DateTime.Now;

				Points.rx[Points.Index] = statistic.eth_in;
				Points.tx[Points.Index] = statistic.eth_out;
				Points.Time[Points.Index] = DateTime.Now;
				// Only the Count and Index advance runs under the lock; the data slot is written
				// before it. Index wraps to 0 at Max, and Count stops growing at Max.
				lock (Points)
				{
					if (Points.Count < Points.Max) Points.Count++;
					Points.Index++;
					if (Points.Index >= Points.Max) Points.Index = 0;
				}
			}
		}

        /// <summary>
        /// DataReceived handler for the port opened in start_test2. It decodes three voltages from
        /// an 8-byte frame into modbusData and appends them to Points; like any SerialPort event it
        /// runs off the UI thread.
        /// </summary>
        private void RunTest2(object sender, SerialDataReceivedEventArgs e)
        {
	        int len, i;
	        byte[] buf = new byte[port.BytesToRead];
	        port.Read(buf, 0, buf.Length);
	        // All available bytes are read at once, and anything other than exactly one 8-byte
	        // frame is discarded.
	        if (buf.Length != 8) return;
	        ushort summ = 0;
	        float ua, ub, uc;
	        short val;
	        for (i = 0; i < 6; i++) summ += buf[i];
	        // The checksum is the 16-bit sum of bytes 0 to 5, low byte in buf[6] and high byte in
	        // buf[7]; for example a sum of 0x0123 needs 0x23 and 0x01.
	        if ((summ & 255) != buf[6] || (summ >> 8) != buf[7]) return;
	        
	        // Ua and Ub are signed 16-bit values, low byte first, in hundredths; for example 0x10,
	        // 0x27 gives 10000, which is 100.0.
	        val = (short)((buf[1] << 8) | buf[0]);
			ua = val / 100f;
			val = (short)((buf[3] << 8) | buf[2]);
			ub = val / 100f;
			// Uc is stored relative to 760, so a raw value of -500 gives -5.0 + 760 = 755.0.
			val = (short)((buf[4] + buf[5] * 256));
			uc = val / 100f + 760f;
			
			modbusData.Ua = ua;
			modbusData.Ub = ub;
			modbusData.Uc = uc;
			
			// Values go back into Points as hundredths, Uc including the 760 offset, and K is set
			// to 0.01 so that raw times K gives the decoded value.
			int[] r = new int[4] {(int)(ua * 100.0), (int)(ub * 100.0), (int)(uc * 100.0), 0};
			Points.A[Points.Index] = r[0];
			Points.B[Points.Index] = r[1];
			Points.C[Points.Index] = r[2];
			Points.S[Points.Index] = r[3];
			Points.Time[Points.Index] = DateTime.Now;
			Points.K = 0.01f;
			lock (Points)
			{
				if (Points.Count < Points.Max) Points.Count++;
				Points.Index++;
				if (Points.Index >= Points.Max) Points.Index = 0;
			}
        }
        
		
		/// <summary>
		/// Main polling loop, run on the thread that btnStartTest_Click starts. Each pass reads 92
		/// registers from address 0 and decodes them, updates the graph buffer, then runs the
		/// optional reads and the statistics read.
		/// </summary>
		private void RunTest()
		{
			int len;
			byte[] buf = new byte[256];

			DateTime gTimer = DateTime.Now;

			// started is checked only here, so after a stop the current pass finishes before the
			// loop ends.
			while (started)
			{
				buf[0] = 1; buf[1] = 0x03; buf[2] = 0; buf[3] = 0;
				buf[4] = 0; buf[5] = 0x5c;	//запрашиваем 92 регистра
				
				//запрос
				app_log.add_record("Запрос данных, начало...");
				if (!WriteModbus(buf, 6))
				{
					OnFailure();	//ошибка подключения
					// After a failed exchange the loop goes straight to the next pass with no
					// delay, as long as started is still true.
					continue;
				}
				app_log.add_record("Запрос отправлен. Запрос ответа...");
				bytesSent += 8;

				//получение ответа
				if (!ReadModbus(buf, out len)) //получение ответа
				{
					OnFailure();	//ошибка подключения
					continue;
				}
				
				app_log.add_record("Ответ получен, " + len.ToString() + " б");
				bytesRead += len;
				// A successful reply clears errorCount.
				errorCount = 0;
				
				// Register r is at byte 3+2r, so offset 159 is register 78. These four factors
				// scale every voltage, current, power and energy decoded below.
				modbusData.KU = Transform.ToUshort(buf, 159);
				modbusData.KI = Transform.ToUshort(buf, 161);
				modbusData.QU = Transform.ToUshort(buf, 163);
				modbusData.QI = Transform.ToUshort(buf, 165);
				// For example KU=100, KI=5, QU=10 and QI=1 give mnU = 1.0, mnI = 0.000005, mnP =
				// 0.5 × 0.1 = 0.05 and mnE = 0.0001.
				double mnU = modbusData.KU * modbusData.QU / 1000.0;
				double mnI = modbusData.KI * modbusData.QI / 1000000.0;
				double mnP = modbusData.KU * modbusData.KI / 1000.0 * (modbusData.QU * modbusData.QI / 100.0);
				double mnE = 0.001 * (modbusData.QU * modbusData.QI / 100.0);

				modbusData.Ua = Transform.ToFloat	(buf, 3, mnU, false);
				modbusData.Ub = Transform.ToFloat	(buf, 5, mnU, false);
				modbusData.Uc = Transform.ToFloat	(buf, 7, mnU, false);
				modbusData.U = Transform.ToFloat	(buf, 9, mnU, false);
				modbusData.Uab = Transform.ToFloat	(buf, 11, mnU, false);
				modbusData.Ubc = Transform.ToFloat	(buf, 13, mnU, false);
				modbusData.Uca = Transform.ToFloat	(buf, 15, mnU, false);
				modbusData.Ul = Transform.ToFloat	(buf, 17, mnU, false);
				//
				modbusData.Ia = Transform.ToFloat	(buf, 19, mnI, false);
				modbusData.Ib = Transform.ToFloat	(buf, 21, mnI, false);
				modbusData.Ic = Transform.ToFloat	(buf, 23, mnI, false);
				modbusData.I = Transform.ToFloat	(buf, 25, mnI, false);
				//
				modbusData.Pa = Transform.ToFloat	(buf, 27, mnP, true);
				modbusData.Pb = Transform.ToFloat	(buf, 29, mnP, true);
				modbusData.Pc = Transform.ToFloat	(buf, 31, mnP, true);
				modbusData.P = Transform.ToFloat	(buf, 33, mnP, true);
				modbusData.Qa = Transform.ToFloat	(buf, 35, mnP, true);
				modbusData.Qb = Transform.ToFloat	(buf, 37, mnP, true);
				modbusData.Qc = Transform.ToFloat	(buf, 39, mnP, true);
				modbusData.Q = Transform.ToFloat	(buf, 41, mnP, true);
				modbusData.Sa = Transform.ToFloat	(buf, 43, mnP, false);
				modbusData.Sb = Transform.ToFloat	(buf, 45, mnP, false);
				modbusData.Sc = Transform.ToFloat	(buf, 47, mnP, false);
				modbusData.S = Transform.ToFloat	(buf, 49, mnP, false);
				// RMS of first harmonic 
				modbusData.Ua1 = Transform.ToFloat	(buf, 51, mnU, false);
				modbusData.Ub1 = Transform.ToFloat	(buf, 53, mnU, false);
				modbusData.Uc1 = Transform.ToFloat	(buf, 55, mnU, false);
				modbusData.U1 = Transform.ToFloat	(buf, 57, mnU, false);
				modbusData.Uab1 = Transform.ToFloat	(buf, 59, mnU, false);
				modbusData.Ubc1 = Transform.ToFloat	(buf, 61, mnU, false);
				modbusData.Uca1 = Transform.ToFloat	(buf, 63, mnU, false);
				modbusData.Ul1 = Transform.ToFloat	(buf, 65, mnU, false);
				//
				modbusData.Ia1 = Transform.ToFloat	(buf, 67, mnI, false);
				modbusData.Ib1 = Transform.ToFloat	(buf, 69, mnI, false);
				modbusData.Ic1 = Transform.ToFloat	(buf, 71, mnI, false);
				modbusData.I1 = Transform.ToFloat	(buf, 73, mnI, false);
				//
				modbusData.Pa1 = Transform.ToFloat	(buf, 75, mnP, true);
				modbusData.Pb1 = Transform.ToFloat	(buf, 77, mnP, true);
				modbusData.Pc1 = Transform.ToFloat	(buf, 79, mnP, true);
				modbusData.P1 = Transform.ToFloat	(buf, 81, mnP, true);
				modbusData.Qa1 = Transform.ToFloat	(buf, 83, mnP, true);
				modbusData.Qb1 = Transform.ToFloat	(buf, 85, mnP, true);
				modbusData.Qc1 = Transform.ToFloat	(buf, 87, mnP, true);
				modbusData.Q1 = Transform.ToFloat	(buf, 89, mnP, true);
				modbusData.Sa1 = Transform.ToFloat	(buf, 91, mnP, false);
				modbusData.Sb1 = Transform.ToFloat	(buf, 93, mnP, false);
				modbusData.Sc1 = Transform.ToFloat	(buf, 95, mnP, false);
				modbusData.S1 = Transform.ToFloat	(buf, 97, mnP, false);
				//
				double par = 0.001;
				bool b = true;
				// With angle_type 2 the four cos values use scale 0.01 and flag false; otherwise
				// they use 0.001 and true.
				if (device.angle_type == 2) {par = 0.01; b = false;}
				modbusData.cosa = Transform.ToFloat(buf, 99, par, b);
				modbusData.cosb = Transform.ToFloat(buf, 101, par, b);
				modbusData.cosc = Transform.ToFloat(buf, 103, par, b);
				modbusData.cos = Transform.ToFloat(buf, 105, par, b);
				//
				modbusData.F = Transform.ToFloat	(buf, 107, 0.001, false);
				//
				modbusData.Up0 = Transform.ToFloat	(buf, 109, mnU, false);
				modbusData.Up1 = Transform.ToFloat	(buf, 111, mnU, false);
				modbusData.Up2 = Transform.ToFloat	(buf, 113, mnU, false);
				//
				modbusData.KuU = Transform.ToFloat	(buf, 115, 0.001, false);
				modbusData.KdU = Transform.ToFloat	(buf, 117, 0.001, false);
				//
				modbusData.Ip0 = Transform.ToFloat	(buf, 119, mnI, false);
				modbusData.Ip1 = Transform.ToFloat	(buf, 121, mnI, false);
				modbusData.Ip2 = Transform.ToFloat	(buf, 123, mnI, false);
				//
				modbusData.KuI = Transform.ToFloat	(buf, 125, 0.001, false);
				modbusData.KdI = Transform.ToFloat	(buf, 127, 0.001, false);
				//
				modbusData.THD = Transform.ToFloat	(buf, 129, 0.001, true);
				//
				modbusData.WPp = Transform.ToDouble	(buf, 131, mnE, false);
				modbusData.WPm = Transform.ToDouble	(buf, 135, mnE, false);
				modbusData.WQp = Transform.ToDouble	(buf, 139, mnE, false);
				modbusData.WQm = Transform.ToDouble	(buf, 143, mnE, false);
				//
				modbusData.TC = Transform.ToUint(buf, 147);
                modbusData.time = Transform.ToUint(buf, 151);
				modbusData.ms = Transform.ToUshort(buf, 155);
				modbusData.reserv = 0;
				//
				if (mainCfg.connect == formConfig.Connect.cbRs) modbusData.ms += 5;
                if (modbusData.ms >= 1000) {
	                modbusData.time++;
	                modbusData.ms -= 1000;
                }
                
                //текущее время устройства
                DateTime now = UtcStart;
                DateTime cur = DateTime.UtcNow;
                // The device clock is UtcStart plus time seconds and ms. delta_ms is device time
                // minus PC UTC, so it is positive when the device is ahead.
                now = now.AddSeconds(modbusData.time + modbusData.ms / 1000.0);
                stamp = now;
                delta_ms = (int)(stamp.Subtract(cur).TotalMilliseconds);
                
                modbusData.T = Transform.ToFloat	(buf, 157, 0.1, true);
                modbusData.E_Ua = Transform.ToFloat	(buf, 171, 0.01, false);
                modbusData.E_Ub = Transform.ToFloat	(buf, 173, 0.01, false);
                modbusData.E_Uc = Transform.ToFloat	(buf, 175, 0.01, false);
                modbusData.E_I0 = Transform.ToFloat	(buf, 177, 0.0002, false);
                modbusData.E_U0 = Transform.ToFloat	(buf, 179, 0.01, false);
                
                modbusData.diagnostic = Transform.ToUshort(buf, 181);
                modbusData.reserv2 = Transform.ToUshort(buf, 183);
				
				int[] v = new int[4];
				// Only modes strictly between GraphModeCurveU and GraphModeNet add a point here.
				// Curve modes use read_samples and network mode uses read_statistic.
				if (graph_mode > GraphModeCurveU && graph_mode < GraphModeNet)
				{
					switch(graph_mode)
					{
						case GraphModeU: v[0] = Transform.ToUshort(buf, 3); v[1] = Transform.ToUshort(buf, 5); v[2] = Transform.ToUshort(buf, 7); v[3] = Transform.ToUshort(buf, 9); break;
						case GraphModeUl: v[0] = Transform.ToUshort(buf, 11); v[1] = Transform.ToUshort(buf, 13); v[2] = Transform.ToUshort(buf, 15); v[3] = Transform.ToUshort(buf, 17); break;
						case GraphModeI: v[0] = Transform.ToUshort(buf, 19); v[1] = Transform.ToUshort(buf, 21); v[2] = Transform.ToUshort(buf, 23); v[3] = Transform.ToUshort(buf, 25); break;
						case GraphModeP: v[0] = Transform.ToShort(buf, 27); v[1] = Transform.ToShort(buf, 29); v[2] = Transform.ToShort(buf, 31); v[3] = Transform.ToShort(buf, 33); break;
						case GraphModeQ: v[0] = Transform.ToShort(buf, 35); v[1] = Transform.ToShort(buf, 37); v[2] = Transform.ToShort(buf, 39); v[3] = Transform.ToShort(buf, 41); break;
						case GraphModeS: v[0] = Transform.ToUshort(buf, 43); v[1] = Transform.ToUshort(buf, 45); v[2] = Transform.ToUshort(buf, 47); v[3] = Transform.ToUshort(buf, 49); break;
						// F and T are single values, so the same value fills all four series.
						case GraphModeF: v[0] = Transform.ToUshort(buf, 107); v[1] = v[0]; v[2] = v[0]; v[3] = v[0]; break;
						case GraphModeT: v[0] = Transform.ToShort(buf, 157); v[1] = v[0]; v[2] = v[0]; v[3] = v[0]; break;
					}
					Points.A[Points.Index] = v[0];
					Points.B[Points.Index] = v[1];
					Points.C[Points.Index] = v[2];
					Points.S[Points.Index] = v[3];
					Points.Time[Points.Index] = DateTime.Now;
					// Points stores raw register values, and K is the factor that turns them into
					// the units decoded above.
					if (graph_mode == GraphModeU || graph_mode == GraphModeUl) Points.K = (float)mnU;
					else if (graph_mode == GraphModeI) Points.K = (float)mnI;
					else if (graph_mode >= GraphModeP && graph_mode <= GraphModeS) Points.K = (float)mnP;
					else if (graph_mode == GraphModeF) Points.K = 0.001f;
					else if (graph_mode == GraphModeT) Points.K = 0.1f;

					// In T mode the slot advances only every 5 s, so between advances each pass
					// overwrites the same slot with the newest reading.
					if (graph_mode == GraphModeT)
					{
						TimeSpan dd = DateTime.Now.Subtract(gTimer);
						if (dd.TotalMilliseconds >= 5 * 1000)
						{
							gTimer = DateTime.Now;
							lock(Points)
							{
								if (Points.Count < Points.Max) Points.Count++;
								Points.Index++;
								if (Points.Index >= Points.Max) Points.Index = 0;
							}
						}
					}
					else
					{
						lock(Points)
						{
							if (Points.Count < Points.Max) Points.Count++;
							Points.Index++;
							if (Points.Index >= Points.Max) Points.Index = 0;
						}
					}
				}

				// The 10 ms pause comes before the three sample requests.
				if (show_graph) {
					Thread.Sleep(10);		//ждать ответа минимум 10 мс
					read_samples();
				}
				
				if (show_service) read_AC_TS();
				// read_dio_data also calls read_AC_TS on newer firmware.
				if (show_dio) read_dio_data();
				
				read_statistic();
			}
			
			// The device handle is closed on this thread once the loop has ended.
			Kernel32.CloseHandle(device.handle);
		}				//RunTest()


		/// <summary>
		/// Opens COM7 at 115200 baud, 8 data bits, no parity and one stop bit, and feeds RunTest2.
		/// It does not set started and does not open the device through OpenDevice.
		/// </summary>
		private void start_test2() {
			 btnStartTest.Visible = false;
			 foreach (Button b in buttons) b.Enabled = false;
			 startTime = DateTime.Now;
			 cbDevice.Enabled = false;
			 btUpdate.Enabled = false;
			 timer.Enabled = true;
			 port = new SerialPort("COM7", 115200, Parity.None, 8, StopBits.One);
			 // A threshold of 8 bytes matches the frame length that RunTest2 accepts.
			 port.ReceivedBytesThreshold = 8;
			 port.ReadTimeout = 2000;
			 port.DataReceived += new SerialDataReceivedEventHandler(RunTest2);
			 port.Open();
        }

		private void btnStartTest_Click(object sender, EventArgs e)
		{					//void btnStartTest_Click(object sender, EventArgs e)
		// Start branch: it checks the link, resets counters and the DIO grid, reads the
		// configuration and launches RunTest. The stop branch below reverses this.
		if (!started)
			{
				//проверка связи с устройством
				//если RS, то порт должен быть открыт!!!
				if (mainCfg.connect == formConfig.Connect.cbTCP && !mainCfg.autoscan)
				{
					// Over TCP without autoscan, a scan must find at least one device; otherwise a
					// message is shown and nothing starts.
					scanDevices();
					if (devicePaths == null || devicePaths.Length == 0)
					{
						MessageBox.Show("Не удалось подключиться к устройству!", "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}

                graph_update = DateTime.Now;
                text_update = DateTime.Now;
                stat_update = DateTime.Now;
                
				bytesSent = 0;
				bytesRead = 0;
				errorCount = 0;
				sumErrorCount = 0;
				
				try {
					// If OpenDevice throws, the message is shown and the controls stay enabled.
					OpenDevice();
				} catch (Exception ex) {
					MessageBox.Show(ex.Message, "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				btnStartTest.Text = "Стоп";
				foreach (Button b in buttons) b.Enabled = false;
				btCfg.Enabled = false;
				cbDevice.Enabled = false;
				btUpdate.Enabled = false;
				
				//подготовка к опросу
				int i;
                // Clears each DIO row, tints even rows and leaves odd rows white, and numbers the
                // rows from 1.
                for (i = 0; i < DIO_COUNT; i++)
                {
	                foreach (DataGridViewCell cl in dgDIO.Rows[i].Cells)
	                {
		                cl.Value = "";
		                if ((i & 1) == 0) cl.Style.BackColor = Color.FromArgb(220, 240, 255);
		                else cl.Style.BackColor = Color.FromArgb(255, 255, 255);
	                }
	                dgDIO.Rows[i].Cells[0].Value = (i + 1).ToString();
	                
	                // Every state field is set to -1, a value that differs from the 0 or 1 quality
	                // later written by read_dio_data.
	                lastDIOState[i].state = -1;
	                lastDIOState[i].quality = -1;
	                lastDIOState[i].type = -1;
	                lastDIOState[i].description = "";
	                //
	                newDIOState[i].state = -1;
	                newDIOState[i].quality = -1;
	                newDIOState[i].type = -1;
	                newDIOState[i].description = "";
                }
                for (i = 0; i < lastACTS.Length; i++) lastACTS[i] = -1;
                
                //чтение параметров настройки
                read_dio_config();
                // read_dio_config has just run on the UI thread, before the polling thread exists,
                // so diocfg is complete when the descriptions are copied here.
                for (i = 0; i < DIO_COUNT; i++)
                {
	                dgDIO.Rows[i].Cells[4].Value = diocfg[i].control.description;
	                DataGridViewCell cl = dgDIO.Rows[i].Cells[1];
	                string name = get_dio_name(i);
	                cl.Value = name;
	                // Rows whose name is "Disabled" or "ERROR" are greyed out.
	                if (name == "Disabled" || name == "ERROR")
	                {
		                foreach (DataGridViewCell cl2 in dgDIO.Rows[i].Cells) cl2.Style.BackColor = Color.FromArgb(208, 208, 208);
	                }
                }
				// The angle type is queried only for softVer of at least 0x02000006. This matters
				// because RunTest uses device.angle_type to pick the cos scale.
				if (device.softVer >= 0x02000006ul) get_angle_type();
				
				//запускаем выполнение опроса
				started = true;
				Thread thr;
				
				// started is already true before the thread starts; otherwise RunTest could skip
				// its loop and close the handle at once.
				thr = new Thread(new ThreadStart(RunTest));
				startTime = DateTime.Now;
				thr.Start();
				timer.Enabled = true;
				
				app_log.add_record("Опрос запущен");
			}
			else
			{
				// Pending I/O on the handle is cancelled and started is cleared, so RunTest leaves
				// its loop after the current pass while CloseDevice runs here.
				NativeMethods.CancelIo(device.handle);
				started = false;
				CloseDevice();
				
				cbDevice.Enabled = true;
				btUpdate.Enabled = true;
				app_log.add_record("Опрос остановлен");
			}
		}		//void btnStartTest_Click(object sender, EventArgs e)
	}
}
