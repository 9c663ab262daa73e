// Stand-in for Microsoft Excel (Microsoft.Office.Interop.Excel): the application, its workbooks and their sheets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The Excel application. It shows nothing: when made visible it writes the first sheet of its first
    /// workbook as a UTF-8 CSV file (';' separated) into the temp folder and names the file on stderr.
    /// </summary>
    public class Application
    {
        private bool visible;

        /// <summary>Starts an application with no workbooks.</summary>
        public Application()
        {
            Workbooks = new Workbooks();
        }

        /// <summary>The open workbooks.</summary>
        public Workbooks Workbooks { get; private set; }

        /// <summary>Setting true "shows" the first sheet: it is written to "Excel-&lt;time&gt;.csv" in the temp folder.</summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                bool show = value && !visible;
                visible = value;
                if (show && Workbooks.Count > 0)
                    Show((Worksheet)Workbooks[1].Worksheets[1]);
            }
        }

        private void Show(Worksheet sheet)
        {
            string path = Path.Combine(Path.GetTempPath(),
                "Excel-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff", CultureInfo.InvariantCulture) + ".csv");
            StringBuilder csv = new StringBuilder();
            for (int r = 1; r <= sheet.LastRow; r++)
            {
                for (int c = 1; c <= sheet.LastColumn; c++)
                {
                    if (c > 1)
                        csv.Append(';');
                    csv.Append(CsvField(sheet.GetValue(r, c)));
                }
                csv.Append("\r\n");
            }
            File.WriteAllText(path, csv.ToString(), new UTF8Encoding(true));
            Console.Error.WriteLine("Excel: " + path);
        }

        private static string CsvField(object value)
        {
            string s = Convert.ToString(value, CultureInfo.CurrentCulture) ?? "";
            if (s.IndexOfAny(new[] { ';', '"', '\r', '\n' }) < 0)
                return s;
            return "\"" + s.Replace("\"", "\"\"") + "\"";
        }
    }

    /// <summary>The application's workbooks.</summary>
    public class Workbooks
    {
        private readonly List<Workbook> items = new List<Workbook>();

        internal Workbooks() { }

        internal int Count { get { return items.Count; } }

        internal Workbook this[int index] { get { return items[index - 1]; } }

        /// <summary>Opens a new workbook with one empty worksheet (the xlWBATWorksheet template).</summary>
        public Workbook Add(object template)
        {
            Workbook book = new Workbook();
            items.Add(book);
            return book;
        }
    }

    /// <summary>A workbook.</summary>
    public interface _Workbook
    {
        /// <summary>The workbook's worksheets.</summary>
        Sheets Worksheets { get; }
    }

    /// <summary>A workbook holding its worksheets.</summary>
    public class Workbook : _Workbook
    {
        internal Workbook()
        {
            Worksheets = new Sheets();
            Worksheets.Add(new Worksheet());
        }

        /// <summary>The workbook's worksheets.</summary>
        public Sheets Worksheets { get; private set; }
    }

    /// <summary>The sheets of a workbook.</summary>
    public class Sheets
    {
        private readonly List<Worksheet> items = new List<Worksheet>();

        internal Sheets() { }

        internal void Add(Worksheet sheet) { items.Add(sheet); }

        /// <summary>A sheet by 1-based position.</summary>
        public object this[object index]
        {
            get { return items[Convert.ToInt32(index, CultureInfo.InvariantCulture) - 1]; }
        }
    }
}
