// The host's part, to try the report on Windows: builds SetUp's dictionary, creates LORRAREL and shows it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows;
using WPFExcelReport;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// WPF's Application and Window need a single-threaded apartment, which STAThread gives the
        /// main thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Parameter dictionary handed to SetUp; OracleDB falls back to a local connection
            // string when ORACLEDB is unset, and Company and ExcelFile stay empty.
            Dictionary<String, Object> dicParamater = new Dictionary<String, Object>
            {
                { "OracleDB", new OracleConnection(Environment.GetEnvironmentVariable("ORACLEDB") ?? "Data Source=localhost;User ID=intex;Password=intex") },
                { "dsParamaters", new DataSet() },
                { "proxy", new IntexReptServBLClient() },
                { "DocType", "LORRAREL" },
                { "Company", "" },
                { "ExcelFile", "" },
            };
            LORRAREL document = new LORRAREL();
            document.SetUp(dicParamater);
            // Run blocks until the window closes; the document control is the window's content and
            // its Name the title.
            new Application().Run(new Window { Title = document.Name, Content = document });
        }
    }
}
