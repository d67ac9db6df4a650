/*
 * Shared test setup: empties ICC_ORDER_PROCESS on PostgreSQL, inserts eight known orders, starts
 * the report service host over HTTP, and fills the same parameter keys that the host program
 * passes to the screen. Query then follows the screen's query path with a new data object pointed
 * at that service. Both test classes share one instance through the "service" collection, so the
 * table is filled and the host started once, then closed when the collection ends; the assembly
 * attribute turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.ServiceModel;
using System.Text;
using Npgsql;
using WPFExcelReport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WPFExcelReport.Tests
{
    /// <summary>
    /// Starts the stand-in report service on PostgreSQL (set up as the README says), fills
    /// ICC_ORDER_PROCESS with the tests' own orders, and joins the data layer as ORDPRO does.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        public const string ConnectionString = "Host=127.0.0.1;Database=intex;Username=intex;Password=intex;Enlist=false";
        public const string Address = "http://127.0.0.1:8733/IntexReptServBL";
        private readonly ServiceHost host;
        /// <summary>
        /// Same keys and values as the host program's Main, except that the proxy points at the
        /// local service.
        /// </summary>
        public readonly Dictionary<string, Object> dicParameter = new Dictionary<string, Object>();

        // CO, ARTICLE, CODE, VKDELDATE, VKARTICLE, CUSTOMER, AMPROCESS
        private static readonly string[][] Orders =
        {
            new[] { "CO1", "A1001", "00000123", "20260110", "X1", "客户甲", "染色" },
            new[] { "CO2", "A1002", "00000123", "20260120", "X2", "客户甲", "织造" },
            new[] { "CO3", "A1003", "00000456", "20260115", "X4", "客户乙", "" },
            new[] { "CO4", "B2001", "00000456", "20260115", "X3", "客户乙", "" },
            new[] { "CO5", "B2002", "00000789", "20260115", "X6", "客户丙", "" },
            new[] { "CO6", "B2003", "00000789", "20260115", "X9", "客户丙", "" },
            new[] { "CO7", "A1004", "00000123", "20260121", "X1", "客户甲", "" },
            new[] { "CO8", "A1005", "00000123", "20260109", "X1", "客户甲", "" },
        };

        public ServiceFixture()
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                // Clears rows left from earlier runs, so the tests see exactly the orders below.
                new NpgsqlCommand("DELETE FROM ICC_ORDER_PROCESS", connection).ExecuteNonQuery();
                foreach (string[] order in Orders)
                {
                    NpgsqlCommand insert = new NpgsqlCommand("INSERT INTO ICC_ORDER_PROCESS (CO, ARTICLE, CODE, VKDELDATE, VKARTICLE, CUSTOMER, AMPROCESS) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", connection);
                    for (int i = 0; i < order.Length; i++)
                        insert.Parameters.AddWithValue("p" + i, AsOracleHandsItOver(order[i]));
                    insert.ExecuteNonQuery();
                }
            }
            // The host starts after the inserts, so no query can reach a half-filled table.
            host = IntexReptServ.IntexReptServBL.Start(Address, ConnectionString);
            // Only handed to the data layer to make commands with; their text and parameters go to
            // the service, which runs them on PostgreSQL.
            dicParameter["OracleDB"] = new OracleConnection("Data Source=INTEX;User Id=intex;Password=intex");
            dicParameter["proxy"] = Proxy(Address);
            dicParameter["Company"] = "ZENVAREL";
            dicParameter["ExcelFile"] = @"ZENVAREL\ZENVARELPlanningReport.xls";
        }

        /// <summary>Each GB2312 byte as one ISO-8859-1 character.</summary>
        private static string AsOracleHandsItOver(string text)
        {
            // A character that GB2312 encodes as two bytes becomes two Latin-1 characters, one per
            // byte, so the table holds the raw byte values as text and the query has to turn them
            // back, which QueryTests checks.
            return Encoding.GetEncoding("ISO-8859-1").GetString(Encoding.GetEncoding("gb2312").GetBytes(text));
        }

        public static IntexReptServBLClient Proxy(string address)
        {
            // BasicHttpBinding's default limit of 65,536 bytes per received message would reject
            // larger DataSet replies; int.MaxValue lifts that limit.
            return new IntexReptServBLClient(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, new EndpointAddress(address));
        }

        /// <summary>What SetUp and btnQuery_Click do: the filter row, BuildBABST, the merge into setUI.</summary>
        public INTEXDataSet Query(string article, string customer, string start, string end, IntexReptServBLClient proxy = null)
        {
            ORDPROData m_Data = new ORDPROData();
            m_Data.OracleDB = (OracleConnection)dicParameter["OracleDB"];
            m_Data.proxy = proxy ?? (IntexReptServBLClient)dicParameter["proxy"];
            DataTable tableUI = new DataTable("UIData");
            foreach (string name in new[] { "ARTICLE", "CUSTOMER", "WBSRTDATE", "WBENTDATE" })
                tableUI.Columns.Add(name, typeof(string));
            DataRow dwUI = tableUI.NewRow();
            dwUI["ARTICLE"] = article;
            // Pads as the screen does: "123" becomes "00000123" and "" becomes "00000000".
            dwUI["CUSTOMER"] = m_Data.Right("00000000" + customer, 8);
            dwUI["WBSRTDATE"] = start;
            dwUI["WBENTDATE"] = end;
            INTEXDataSet setUI = new INTEXDataSet();
            // Merge adds the returned tables, ORDPRO among them, beside ABPOS; when the call
            // fails, the tests expect no ORDPRO table.
            setUI.Merge(m_Data.BuildBABST(dwUI));
            return setUI;
        }

        public void Dispose()
        {
            host.Close();
        }
    }

    /// <summary>
    /// Ties ServiceFixture to the "service" collection, so every class marked with that collection
    /// gets the same single instance.
    /// </summary>
    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
