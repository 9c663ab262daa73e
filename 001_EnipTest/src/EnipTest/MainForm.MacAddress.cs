/*
 * Writes a MAC address to the device over Modbus and then sends it a reset command. The typed hex
 * text is packed into a 13-byte request. The device is then opened, authorized, written to, and
 * its reply is read back. The device is closed on every path once it has been opened. The form
 * also copies the device combo box text into the configured IP, shows the about box and disposes
 * its components.
 */
using System;
using System.Windows.Forms;

namespace EnipTest
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		private void btSetMAC_Click(object sender, System.EventArgs e)
		{
			// One buffer holds both requests and replies, because ReadModbus writes the reply into
			// it.
			byte[] buffer = new byte[256];
			buffer[0] = 0x01; //unit
			buffer[1] = 0x65;
			buffer[2] = 0x9E;
			buffer[3] = 0x3E;
			buffer[4] = 0x00;
			buffer[5] = 0x03;
			buffer[6] = 0x06; //size
			// Empty or non-hex text is reported before the device is opened.
			long n;
			try
			{
				// Dashes are removed, so "00-11-22-33-44-55" parses as 0x001122334455. Text too
				// long for a long also fails here.
				n = long.Parse(tbMAC.Text.Replace("-", ""), System.Globalization.NumberStyles.HexNumber);
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message,"ENIP Test",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Each byte pair is stored low byte first: for 0x001122334455, bytes 7 to 12 become 11
			// 00 33 22 55 44.
			buffer[7] = (byte)(n>>32);
			buffer[8] = (byte)(n>>40);
			buffer[9] = (byte)(n>>16);
			buffer[10] = (byte)(n>>24);
			buffer[11] = (byte)n;
			buffer[12] = (byte)(n>>8);
			int cnt;
			try
			{
				OpenDevice();
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message,"ENIP Test",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			try
			{
				// The device is already open here, so an authorization failure must close it.
				Authorize(mainCfg.pass);
			}
			catch(Exception exc)
			{
				CloseDevice();
				MessageBox.Show(exc.Message,"ENIP Test",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// 13 is the 7 header bytes plus the 6 address bytes.
			if(!WriteModbus(buffer,13))
			{
				CloseDevice();
				MessageBox.Show("Не удалось отправить запрос","ENIP Test",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if(!ReadModbus(buffer, out cnt))
			{
				CloseDevice();
				MessageBox.Show("Не удалось прочитать ответ","ENIP Test",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// A set high bit in the reply's function byte marks a Modbus exception response.
			if((buffer[1]&0x80)!=0)
			{
				CloseDevice();
				MessageBox.Show("Ошибка при записи MAC-адреса","ENIP Test",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// The reply overwrote the header, so it is filled in again for the reset request.
			buffer[0] = 0x01; //unit
			buffer[1] = 0x06;//function - reset
			buffer[2] = 0xFA;
			buffer[3] = 0x12;
			buffer[4] = 0x45;
			buffer[5] = 0x53;
			if(!WriteModbus(buffer,6))
			{
				CloseDevice();
				MessageBox.Show("Не удалось отправить команду reset","ENIP Test",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if(!ReadModbus(buffer, out cnt))
			{
				CloseDevice();
				MessageBox.Show("Не удалось прочитать ответ на команду reset","ENIP Test",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			CloseDevice();
			MessageBox.Show("MAC-адрес записан","ENIP Test",MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void cbDevice_TextChanged(object sender, System.EventArgs e)
		{
			// The text is used as the IP only for TCP connections without autoscan.
			if((mainCfg.connect == formConfig.Connect.cbTCP)&&(!mainCfg.autoscan))
				mainCfg.ip = cbDevice.Text;
		}

		private void btAbout_Click(object sender, System.EventArgs e)
		{
			Es.Common.EsApplication.ShowAboutBox();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
