/*
 * Integration tests of the LORRARELData query on the PostgreSQL database named by INTEXDB. The
 * constructor empties six tables and inserts two sales orders, each linked through abaufm to a
 * production order in abpos and to a purchase order in ekpos whose supplier is in liefdat. xUnit
 * builds a new instance per test, so every test starts from these rows. Tests pass in a UI row and
 * check the VKPOS table's columns, values and filtering, and the empty result when the service
 * can't be reached.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using System.Text;
using Npgsql;
using WPFExcelReport;
using Xunit;

namespace Tests
{
    // Runs on the database stand-in (stubs/startdb.sh); empties its tables and inserts its own rows.
    public class QueryTests
    {
        private const String Supplier = "华纺纱线";

        public QueryTests()
        {
            using (NpgsqlConnection db = new NpgsqlConnection(Environment.GetEnvironmentVariable("INTEXDB") ?? "Host=localhost;Username=intex;Password=intex;Database=intex"))
            {
                db.Open();
                new NpgsqlCommand("TRUNCATE abaufm, abpos, ekpos, vkpos, liefdat, gpdat", db).ExecuteNonQuery();
                // The GB2312 bytes of Supplier are read one byte per character as Latin-1, so the
                // database holds that byte form, here with two trailing blanks; the query is
                // expected to return exactly Supplier.
                String stored = Encoding.GetEncoding("ISO-8859-1").GetString(Encoding.GetEncoding("gb2312").GetBytes(Supplier));
                // Values go in table column order; quantities are stored in hundredths, so 100050
                // comes back as QTY 1000.50 and the abpos 50000 as ORDQTY 500.00.
                Insert(db, "vkpos", "00", "VK", "000101", "001", "AB", "LI", "YARN-A", "RED", 100050, "20261220");
                Insert(db, "abaufm", "00", "PR", "000001", "001", "P", "K", "VK", "000101", "001");
                Insert(db, "abpos", "00", "PR", "000001", "001", 50000, 40000, "20261101", "20261105", "20261201", 10000, "J");
                Insert(db, "abaufm", "00", "EK", "000201", "001", "E", "P", "PR", "000001", "001");
                Insert(db, "ekpos", "00", "EK", "000201", "001", "00001234", "PO", 30000, 20000, "20261102", "20261110");
                Insert(db, "liefdat", "00", "00001234", stored + "  ");
                // Purchase 201 has two receipts, and RECDATE is expected to be the later one.
                Insert(db, "gpdat", "EK", "000201", "001", "20261108");
                Insert(db, "gpdat", "EK", "000201", "001", "20261112");
                Insert(db, "vkpos", "00", "VK", "000102", "001", "AB", "WU", "O'NEIL 40S", "WHITE", 20000, "20260701");
                Insert(db, "abaufm", "00", "PR", "000002", "001", "P", "K", "VK", "000102", "001");
                Insert(db, "abpos", "00", "PR", "000002", "001", 20000, 0, "20260601", "20260602", "20260620", 0, "");
                Insert(db, "abaufm", "00", "EK", "000202", "001", "E", "P", "PR", "000002", "001");
                // Purchase 202 has no receipts, so its RECDATE is expected to be null.
                Insert(db, "ekpos", "00", "EK", "000202", "001", "00005678", "PO", 20000, 0, "20260603", "20260615");
                Insert(db, "liefdat", "00", "00005678", "ACME");
            }
        }

        private static void Insert(NpgsqlConnection db, String table, params object[] values)
        {
            NpgsqlCommand command = new NpgsqlCommand("INSERT INTO " + table + " VALUES (" + String.Join(", ", values.Select((v, i) => "@p" + i)) + ")", db);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("p" + i, values[i]);
            }
            command.ExecuteNonQuery();
        }

        // The UI row as btnQuery_Click fills it, an empty field standing for its "no filter" value.
        private static DataRow UIRow(String ORDER = "999999", String ARTICLE = "AAA", String fromdate = "20000000", String enddate = "99999999")
        {
            DataTable tableUI = new DataTable("UIData");
            foreach (String column in new[] { "ORDER", "ARTICLE", "SUPPLIER", "FKRS", "FLFD", "fromdate", "enddate" })
            {
                tableUI.Columns.Add(column, typeof(String));
            }
            // SUPPLIER, FKRS and FLFD always get their no-filter values here.
            return tableUI.Rows.Add(ORDER, ARTICLE, "99999999", "99", "999999", fromdate, enddate);
        }

        private static LORRARELData Data(IntexReptServBLClient proxy)
        {
            // Only a blank Oracle connection is given; the test rows exist only in the database
            // that proxy reaches.
            LORRARELData data = new LORRARELData();
            data.OracleDB = new OracleConnection();
            data.proxy = proxy;
            return data;
        }

        [Fact]
        public void QueryWithoutFilterReturnsEveryOrderWithDecodedSupplier()
        {
            DataTable result = Data(new IntexReptServBLClient()).BuildLORRARELData(UIRow()).Tables["VKPOS"];

            Assert.Equal("CO VKPNEUBEN VKPART VKPFARBE QTY DELDATE PO SUPPLIER POQTY PODATE PFDATE RECQTY RECDATE ORDNO ORDQTY ALLQTY ORDDATE OPSDATE OPFDATE OFQTY ORDSTATUS",
                String.Join(" ", result.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            Assert.Equal(2, result.Rows.Count);
            DataRow first = result.Rows[0];
            // Expected from the inserted rows: order 000101 gives CO 101, purchase EK 000201 001
            // gives PO "EK-201-1", production PR 000001 001 gives ORDNO "PR-1-1", and the first
            // abpos row's "J" gives "FINISHED".
            Assert.Equal(new object[] { 101m, "YARN-A", 1000.50m, "EK-201-1", Supplier, "20261112", "PR-1-1", 500.00m, "FINISHED" },
                new[] { "CO", "VKPART", "QTY", "PO", "SUPPLIER", "RECDATE", "ORDNO", "ORDQTY", "ORDSTATUS" }.Select(c => first[c]).ToArray());
            Assert.Equal(new object[] { 102m, "EK-202-1", "ACME", DBNull.Value, "" },
                new[] { "CO", "PO", "SUPPLIER", "RECDATE", "ORDSTATUS" }.Select(c => result.Rows[1][c]).ToArray());
        }

        [Fact]
        public void FiltersNarrowTheRows()
        {
            LORRARELData data = Data(new IntexReptServBLClient());

            // ORDER "102", without leading zeros, must still match order 000102.
            DataTable byOrder = data.BuildLORRARELData(UIRow(ORDER: "102")).Tables["VKPOS"];
            // The range covers only order 101's delivery date.
            DataTable byDate = data.BuildLORRARELData(UIRow(fromdate: "20261001", enddate: "20261231")).Tables["VKPOS"];
            // The apostrophe in the filter must not break the SQL, and the partial text matches
            // "O'NEIL 40S".
            DataTable byQuotedArticle = data.BuildLORRARELData(UIRow(ARTICLE: "O'NEIL")).Tables["VKPOS"];

            Assert.Equal(new object[] { 102m }, byOrder.Rows.Cast<DataRow>().Select(r => r["CO"]).ToArray());
            Assert.Equal(new object[] { 101m }, byDate.Rows.Cast<DataRow>().Select(r => r["CO"]).ToArray());
            Assert.Equal(new object[] { "O'NEIL 40S" }, byQuotedArticle.Rows.Cast<DataRow>().Select(r => r["VKPART"]).ToArray());
        }

        [Fact]
        public void UnreachableServiceIsLoggedAndGivesAnEmptyResult()
        {
            StringWriter log = new StringWriter();
            TextWriter stderr = Console.Error;
            Console.SetError(log);
            try
            {
                // Port 1 makes the connection fail; GetVKPOS is expected to catch the error, log
                // it through Tracer.Error to Console.Error and return a DataSet with no tables.
                DataSet result = Data(new IntexReptServBLClient("Host=localhost;Port=1;Username=intex;Password=intex")).GetVKPOS(UIRow());
                Assert.Empty(result.Tables);
            }
            finally
            {
                // The error stream is restored in finally, so it comes back even when an assertion
                // fails.
                Console.SetError(stderr);
            }
            Assert.Contains("NpgsqlException", log.ToString());
        }
    }
}
