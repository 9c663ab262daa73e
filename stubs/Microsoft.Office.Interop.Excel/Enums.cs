// Stand-in for Microsoft Excel (Microsoft.Office.Interop.Excel): the enumerations the exports use, with Excel's values.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>Template of a new workbook.</summary>
    public enum XlWBATemplate
    {
        /// <summary>A workbook with one worksheet.</summary>
        xlWBATWorksheet = -4167
    }

    /// <summary>Which border of a range.</summary>
    public enum XlBordersIndex
    {
        xlEdgeLeft = 7,
        xlEdgeTop = 8,
        xlEdgeBottom = 9,
        xlEdgeRight = 10,
        xlInsideVertical = 11,
        xlInsideHorizontal = 12
    }

    /// <summary>Line style of a border.</summary>
    public enum XlLineStyle
    {
        xlContinuous = 1,
        xlLineStyleNone = -4142
    }

    /// <summary>Excel's general constants.</summary>
    public enum Constants
    {
        /// <summary>Left horizontal alignment.</summary>
        xlLeft = -4131
    }
}
