using System.ComponentModel;
using System.Windows.Forms;
using Es.Common.Forms;
using Es.Common.Forms.Selectors;

namespace BriroNix
{
    partial class ConnectionPanel
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            var defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            deviceSelectorPanel = new CascadingSelectorPanel();
            connectionSelectorPanel = new JointSelectorPanel();
            descriptionDataGridView = new EsDataGridView();
            keyDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            valueDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            bindingSource = new BindingSource(components);
            descriptionContextMenu = new ContextMenuStrip(components);
            copyDescriptionMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize)descriptionDataGridView).BeginInit();
            ((ISupportInitialize)bindingSource).BeginInit();
            this.descriptionContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // deviceSelectorPanel
            // 
            this.deviceSelectorPanel.AutoSize = true;
            this.deviceSelectorPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.deviceSelectorPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.deviceSelectorPanel.Location = new System.Drawing.Point(0, 0);
            this.deviceSelectorPanel.MinimumSize = new System.Drawing.Size(380, 0);
            this.deviceSelectorPanel.Name = "deviceSelectorPanel";
            this.deviceSelectorPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 6);
            this.deviceSelectorPanel.Size = new System.Drawing.Size(796, 33);
            this.deviceSelectorPanel.TabIndex = 0;
            // 
            // connectionSelectorPanel
            // 
            this.connectionSelectorPanel.AutoSize = true;
            this.connectionSelectorPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.connectionSelectorPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.connectionSelectorPanel.Location = new System.Drawing.Point(0, 33);
            this.connectionSelectorPanel.MinimumSize = new System.Drawing.Size(380, 0);
            this.connectionSelectorPanel.Name = "connectionSelectorPanel";
            this.connectionSelectorPanel.Size = new System.Drawing.Size(796, 0);
            this.connectionSelectorPanel.TabIndex = 1;
            // 
            // descriptionDataGridView
            // 
            this.descriptionDataGridView.AutoGenerateColumns = false;
            this.descriptionDataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.descriptionDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this.descriptionDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.descriptionDataGridView.ColumnHeadersVisible = false;
            this.descriptionDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.keyDataGridViewTextBoxColumn,
            valueDataGridViewTextBoxColumn});
            this.descriptionDataGridView.ContextMenuStrip = descriptionContextMenu;
            this.descriptionDataGridView.DataSource = this.bindingSource;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.NullValue = "—";
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.descriptionDataGridView.DefaultCellStyle = dataGridViewCellStyle1;
            this.descriptionDataGridView.Dock = System.Windows.Forms.DockStyle.Top;
            this.descriptionDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.ControlLight;
            defaultCellStyle.NullValue = "—";
            this.descriptionDataGridView.InactiveCellStyle = defaultCellStyle;
            this.descriptionDataGridView.Location = new System.Drawing.Point(0, 33);
            this.descriptionDataGridView.Margin = new System.Windows.Forms.Padding(12, 3, 3, 3);
            this.descriptionDataGridView.Name = "descriptionDataGridView";
            this.descriptionDataGridView.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.descriptionDataGridView.Size = new System.Drawing.Size(796, 27);
            this.descriptionDataGridView.TabIndex = 2;
            // 
            // keyDataGridViewTextBoxColumn
            // 
            this.keyDataGridViewTextBoxColumn.DataPropertyName = "Key";
            this.keyDataGridViewTextBoxColumn.DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle()
            {
                Padding = new System.Windows.Forms.Padding(12, 0, 0, 0)
            };
            this.keyDataGridViewTextBoxColumn.HeaderText = "Key";
            this.keyDataGridViewTextBoxColumn.Name = "keyDataGridViewTextBoxColumn";
            this.keyDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.keyDataGridViewTextBoxColumn.Width = 148;
            // 
            // valueDataGridViewTextBoxColumn
            // 
            valueDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            valueDataGridViewTextBoxColumn.DataPropertyName = "Value";
            valueDataGridViewTextBoxColumn.HeaderText = "Value";
            valueDataGridViewTextBoxColumn.Name = "valueDataGridViewTextBoxColumn";
            valueDataGridViewTextBoxColumn.Width = 5;
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(Belvovex.Devices.Common.DeviceDescriptor);
            // 
            // descriptionContextMenu
            // 
            this.descriptionContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyDescriptionMenuItem});
            this.descriptionContextMenu.Name = "descriptionContextMenu";
            this.descriptionContextMenu.Size = new System.Drawing.Size(196, 26);
            // 
            // copyDescriptionMenuItem
            // 
            this.copyDescriptionMenuItem.Name = "copyDescriptionMenuItem";
            this.copyDescriptionMenuItem.Size = new System.Drawing.Size(195, 22);
            this.copyDescriptionMenuItem.Text = "Копировать описание";
            // 
            // ConnectionPanel
            // 
            this.Controls.Add(this.descriptionDataGridView);
            this.Controls.Add(this.connectionSelectorPanel);
            this.Controls.Add(this.deviceSelectorPanel);
            this.Name = "ConnectionPanel";
            this.Size = new System.Drawing.Size(796, 330);
            ((ISupportInitialize)descriptionDataGridView).EndInit();
            ((ISupportInitialize)bindingSource).EndInit();
            this.descriptionContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private CascadingSelectorPanel deviceSelectorPanel;

        private JointSelectorPanel connectionSelectorPanel;

        private EsDataGridView descriptionDataGridView;
        private BindingSource bindingSource;
        private IContainer components;
        private DataGridViewTextBoxColumn keyDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn valueDataGridViewTextBoxColumn;
        private ContextMenuStrip descriptionContextMenu;
        private ToolStripMenuItem copyDescriptionMenuItem;
    }
}
