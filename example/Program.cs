// The host's part, and no more: builds the shared parameters, sets up the ORDPRO screen and shows it.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.OracleClient;
using System.Windows;
using WPFExcelReport;

namespace ORDPROHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Dictionary<string, Object> dicParamater = new Dictionary<string, Object>();
            dicParamater["OracleDB"] = new OracleConnection(ConfigurationManager.ConnectionStrings["OracleDB"].ConnectionString);
            dicParamater["proxy"] = new IntexReptServBLClient();
            dicParamater["Company"] = "ZENVAREL";
            dicParamater["ExcelFile"] = @"ZENVAREL\ZENVARELPlanningReport.xls";

            ORDPRO screen = new ORDPRO();
            screen.SetUp(dicParamater);
            new Application().Run(new Window { Title = screen.Title, Content = screen });
        }
    }
}
