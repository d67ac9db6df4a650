/*
 * Writes the ORDPRO query result into a new sheet of an Excel workbook and then passes output
 * handling to the base report class. The window sets dsSource, PrintType and exAgent before it
 * calls WriteExcelReport. WriteExcelReport opens a fixed template and creates a sheet named from
 * the current time in a per-day workbook file. It then copies every row and column of the ORDPRO
 * table into cells, with x starting at 4 and y at 1, and finally calls base.WriteExcelReport.
 * HideNullRows hides rows whose code cells read "0".
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using System.Windows;


using ExcelX.ExcelLib;

using ReflectionStudio.Core.Events;
using ReflectionStudio.Core.Helpers;
using System.Diagnostics;

namespace WPFExcelReport
{
    public class ORDPROReport:BaseReport
    {
        string strCompany = "ZENVAREL";
        string strExcelFile = "";

        string sheetName = "";



        private string Standard = "ORDPRO";

         private string filePath = @"C:\intex.w\Report\ZENVAREL\ZENVARELPlanningReport.xls";

        public ORDPROReport()
        {
           
        }
        /// <summary>
        /// The "Company" and "ExcelFile" entries must exist in the dictionary, since the indexer
        /// throws otherwise; the ExcelFile value is then replaced by the fixed relative path.
        /// </summary>
        public ORDPROReport(System.Collections.Generic.Dictionary<string, Object> dicParameter):base(dicParameter)
        {
            this.strCompany = dicParameter["Company"].ToString().Trim();
            this.strExcelFile = dicParameter["ExcelFile"].ToString().Trim();
            this.strExcelFile = @"ZENVAREL\ZENVARELPlanningReport.xls";
        }


        /// <summary>
        /// x advances once per data row and y once per column, resetting to yStart for each row.
        /// With xStart 4 and yStart 1, the first row fills x 4 at y 1, 2, 3 and so on, and the
        /// second row fills x 5. DBNull values are written as "". Errors are logged, not thrown.
        /// </summary>
        public void FillInExcelData(ArrayList columns, DataSet setSource, int xStart=2,int yStart=1)
        {
            try
            {
                int xCurrent = xStart;
                int yCurrent = yStart;

                DataTable tableSource = setSource.Tables["ORDPRO"];
                foreach (DataRow dwSource in tableSource.Rows)
                {
                    yCurrent = yStart;
                    foreach (DataColumn colSource in tableSource.Columns)
                    {


                        exAgent.SetCellValue(xCurrent, yCurrent, dwSource[colSource.ColumnName].ToString());


                        yCurrent = yCurrent + 1;

                    }
                    xCurrent = xCurrent + 1;
                }


            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }


        /// <summary>
        /// Scans x from 5 to 500 inclusive, reading the span of y 6 to 7 on each; where the trimmed
        /// text is "0", that span is hidden and ii counts it.
        /// </summary>
        private void HideNullRows()
        {
            try
            {

                int ii = 0;
                string str0;
                int xStart = 5;
                int xEnd = 500;
                int yCodeS = 6;
                int yCodeE = 7;

                for (int xx = xStart; xx <= xEnd; xx++)
                {
                    
                    
                    str0 = exAgent.GetRangeValue(xx, xx, yCodeS, yCodeE).Trim();
                    if (str0 == "0")
                    {
                        ii = ii + 1;
                        exAgent.HideRows(xx, yCodeS, xx, yCodeE);
                    }
                }

                

            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }


        public override void WriteExcelReport(string fileType)
        {
            string fileName;
            string sheetName;

            string Report = "ORDPRO";

            // Sets the template path itself, so the report always opens the same workbook under
            // the fixed report folder.
            this.strExcelFile = @"ZENVAREL\ZENVARELPlanningReport.xls";
            string filePath = @"C:\intex.w\Report\" + this.strExcelFile;

            exAgent.Open(filePath);
            exAgent.Company = this.strCompany;
            exAgent.strExcelFile = this.strExcelFile;



            
            // The date as yyyyMMdd, month and day padded, so each day gets its own workbook.
            // Example: Jan 11 gives "20240111" and Nov 1 gives "20241101".
            string PlanningDate = DateTime.Now.ToString("yyyyMMdd");
            fileName =  @"Planning\生产进度货期跟进表" + PlanningDate + ".xls";



            // The sheet name comes from the local time to the second with the colons removed, so
            // reports within one minute (报表, then 打印预览) each get a sheet of their own.
            sheetName = DateTime.Now.ToLongTimeString().Replace(":", "");

            // Comes after Open and before FillInExcelData so the cell writes land in the newly
            // created sheet.
            exAgent.CreateNewSheet(fileName, Report, sheetName, "", "");






            // Starts the data at x 4 and y 1.
            FillInExcelData(this.columns, this.dsSource, 4, 1);


            // Runs last, once the sheet holds all rows, and receives "EXCEL" as fileType from the
            // window.
            base.WriteExcelReport(fileType);
        }



        


    }
}
