/*
 * Writes the query result into an Excel workbook. WriteExcelReport opens a fixed template and
 * creates a time-stamped sheet. FillInExcelData then copies the VKPOS table into that sheet and
 * converts the quantity columns to numbers, after which the base class finishes with OpenExcel.
 * The caller must set exAgent and dsSource before WriteExcelReport runs, as the form does.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using INTEX.Report;
using Microsoft.Office.Interop;
using System.Windows;
using System.Data.OracleClient;
using ReflectionStudio.Core.Events;
namespace WPFExcelReport
{
    class LORRARELReport : BaseReport
    {
        public OracleConnection OracleDB;
        public OracleCommand orlReadCommand = new OracleCommand();
        public IntexReptServBLClient proxy;
        private Dictionary<String, Object> dicParamater;
        public DataSet setUI = new DataSet();
        public DataSet dsResult;
        private String ABPAUFFKRS;
        private String ABPAUFFLFD;
        private String ABPAUFFPOS;
        private String DocType;
        private String strCompany;
        private String strExcelFile;

        private String CellName = "";
        private String CellValue = "";
        public LORRARELReport()
        {
        }

        /// <summary>
        /// Throws if DocType, Company or ExcelFile is missing from the dictionary. The names added
        /// here are appended to columns, which WriteExcelReport passes to FillInExcelData.
        /// </summary>
        public LORRARELReport(Dictionary<String, Object> dicParamater)
            : base(dicParamater)
        {
            this.DocType = dicParamater["DocType"].ToString().Trim();
            this.strCompany = dicParamater["Company"].ToString().Trim();

            this.strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
            columns.Add("DD");
            columns.Add("DELDATEF");
            columns.Add("DELDATE");
            columns.Add("ORDERDATE");
            columns.Add("CUSTOMER");
            columns.Add("TYPE");
            columns.Add("ORDERNO");
            columns.Add("VKPAUFPOS");
            columns.Add("ENTERUSER");
            columns.Add("ARTICLE");
            columns.Add("COLOR");
            columns.Add("ORDQTY");
            columns.Add("ALLQTY");
            columns.Add("SHIPQTY");
            columns.Add("INVQTY");
            columns.Add("OPENQTY");
            columns.Add("UNIT");
            columns.Add("REMARK");
        }
        public void FillInExcelData(ArrayList columns, DataSet setSource, int xStart = 2, int yStart = 1)
        {
            try
            {
                DataTable dtAX = setSource.Tables["VKPOS"];

                // temp fixes the order and types of the exported columns. The merge ignores any
                // source column not listed here, so the sheet gets these 21 columns in this order.
                DataTable temp = new DataTable();
                temp.Columns.Add("CO", typeof(System.String));
                temp.Columns.Add("VKPNEUBEN", typeof(System.String));
                temp.Columns.Add("VKPART", typeof(System.String));
                temp.Columns.Add("VKPFARBE", typeof(System.String));
                temp.Columns.Add("QTY", System.Type.GetType("System.Decimal"));
                temp.Columns.Add("DELDATE", typeof(System.String));
                temp.Columns.Add("PO", typeof(System.String));
                temp.Columns.Add("SUPPLIER", typeof(System.String));
                temp.Columns.Add("POQTY", System.Type.GetType("System.Decimal"));
                temp.Columns.Add("PODATE", typeof(System.String));
                temp.Columns.Add("PFDATE", typeof(System.String));
                temp.Columns.Add("RECQTY", System.Type.GetType("System.Decimal"));
                temp.Columns.Add("RECDATE", typeof(System.String));
                temp.Columns.Add("ORDNO", typeof(System.String));
                temp.Columns.Add("ORDQTY", System.Type.GetType("System.Decimal"));
                temp.Columns.Add("ALLQTY", System.Type.GetType("System.Decimal"));
                temp.Columns.Add("ORDDATE", typeof(System.String));
                temp.Columns.Add("OPSDATE", typeof(System.String));
                temp.Columns.Add("OPFDATE", typeof(System.String));
                temp.Columns.Add("OFQTY", System.Type.GetType("System.Decimal"));
                temp.Columns.Add("ORDSTATUS", typeof(System.String));
                temp.Merge(dtAX, false, MissingSchemaAction.Ignore);
                // Data starts at row 3, column 1, leaving the top rows for the title written at
                // cell 1,1.
                this.exAgent.DataTableToExcel(temp, 3, 1);
                int cntROW = temp.Rows.Count;
                // These ranges match the Decimal columns of temp counted from 1: QTY 5, POQTY 9,
                // RECQTY 12, ORDQTY and ALLQTY 15 to 16, and OFQTY 20. With data starting at row
                // 3, ten rows end at row 12, which is why the last row is cntROW + 2. Inserting a
                // column into temp shifts all of these numbers.
                this.exAgent.BatchConvert2Number(3, 5, cntROW + 2, 5);//QTY销售数量
                this.exAgent.BatchConvert2Number(3, 9, cntROW + 2, 9); //预交数量
                this.exAgent.BatchConvert2Number(3, 12, cntROW + 2, 12);//实交数量
                this.exAgent.BatchConvert2Number(3, 15, cntROW + 2, 16);//订单数量，总需求
                this.exAgent.BatchConvert2Number(3, 20, cntROW + 2, 20);//剩余数量

                this.exAgent.SetCellValue(1, 1, "销售单", false);


            }
            catch (Exception err)
            {
                Tracer.Error(err.StackTrace, err);
            }
        }

        public override void WriteExcelReport(String fileType)
        {
            try
            {
                String strSheetName = "";
                String strSheetParameter = "";
                String ReportTitle = "LORRAREL";
                // The template is opened from this fixed path, which replaces the ExcelFile value
                // read in the constructor.
                this.strExcelFile = @"GALMETRA\GALMETRAStandard.xls";
                String strTemplateFile = @"C:\intex.w\Report\" + this.strExcelFile;
                this.exAgent.Open(strTemplateFile);
                this.exAgent.strExcelFile = strExcelFile;
                //基本定义
                //输出excel的文件名
                String todate= System.DateTime.Now.Year.ToString()+System.DateTime.Now.Month.ToString()+System.DateTime.Now.Day.ToString();
                // Month and day are not zero-padded, so the suffix length varies: month 3 day 5
                // adds two digits, while month 12 day 25 adds four.
                strSheetName = "成品纱采购关联表"+todate+".xls";
                // The current short time with its colons removed goes to CreateNewSheet as the
                // sheet parameter.
                strSheetParameter = System.DateTime.Now.ToShortTimeString().Replace(":", "");
                //指定生成的excel的工作表名
                this.exAgent.CreateNewSheet(strSheetName, ReportTitle, strSheetParameter, "", "");
                this.FillInExcelData(this.columns, this.dsSource, 3, 1);
             


                // The base class is called with OpenExcel whatever fileType the caller passed.
                base.WriteExcelReport("OpenExcel");



            }
            catch (Exception err)
            {
                Tracer.Error(err.StackTrace, err);
            }
        }
        
    }
}
