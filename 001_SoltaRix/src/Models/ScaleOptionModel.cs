/*
 * Holds one display-scale choice, pairing a ScaleEnum value with its label; setting ScaleMode
 * raises a change notification through BaseOptionModel so that bound views update.
 */
using SoltaRix.Enums;
using System.Collections.ObjectModel;

namespace SoltaRix.Models
{
    public class ScaleOptionModel : BaseOptionModel
    {
        private ScaleEnum _scaleMode;

        public ScaleEnum ScaleMode
        {
            get => _scaleMode;
            set
            {
                _scaleMode = value;
                RaisePropertyChanged("ScaleMode");
            }
        }

        /// <summary>
        /// 创建缩放选项模型
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<ScaleOptionModel> CreateCutOptionModels()
        {
            // Builds a fresh collection on each call, ordered from 100% to 300%, so a caller can
            // bind or change it without affecting any other list.
            return new ObservableCollection<ScaleOptionModel>
            {
                new ScaleOptionModel(){ScaleMode = ScaleEnum.ScaleOneHundred, DisplayName = "100%"},
                new ScaleOptionModel(){ScaleMode = ScaleEnum.ScaleFifteenHundred, DisplayName = "150%"},
                new ScaleOptionModel(){ScaleMode = ScaleEnum.ScaleTwoHundred, DisplayName = "200%"},
                new ScaleOptionModel(){ScaleMode = ScaleEnum.ScaleThreeHundred, DisplayName = "300%"},
            };
        }
    }
}
