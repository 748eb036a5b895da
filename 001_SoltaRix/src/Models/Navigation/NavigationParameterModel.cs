/*
 * Holds the settings of a capture toolbar as observable state for WPF data binding.
 * NavigationParameterModel gathers enums, flags, numbers and small option objects, and each option
 * object wraps one selected mode beside display data it inherits from BaseOptionModel. A property
 * with a backing field stores the value and then raises PropertyChanged under the property's name
 * as a string, so a bound view refreshes; only PunchHoleRemovalIsChecked and IsSplitLine skip the
 * event when the value is unchanged, and auto-properties such as ChildPath raise nothing. The
 * constructor sets starting modes on option objects the field initializers already created, and
 * Clone builds a new model that shares those same option objects.
 */
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.Models.NavigationBar;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using SoltaRix.Enums;
using SoltaRix.Models.VideoManager;

namespace SoltaRix.Models.Navigation
{
    /// <summary>  
    /// 各个工具栏参数Model  
    /// </summary>  
    public class NavigationParameterModel : ObservableObject
    {
        #region -- 字段声明 --

        /// <summary>
        /// Defaults to Visibility.Visible, the zero value of that enum, until a caller assigns
        /// something else.
        /// </summary>
        private Visibility nameFormatVisibility;

        /// <summary>
        /// The constructor sets this to ResolutionTypeEnum.Normal directly through the field, so no
        /// ResolutionType change event is raised for the starting value.
        /// </summary>
        private ResolutionTypeEnum resolutionType;

        /// <summary>
        /// Holds a SubCameraMode value; the constructor assigns NoSubCameraPhoto through the
        /// property rather than the field, so an IsHaveSubCamera event is raised during
        /// construction.
        /// </summary>
        private SubCameraMode isHaveSubCamera;

        /// <summary>
        /// Created by the initializer because the constructor body writes CroppingMode into it;
        /// field initializers run before the constructor body, so if this object were created later
        /// the constructor would throw a NullReferenceException. Scan, Timing and Paper below rely
        /// on the same order.
        /// </summary>
        private CroppingOptionModel cropping = new CroppingOptionModel();

        private ImageSettingOptionModel imageSetting = new ImageSettingOptionModel();

        private OutputFormatOptionModel outputFormat = new OutputFormatOptionModel();

        /// <summary>
        /// Starts as an empty string, not null, but the Prefix setter stores null or any other text
        /// exactly as given.
        /// </summary>
        private string prefix = string.Empty;

        private NameFormatOptionModel nameFormat = new NameFormatOptionModel();

        /// <summary>
        /// A separate instance from nameFormat, so the record name format and the normal name
        /// format start independent; they stay so only until the same object is assigned to both.
        /// </summary>
        private NameFormatOptionModel recordNameFormat = new NameFormatOptionModel();

        private bool edgeRestore;

        /// <summary>
        /// Receives PaperEnum.BlackAndWhite from the constructor.
        /// </summary>
        private PaperOptionModel paper = new PaperOptionModel();

        /// <summary>
        /// Receives TimingEnum.Manual from the constructor.
        /// </summary>
        private TimingOptionModel timing = new TimingOptionModel();

        /// <summary>
        /// False by default; its setter is one of the two in this file that ignores an assignment
        /// of the current value.
        /// </summary>
        private bool punchHoleRemovalIsChecked;

        private bool removeFinger;

        /// <summary>
        /// Receives ScanEnum.Single from the constructor.
        /// </summary>
        private ScanOptionModel scan = new ScanOptionModel();

        /// <summary>
        /// Backs the BarcodeScan property; the change event uses the property name BarcodeScan, not
        /// this field's name.
        /// </summary>
        private BarcodeScanOptionModel barcodeScanOptionModel = new BarcodeScanOptionModel();

        private bool autoRotate;

        private bool isOpenTTS;

        private BookCaptureModeEnum bookCaptureMode;

        /// <summary>
        /// The constructor always replaces this initializer's instance, so callers only ever read
        /// the one built there.
        /// </summary>
        private LanguageOptionModel selectLanguageOption = new LanguageOptionModel();

        /// <summary>
        /// Starts as a new AudioDeviceModel rather than null, until the property setter replaces
        /// it.
        /// </summary>
        private AudioDeviceModel currentAudioDevice = new AudioDeviceModel();

