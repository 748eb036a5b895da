/*
 * Keeps a two-item combo box in step with a DeviceFrequency value: the bound value moves the
 * selection, and a choice by the user is raised as an event. The enum value doubles as the item
 * index, so the items must be added in enum order.
 */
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
    /// DeviceFrequency) and raises HZChanged with the frequency the user chooses; showing a bound
    /// Frequency raises nothing.
    /// </summary>
    public class FrequencyBox : ComboBox
    {
        public static readonly DependencyProperty FrequencyProperty = DependencyProperty.Register(
            "Frequency", typeof(DeviceFrequency), typeof(FrequencyBox),
            new PropertyMetadata(DeviceFrequency.FiveTiHZ, (d, e) => ((FrequencyBox)d).Show((DeviceFrequency)e.NewValue)));

        public event EventHandler<HZChangedEventArgs> HZChanged;

        private bool isShowingFrequency;

        public FrequencyBox()
        {
            Items.Add(LanguageHelper.CurrentPackage["Key_FIVETYHZ"]);
            Items.Add(LanguageHelper.CurrentPackage["Key_SIXTYHZ"]);
            // Selects the item of the default Frequency; HZChanged has no handler yet, so nothing
            // is raised.
            SelectedIndex = (int)Frequency;
        }

        public DeviceFrequency Frequency
        {
            get { return (DeviceFrequency)GetValue(FrequencyProperty); }
            set { SetValue(FrequencyProperty, value); }
        }

        private void Show(DeviceFrequency frequency)
        {
            // The flag stops OnSelectionChanged from raising HZChanged for a change that came from
            // the bound value, so a binding does not echo back as a user choice.
            isShowingFrequency = true;
            SelectedIndex = (int)frequency;
            isShowingFrequency = false;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // SelectedIndex is -1 when the selection is cleared, which names no frequency, so that
            // case raises nothing.
            if (!isShowingFrequency && SelectedIndex >= 0 && HZChanged != null)
            {
                HZChanged(this, new HZChangedEventArgs { Frequency = (DeviceFrequency)SelectedIndex });
            }
        }
    }
}
