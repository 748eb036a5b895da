/*
 * Recognise takes a template index and an image path and returns string pairs. AppendData takes
 * such a dictionary with a file path, destination and output format, and adds a text line unless
 * isCreateTxtLine is false.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SoltaRix.Models.Navigation;
using System.Windows.Controls;
using SoltaRix.Enums;

namespace SoltaRix.Services.Navigation
{
    public interface IIDCardRecogniseService
    {
        void InitRecognise();

        //获取模板信息
        ObservableCollection<IDCardTypeOptionModel> GetIDCardTemplates();

        Dictionary<string, string> Recognise(int IDTemplateIndex, string imagePath);

        bool AppendData(string filePath, string dstPath, OutputFormatEnum OutputFormat, Dictionary<string, string> collection, bool isCreateTxtLine = true);
    }
}
