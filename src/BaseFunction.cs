/*
 * Shared helpers for the report's data code: they hold an Oracle connection, a report-service
 * client and an Excel agent, run queries by sending a command's text to that client, and turn a
 * date picker's selection into text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Controls;
using INTEX.Report;

namespace WPFExcelReport
{
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public OracleCommand orlReadCommand = new OracleCommand();
        public ExcelAgent exAgent;

        public BaseFunction()
        {
        }

        public BaseFunction(Dictionary<String, Object> DicGlobalPara)
        {
            this.exAgent = new ExcelAgent();
        }

        /// <summary>
        /// Only CommandText is sent, and proxy must be assigned first.
        /// </summary>
        public DataSet Connect2Proxy(OracleCommand orlCommand)
        {
            return this.proxy.GetDataSet(orlCommand.CommandText);
        }

        /// <summary>
        /// sender must be a DatePicker; no selection gives an empty string, otherwise eight digits,
        /// year, month and day, with no separators.
        /// </summary>
        public String GetDate(object sender)
        {
            DateTime? date = ((DatePicker)sender).SelectedDate;
            return date == null ? "" : date.Value.ToString("yyyyMMdd");
        }
    }
}
