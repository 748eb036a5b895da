/*
 * Bindable state for the temporary-file panel. It holds the visibility of the merge preview halves
 * and of various buttons and areas, the first and last image paths, a status, progress counters,
 * and three page collections (multi, merge and book), each with its own current item. Every setter
 * stores the value and raises PropertyChanged under the property's own name. Only the two
 * merge-preview flags skip the event when the value is unchanged. The starting values set the
 * initial look: most parts Collapsed, the normal multi and merge areas Hidden, both preview halves
 * shown and the insert button enabled.
 */
using SoltaRix.Enums;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.TempFile;
using LanleVel.MVVM.Framework;
using System.Collections.ObjectModel;
using System.Windows;

namespace SoltaRix.Models.NavigationBar
{
    public class TempFileParameterModel : ObservableObject
    {
        /// <summary>
        /// Both merge preview flags start true, so both halves show until a caller turns one off.
        /// </summary>
        bool mergePreviewLeftIsVisibility = true;

        public bool MergePreviewLeftIsVisibility
        {
            get { return mergePreviewLeftIsVisibility; }
            set 
            {
                // The equality check means a repeated set of the same value raises no second
                // notification. The other properties in this class have no such check.
                if (mergePreviewLeftIsVisibility == value)
                    return;
                mergePreviewLeftIsVisibility = value;
                RaisePropertyChanged("MergePreviewLeftIsVisibility");
            }
        }
        bool mergePreviewRightIsVisibility = true;

        public bool MergePreviewRightIsVisibility
        {
            get { return mergePreviewRightIsVisibility; }
            set
            {
                if (mergePreviewRightIsVisibility == value)
                    return;
                mergePreviewRightIsVisibility = value;
                RaisePropertyChanged("MergePreviewRightIsVisibility");
            }
        }
        
        /// <summary>
        /// The first and last image paths have no equality check, so assigning the same path again
        /// still raises PropertyChanged.
        /// </summary>
        string firstImagePath;

        public string FirstImagePath
        {
            get { return firstImagePath; }
            set 
            {
                firstImagePath = value;
                RaisePropertyChanged("FirstImagePath");
            }
        }
        string lastImagePath;

        public string LastImagePath
        {
            get { return lastImagePath; }
            set 
            {
                lastImagePath = value;
                RaisePropertyChanged("LastImagePath");
            }
        }

        /// <summary>
        /// MainVisibility starts Collapsed, so the main area takes no space until a caller sets it.
        /// </summary>
        Visibility mainVisibility = Visibility.Collapsed;
        public Visibility MainVisibility
        {
            get { return mainVisibility; }
            set 
            {
                mainVisibility = value;
                RaisePropertyChanged("MainVisibility");
            }
        }

        /// <summary>
        /// Hidden keeps the element's layout space reserved while invisible, unlike Collapsed,
        /// which removes it from layout.
        /// </summary>
        Visibility normalMultiVisibility = Visibility.Hidden;

        /// <summary>
        /// The property and its event are both spelled NormalMultiVisiBility, and XAML bindings
        /// must use that exact spelling.
        /// </summary>
        public Visibility NormalMultiVisiBility
        {
            get { return normalMultiVisibility; }
            set
            {
                normalMultiVisibility = value;
                RaisePropertyChanged("NormalMultiVisiBility");
            }
        }


        Visibility normalMergeVisibility = Visibility.Hidden;

        /// <summary>
        /// The property and its event are both spelled NoramlMergeVisibility, so bindings must use
        /// this spelling even though the field is named normalMergeVisibility.
        /// </summary>
        public Visibility NoramlMergeVisibility
        {
            get { return normalMergeVisibility; }
            set 
            { 
                normalMergeVisibility = value;
                RaisePropertyChanged("NoramlMergeVisibility");
            }
        }

        /// <summary>
        /// Holds the shared NavigationParameterModel. It is null until assigned, so readers must
        /// allow for an unset value.
        /// </summary>
        NavigationParameterModel navigationParameter;
        public NavigationParameterModel NavigationParameter
        {
            get { return navigationParameter;}
            set
            {
                navigationParameter = value;
                RaisePropertyChanged("NavigationParameter");
            }
        }