        private bool isUseBookDoubleStretch;

        /// <summary>
        /// Zero until set; like bookAngle below, the setter stores any int with no range check.
        /// </summary>
        private int centerLine;

        private int bookAngle;

        private bool isNeedEnhancement;
        #endregion

        #region -- 构造函数 --
        /// <summary>
        /// Clone also runs this constructor, so these defaults are applied first and then
        /// overwritten by the values in Clone's initializer list.
        /// </summary>
        public NavigationParameterModel()
        {
            cropping.CroppingMode = CroppingEnum.None;
            scan.ScanMode = ScanEnum.Single;
            timing.TimingMode = TimingEnum.Manual;
            paper.PaperMode = PaperEnum.BlackAndWhite;
            resolutionType = ResolutionTypeEnum.Normal;
            // Going through the property raises IsHaveSubCamera while the object is still being
            // built.
            IsHaveSubCamera =SubCameraMode.NoSubCameraPhoto;
            // Replaces the instance from the field initializer; DisplayName is inherited from
            // BaseOptionModel and is given as a literal here, while the cropping options in
            // CreateCutOptionModels set DisplayKey instead.
            selectLanguageOption = new LanguageOptionModel() { LanguageKey = 0, DisplayName = "Simplified chinese+English" };
        }
        #endregion

        #region 属性
        /// <summary>   
        ///  文字名称格式的面板是否可见   
        /// </summary>   
        public Visibility NameFormatVisibility
        {
            get { return nameFormatVisibility; }
            set
            {
                nameFormatVisibility = value;
                // The string must match the property name exactly; if the property is renamed and
                // this literal is not, bound views stop refreshing. The same holds for every
                // RaisePropertyChanged call in these files.
                base.RaisePropertyChanged("NameFormatVisibility");
            }
        }


        /// <summary>   
        /// 拍摄画质   
        /// </summary>  
        public ResolutionTypeEnum ResolutionType
        {
            get { return resolutionType; }
            set
            {
                resolutionType = value;
                base.RaisePropertyChanged("ResolutionType");
            }
        }

        public SubCameraMode IsHaveSubCamera
        {
            get { return isHaveSubCamera; }
            set
            {
                isHaveSubCamera = value;
                base.RaisePropertyChanged("IsHaveSubCamera");
            }
        }

        /// <summary>   
        /// 裁切的   
        /// </summary>  
        public CroppingOptionModel Cropping
        {
            get { return cropping; }
            set
            {
                // Replacing the whole object raises Cropping; changing CroppingMode on the current
                // object raises CroppingMode on that object only, and nothing is raised here.
                cropping = value;
                base.RaisePropertyChanged("Cropping");
            }
        }

        /// <summary>   
        ///  图像设置   
        /// </summary>   
        public ImageSettingOptionModel ImageSetting
        {
            get { return imageSetting; }
            set
            {
                imageSetting = value;
                base.RaisePropertyChanged("ImageSetting");
            }
        }

        /// <summary>   
        /// 输出格式   
        /// </summary>   
        public OutputFormatOptionModel OutputFormat
        {
            get { return outputFormat; }
            set
            {
                outputFormat = value;
                base.RaisePropertyChanged("OutputFormat");
            }
        }

        /// <summary>  
        /// 前缀  
        /// </summary>  
        public string Prefix
        {
            get { return prefix; }
            set
            {
                // No null or format check: the value is stored as given and announced.
                prefix = value;
                base.RaisePropertyChanged("Prefix");
            }
        }

        /// <summary>  
        /// 名称格式  
        /// </summary>  
        public NameFormatOptionModel NameFormat
        {
            get { return nameFormat; }
            set
            {
                nameFormat = value;
                base.RaisePropertyChanged("NameFormat");
            }
        }

        public NameFormatOptionModel RecordNameFormat
        {
            get { return recordNameFormat; }
            set
            {
                recordNameFormat = value;
                base.RaisePropertyChanged("RecordNameFormat");
            }
        }

        /// <summary>  
        /// 边缘恢复  
        /// </summary>  
        public bool EdgeRestore
        {
            get { return edgeRestore; }
            set
            {
                edgeRestore = value;
                base.RaisePropertyChanged("EdgeRestore");
            }
        }

