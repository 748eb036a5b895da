/*
 * Tests ExcelHelper and ContextMenuHelper. xUnit creates a new instance for each test, so every
 * test gets its own temporary folder: the constructor creates it and Dispose deletes it with all
 * its contents. The Excel tests reopen the written .xls files through ReadSheet with NPOI's HSSF
 * reader, and the menu test works on a string alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using Xunit;

namespace SoltaRix.Tests.Helpers
{
    public class ExcelAndMenuHelperTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "SoltaRixHelperTests", Guid.NewGuid().ToString("N"));

        public ExcelAndMenuHelperTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private ISheet ReadSheet(string name, string sheetName)
        {
            using (FileStream stream = File.OpenRead(Path.Combine(folder, name)))
            {
                // HSSFWorkbook reads the whole stream while it is being constructed, so the
                // returned sheet stays usable after the stream is closed.
                return new HSSFWorkbook(stream).GetSheet(sheetName);
            }
        }

        [Fact]
        public void EachLineOfTheTextGoesIntoItsOwnCell()
        {
            // Of "A\r\n\r\nB\n", the empty middle line and the trailing newline add no cells: only
            // the two non-empty lines become cells 0 and 1, and cell 2 does not exist.
            ExcelHelper.AppentExcel(folder, "P<UTOERIKSSON\r\n\r\nL898902C36UTO\n", "list.xls", "Sheet", new List<string>());

            IRow row = ReadSheet("list.xls", "Sheet").GetRow(0);
            Assert.Equal("P<UTOERIKSSON", row.GetCell(0).StringCellValue);
            Assert.Equal("L898902C36UTO", row.GetCell(1).StringCellValue);
            Assert.Null(row.GetCell(2));
        }

        [Fact]
        public void EachCallAppendsARowBelowTheHeader()
        {
            var header = new List<string> { "Line 1", "Line 2" };
            // The header goes to row 0. The second call to the same file adds its text at row 2
            // without writing the header again.
            ExcelHelper.AppentExcel(folder, "first", "list.xls", "Sheet", header);
            ExcelHelper.AppentExcel(folder, "second", "list.xls", "Sheet", header);

            ISheet sheet = ReadSheet("list.xls", "Sheet");
            Assert.Equal("Line 1", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal("first", sheet.GetRow(1).GetCell(0).StringCellValue);
            Assert.Equal("second", sheet.GetRow(2).GetCell(0).StringCellValue);
        }

        [Fact]
        public void MenuIsBuiltFromTheSettingStringInItsOrder()
        {
            // Entries of the form "Mode:Key" are separated by ';'. NoSuchMode is not a
            // CroppingEnum member and is dropped, and the empty trailing entry adds no item.
            // "Automatic:" keeps an empty key, and its DisplayName is the mode name.
            var items = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(
                "None:Key_Cropping_NoCropping;NoSuchMode:Key_X;Automatic:;");

            Assert.Equal(new[] { CroppingEnum.None, CroppingEnum.Automatic }, items.Select(i => i.CroppingMode).ToArray());
            Assert.Equal(new[] { "Key_Cropping_NoCropping", "" }, items.Select(i => i.DisplayKey).ToArray());
            Assert.Equal("Automatic", items[1].DisplayName);
        }
    }
}
