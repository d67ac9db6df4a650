using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;

using ExcelX.ExcelLib;

namespace WPFExcelReport
{
    /// <summary>
    /// What the data objects share: the Oracle connection that commands are made with, the report
    /// service that runs them, and the Excel agent.
    /// </summary>
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public ExcelAgent exAgent;
        public string ABPOS = "ABPOS";

        public BaseFunction()
        {
        }

        public BaseFunction(Dictionary<string, Object> DicGlobalPara)
        {
            this.exAgent = new ExcelAgent();
        }

        /// <summary>The last n characters of text. Example: Right("00000000" + "123", 8) is "00000123".</summary>
        public string Right(string text, int n)
        {
            return text.Length <= n ? text : text.Substring(text.Length - n);
        }

        /// <summary>Gives each column the default value of its type: "" for text, 0 for numbers.</summary>
        public void SetDefault(DataTable table)
        {
            foreach (DataColumn column in table.Columns)
            {
                if (column.DataType == typeof(string))
                    column.DefaultValue = "";
                else if (column.DataType.IsValueType)
                    column.DefaultValue = Activator.CreateInstance(column.DataType);
            }
        }

        /// <summary>
        /// Runs the command through the report service: its text, and its parameters' names and
        /// values as they are.
        /// </summary>
        public DataSet Connect2Proxy(OracleCommand command)
        {
            string[] names = new string[command.Parameters.Count];
            object[] values = new object[command.Parameters.Count];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = command.Parameters[i].ParameterName;
                values[i] = command.Parameters[i].Value;
            }
            return proxy.GetDataSet(command.CommandText, names, values);
        }
    }
}