        /// <summary>  
        /// 打孔移除  
        /// </summary>  
        public bool PunchHoleRemovalIsChecked
        {
            get { return punchHoleRemovalIsChecked; }
            set
            {
                // Returns before raising when the value is unchanged, so assigning true twice
                // raises one event; every other setter in this class raises on each assignment.
                if (punchHoleRemovalIsChecked == value) return;
                punchHoleRemovalIsChecked = value;
                base.RaisePropertyChanged("PunchHoleRemovalIsChecked");
            }
        }

        /// <summary>   
        /// 彩边   
        /// </summary>   
        public PaperOptionModel Paper
        {
            get { return paper; }
            set
            {
                paper = value;
                base.RaisePropertyChanged("Paper");
            }
        }

        /// <summary>   
        /// 定时   
        /// </summary>   
        public TimingOptionModel Timing
        {
            get { return timing; }
            set
            {
                timing = value;
                base.RaisePropertyChanged("Timing");
            }
        }

        /// <summary>   
        /// 去手指   
        /// </summary>   
        public bool RemoveFinger
        {
            get { return removeFinger; }
            set
            {
                removeFinger = value;
                base.RaisePropertyChanged("RemoveFinger");
            }
        }

        /// <summary>   
        /// 扫描   
        /// </summary>  
        public ScanOptionModel Scan
        {
            get { return scan; }
            set
            {
                scan = value;
                base.RaisePropertyChanged("Scan");
            }
        }

        /// <summary>   
        /// 条码扫描   
        /// </summary>  
        public BarcodeScanOptionModel BarcodeScan
        {
            get { return barcodeScanOptionModel; }
            set
            {
                // Accepts null; the getter then returns null even though the field began as a new
                // instance.
                barcodeScanOptionModel = value;
                base.RaisePropertyChanged("BarcodeScan");
            }
        }

        /// <summary>   
        /// 图像自动调整方向   
        /// </summary>   
        public bool AutoRotate
        {
            get { return autoRotate; }
            set
            {
                autoRotate = value;
                base.RaisePropertyChanged("AutoRotate");
            }
        }

        /// <summary>   
        /// TTS朗读   
        /// </summary>  
        public bool IsOpenTTS
        {
            get { return isOpenTTS; }
            set
            {
                isOpenTTS = value;
                base.RaisePropertyChanged("IsOpenTTS");
            }
        }


        /// <summary>  
        /// 图书校色模式   
        /// </summary>  
        public BookCaptureModeEnum BookCaptureMode
        {
            get { return bookCaptureMode; }
            set
            {
                bookCaptureMode = value;
                base.RaisePropertyChanged("BookCaptureMode");
            }
        }

        /// <summary>   
        /// 语言   
        /// </summary>   
        public LanguageOptionModel SelectLanguageOption
        {
            get { return selectLanguageOption; }
            set
            {
                // Replacing the object raises SelectLanguageOption; LanguageKey on
                // LanguageOptionModel is an auto-property, so changing it on the current object
                // raises no event at all.
                selectLanguageOption = value;
                base.RaisePropertyChanged("SelectLanguageOption");
            }
        }

        /// <summary>   
        /// 当前音频设备   
        /// </summary>   
        public AudioDeviceModel CurrentAudioDevice
        {
            get { return currentAudioDevice; }
            set
            {
                // Accepts null, replacing the instance created by the field initializer.
                currentAudioDevice = value;
                base.RaisePropertyChanged("CurrentAudioDevice");
            }
        }

        public bool IsUseBookDoubleStretch
        {
            get { return isUseBookDoubleStretch; }
            set
            {
                isUseBookDoubleStretch = value;
                base.RaisePropertyChanged("IsUseBookDoubleStretch");
            }
        }

        public int CenterLine
        {
            get { return centerLine; }
            set
            {
                // Stored as given with no range check, and the value starts at 0.
                centerLine = value;
                base.RaisePropertyChanged("CenterLine");
            }
        }

        public int BookAngle
        {
            get { return bookAngle; }
            set
            {
                // Any int is stored, negative or beyond a full turn alike; nothing wraps or clamps
                // it.
                bookAngle = value;
                base.RaisePropertyChanged("BookAngle");
            }
        }

