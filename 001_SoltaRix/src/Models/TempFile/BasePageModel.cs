/*
 * Base page state shared by BookSinglePageModel, MergePageModel and MultiPageModel: the page's
 * file, source and display paths, processing flags, crop settings and four user-set corner
 * coordinates. Every property notifies bindings by name. Many setters skip unchanged values, but
 * FileInfo, TopPoints, TopPointsCopy, IsHasConvertVoice and the corner coordinates raise on every
 * assignment. Each corner coordinate setter also publishes a BookEditPoinChangeEventArgs through
 * the shared EventAggregator, so listeners learn of point edits without holding the page. Dispose
 * only clears the path strings.
 */
using SoltaRix.Consts;
using SoltaRix.Enums;
using SoltaRix.Enums.TempFileView;
using SoltaRix.EventHandlers.BookEdit;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Models.Services;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace SoltaRix.Models.TempFile
{
    public class BasePageModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// 是否可操作页面
        /// </summary>
        private bool isEnabled = true;
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Nullable, so a page can exist without a number; the lifted == in the setter treats
        /// null-to-null as no change.
        /// </summary>
        private int? pageIndex;
        /// <summary>
        /// 页码
        /// </summary>
        public int? PageIndex
        {
            get { return this.pageIndex; }
            set
            {
                if (this.pageIndex == value) return;
                this.pageIndex = value;
                this.RaisePropertyChanged("PageIndex");
            }
        }

        /// <summary>
        /// IsProcessing and IsProcessComplate are set independently; nothing in this class ties one
        /// to the other.
        /// </summary>
        private bool isProcessing;
        public bool IsProcessing
        {
            get { return this.isProcessing; }
            set
            {
                if (this.isProcessing == value) return;
                this.isProcessing = value;
                this.RaisePropertyChanged("IsProcessing");
            }
        }
        private bool isProcessComplate;
        /// <summary>
        /// 缩略图是否处理完毕
        /// </summary>
        public bool IsProcessComplate
        {
            get { return this.isProcessComplate; }
            set
            {
                if (this.isProcessComplate == value) return;
                this.isProcessComplate = value;
                this.RaisePropertyChanged("IsProcessComplate");
            }
        }

        /// <summary>
        /// FileInfo has no equality guard, so reassigning the same FileModel still raises FileInfo.
        /// Dispose writes FileInfo.Path, so a FileModel must be assigned before Dispose runs.
        /// </summary>
        private FileModel fileInfo;
        /// <summary>
        /// 文件信息
        /// </summary>
        public FileModel FileInfo
        {
            get { return fileInfo; }
            set
            {
                this.fileInfo = value;
                this.RaisePropertyChanged("FileInfo");
            }
        }

        private string srcPath;
        /// <summary>
        /// 原始大图，用于导出
        /// </summary>
        public string SrcPath
        {
            get { return this.srcPath; }
            set
            {
                if (this.srcPath == value) return;
                this.srcPath = value;
                this.RaisePropertyChanged("SrcPath");
            }
        }

        /// <summary>
        /// Both point collections start as empty instances, never null. TopPoints raises on every
        /// assignment, while BottomPoints compares references. Neither reports points added or
        /// changed inside the current collection, because only replacing the collection goes
        /// through a setter.
        /// </summary>
        private PointCollection topPoints = new PointCollection();
        /// <summary>
        /// 顶部WIFI窗角坐标
        /// </summary>
        public PointCollection TopPoints
        {
            get { return this.topPoints; }
            set
            {
                this.topPoints = value;
                this.RaisePropertyChanged("TopPoints");
            }
        }

        private PointCollection bottomPoints = new PointCollection();
        /// <summary>
        /// 底部WIFI窗角坐标
        /// </summary>
        public PointCollection BottomPoints
        {
            get { return this.bottomPoints; }
            set
            {
                if (this.bottomPoints == value) return;
                this.bottomPoints = value;
                this.RaisePropertyChanged("BottomPoints");
            }
        }

        /// <summary>
        /// Starts null, unlike the point collections. The setter compares list references, so
        /// editing the current list in place raises nothing.
        /// </summary>
        private List<MPoint> cropPoints;
        /// <summary>
        /// 裁剪坐标点
        /// </summary>
        public List<MPoint> CropPoints
        {
            get { return this.cropPoints; }
            set
            {
                if (this.cropPoints == value) return;
                this.cropPoints = value;
                this.RaisePropertyChanged("CropPoints");
            }
        }

        /// <summary>
        /// Defaults to Collapsed, so the export check mark stays hidden until another Visibility is
        /// assigned.
        /// </summary>
        private Visibility exportCheckedVisibility = Visibility.Collapsed;
        /// <summary>
        /// 是否显示勾选导出
        /// </summary>
        public Visibility ExportCheckedVisibility
        {
            get { return this.exportCheckedVisibility; }
            set
            {
                if (this.exportCheckedVisibility == value) return;
                this.exportCheckedVisibility = value;
                this.RaisePropertyChanged("ExportCheckedVisibility");
            }
        }

        private ServiceModel serviceDataContext;
        /// <summary>
        /// Service数据模型
        /// </summary>
        public ServiceModel ServiceDataContext
        {
            get { return this.serviceDataContext; }
            set
            {
                if (this.serviceDataContext == value) return;
                this.serviceDataContext = value;
                this.RaisePropertyChanged("ServiceDataContext");
            }
        }

        private CroppingEnum cropping;
        /// <summary>
        /// 裁剪类型
        /// </summary>
        public CroppingEnum Cropping
        {
            get { return this.cropping; }
            set
            {
                if (this.cropping == value) return;
                this.cropping = value;
                this.RaisePropertyChanged("Cropping");
            }
        }

        /// <summary>
        /// Nullable, so a page need not be marked as left or right.
        /// </summary>
        private BookPageType? pageType;
        /// <summary>
        /// 页面类型（左右边）
        /// </summary>
        public BookPageType? PageType
        {
            get { return this.pageType; }
            set
            {
                if (this.pageType == value) return;
                this.pageType = value;
                this.RaisePropertyChanged("PageType");
            }
        }

        /// <summary>
        /// All eight corner coordinates follow the same pattern: store the value, raise the
        /// property's own name, then publish a BookEditPoinChangeEventArgs with a null sender.
        /// There is no equality guard, so every assignment publishes, and moving one corner on both
        /// axes publishes twice. The event carries no coordinates, so subscribers read them back
        /// from the page, which already holds the new value when Publish is called.
        /// </summary>
        private double leftTopPointX;
        /// <summary>
        /// 用户设置的坐标
        /// </summary>
        public double LeftTopPointX
        {
            get { return leftTopPointX; }
            set
            {
                leftTopPointX = value;
                RaisePropertyChanged("LeftTopPointX");

                //点变化时，发送事件
                EventAggregator<BookEditPoinChangeEventArgs>.Instance.Publish(null, new BookEditPoinChangeEventArgs());
            }
        }
        private double leftTopPointY;
        public double LeftTopPointY
        {
            get { return leftTopPointY; }
            set
            {
                leftTopPointY = value;
                RaisePropertyChanged("LeftTopPointY");
                //点变化时，发送事件
                EventAggregator<BookEditPoinChangeEventArgs>.Instance.Publish(null, new BookEditPoinChangeEventArgs());
            }
        }

        private double rightTopPointX;
        public double RightTopPointX
        {
            get { return rightTopPointX; }
            set
            {
                rightTopPointX = value;
                RaisePropertyChanged("RightTopPointX");
                //点变化时，发送事件
                EventAggregator<BookEditPoinChangeEventArgs>.Instance.Publish(null, new BookEditPoinChangeEventArgs());
            }
        }
        private double rightTopPointY;
        public double RightTopPointY
        {
            get { return rightTopPointY; }
            set
            {
                rightTopPointY = value;
                RaisePropertyChanged("RightTopPointY");
                //点变化时，发送事件
                EventAggregator<BookEditPoinChangeEventArgs>.Instance.Publish(null, new BookEditPoinChangeEventArgs());
            }
        }

        private double rightBottomPointX;
        public double RightBottomPointX
        {
            get { return rightBottomPointX; }
            set
            {
                rightBottomPointX = value;
                RaisePropertyChanged("RightBottomPointX");
                //点变化时，发送事件
                EventAggregator<BookEditPoinChangeEventArgs>.Instance.Publish(null, new BookEditPoinChangeEventArgs());
            }
        }
        private double rightBottomPointY;
        public double RightBottomPointY
        {
            get { return rightBottomPointY; }
            set
            {
                rightBottomPointY = value;
                RaisePropertyChanged("RightBottomPointY");
                //点变化时，发送事件
                EventAggregator<BookEditPoinChangeEventArgs>.Instance.Publish(null, new BookEditPoinChangeEventArgs());
            }
        }

        private double leftBottomPointX;
        public double LeftBottomPointX
        {
            get { return leftBottomPointX; }
            set
            {
                leftBottomPointX = value;
                RaisePropertyChanged("LeftBottomPointX");
                //点变化时，发送事件
                EventAggregator<BookEditPoinChangeEventArgs>.Instance.Publish(null, new BookEditPoinChangeEventArgs());
            }
        }
        private double leftBottomPointY;
        public double LeftBottomPointY
        {
            get { return leftBottomPointY; }
            set
            {
                leftBottomPointY = value;
                RaisePropertyChanged("LeftBottomPointY");

                //点变化时，发送事件
                EventAggregator<BookEditPoinChangeEventArgs>.Instance.Publish(null, new BookEditPoinChangeEventArgs());
            }
        }

        /// <summary>
        /// DisplayPath is kept apart from SrcPath; both are cleared by Dispose.
        /// </summary>
        private string displayPath;
        public string DisplayPath
        {
            get { return this.displayPath; }
            set
            {
                if (this.displayPath == value) return;
                this.displayPath = value;
                this.RaisePropertyChanged("DisplayPath");
            }
        }

        /// <summary>
        /// The Copy collections are their own empty instances and are not linked to TopPoints or
        /// BottomPoints; nothing in this class copies points between them. As with the originals,
        /// only TopPointsCopy raises on every assignment, while BottomPointsCopy compares
        /// references.
        /// </summary>
        private PointCollection topPointsCopy = new PointCollection();
        public PointCollection TopPointsCopy
        {
            get { return this.topPointsCopy; }
            set
            {
                this.topPointsCopy = value;
                this.RaisePropertyChanged("TopPointsCopy");
            }
        }

        private PointCollection bottomPointsCopy = new PointCollection();
        public PointCollection BottomPointsCopy
        {
            get { return this.bottomPointsCopy; }
            set
            {
                if (this.bottomPointsCopy == value) return;
                this.bottomPointsCopy = value;
                this.RaisePropertyChanged("BottomPointsCopy");
            }
        }

        private bool isHasConvertVoice;
        /// <summary>
        /// 是否有文字转语音
        /// </summary>
        public bool IsHasConvertVoice
        {
            get { return this.isHasConvertVoice; }
            set
            {
                // No equality guard, so every assignment raises IsHasConvertVoice.
                this.isHasConvertVoice = value;
                this.RaisePropertyChanged("IsHasConvertVoice");
            }
        }

        /// <summary>
        /// Nulls the three path strings through their setters. SrcPath and DisplayPath raise only
        /// if they held a value, while FileInfo.Path raises every time. The point collections, crop
        /// points and service model are left as they are.
        /// </summary>
        public void Dispose()
        {
            SrcPath = null;
            FileInfo.Path = null;
            DisplayPath = null;
        }
    }
}
