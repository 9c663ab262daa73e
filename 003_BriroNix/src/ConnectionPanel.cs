/*
 * Lets the user pick a device and its connection through two selector panels, or, once a
 * description is set, hides them and shows the description as a key/value grid. SetRootSelector
 * stores the root selector and subscribes so that every change or propagation of its selected
 * option rebinds the connection panel to the current device controller's connection selector.
 * Pressing Return in the connection panel raises DefaultActionExpected, and the grid's context
 * menu copies the description to the clipboard.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Es.Common.Selectors;
using Belvovex.Devices.Common;

namespace BriroNix
{
    public partial class ConnectionPanel : UserControl
    {
        public ConnectionPanel()
        {
            InitializeComponent();

            // An empty handler swallows binding errors so the grid does not show its default error
            // dialog.
            descriptionDataGridView.DataError += (s, e) => { };
            copyDescriptionMenuItem.Click += (s, e) => CopyDescription();
            connectionSelectorPanel.KeyDown += (s, e) => OnConnectionSelectorPanelKeyDown(e);
            
            // Starts in selection mode: selectors visible, grid hidden.
            SetDescription(null);
        }

        private ModuleSelector _root;
        private DeviceDescription _description;

        public bool DeviceSelectorEnabled
        {
            get { return deviceSelectorPanel.Enabled; }
            set { deviceSelectorPanel.Enabled = value; }
        }

        public event EventHandler DefaultActionExpected;

        public void SetRootSelector(ModuleSelector root)
        {
            _root = root;

            UpdateDeviceSelectorPanel();

            _root.SelectedOptionChanged += (s, e) => OnSelectedOptionPropagated();
            _root.SelectedOptionPropagated += (s, e) => OnSelectedOptionPropagated();
        }

        /// <summary>
        /// Needs SetRootSelector to have run first, since _root is dereferenced here and in
        /// OnSelectedOptionPropagated.
        /// </summary>
        public void UpdateDeviceSelectorPanel()
        {
            deviceSelectorPanel.SetSelector(_root);
            OnSelectedOptionPropagated();
        }

        public void SetDescription(DeviceDescription description)
        {
            _description = description;

            SuspendLayout();

            // Binding is suspended while the list is cleared and rebound so the grid does not
            // refresh halfway.
            bindingSource.SuspendBinding();
            bindingSource.Clear();

            if (_description == null)
            {
                deviceSelectorPanel.Visible = true;
                connectionSelectorPanel.Visible = true;
                descriptionDataGridView.Visible = false;
            }
            else
            {
                deviceSelectorPanel.Visible = false;
                connectionSelectorPanel.Visible = false;

                descriptionDataGridView.Visible = true;

                bindingSource.DataSource = null;
                bindingSource.DataSource = _description;
            }

            bindingSource.ResumeBinding();

            // The grid has no scroll bars, so its height is fitted to its rows.
            descriptionDataGridView.Height = GetDataGridViewAutoHeight();

            ResumeLayout(true);
        }

        private int GetDataGridViewAutoHeight()
        {
            // Assumes all rows share the first row's height: 5 rows of 22 px give 110; an empty
            // grid still gets 20.
            return (descriptionDataGridView.RowCount == 0) ? 20 :
                descriptionDataGridView.RowCount * descriptionDataGridView.Rows[0].Height;
        }

        private void CopyDescription()
        {
            if (_description == null)
            {
                return;
            }

            var sb = new StringBuilder();

            foreach (var descriptor in _description)
            {
                // Each entry becomes one line of key, tab and value.
                sb.Append(descriptor.Key).Append('\t').AppendLine(descriptor.Value);
            }

            // A clipboard failure is traced and the success notice is skipped.
            try
            {
                Clipboard.SetText(sb.ToString());
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                return;
            }

            Es.Common.Forms.Notifier.Show("Описание помещено в буфер обмена");
        }

        private void OnSelectedOptionPropagated()
        {
            connectionSelectorPanel.SetSelector(_root.DeviceController.ConnectionSelector);
        }

        private void OnConnectionSelectorPanelKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                OnDefaultActionExpected();
            }
        }

        protected virtual void OnDefaultActionExpected()
        {
            DefaultActionExpected?.Invoke(this, EventArgs.Empty);
        }
    }
}