        public bool IsNeedEnhancement
        {
            get { return isNeedEnhancement; }
            set
            {
                isNeedEnhancement = value;
                base.RaisePropertyChanged("IsNeedEnhancement");
            }
        }
        #endregion

        #region -- 实现 --

        /// <summary>
        /// An auto-property, so assigning it raises no PropertyChanged and a bound view is not told
        /// of a new value; it starts as null, unlike Prefix which starts empty.
        /// </summary>
        public string ChildPath { get; set; }


        /// <summary>  
        /// 导航参数拷贝  
        /// </summary>  
        /// <returns></returns>  
        public NavigationParameterModel Clone()
        {
            // NameFormatVisibility is not copied, so the clone keeps the field default for it.
            // The return type is the base class, so derived-class fields are
            // lost as well.
            NavigationParameterModel model = new NavigationParameterModel()
            {
                ResolutionType = ResolutionType,
                Cropping = Cropping,
                ImageSetting = ImageSetting,
                OutputFormat = OutputFormat,
                Prefix = Prefix,
                NameFormat = NameFormat,
                EdgeRestore = EdgeRestore,
                Paper = Paper,
                Timing = Timing,
                RemoveFinger = RemoveFinger,
                Scan = Scan,
                BarcodeScan = BarcodeScan,
                AutoRotate = AutoRotate,
                BookCaptureMode = BookCaptureMode,
                SelectLanguageOption = SelectLanguageOption,
                CurrentAudioDevice=CurrentAudioDevice,
                RecordNameFormat = RecordNameFormat,
                PunchHoleRemovalIsChecked = PunchHoleRemovalIsChecked,
                IsOpenTTS = IsOpenTTS,
                IsHaveSubCamera = IsHaveSubCamera,
                IsUseBookDoubleStretch = IsUseBookDoubleStretch,
                CenterLine = CenterLine,
                BookAngle = BookAngle,
                IsNeedEnhancement = IsNeedEnhancement,
                ChildPath = ChildPath
            };
            // Option objects such as Cropping, Paper, Scan, NameFormat and SelectLanguageOption
            // are assigned by reference, so the clone and the original share them: setting
            // clone.Cropping.CroppingMode changes the original's too, and only assigning a new
            // option object on one side separates them. Enums, bools, ints and strings need no
            // such care, since assigning them does not leave a shared object that can be changed
            // in place.
            return model;
        }
        #endregion
    }

    /// <summary>  
    /// 条形码格式  
    /// </summary>  
    public class BarcodeFormatOptionModel : BaseOptionModel
    {
        #region -- 字段 --
        /// <summary>
        /// Holds one selected barcode format; the display data comes from BaseOptionModel.
        /// </summary>
        private BarCodeFormatEnum barCodeFormat;
        #endregion
        #region 属性
        public BarCodeFormatEnum BarCodeFormat
        {
            get { return barCodeFormat; }
            set
            {
                barCodeFormat = value;
                // Raises BarCodeFormat on each assignment, including the same value.
                base.RaisePropertyChanged("BarCodeFormat");
            }
        }
        #endregion
    }

    /// <summary>     
    /// 彩色纸张
    /// </summary>    
    public class PaperOptionModel : BaseOptionModel
    {
        #region -- 字段 --
        /// <summary>
        /// The enum's zero value until assigned; NavigationParameterModel overwrites it with
        /// BlackAndWhite for its own instance.
        /// </summary>
        private PaperEnum paperMode;

        #endregion

        #region 属性
        /// <summary>      
        /// 彩色纸张Mode
        /// </summary>   
        public PaperEnum PaperMode
        {
            get { return paperMode; }
            set
            {
                paperMode = value;
                base.RaisePropertyChanged("PaperMode");
            }
        }

        #endregion
    }


    /// <summary>  
    /// 邮件  
    /// </summary>  
    public class EmailOptionModel : BaseOptionModel
    {
        #region -- 字段 --
        /// <summary>
        /// Starts empty rather than null, though the setter stores null if given.
        /// </summary>
        private string emailItem = string.Empty;
        #endregion

        #region  属性

        /// <summary>  
        /// 调整邮件item  
        /// </summary>  
        public string EmailItem
        {
            get { return emailItem; }
            set
            {
                emailItem = value;
                base.RaisePropertyChanged("EmailItem");
            }
        }
        #endregion
    }