        Visibility clearVisibility = Visibility.Collapsed;
        public Visibility ClearVisibility
        {
            get { return clearVisibility; }
            set 
            {
                clearVisibility = value;
                RaisePropertyChanged("ClearVisibility");
            }
        }
        

        /// <summary>
        /// The insert and clear button texts start as empty strings rather than null.
        /// </summary>
        string insertButtonText = string.Empty;
        public string InsertButtonText
        {
            get { return insertButtonText; }
            set 
            {
                insertButtonText = value;
                RaisePropertyChanged("InsertButtonText");
            }
        }

        Visibility insertVisibility = Visibility.Collapsed;
        public Visibility InsertVisibility
        {
            get { return insertVisibility; }
            set 
            {
                insertVisibility = value;
                RaisePropertyChanged("InsertVisibility");
            }
        }

        /// <summary>
        /// The status starts at TempFileStatusEnum.Normal.
        /// </summary>
        TempFileStatusEnum tempFileStatus = TempFileStatusEnum.Normal;
        public TempFileStatusEnum TempFileStatus
        {
            get { return tempFileStatus; }
            set 
            {
                tempFileStatus = value;
                RaisePropertyChanged("TempFileStatus");
            }
        }

        string clearButtonText = string.Empty;
        public string ClearButtonText
        {
            get { return clearButtonText; }
            set
            {
                clearButtonText = value;
                RaisePropertyChanged("ClearButtonText");
            }
        }

        /// <summary>
        /// Layout orientation and the ID-card scan flag both start false.
        /// </summary>
        bool isHorizontal = false;

        public bool IsHorizontal
        {
            get { return isHorizontal; }
            set 
            {
                isHorizontal = value;
                RaisePropertyChanged("IsHorizontal");
            }
        }

        bool isScanIdCard = false;

        public bool IsScanIdCard
        {
            get { return isScanIdCard; }
            set 
            {
                isScanIdCard = value;
                RaisePropertyChanged("IsScanIdCard");
            }
        }

        /// <summary>
        /// The current multi-page and merge-page items are null until set. Nothing here checks that
        /// they belong to MultiFileCollection or MergeFileCollection.
        /// </summary>
        MultiPageModel multiCurrentFile;
        public MultiPageModel MultiCurrentFile
        {
            get { return multiCurrentFile; }
            set 
            {
                multiCurrentFile = value;
                RaisePropertyChanged("MultiCurrentFile");
            }
        }

        MergePageModel mergeCurrentFile;
        public MergePageModel MergeCurrentFile
        {
            get { return mergeCurrentFile; }
            set
            {
                mergeCurrentFile = value;
                RaisePropertyChanged("MergeCurrentFile");
            }
        }

        /// <summary>
        /// The collections start empty. Adding or removing items notifies bindings through
        /// ObservableCollection. Replacing a whole collection goes through the setter, which raises
        /// its own property event.
        /// </summary>
        ObservableCollection<MultiPageModel> multiFileCollection = new ObservableCollection<MultiPageModel>();
        public ObservableCollection<MultiPageModel> MultiFileCollection
        {
            get { return multiFileCollection; }
            set 
            {
                multiFileCollection = value;
                RaisePropertyChanged("MultiFileCollection");
            }
        }

        ObservableCollection<MergePageModel> mergeFileCollection = new ObservableCollection<MergePageModel>();
        public ObservableCollection<MergePageModel> MergeFileCollection
        {
            get { return mergeFileCollection; }
            set 
            {
                mergeFileCollection = value;
                RaisePropertyChanged("MergeFileCollection");
            }
        }


        /// <summary>
        /// The book page collection follows the same pattern and starts empty.
        /// </summary>
        ObservableCollection<BookPageModel> bookPageCollection = new ObservableCollection<BookPageModel>();
        public ObservableCollection<BookPageModel> BookPageCollection
        {
            get { return bookPageCollection; }
            set 
            { 
                bookPageCollection = value;
                RaisePropertyChanged("BookPageCollection");
            }
        }

        /// <summary>
        /// CurrentBookPage is set on its own and is not tied to BookPageCollection by this class.
        /// </summary>
        BookPageModel currentBookPage;
        public BookPageModel CurrentBookPage
        {
            get { return currentBookPage; }
            set
            {
                currentBookPage = value;
                RaisePropertyChanged("CurrentBookPage");
            }
        }

