/*
 * Backs the option panel: it fills each option list (output format, cropping, image effect,
 * compression, language, naming) and picks its initial entry through OCRContextMenuHelper with a
 * stored key. Prefix and watermark are read from LastSettingHelper, and changes are broadcast
 * through EventAggregator so other views react. It also keeps OperationHistoryList as an undo/redo
 * chain: Apply appends steps, BackOperation and NextOperation move the IsCurrent flag and publish
 * the chosen step, and CanBack, CanNext and CanApply gate those commands. Save and export publish
 * the step in use with the option parameters, then empty the history. InitLanguage reads
 * OutputFormatOption, so InitOutPut has to run before it.
 */
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Models.Navigation;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Enums;
using SoltaRix.OCR.Helpers;
using SoltaRix.OCR.Models.Operation;
using SoltaRix.OCR.Models.SubWindow;
using SoltaRix.ViewModels;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SoltaRix.OCR.ViewModels.Services
{
    public class OptionControlViewModelService
    {
        /// <summary>
        /// 退出
        /// </summary>
        internal static void Exit(object arg, OptionControlViewModel optionControlViewModel)
        {
            var win = ViewModelLocator.OCRMainViewInstance;
            // The history is emptied before the main OCR window closes, so no step list outlives
            // the window.
            optionControlViewModel.OperationHistoryList.Clear();
            win.Close();
        }

        /// <summary>
        /// 初始化输出格
        /// </summary>
        /// <param name="optionControlViewModel"></param>
        internal static void InitOutPut(OptionControlViewModel optionControlViewModel)
        {
            optionControlViewModel.OutputFormatOptionModels.Add(new OCROutputFormatOptionModel() { DisplayKey = "Key_OutputFormat_PDFImage", OutputFormatMode = OCROutputFormatEnum.PDF });
            optionControlViewModel.OutputFormatOptionModels.Add(new OCROutputFormatOptionModel() { DisplayKey = "Key_OutputFormat_PDFSearchable", OutputFormatMode = OCROutputFormatEnum.PDF_Searchable });
            optionControlViewModel.OutputFormatOptionModels.Add(new OCROutputFormatOptionModel() { DisplayKey = "Key_OutputFormat_PDFText", OutputFormatMode = OCROutputFormatEnum.PDF_Text });
            optionControlViewModel.OutputFormatOptionModels.Add(new OCROutputFormatOptionModel() { DisplayKey = String.Empty, OutputFormatMode = OCROutputFormatEnum.Text });
            optionControlViewModel.OutputFormatOptionModels.Add(new OCROutputFormatOptionModel() { DisplayKey = string.Empty, OutputFormatMode = OCROutputFormatEnum.Word });
            optionControlViewModel.OutputFormatOptionModels.Add(new OCROutputFormatOptionModel() { DisplayKey = String.Empty, OutputFormatMode = OCROutputFormatEnum.Excel });
            optionControlViewModel.OutputFormatOptionModels.Add(new OCROutputFormatOptionModel() { DisplayKey = "Key_OutputFormat_EpubText", OutputFormatMode = OCROutputFormatEnum.Epub_Text });


            // The initial format is looked up by the "OCR_OutPut" key. Running
            // OutputFormatSelectedChanged straight away sets the enable flags and the icon, and
            // publishes the starting format. That call dereferences OutputFormatOption, so the
            // lookup must return an entry.
            optionControlViewModel.OptionParameter.OutputFormatOption = OCRContextMenuHelper.GetOutputOptionByKey(optionControlViewModel.OutputFormatOptionModels, "OCR_OutPut");
            OutputFormatSelectedChanged(optionControlViewModel);
        }

        /// <summary>
        ///初始化裁剪
        /// </summary>
        /// <param name="optionControlViewModel"></param>
        internal static void InitCropp(OptionControlViewModel optionControlViewModel)
        {
            optionControlViewModel.CroppingOptionModels.Add(new OCRCroppingOptionModel() { DisplayKey = "Key_Cropping_Automatic", CroppingMode = OCRCroppingEnum.Automatic });
            optionControlViewModel.CroppingOptionModels.Add(new OCRCroppingOptionModel() { DisplayKey = "Key_Cropping_SelfDefined", CroppingMode = OCRCroppingEnum.SelfDefined });
            // The starting cropping mode is chosen by the "OCR_Crop" key.
            optionControlViewModel.OptionParameter.CroppingOption = OCRContextMenuHelper.GetCroppingOptionByKey(optionControlViewModel.CroppingOptionModels, "OCR_Crop");
            // CroppingSelectedChanged expects an EventCommandParameter, so the view model is
            // wrapped in one here to publish the starting cropping mode.
            CroppingSelectedChanged(new EventCommandParameter() { Parameter = optionControlViewModel });
        }

        /// <summary>
        /// 初始化特效、默认处理方式--黑白二值化
        /// </summary>
        /// <param name="optionControlViewModel"></param>
        internal static void InitImageSetting(OptionControlViewModel optionControlViewModel)
        {
            optionControlViewModel.ImageSettingOptionModels.Add(new OCRImageSettingOptionModel() { DisplayKey = "Key_ImageSettings_Original", ImageSettingMode = OCRImageSettingEnum.FullColor });
            optionControlViewModel.ImageSettingOptionModels.Add(new OCRImageSettingOptionModel() { DisplayKey = "Key_ImageSettings_Document", ImageSettingMode = OCRImageSettingEnum.BlackAndWhiteDocument });
            optionControlViewModel.ImageSettingOptionModels.Add(new OCRImageSettingOptionModel() { DisplayKey = "Key_ImageSettings_BWBinarized", ImageSettingMode = OCRImageSettingEnum.BlackAndWhite });
            optionControlViewModel.ImageSettingOptionModels.Add(new OCRImageSettingOptionModel() { DisplayKey = "Key_ImageSettings_BWRedStamp", ImageSettingMode = OCRImageSettingEnum.RedMode });
            optionControlViewModel.ImageSettingOptionModels.Add(new OCRImageSettingOptionModel() { DisplayKey = "Key_ImageSettings_BWBlueStamp", ImageSettingMode = OCRImageSettingEnum.BlueMode });
            optionControlViewModel.ImageSettingOptionModels.Add(new OCRImageSettingOptionModel() { DisplayKey = "Key_ImageSettings_FilterRed", ImageSettingMode = OCRImageSettingEnum.FilterRed });
            optionControlViewModel.ImageSettingOptionModels.Add(new OCRImageSettingOptionModel() { DisplayKey = "Key_ImageSettings_FilterBlue", ImageSettingMode = OCRImageSettingEnum.FilterBlue });
            optionControlViewModel.ImageSettingOptionModels.Add(new OCRImageSettingOptionModel() { DisplayKey = "Key_ImageSettings_Enhanced", ImageSettingMode = OCRImageSettingEnum.ColorEnhance });
            optionControlViewModel.ImageSettingOptionModels.Add(new OCRImageSettingOptionModel() { DisplayKey = "Key_ImageSettings_Gray", ImageSettingMode = OCRImageSettingEnum.Gray });

            // Unlike output format and cropping, the effect selection publishes no change event at
            // initialisation.
            optionControlViewModel.OptionParameter.ImageSettingOption = OCRContextMenuHelper.GetImageSettingOptionByKey(optionControlViewModel.ImageSettingOptionModels, "OCR_Effect");
        }

        /// <summary>
        /// 初始化压缩比
        /// </summary>
        /// <param name="optionControlViewModel"></param>
        internal static void InitCompress(OptionControlViewModel optionControlViewModel)
        {
            optionControlViewModel.CompressionScaleOptionModels.Add(new OCRCompressionOptionModel() { CompressionType = OCRCompressionEnum.Standard, DisplayKey = "Key_Setting_StandardCompression" });
            optionControlViewModel.CompressionScaleOptionModels.Add(new OCRCompressionOptionModel() { CompressionType = OCRCompressionEnum.Low, DisplayKey = "Key_Setting_LowCompression" });
            optionControlViewModel.CompressionScaleOptionModels.Add(new OCRCompressionOptionModel() { CompressionType = OCRCompressionEnum.High, DisplayKey = "Key_Setting_HighCompression" });

            // The compression default is found by the "OCR_Compress" key among the three entries
            // added above.
            optionControlViewModel.OptionParameter.CompressionScaleOption = OCRContextMenuHelper.GetCompressOptionByKey(optionControlViewModel.CompressionScaleOptionModels, "OCR_Compress");
        }

        /// <summary>
        /// 初始化识别语言
        /// </summary>
        /// <param name="optionControlViewModel"></param>
        internal static void InitLanguage(OptionControlViewModel optionControlViewModel)
        {
            List<IRISRecoginizeLanguageModel> commonLanguage;
            // The language list arrives through the out parameter and is consumed only inside the
            // try below.
            CmOCRProcessHelper.GetLanguage(out commonLanguage);

            // A null list or a failure while adding makes the exception get logged here. The
            // language list may then be empty or partly filled, and initialisation goes on to
            // select a default.
            try
            {
                foreach (var item in commonLanguage)
                {
                    optionControlViewModel.LanguageOptionModels.Add(
                        new OCRLanguageOptionModel()
                        {
                            LanguageKey = item.Key
                            ,
                            DisplayName = item.Name
                        }
                    );
                }
            }
            catch (Exception e1)
            {
                LogHelper.LogError(e1);
            }

            // The stored "Document_Language" value is used as the key that picks the starting
            // language option.
            string name = LastSettingHelper.ReadValue<string>("Document_Language");
            optionControlViewModel.OptionParameter.LanguageOption = OCRContextMenuHelper.GetLanguageOptionByKey(optionControlViewModel.LanguageOptionModels, name);

            // This needs OutputFormatOption already set, since SetLanguageDisable switches on its
            // mode.
            SetLanguageDisable(optionControlViewModel);
        }

        private static void SetLanguageDisable(OptionControlViewModel optionControlViewModel)
        {
            // PDF turns language off and every listed text-producing format turns it on. A mode
            // missing from this switch leaves LanguageIsEnable as it was.
            switch (optionControlViewModel.OptionParameter.OutputFormatOption.OutputFormatMode)
            {
                case OCROutputFormatEnum.PDF:
                    optionControlViewModel.LanguageIsEnable = false;
                    break;
                case OCROutputFormatEnum.HTML:
                case OCROutputFormatEnum.PDF_Searchable:
                case OCROutputFormatEnum.PDF_Text:
                case OCROutputFormatEnum.PPT:
                case OCROutputFormatEnum.PPT_Nolayout:
                case OCROutputFormatEnum.Word:
                case OCROutputFormatEnum.Word_Nolayout:
                case OCROutputFormatEnum.Excel:
                case OCROutputFormatEnum.Text:
                case OCROutputFormatEnum.Epub_Text:
                    optionControlViewModel.LanguageIsEnable = true;
                    break;
            }
        }

        /// <summary>
        /// 初始化命名格式
        /// </summary>
        /// <param name="optionControlViewModel"></param>
        internal static void InitNameFormat(OptionControlViewModel optionControlViewModel)
        {
            optionControlViewModel.NameFormatOptionModels.Add(new OCRNameFormatOptionModel() { NameFormatMode = OCRNameFormatEnum.Number, DisplayKey = "Key_NamedBy_Serial" });
            optionControlViewModel.NameFormatOptionModels.Add(new OCRNameFormatOptionModel() { NameFormatMode = OCRNameFormatEnum.DateTime, DisplayKey = "Key_NamedBy_DateTime" });
            // The naming default is picked by the "OCR_Names" key from the serial and date-time
            // entries.
            optionControlViewModel.OptionParameter.NameFormat = OCRContextMenuHelper.GetNameFormatOptionByKey(optionControlViewModel.NameFormatOptionModels, "OCR_Names");
        }

        /// <summary>
        /// 初始化输出文件命名前缀
        /// </summary>
        /// <param name="optionControlViewModel"></param>
        internal static void InitPrefix(OptionControlViewModel optionControlViewModel)
        {
            // The stored prefix is published at once so listeners start with it. Later edits are
            // published by PrefixLostFocus.
            optionControlViewModel.OptionParameter.Prefix = LastSettingHelper.ReadValue<string>("OCR_Prefix");
            //推送
            EventAggregator<OCRPrefixChangedArg>.Instance.Publish(
                parameter: new OCRPrefixChangedArg()
                {
                    Prefix = optionControlViewModel.OptionParameter.Prefix
                }
            );
        }
        /// <summary>
        /// 初始化水印
        /// </summary>
        /// <param name="optionControlViewModel"></param>
        public static void InitializedWatermark(OptionControlViewModel optionControlViewModel)
        {
            // A fresh watermark object replaces any earlier one. Each field then comes from its
            // own stored setting.
            optionControlViewModel.WaterMark = new OCRWatermarkParameterModel();
            optionControlViewModel.WaterMark.IsEnable = LastSettingHelper.ReadValue<bool>("OCR_WaterMark_IsEnabled");
            optionControlViewModel.WaterMark.Content = LastSettingHelper.ReadValue<string>("OCR_WaterMark_Content");
            optionControlViewModel.WaterMark.FontFamily = LastSettingHelper.ReadValue<string>("OCR_WaterMark_FontFamily");
            optionControlViewModel.WaterMark.FontSize = LastSettingHelper.ReadValue<int>("OCR_WaterMark_FontSize");
            optionControlViewModel.WaterMark.PositionCode = LastSettingHelper.ReadValue<int>("OCR_WaterMark_Position");
            optionControlViewModel.WaterMark.Opacity = LastSettingHelper.ReadValue<int>("OCR_WaterMark_Opacity");
            var color = LastSettingHelper.ReadValue<string>("OCR_WaterMark_Color");
            // A missing or empty stored colour gives a null Color, meaning none is set.
            if (string.IsNullOrEmpty(color))
            {
                optionControlViewModel.WaterMark.Color = null;
            }
            else
            {
                // ColorConverter accepts forms such as "#FF0000" or a named colour like "Red". An
                // unparseable string makes ConvertFromString throw, and nothing here catches it.
                optionControlViewModel.WaterMark.Color = (Color?)ColorConverter.ConvertFromString(color);
            }
        }

        /// <summary>
        /// 后退
        /// </summary>
        /// <param name="obj"></param>
        internal static void BackOperation(object obj)
        {
            if (obj != null)
            {
                OptionControlViewModel optionControlViewModel = obj as OptionControlViewModel;
                if (optionControlViewModel != null)
                {
                    OperationHistory currentOperationHistory;
                    //先将当前项设成上一步
                    if (optionControlViewModel.OperationHistoryList.Any(s => s.IsCurrent))
                    {
                        currentOperationHistory = optionControlViewModel.OperationHistoryList.First(s => s.IsCurrent);
                    }
                    else
                    {
                        currentOperationHistory = optionControlViewModel.OperationHistoryList.Last();
                    }

                    OperationHistory upOperationHistory;
                    // The position is found by matching ImagePath rather than by reference, so two
                    // steps with the same path resolve to the first match.
                    int currentIndex = optionControlViewModel.OperationHistoryList.FindIndex(s => s.ImagePath == currentOperationHistory.ImagePath);
                    // From position 0 the previous step is a new entry for the original
                    // SelectedImagePath, and that entry is not added to the list.
                    if (currentIndex == 0)
                    {
                        upOperationHistory = new OperationHistory() { ImagePath = optionControlViewModel.SelectedImagePath };
                    }
                    else
                    {
                        // Example: list [original, crop, effect] with no flag set. The current
                        // step is effect at index 2, so crop at index 1 becomes current.
                        upOperationHistory = optionControlViewModel.OperationHistoryList[currentIndex - 1];
                    }

                    // The flags are moved before publishing, so at most these two entries change
                    // and listeners see a consistent list.
                    currentOperationHistory.IsCurrent = false;
                    upOperationHistory.IsCurrent = true;

                    //推送
                    EventAggregator<OCROperationControlEventArg>.Instance.Publish(
                       parameter: new OCROperationControlEventArg()
                       {
                           OperationHistory = upOperationHistory
                       }
                   );
                }
            }
        }

        /// <summary>
        /// 前进操作
        /// </summary>
        /// <param name="obj"></param>
        internal static void NextOperation(object obj)
        {
            if (obj != null)
            {
                OptionControlViewModel optionControlViewModel = obj as OptionControlViewModel;
                if (optionControlViewModel != null)
                {
                    OperationHistory OperationHistory;
                    // This assumes a flagged step exists that is not the last one, which is
                    // exactly what CanNext checks before this command runs.
                    int currentIndex = optionControlViewModel.OperationHistoryList.FindIndex(s => s.IsCurrent == true);
                    // Example: with three steps and index 1 current, index 2 becomes current.
                    OperationHistory = optionControlViewModel.OperationHistoryList[currentIndex + 1];

                    optionControlViewModel.OperationHistoryList[currentIndex].IsCurrent = false;
                    OperationHistory.IsCurrent = true;
                    //推送
                    EventAggregator<OCROperationControlEventArg>.Instance.Publish(
                        parameter: new OCROperationControlEventArg()
                        {
                            OperationHistory = OperationHistory
                        }
                    );
                }
            }
        }

        /// <summary>
        /// 图像剪裁--应用
        /// </summary>
        /// <param name="obj"></param>
        internal static void ApplyCropping(object obj)
        {
            // Code 0 marks a cropping step. An empty destPath makes Apply request a temp output
            // path.
            Apply(obj, operateCode: 0, destPath: string.Empty);
        }

        /// <summary>
        /// 图像设置--应用
        /// </summary>
        /// <param name="obj"></param>
        internal static void ApplyImageSetting(object obj)
        {
            // Code 1 marks an image-setting step, again written to a new temp path.
            Apply(obj, operateCode: 1, destPath: string.Empty);
        }

        /// <summary>
        /// Appends one history step and publishes it for the image view to process. Each step
        /// records the cropping and effect option objects selected at that moment.
        /// </summary>
        internal static void Apply(object obj, int operateCode, string destPath)
        {
            if (obj != null)
            {
                OptionControlViewModel optionControlViewModel = obj as OptionControlViewModel;
                if (optionControlViewModel != null)
                {
                    //将当前选择设为非
                    foreach (var item in optionControlViewModel.OperationHistoryList)
                    {
                        item.IsCurrent = false;
                    }
                    //最开始填入原始预览图
                    if (optionControlViewModel.OperationHistoryList.Count == 0)
                    {
                        optionControlViewModel.OperationHistoryList.Add(new OperationHistory()
                        {
                            ImagePath = optionControlViewModel.SelectedImagePath,
                            OperationType = 2,
                            SrcPath = optionControlViewModel.SelectedImagePath
                        });
                    }

                    OperationHistory operationHistory = new OperationHistory()
                    {
                        Cropping = optionControlViewModel.OptionParameter.CroppingOption
                        ,
                        ImagePath = string.IsNullOrEmpty(destPath) ? OCRPathHelper.GetTempPath() : destPath
                        ,
                        ImageSetting = optionControlViewModel.OptionParameter.ImageSettingOption
                        ,
                        OperationType = operateCode
                        ,
                        SrcPath = optionControlViewModel.SelectedImagePath
                    };
                    optionControlViewModel.OperationHistoryList.Add(operationHistory);
                    //推送
                    if (operateCode == 0)
                    {
                        EventAggregator<OCRApplyCroppingEventArg>.Instance.Publish(
                            parameter: new OCRApplyCroppingEventArg()
                            {
                                OperationHistory = operationHistory
                            }
                            );
                    }
                    else if (operateCode == 1)
                    {
                        EventAggregator<OCRApplyImageSettingEventArg>.Instance.Publish(
                            parameter: new OCRApplyImageSettingEventArg()
                            {
                                OperationHistory = operationHistory
                            }
                        );
                    }
                    // The preview is switched to the new step's output path whatever the operation
                    // code was.
                    optionControlViewModel.ShowImagePath = operationHistory.ImagePath;
                }
            }
        }

        /// <summary>
        /// 加载--开始
        /// </summary>
        /// <param name="obj"></param>
        internal static void Load(EventCommandParameter obj)
        {
            if (obj == null)
            {
                return;
            }
            var optionControlViewModel = obj.Parameter as OptionControlViewModel;
            if (optionControlViewModel == null)
            {
                return;
            }

            // When the panel loads it publishes the naming inputs and then the watermark, so
            // listeners receive the settings read during initialisation.
            PushForFileNameChange(optionControlViewModel);
            EventAggregator<OCRWaterSettingEventArg>.Instance.Publish(
                    parameter: new OCRWaterSettingEventArg()
                    {
                        WaterMark = optionControlViewModel.WaterMark
                    }
               );
        }

        /// <summary>
        /// 前缀控件失去焦点
        /// </summary>
        /// <param name="obj"></param>
        internal static void PrefixLostFocus(EventCommandParameter obj)
        {
            if (obj != null)
            {
                var optionControlViewModel = obj.Parameter as OptionControlViewModel;
                if (optionControlViewModel != null)
                {
                    //推送
                    EventAggregator<OCRPrefixChangedArg>.Instance.Publish(
                        parameter: new OCRPrefixChangedArg()
                        {
                            Prefix = optionControlViewModel.OptionParameter.Prefix
                        }
                    );
                }
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="obj"></param>
        internal static void Save(object obj)
        {
            // Save and export share one path and differ only in the event type that is published.
            SendMessageToImagePreview<OCRSaveEventArg>(obj);
        }

        /// <summary>
        ///  导出
        /// </summary>
        /// <param name="obj"></param>
        internal static void Exprot(object obj)
        {
            SendMessageToImagePreview<OCRExportEventArg>(obj);
        }

        /// <summary>
        /// The constraint requires every event type used here to derive from OCRSaveEventArg and to
        /// have a parameterless constructor. Both callers keep the default isAsync of true.
        /// </summary>
        private static void SendMessageToImagePreview<T>(object obj, bool isAsync = true)
             where T : OCRSaveEventArg, new()
        {
            if (obj == null)
            {
                return;
            }
            var optionControlViewModel = obj as OptionControlViewModel;
            if (optionControlViewModel == null)
            {
                return;
            }
            try
            {
                var eventArg = new T();
                eventArg.IsAsync = isAsync;
                // The step to use is chosen as the flagged step, else the last step, else the
                // plain selected image (see GetUseOperationHistory).
                eventArg.OperationHistory = GetUseOperationHistory(optionControlViewModel);
                eventArg.OptionParameterModel = optionControlViewModel.OptionParameter;
                // The event is published with a null sender, and the history is cleared only after
                // Publish returns. If an exception occurs, it is logged and the history is left as
                // it was.
                EventAggregator<T>.Instance.Publish(null, eventArg);
                //关闭之后
                optionControlViewModel.OperationHistoryList.Clear();
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
        }

        /// <summary>
        /// Never returns null: it tries the flagged step, then the last step, and for an empty list
        /// builds an entry whose ImagePath and SrcPath are both the selected image.
        /// </summary>
        private static OperationHistory GetUseOperationHistory(OptionControlViewModel optionControlViewModel)
        {
            OperationHistory operationHistoryItem = optionControlViewModel.OperationHistoryList.FirstOrDefault(x => x.IsCurrent);
            if (operationHistoryItem != null)
            {
                return operationHistoryItem;
            }
            else
            {
                operationHistoryItem = optionControlViewModel.OperationHistoryList.LastOrDefault();
                if (operationHistoryItem == null)
                {
                    operationHistoryItem = new OperationHistory() { ImagePath = optionControlViewModel.SelectedImagePath, SrcPath = optionControlViewModel.SelectedImagePath };
                }
                return operationHistoryItem;
            }
        }

        /// <summary>
        /// 是否可以切换至下一张
        /// </summary>
        /// <param name="operationHistoryList"></param>
        /// <returns></returns>
        internal static bool CanNext(List<OperationHistory> operationHistoryList)
        {
            // With fewer than two steps there is nothing ahead to move to.
            if (operationHistoryList == null
                || operationHistoryList.Count < 2)
            {
                return false;
            }
            //当前项在列表倒数1-2内，可以前进，否则，不可以
            int currentIndex = operationHistoryList.FindIndex(s => s.IsCurrent == true);
            if (currentIndex >= 0 && currentIndex < operationHistoryList.Count - 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否可以切换至上一张
        /// </summary>
        /// <param name="operationHistoryList"></param>
        /// <returns></returns>
        internal static bool CanBack(List<OperationHistory> operationHistoryList)
        {
            // A null or empty list can never step back.
            if (operationHistoryList == null
                || operationHistoryList.Count < 1)
            {
                return false;
            }
            //当前项在列表1--倒数第2内，可以返回，否则，不可
            if (operationHistoryList.FindIndex(s => s.IsCurrent == true) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 命名格式变更
        /// </summary>
        /// <param name="obj"></param>
        internal static void NameFormatSelectChanged(EventCommandParameter obj)
        {
            if (obj != null)
            {
                var optionControlViewModel = obj.Parameter as OptionControlViewModel;
                if (optionControlViewModel != null)
                {
                    //推送
                    EventAggregator<OCRNameFormatChangedArg>.Instance.Publish(
                        parameter: new OCRNameFormatChangedArg()
                        {
                            NameFormat = optionControlViewModel.OptionParameter.NameFormat.NameFormatMode

                        }
                        );
                }
            }
        }

        /// <summary>
        /// Publishes all three file-name inputs together. A null naming or output-format selection
        /// throws inside the try; the error is logged and nothing is published.
        /// </summary>
        private static void PushForFileNameChange(OptionControlViewModel optionControlViewModel)
        {
            try
            {
                EventAggregator<OCRNameFormatChangedArg>.Instance.Publish(
                parameter: new OCRNameFormatChangedArg()
                {
                    NameFormat = optionControlViewModel.OptionParameter.NameFormat.NameFormatMode,
                    OCROutputFormat = optionControlViewModel.OptionParameter.OutputFormatOption.OutputFormatMode,
                    Prefix = optionControlViewModel.OptionParameter.Prefix
                }
            );
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
        }

        /// <summary>
        /// 输出格式变更
        /// </summary>
        /// <param name="obj"></param>
        internal static void OutputFormatSelectedChangedCommand(EventCommandParameter obj)
        {
            if (obj != null)
            {
                var optionControlViewModel = obj.Parameter as OptionControlViewModel;
                if (optionControlViewModel != null)
                {
                    OutputFormatSelectedChanged(optionControlViewModel);
                }
            }
        }

        private static void OutputFormatSelectedChanged(OptionControlViewModel optionControlViewModel)
        {
            // Resulting flags: PDF turns image settings and compression on and language off.
            // PDF_Searchable turns all three on. Every other format turns language on and image
            // settings and compression off.
            if (optionControlViewModel.OptionParameter.OutputFormatOption.OutputFormatMode == OCROutputFormatEnum.PDF
               || optionControlViewModel.OptionParameter.OutputFormatOption.OutputFormatMode == OCROutputFormatEnum.PDF_Searchable)
            {
                optionControlViewModel.ImageSettingIsEnable = true;
                optionControlViewModel.CompressionSaleIsEnable = true;
                if (optionControlViewModel.OptionParameter.OutputFormatOption.OutputFormatMode == OCROutputFormatEnum.PDF)
                {
                    optionControlViewModel.LanguageIsEnable = false;

                }
                else
                {
                    optionControlViewModel.LanguageIsEnable = true;
                }
            }
            else
            {
                optionControlViewModel.LanguageIsEnable = true;
                optionControlViewModel.ImageSettingIsEnable = false;
                optionControlViewModel.CompressionSaleIsEnable = false;
            }
            //根据输出格式变更
            UpdateIcon(optionControlViewModel);
            PushOutputChangedEvent(optionControlViewModel.OptionParameter.OutputFormatOption.OutputFormatMode);
        }


        /// <summary>
        /// 裁剪模式变更
        /// </summary>
        /// <param name="obj"></param>
        internal static void CroppingSelectedChanged(EventCommandParameter obj)
        {
            if (obj == null)
            {
                return;
            }
            var optionControlViewModel = obj.Parameter as OptionControlViewModel;
            if (optionControlViewModel != null)
            {
                EventAggregator<OCRCroppingChangedEventArg>.Instance.Publish(
                        parameter: new OCRCroppingChangedEventArg()
                        {
                            OCRCroppingEnum = optionControlViewModel.OptionParameter.CroppingOption.CroppingMode
                        }
                    );
            }
        }

        /// <summary>
        /// Selects an output format from outside the combo box. It updates the icon and publishes
        /// the change, but unlike OutputFormatSelectedChanged it does not recompute the enable
        /// flags.
        /// </summary>
        public static void OCRSetOutputFormat(OptionControlViewModel optionControlViewModel, OCROutputFormatEnum ocrOutputFormat)
        {
            // If no list entry has that format, OutputFormatOption becomes null and the method
            // returns without updating the icon or publishing.
            OCROutputFormatOptionModel outputFormatOption = optionControlViewModel.OutputFormatOptionModels.FirstOrDefault(x => x.OutputFormatMode == ocrOutputFormat);
            optionControlViewModel.OptionParameter.OutputFormatOption = outputFormatOption;
            if (outputFormatOption == null)
            {
                return;
            }
            UpdateIcon(optionControlViewModel);
            PushOutputChangedEvent(outputFormatOption.OutputFormatMode);
        }

        private static void UpdateIcon(OptionControlViewModel optionControlViewModel)
        {
            // The output mode is converted by OCREnumConvertHelper into the key used to look up
            // the scheme icon in FileHelper.DicFileTypeIcon.
            optionControlViewModel.SechemeLogoIcon = FileHelper.DicFileTypeIcon[OCREnumConvertHelper.ConvertOCROutPut(optionControlViewModel.OptionParameter.OutputFormatOption.OutputFormatMode)];
        }

        private static void PushOutputChangedEvent(OCROutputFormatEnum ocrOutputFormat)
        {
            EventAggregator<OCROutputFormatChangedEventArg>.Instance.Publish(
                                parameter: new OCROutputFormatChangedEventArg()
                                {
                                    OCROutputFormat = ocrOutputFormat
                                }
                            );
        }

        /// <summary>
        /// Applying is allowed only for an OptionControlViewModel that has a non-empty
        /// SelectedImagePath, which Apply uses as both the seed entry and SrcPath.
        /// </summary>
        public static bool CanApply(object obj)
        {
            if (obj == null)
                return false;
            var optionControlViewModel = obj as OptionControlViewModel;
            if (optionControlViewModel == null)
                return false;
            return !String.IsNullOrEmpty(optionControlViewModel.SelectedImagePath);
        }
    }
}
