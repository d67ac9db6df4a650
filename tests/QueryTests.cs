/*
 * Runs the order query through the report service on the fixture's orders and checks the rows,
 * text and padding that come back, plus the case where the service cannot be reached.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace WPFExcelReport.Tests
{
    [Collection("service")]
    public class QueryTests
    {
        private readonly ServiceFixture service;

        public QueryTests(ServiceFixture service)
        {
            this.service = service;
        }

        private static string[] Column(DataTable table, string name)
        {
            return table.Rows.Cast<DataRow>().Select(row => row[name].ToString()).ToArray();
        }

        [Fact]
        public void Query_ReturnsOnlyMatchingOrders_Decoded()
        {
            // Article "100" inside the article, customer "123" padded to 8 digits, both ends of the range.
            DataTable table = service.Query("100", "123", "20260110", "20260120").Tables["ORDPRO"];

            // Four orders have code 00000123 and "100" in the article, but A1004 and A1005 are
            // dated one day past each end of the range, so only A1001 and A1002 remain.
            Assert.Equal(new[] { "A1001", "A1002" }, Column(table, "ARTICLE").OrderBy(a => a));
            // The fixture stores these names as GB2312 bytes read as Latin-1, so this checks that
            // they come back as the original characters.
            Assert.Equal(new[] { "客户甲", "客户甲" }, Column(table, "CUSTOMER"));
            Assert.Contains("染色", Column(table, "AMPROCESS"));
        }

        [Fact]
        public void Query_CustomerCodes_AndArticleGroups()
        {
            Assert.Equal(new[] { "A1003", "B2001" },
                Column(service.Query("", "456", "20260110", "20260120").Tables["ORDPRO"], "ARTICLE").OrderBy(a => a));

            DataTable all = service.Query("", "", "20260110", "20260120").Tables["ORDPRO"];
            // An empty customer pads to "00000000", yet all six in-range orders are expected;
            // sorting by article fixes the order of the groups.
            var groups = all.Rows.Cast<DataRow>().OrderBy(row => row["ARTICLE"].ToString())
                .Select(row => row["ARTICLEGROUP"].ToString()).ToArray();
            Assert.Equal(new[] { "市场组", "色织组", "色织组", "高档组", "差异化组", "新塘" }, groups);
        }

        [Fact]
        public void Right_PadsAsTheScreenDoes()
        {
            ORDPROData data = new ORDPROData();
            Assert.Equal("00000123", data.Right("00000000" + "123", 8));
            Assert.Equal("03", data.Right("00" + "3", 2));
        }

        [Fact]
        public void Query_WithServiceUnreachable_ReturnsEmptyDataSet()
        {
            // Nothing listens on port 1, so the call fails; the test expects Query to return the
            // dataset with only its ABPOS table.
            INTEXDataSet setUI = service.Query("", "", "20260110", "20260120", ServiceFixture.Proxy("http://127.0.0.1:1/IntexReptServBL"));

            Assert.Null(setUI.Tables["ORDPRO"]);
        }
    }
}
