using System.Windows;
using SoltaRix.OCR.Models.ToolBar;
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.ViewModels
{
    /// <summary>
    /// 工具栏视图逻辑
    /// </summary>
    public partial class OCRToolBarViewModel : BaseViewModel
    {
        /// <summary>
        /// 工具栏参数
        /// </summary>
        private OCRToolBarParameterModel toolBarParameter = new OCRToolBarParameterModel();

        /// <summary>
        /// 是否显示自定义裁切按钮
        /// </summary>
        private Visibility fitScreenVisibility = Visibility.Collapsed;

        /// <summary>
        /// 属性初始化
        /// </summary>
        protected override void InitializedAttribute()
        {
        }
    }
}