    /// <summary>  
    /// 身份证格式  
    /// </summary>  
    public class IDCardTypeOptionModel : BaseOptionModel
    {
        #region  --  字段 --

        /// <summary>
        /// Backs IDCardTypeMode; the event raised carries the property name, not this field's name.
        /// IDCardIndex and IDCardName below are auto-properties and raise nothing when changed.
        /// </summary>
        private IDCardTypeEnum identityFormatMode;
        #endregion

        #region -- 属性 --
        /// <summary>  
        /// 身份证格式   
        /// </summary>   
        public IDCardTypeEnum IDCardTypeMode
        {
            get { return identityFormatMode; }
            set
            {
                identityFormatMode = value;
                base.RaisePropertyChanged("IDCardTypeMode");
            }
        }

        /// <summary>  
        /// 身份证的索引  
        /// </summary>  
        public int IDCardIndex { get; set; }

        /// <summary>
        /// 身份证的名字
        /// </summary>
        public string IDCardName { get; set; }
        #endregion
    }


    /// <summary>  
    /// 区域  
    /// </summary>  
    public class RegionOptionModel : BaseOptionModel
    {
        #region -- 字段 --
        /// <summary>
        /// The enum's zero value until assigned.
        /// </summary>
        private RegionEnum regionMode;
        #endregion
        #region 属性
        public RegionEnum RegionMode
        {
            get { return regionMode; }
            set
            {
                regionMode = value;
                base.RaisePropertyChanged("RegionMode");
            }
        }
        #endregion
    }

    /// <summary>  
    /// 语言  
    /// </summary>  
    public class LanguageOptionModel : BaseOptionModel
    {
        #region 属性
        /// <summary>  
        /// 语言  
        /// </summary>  
        public int LanguageKey { get; set; }
        #endregion
    }

    /// <summary>  
    /// 调整大小裁切  
    /// </summary>  
    public class CroppingOptionModel : BaseOptionModel
    {
        #region -- 字段 --
        /// <summary>
        /// Backs CroppingMode; NavigationParameterModel sets its own instance to CroppingEnum.None.
        /// </summary>
        private CroppingEnum _croppingMode;
        #endregion
        #region 属性
        /// <summary>   
        /// 裁切的   
        /// </summary>   
        public CroppingEnum CroppingMode
        {
            get { return _croppingMode; }
            set
            {
                _croppingMode = value;
                base.RaisePropertyChanged("CroppingMode");
            }
        }
        #endregion
        #region -- 方法

        /// <summary>  
        /// Cutx的各项设置  
        /// </summary>  
        public static ObservableCollection<CroppingOptionModel> CreateCutOptionModels()
        {
            // Builds a new collection on every call, with three entries in this order: Automatic,
            // None, SelfDefined. Each entry is a fresh instance, so none is the same object as the
            // Cropping held by a NavigationParameterModel; the two can only be matched by
            // comparing CroppingMode values.
            return new ObservableCollection<CroppingOptionModel>()
            {
                new CroppingOptionModel()
                {
                    CroppingMode=CroppingEnum.Automatic,
                    DisplayKey="Key_Cropping_Automatic"
                },
                new CroppingOptionModel()
                {
                    CroppingMode=CroppingEnum.None,
                    DisplayKey="Key_Cropping_NoCropping"
                },
                new CroppingOptionModel()
                {
                    CroppingMode=CroppingEnum.SelfDefined,
                    DisplayKey="Key_Cropping_SelfDefined"
                }
            };
        }
        #endregion
    }

    /// <summary>   
    /// 图像设置   
    /// </summary>   
    public class ImageSettingOptionModel : BaseOptionModel
    {
        #region -- 字段 --
        /// <summary>
        /// The enum's zero value until assigned; nothing in this file sets a starting value.
        /// </summary>
        private ImageSettingEnum imageSettingMode;
        #endregion
        #region 属性
        /// <summary>      
        /// 图像设置   
        /// </summary>   
        public ImageSettingEnum ImageSettingMode
        {
            get { return imageSettingMode; }
            set
            {
                imageSettingMode = value;
                base.RaisePropertyChanged("ImageSettingMode");
            }
        }
        #endregion
    }


