using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using LanleVel.Log;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Helpers.Export;
using SoltaRix.Models.Navigation;
using SoltaRix.Services.Navigation;

namespace SoltaRix.Services.Windows.Navigation
{
    /// <summary>
    /// Identity documents read by the local STR engine (STRSDKHelper): each template is one of
    /// the engine's document types, and a result is the engine's field names and values. Results
    /// are collected in a text file (one "name:value" line per field) or an .xls workbook (a
    /// header row of field names, then one row per document).
    /// </summary>
    public class IDCardRecogniseService : IIDCardRecogniseService
    {
        /// <summary>
        /// The engine's type numbers (see STRExportSvc.GetIdTypeByStr): 1000 identity card,
        /// 1001 passport.
        /// </summary>
        private static readonly (IDCardTypeEnum Type, int EngineType, string Key)[] Templates =
        {
            (IDCardTypeEnum.IDCARD, 1000, "Key_NavigationBar_STR_TicketType_IDCard"),
            (IDCardTypeEnum.PCN, 1001, "Key_NavigationBar_STR_TicketType_Passport"),
        };

        /// <summary>
        /// The column that holds the picture a row was read from.
        /// </summary>
        public const string ImageColumn = "Image";

        private static readonly object initLock = new object();
        private static bool isInit;

        /// <summary>
        /// Loads the engine's layouts and OCR data from the STR folder once; a failure is logged
        /// and recognition then returns nothing.
        /// </summary>
        public void InitRecognise()
        {
            lock (initLock)
            {
                if (isInit)
                {
                    return;
                }
                try
                {
                    string strDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "STR");
                    STRSDKHelper.clrLoadLayoutFile(Path.Combine(strDir, "feature2"));
                    STRSDKHelper.init_ocr(strDir);
                    isInit = true;
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }
        }

        public ObservableCollection<IDCardTypeOptionModel> GetIDCardTemplates()
        {
            var options = new ObservableCollection<IDCardTypeOptionModel>();
            for (int i = 0; i < Templates.Length; i++)
            {
                options.Add(new IDCardTypeOptionModel
                {
                    IDCardTypeMode = Templates[i].Type,
                    IDCardIndex = i,
                    IDCardName = Templates[i].Type.ToString(),
                    DisplayKey = Templates[i].Key,
                    DisplayName = Templates[i].Type.ToString()
                });
            }
            return options;
        }

        /// <summary>
        /// The fields read from the picture with template IDTemplateIndex (by the engine call of
        /// STRExportSvc.GetResByLocal); empty when the index is no template or the engine read
        /// nothing.
        /// </summary>
        public Dictionary<string, string> Recognise(int IDTemplateIndex, string imagePath)
        {
            if (IDTemplateIndex < 0 || IDTemplateIndex >= Templates.Length || !File.Exists(imagePath))
            {
                return new Dictionary<string, string>();
            }
            STRUploadImgError errorCode = STRUploadImgError.None;
            int returnType = 0;
            var read = STRExportSvc.Instance.GetResByLocal(imagePath, Templates[IDTemplateIndex].EngineType, ref errorCode, ref returnType).FirstOrDefault();
            return read ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Adds one document to the text or Excel file at filePath, with dstPath, the saved
        /// picture. In a text file isCreateTxtLine ends the record with an empty line.
        /// </summary>
        public bool AppendData(string filePath, string dstPath, OutputFormatEnum OutputFormat, Dictionary<string, string> collection, bool isCreateTxtLine = true)
        {
            try
            {
                switch (OutputFormat)
                {
                    case OutputFormatEnum.Excel:
                    case OutputFormatEnum.Excel_JPG:
                        return AppendExcel(filePath, dstPath, collection);
                    default:
                        return AppendText(filePath, dstPath, collection, isCreateTxtLine);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Creates (or empties) the text file.
        /// </summary>
        public static bool CreateText(string filePath)
        {
            return new TextService().CreateText(filePath);
        }

        /// <summary>
        /// Creates the workbook with one empty sheet; its header row is written by the first
        /// AppendData. Every caller passes an empty header.
        /// </summary>
        public static bool CreateExcel(string filePath, Dictionary<string, string> header)
        {
            try
            {
                var workbook = new HSSFWorkbook();
                workbook.CreateSheet("Sheet1");
                Save(workbook, filePath);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
        }

        private static bool AppendText(string filePath, string dstPath, Dictionary<string, string> collection, bool isCreateTxtLine)
        {
            var lines = new List<string>();
            foreach (var field in collection ?? new Dictionary<string, string>())
            {
                lines.Add(field.Key + ":" + field.Value);
            }
            if (!string.IsNullOrEmpty(dstPath))
            {
                lines.Add(ImageColumn + ":" + dstPath);
            }
            if (isCreateTxtLine)
            {
                lines.Add(string.Empty);
            }
            return new TextService().AppendText(filePath, string.Join(Environment.NewLine, lines));
        }

        /// <summary>
        /// A missing header row is written from this document's field names; values go under the
        /// header of their field, and a field the header lacks gets a new column.
        /// </summary>
        private static bool AppendExcel(string filePath, string dstPath, Dictionary<string, string> collection)
        {
            if (!File.Exists(filePath))
            {
                CreateExcel(filePath, null);
            }
            HSSFWorkbook workbook;
            using (FileStream stream = File.OpenRead(filePath))
            {
                workbook = new HSSFWorkbook(stream);
            }
            ISheet sheet = workbook.NumberOfSheets > 0 ? workbook.GetSheetAt(0) : workbook.CreateSheet("Sheet1");
            var values = new Dictionary<string, string>(collection ?? new Dictionary<string, string>());
            values[ImageColumn] = dstPath ?? string.Empty;

            IRow header = sheet.GetRow(0) ?? sheet.CreateRow(0);
            var columns = new List<string>();
            for (int i = 0; i < header.LastCellNum; i++)
            {
                columns.Add(header.GetCell(i)?.StringCellValue ?? string.Empty);
            }
            foreach (var key in values.Keys.Where(k => !columns.Contains(k)).ToList())
            {
                header.CreateCell(columns.Count).SetCellValue(key);
                columns.Add(key);
            }

            IRow row = sheet.CreateRow(sheet.LastRowNum + 1);
            for (int i = 0; i < columns.Count; i++)
            {
                string value;
                if (values.TryGetValue(columns[i], out value))
                {
                    row.CreateCell(i).SetCellValue(value);
                }
            }
            Save(workbook, filePath);
            return true;
        }

        private static void Save(IWorkbook workbook, string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
        }
    }
}
