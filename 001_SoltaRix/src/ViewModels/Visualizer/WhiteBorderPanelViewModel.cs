/*
 * Backs a panel that keeps a list of blank pages, moves between them, switches between page,
 * annotation and mouse modes, and drives the capture, recording and PDF save buttons. Page numbers
 * in CurPage, AllPageCount and each item's Index start at 1, but every published event carries a
 * zero-based position (page number minus one). Other parts of the program react to these events,
 * and only this list and the bound properties change here. Loaded must run before the capture and
 * video commands can execute, because NavigationViewModel stays null until then and every Can
 * predicate returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LanleVel.MVVM.Framework;
using SoltaRix.Models.Visualizer;
using System.Windows.Input;
using SoltaRix.EventHandlers; 
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.Views;
using System.Windows;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.ViewModels.Services.Visualizer;
using System.Windows.Controls;
using SoltaRix.Helpers;
using System.Windows.Media;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.ViewModels.ToolBar;

namespace SoltaRix.ViewModels.Visualizer
{
	/// <summary>
	/// Each property raises change notification using its own name as a string literal, so renaming
	/// a property means changing that literal too.
	/// </summary>
	public class WhiteBorderPanelViewModel : BaseViewModel, ISizeOptionModel
	{
		#region 属性
		/// <summary>
		/// Set only by VideoLecenseChanged, as the inverse of the licence flag.
		/// </summary>
		private bool shadeLayer;

		public bool ShadeLayer
		{
			get { return shadeLayer; }
			set
			{
				shadeLayer = value;
				RaisePropertyChanged("ShadeLayer");
			}
		}
		private Visibility smallBDVisiable;
		public Visibility SmallBDVisiable
		{
			get { return smallBDVisiable; }
			set
			{
				smallBDVisiable = value;
				RaisePropertyChanged("SmallBDVisiable");
			}
		}

		/// <summary>
		/// Set to true when area capture starts in ClickAreaCapture.
		/// </summary>
		private bool disableSetWBState = false;
		public bool DisableSetWBState
		{
			get { return disableSetWBState; }
			set
			{
				disableSetWBState = value;
				RaisePropertyChanged("DisableSetWBState");
			}
		}
		private VisualizerNavigationViewModel navigationViewModel;
		public VisualizerNavigationViewModel NavigationViewModel
		{
			get { return navigationViewModel; }
			set
			{
				navigationViewModel = value;
				RaisePropertyChanged("NavigationViewModel");
			}
		}

		private ToolBarViewModel toolBarViewModel;
		public ToolBarViewModel ToolBarViewModel
		{
			get { return toolBarViewModel; }
			set
			{
				toolBarViewModel = value;
				RaisePropertyChanged("ToolBarViewModel");
			}
		}

		/// <summary>
		/// Toggled as a pair with DeskModelVisible by CallbackWhiteborder and DeskModel, so exactly
		/// one of the two is visible after either call. At start this one is Collapsed.
		/// </summary>
		private Visibility callbackWhiteborderVisible = Visibility.Collapsed;
		public Visibility CallbackWhiteborderVisible
		{
			get
			{
				return callbackWhiteborderVisible;
			}
			set
			{
				callbackWhiteborderVisible = value;
				RaisePropertyChanged("CallbackWhiteborderVisible");
			}
		}

		/// <summary>
		/// Has no initializer, so it starts as Visible, the default value of the Visibility enum.
		/// </summary>
		private Visibility deskModelVisible;
		public Visibility DeskModelVisible
		{
			get
			{
				return deskModelVisible;
			}
			set
			{
				deskModelVisible = value;
				RaisePropertyChanged("DeskModelVisible");
			}
		}

		/// <summary>
		/// StartVideo and StopVideo swap this and StopVideoVisibility. StateSet reads this one as
		/// the not-recording flag.
		/// </summary>
		Visibility startVideoVisibility = Visibility.Visible;
		public Visibility StartVideoVisibility
		{
			get { return startVideoVisibility; }
			set { startVideoVisibility = value; RaisePropertyChanged("StartVideoVisibility"); }
		}

		Visibility stopVideoVisibility = Visibility.Collapsed;
		public Visibility StopVideoVisibility
		{
			get { return stopVideoVisibility; }
			set { stopVideoVisibility = value; RaisePropertyChanged("StopVideoVisibility"); }
		}

		/// <summary>
		/// Number of pages in MWhiteBorders. Zero means no page has been added yet.
		/// </summary>
		private int allPageCount = 0;
		public int AllPageCount
		{
			get { return allPageCount; }
			set
			{
				allPageCount = value;
				RaisePropertyChanged("AllPageCount");
			}
		}
		/// <summary>
		/// Page number of the shown page. It is 0 before the first add and 1 after it.
		/// </summary>
		private int curPage = 0;
		public int CurPage
		{
			get { return curPage; }
			set
			{
				curPage = value;
				RaisePropertyChanged("CurPage");
			}
		}
		MWhiteBorder currentWhiteBorder;
		public MWhiteBorder CurrentWhiteBorder
		{
			get { return currentWhiteBorder; }
			set
			{
				currentWhiteBorder = value;
				RaisePropertyChanged("CurrentWhiteBorder");
			}
		}
		/// <summary>
		/// The page list keeps the rule that each item's Index equals its position plus one, for
		/// example position 2 holds Index 3. AddOneWhiteBorderModel and DeleteOne keep that rule.
		/// </summary>
		private ObservableCollection<MWhiteBorder> mWhiteBorders = new ObservableCollection<MWhiteBorder>();
		public ObservableCollection<MWhiteBorder> MWhiteBorders
		{
			get
			{
				return mWhiteBorders;
			}
			set
			{
				mWhiteBorders = value;
				RaisePropertyChanged("MWhiteBorders");
			}
		}

		Visibility mulitleWhiteBorderGridVisible = Visibility.Collapsed;
		public Visibility MulitleWhiteBorderGridVisible
		{
			get
			{
				return mulitleWhiteBorderGridVisible;
			}
			set
			{
				mulitleWhiteBorderGridVisible = value;
				RaisePropertyChanged("MulitleWhiteBorderGridVisible");
			}
		}
		/// <summary>
		/// False in annotation and mouse modes, true in page mode.
		/// </summary>
		private Boolean addWhiteBoderEnabled = true;
		public Boolean AddWhiteBoderEnabled
		{
			get
			{
				return addWhiteBoderEnabled;
			}
			set
			{
				addWhiteBoderEnabled = value;
				RaisePropertyChanged("AddWhiteBoderEnabled");
			}
		}

		private bool pageListChecked = false;
		public bool PageListChecked
		{
			get { return pageListChecked; }
			set
			{
				pageListChecked = value;
				RaisePropertyChanged("PageListChecked");
			}
		}
		private Visibility pageListBoxVisible = Visibility.Visible;

		public Visibility PageListBoxVisible
		{
			get { return pageListBoxVisible; }
			set
			{
				pageListBoxVisible = value;
				RaisePropertyChanged("PageListBoxVisible");
			}
		}
		private string screenhostTip;
		public string ScreenhostTip
		{
			get { return screenhostTip; }
			set
			{
				screenhostTip = value;
				RaisePropertyChanged("ScreenhostTip");
			}
		}
		private string screenRecordTip;
		public string ScreenRecordTip
		{
			get { return screenRecordTip; }
			set
			{
				screenRecordTip = value;
				RaisePropertyChanged("ScreenRecordTip");
			}
		}
		private string stopScreenRecordTip;
		public string StopScreenRecordTip
		{
			get { return stopScreenRecordTip; }
			set
			{
				stopScreenRecordTip = value;
				RaisePropertyChanged("StopScreenRecordTip");
			}
		}

		private string backTip;
		public string BackTip
		{
			get { return backTip; }
			set
			{
				backTip = value;
				RaisePropertyChanged("BackTip");
			}
		}

		private string nextTip;
		public string NextTip
		{
			get { return nextTip; }
			set
			{
				nextTip = value;
				RaisePropertyChanged("NextTip");
			}
		}

		private string addPageTip;
		public string AddPageTip
		{
			get { return addPageTip; }
			set
			{
				addPageTip = value;
				RaisePropertyChanged("AddPageTip");
			}
		}
		private string whiteBorderModeTip;
		public string WhiteBorderModeTip
		{
			get { return whiteBorderModeTip; }
			set
			{
				whiteBorderModeTip = value;
				RaisePropertyChanged("WhiteBorderModeTip");
			}
		}
		private string mouseControlTip;
		public string MouseControlTip
		{
			get { return mouseControlTip; }
			set
			{
				mouseControlTip = value;
				RaisePropertyChanged("MouseControlTip");
			}
		}
		private string annotationTip;
		public string AnnotationTip
		{
			get { return annotationTip; }
			set
			{
				annotationTip = value;
				RaisePropertyChanged("AnnotationTip");
			}
		}
		/// <summary>
		/// MouseLeave reads this to decide whether to hide the panel's grid.
		/// </summary>
		private WhiteBorderStateEnum whiteBorderState;
		public WhiteBorderStateEnum WhiteBorderState
		{
			get { return whiteBorderState; }
			set
			{
				whiteBorderState = value;
				RaisePropertyChanged("WhiteBorderState");
			}
		}

		private Boolean backBtnEnabled = true;
		public Boolean BackBtnEnabled
		{
			get
			{
				return backBtnEnabled;
			}
			set
			{
				backBtnEnabled = value;
				RaisePropertyChanged("BackBtnEnabled");
			}
		}
		private Boolean nextBtnEnabled = true;
		public Boolean NextBtnEnabled
		{
			get
			{
				return nextBtnEnabled;
			}
			set
			{
				nextBtnEnabled = value;
				RaisePropertyChanged("NextBtnEnabled");
			}
		}
		/// <summary>
		/// True after DeskModel and false after CallbackWhiteborder.
		/// </summary>
		private bool isDeskModel { get; set; }

		/// <summary>
		/// The 40 by 40 size and the 25.5 radius are defaults until InitCtrSize replaces them with
		/// the sizes from CtrSizeSvc.
		/// </summary>
		private double vBtnWidth = 40;
		public double VBtnWidth
		{
			get { return vBtnWidth; }
			set { vBtnWidth = value; RaisePropertyChanged("VBtnWidth"); }
		}

		private double vBtnHeight = 40;
		public double VBtnHeight
		{
			get { return vBtnHeight; }
			set { vBtnHeight = value; RaisePropertyChanged("VBtnHeight"); }
		}

		private CornerRadius vCornerRadius = new CornerRadius(25.5, 25.5, 25.5, 25.5);
		public CornerRadius VCornerRadius
		{
			get { return vCornerRadius; }
			set { vCornerRadius = value; RaisePropertyChanged("VCornerRadius"); }
		}

		private string saveText;
		public string SaveText
		{
			get { return saveText; }
			set
			{
				saveText = value;
				RaisePropertyChanged("SaveText");
			}
		}

		private string fullScreenText;
		public string FullScreenText
		{
			get { return fullScreenText; }
			set
			{
				fullScreenText = value;
				RaisePropertyChanged("FullScreenText");
			}
		}

		private string selectAeraText;
		public string SelectAeraText
		{
			get { return selectAeraText; }
			set
			{
				selectAeraText = value;
				RaisePropertyChanged("SelectAeraText");
			}
		}

		/// <summary>
		/// False while recording and outside page mode. CanCapture is a separate check.
		/// </summary>
		private bool isAreaCaptureEnabled = true;
		public bool IsAreaCaptureEnabled
		{
			get { return isAreaCaptureEnabled; }
			set { isAreaCaptureEnabled = value; RaisePropertyChanged("IsAreaCaptureEnabled"); }
		}
		#endregion
		#region 命令
		public ICommand WhiteBorderColorCommand { get; set; }
		public ICommand LoadedCommand { get; set; }
		public ICommand CaptureCommand { get; set; }
		public ICommand StartVideoCommand { get; set; }

		public ICommand StopVideoCommand { get; set; }

		public ICommand MouseEnterCommand { get; set; }
		public ICommand MouseLeaveCommand { get; set; }
		public ICommand ShowUCCommand { get; set; }
		public ICommand HideUCCommand { get; set; }
		public ICommand PrePageCommand { get; set; }
		public ICommand NextPageCommand { get; set; }
		public ICommand MWhiteBorderSelectionChangedCommmand { get; set; }
		public ICommand DeleteOneCommand { get; set; }
		public ICommand StateCheckedCommand { get; set; }
		public ICommand SaveCommand { get; set; }
		public ICommand FullScreenCaptureCommand { get; set; }
		public ICommand SelectAreaCaptureCommand { get; set; }
		#endregion
		#region 实现方法
		protected override void InitializedAttribute()
		{
		}
		/// <summary>
		/// FullScreenCapture, SelectAreaCapture and both video commands have Can predicates that
		/// delegate to NavigationViewModel. The licence event subscription is also made here.
		/// </summary>
		protected override void InitializedCommand()
		{
			WhiteBorderColorCommand = new DelegateCommand<object>(AddWhiteBorderClick);
			LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
			FullScreenCaptureCommand = new DelegateCommand<object>(FullScreenCapture, CanCapture);
			SelectAreaCaptureCommand = new DelegateCommand<object>(ClickAreaCapture, CanCapture);

			StopVideoCommand = new DelegateCommand<object>(StopVideo, CanStopVideo);
			StartVideoCommand = new DelegateCommand<object>(StartVideo, CanStartVideo);

			MouseEnterCommand = new DelegateCommand<EventCommandParameter>(MouseEnter);
			MouseLeaveCommand = new DelegateCommand<EventCommandParameter>(MouseLeave);
			ShowUCCommand = new DelegateCommand<EventCommandParameter>(ShowUC);
			HideUCCommand = new DelegateCommand<EventCommandParameter>(HideUC);
			PrePageCommand = new DelegateCommand<object>(PrePage);
			NextPageCommand = new DelegateCommand<object>(NextPage);

			MWhiteBorderSelectionChangedCommmand = new DelegateCommand<EventCommandParameter>(MWhiteBorderSelectionChanged);
			DeleteOneCommand = new DelegateCommand<object>(DeleteOne);
			StateCheckedCommand = new DelegateCommand<EventCommandParameter>(StateSet);
			SaveCommand = new DelegateCommand<object>(Save);
			EventAggregator<EventHandlers.VideoManager.VideoLecenseChangedArg>.Instance.Event += VideoLecenseChanged;
		}

		/// <summary>
		/// Fills every tooltip and button text by key from LanguageHelper.CurrentPackage.
		/// </summary>
		protected override void RegisterLanguageHandle()
		{
			ScreenhostTip = LanguageHelper.CurrentPackage["Key_ScreenhostTip"];
			ScreenRecordTip = LanguageHelper.CurrentPackage["Key_ScreenRecord"];
			StopScreenRecordTip = LanguageHelper.CurrentPackage["Key_StopScreenRecord"];
			BackTip = LanguageHelper.CurrentPackage["Key_BackTip"];
			NextTip = LanguageHelper.CurrentPackage["Key_NextTip"];
			AddPageTip = LanguageHelper.CurrentPackage["Key_AddPageTip"];
			AnnotationTip = LanguageHelper.CurrentPackage["Key_AnnotationTip"];
			WhiteBorderModeTip = LanguageHelper.CurrentPackage["Key_WhiteBorderModeTip"];
			MouseControlTip = LanguageHelper.CurrentPackage["Key_MouseControlTip"];

			SaveText = LanguageHelper.CurrentPackage["SAVEKEY"];
			FullScreenText = LanguageHelper.CurrentPackage["Key_FullScreenText"];
			SelectAeraText = LanguageHelper.CurrentPackage["Key_SelectAeraText"];
		}

		/// <summary>
		/// ShadeLayer is true when the licence flag is false.
		/// </summary>
		private void VideoLecenseChanged(object sender, EventHandlers.VideoManager.VideoLecenseChangedArg e)
		{
			ShadeLayer = !e.IsLencense;
		}

		/// <summary>
		/// Shows the area selection overlay on the shared visualizer view model, reached through
		/// the locator, and raises DisableSetWBState.
		/// </summary>
		private void ClickAreaCapture(object e)
		{
			ViewModelLocator.GetInstance()
				.CommonMainViewModel.VisualMainViewModel.VisualizerViewModel.AreaCaptureVisible =
				Visibility.Visible;
			DisableSetWBState = true;
		}

		/// <summary>
		/// Asks for a file name in a WinForms dialog, then publishes the path with the PDF type.
		/// The PDF is written by whoever handles WBSaveEventArg. Cancelling publishes nothing.
		/// </summary>
		private void Save(object e)
		{
			var saveFileDialog = new System.Windows.Forms.SaveFileDialog
			{
				DefaultExt = "PDF",
				Filter = "PDF files (*.PDF)|*.PDF"
			};

			var result = saveFileDialog.ShowDialog();

			if (result == System.Windows.Forms.DialogResult.OK)
			{
				var fileName = saveFileDialog.FileName;
				EventAggregator<WBSaveEventArg>.Instance
						  .Publish(this, new WBSaveEventArg()
						  {
							  SavePath = fileName,
							  FileType = FileTypeEnum.PDF
						  });
			}
		}

		/// <summary>
		/// Makes the buttons round by using half the width as the radius on every corner. For
		/// example, a width of 48 gives a radius of 24.
		/// </summary>
		public void InitCtrSize()
		{
			VBtnWidth = CtrSizeSvc.BootomFucBtnWidth;
			VBtnHeight = CtrSizeSvc.BootomFucBtnHeight;
			double radius = VBtnWidth / 2;
			VCornerRadius = new CornerRadius(radius, radius, radius, radius);
		}

		/// <summary>
		/// The parameter must not be null, because ToString is called on it. "WhiteBorder" and
		/// "Annotation" are matched exactly, and any other string selects mouse mode.
		/// </summary>
		private void StateSet(EventCommandParameter e)
		{
			string whiteBorder = e.Parameter.ToString();
			ITitleBarSvc svc = IocContainer.Resolve<ITitleBarSvc>();
			if (whiteBorder == "WhiteBorder")
			{
				// Area capture returns only when recording is off, which is when the start button
				// is visible.
				IsAreaCaptureEnabled = StartVideoVisibility == Visibility.Visible;
				BackBtnEnabled = true;
				NextBtnEnabled = true;

				PageListBoxVisible = Visibility.Visible;
				AddWhiteBoderEnabled = true;
				WhiteBorderState = WhiteBorderStateEnum.WhiteBorder;
				// Restores the desk and callback pair before the mode change is published.
				CallbackWhiteborder();
				EventAggregator<WBPanelStateChangedEventArg>.Instance
					.Publish(this, new WBPanelStateChangedEventArg()
				{
					State = WhiteBorderStateEnum.WhiteBorder
				});
				// The title bar service gets the raw parameter string, not the enum.
				svc.SetWiteBorderState(whiteBorder);
				SmallBDVisiable = Visibility.Visible;
			}
			else if (whiteBorder == "Annotation")
			{
				// Annotation mode disables paging and adding and hides the page list. DeskModel
				// then flips the desk and callback pair.
				IsAreaCaptureEnabled = false;
				BackBtnEnabled = false;
				NextBtnEnabled = false;

				AddWhiteBoderEnabled = false;
				WhiteBorderState = WhiteBorderStateEnum.Annotation;
				PageListChecked = false;
				PageListBoxVisible = Visibility.Collapsed;
				DeskModel();
				EventAggregator<WBPanelStateChangedEventArg>.Instance
					.Publish(this, new WBPanelStateChangedEventArg()
				{
					State = WhiteBorderStateEnum.Annotation
				});
				svc.SetWiteBorderState(whiteBorder);
				SmallBDVisiable = Visibility.Collapsed;
			}
			else
			{
				// Mouse mode matches annotation mode, except that the desk and callback pair is
				// left as it was.
				IsAreaCaptureEnabled = false;
				BackBtnEnabled = false;
				NextBtnEnabled = false;

				AddWhiteBoderEnabled = false;
				WhiteBorderState = WhiteBorderStateEnum.Mouse;
				PageListChecked = false;
				PageListBoxVisible = Visibility.Collapsed;

				EventAggregator<WBPanelStateChangedEventArg>.Instance
					.Publish(this, new WBPanelStateChangedEventArg()
				{
					State = WhiteBorderStateEnum.Mouse
				});
				svc.SetWiteBorderState(whiteBorder);
				SmallBDVisiable = Visibility.Collapsed;
			}
		}
		/// <summary>
		/// The parameter is the 1-based page number as a boxed int, and the cast throws for any
		/// other type. Nothing happens when only one page exists.
		/// </summary>
		private void DeleteOne(object e)
		{
			int index = (int)e;
			Boolean isLastOne = false;
			if (MWhiteBorders.Count > 1)
			{
				for (int i = 0; i < MWhiteBorders.Count; i++)
				{
					// Only the item at position index - 1 matches, so at most one item is removed.
					// Removing it inside the loop is harmless because no later position can match.
					if ((index - 1) == i)
					{
						// Deleting the selected page moves the selection to the next page, or to
						// the previous page when the last page is deleted. Only the second case
						// lowers CurPage.
						if (MWhiteBorders[i].IsSelected)
						{
							MWhiteBorders[i].IsSelected = false;
							if ((i + 1) <= (MWhiteBorders.Count - 1))
							{
								MWhiteBorders[i + 1].IsSelected = true;
							}
							else
							{
								// Count > 1 ensures a previous item exists when i is the last
								// position.
								if ((i - 1) >= 0)
								{
									MWhiteBorders[i - 1].IsSelected = true;
									isLastOne = true;
								}
							}
						}
						else
						{
							// Here isLastOne means "CurPage must drop by one": true when the
							// selected page lies after the deleted one. Example: with 3 pages,
							// page 3 selected, deleting page 1 makes the selected page number 2,
							// so CurPage goes 3 to 2. Deleting page 3 while page 1 is selected
							// leaves CurPage at 1.
							var selectedItem = MWhiteBorders.Where(o => o.IsSelected).FirstOrDefault();
							if (selectedItem != null && selectedItem.Index < index)
							{
								isLastOne = false;
							}
							else
							{
								isLastOne = true;
							}
						}
						MWhiteBorders.RemoveAt(i);//删掉序号为index的项
					}
				}
				// Renumbers the items after the removed position so that Index stays position plus
				// one. Example: deleting page 2 of 3 turns the old page 3 into page 2.
				for (int i = 0; i < MWhiteBorders.Count; i++)
				{
					if (i >= (index - 1))
					{
						MWhiteBorders[i].Index--;
					}
				}
				AllPageCount--;
				if (isLastOne)
				{
					CurPage--;
				}
				// Index is the zero-based position that was removed, and ShowIndex is the
				// zero-based position of the page to show after the delete.
				EventAggregator<RemoveOneWhitePageEventArg>.Instance
						   .Publish(this, new RemoveOneWhitePageEventArg()
						   {
							   Index = index - 1,
							   ShowIndex = CurPage - 1
						   });
			}
		}
		/// <summary>
		/// EventArgs must be SelectionChangedEventArgs and Sender must be a ListView, because
		/// neither as cast is checked before use. Events that only remove items return early.
		/// </summary>
		private void MWhiteBorderSelectionChanged(EventCommandParameter parameter)
		{
			SelectionChangedEventArgs e = parameter.EventArgs as SelectionChangedEventArgs;
			if (e.AddedItems == null || e.AddedItems.Count <= 0)
			{
				return;
			}
			IList selectedItems = e.AddedItems;
			MWhiteBorder selectItem = e.AddedItems[0] as MWhiteBorder;

			// Scrolls the last added item into view even when the page does not change.
			ListView whiteboearList = parameter.Sender as ListView;
			if (whiteboearList.Items.Count > 0 && selectedItems.Count > 0)
			{
				var tmp = selectedItems[selectedItems.Count - 1];
				int index = whiteboearList.Items.IndexOf(tmp);
				if (index >= 0)
				{
					whiteboearList.ScrollIntoView(whiteboearList.Items[index]);
				}
			}

			// Publishes only when the selected item's number differs from CurPage, so a selection
			// that already matches does not cause a second page change.
			if (CurPage != selectItem.Index)
			{
				CurPage = selectItem.Index;
				EventAggregator<WhitePageChangedEventArg>.Instance
				   .Publish(this, new WhitePageChangedEventArg()
				   {
					   Index = CurPage - 1
				   });
				SetCurWhiteBorder();
			}
		}


		/// <summary>
		/// Stops at the last page and does not wrap. For example, page 3 of 3 does nothing. The
		/// published index is zero-based.
		/// </summary>
		private void NextPage(object e)
		{
			if (CurPage < AllPageCount)
			{
				CurPage++;
				EventAggregator<WhitePageChangedEventArg>.Instance
				   .Publish(this, new WhitePageChangedEventArg()
				   {
					   Index = CurPage - 1
				   });
				SetCurWhiteBorder();
			}
		}

		/// <summary>
		/// Stops at page 1, the lowest valid page number.
		/// </summary>
		private void PrePage(object e)
		{
			if (CurPage > 1)
			{
				CurPage--;
				EventAggregator<WhitePageChangedEventArg>.Instance
				   .Publish(this, new WhitePageChangedEventArg()
				   {
					   Index = CurPage - 1
				   });
				SetCurWhiteBorder();
			}
		}

		private void HideUC(EventCommandParameter parameter)
		{
		}

		private void ShowUC(EventCommandParameter parameter)
		{
		}

		/// <summary>
		/// The parameter must be a WhiteBorderPanel. The grid is hidden on leave only in page mode
		/// and stays visible in the other modes. Hidden keeps its layout space.
		/// </summary>
		private void MouseLeave(EventCommandParameter e)
		{
			WhiteBorderPanel wBp = e.Parameter as WhiteBorderPanel;
			if (WhiteBorderState == WhiteBorderStateEnum.WhiteBorder)
			{
				wBp.SHGrid.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Always shows the grid, whatever the mode.
		/// </summary>
		private void MouseEnter(EventCommandParameter e)
		{
			WhiteBorderPanel wBp = e.Parameter as WhiteBorderPanel;
			wBp.SHGrid.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// 启动视频
		/// </summary>
		/// <param name="e"></param>
		private void StartVideo(object e)
		{
			// Swaps the buttons and blocks area capture before passing the parameter on to
			// NavigationViewModel, which does the recording.
			StartVideoVisibility = Visibility.Collapsed;
			StopVideoVisibility = Visibility.Visible;
			IsAreaCaptureEnabled = false;
			NavigationViewModel.StartVideoClick(e);
		}

		/// <summary>
		/// 停止视频
		/// </summary>
		/// <param name="e"></param>
		private void StopVideo(object e)
		{
			// Turns area capture back on whatever the current mode is.
			IsAreaCaptureEnabled = true;
			StartVideoVisibility = Visibility.Visible;
			StopVideoVisibility = Visibility.Collapsed;
			NavigationViewModel.StopVideoClick(e);
		}

		/// <summary>
		/// Closes any area selection overlay, then asks for a UI capture with a default Int32Rect.
		/// </summary>
		private void FullScreenCapture(object e)
		{
			var vm = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel;
			vm.VisualizerViewModel.AreaCaptureVisible = Visibility.Collapsed;
			vm.NavigationViewModel.Capture(CaptureType.UICapture, new Int32Rect());
		}

		/// <summary>
		/// Returns false until Loaded has set NavigationViewModel, so the capture buttons stay
		/// disabled before that.
		/// </summary>
		private bool CanCapture(object e)
		{
			if (NavigationViewModel == null)
			{
				return false;
			}
			return NavigationViewModel.CanCapture(e);
		}

		/// <summary>
		/// Uses the IsCanStop property rather than a method, unlike the other two predicates.
		/// </summary>
		internal bool CanStopVideo(object e)
		{
			if (NavigationViewModel == null)
			{
				return false;
			}
			return NavigationViewModel.IsCanStop;
		}

		internal bool CanStartVideo(object e)
		{
			if (NavigationViewModel == null)
			{
				return false;
			}
			return NavigationViewModel.CanStartVideo(e);
		}

		/// <summary>
		/// Leaves desk mode: the callback element is collapsed and the desk element is shown.
		/// </summary>
		private void CallbackWhiteborder()
		{
			isDeskModel = false;
			CallbackWhiteborderVisible = Visibility.Collapsed;
			DeskModelVisible = Visibility.Visible;
		}

		/// <summary>
		/// Fetches the shared toolbar and navigation view models from the locator. The video and
		/// capture predicates depend on this call.
		/// </summary>
		private void Loaded(EventCommandParameter parameter)
		{
			ToolBarViewModel = ViewModelLocator.GetInstance().ToolBarViewModel;
			NavigationViewModel = ViewModelLocator.GetInstance().VisualizerNavigationViewModel;
		}

		/// <summary>
		/// Enters desk mode, the reverse of CallbackWhiteborder.
		/// </summary>
		private void DeskModel()
		{
			isDeskModel = true;
			DeskModelVisible = Visibility.Collapsed;
			CallbackWhiteborderVisible = Visibility.Visible;
		}

		/// <summary>
		/// "GridLine" and "BlackGirdLine", spelled as shown, make a VisualBrush from an application
		/// image resource drawn at its natural size. Any other string is parsed as a WPF colour,
		/// for example "#FFFFFF" or "White". A string that cannot be parsed makes ColorConverter
		/// throw.
		/// </summary>
		private void AddWhiteBorderClick(object e)
		{
			string brushKey = e.ToString();
			Object brush = new object();
			if (brushKey.Equals("GridLine"))
			{
				VisualBrush gridLineBrush = new VisualBrush();
				Image im = new Image();
				im.Stretch = Stretch.None;
				im.Source = (ImageSource)App.Current.Resources["GridLineBack"];
				gridLineBrush.Visual = im;
				brush = gridLineBrush;
			}
			else if (brushKey.Equals("BlackGirdLine"))
			{
				VisualBrush gridLineBrush = new VisualBrush();
				Image im = new Image();
				im.Stretch = Stretch.None;
				im.Source = (ImageSource)App.Current.Resources["BlackGridLineBack"];
				gridLineBrush.Visual = im;
				brush = gridLineBrush;
			}
			else
			{
				SolidColorBrush scb = new SolidColorBrush();
				string s = brushKey;
				Color c = (Color)ColorConverter.ConvertFromString(s);
				scb.Color = c;
				brush = scb;
			}

			// Caps the list at 100 pages. At the cap a warning is shown and nothing is added,
			// although the brush was already built.
			if (AllPageCount >= 100)
			{
				ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"],
																	   LanguageHelper.CurrentPackage["Key_MaxWhiteBorderTip"]);
			}
			else
			{
				AddOneWhiteBorderModel(brush);

				// AddOneWhiteBorderModel has already moved CurPage to the new page, so CurPage - 1
				// is the new page's zero-based position. For example, the third page is published
				// as 2.
				EventAggregator<AddOneWhitePageEventArg>.Instance
					.Publish(this, new AddOneWhitePageEventArg()
				{
					CurPage = (CurPage - 1),
					WhiteBackColor = brush
				});

				// The multi-page grid is shown once a second page exists. This method never
				// collapses it.
				if (AllPageCount > 1)
				{
					MulitleWhiteBorderGridVisible = System.Windows.Visibility.Visible;
				}
			}
		}

		/// <summary>
		/// Appends a page numbered AllPageCount + 1, makes it current, and updates IsSelected and
		/// CurrentWhiteBorder for every item. It publishes no event, so callers publish the add
		/// themselves.
		/// </summary>
		public void AddOneWhiteBorderModel(Object brush)
		{
			AllPageCount++;
			CurPage = AllPageCount;

			MWhiteBorders.Add(new MWhiteBorder()
			{
				Index = AllPageCount,
				CanvasBrush = brush,
			});
			for (int i = 0; i < MWhiteBorders.Count; i++)
			{
				if (MWhiteBorders[i].Index == CurPage)
				{
					MWhiteBorders[i].IsSelected = true;
					CurrentWhiteBorder = MWhiteBorders[i];
				}
				else
				{
					MWhiteBorders[i].IsSelected = false;
				}
				// IsGridLine is derived from the brush type: only grid line pages use a
				// VisualBrush, and solid colours use a SolidColorBrush.
				if (MWhiteBorders[i].CanvasBrush is VisualBrush)
				{
					MWhiteBorders[i].IsGridLine = true;
				}
				else
				{
					MWhiteBorders[i].IsGridLine = false;
				}
			}
		}

		/// <summary>
		/// Selects the item whose Index equals CurPage and deselects all others. If no item
		/// matches, every item is deselected and CurrentWhiteBorder keeps its old value.
		/// </summary>
		public void SetCurWhiteBorder()
		{
			if (MWhiteBorders.Count > 0)
			{
				for (int i = 0; i < MWhiteBorders.Count; i++)
				{
					if (MWhiteBorders[i].Index == CurPage)
					{
						MWhiteBorders[i].IsSelected = true;
						CurrentWhiteBorder = MWhiteBorders[i];
					}
					else
					{
						MWhiteBorders[i].IsSelected = false;
					}
				}
			}
		}
		#endregion

	}
}
