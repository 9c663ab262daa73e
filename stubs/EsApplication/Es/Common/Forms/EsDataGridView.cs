// Stand-in for the maker's shared library (EsApplication.dll): a grid with its own look when inactive.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Es.Common.Forms
{
    /// <summary>A grid whose cells take InactiveCellStyle over the default style while it is disabled or unfocused.</summary>
    public class EsDataGridView : DataGridView
    {
        private DataGridViewCellStyle _inactiveCellStyle = new DataGridViewCellStyle();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataGridViewCellStyle InactiveCellStyle
        {
            get { return _inactiveCellStyle; }
            set
            {
                _inactiveCellStyle = value ?? new DataGridViewCellStyle();
                Invalidate();
            }
        }

        /// <summary>True while the grid shows its inactive style.</summary>
        public bool IsInactive
        {
            get { return !Enabled || !ContainsFocus; }
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (IsInactive)
                e.CellStyle.ApplyStyle(_inactiveCellStyle);

            // With the column headers hidden, Mono paints the first shown row below the grid's top
            // border yet sizes it as the others, and its text renderer drops a line that does not fit
            // whole: that pixel is taken from the row's bottom padding.
            Padding padding = e.CellStyle.Padding;
            if (e.RowIndex == FirstDisplayedScrollingRowIndex && !ColumnHeadersVisible && padding.Bottom > 0)
                e.CellStyle.Padding = new Padding(padding.Left, padding.Top, padding.Right, padding.Bottom - 1);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            Invalidate();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            Invalidate();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }
    }
}
