/*
 * Tests IDCardRecogniseService's template list and the text and Excel records it writes. Each test
 * has its own temporary folder, which the constructor creates and Dispose deletes with its
 * contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using SoltaRix.Enums;
using SoltaRix.Services.Windows.Navigation;
using Xunit;

namespace SoltaRix.Tests.Services
{
    public class IDCardRecogniseServiceTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "idcard-" + Guid.NewGuid().ToString("N"));

        public IDCardRecogniseServiceTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TemplateIndexIsItsPositionInTheList()
        {
            // Each template's IDCardIndex must equal its position in the list, so for an empty
            // list the loop checks nothing.
            var templates = new IDCardRecogniseService().GetIDCardTemplates();
            for (int i = 0; i < templates.Count; i++)
            {
                Assert.Equal(i, templates[i].IDCardIndex);
            }
        }

        [Fact]
        public void TextRecordIsOneLinePerFieldThenThePictureAndAnEmptyLine()
        {
            string file = Path.Combine(folder, "IDCARD.txt");
            // CreateText starts the file, and each AppendData writes one "key:value" line per
            // field, then "Image:<picture>", then an empty line that ends the record.
            IDCardRecogniseService.CreateText(file);
            new IDCardRecogniseService().AppendData(file, "a.jpg", OutputFormatEnum.Text,
                new Dictionary<string, string> { { "name", "Li" }, { "number", "42" } });
            Assert.Equal(new[] { "name:Li", "number:42", "Image:a.jpg", "" }, File.ReadAllLines(file));
        }

        [Fact]
        public void ExcelRowsGoUnderTheHeaderOfTheirField()
        {
            string file = Path.Combine(folder, "IDCARD.xls");
            var service = new IDCardRecogniseService();
            // The header starts empty and grows as new field names arrive. After the first record
            // it reads name, Image. The second record brings in "number", which gets column 2
            // after Image, while its "name" still goes to column 0. Row 1 holds a.jpg's record and
            // row 2 holds b.jpg's, and Excel_JPG writes its cells here in the same way as Excel.
            IDCardRecogniseService.CreateExcel(file, new Dictionary<string, string>());
            service.AppendData(file, "a.jpg", OutputFormatEnum.Excel, new Dictionary<string, string> { { "name", "Li" } });
            service.AppendData(file, "b.jpg", OutputFormatEnum.Excel_JPG, new Dictionary<string, string> { { "number", "7" }, { "name", "Wu" } });

            HSSFWorkbook workbook;
            using (var stream = File.OpenRead(file))
            {
                workbook = new HSSFWorkbook(stream);
            }
            var sheet = workbook.GetSheetAt(0);
            Assert.Equal("name", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal("Image", sheet.GetRow(0).GetCell(1).StringCellValue);
            Assert.Equal("number", sheet.GetRow(0).GetCell(2).StringCellValue);
            Assert.Equal("Wu", sheet.GetRow(2).GetCell(0).StringCellValue);
            Assert.Equal("b.jpg", sheet.GetRow(2).GetCell(1).StringCellValue);
            Assert.Equal("7", sheet.GetRow(2).GetCell(2).StringCellValue);
        }
    }
}
