/*
 * Base for report writers, holding the columns, source DataSet, print type and Excel agent; its
 * WriteExcelReport only shows the agent's Excel application, so exAgent must be set before it is
 * called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace INTEX.Report
{
    public class BaseReport
    {
        public ArrayList columns = new ArrayList();
        public ExcelAgent exAgent;
        public DataSet dsSource;
        public String PrintType;

        public BaseReport()
        {
        }

        public BaseReport(Dictionary<String, Object> dicParamater)
        {
        }

        public virtual void WriteExcelReport(String fileType)
        {
            this.exAgent._app.Visible = true;
        }
    }
}
