// Replacement for the Excel agent, which drives Excel: does the workbook work on .xls files with NPOI.
// Windows paths map to this machine through EXCELX_DRIVE_C, the folder that stands for drive C:.
using System;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace ExcelX.ExcelLib
{
    /// <summary>Plain stand-in for Excel itself: only whether it is shown.</summary>
    public class Application
    {
        public bool Visible { get; set; }
    }

    public class ExcelAgent
    {
        public Application _app = new Application();
        public string Company;
        public string strExcelFile;

        private string templatePath;
        private HSSFWorkbook template;
        private string bookPath;
        private HSSFWorkbook book;
        private ISheet sheet;

        public static string LocalPath(string path)
        {
            string driveC = Environment.GetEnvironmentVariable("EXCELX_DRIVE_C");
            if (!string.IsNullOrEmpty(driveC) && path.StartsWith("C:", StringComparison.OrdinalIgnoreCase))
                path = driveC + path.Substring(2);
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        public void Open(string path)
        {
            templatePath = LocalPath(path);
            using (FileStream file = File.OpenRead(templatePath))
                template = new HSSFWorkbook(file);
        }

        /// <summary>
        /// Copies the template's sheet, under sheetName, into the workbook fileName: opened when it
        /// exists, else created. A relative fileName lies beside the template. The last two
        /// arguments are left empty by the callers and have no use here.
        /// </summary>
        public void CreateNewSheet(string fileName, string templateSheet, string sheetName, string option1, string option2)
        {
            bookPath = Path.Combine(Path.GetDirectoryName(templatePath), LocalPath(fileName));
            if (File.Exists(bookPath))
                using (FileStream file = File.OpenRead(bookPath))
                    book = new HSSFWorkbook(file);
            else
                book = new HSSFWorkbook();
            ((HSSFSheet)template.GetSheet(templateSheet)).CopyTo(book, sheetName, true, true);
            sheet = book.GetSheet(sheetName);
        }

        private ICell Cell(int row, int column)
        {
            IRow line = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
            return line.GetCell(column - 1) ?? line.CreateCell(column - 1);
        }

        public void SetCellValue(int row, int column, string value)
        {
            Cell(row, column).SetCellValue(value);
        }

        public string GetCellValue(int row, int column)
        {
            ICell cell = sheet.GetRow(row - 1)?.GetCell(column - 1);
            return cell == null ? "" : cell.ToString();
        }

        public string GetRangeValue(int row1, int row2, int column1, int column2)
        {
            string value = "";
            for (int row = row1; row <= row2; row++)
                for (int column = column1; column <= column2; column++)
                    value += GetCellValue(row, column);
            return value;
        }

        public void HideRows(int row1, int column1, int row2, int column2)
        {
            for (int row = row1; row <= row2; row++)
                Cell(row, column1).Row.ZeroHeight = true;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(bookPath));
            using (FileStream file = File.Create(bookPath))
                book.Write(file);
        }

        /// <summary>Plain printer stand-in: the sheet's rows as text, in a file beside the workbook.</summary>
        public void PrintOut()
        {
            string[] lines = Enumerable.Range(0, sheet.LastRowNum + 1)
                .Select(index => sheet.GetRow(index))
                .Select(line => line == null ? "" : string.Join("\t", line.Cells.Select(cell => cell.ToString())))
                .ToArray();
            File.WriteAllLines(Path.ChangeExtension(bookPath, sheet.SheetName + ".txt"), lines);
        }

        public void Close()
        {
            book = null;
            sheet = null;
        }
    }
}
