using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using ExcelX.ExcelLib;

namespace WPFExcelReport
{
    /// <summary>What the reports share: the data, the Excel agent, and how a report is finished.</summary>
    public class BaseReport
    {
        public DataSet dsSource;
        public string PrintType;
        public ExcelAgent exAgent;
        public ArrayList columns;

        public BaseReport()
        {
        }

        public BaseReport(Dictionary<string, Object> dicParameter)
        {
        }

        /// <summary>
        /// Finishes the written sheet by PrintType: "JustExcel" saves and closes the workbook,
        /// "DirectPrint" saves, prints and closes it, "OpenExcel" saves it and shows it in Excel.
        /// </summary>
        public virtual void WriteExcelReport(string fileType)
        {
            exAgent.Save();
            if (PrintType == "DirectPrint")
                exAgent.PrintOut();
            if (PrintType == "OpenExcel")
                exAgent._app.Visible = true;
            else
                exAgent.Close();
        }
    }
}