        Visibility previewVisibility = Visibility.Collapsed;
        public Visibility PreviewVisibility
        {
            get { return previewVisibility; }
            set 
            {
                previewVisibility = value;
                RaisePropertyChanged("PreviewVisibility");
            }
        }


        /// <summary>
        /// SelectAllCheck is backed by a field named leftTextBlockVisible. Only the property name
        /// reaches bindings and the event, so renaming the field changes nothing outside the class.
        /// </summary>
        bool leftTextBlockVisible = false;
        public bool SelectAllCheck
        {
            get { return leftTextBlockVisible; }
            set 
            {
                leftTextBlockVisible = value;
                RaisePropertyChanged("SelectAllCheck");
            }
        }

        /// <summary>
        /// The select-all and unselect-all check controls both start Collapsed.
        /// </summary>
        Visibility selectAllCheckVisible = Visibility.Collapsed;
        public Visibility SelectAllCheckVisible
        {
            get { return selectAllCheckVisible; }
            set 
            {
                selectAllCheckVisible = value;
                RaisePropertyChanged("SelectAllCheckVisible");
            }
        }

        /// <summary>
        /// UnSelectAllCheck is backed by a field named rightTextBlockVisible and starts false.
        /// </summary>
        bool rightTextBlockVisible = false;
        public bool UnSelectAllCheck
        {
            get { return rightTextBlockVisible; }
            set 
            {
                rightTextBlockVisible = value;
                RaisePropertyChanged("UnSelectAllCheck");

            }
        }

        Visibility unSelectAllCheckVisible = Visibility.Collapsed;
        public Visibility UnSelectAllCheckVisible
        {
            get { return unSelectAllCheckVisible; }
            set 
            {
                unSelectAllCheckVisible = value;
                RaisePropertyChanged("UnSelectAllCheckVisible");
            }
        }

        /// <summary>
        /// The adjust area and the progress area both start Collapsed.
        /// </summary>
        Visibility adjustVisibility = Visibility.Collapsed;
        public Visibility AdjustVisibility
        {
            get { return adjustVisibility; }
            set
            {
                adjustVisibility = value;
                RaisePropertyChanged("AdjustVisibility");
            }
        }

        Visibility processVisibility = Visibility.Collapsed;
        public Visibility ProcessVisibility
        {
            get { return processVisibility; }
            set 
            { 
                processVisibility = value;
                RaisePropertyChanged("ProcessVisibility");
            }
        }

        /// <summary>
        /// Both counters start at 0 and are not checked against each other. A caller reporting 4 of
        /// 10 sets ProcessTotal to 10 and ProcessValue to 4, and must keep the value in range
        /// itself.
        /// </summary>
        int processTotal = 0;

        public int ProcessTotal
        {
            get { return processTotal; }
            set 
            { 
                processTotal = value;
                RaisePropertyChanged("ProcessTotal");
            }
        }

        int processValue = 0;

        public int ProcessValue
        {
            get { return processValue; }
            set 
            {
                processValue = value;
                RaisePropertyChanged("ProcessValue");
            }
        }
        /// <summary>
        /// The insert button starts enabled while InsertVisibility starts Collapsed. It is usable
        /// as soon as a caller makes it visible.
        /// </summary>
        bool insertButtonIsEnabled = true;

        public bool InsertButtonIsEnabled
        {
            get { return insertButtonIsEnabled; }
            set 
            {
                insertButtonIsEnabled = value;
                RaisePropertyChanged("InsertButtonIsEnabled");
            }
        }

        /// <summary>
        /// The export button starts hidden. ExportButtonText starts null, unlike the insert and
        /// clear texts, which start empty.
        /// </summary>
        bool isShowExportButton = false;
        public bool IsShowExportButton
        {
            get { return isShowExportButton; }
            set 
            {
                isShowExportButton = value;
                RaisePropertyChanged("IsShowExportButton");
            }
        }

        string exportButtonText;
        public string ExportButtonText
        {
            get { return exportButtonText; }
            set 
            {
                exportButtonText = value;
                RaisePropertyChanged("ExportButtonText");
            }
        }
    }
}
