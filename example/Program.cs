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
            Dictionary<string, Object> dicParameter = new Dictionary<string, Object>();
            dicParameter["OracleDB"] = new OracleConnection(ConfigurationManager.ConnectionStrings["OracleDB"].ConnectionString);
            dicParameter["proxy"] = new IntexReptServBLClient();
            dicParameter["Company"] = "ZENVAREL";
            dicParameter["ExcelFile"] = @"ZENVAREL\ZENVARELPlanningReport.xls";

            ORDPRO screen = new ORDPRO();
            screen.SetUp(dicParameter);
            new Application().Run(new Window { Title = screen.Title, Content = screen });
        }
    }
}
