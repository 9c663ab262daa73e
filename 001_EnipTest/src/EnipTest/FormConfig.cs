/*
 * Edits a settings object given by the caller: a password, USB or Ethernet connection, a
 * local-network search flag, and a network adapter name. The constructor copies the object's
 * values into the controls. Toggling the connection type or the search box refills the adapter
 * list through updateInterface and tries to keep the previous choice. OK writes the control values
 * back into the same object.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace EnipTest
{
	public partial class formConfig : Form
	{
		public enum Connect {cnUSB, cbTCP, cbRs};
		public class CfgStruct
		{
			public string pass;
			public string ethInterface;
			public string ip;
			public bool autoscan;
			public Connect connect;
		};
		
		/// <summary>
		/// Holds the same CfgStruct instance the caller passed, so btOk_Click changes the caller's
		/// object directly.
		/// </summary>
		CfgStruct outCfg;
		/// <summary>
		/// Set by updateInterface when the list holds only the placeholder message; read by
		/// btOk_Click.
		/// </summary>
		bool noInterface = false;
		
		public formConfig(ref CfgStruct initCfg)
		{
			InitializeComponent();
			outCfg = initCfg;
			if (initCfg.pass == "")
				initCfg.pass = "";
			tbPass.Text = initCfg.pass;
			if (initCfg.connect == Connect.cnUSB)
				rbConnectUSB.Checked = true;
			else
				rbConnectTCP.Checked = true;
			cbAutoScan.Checked = initCfg.autoscan;
			// Setting the checkboxes above may already have run this through the CheckedChanged
			// handler; calling it here ensures the list matches the final control state.
			updateInterface();
			if (initCfg.ethInterface == null)
				initCfg.ethInterface = "";
			// If the saved adapter is no longer in the list, IndexOf returns -1 and the next line
			// falls back to the first entry.
			cbInterface.SelectedIndex = cbInterface.Items.IndexOf(initCfg.ethInterface);
			if (cbInterface.SelectedIndex < 0 && cbInterface.Items.Count > 0)
				cbInterface.SelectedIndex = 0;
		}
		
		void btOk_Click(object sender, EventArgs e)
		{
			outCfg.pass = tbPass.Text;
			if (rbConnectUSB.Checked)
				outCfg.connect = Connect.cnUSB;
			else
				outCfg.connect = Connect.cbTCP;
				
			// The placeholder text for "no adapters" must not be saved as an adapter name.
			// With no list shown (USB, or no search) the saved name stays.
			if (noInterface) {
				outCfg.ethInterface = "";
			} else if (cbInterface.Items.Count > 0) {
				// With DropDownList style, Text is the selected adapter name.
				outCfg.ethInterface = cbInterface.Text;
			}
			outCfg.autoscan = cbAutoScan.Checked;
				
			this.DialogResult = DialogResult.OK;
		}
		
		void btCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
		
		/// <summary>
		/// Also handles cbAutoScan. Checking USB unchecks TCP, so this runs for either radio
		/// choice. The text is captured first because Items.Clear in updateInterface drops the
		/// selection.
		/// </summary>
		void rbConnectTCP_CheckedChanged(object sender, EventArgs e)
		{
			var int1 = cbInterface.Text;
			updateInterface();
			if (int1 == null)
				int1 = "";
			cbInterface.SelectedIndex = cbInterface.Items.IndexOf(int1);
			if (cbInterface.SelectedIndex < 0 && cbInterface.Items.Count > 0)
				cbInterface.SelectedIndex = 0;
		}
		
		void updateInterface()
		{
			cbInterface.Items.Clear();
			if (!rbConnectTCP.Checked) {
				lbInterface.Enabled = false;
				lbInterface.Visible = false;
				lbAutoScan.Enabled = false;
				cbInterface.Enabled = false;
				cbInterface.Visible = false;
				cbAutoScan.Enabled = false;
				return;
			}
			lbAutoScan.Enabled = true;
			cbAutoScan.Enabled = true;
			if (!cbAutoScan.Checked) {
				lbInterface.Enabled = false;
				lbInterface.Visible = false;
				cbInterface.Enabled = false;
				cbInterface.Visible = false;
				return;
			}
			lbInterface.Enabled = true;
			lbInterface.Visible = true;
			cbInterface.Enabled = true;
			cbInterface.Visible = true;
			
			foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
			{
				// Loopback adapters and adapters that are not up are left out.
				if ((adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback) && (adapter.OperationalStatus == OperationalStatus.Up))
				{
					cbInterface.Items.Add(adapter.Name);
				}
			}
			cbInterface.Update();
			if (cbInterface.Items.Count == 0) {
				// This entry is a message, not an adapter, so the box is disabled.
				cbInterface.Items.Add("Не обнаружено активных сетевых подключений");
				cbInterface.Enabled = false;
				noInterface = true;
			} else {
				noInterface = false;
			}
		}
		
	}
}
