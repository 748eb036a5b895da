using System;
using System.Windows;
using System.Windows.Controls;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums.VideoManager;
using SoltaRix.EventHandlers.NavigationBar;

namespace SoltaRix.Controls
{
    /// <summary>
    /// The anti-flicker choice of a video pane: shows Frequency (50 or 60 Hz, in the order of
    /// DeviceFrequency) and raises HZChanged with the frequency chosen.
    /// </summary>
    public class FrequencyBox : ComboBox
    {
        public static readonly DependencyProperty FrequencyProperty = DependencyProperty.Register(
            "Frequency", typeof(DeviceFrequency), typeof(FrequencyBox),
            new PropertyMetadata(DeviceFrequency.FiveTiHZ, (d, e) => ((FrequencyBox)d).SelectedIndex = (int)e.NewValue));

        public event EventHandler<HZChangedEventArgs> HZChanged;

        public FrequencyBox()
        {
            Items.Add(LanguageHelper.CurrentPackage["Key_FIVETYHZ"]);
            Items.Add(LanguageHelper.CurrentPackage["Key_SIXTYHZ"]);
            SelectedIndex = (int)Frequency;
        }

        public DeviceFrequency Frequency
        {
            get { return (DeviceFrequency)GetValue(FrequencyProperty); }
            set { SetValue(FrequencyProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedIndex >= 0 && HZChanged != null)
            {
                HZChanged(this, new HZChangedEventArgs { Frequency = (DeviceFrequency)SelectedIndex });
            }
        }
    }
}
