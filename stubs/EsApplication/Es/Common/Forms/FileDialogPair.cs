// Stand-in for the maker's shared library (EsApplication.dll): an open and a save dialog sharing one file name and filter.
using System.ComponentModel;
using System.Windows.Forms;

namespace Es.Common.Forms
{
    /// <summary>
    /// Shows an open or a save dialog with the shared settings. DialogShowing comes first and
    /// may cancel the dialog (or change the settings); OpenFileOk / SaveFileOk follow when the
    /// user chose a file, with FileName set to it.
    /// </summary>
    public class FileDialogPair : Component
    {
        public event CancelEventHandler DialogShowing;

        public event CancelEventHandler OpenFileOk;

        public event CancelEventHandler SaveFileOk;

        public FileDialogPair()
        {
            DefaultExt = string.Empty;
            Filter = string.Empty;
            FilterIndex = 1;
            CheckFileExists = true;
        }

        /// <summary>Applies to the open dialog.</summary>
        public bool CheckFileExists { get; set; }

        public string DefaultExt { get; set; }

        public string Filter { get; set; }

        public int FilterIndex { get; set; }

        public string FileName { get; set; }

        public void ShowOpenFileDialog()
        {
            using (var dialog = new OpenFileDialog { CheckFileExists = CheckFileExists })
                Show(dialog, OpenFileOk);
        }

        public void ShowSaveFileDialog()
        {
            using (var dialog = new SaveFileDialog())
                Show(dialog, SaveFileOk);
        }

        private void Show(FileDialog dialog, CancelEventHandler fileOk)
        {
            var showing = new CancelEventArgs();
            if (DialogShowing != null)
                DialogShowing(this, showing);
            if (showing.Cancel)
                return;

            dialog.DefaultExt = DefaultExt;
            dialog.AddExtension = !string.IsNullOrEmpty(DefaultExt);
            dialog.Filter = Filter;
            dialog.FilterIndex = FilterIndex;
            dialog.FileName = FileName;

            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            FileName = dialog.FileName;
            FilterIndex = dialog.FilterIndex;
            if (fileOk != null)
                fileOk(this, new CancelEventArgs());
        }
    }
}
