namespace Belvovex.Devices.Production.Enip3.ConfigView
{
    partial class Enip3ServiceProductionConfigView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.enip3ServiceConfigView = new Belvovex.Devices.Enip3.ConfigView.Enip3ServiceConfigView();
            this.SuspendLayout();
            // 
            // enip3ServiceConfigView
            // 
            this.enip3ServiceConfigView.AutoScroll = true;
            this.enip3ServiceConfigView.AutoSize = true;
            this.enip3ServiceConfigView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.enip3ServiceConfigView.Dock = System.Windows.Forms.DockStyle.Top;
            this.enip3ServiceConfigView.Location = new System.Drawing.Point(0, 67);
            this.enip3ServiceConfigView.Name = "enip3ServiceConfigView";
            this.enip3ServiceConfigView.Size = new System.Drawing.Size(594, 186);
            this.enip3ServiceConfigView.TabIndex = 1;
            // 
            // Enip3ServiceProductionConfigView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.enip3ServiceConfigView);
            this.Name = "Enip3ServiceProductionConfigView";
            this.Controls.SetChildIndex(this.enip3ServiceConfigView, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Belvovex.Devices.Enip3.ConfigView.Enip3ServiceConfigView enip3ServiceConfigView;
    }
}
