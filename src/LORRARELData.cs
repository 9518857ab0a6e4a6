/*
 * Builds the dataset for the linked report. One Oracle query joins each purchase position to an
 * order, to the sales position behind that order, to the supplier name and to the latest receipt
 * date. Filter values come from the UI row as literals spliced into the SQL text. The rows come
 * back through Connect2Proxy rather than a direct reader. BuildLORRARELData is the entry point and
 * only wraps GetVKPOS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OracleClient;
using ReflectionStudio.Core.Events;

namespace WPFExcelReport
{
    public class LORRARELData : BaseFunction
    {
        public LORRARELData()
        {
        }

        public LORRARELData(Dictionary<String, Object> DicGlobalPara) : base(DicGlobalPara)
        {
        }
        /// <summary>
        /// If anything throws, the exception is logged and temp is returned without the merge, so
        /// callers get an empty DataSet instead of an exception.
        /// </summary>
        public DataSet GetVKPOS(DataRow dwUI)
        {
            DataSet ds;
            DataSet temp = new DataSet();
            String TableNameAX = "VKPOS";
            // Doubling single quotes keeps each value inside its quoted SQL literal.
            String VKPAUFLFD = dwUI["ORDER"].ToString().Trim().Replace("'", "''");
            String VKPART = dwUI["ARTICLE"].ToString().Trim().Replace("'", "''");
            String EKPLIEFNR = dwUI["SUPPLIER"].ToString().Trim().Replace("'", "''");
            String EKPAUFKRS = dwUI["FKRS"].ToString().Trim().Replace("'", "''");
            String EKPAUFLFD = dwUI["FLFD"].ToString().Trim().Replace("'", "''");
            String fromdate = dwUI["fromdate"].ToString().Trim().Replace("'", "''");
            String enddate = dwUI["enddate"].ToString().Trim().Replace("'", "''");
            try
            {
                this.orlReadCommand = this.OracleDB.CreateCommand();
                // A is an ABAUFM row whose ABAVK columns hold the key of sales position F. D is an
                // ABAUFM row whose ABAVK columns hold A's own type and key. E is the purchase
                // position carrying D's order key, and G is its supplier. Stored quantities are
                // scaled by 0.01. Each "(column = value OR value = sentinel)" pair is true for
                // every row when the UI sent the sentinel, which removes that filter. The EKPNEUD
                // range always applies and is compared as text. RECDATE is the latest GPEINDAT for
                // the same purchase position. ABPERLKZ 'J' becomes FINISHED, and any other value
                // yields no status.
                this.orlReadCommand.CommandText =
                                   " select to_number(A.ABAVKAUFLFD) as CO, F.VKPNEUBEN,F.VKPART,F.VKPFARBE,"
                                   + " F.VKPMENGE1*0.01 AS QTY,F.VKPLIEFTERM AS DELDATE,"
                                   + " E.EKPAUFKRS||'-'||TO_NUMBER(E.EKPAUFLFD)||'-'||TO_NUMBER(E.EKPAUFPOS) AS PO,"
                                   + " TRIM(G.LSNAME1) AS SUPPLIER,"
                                   + " E.EKPME1*0.01 AS POQTY, E.EKPNEUD AS PODATE,E.EKPLTERM AS PFDATE,E.EKPME3*0.01 AS RECQTY,"
                                   + " (SELECT MAX(T.GPEINDAT) FROM GPDAT T"
                                   + " WHERE T.GPBESTKRS = E.EKPAUFKRS AND T.GPBESTLFD = E.EKPAUFLFD"
                                   + " AND T.GPBESTPOS = E.EKPAUFPOS"
                                   + " ) AS RECDATE,"
                                   + " a.abaaufkrs||'-'||TO_NUMBER(a.abaauflfd)||'-'||TO_NUMBER(a.abaaufpos) AS ORDNO,"
                                   + " B.ABPSOLLMENGE5*0.01 AS ORDQTY,b.ABPZUGKG * 0.01 AS ALLQTY,"
                                   + " B.ABPNEUDAT AS ORDDATE,B.ABPSTARTDAT AS OPSDATE,b.ABPLIEFDAT AS OPFDATE,"
                                   + " b.ABPEAKG * 0.01 AS OFQTY,DECODE(b.ABPERLKZ, '', '', 'J', 'FINISHED') AS ORDSTATUS"
                                   + " from abaufm a,ABPOS B,ABAUFM D,EKPOS E,VKPOS F,LIEFDAT G"
                                   + " where A.ABAMANDANT = B.ABPMANDANT"
                                   + " AND A.ABAAUFKRS = B.ABPAUFKRS AND A.ABAAUFLFD = B.ABPAUFLFD"
                                   + " AND A.ABAAUFPOS = B.ABPAUFPOS AND A.ABAMANDANT = D.ABAMANDANT"
                                   + " AND A.ABAAUFTYP = D.ABAVKAUFTYP AND A.ABAAUFKRS = D.ABAVKAUFKRS"
                                   + " AND A.ABAAUFLFD = D.ABAVKAUFLFD AND A.ABAAUFPOS = D.ABAVKAUFPOS"
                                   + " AND D.ABAMANDANT = E.EKPMANDANT AND D.ABAAUFKRS = E.EKPAUFKRS"
                                   + " AND D.ABAAUFLFD = E.EKPAUFLFD AND D.ABAAUFPOS = E.EKPAUFPOS"
                                   + " AND A.ABAMANDANT = F.VKPMANDANT AND A.ABAVKAUFKRS = F.VKPAUFKRS "
                                   + " AND A.ABAVKAUFLFD = F.VKPAUFLFD AND A.ABAVKAUFPOS = F.VKPAUFPOS"

                                   + " AND E.EKPMANDANT = G.LSMANDANT AND E.EKPLIEFNR = G.LSLIEFNR"
                                   + " AND a.abavkauftyp = 'K' AND E.EKPSA ='PO' AND F.VKPSA <>'AJ' "
                                   + " AND (TO_NUMBER(A.ABAVKAUFLFD) = '" + VKPAUFLFD + "' OR '" + VKPAUFLFD + "' = '999999') "
                                   + " AND (TRIM(F.VKPART) LIKE '" + VKPART + "%' OR '" + VKPART + "' = 'AAA') "
                                   + " AND (TO_NUMBER(E.EKPLIEFNR) = '" + EKPLIEFNR + "' OR '" + EKPLIEFNR + "'='99999999') "
                                   + " AND (E.EKPAUFKRS = '" + EKPAUFKRS + "' OR '" + EKPAUFKRS + "'='99') "
                                   + " AND (TO_NUMBER(E.EKPAUFLFD) = '" + EKPAUFLFD + "' OR '" + EKPAUFLFD + "'='999999') "
                                   + " AND E.EKPNEUD >='" + fromdate + "' AND E.EKPNEUD <= '" + enddate + "' "
                                   + " ORDER BY PO,ORDNO "
                                    ;
                ds = Connect2Proxy(this.orlReadCommand);
                if (ds.Tables.Count > 0)
                {
                    // The table is renamed so both the form's grid binding and the report can find
                    // it as VKPOS.
                    ds.Tables[0].TableName = TableNameAX;
                    foreach (DataRow dwrow in ds.Tables[TableNameAX].Rows)
                    {
                        // Supplier names arrive with each byte as a Latin-1 character. Taking
                        // those bytes back and decoding them as GB2312 rebuilds the Chinese text.
                        byte[] btBa = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dwrow["SUPPLIER"].ToString().Trim());
                        dwrow["SUPPLIER"] = System.Text.Encoding.GetEncoding("gb2312").GetString(btBa);
                    }
                }
                temp.Merge(ds);

            }
            catch (Exception err)
            {
                Tracer.Error(err.StackTrace, err);
            }
            return temp;
        }



        /// <summary>
        /// GetVKPOS already catches its own failures, so this normally returns either the query
        /// result or an empty set.
        /// </summary>
        public DataSet BuildLORRARELData(DataRow dwUI)
        {
            DataSet ds = new DataSet();
            try
            {
                ds.Merge(this.GetVKPOS(dwUI));

            }
            catch (Exception err)
            {
                Tracer.Error(err.StackTrace, err);
            }
            return ds;
        }
        
    }
}
