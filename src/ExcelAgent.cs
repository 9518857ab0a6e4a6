/*
 * Drives one Excel instance through COM interop: the constructor starts Excel, Open loads a
 * workbook, CreateNewSheet adds a sheet to it and makes that the current one, and the cell writers
 * all act on the current sheet. Open must come before CreateNewSheet, and CreateNewSheet before
 * any cell write.
 */
using System;
using Microsoft.Office.Interop.Excel;

namespace INTEX.Report
{
    public class ExcelAgent
    {
        public Application _app;
        public String strExcelFile;
        private Workbook workbook;
        private Worksheet sheet;

        public ExcelAgent()
        {
            this._app = new Application();
        }

        public void Open(String strTemplateFile)
        {
            this.workbook = this._app.Workbooks.Open(strTemplateFile);
        }

        /// <summary>
        /// Only the sheet name is used; the title, parameter, header and footer are ignored.
        /// </summary>
        public void CreateNewSheet(String strSheetName, String ReportTitle, String strSheetParameter, String strHeader, String strFooter)
        {
            this.sheet = (Worksheet)this.workbook.Worksheets.Add();
            this.sheet.Name = strSheetName;
        }

        public void SetCellValue(int row, int column, String value, bool IsNumber)
        {
            ((Range)this.sheet.Cells[row, column]).Value2 = value;
            if (IsNumber)
            {
                this.BatchConvert2Number(row, column, row, column);
            }
        }

        /// <summary>
        /// xStart is the first row and yStart the first column, and every value goes in as text;
        /// starting at (3, 1), table row i, column j lands in cell (3 + i, 1 + j).
        /// </summary>
        public void DataTableToExcel(System.Data.DataTable table, int xStart, int yStart)
        {
            for (int i = 0; i < table.Rows.Count; i++)
            {
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    this.SetCellValue(xStart + i, yStart + j, table.Rows[i][j].ToString(), false);
                }
            }
        }

        /// <summary>
        /// Bounds are inclusive; a cell whose text parses as a double under the current culture,
        /// such as "1000.5", becomes a number, while other cells, empty ones included, stay as they
        /// are.
        /// </summary>
        public void BatchConvert2Number(int rowFrom, int columnFrom, int rowTo, int columnTo)
        {
            for (int row = rowFrom; row <= rowTo; row++)
            {
                for (int column = columnFrom; column <= columnTo; column++)
                {
                    Range cell = (Range)this.sheet.Cells[row, column];
                    double number;
                    if (Double.TryParse(Convert.ToString(cell.Value2), out number))
                    {
                        cell.Value2 = number;
                    }
                }
            }
        }
    }
}
