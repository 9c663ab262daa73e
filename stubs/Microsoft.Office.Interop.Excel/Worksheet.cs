// Stand-in for Microsoft Excel (Microsoft.Office.Interop.Excel): a worksheet and the cells it keeps.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>A worksheet.</summary>
    public interface _Worksheet
    {
        /// <summary>All cells; index it with [row, column] (1-based) to get a one-cell Range.</summary>
        Range Cells { get; }

        /// <summary>The rectangle spanned by two cells (Range objects or "A1" references).</summary>
        Range get_Range(object Cell1, object Cell2);
    }

    /// <summary>A worksheet keeping cell values, alignment, borders, colours and column widths.</summary>
    public class Worksheet : _Worksheet
    {
        /// <summary>Excel's standard column width in characters.</summary>
        internal const double StandardWidth = 8.43;

        private readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();
        private readonly Dictionary<int, double> widths = new Dictionary<int, double>();

        internal Worksheet()
        {
            Cells = new Range(this, 1, 1, 1048576, 16384);
        }

        /// <summary>All cells; index it with [row, column] (1-based) to get a one-cell Range.</summary>
        public Range Cells { get; private set; }

        /// <summary>The rectangle spanned by two cells (Range objects or "A1" references).</summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            Range a = ToRange(Cell1);
            Range b = Cell2 == null || Cell2 == Type.Missing ? a : ToRange(Cell2);
            return new Range(this, Math.Min(a.Row, b.Row), Math.Min(a.Column, b.Column),
                Math.Max(a.LastRow, b.LastRow), Math.Max(a.LastColumn, b.LastColumn));
        }

        /// <summary>Last row holding a value (0 when empty).</summary>
        internal int LastRow { get { return Last(true); } }

        /// <summary>Last column holding a value (0 when empty).</summary>
        internal int LastColumn { get { return Last(false); } }

        internal object GetValue(int row, int column)
        {
            Cell c;
            return cells.TryGetValue(Key(row, column), out c) ? c.Value : null;
        }

        internal Cell GetCell(int row, int column, bool create)
        {
            Cell c;
            if (!cells.TryGetValue(Key(row, column), out c) && create)
            {
                c = new Cell();
                cells.Add(Key(row, column), c);
            }
            return c;
        }

        internal double GetWidth(int column)
        {
            double w;
            return widths.TryGetValue(column, out w) ? w : StandardWidth;
        }

        internal void SetWidth(int column, double width) { widths[column] = width; }

        private int Last(bool rows)
        {
            int last = 0;
            foreach (KeyValuePair<long, Cell> kv in cells)
                if (kv.Value.Value != null)
                    last = Math.Max(last, rows ? (int)(kv.Key >> 20) : (int)(kv.Key & 0xFFFFF));
            return last;
        }

        private static long Key(int row, int column) { return ((long)row << 20) | (uint)column; }

        private Range ToRange(object cell)
        {
            Range r = cell as Range;
            if (r != null)
                return r;
            string a1 = cell as string;
            if (a1 == null)
                throw new ArgumentException("A cell is a Range or an A1 reference.");
            a1 = a1.Trim().ToUpperInvariant();
            int i = 0, column = 0;
            while (i < a1.Length && a1[i] >= 'A' && a1[i] <= 'Z')
                column = column * 26 + (a1[i++] - 'A' + 1);
            int row;
            if (column == 0 || !int.TryParse(a1.Substring(i), out row) || row < 1)
                throw new ArgumentException("Bad cell reference: " + cell);
            return new Range(this, row, column, row, column);
        }
    }

    /// <summary>What one cell holds.</summary>
    internal sealed class Cell
    {
        public object Value;
        public object HorizontalAlignment;
        public object Color;
        /// <summary>Line styles of the left, top, bottom and right edges.</summary>
        public readonly object[] Edges = new object[4];
    }
}