    /// <summary>  
    /// 语言model  
    /// </summary>  
    public class IRISRecoginizeLanguageModel
    {
        #region -- 属性 --
        /// <summary>   
        /// 键值  
        /// </summary>   
        public int Key { get; set; }

        /// <summary>   
        /// 显示名  
        /// </summary> 
        public string Name { get; set; }

        #endregion
        #region -- 构造 --
        /// <summary>
        /// The only constructor, so every instance needs a key and name up front; the class is not
        /// an ObservableObject, so later changes to Key or Name notify no bound view.
        /// </summary>
        public IRISRecoginizeLanguageModel(int key, string name)
        {
            Key = key;
            Name = name;
        }
        #endregion

    }

    /// <summary>   
    ///名称格式   
    /// </summary>   
    public class NameFormatOptionModel : BaseOptionModel
    {
        #region -- 字段 --
        /// <summary>
        /// Stays at the enum's zero value until assigned.
        /// </summary>
        private NameFormatEnum nameFormatMode;
        /// <summary>
        /// Visibility.Visible by default, being the zero value of that enum.
        /// </summary>
        private Visibility isVisible;
        #endregion

        #region 属性
        /// <summary>      
        /// 名称格式   
        /// </summary>    
        public NameFormatEnum NameFormatMode
        {
            get { return nameFormatMode; }
            set
            {
                nameFormatMode = value;
                base.RaisePropertyChanged("NameFormatMode");
            }
        }

        public Visibility IsVisible
        {
            get { return isVisible; }
            set
            {
                // Raises IsVisible on every assignment, even when the value is unchanged.
                isVisible = value;
                base.RaisePropertyChanged("IsVisible");
            }
        }
        #endregion
    }

    /// <summary>      
    /// 扫描
    /// </summary>      
    public class ScanOptionModel : BaseOptionModel
    {
        #region -- 字段 --
        private ScanEnum scanMode;
        #endregion

        #region 属性

        /// <summary>      
        /// 扫描
        /// </summary>   
        public ScanEnum ScanMode
        {
            get { return scanMode; }
            set
            {
                scanMode = value;
                base.RaisePropertyChanged("ScanMode");
            }
        }
        #endregion
    }

    /// <summary>  
    /// 定时  
    /// </summary>  
    public class TimingOptionModel : BaseOptionModel
    {
        #region -- 字段 --

        private TimingEnum timingMode;
        #endregion
        #region 属性
        /// <summary>      
        ///定时   
        /// </summary>   
        public TimingEnum TimingMode
        {
            get { return timingMode; }
            set
            {
                timingMode = value;
                base.RaisePropertyChanged("TimingMode");
            }
        }
        #endregion
    }

    /// <summary>   
    /// 输出格式   
    /// </summary>   
    public class OutputFormatOptionModel : BaseOptionModel
    {
        #region -- 字段 --

        /// <summary>
        /// False by default; its setter ignores assignments of the current value.
        /// </summary>
        private bool isSplitLine;

        /// <summary>
        /// Independent of key below: setting one does not update the other.
        /// </summary>
        private OutputFormatEnum outputFormatMode;

        /// <summary>
        /// Any int is stored with no range check, and nothing ties it to OutputFormatMode.
        /// </summary>
        private int key;

        /// <summary>
        /// Visible by default, the zero value of Visibility.
        /// </summary>
        private Visibility isVisible;
        #endregion

        #region  属性
        /// <summary>  
        /// 是否分行  
        /// </summary>  
        public bool IsSplitLine
        {
            get { return isSplitLine; }
            set
            {
                // Same early return as PunchHoleRemovalIsChecked: an unchanged value raises no
                // event.
                if (isSplitLine == value) return;
                isSplitLine = value;
                base.RaisePropertyChanged("IsSplitLine");
            }
        }

        /// <summary>   
        /// 输出格式   
        /// </summary>   
        public OutputFormatEnum OutputFormatMode
        {
            get { return outputFormatMode; }
            set
            {
                outputFormatMode = value;
                base.RaisePropertyChanged("OutputFormatMode");
            }
        }

        public int Key
        {
            get { return key; }
            set
            {
                key = value;
                base.RaisePropertyChanged("Key");
            }
        }


        public Visibility IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                base.RaisePropertyChanged("IsVisible");
            }
        }
        #endregion
    }
}
