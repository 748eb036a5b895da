using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Appends recognised text to an .xls list without image links (NPOI).
    /// </summary>
    public static class ExcelHelper
    {
        /// <summary>
        /// Appends one row to sheetName of folder\name: each non-empty line of content goes into
        /// its own cell, left to right. The workbook and sheet are made when missing, with
        /// headerList as row 0 when it has entries.
        /// </summary>
        public static void AppentExcel(string currentFolderPath, string content, string name, string sheetName, List<string> headerList)
        {
            string filePath = Path.Combine(currentFolderPath, name);
            HSSFWorkbook workBook;
            if (File.Exists(filePath))
            {
                using (FileStream stream = File.OpenRead(filePath))
                {
                    workBook = new HSSFWorkbook(stream);
                }
            }
            else
            {
                workBook = new HSSFWorkbook();
            }
            ISheet sheet = workBook.GetSheet(sheetName);
            if (sheet == null)
            {
                sheet = workBook.CreateSheet(sheetName);
                if (headerList != null && headerList.Count > 0)
                {
                    IRow header = sheet.CreateRow(0);
                    for (int i = 0; i < headerList.Count; i++)
                    {
                        header.CreateCell(i).SetCellValue(headerList[i]);
                    }
                }
            }
            // An empty sheet has no rows and PhysicalNumberOfRows 0, so the first row goes at 0.
            int rowIndex = sheet.PhysicalNumberOfRows == 0 ? 0 : sheet.LastRowNum + 1;
            IRow row = sheet.CreateRow(rowIndex);
            string[] lines = (content ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < lines.Length; i++)
            {
                row.CreateCell(i).SetCellValue(lines[i].Trim());
            }
            using (FileStream output = new FileStream(filePath, FileMode.Create))
            {
                workBook.Write(output);
            }
        }
    }
}
