// Stand-in for Excel's interop assembly (Excel is a host program, not served here): only the members that
// the report's Excel agent calls. It keeps the cells in memory and reads no file; made visible, it shows each
// workbook by writing each sheet's name and its rows, cells separated by tabs, to standard output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private bool visible;

        public Workbooks Workbooks { get; } = new Workbooks();

        public bool Visible
        {
            get { return this.visible; }
            set
            {
                this.visible = value;
                if (!value)
                    return;
                foreach (Workbook book in this.Workbooks)
                    foreach (Worksheet sheet in book.Worksheets)
                        sheet.Show();
            }
        }
    }

    public class Workbooks : List<Workbook>
    {
        public Workbook Open(String Filename)
        {
            Workbook book = new Workbook();
            this.Add(book);
            return book;
        }
    }

    public class Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();
    }

    public class Sheets : List<Worksheet>
    {
        public object Add()
        {
            // New sheets get a null Name in this stub, whereas Excel gives each added sheet a
            // default name.
            Worksheet sheet = new Worksheet();
            this.Insert(0, sheet);
            return sheet;
        }
    }

    public class Worksheet
    {
        private readonly Dictionary<Tuple<int, int>, Range> cells = new Dictionary<Tuple<int, int>, Range>();

        public Worksheet()
        {
            this.Cells = new Range(this.cells);
        }

        public String Name { get; set; }

        public Range Cells { get; }

        internal void Show()
        {
            Console.WriteLine(this.Name);
            int rows = this.cells.Keys.Select(k => k.Item1).DefaultIfEmpty().Max();
            int columns = this.cells.Keys.Select(k => k.Item2).DefaultIfEmpty().Max();
            for (int row = 1; row <= rows; row++)
                Console.WriteLine(String.Join("\t", Enumerable.Range(1, columns).Select(column =>
                    this.cells.TryGetValue(Tuple.Create(row, column), out Range cell) ? cell.Value2 : null)));
        }
    }

    public class Range
    {
        private readonly Dictionary<Tuple<int, int>, Range> cells;

        internal Range(Dictionary<Tuple<int, int>, Range> cells)
        {
            this.cells = cells;
        }

        public object Value2 { get; set; }

        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                // Any integer indices are accepted here, zero and negatives included, where Excel
                // raises an error; such cells are stored but Show never prints them, since it
                // starts at row and column 1.
                Tuple<int, int> key = Tuple.Create(Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex));
                if (!this.cells.TryGetValue(key, out Range cell))
                    this.cells[key] = cell = new Range(null);
                return cell;
            }
        }
    }
}
