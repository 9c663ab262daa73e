// Stand-in for the maker's shared library (EsApplication.dll): pages shown one at a time, without tabs.
using System;
using System.Linq;
using System.Windows.Forms;

namespace Es.Common.Forms
{
    /// <summary>
    /// Holds Page controls and shows only the selected one, filling the control; the first page
    /// added is selected until another is chosen.
    /// </summary>
    public class PageControl : Control
    {
        private Page _selectedPage;

        public event EventHandler SelectedPageChanged;

        public PageControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public Page SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                if (value == _selectedPage)
                    return;
                if (value != null && !Controls.Contains(value))
                    throw new ArgumentException("The page does not belong to this control");

                _selectedPage = value;
                UpdateVisibility();
                var handler = SelectedPageChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.Dock = DockStyle.Fill;
            if (_selectedPage == null && e.Control is Page)
                _selectedPage = (Page)e.Control;
            UpdateVisibility();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (e.Control == _selectedPage)
                _selectedPage = Controls.OfType<Page>().FirstOrDefault();
            UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            foreach (Control control in Controls)
                control.Visible = control == _selectedPage;
        }
    }

    /// <summary>One page of a PageControl.</summary>
    public class Page : Panel
    {
    }
}
