// Stands in for the engine's spreadsheet log of scanned codes, written with NPOI: a workbook with a
// header row (.xls gives the old format, any other name .xlsx), then one appended row per call.
using System;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace DorlanoScan.Engine
{
    public static class NPOIExcelHelper
    {
        public static bool CreateExcel(string path, string[] headers)
        {
            try
            {
                IWorkbook workbook = path.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) ? new HSSFWorkbook() : (IWorkbook)new XSSFWorkbook();
                var row = workbook.CreateSheet().CreateRow(0);
                var names = headers ?? new string[0];
                for (int i = 0; i < names.Length; i++)
                {
                    row.CreateCell(i).SetCellValue(names[i]);
                }
                using (var stream = File.Create(path))
                {
                    workbook.Write(stream);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Appends the row: code, image path.
        /// </summary>
        public static void AppendExcel(string path, string barcode, string imagePath)
        {
            Append(path, new[] { barcode, imagePath });
        }

        /// <summary>
        /// Appends one row: every code, then the image path.
        /// </summary>
        public static void AppendExcel(string path, string[] barcodes, string imagePath)
        {
            Append(path, barcodes.Concat(new[] { imagePath }).ToArray());
        }

        private static void Append(string path, string[] values)
        {
            IWorkbook workbook;
            using (var stream = File.OpenRead(path))
            {
                workbook = WorkbookFactory.Create(stream);
            }
            var sheet = workbook.NumberOfSheets > 0 ? workbook.GetSheetAt(0) : workbook.CreateSheet();
            var row = sheet.CreateRow(sheet.PhysicalNumberOfRows == 0 ? 0 : sheet.LastRowNum + 1);
            for (int i = 0; i < values.Length; i++)
            {
                row.CreateCell(i).SetCellValue(values[i]);
            }
            using (var stream = File.Create(path))
            {
                workbook.Write(stream);
            }
        }
    }
}
