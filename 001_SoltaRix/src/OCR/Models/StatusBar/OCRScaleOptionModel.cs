/*
 * Wraps a zoom choice, an OCRScaleEnum value with its display text, and builds the fixed list of
 * zoom options. Each call to CreateCutOptionModels returns a new collection of five new items. The
 * items carry literal percentage labels in DisplayName and leave DisplayKey empty.
 */
using System.Collections.ObjectModel;
using SoltaRix.OCR.Enums;

namespace SoltaRix.OCR.Models.StatusBar
{
    public class OCRScaleOptionModel : OCRBaseOptionModel
    {
        /// <summary>
        /// 缩放
        /// </summary>
        private OCRScaleEnum _scaleMode;
        public OCRScaleEnum ScaleMode
        {
            get
            {
                return _scaleMode;
            }
            set
            {
                this._scaleMode = value;
                RaisePropertyChanged("ScaleMode");
            }
        }

        /// <summary>
        /// 创建缩放界面选项项
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<OCRScaleOptionModel> CreateCutOptionModels()
        {
            return new ObservableCollection<OCRScaleOptionModel>()
            {
                new OCRScaleOptionModel()
                {
                    // The None entry comes first with an empty label, so index 0 is a blank choice
                    // and the percentages 100, 150, 200 and 300 follow at indexes 1 to 4.
                    ScaleMode = OCRScaleEnum.None,
                    DisplayName = ""
                },
                new OCRScaleOptionModel()
                {
                    ScaleMode = OCRScaleEnum.ScaleOneHundred,
                    DisplayName = "100%"
                },
                new OCRScaleOptionModel()
                {
                    ScaleMode = OCRScaleEnum.ScaleFifteenHundred,
                    DisplayName = "150%"
                },
                new OCRScaleOptionModel()
                {
                    ScaleMode = OCRScaleEnum.ScaleTwoHundred,
                    DisplayName = "200%"
                },
                new OCRScaleOptionModel()
                {
                    ScaleMode = OCRScaleEnum.ScaleThreeHundred,
                    DisplayName = "300%"
                }
            };
        }
    }
}
