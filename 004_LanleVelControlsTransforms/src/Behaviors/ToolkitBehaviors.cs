/*
 * Defines ContainerCanvas, the Canvas that hosts transformable elements, and the delegate types
 * for its notifications. OnDeviceScaleValueChanged wraps a scale increment, such as one from a
 * mouse wheel, in DeviceScaleValueEventArgs. It raises it from the canvas as the bubbling
 * DeviceScaleValueChanged routed event, so ancestors can handle the zoom instead of the element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using LanleVel.Controls.Transforms.Controllers;
using LanleVel.Controls.Transforms.CurstomEventArgs;
using LanleVel.Controls.Transforms.Models;
using LanleVel.Controls.Transforms.Models.CustomEventArgs;

namespace LanleVel.Controls.Transforms.Behaviors
{
    public class ContainerCanvas : global::System.Windows.Controls.Canvas
    {
        public static readonly RoutedEvent DeviceScaleValueChangedEvent =
             EventManager.RegisterRoutedEvent("DeviceScaleValueChanged", RoutingStrategy.Bubble, typeof(DeviceScaleValueEventArgs), typeof(TransformController));
        public event RoutedEventHandler DeviceScaleValueChanged
        {
            add { AddHandler(DeviceScaleValueChangedEvent, value); }
            remove { RemoveHandler(DeviceScaleValueChangedEvent, value); }
        }

        /// <summary>
        /// 视频相关的属性变化通知事件
        /// </summary>
        /// <param name="deviceScaleValue"></param>
        public void OnDeviceScaleValueChanged(double deviceScaleValue)
        {
            DeviceScaleValueEventArgs args = new DeviceScaleValueEventArgs()
            {
                DeviceScaleValue = deviceScaleValue
            };
            // RaiseEvent needs RoutedEvent set on the args to route them; Source marks this canvas
            // as where the event began.
            args.RoutedEvent = ContainerCanvas.DeviceScaleValueChangedEvent;
            args.Source = this;
            this.RaiseEvent(args);
        }
    }

    public delegate void DeviceScaleValueChangedHandler(object sender, DeviceScaleValueEventArgs args);

    public delegate void ScaleRateChangedHandle(object sender, ScaleRateChangedEventArgs args);
}
