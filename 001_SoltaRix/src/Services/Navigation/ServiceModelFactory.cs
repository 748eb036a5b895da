/*
 * Builds the ServiceModel for one capture or processing job from the navigation page's settings
 * and the toolbar's settings, and fills in its crop rectangles from the camera view model.
 * CreateServiceModel copies the navigation settings, which also create the cropping, book-cropping
 * and output sub-models, and then the toolbar settings. SetCroppingRect and SetSubCroppingRect are
 * separate calls that need a model built here, because they write into CroppingModel and
 * SubCroppingModel. A rectangle is an MRectR with four MPoint corners in the device's resolution,
 * and the full-frame default lists them as (0,0), (W,0), (W,H), (0,H).
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SoltaRix.Models.Services;
using SoltaRix.ViewModels;
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.Helpers.CmImage;
using System.IO;

namespace SoltaRix.Services.Navigation
{
    public class ServiceModelFactory : IServiceModelFactory
    {
        /// <summary>
        /// A non-empty srcPath is used as the source image path as given. Otherwise one is built
        /// from the navigation type and the child path.
        /// </summary>
        public ServiceModel CreateServiceModel(NavigationEnum navigaionEunm, NavigationParameterModel navigationParameter, ToolBarParameterModel toolBarParameter, string srcPath = "")
        {
            var serviceModel = new ServiceModel();
            UpdateServiceFormNavigationParameter(serviceModel, navigaionEunm, navigationParameter, srcPath);
            UpdateServiceFormToolBarParameter(serviceModel, toolBarParameter);
            return serviceModel;

        }

        /// <summary>
        /// Scan, Cropping, NameFormat, OutputFormat and ImageSetting are dereferenced without
        /// checks, so the parameter model must have them set.
        /// </summary>
        private void UpdateServiceFormNavigationParameter(ServiceModel service, NavigationEnum navigaionEunm, NavigationParameterModel navigationParameter, string srcPath = "")
        {
            #region  数据初始化

            var childPath = navigationParameter.ChildPath;
            // With no explicit srcPath, only the child path's file name without extension is used,
            // so C:\a\page1.jpg yields "page1". In that branch service.ChildPath also receives the
            // shortened value, while with an explicit srcPath it keeps the full value.
            if (string.IsNullOrEmpty(srcPath))
            {
                if (!string.IsNullOrEmpty(childPath))
                {
                    childPath = Path.GetFileNameWithoutExtension(childPath);
                }
                service.SrcPath = PathHelper.CreateSrcTempleImageFilePath(navigaionEunm, childPath);
            }
            else
            {
                service.SrcPath = srcPath;
            }
            service.ChildPath = childPath;
            // Each job gets new sub-models. The cropping lines below and SetCroppingRect rely on
            // these not being null.
            service.SubCroppingModel = new ServiceCroppingNormalModel();
            service.CroppingModel = new ServiceCroppingNormalModel();
            service.BookCorpping = new ServiceCorppingBookModel();
            service.OutputInfo = new ServiceOutputImageModel();

            #endregion

            #region 语言

            // Language keeps its default when no option is selected.
            if (navigationParameter.SelectLanguageOption != null)
            {
                service.Language = navigationParameter.SelectLanguageOption.DisplayName;
            }

            #endregion

            #region 扫描

            service.Navigation = navigaionEunm;
            service.ScanModel = navigationParameter.Scan.ScanMode;

            #endregion

            #region 转换

            service.IsEdgeRestore = navigationParameter.EdgeRestore;
            service.IsPunchHoleRemoval = navigationParameter.PunchHoleRemovalIsChecked;
            service.IsAutoRotate = navigationParameter.AutoRotate;
            service.IsRemoveFinger = navigationParameter.RemoveFinger;

            #endregion
            #region  裁切、裁切图片设置、输出图片设置

            // One CroppingMode drives both the normal and the book cropping models.
            service.CroppingModel.Cropping = navigationParameter.Cropping.CroppingMode;
            service.BookCorpping.Cropping = navigationParameter.Cropping.CroppingMode;
            service.OutputInfo.NameFormat = navigationParameter.NameFormat.NameFormatMode;
            service.OutputInfo.OutputFormat = navigationParameter.OutputFormat.OutputFormatMode;
            service.OutputInfo.Prefix = navigationParameter.Prefix;
            service.OutputInfo.ImageSetting = navigationParameter.ImageSetting.ImageSettingMode;
            #endregion

            #region  输出路径

            // The output folder comes from the live navigation view for this enum, not from the
            // parameter model.
            service.CurrentNavigationFolderPath = NavigationHelper.GetNavigationViewByEnum(navigaionEunm).FolderParameter.CurrentFolderPath;

            #endregion

            #region   IsNeedTextEnhancement 文本增强

            service.IsNeedTextEnhancement = navigationParameter.IsNeedEnhancement;
            #endregion

            #region   IsUseBookDoubleStretch

            service.IsUseBookDoubleStretch = navigationParameter.IsUseBookDoubleStretch;
            #endregion

            #region   CenterLine、BookAngle

            service.CenterLine = navigationParameter.CenterLine;

            service.BookAngle = navigationParameter.BookAngle;
            #endregion

            // Only one subtype branch applies. Barcode models add format and scan mode, ID-card
            // models add the selected type, and STR models map their ticket type to an ID-card
            // template.
            if (navigationParameter is BarcodeParameterModel)
            {
                var barCode = navigationParameter as BarcodeParameterModel;
                if (barCode != null)
                {
                    service.BarcodeType = barCode.BarcodeFormat.BarCodeFormat;
                    service.BarcodeScanModel = barCode.BarcodeScan.ScanMode;
                }
            }
            else if (navigationParameter is IDCardParameterModel)
            {
                var idCardCode = navigationParameter as IDCardParameterModel;
                if (idCardCode != null)
                {
                    service.IdentityFormat = idCardCode.SelectedIDCardType;
                }
            }
            else if (navigationParameter is STRParameterModel)
            {
                // For IDCard and Passport tickets, FirstOrDefault takes the first template of type
                // IDCARD or PCN and leaves IdentityFormat null if there is none. Other ticket
                // types leave IdentityFormat untouched.
                var modelList = ViewModelLocator.GetInstance().IIDCardRecogniseService.GetIDCardTemplates();
                var strCode = navigationParameter as STRParameterModel;
                if (strCode != null)
                {
                    if (strCode.TicketType.TicketType == TicketTypeEnum.IDCard)
                    {
                        service.IdentityFormat = modelList.FirstOrDefault(o => o.IDCardTypeMode == IDCardTypeEnum.IDCARD);
                    }
                    else if (strCode.TicketType.TicketType == TicketTypeEnum.Passport)
                    {
                        service.IdentityFormat = modelList.FirstOrDefault(o => o.IDCardTypeMode == IDCardTypeEnum.PCN);
                    }
                }
            }
        }


        /// <summary>
        /// A negative angle gets 360 added once, so −90 becomes 270 but −450 only becomes −90. The
        /// (int) cast then drops any fraction.
        /// </summary>
        private void UpdateServiceFormToolBarParameter(ServiceModel service, ToolBarParameterModel toolBarParameter)
        {
            var angel = toolBarParameter.Angle;
            if (angel < 0)
            {
                angel = 360 + angel;
            }
            service.VideoAngle = (int)angel;
            service.IsManualCropping = toolBarParameter.IsManualCropping;
            service.IsOpenSubCamera = toolBarParameter.IsOpenSubCamera;
            // The service gets its own new WatermarkParameterModel instance, which is passed to
            // Copy with the toolbar's watermark, instead of holding the toolbar's object.
            service.WatermarkParameter = new Models.ExecuteModel.WatermarkParameterModel();
            service.WatermarkParameter.Copy(toolBarParameter.Watermark);
        }

        /// <summary>
        /// Automatic desktop cropping uses the rectangles DesktopDetectSvc currently returns,
        /// unless manual cropping is on. Every other case, including manual cropping, gets the
        /// full-frame rectangle from GetCroppingRect.
        /// </summary>
        public void SetCroppingRect(ServiceModel serviceModel)
        {
            var VideoManagerVm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // 设置裁切框
            if (serviceModel.CroppingModel.Cropping == CroppingEnum.AutomaticDesktop)
            {
                if (!serviceModel.IsManualCropping)
                {
                    serviceModel.CroppingModel.ListRect = DesktopDetectSvc.Instance.GetCropRects();
                }
                else
                {
                    GetCroppingRect(serviceModel, VideoManagerVm);
                }
            }
            else
            {
                GetCroppingRect(serviceModel, VideoManagerVm);
            }
        }


        /// <summary>
        /// isSuccess reports whether any sub-camera rectangles were detected. Width and height each
        /// fall back separately to the main device resolution when the sub device reports zero.
        /// </summary>
        public void SetSubCroppingRect(ServiceModel serviceModel, bool IsNeedCroping, ref bool isSuccess)
        {
            var VideoManagerVm = ViewModelLocator.GetInstance().VideoManagerViewModel;

             List<MRectR> mRectsR = VideoManagerVm.GetSubDeviceCroppingPos();
             int srcWidth = VideoManagerVm.SubDevice.CurrentResolution.Width != 0 ? VideoManagerVm.SubDevice.CurrentResolution.Width : VideoManagerVm.MainDeviceScene.CurrentResolution.Width;
            int srcHeight = VideoManagerVm.SubDevice.CurrentResolution.Height != 0 ? VideoManagerVm.SubDevice.CurrentResolution.Height : VideoManagerVm.MainDeviceScene.CurrentResolution.Height;

            // With no detections, one full-frame rectangle is used. For a 1920×1080 frame its
            // corners are (0,0), (1920,0), (1920,1080) and (0,1080).
            if (mRectsR == null || mRectsR.Count <= 0)
            {
                isSuccess = false;
                serviceModel.SubCroppingModel.ListRect = new List<MRectR>()
                {
                   new MRectR
                {
                    Angle = 0,
                    Points = new MPoint[] { new MPoint { X = 0, Y = 0 }, new MPoint { X = srcWidth, Y = 0 }, new MPoint { X = srcWidth, Y = srcHeight }, new MPoint { X = 0, Y = srcHeight } }
                }
                };
                return;
            }
            else
            {
                isSuccess = true;
            }

            // Each rectangle is grown by an eighth of its width and height at every corner. A
            // corner moves only if both of its new coordinates stay strictly inside the frame;
            // otherwise it keeps its detected position. Without IsNeedCroping, the detected list
            // is used as is.
            if (IsNeedCroping)
            {
                List<MRectR> mRect = new List<MRectR>();
                foreach (MRectR mrectr in mRectsR)
                {
                    MRectR mrectrResult = new MRectR();
                    mrectrResult.Angle = mrectr.Angle;
                    mrectrResult.Points = new MPoint[4];
                    // Width comes from corners 0 and 1 and height from corners 0 and 2, matching
                    // the move directions below (0 up-left, 1 up-right, 2 down-right, 3
                    // down-left). For example, corners (100,100), (500,100), (500,400) and
                    // (100,400) give j=400 and k=300, so the offsets are 50 and 37 with integer
                    // division and corner 0 moves to (50,63).
                    int j = Math.Abs(mrectr.Points[1].X - mrectr.Points[0].X);
                    int k = Math.Abs(mrectr.Points[2].Y - mrectr.Points[0].Y);
                    if (mrectr.Points[0].X - j / 8 > 0 && mrectr.Points[0].Y - k / 8 > 0)
                    {
                        mrectrResult.Points[0].X = mrectr.Points[0].X - j / 8;
                        mrectrResult.Points[0].Y = mrectr.Points[0].Y - k / 8;
                    }
                    else
                    {
                        mrectrResult.Points[0].X = mrectr.Points[0].X;
                        mrectrResult.Points[0].Y = mrectr.Points[0].Y;
                    }
                    if (mrectr.Points[1].X + j / 8 < srcWidth && mrectr.Points[1].Y - k / 8 > 0)
                    {
                        mrectrResult.Points[1].X = mrectr.Points[1].X + j / 8;
                        mrectrResult.Points[1].Y = mrectr.Points[1].Y - k / 8;
                    }
                    else
                    {
                        mrectrResult.Points[1].X = mrectr.Points[1].X;
                        mrectrResult.Points[1].Y = mrectr.Points[1].Y;
                    }
                    if (mrectr.Points[2].X + j / 8 < srcWidth && mrectr.Points[2].Y + k / 8 < srcHeight)
                    {
                        mrectrResult.Points[2].X = mrectr.Points[2].X + j / 8;
                        mrectrResult.Points[2].Y = mrectr.Points[2].Y + k / 8;
                    }
                    else
                    {
                        mrectrResult.Points[2].X = mrectr.Points[2].X;
                        mrectrResult.Points[2].Y = mrectr.Points[2].Y;
                    }
                    if (mrectr.Points[3].X - j / 8 > 0 && mrectr.Points[3].Y + k / 8 < srcHeight)
                    {
                        mrectrResult.Points[3].X = mrectr.Points[3].X - j / 8;
                        mrectrResult.Points[3].Y = mrectr.Points[3].Y + k / 8;
                    }
                    else
                    {
                        mrectrResult.Points[3].X = mrectr.Points[3].X;
                        mrectrResult.Points[3].Y = mrectr.Points[3].Y;
                    }
                    mRect.Add(mrectrResult);
                }
                serviceModel.SubCroppingModel.ListRect = mRect;
            }
            else
            {
                serviceModel.SubCroppingModel.ListRect = mRectsR;
            }
        }

        /// <summary>
        /// Replaces any existing rectangles with one unrotated rectangle that covers the main
        /// device's whole frame at its current resolution.
        /// </summary>
        public void GetCroppingRect(ServiceModel serviceModel, ViewModels.VideoManager.VideoManagerViewModel videoManagerVm)
        {
            var cropModel = serviceModel.CroppingModel;
            cropModel.ListRect = new List<MRectR>()
            {
               new MRectR
            {
                Angle = 0,
                Points = new MPoint[] { new MPoint { X = 0, Y = 0 }, new MPoint { X = videoManagerVm.MainDeviceScene.CurrentResolution.Width, Y = 0 }, new MPoint { X = videoManagerVm.MainDeviceScene.CurrentResolution.Width, Y = videoManagerVm.MainDeviceScene.CurrentResolution.Height }, new MPoint { X = 0, Y = videoManagerVm.MainDeviceScene.CurrentResolution.Height } }
            }
            };
        }

        private MRectR GetDefaultMRectR(int Width, int Height)
        {
            MRectR defaultMRectR = new MRectR
           {
               Angle = 0,
               Points = new MPoint[] { new MPoint { X = 0, Y = 0 }, new MPoint { X = Width, Y = 0 }, new MPoint { X = Width, Y = Height }, new MPoint { X = 0, Y = Height } }
           };
            return defaultMRectR;
        }
    }
}
