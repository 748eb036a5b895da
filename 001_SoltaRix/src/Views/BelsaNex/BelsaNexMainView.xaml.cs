/*
 * Drives the main view's expandable menu and starts idle-input monitoring. Pressing or touching
 * Grid0 checks ExpendMenuBox, and pressing or touching the other grid unchecks it. The constructor
 * subscribes to the shared CheckSystemInputSvc no-input notification and then starts that service.
 */
using SoltaRix.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SoltaRix.Services;
using System.Windows.Interop;

namespace SoltaRix.Views.BelsaNex
{
    /// <summary>
    /// BelsaNexMainView.xaml 的交互逻辑
    /// </summary>
    public partial class BelsaNexMainView : UserControl
    {
        #region ---構造函數---
        /// <summary>
        /// 構造函數
        /// </summary>
        public BelsaNexMainView()
        {
            InitializeComponent();

            //注册系统无操作事件
            CheckSystemInputSvc.Instance.NoInputHanle += new EventHandler<EventArgs>(Instance_NoInputHanle);
            // The handler is attached before Start, so any notification the service raises once
            // started reaches this view.
            CheckSystemInputSvc.Instance.Start();
        }
        #endregion

        #region---成员函数---
        /// <summary> 系统无操作事件 </summary>
        private void Instance_NoInputHanle(object sender, EventArgs e)
        {
        }

        private void Grid0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ExpendMenuBox.IsChecked = true;
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ExpendMenuBox.IsChecked = false;
        }

        private void Grid0_TouchDown(object sender, TouchEventArgs e)
        {
            // Touch gets its own handler so that a touch press opens the menu just as a mouse
            // press does.
            ExpendMenuBox.IsChecked = true;
        }

        private void Grid_TouchDown(object sender, TouchEventArgs e)
        {
            // This mirrors Grid_MouseDown, so a touch outside Grid0 collapses the menu.
            ExpendMenuBox.IsChecked = false;
        }

        private void Grid0_MouseLeave(object sender, MouseEventArgs e)
        {
        }
        #endregion


    }
}
