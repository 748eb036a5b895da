/*
 * Records scan entries in a legacy .xls workbook through NPOI. CreateExcel writes a new file whose
 * only row is a styled header. AppendExcel later reopens that file, adds one row below the last
 * used one and writes the whole workbook back, and ExcelIsExist lets a caller choose between the
 * two. The workBook field is replaced by each call and used only within it, and both writing
 * methods report failure by returning false.
 */
using LanleVel.Log;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.IO;

namespace SoltaRix.Services.Navigation
{
    public class BarcodeExcelService : IExcelService
    {
        private HSSFWorkbook workBook;

        public bool AppendExcel(string path, string content, string folderImage, string sheetName, List<string> headerList)
        {
            bool flag = false;
            try
            {
                // The workbook is read fully into memory and this stream is closed first, because
                // the same path is reopened below with FileMode.Create, which truncates it.
                using (FileStream stream = File.OpenRead(path))
                {
                    this.workBook = new HSSFWorkbook(stream);
                }
                ISheet sheet = this.workBook.GetSheet(sheetName);
                // The new row goes below the last one in use, so with only the header row from
                // CreateExcel, LastRowNum is 0 and the entry lands in row 1. If no sheet has
                // sheetName, the following lines fail and the catch returns false.
                int rowIndex = sheet.LastRowNum + 1;
                IRow row = sheet.CreateRow(rowIndex);
                ICell cell = row.CreateCell(0);
                cell.SetCellValue(content);
                cell.CellStyle.WrapText = true;
                // The image columns are filled only when an image path is given: column 1 holds
                // the file name alone, and column 2 holds the full path, made clickable by a URL
                // hyperlink in its own underlined style.
                if (!string.IsNullOrEmpty(folderImage))
                {
                    ICellStyle cellStyle = this.workBook.CreateCellStyle();
                    cellStyle.VerticalAlignment = VerticalAlignment.Center;
                    IFont font = this.workBook.CreateFont();
                    font.Color = 12;
                    font.Underline = FontUnderlineType.Single;
                    cellStyle.SetFont(font);
                    ICell cell2 = row.CreateCell(1);
                    cell2.SetCellValue(Path.GetFileName(folderImage));
                    cell2.CellStyle.VerticalAlignment = VerticalAlignment.Center;
                    ICell cell3 = row.CreateCell(2);
                    cell3.SetCellValue(folderImage);
                    HSSFHyperlink link = new HSSFHyperlink(HyperlinkType.Url) {
                        Address = folderImage
                    };
                    cell3.Hyperlink = link;
                    cell3.CellStyle = cellStyle;
                }
                // Columns 3 and 4 both receive the current time as a date value; only their number
                // formats differ, so one displays the date and the other the clock time.
                ICell cell4 = row.CreateCell(3);
                cell4.SetCellValue(DateTime.Now);
                ICellStyle cellStyle2 = this.workBook.CreateCellStyle();
                cellStyle2.VerticalAlignment = VerticalAlignment.Center;
                IDataFormat dataFormat = this.workBook.CreateDataFormat();
                cellStyle2.DataFormat = dataFormat.GetFormat("yyyy/mm/dd");
                cell4.CellStyle = cellStyle2;
                ICell cell5 = row.CreateCell(4);
                cell5.SetCellValue(DateTime.Now);
                ICellStyle cellStyle3 = this.workBook.CreateCellStyle();
                cellStyle3.VerticalAlignment = VerticalAlignment.Center;
                IDataFormat timeFormat = this.workBook.CreateDataFormat();
                cellStyle3.DataFormat = timeFormat.GetFormat("hh:mm:ss");
                cell5.CellStyle = cellStyle3;
                sheet.AutoSizeColumn(1);
                sheet.AutoSizeColumn(2);
                sheet.AutoSizeColumn(3);
                sheet.AutoSizeColumn(4);
                // The file is truncated only here, so an exception in any earlier step leaves it
                // on disk unchanged.
                FileStream outputStream = new FileStream(path, FileMode.Create);
                this.workBook.Write(outputStream);
                outputStream.Close();
                flag = true;
            }
            catch
            {
                flag = false;
            }
            return flag;
        }

        public bool CreateExcel(string targetPath, string sheetName, List<string> headerList)
        {
            bool flag = false;
            // The target is created or truncated before the try, so a failure to open it
            // propagates to the caller instead of returning false.
            FileStream stream = new FileStream(targetPath, FileMode.Create);
            try
            {
                this.workBook = new HSSFWorkbook();
                ISheet sheet = this.workBook.CreateSheet(sheetName);
                sheet.SetColumnWidth(0, 0x3200);
                sheet.CreateRow(0);
                ICellStyle cellStyle = this.workBook.CreateCellStyle();
                cellStyle.FillForegroundColor = 0x22;
                cellStyle.FillPattern = FillPattern.SolidForeground;
                cellStyle.VerticalAlignment = VerticalAlignment.Center;
                IFont font = this.workBook.CreateFont();
                font.Color = 8;
                font.IsBold = true;
                cellStyle.SetFont(font);
                // One header cell is made per entry, from column 0 rightward, all sharing one
                // bold, filled style; an empty list leaves row 0 without cells.
                for (int i = 0; i < headerList.Count; i++)
                {
                    HSSFCellUtil.CreateCell(sheet.GetRow(0), i, headerList[i]).CellStyle = cellStyle;
                }
                this.workBook.Write(stream);
                stream.Close();
                flag = true;
            }
            catch (Exception exception)
            {
                LogHelper.LogError(exception);
                stream.Close();
                flag = false;
            }
            return flag;
        }

        public bool ExcelIsExist(string path)
        {
            return File.Exists(path);
        }
    }
}
