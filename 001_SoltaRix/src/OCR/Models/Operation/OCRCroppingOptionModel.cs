/*
 * Adds an OCRCroppingEnum mode to the base display fields and builds the standard list of cropping
 * choices. Each call to CreateCutOptionModels returns a new collection of three new items. Each
 * item carries a localization key and leaves DisplayName empty.
 */
using System.Collections.ObjectModel;
using SoltaRix.OCR.Enums;

namespace SoltaRix.OCR.Models.Operation
{
    /// <summary>
    /// 操作面板界面图片裁剪的实体类
    /// </summary>
    public class OCRCroppingOptionModel:OCRBaseOptionModel
    {
        /// <summary>
        /// 裁剪
        /// </summary>
        private OCRCroppingEnum _croppingMode;
        public OCRCroppingEnum CroppingMode
        {
            get
            {
                return _croppingMode;
            }
            set
            {
                this._croppingMode = value;
                RaisePropertyChanged("CroppingMode");
            }
        }
        /// <summary>
        /// 创建裁剪界面选项项
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<OCRCroppingOptionModel> CreateCutOptionModels()
        {
            return new ObservableCollection<OCRCroppingOptionModel>()
            {
                new OCRCroppingOptionModel()
                {
                    // The order is fixed: a caller that picks by index gets Automatic at 0, None
                    // at 1 and SelfDefined at 2.
                    CroppingMode = OCRCroppingEnum.Automatic,
                    DisplayKey = "Key_Cropping_Automatic"
                },
                new OCRCroppingOptionModel()
                {
                    CroppingMode = OCRCroppingEnum.None,
                    DisplayKey = "Key_Cropping_NoCropping"
                },
                new OCRCroppingOptionModel()
                {
                    CroppingMode = OCRCroppingEnum.SelfDefined,
                    DisplayKey = "Key_Cropping_SelfDefined"
                }
            };
        }
    }
}
