using System;

namespace EnipTest
{
	public partial class formConfig
	{
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formConfig));
			this.lbPass = new System.Windows.Forms.Label();
			this.tbPass = new System.Windows.Forms.TextBox();
			this.btOk = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.rbConnectUSB = new System.Windows.Forms.RadioButton();
			this.rbConnectTCP = new System.Windows.Forms.RadioButton();
			this.cbInterface = new System.Windows.Forms.ComboBox();
			this.lbInterface = new System.Windows.Forms.Label();
			this.lbAutoScan = new System.Windows.Forms.Label();
			this.cbAutoScan = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// lbPass
			// 
			this.lbPass.AutoSize = true;
			this.lbPass.Location = new System.Drawing.Point(12, 9);
			this.lbPass.Name = "lbPass";
			this.lbPass.Size = new System.Drawing.Size(194, 13);
			this.lbPass.TabIndex = 0;
			this.lbPass.Text = "Пароль для чтения/записи настроек";
			// 
			// tbPass
			// 
			this.tbPass.Location = new System.Drawing.Point(212, 6);
			this.tbPass.Name = "tbPass";
			this.tbPass.Size = new System.Drawing.Size(313, 20);
			this.tbPass.TabIndex = 1;
			this.tbPass.Text = "admin";
			// 
			// btOk
			// 
			this.btOk.Location = new System.Drawing.Point(190, 140);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(75, 21);
			this.btOk.TabIndex = 2;
			this.btOk.Text = "OK";
			this.btOk.UseVisualStyleBackColor = true;
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(271, 140);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 21);
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "Отмена";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 34);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(89, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Тип соединения";
			// 
			// rbConnectUSB
			// 
			this.rbConnectUSB.AutoSize = true;
			this.rbConnectUSB.Checked = true;
			this.rbConnectUSB.Location = new System.Drawing.Point(212, 32);
			this.rbConnectUSB.Name = "rbConnectUSB";
			this.rbConnectUSB.Size = new System.Drawing.Size(47, 17);
			this.rbConnectUSB.TabIndex = 5;
			this.rbConnectUSB.TabStop = true;
			this.rbConnectUSB.Text = "USB";
			this.rbConnectUSB.UseVisualStyleBackColor = true;
			// 
			// rbConnectTCP
			// 
			this.rbConnectTCP.AutoSize = true;
			this.rbConnectTCP.Location = new System.Drawing.Point(265, 32);
			this.rbConnectTCP.Name = "rbConnectTCP";
			this.rbConnectTCP.Size = new System.Drawing.Size(65, 17);
			this.rbConnectTCP.TabIndex = 6;
			this.rbConnectTCP.Text = "Ethernet";
			this.rbConnectTCP.UseVisualStyleBackColor = true;
			this.rbConnectTCP.CheckedChanged += new System.EventHandler(this.rbConnectTCP_CheckedChanged);
			// 
			// cbInterface
			// 
			this.cbInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbInterface.FormattingEnabled = true;
			this.cbInterface.Location = new System.Drawing.Point(212, 75);
			this.cbInterface.Name = "cbInterface";
			this.cbInterface.Size = new System.Drawing.Size(313, 21);
			this.cbInterface.TabIndex = 7;
			// 
			// lbInterface
			// 
			this.lbInterface.AutoSize = true;
			this.lbInterface.Location = new System.Drawing.Point(12, 78);
			this.lbInterface.Name = "lbInterface";
			this.lbInterface.Size = new System.Drawing.Size(107, 13);
			this.lbInterface.TabIndex = 8;
			this.lbInterface.Text = "Сетевой интерфейс";
			// 
			// lbAutoScan
			// 
			this.lbAutoScan.AutoSize = true;
			this.lbAutoScan.Location = new System.Drawing.Point(12, 55);
			this.lbAutoScan.Name = "lbAutoScan";
			this.lbAutoScan.Size = new System.Drawing.Size(196, 13);
			this.lbAutoScan.TabIndex = 9;
			this.lbAutoScan.Text = "Искать устройтсва в локальной сети";
			// 
			// cbAutoScan
			// 
			this.cbAutoScan.AutoSize = true;
			this.cbAutoScan.Location = new System.Drawing.Point(212, 55);
			this.cbAutoScan.Name = "cbAutoScan";
			this.cbAutoScan.Size = new System.Drawing.Size(15, 14);
			this.cbAutoScan.TabIndex = 10;
			this.cbAutoScan.UseVisualStyleBackColor = true;
			this.cbAutoScan.CheckedChanged += new System.EventHandler(this.rbConnectTCP_CheckedChanged);
			// 
			// formConfig
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(537, 173);
			this.Controls.Add(this.cbAutoScan);
			this.Controls.Add(this.lbAutoScan);
			this.Controls.Add(this.lbInterface);
			this.Controls.Add(this.cbInterface);
			this.Controls.Add(this.rbConnectTCP);
			this.Controls.Add(this.rbConnectUSB);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOk);
			this.Controls.Add(this.tbPass);
			this.Controls.Add(this.lbPass);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "formConfig";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ENIP Test. Config";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.Windows.Forms.Label lbPass;
		private System.Windows.Forms.TextBox tbPass;
		private System.Windows.Forms.Button btOk;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rbConnectUSB;
		private System.Windows.Forms.RadioButton rbConnectTCP;
		private System.Windows.Forms.ComboBox cbInterface;
		private System.Windows.Forms.Label lbInterface;
		private System.Windows.Forms.Label lbAutoScan;
		private System.Windows.Forms.CheckBox cbAutoScan;
	}
}
