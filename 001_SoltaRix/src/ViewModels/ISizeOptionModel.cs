namespace SoltaRix.ViewModels
{
    /// <summary>
    /// A visualizer view model whose controls are sized from the screen (CtrSizeSvc).
    /// </summary>
    public interface ISizeOptionModel
    {
        /// <summary>
        /// Reads the control sizes for the current screen.
        /// </summary>
        void InitCtrSize();
    }
}
