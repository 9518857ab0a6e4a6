/*
 * Excel export tests: Export runs the report writer on a given DataSet, Result builds a VKPOS
 * table shaped like the query's output, and Cell reads one cell back. They check the title row,
 * data rows from row 3 with numeric columns turned into numbers, and that Excel ends up visible.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Office.Interop.Excel;
using WPFExcelReport;
using Xunit;

namespace Tests
{
    public class ExportTests
    {
        // GenerateReport's steps: the agent of a LORRARELData handed to the report, which writes the grid's DataSet.
        private static Worksheet Export(DataSet setUI, out Application excel)
        {
            Dictionary<String, Object> dicParamater = new Dictionary<String, Object> { { "DocType", "LORRAREL" }, { "Company", "TEST" }, { "ExcelFile", "" } };
            LORRARELData m_DataX = new LORRARELData(dicParamater);
            // Excel stays hidden during setup, so the later Visible check shows that
            // WriteExcelReport made it visible.
            m_DataX.exAgent._app.Visible = false;
            LORRARELReport rpt = new LORRARELReport(dicParamater);
            rpt.dsSource = setUI;
            rpt.PrintType = "OpenExcel";
            // The report writes through the data object's agent, which is how the test reaches the
            // same Excel instance afterwards.
            rpt.exAgent = m_DataX.exAgent;
            rpt.WriteExcelReport("EXCEL");
            excel = m_DataX.exAgent._app;
            return excel.Workbooks[0].Worksheets[0];
        }

        private static DataSet Result(params object[][] rows)
        {
            System.Data.DataTable table = new DataSet().Tables.Add("VKPOS");
            table.Columns.Add("CO", typeof(Decimal));
            table.Columns.Add("VKPART", typeof(String));
            table.Columns.Add("QTY", typeof(Decimal));
            table.Columns.Add("PO", typeof(String));
            table.Columns.Add("POQTY", typeof(Decimal));
            table.Columns.Add("ORDSTATUS", typeof(String));
            foreach (object[] row in rows)
            {
                table.Rows.Add(row);
            }
            return table.DataSet;
        }

        private static object Cell(Worksheet sheet, int row, int column)
        {
            return ((Range)sheet.Cells[row, column]).Value2;
        }

        [Fact]
        public void ExportWritesTitleRowsAndNumbersAndShowsExcel()
        {
            Application excel;
            Worksheet sheet = Export(Result(new object[] { 101m, "YARN-A", 1000.5m, "EK-201-1", 300m, "FINISHED" },
                new object[] { 102m, "O'NEIL 40S", 200m, "EK-202-1", 200m, "" }), out excel);

            Assert.StartsWith("成品纱采购关联表", sheet.Name);
            Assert.Equal("销售单", Cell(sheet, 1, 1));
            // Expected placement: CO in column 1, VKPART in 3, QTY in 5, PO in 7, POQTY in 9 and
            // ORDSTATUS in 21; CO stays the text "101" while QTY and POQTY come back as doubles.
            Assert.Equal(new object[] { "101", "YARN-A", 1000.5, "EK-201-1", 300.0, "FINISHED" },
                new[] { Cell(sheet, 3, 1), Cell(sheet, 3, 3), Cell(sheet, 3, 5), Cell(sheet, 3, 7), Cell(sheet, 3, 9), Cell(sheet, 3, 21) });
            Assert.Equal(new object[] { "102", "O'NEIL 40S", 200.0, "" },
                new[] { Cell(sheet, 4, 1), Cell(sheet, 4, 3), Cell(sheet, 4, 5), Cell(sheet, 4, 12) });
            // An empty row 5 shows that exactly two data rows were written.
            Assert.Null(Cell(sheet, 5, 1));
            Assert.True(excel.Visible);
        }

        [Fact]
        public void EmptyResultStillGivesTheTitledSheet()
        {
            Application excel;
            Worksheet sheet = Export(Result(), out excel);

            Assert.Equal("销售单", Cell(sheet, 1, 1));
            // With no rows the title is still written and the data area stays empty.
            Assert.Null(Cell(sheet, 3, 1));
        }
    }
}
