/*
 * Backs a settings dialog that decides whether a second ("small video") camera picture is merged
 * into the main picture, where it sits, and which device and resolution it uses. The merge flag
 * and position start from LastSettingHelper in InitializedAttribute and are written back only by
 * WriteLastsetting, which nothing in this class calls. The position is held as a SubCameraEnum and
 * mirrored into eight check-box flags by LocationSet, or by the merge commands directly. Device
 * and resolution changes go straight to the shared VideoManagerViewModel.SubDevice, obtained
 * through ViewModelLocator. Cancel and Confirm both close a sub camera marked as opened and then
 * close the window.
 */
#region 小视频专用独立窗口设置切换的ViewModel

using SoltaRix.Enums.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.SubWindows;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.ViewModels.SubWindows
{
    /// <summary>
    /// BaseViewModel calls the three overrides below to load the saved settings, create the
    /// commands and fill the localized labels.
    /// </summary>
    public class SmallVideoSetViewModel : BaseViewModel
    {

        #region 工作中

        /// <summary>
        /// 取消按钮文本
        /// </summary>
        private string cancelText;
        /// <summary>
        /// 确定按钮文本
        /// </summary>
        private string confirmText;
        /// <summary>
        /// 摄像头画面文本
        /// </summary>
        private string mainImageText;
        /// <summary>
        /// 不合并文本
        /// </summary>
        private string isNoMontageText;
        /// <summary>
        /// 合并文本
        /// </summary>
        private string isMontageText;
        /// <summary>
        /// 设置分辨率文本
        /// </summary>
        private string resolutionText;
        /// <summary>
        /// 小视频摄像头文本
        /// </summary>
        private string subVideoText;
        /// <summary>
        /// 页面标题
        /// </summary>
        private string title;
        /// <summary>
        /// 默认选中分辨率索引
        /// </summary>
        private int resolutionIndex;
        /// <summary>
        /// 默认选中视频摄像头索引
        /// </summary>
        private int deviceIndex;
        /// <summary>
        /// One flag per position check box. LocationSet maps them in order: One TopLeft, Two
        /// TopRight, Three RightTop, Four RightBottom, Five BottomRight, Six BottomLeft, Seven
        /// LeftBottom, Eight LeftTop.
        /// </summary>
        private bool isEightChecked;
        private bool isSevenChecked;
        private bool isSixChecked;
        private bool isFiveChecked;
        private bool isFourChecked;
        private bool isThreeChecked;
        private bool isTwoChecked;
        private bool isOneChecked;

        /// <summary>
        /// 小视频画面位置
        /// </summary>
        private SubCameraEnum subCameraLocationEnum;


        /// <summary>
        /// 是否合并
        /// </summary>
        private bool isMontage;
        /// <summary>
        /// 设备名称实体
        /// </summary>
        private DeviceModel curModel;
        /// <summary>
        /// 小视频摄像头设备集合
        /// </summary>
        private ObservableCollection<DeviceModel> smallVideoModels;
        /// <summary>
        /// 当前选中分辨率
        /// </summary>
        private ResolutionModel curResolution;
        /// <summary>
        /// 分辨率集合
        /// </summary>
        private ObservableCollection<ResolutionModel> resolutions;
        /// <summary>
        /// 是否已打开子窗体摄像头
        /// </summary>
        public bool isHasOpenSubCamera = false;

        /// <summary>
        /// 父窗体是否重新加载
        /// </summary>
        public bool IsParentLoaded = false;

        /// <summary>
        /// While true, DeviceSelectionChange ignores combo changes, so filling the list does not
        /// trigger a camera switch.
        /// </summary>
        private bool isLoading;
        #endregion

        #region 绑定参数
        /// <summary>
        /// 设备发生改变
        /// </summary>
        public ICommand DeviceSelectionChanged { get; set; }
        /// <summary>
        /// 分辨率发生改变
        /// </summary> 
        public ICommand ResolutionSelected { get; set; }
        /// <summary>
        /// 设置确定按钮
        /// </summary>
        public ICommand ConfirmCommand { get; set; }
        /// <summary>
        /// 设置不显示小视频设置
        /// </summary>
        public ICommand NoMontageCommand { get; set; }

        /// <summary>
        /// 设置显示小视频
        /// </summary>
        public ICommand MontageCommand { get; set; }

        /// <summary>
        /// 小视频画面位置发生改变
        /// </summary>
        public ICommand SubVideoLocaltionSetCommand { get; set; }
        /// <summary>
        /// 鼠标左键按下并移动
        /// </summary>
        public ICommand MouseLeftButtonDownCommand { get; set; }
        /// <summary>
        /// 窗体关闭
        /// </summary>
        public ICommand WinCloseCommand { get; set; }
        /// <summary>
        /// 窗体加载
        /// </summary>
        public ICommand WinLoadedCommand { get; set; }
        /// <summary>
        /// 取消按钮
        /// </summary>
        public ICommand CancelCommand { get; set; }

        #endregion

        #region 绑定属性


        /// <summary>
        /// 取消按钮文本
        /// </summary>
        public string CancelText
        {
            get { return cancelText; }
            set
            {
                cancelText = value;
                RaisePropertyChanged("CancelText");
            }
        }
        /// <summary>
        /// 确定按钮文本
        /// </summary>
        public string ConfirmText
        {
            get { return confirmText; }
            set
            {
                confirmText = value;
                RaisePropertyChanged("ConfirmText");
            }
        }
        /// <summary>
        /// 摄像头画面文本
        /// </summary>
        public string MainImageText
        {
            get { return mainImageText; }
            set
            {
                mainImageText = value;
                RaisePropertyChanged("MainImageText");
            }
        }
        /// <summary>
        /// 不合并文本
        /// </summary>
        public string IsNoMontageText
        {
            get { return isNoMontageText; }
            set
            {
                isNoMontageText = value;
                RaisePropertyChanged("IsNoMontageText");
            }
        }
        /// <summary>
        /// 合并文本
        /// </summary>
        public string IsMontageText
        {
            get { return isMontageText; }
            set
            {
                isMontageText = value;
                RaisePropertyChanged("IsMontageText");
            }
        }
        /// <summary>
        /// 设置分辨率文本
        /// </summary>
        public string ResolutionText
        {
            get { return resolutionText; }
            set
            {
                resolutionText = value;
                RaisePropertyChanged("ResolutionText");
            }
        }
        /// <summary>
        /// 小视频摄像头文本
        /// </summary>
        public string SubVideoText
        {
            get { return subVideoText; }
            set
            {
                subVideoText = value;
                RaisePropertyChanged("SubVideoText");
            }
        }

        /// <summary>
        /// 页面标题
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                RaisePropertyChanged("Title");
            }
        }
        /// <summary>
        /// 默认选中分辨率索引
        /// </summary>
        public int ResolutionIndex
        {
            get { return resolutionIndex; }
            set
            {
                resolutionIndex = value;
                RaisePropertyChanged("ResolutionIndex");
            }
        }
        /// <summary>
        /// 默认选中视频摄像头索引
        /// </summary>
        public int DeviceIndex
        {
            get { return deviceIndex; }
            set
            {
                deviceIndex = value;
                RaisePropertyChanged("DeviceIndex");
            }
        }

        /// <summary>
        /// Like the seven flags after it, this only stores and notifies; which flag is true is
        /// decided by LocationSet, MontageCommand and NoMontage.
        /// </summary>
        public bool IsEightChecked
        {
            get { return isEightChecked; }
            set
            {
                isEightChecked = value;
                RaisePropertyChanged("IsEightChecked");
            }
        }
        public bool IsSevenChecked
        {
            get { return isSevenChecked; }
            set
            {
                isSevenChecked = value;
                RaisePropertyChanged("IsSevenChecked");
            }
        }
        public bool IsSixChecked
        {
            get { return isSixChecked; }
            set
            {
                isSixChecked = value;
                RaisePropertyChanged("IsSixChecked");
            }
        }
        public bool IsFiveChecked
        {
            get { return isFiveChecked; }
            set
            {
                isFiveChecked = value;
                RaisePropertyChanged("IsFiveChecked");
            }
        }
        public bool IsFourChecked
        {
            get { return isFourChecked; }
            set
            {
                isFourChecked = value;
                RaisePropertyChanged("IsFourChecked");
            }
        }
        public bool IsThreeChecked
        {
            get { return isThreeChecked; }
            set
            {
                isThreeChecked = value;
                RaisePropertyChanged("IsThreeChecked");
            }
        }
        public bool IsTwoChecked
        {
            get { return isTwoChecked; }
            set
            {
                isTwoChecked = value;
                RaisePropertyChanged("IsTwoChecked");
            }
        }
        public bool IsOneChecked
        {
            get { return isOneChecked; }
            set
            {
                isOneChecked = value;
                RaisePropertyChanged("IsOneChecked");
            }
        }

      /// <summary>
      /// 小视频画面位置
      /// </summary>
        public SubCameraEnum SubCameraLocationEnum
        {
            get { return subCameraLocationEnum; }
            // Assigning only stores the value and raises no notification. The check boxes follow
            // it only when LocationSet runs or a merge command sets the flags itself.
            set { this.subCameraLocationEnum = value; }
        }
        /// <summary>
        /// 显示合并模式
        /// </summary>
        public bool IsMontage
        {
            get { return isMontage; }
            set
            {
                isMontage = value;
                RaisePropertyChanged("IsMontage");
            }
        }
        /// <summary>
        /// 设备名称实体
        /// </summary>
        public DeviceModel CurModel
        {
            get { return curModel; }
            set
            {
                // Selected item of the device combo. DeviceSelectionChange compares it with
                // SubDevice.CurrentDevice and can set it back to the last accepted device.
                curModel = value;
                RaisePropertyChanged("CurModel");
            }
        }
        /// <summary>
        /// 小视频摄像头设备集合
        /// </summary>
        public ObservableCollection<DeviceModel> SmallVideoModels
        {
            get { return smallVideoModels; }
            set
            {
                smallVideoModels = value;
                RaisePropertyChanged("SmallVideoModels");
            }
        }
        /// <summary>
        /// 当前选中分辨率
        /// </summary>
        public ResolutionModel CurResolution
        {
            get { return curResolution; }
            set
            {
                // ResolutionSelectedChanged copies this value into SubDevice.CurrentResolution.
                curResolution = value;
                RaisePropertyChanged("CurResolution");
            }
        }
        /// <summary>
        /// 分辨率集合
        /// </summary>
        public ObservableCollection<ResolutionModel> Resolutions
        {
            get { return resolutions; }
            set
            {
                resolutions = value;
                RaisePropertyChanged("Resolutions");
            }
        }
        #endregion

        #region 重写父类方法

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Assigns the backing fields, not the properties, so these saved starting values raise
            // no PropertyChanged.
            isMontage = LastSettingHelper.ReadValue<bool>("Key_Setting_IsMerge");
            // A saved None means no position. If merging is later switched on, MontageCommand
            // replaces None with RightTop.
            this.subCameraLocationEnum = LastSettingHelper.ReadValue<SubCameraEnum>("Key_Setting_MergePos");
        }
        /// <summary>
        /// 初始化绑定方法
        /// </summary>
        protected override void InitializedCommand()
        {
            // The button and the window close command share Cancel, so an opened sub camera is
            // closed whichever way the dialog is left.
            this.CancelCommand = new DelegateCommand<EventCommandParameter>(Cancel);
            this.WinCloseCommand = new DelegateCommand<EventCommandParameter>(Cancel);
            this.WinLoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            // Takes a plain object because it receives the clicked CheckBox itself;
            // SubVideoLocaltionSet reads the position from its Tag.
            this.SubVideoLocaltionSetCommand = new DelegateCommand<object>(SubVideoLocaltionSet);
            // Turning merge on keeps any existing position. Only a None position, for example
            // after NoMontage, falls back to RightTop, which checks box three and clears the other
            // seven.
            this.MontageCommand = new DelegateCommand<EventCommandParameter>((o) =>
                  {
                      IsMontage = true;
                      if (SubCameraLocationEnum == SubCameraEnum.None)
                      {
                          SubCameraLocationEnum = SubCameraEnum.RightTop;

                          //区域1为小视频摄像头的左上方
                          IsOneChecked = false;
                          //区域2为小视频摄像头的右上方
                          IsTwoChecked = false;
                          //区域3为小视频摄像头的右上方（带）
                          IsThreeChecked = true;
                          //区域4为小视频摄像头的右下方
                          IsFourChecked = false;
                          //区域5为小视频摄像头的下右
                          IsFiveChecked = false;
                          //区域6为小视频摄像头的下左
                          IsSixChecked = false;
                          //区域7为小视频摄像头的左下
                          IsSevenChecked = false;
                          //区域8为小视频摄像头的左上
                          IsEightChecked = false;
                      }
                  });
            // The remaining commands handle turning merge off, the confirm button, and the device
            // and resolution combos.
            this.NoMontageCommand = new DelegateCommand<EventCommandParameter>(NoMontage);
            this.ConfirmCommand = new DelegateCommand<EventCommandParameter>(Confrim);
            this.DeviceSelectionChanged = new DelegateCommand<EventCommandParameter>(DeviceSelectionChange);
            this.ResolutionSelected = new DelegateCommand<EventCommandParameter>(ResolutionSelectedChanged);

        }

        /// <summary>
        /// Turns merge off, resets the position to None and clears all eight boxes. Because of
        /// this, a later MontageCommand starts again from the RightTop default.
        /// </summary>
        private void NoMontage(EventCommandParameter obj)
        {
            IsMontage = false;
            SubCameraLocationEnum = SubCameraEnum.None;

            //区域1为小视频摄像头的左上方
            IsOneChecked = false;
            //区域2为小视频摄像头的右上方
            IsTwoChecked = false;
            //区域3为小视频摄像头的右上方（带）
            IsThreeChecked = false;
            //区域4为小视频摄像头的右下方
            IsFourChecked = false;
            //区域5为小视频摄像头的下右
            IsFiveChecked = false;
            //区域6为小视频摄像头的下左
            IsSixChecked = false;
            //区域7为小视频摄像头的左下
            IsSevenChecked = false;
            //区域8为小视频摄像头的左上
            IsEightChecked = false;
        }

        /// <summary>
        /// 注册语言改变处理方法
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Sets every label from the current language package. Each key is read with the
            // indexer and has no fallback text.
            var curPackage = LanguageHelper.CurrentModel.Package;

            ConfirmText =curPackage["Key_Common_Confirm"];
            CancelText = curPackage["Key_Common_Cancel"];
            MainImageText = curPackage["Key_SubVideoSet_MainImage"];
            IsNoMontageText = curPackage["Key_SubVideoSet_IsNoMontageText"];
            IsMontageText = curPackage["Key_SubVideoSet_IsMontageText"];
            ResolutionText = curPackage["Key_SubVideoSet_ResolutionText"];
            SubVideoText = curPackage["Key_SubVideoSet_SubVideoText"];
            Title = curPackage["Key_SubVideoSet_Title"];
        }

        #endregion

        #region 绑定事件
        /// <summary>
        /// 小视频摄像头画面位置发生改变
        /// </summary>
        /// <param name="obj"></param>
        private void SubVideoLocaltionSet(object obj)
        {
            // Only a CheckBox parameter is handled; anything else does nothing. Its Tag must hold
            // a boxed SubCameraEnum, because the unboxing cast throws on any other value,
            // including null.
            CheckBox theMaxCheckBox = obj as CheckBox;
            if (theMaxCheckBox != null)
            {
                this.SubCameraLocationEnum = (SubCameraEnum)theMaxCheckBox.Tag;
                LocationSet();
            }
        }
        /// <summary>
        /// 设置样式
        /// </summary>
        private void LocationSet()
        {
            // Sets the one flag that matches the position and clears the other seven. For example,
            // BottomRight sets IsFiveChecked, and LeftTop sets IsEightChecked.
            switch (this.SubCameraLocationEnum)
            {
                case SubCameraEnum.None:
                    {
                        // None changes no flag. The boxes keep whatever they showed, and NoMontage
                        // is what clears them.
                        break;
                    }
                case SubCameraEnum.TopLeft:
                    {
                        IsOneChecked = true;
                        IsTwoChecked = false;
                        IsThreeChecked = false;
                        IsFourChecked = false;
                        IsFiveChecked = false;
                        IsSixChecked = false;
                        IsSevenChecked = false;
                        IsEightChecked = false;
                        break;

                    }
                case SubCameraEnum.TopRight:
                    {
                        IsOneChecked = false;
                        IsTwoChecked = true;
                        IsThreeChecked = false;
                        IsFourChecked = false;
                        IsFiveChecked = false;
                        IsSixChecked = false;
                        IsSevenChecked = false;
                        IsEightChecked = false;
                        break;

                    }
                case SubCameraEnum.RightTop:
                    {
                        IsOneChecked = false;
                        IsTwoChecked = false;
                        IsThreeChecked = true;
                        IsFourChecked = false;
                        IsFiveChecked = false;
                        IsSixChecked = false;
                        IsSevenChecked = false;
                        IsEightChecked = false;
                        break;

                    }
                case SubCameraEnum.RightBottom:
                    {
                        IsOneChecked = false;
                        IsTwoChecked = false;
                        IsThreeChecked = false;
                        IsFourChecked = true;
                        IsFiveChecked = false;
                        IsSixChecked = false;
                        IsSevenChecked = false;
                        IsEightChecked = false;
                        break;

                    }
                case SubCameraEnum.BottomRight:
                    {
                        IsOneChecked = false;
                        IsTwoChecked = false;
                        IsThreeChecked = false;
                        IsFourChecked = false;
                        IsFiveChecked = true;
                        IsSixChecked = false;
                        IsSevenChecked = false;
                        IsEightChecked = false;
                        break;

                    }
                case SubCameraEnum.BottomLeft:
                    {
                        IsOneChecked = false;
                        IsTwoChecked = false;
                        IsThreeChecked = false;
                        IsFourChecked = false;
                        IsFiveChecked = false;
                        IsSixChecked = true;
                        IsSevenChecked = false;
                        IsEightChecked = false;
                        break;

                    }
                case SubCameraEnum.LeftBottom:
                    {
                        IsOneChecked = false;
                        IsTwoChecked = false;
                        IsThreeChecked = false;
                        IsFourChecked = false;
                        IsFiveChecked = false;
                        IsSixChecked = false;
                        IsSevenChecked = true;
                        IsEightChecked = false;
                        break;

                    }
                case SubCameraEnum.LeftTop:
                    {
                        IsOneChecked = false;
                        IsTwoChecked = false;
                        IsThreeChecked = false;
                        IsFourChecked = false;
                        IsFiveChecked = false;
                        IsSixChecked = false;
                        IsSevenChecked = false;
                        IsEightChecked = true;
                        break;

                    }
            }
        }
        /// <summary>
        /// 鼠标左键按下并移动
        /// </summary>
        /// <param name="parameter"></param>
        private void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            win.DragMove();
        }
        /// <summary>
        /// When IsParentLoaded is set, this load is skipped and the flag is reset, so only the
        /// following load syncs the view.
        /// </summary>
        private void Loaded(EventCommandParameter parameter)
        {
            if (IsParentLoaded)
            {
                IsParentLoaded = false;
                return;
            }
            // Pushes IsMontage straight into the two buttons of the view, one the inverse of the
            // other. It restores the position boxes only in merge mode, so a stored position is
            // not shown while merge is off.
            var win = parameter.Parameter as SmallVideoSetWin;
            if (win!=null)
            {
                win.MontageBtn.IsChecked = IsMontage;
                win.NoMontageBtn.IsChecked = !IsMontage;
                if (IsMontage)
                {
                    LocationSet();
                }
            }
        }

        /// <summary>
        /// Name of the device of the last successful switch, used to put the combo back when a
        /// later switch is refused. It is null until the first success, so a refusal before that
        /// leaves the combo on the refused device.
        /// </summary>
        private string TmpDevieName { get; set; }
        /// <summary>
        /// 设备名称切换
        /// </summary>
        /// <param name="parameter"></param>
        private void DeviceSelectionChange(EventCommandParameter parameter)
        {

            var viewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // Runs only if the selection differs from the active sub device, a sub device is
            // already active, and no loading is in progress. Selecting the device that is already
            // active does nothing.
            if (viewModel.SubDevice.CurrentDevice != CurModel && !isLoading && viewModel.SubDevice.CurrentDevice != null)
            {
                // A false result from SwitchSubCamera is treated as the device being busy. A modal
                // warning is shown, and nothing else in the method runs.
                if (!viewModel.SubDevice.SwitchSubCamera(CurModel))//如果子窗体摄像头被占用，就提示警告窗体
                {
                    var viewmodel = new CustomMessage.SubDeviceWaringViewModel();
                    var subWarning = new SoltaRix.Views.SubWindows.CustomMessage.WarningDialog() { DataContext = viewmodel };
                    subWarning.ShowDialog();

                    //更改下拉框设备名称
                    if (!string.IsNullOrEmpty(TmpDevieName))
                    {
                        // The previous device is found again by name. FirstOrDefault gives null if
                        // no device has that name, which leaves the combo without a selection.
                        CurModel = viewModel.SubDevice.DeviceCollection.FirstOrDefault(o => o.DeviceName == TmpDevieName);
                    }
                    return;
                }
                // Recorded only after a successful switch, so a refused selection never becomes
                // the fallback name.
                TmpDevieName = CurModel.DeviceName;
                //分辨率切换
                Resolutions = viewModel.SubDevice.ResolutionCollection;
                // The resolution list comes from the device after the switch. CurResolution is
                // copied only when that list has at least one entry; otherwise the old selection
                // stays.
                if (Resolutions != null && Resolutions.Count > 0)
                {
                    CurResolution = viewModel.SubDevice.CurrentResolution;//当前设备的分辨率
                }
            }
        }
        /// <summary>
        /// 分辨率切换
        /// </summary>
        /// <param name="parameter"></param>
        private void ResolutionSelectedChanged(EventCommandParameter parameter)
        {
            // Applied to the shared SubDevice at once. Cancel does not restore the earlier
            // resolution.
            ViewModelLocator.GetInstance().VideoManagerViewModel.SubDevice.CurrentResolution = this.CurResolution;
        }
        /// <summary>
        /// 取消关闭窗口
        /// </summary>
        /// <param name="parameter"></param>
        private void Cancel(EventCommandParameter parameter)
        {
            // A parameter that is not a Window makes Close throw inside the try. The empty catch
            // then swallows this and any other exception.
            try
            {
                VideoManagerViewModel viewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
                var theMainView = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation;
                //关闭子窗体摄像头
                if (isHasOpenSubCamera)
                {
                    // The flag is cleared before CloseSubCamera. A second Cancel, such as the
                    // button followed by the window close command, therefore calls it only once.
                    isHasOpenSubCamera = false;
                    viewModel.SubDevice.CloseSubCamera(true);
                }
                (parameter.Parameter as Window).Close();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 确定设置小视频参数
        /// </summary>
        /// <param name="parameter"></param>
        private void Confrim(EventCommandParameter parameter)
        {
            // Follows the same steps as Cancel: close a sub camera marked as opened, then close
            // the window. The merge choice is not persisted here.
            try
            {
                VideoManagerViewModel viewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;

                //视频类视图
                var theMainView = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation;

                //关闭子窗体摄像头
                if (isHasOpenSubCamera)
                {
                    // Same guard as in Cancel, so the sub camera is closed at most once whichever
                    // path runs first.
                    isHasOpenSubCamera = false;
                    viewModel.SubDevice.CloseSubCamera(true);
                }
                (parameter.Parameter as Window).Close();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Saves the merge flag and position under the same keys InitializedAttribute reads, so a
        /// new instance starts from them. It reads the field isMontage and the property
        /// SubCameraLocationEnum, which hold the same kind of state.
        /// </summary>
        public void WriteLastsetting()
        {
            //写入上一次的设置
            LastSettingHelper.WriteValue("Key_Setting_IsMerge", isMontage);
            LastSettingHelper.WriteValue("Key_Setting_MergePos", SubCameraLocationEnum);
        }




        #endregion
    }
}
#endregion
