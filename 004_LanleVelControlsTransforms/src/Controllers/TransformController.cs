/*
 * Holds the transform state for one displayed element: original size, angle, scale with its
 * limits, and view mode. Each setter announces its change synchronously. Angle, Scale and ViewMode
 * raise their own events, which a TransformBehavior turns into rotation, zoom or refit, while
 * original size changes go out through the shared EventAggregator. Setters raise on every
 * assignment, even when the value is unchanged, and Dispose removes all subscribers before
 * resetting the fields.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using LanleVel.Controls.Transforms.CurstomEventArgs;
using LanleVel.Controls.Transforms.FrameWork;
using LanleVel.Controls.Transforms.Models;
using LanleVel.Controls.Transforms.Models.CustomEventArgs;
using LanleVel.MVVM.Framework;

namespace LanleVel.Controls.Transforms.Controllers {
    public delegate void AnglePropertyChangedHandler(object sender, AngleChangedEventArgs args);

    public delegate void ScalePropertyChangedHandler(object sender, ScaleChangedEventArgs args);

    public delegate void ViewModePropertyChangedHandler(object sender, ViewModeChangedEventArgs args);

    /// <summary>
    /// models of control
    /// </summary>
    public class TransformController : IModelBase {
        /// <summary>
        /// Singleton aggregator: every publication reaches all subscribers, which filter by sender.
        /// </summary>
        private readonly EventAggregator<OriginalWidthHeightChangedEventArgs> _ageOriginalWidthHeightChange =
            EventAggregator<OriginalWidthHeightChangedEventArgs>.Instance;

        /// <summary>
        /// 角度改变事件
        /// </summary>
        public event AnglePropertyChangedHandler AngleChangedEvent = null;

        /// <summary>
        /// 改变比例事件
        /// </summary>
        public event ScalePropertyChangedHandler ScaleChangedEvent = null;

        /// <summary>
        /// ViewMode,改变事件
        /// </summary>
        public event ViewModePropertyChangedHandler ViewModeChangedEvent = null;

        public double _originalWidth;

        //原始 宽度
        public double OriginalWidth
        {
            get
            {
                return _originalWidth;
            }
            set
            {
                _originalWidth = value;
                // Publishes only while AngleChangedEvent has a subscriber, so it stays silent
                // before a behavior attaches and after Dispose; OriginalHeight follows the same
                // rule.
                if (AngleChangedEvent != null)
                    _ageOriginalWidthHeightChange.Publish(this, new OriginalWidthHeightChangedEventArgs()
                    {
                        Angle = (int) Angle
                    });
            }
        }

        public double _originalHeight;

        //原始 高度
        public double OriginalHeight
        {
            get
            {
                return _originalHeight;
            }
            set
            {
                _originalHeight = value;
                if (AngleChangedEvent != null)
                    _ageOriginalWidthHeightChange.Publish(this, new OriginalWidthHeightChangedEventArgs()
                    {
                        Angle = (int) Angle
                    });
            }
        }

        private double _angle;

        /// <summary>
        /// size, model angle 
        /// 90 180 270 360
        /// </summary>
        public double Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                _angle = value;
                // Subscribers see the new angle before width and height are swapped below.
                if (AngleChangedEvent != null)
                    AngleChangedEvent(this, new AngleChangedEventArgs(_angle));
                // Every assignment of a multiple of 90, including 0, 360 or the current angle
                // again, swaps width and height. With subscribers present this publishes three
                // times: from each size setter and once more here.
                if (value%90 == 0)
                {
                    double width = OriginalWidth;
                    OriginalWidth = OriginalHeight;
                    OriginalHeight = width;
                    _ageOriginalWidthHeightChange.Publish(this, new OriginalWidthHeightChangedEventArgs() {Angle = (int) value});
                }
            }
        }

        /// <summary>
        /// MinScale and MaxScale only store values; the Scale getter alone enforces them.
        /// </summary>
        private double _minScale = 1;

        /// <summary>
        /// model scale minimal
        /// </summary>
        public double MinScale
        {
            get
            {
                return _minScale;
            }
            set
            {
                _minScale = value;
            }
        }

        private double _maxScale = 3;

        /// <summary>
        /// model scale maximal
        /// </summary>
        public double MaxScale
        {
            get
            {
                return _maxScale;
            }
            set
            {
                _maxScale = value;
            }
        }

        private double _scale = 1;

        /// <summary>
        /// model scale
        /// </summary>
        public double Scale
        {
            get
            {
                // The stored value stays raw and is clamped only when read, Max first and then
                // Min, so Min wins if it exceeds Max. Example: 5 with limits 1 to 3 reads 3.
                var scale = _scale > MaxScale ? MaxScale : _scale;
                return scale < MinScale ? MinScale : scale;
            }
            set
            {
                _scale = value;
                // The event carries the raw value, not the clamped one.
                if (ScaleChangedEvent != null)
                    ScaleChangedEvent(this, new ScaleChangedEventArgs(_scale));
            }
        }

        private ViewMode _viewMode = ViewMode.Optimal;

        /// <summary>
        /// default display mode ,optimal size
        /// </summary>
        public ViewMode ViewMode
        {
            get
            {
                return _viewMode;
            }
            set
            {
                _viewMode = value;
                // Raised on every assignment, so setting Optimal again refits the element.
                if (ViewModeChangedEvent != null)
                    ViewModeChangedEvent(this, new ViewModeChangedEventArgs(_viewMode));
            }
        }

        #region Implementation of IModelBase

        #endregion
        //True show click grid
        public bool MainScaleFitSrceen { get; set; }
        /// <summary>
        /// Compared with the publisher's ToString() by TransformBehavior to pick the size
        /// notifications that apply.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Copied from the container's DataContext when a behavior attaches.
        /// </summary>
        public object DataContext { get; set; }

        /// <summary>
        /// A public delegate field rather than an event, so any holder can invoke or replace it.
        /// </summary>
        public PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #region Implementation of IDisposable

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
        #region 清除事件
            //清除事件

            //清除事件,释放占用的资源
            if (ScaleChangedEvent != null)
            {
                // Each handler is removed one by one, then the field is cleared.
                Delegate[] scaleChangedEventDelegateArray = ScaleChangedEvent.GetInvocationList();
                foreach (Delegate dlgateScaleChanged in scaleChangedEventDelegateArray)
                {
                    ScaleChangedEvent -= (ScalePropertyChangedHandler) dlgateScaleChanged;
                }
                ScaleChangedEvent = null;
                Debug.WriteLine("TransformController-scaleChangedEventDelegateArray:" + (scaleChangedEventDelegateArray != null));
            }
            //清除事件,释放占用的资源
            if (AngleChangedEvent != null)
            {
                Delegate[] angleChangedEventDelegateArray = AngleChangedEvent.GetInvocationList();
                foreach (Delegate dlgateAngleChanged in angleChangedEventDelegateArray)
                {
                    AngleChangedEvent -= (AnglePropertyChangedHandler) dlgateAngleChanged;
                }
                AngleChangedEvent = null;
                Debug.WriteLine("TransformController-angleChangedEventDelegateArray:" + (angleChangedEventDelegateArray != null));
            }
            if (ViewModeChangedEvent != null)
            {
                Delegate[] viewModeChangedEventDelegateArray = ViewModeChangedEvent.GetInvocationList();
                foreach (Delegate dlgateViewModeChanged in viewModeChangedEventDelegateArray)
                {
                    ViewModeChangedEvent -= (ViewModePropertyChangedHandler) dlgateViewModeChanged;
                }
                ViewModeChangedEvent = null;
                Debug.WriteLine("TransformController-viewModeChangedEventDelegateArray:" + (viewModeChangedEventDelegateArray != null));
            }

            // Fields are reset directly, so no Scale or Angle events fire; the OriginalWidth and
            // OriginalHeight setters run after the handlers are gone, so nothing is published.
            _angle = 360;
            _minScale = 1;
            _maxScale = 3;
            _scale = 3;
            OriginalWidth = 0;
            OriginalHeight = 0;
            //清除事件占用资源
            if (PropertyChanged != null)
            {
                Delegate[] dataContextChangedEventDelegateArray = PropertyChanged.GetInvocationList();
                foreach (Delegate dlgateDataContextChanged in dataContextChangedEventDelegateArray)
                {
                    PropertyChanged -= (PropertyChangedEventHandler) dlgateDataContextChanged;
                }
                PropertyChanged = null;

                Debug.WriteLine("TransformController-dataContextChangedEventDelegateArray:" + (dataContextChangedEventDelegateArray != null));
            }

        #endregion
        }

        #endregion
    }
}
