/*
 * Excel operations: checking whether a file exists, creating one with a sheet name and headers,
 * and appending content with an image folder.
 */
using System.Collections.Generic;

namespace SoltaRix.Services.Navigation
{
    public interface IExcelService
    {
        bool ExcelIsExist(string path);
        bool AppendExcel(string excelPath, string content, string folderImage, string sheetName, List<string> headerList);
        bool CreateExcel(string targetPath, string sheetName, List<string> headerList);
    }
}
