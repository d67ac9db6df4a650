// Replacement for the report server and its Oracle database: hosts the report service on the
// address in its config and runs each command, as given, on PostgreSQL.
using System;
using System.Configuration;
using System.Data;
using System.ServiceModel;
using System.Threading;
using Npgsql;
using WPFExcelReport;

namespace IntexReptServ
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class IntexReptServBL : IIntexReptServBL
    {
        private readonly string connectionString;

        public IntexReptServBL(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>Runs the command; column names come back in upper case, as Oracle gives them.</summary>
        public DataSet GetDataSet(string commandText, string[] names, object[] values)
        {
            DataSet result = new DataSet();
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            using (NpgsqlCommand command = new NpgsqlCommand(commandText, connection))
            {
                for (int i = 0; i < names.Length; i++)
                    command.Parameters.AddWithValue(names[i], values[i] ?? DBNull.Value);
                new NpgsqlDataAdapter(command).Fill(result);
            }
            foreach (DataTable table in result.Tables)
                foreach (DataColumn column in table.Columns)
                    column.ColumnName = column.ColumnName.ToUpperInvariant();
            return result;
        }

        public static ServiceHost Start(string address, string connectionString)
        {
            ServiceHost host = new ServiceHost(new IntexReptServBL(connectionString));
            host.AddServiceEndpoint(typeof(IIntexReptServBL), new BasicHttpBinding(), address);
            host.Open();
            return host;
        }

        public static void Main()
        {
            string address = ConfigurationManager.AppSettings["Address"];
            using (Start(address, ConfigurationManager.ConnectionStrings["IntexDB"].ConnectionString))
            {
                Console.WriteLine("IntexReptServ listening on " + address);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
