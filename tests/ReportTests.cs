/*
 * Writes the report from the fixture's query results into a day's workbook and reads it back with
 * NPOI to check the rows, the printout, a second sheet and a run with no data. The constructor
 * gives each test a fresh temporary folder mapped to drive C: and copies the template into it, and
 * Dispose deletes the folder. The folder reaches the Excel agent only through the process-wide
 * EXCELX_DRIVE_C variable, so these tests rely on running one at a time.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using ExcelX.ExcelLib;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace WPFExcelReport.Tests
{
    [Collection("service")]
    public class ReportTests : IDisposable
    {
        private readonly ServiceFixture service;
        private readonly string driveC;
        private readonly string reportFolder;

        /// <summary>A new folder for drive C:, holding the template where the report opens it.</summary>
        public ReportTests(ServiceFixture service)
        {
            this.service = service;
            // A GUID in the name keeps each test's folder apart from other tests and from earlier
            // runs.
            driveC = Path.Combine(Path.GetTempPath(), "ordpro-" + Guid.NewGuid().ToString("N"));
            reportFolder = Path.Combine(driveC, "intex.w", "Report", "ZENVAREL");
            Directory.CreateDirectory(reportFolder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Report", "ZENVAREL", "ZENVARELPlanningReport.xls"),
                Path.Combine(reportFolder, "ZENVARELPlanningReport.xls"));
            // LocalPath reads this variable on every call, so the report's C: paths land in this
            // test's folder.
            Environment.SetEnvironmentVariable("EXCELX_DRIVE_C", driveC);
        }

        public void Dispose()
        {
            Directory.Delete(driveC, true);
        }

        private string DayWorkbook
        {
            // The tests expect the report's workbook here, beside the template because
            // CreateNewSheet resolves a relative name against the template's folder.
            get { return Path.Combine(reportFolder, "Planning", "生产进度货期跟进表" + DateTime.Now.ToString("yyyyMMdd") + ".xls"); }
        }

        /// <summary>What GenerateReport does with the screen's setUI.</summary>
        private ExcelAgent GenerateReport(string PrintType, DataSet setUI)
        {
            ORDPROData m_DataX = new ORDPROData(service.dicParameter);
            m_DataX.exAgent._app.Visible = false;
            ORDPROReport m_rpt = new ORDPROReport(service.dicParameter);
            m_rpt.dsSource = setUI;
            m_rpt.PrintType = PrintType;
            // The report writes through the agent that the data object made, so the returned agent
            // shows whether Excel was made visible.
            m_rpt.exAgent = m_DataX.exAgent;
            m_rpt.WriteExcelReport("EXCEL");
            return m_DataX.exAgent;
        }

        private HSSFWorkbook ReadDayWorkbook()
        {
            using (FileStream file = File.OpenRead(DayWorkbook))
                return new HSSFWorkbook(file);
        }

        private INTEXDataSet QueryAll()
        {
            return service.Query("", "", "20260110", "20260120");
        }

        [Fact]
        public void Report_WritesOrdersFromRow4_InTheDaysWorkbook()
        {
            INTEXDataSet setUI = QueryAll();
            GenerateReport("JustExcel", setUI);

            ISheet sheet = ReadDayWorkbook().GetSheetAt(0);
            DataRow first = setUI.Tables["ORDPRO"].Rows[0];
            // Row index 3 is sheet row 4, because NPOI counts from 0; each cell must hold the
            // first ORDPRO row's value as text, in the same column order.
            Assert.Equal(first.ItemArray.Select(value => value.ToString()),
                Enumerable.Range(0, first.ItemArray.Length).Select(column => sheet.GetRow(3).GetCell(column).StringCellValue));
            Assert.Equal("VKDELDATE", sheet.GetRow(2).GetCell(0).StringCellValue);
        }

        [Fact]
        public void Print_WritesTheOrdersToThePrinter()
        {
            GenerateReport("DirectPrint", QueryAll());

            // PrintOut writes a .txt file beside the workbook; Single also fails if more than one
            // was written.
            string printout = File.ReadAllText(Directory.GetFiles(Path.Combine(reportFolder, "Planning"), "*.txt").Single());
            Assert.Contains("B2003", printout);
            Assert.Contains("客户丙", printout);
        }

        [Fact]
        public void Preview_AfterReportWithinAMinute_AddsItsSheetAndShowsExcel()
        {
            INTEXDataSet setUI = QueryAll();
            GenerateReport("JustExcel", setUI);
            // Waits just over a second between runs; the second run finds the saved workbook,
            // opens it and copies in another sheet, so two sheets are expected.
            Thread.Sleep(1100);
            ExcelAgent agent = GenerateReport("OpenExcel", setUI);

            Assert.True(agent._app.Visible);
            Assert.Equal(2, ReadDayWorkbook().NumberOfSheets);
        }

        [Fact]
        public void Report_WithNoQueryRun_WritesTheTemplateSheetWithNoRows()
        {
            // A new INTEXDataSet has only ABPOS, so the template sheet is saved with its title in
            // A1 and nothing from row 4 on.
            GenerateReport("JustExcel", new INTEXDataSet());

            ISheet sheet = ReadDayWorkbook().GetSheetAt(0);
            Assert.Equal("生产进度货期跟进表", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Null(sheet.GetRow(3));
        }
    }
}
