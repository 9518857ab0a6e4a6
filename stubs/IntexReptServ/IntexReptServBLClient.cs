// Stand-in for the client of the report service, which runs SQL on the Oracle server (neither can be had here).
// It runs the SQL it is given on PostgreSQL (stubs/intexdb.sql, started by stubs/startdb.sh) and names the
// columns in upper case, as Oracle names unquoted ones. The connection string comes from INTEXDB.
using System;
using System.Data;
using Npgsql;

namespace WPFExcelReport
{
    public class IntexReptServBLClient
    {
        private readonly String connectionString;

        public IntexReptServBLClient()
            : this(Environment.GetEnvironmentVariable("INTEXDB") ?? "Host=localhost;Username=intex;Password=intex;Database=intex")
        {
        }

        public IntexReptServBLClient(String connectionString)
        {
            this.connectionString = connectionString;
        }

        public DataSet GetDataSet(String SQL)
        {
            DataSet ds = new DataSet();
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(SQL, this.connectionString))
            {
                adapter.Fill(ds);
            }
            foreach (DataTable table in ds.Tables)
                foreach (DataColumn column in table.Columns)
                    column.ColumnName = column.ColumnName.ToUpperInvariant();
            return ds;
        }
    }
}
