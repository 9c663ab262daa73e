// Stand-in for the maker's shared library (EsApplication.dll): dropping files onto any part of a window.
using System;
using System.IO;
using System.Windows.Forms;

namespace Es.Common.Forms
{
    /// <summary>
    /// Lets files be dropped onto the control and every control inside it, including controls
    /// added later, and reports the drag events of all of them as its own.
    /// </summary>
    public class DragDropEverywhere
    {
        public event DragEventHandler DragEnter;

        public event DragEventHandler DragDrop;

        public DragDropEverywhere(Control control)
        {
            Attach(control);
        }

        private void Attach(Control control)
        {
            control.AllowDrop = true;
            control.DragEnter += OnDragEnter;
            control.DragDrop += OnDragDrop;
            control.ControlAdded += OnControlAdded;
            control.ControlRemoved += OnControlRemoved;
            foreach (Control child in control.Controls)
                Attach(child);
        }

        private void Detach(Control control)
        {
            control.DragEnter -= OnDragEnter;
            control.DragDrop -= OnDragDrop;
            control.ControlAdded -= OnControlAdded;
            control.ControlRemoved -= OnControlRemoved;
            foreach (Control child in control.Controls)
                Detach(child);
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            Attach(e.Control);
        }

        private void OnControlRemoved(object sender, ControlEventArgs e)
        {
            Detach(e.Control);
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            if (DragEnter != null)
                DragEnter(sender, e);
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            if (DragDrop != null)
                DragDrop(sender, e);
        }
    }

    /// <summary>
    /// Accepts a drag of exactly one file with the given extension and remembers it; anything
    /// else is refused.
    /// </summary>
    public class FileDrop
    {
        private readonly string _extension;

        public FileDrop(string extension)
        {
            _extension = extension;
        }

        /// <summary>The accepted file of the last drag; null when it was refused.</summary>
        public string FileName { get; private set; }

        public void OnDragEnter(DragEventArgs e)
        {
            FileName = null;
            var files = e.Data != null ? e.Data.GetData(DataFormats.FileDrop) as string[] : null;
            if (files != null && files.Length == 1 &&
                string.Equals(Path.GetExtension(files[0]), _extension, StringComparison.OrdinalIgnoreCase))
            {
                FileName = files[0];
                e.Effect = DragDropEffects.Copy;
            }
            else
                e.Effect = DragDropEffects.None;
        }
    }
}
