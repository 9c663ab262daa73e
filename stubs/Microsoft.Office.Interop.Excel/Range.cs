// Stand-in for Microsoft Excel (Microsoft.Office.Interop.Excel): a cell range with its borders and interior.
using System;
using System.Globalization;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// A rectangle of cells of a worksheet. Setting a property sets it on every cell of the range;
    /// reading one reads the top-left cell.
    /// </summary>
    public class Range
    {
        private readonly Worksheet sheet;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            if (row < 1 || column < 1 || lastRow < row || lastColumn < column)
                throw new ArgumentException("Bad range.");
            this.sheet = sheet;
            Row = row;
            Column = column;
            LastRow = lastRow;
            LastColumn = lastColumn;
            Borders = new Borders(this);
            Interior = new Interior(this);
        }

        internal int Row { get; private set; }

        internal int Column { get; private set; }

        internal int LastRow { get; private set; }

        internal int LastColumn { get; private set; }

        /// <summary>The one-cell range at [row, column] relative to this range (1-based).</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int r = Row - 1 + Convert.ToInt32(RowIndex, CultureInfo.InvariantCulture);
                int c = Column - 1 + Convert.ToInt32(ColumnIndex, CultureInfo.InvariantCulture);
                return new Range(sheet, r, c, r, c);
            }
        }

        /// <summary>The cell value. A leading apostrophe marks text, as in Excel, and is not kept.</summary>
        public object Value2
        {
            get { Cell c = sheet.GetCell(Row, Column, false); return c == null ? null : c.Value; }
            set
            {
                string s = value as string;
                if (s != null && s.StartsWith("'", StringComparison.Ordinal))
                    value = s.Substring(1);
                ForEach(c => c.Value = value);
            }
        }

        /// <summary>Width of the range's columns in characters.</summary>
        public object ColumnWidth
        {
            get { return sheet.GetWidth(Column); }
            set
            {
                double w = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                for (int c = Column; c <= LastColumn && c <= Column + 16384; c++)
                    sheet.SetWidth(c, w);
            }
        }

        /// <summary>Horizontal alignment of the cells (e.g. Constants.xlLeft).</summary>
        public object HorizontalAlignment
        {
            get { Cell c = sheet.GetCell(Row, Column, false); return c == null ? null : c.HorizontalAlignment; }
            set { ForEach(c => c.HorizontalAlignment = value); }
        }

        /// <summary>The range's borders, indexed by XlBordersIndex.</summary>
        public Borders Borders { get; private set; }

        /// <summary>The cells' fill.</summary>
        public Interior Interior { get; private set; }

        internal Cell TopLeft(bool create) { return sheet.GetCell(Row, Column, create); }

        internal Cell CellAt(int row, int column) { return sheet.GetCell(row, column, true); }

        internal void ForEach(Action<Cell> set)
        {
            for (int r = Row; r <= LastRow; r++)
                for (int c = Column; c <= LastColumn; c++)
                    set(sheet.GetCell(r, c, true));
        }
    }

    /// <summary>The borders of a range.</summary>
    public class Borders
    {
        private readonly Range range;

        internal Borders(Range range) { this.range = range; }

        /// <summary>One border: an outer edge or the inside lines of the range.</summary>
        public Border this[XlBordersIndex Index] { get { return new Border(range, Index); } }
    }

    /// <summary>One border of a range.</summary>
    public class Border
    {
        private const int Left = 0, Top = 1, Bottom = 2, Right = 3;
        private readonly Range range;
        private readonly XlBordersIndex index;

        internal Border(Range range, XlBordersIndex index)
        {
            this.range = range;
            this.index = index;
        }

        /// <summary>Line style of the border (XlLineStyle).</summary>
        public object LineStyle
        {
            get
            {
                Cell c = range.TopLeft(false);
                if (c == null)
                    return null;
                switch (index)
                {
                    case XlBordersIndex.xlEdgeLeft: return c.Edges[Left];
                    case XlBordersIndex.xlEdgeTop: return c.Edges[Top];
                    case XlBordersIndex.xlEdgeRight: return c.Edges[Right];
                    case XlBordersIndex.xlInsideVertical: return range.LastColumn > range.Column ? c.Edges[Right] : null;
                    case XlBordersIndex.xlInsideHorizontal: return range.LastRow > range.Row ? c.Edges[Bottom] : null;
                    default: return c.Edges[Bottom];
                }
            }
            set
            {
                int r1 = range.Row, c1 = range.Column, r2 = range.LastRow, c2 = range.LastColumn;
                switch (index)
                {
                    case XlBordersIndex.xlEdgeLeft: Side(r1, r2, c1, c1, Left, value); break;
                    case XlBordersIndex.xlEdgeTop: Side(r1, r1, c1, c2, Top, value); break;
                    case XlBordersIndex.xlEdgeBottom: Side(r2, r2, c1, c2, Bottom, value); break;
                    case XlBordersIndex.xlEdgeRight: Side(r1, r2, c2, c2, Right, value); break;
                    case XlBordersIndex.xlInsideVertical:
                        Side(r1, r2, c1, c2 - 1, Right, value);
                        Side(r1, r2, c1 + 1, c2, Left, value);
                        break;
                    case XlBordersIndex.xlInsideHorizontal:
                        Side(r1, r2 - 1, c1, c2, Bottom, value);
                        Side(r1 + 1, r2, c1, c2, Top, value);
                        break;
                }
            }
        }

        private void Side(int r1, int r2, int c1, int c2, int edge, object style)
        {
            for (int r = r1; r <= r2; r++)
                for (int c = c1; c <= c2; c++)
                    range.CellAt(r, c).Edges[edge] = style;
        }
    }

    /// <summary>The fill of a range.</summary>
    public class Interior
    {
        private readonly Range range;

        internal Interior(Range range) { this.range = range; }

        /// <summary>Fill colour as an OLE colour (0x00BBGGRR).</summary>
        public object Color
        {
            get { Cell c = range.TopLeft(false); return c == null ? null : c.Color; }
            set { range.ForEach(c => c.Color = value); }
        }
    }
}
