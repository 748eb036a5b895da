using System;

namespace LanleVel.Controls.Transforms.FrameWork
{
    /// <summary>
    /// Base of the control models; a model releases its event handlers on Dispose.
    /// </summary>
    public interface IModelBase : IDisposable
    {
    }
}
