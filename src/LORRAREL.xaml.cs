/*
 * Runs a query screen that links sales order positions to the purchase and order positions behind
 * them, and exports the result to Excel. SetUp must run before the window loads: it takes the
 * Oracle connection and the service proxy from the shared parameter dictionary and builds the
 * UIData table, and Window_Loaded then creates the row from it. The query handler copies the
 * trimmed text boxes and the two picked dates into that row, filling empty ones with sentinel
 * values. It hands the row to LORRARELData and binds the returned VKPOS table to the grid. Print
 * preview passes the same setUI set to LORRARELReport.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.OracleClient;
using System.Diagnostics;
using ReflectionStudio.Core.Events;
using ReflectionStudio.Components.UserControls;

namespace WPFExcelReport
{
    /// <summary>

    /// LORRAREL.xaml 的交互逻辑

    /// </summary>

    public partial class LORRAREL : DocumentBase
    {
        public OracleConnection OracleDB;
        public OracleCommand orlReadCommand = new OracleCommand();
        public IntexReptServBLClient proxy;
        private Dictionary<String, Object> dicParamater;
        public DataSet setUI = new DataSet();
        public DataSet dsResult;
        private LORRARELData m_Data;
        private LORRARELData m_DataX;
        public DataSet dsParamaters;
        public DataRow dwABPOS;
        public DataRow dwVKPOS;
        public INTEX.DataBase.Tools.INTEXDBC INTEXDBC;
        private DataRow dwUI;
        private DataTable tableUI;
        /// <summary>
        /// These hold the picked dates as strings. They persist between queries, so once the query
        /// handler writes a default into one, it stays until that picker changes.
        /// </summary>
        private String fromdate = "";
        private String enddate = "";
        public LORRAREL()
        {
            InitializeComponent();

            this.Name = "成品纱采购关联表";
        }
        /// <summary>
        /// Expects the keys OracleDB, dsParamaters and proxy in the dictionary. A missing key or a
        /// value of another type throws here. m_Data gets the same connection and proxy, so its
        /// queries run over the channel handed in.
        /// </summary>
        public override void SetUp(Dictionary<String, Object> dicParamater)

        {
            base.SetUp(dicParamater);
            this.InitializeComponent();
            this.dicParamater = dicParamater;
            this.OracleDB = (OracleConnection)dicParamater["OracleDB"];
            this.dsParamaters = (DataSet)dicParamater["dsParamaters"];
            this.proxy = (IntexReptServBLClient)dicParamater["proxy"];
            this.orlReadCommand = OracleDB.CreateCommand();
            this.orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";
            this.m_Data = new LORRARELData();
            this.m_Data.OracleDB = this.OracleDB;
            this.m_Data.proxy = this.proxy;
            this.INTEXDBC = new INTEX.DataBase.Tools.INTEXDBC(this.OracleDB, this.proxy);
            // The columns of UIData are exactly the keys GetVKPOS reads from the row, so renaming
            // one here means renaming it there too.
            this.tableUI = new DataTable("UIData");
            this.tableUI.Columns.Add("ORDER", typeof(String));
            this.tableUI.Columns.Add("ARTICLE", typeof(String));
            this.tableUI.Columns.Add("SUPPLIER", typeof(String));
            this.tableUI.Columns.Add("FKRS", typeof(String));
            this.tableUI.Columns.Add("FLFD", typeof(String));
            this.tableUI.Columns.Add("fromdate", typeof(String));
            this.tableUI.Columns.Add("enddate", typeof(String));
        }

        void InitDataBinding()

        {

        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The row is never added to tableUI; it only carries typed query parameters. The
                // query handler dereferences it, so a query before this runs fails and is logged.
                this.dwUI = this.tableUI.NewRow();
                this.InitDataBinding();
                this.txtORDER.Focus();
            }
            catch (Exception err)
            {
                Tracer.Error(err.StackTrace, err);
            }
        }
        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing first makes each query replace the previous rows instead of adding to
                // them.
                this.setUI.Clear();
                this.setUI.AcceptChanges();
                String ORDER = this.txtORDER.Text.Trim();
                String ARTICLE = this.txtARTICLE.Text.Trim();
                String SUPPLIER = this.txtSUPPLIER.Text.Trim();
                String FKRS = this.txtFKRS.Text.Trim();
                String FLFD = this.txtFLFD.Text.Trim();
                // Each empty filter gets the sentinel that the SQL in GetVKPOS compares against to
                // switch that filter off. For example, an empty order box becomes 999999, and the
                // clause then matches every order.
                if (ORDER == "")
                {
                    ORDER = "999999";
                }
                if (ARTICLE == "")
                {
                    ARTICLE = "AAA";
                }
                if (SUPPLIER == "")
                {
                    SUPPLIER = "99999999";
                }
                if (FKRS == "")
                {
                    FKRS = "99";
                }
                if (FLFD == "")
                {
                    FLFD = "999999";
                }
                // The SQL has no off switch for the date bounds, so empty dates are widened to an
                // outer range instead.
                if (fromdate == "")
                {
                    fromdate = "20000000";
                }
                if (enddate == "")
                {
                    enddate = "99999999";
                }

                dwUI["ORDER"] = ORDER;
                dwUI["ARTICLE"] = ARTICLE;
                dwUI["SUPPLIER"] = SUPPLIER;
                dwUI["FKRS"] = FKRS;
                dwUI["FLFD"] = FLFD;
                dwUI["fromdate"] = fromdate;
                dwUI["enddate"] = enddate;

                this.setUI.Merge(this.m_Data.BuildLORRARELData(dwUI));

                this.MasterDg.DataContext = this.setUI.Tables["VKPOS"];

            }
            catch (Exception err)
            {
                Tracer.Error(err.StackTrace, err);
            }

        }
        private void btnPrintPreview_Click(object sender, RoutedEventArgs e)
        {
            String PrintType = "OpenExcel";
            this.GenerateReport(PrintType);
        }
        private void GenerateReport(String PrintType)
        {
            try
            {
                // A second data object, built from the full parameter dictionary, supplies the
                // Excel agent, whose application window stays hidden while the report is written.
                // The report reads setUI, so it exports whatever the last query loaded.
                m_DataX = new LORRARELData(this.dicParamater);
                m_DataX.exAgent._app.Visible = false;
                m_DataX.OracleDB = this.OracleDB;
                m_DataX.proxy = this.proxy;

                LORRARELReport rpt = new LORRARELReport(this.dicParamater);
                
                rpt.dsSource = setUI;
                rpt.PrintType = "OpenExcel";
                rpt.exAgent = m_DataX.exAgent;

                rpt.WriteExcelReport("EXCEL");

            }
            catch (Exception err)
            {
                Tracer.Error(err.StackTrace, err);
            }

        }
        private void FROM_DATE_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // If GetDate throws, fromdate stays empty and the query handler falls back to its
                // default.
                this.fromdate = "";
                this.fromdate = this.m_Data.GetDate(sender);

            }
            catch (Exception err)
            {
                Tracer.Error(err.StackTrace, err);
            }
        }

        private void END_DATE_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                this.enddate = "";
                this.enddate = this.m_Data.GetDate(sender);

            }
            catch (Exception err)
            {
                Tracer.Error(err.StackTrace, err);
            }
        }

        /// <summary>
        /// Pressing Return in the article box runs the same query as the button. The handler
        /// ignores its arguments, so null is passed for both.
        /// </summary>
        private void  txtART_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                this.btnQuery_Click(null, null);
            }
        }      
    }

}
