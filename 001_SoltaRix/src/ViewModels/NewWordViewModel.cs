/*
 * Keeps a list of saved words in step with an XML word file and a folder of per-word translation
 * data files, and drives the panel that shows, adds, deletes, reloads and exports them. Words
 * arrive through an event aggregator subscription. Each is added to the bound list at once, then
 * written to the XML file on a background task, next to a JSON data file named by the MD5 of the
 * word. Selecting a word finds its data file path in a cached XML document, deserializes the JSON
 * and opens a translation popup. The Loaded handler has to run first, because it sets the
 * directories that the file paths are built from, and the isSelecting flag keeps reads and deletes
 * of the word file from overlapping.
 */
namespace SoltaRix.ViewModels
{
    #region Using Directives   
    using SoltaRix.Enums;
    using SoltaRix.Enums.NavigationBar;
    using SoltaRix.EventHandlers.Translator;
    using SoltaRix.Helpers;
    using SoltaRix.Models.NavigationBar;
    using SoltaRix.Models.Services;
    using SoltaRix.Models.SubWindows;
    using SoltaRix.ViewModels.SubWindows;
    using SoltaRix.Views;
    using SoltaRix.Views.SubWindows;
    using LanleVel.Log;
    using LanleVel.MVVM.Framework;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Xml;
    #endregion

    public class NewWordViewModel : BaseViewModel
    {

        #region Field
        private bool isHide;
        private ObservableCollection<TranslatorWordModel> newWordList = new ObservableCollection<TranslatorWordModel>();
        private string newWordTxtName;
        private TranslatorWordModel currentWord;
        private string newWordNameText;
        /// <summary>
        /// The word file has the layout NewWords root, then one Word element per entry holding
        /// WordValue and then TransPath. Readers take FirstChild as the word and LastChild as the
        /// data path, so that child order has to be kept.
        /// </summary>
        private const string xmlRootName = "NewWords";
        private const string xmlFirstSSubNodeName = "Word";
        private const string xmlWordValueNodeName = "WordValue";
        private const string xmlTransPathNodeName = "TransPath";
        /// <summary>
        /// 10 * 1024 * 1024 = 10,485,760 bytes. It is checked against the existing file's size
        /// before an add, so a file still below it takes one more entry and can end up slightly
        /// above the limit.
        /// </summary>
        private const long maxXmlLength = 10 * 1024 * 1024L;
        /// <summary>
        /// True while xmlDoc holds the current word file's contents. Adding a word, switching files
        /// and renaming reset it, so the next select or export reloads from disk.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Cached copy of the word file, shared by selection and export so each click does not
        /// reparse the file.
        /// </summary>
        private XmlDataDocument xmlDoc = new XmlDataDocument();
        private string TranslatorDirectory;
        private string MyWordDirectory;
        private string DetailDirectory;
        /// <summary>
        /// Busy flag set while a background read or delete of the word file runs. Select, delete
        /// and export skip their file work while it is true.
        /// </summary>
        private bool isSelecting = false;
        /// <summary>
        /// One-shot flag set by DeleteWord. It makes the next WordSelectionChanged skip its popup,
        /// because that selection change comes from the removal and not from the user.
        /// </summary>
        private bool isDeleting = false;
        /// <summary>
        /// Holds the export option chosen last time, so the next export dialog opens with the same
        /// option.
        /// </summary>
        private ExportWordEnum exportWordEnum;
        public string SelectPathDirectory;

        #endregion

        #region Property
        /// <summary>
        /// Bound to whether the panel is collapsed. HideToleftClick sets it true and
        /// PopToRightClick sets it false.
        /// </summary>
        public bool IsHide 
        { 
            get 
            { 
                return this.isHide; 
            } 
            set 
            {
                this.isHide = value; 
                this.RaisePropertyChanged("IsHide"); 
            }
        }

        /// <summary>
        /// Base name of the word file, without the .xml extension. Every path to the word file is
        /// built as MyWordDirectory + this name + ".xml", so changing it switches which file is
        /// read and written.
        /// </summary>
        public string NewWordTxtName
        {
            get 
            { 
                return this.newWordTxtName; 
            }
            set 
            {
                this.newWordTxtName = value; 
                this.RaisePropertyChanged("NewWordTxtName"); 
            }
        }

        public ObservableCollection<TranslatorWordModel> NewWordList 
        {
            get 
            { 
                return this.newWordList; 
            }
            set 
            { 
                this.newWordList = value; 
                this.RaisePropertyChanged("NewWordList");
            } 
        }

        public TranslatorWordModel CurrentWord 
        {
            get 
            {
                return this.currentWord; 
            }
            set
            {
                this.currentWord = value; 
                this.RaisePropertyChanged("CurrentWord");
            }
        }

        public string NewWordNameText
        {
            get { return this.newWordNameText; }
            set { this.newWordNameText = value; this.RaisePropertyChanged("NewWordNameText"); }
        }
        #endregion

        #region ICommand
        public ICommand WordSelectionChangedCommand { get; set; }
        public ICommand HideToleftCommand { get; set; }
        public ICommand PopToRightCommand { get; set; }
        public ICommand WordNameFocusableChangedCommand { get; set; }
        public ICommand LoadedCommand { get; set; }
        public ICommand EditXmlNameCommand { get; set; }
        public ICommand DeleteWordCommand { get; set; }
        public ICommand SelectWordNameCommand { get; set; }
        public ICommand ExportCommand { get; set; }
        #endregion

        #region Initialized

        protected override void InitializedAttribute()
        {}

        protected override void InitializedCommand()
        {
            this.HideToleftCommand = new DelegateCommand<object>(this.HideToleftClick);
            this.PopToRightCommand = new DelegateCommand<object>(this.PopToRightClick);
            this.WordNameFocusableChangedCommand = new DelegateCommand<EventCommandParameter>(this.WordNameFocusableChanged);
            this.LoadedCommand = new DelegateCommand<EventCommandParameter>(this.Loaded);
            this.WordSelectionChangedCommand = new DelegateCommand<EventCommandParameter>(this.WordSelectionChanged);
            this.EditXmlNameCommand = new DelegateCommand<object>(this.EditXmlName);
            this.SelectWordNameCommand = new DelegateCommand<object>(this.SelectWordName);
            this.ExportCommand = new DelegateCommand<object>(this.Export);
            
            // Words sent from other parts of the app through this aggregator reach AddToNewWord
            // through AddToWordTxtEvent.
            EventAggregator<AddToWordTxtEventArg>.Instance.Event += this.AddToWordTxtEvent;
        }

        protected override void RegisterLanguageHandle()
        {
            // Label text is taken from the current language package under a fixed key.
            this.NewWordNameText = LanguageHelper.CurrentPackage["Key_Translator_NewWordNameText"];
        }

        #endregion

        #region Command Handler
        /// <summary>
        /// Null event args are ignored. Otherwise the source text, translation model and raw JSON
        /// are passed on unchanged.
        /// </summary>
        private void AddToWordTxtEvent(object sender, AddToWordTxtEventArg e)
        {
            if (e != null)
            {
                this.AddToNewWord(e.SrcContent,e.TransModel, e.JsonContent);
            }
        }
        
        /// <summary>
        /// Gathers each listed word with the raw JSON of its data file, works out a PDF target
        /// path, and opens the export dialog with both.
        /// </summary>
        private void Export(object e)
        {
            // An empty list shows a warning and opens no dialog.
            if (this.NewWordList.Count <= 0)
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "No new words can be export!");
                return;
            }
            var param = new ExportWordViewModel();
            var path = Path.Combine(this.MyWordDirectory, this.NewWordTxtName + ".xml");
            // Open translation popups owned by the main window are closed, so none stays up behind
            // the modal dialog.
            var fWins = Application.Current.MainWindow.OwnedWindows;
            foreach (Window win in fWins)
            {
                if (win is FigTransWin)
                {
                    win.Close();
                }
            }
            // When busy or when the word file is missing, nothing is gathered. The dialog still
            // opens, but with no word values.
            if (!this.isSelecting && File.Exists(path))
            {
                try
                {
                    param.WordValues.Clear();
                    foreach (var word in this.NewWordList)
                    {
                        isSelecting = true;
                        // The cached document is loaded only if isLoaded is false, and is then
                        // reused for the remaining words and for later selections.
                        if (!isLoaded)
                        {
                            xmlDoc = new XmlDataDocument();
                            xmlDoc.Load(path);
                            isLoaded = true;
                        }
                        foreach (XmlNode node in xmlDoc.SelectSingleNode(xmlRootName).ChildNodes)
                        {
                            // Matching trims spaces and ignores case, so a stored " Apple "
                            // matches the listed word "apple". Every matching node adds a pair, so
                            // a word stored twice is exported twice.
                            if (node.FirstChild.InnerText.Trim(new char[] { ' ' }).ToLower() == word.Word.Trim(new char[] { ' ' }).ToLower())
                            {
                                // LastChild is the TransPath element. Its text is the data file
                                // path, whose whole UTF-8 content is exported as the word's value.
                                var transPath = node.LastChild.InnerText;
                                param.WordValues.Add(new KeyValuePair<string, string>(word.Word.Trim(new char[] { ' ' }), File.ReadAllText(transPath, Encoding.UTF8)));
                            }
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    LogHelper.LogError("select new word error:" + ex.StackTrace);
                    // On failure, isSelecting is reset before returning, so later selects and
                    // deletes still run.
                    isSelecting = false;
                    return;
                }
            }
            // Reached after a successful gather or when it was skipped, so the busy flag is
            // cleared in both cases.
            isSelecting = false;

            var parameters = ViewModelLocator.GetInstance().TranslatorViewModel.TranslatorParameterModel;
            var viewmodel = ViewModelLocator.GetInstance().TranslatorViewModel;
            // In numbered naming mode the file counter is set from the translator's settings
            // first, so GetFinalFilePath numbers the target from that value.
            if (parameters.NameFormat.NameFormatMode == NameFormatEnum.Number)
            {
                PathHelper.SetFileNo(parameters.FileNameFormatNo);
            }
            // The target name follows the translator's prefix and naming mode, with PDF as the
            // output format, in the folder currently open in the translator.
            param.DestPath = PathHelper.GetFinalFilePath(
                new ServiceModel()
                {
                    OutputInfo = new ServiceOutputImageModel()
                    {
                        Prefix = parameters.Prefix,
                        NameFormat = parameters.NameFormat.NameFormatMode,
                        OutputFormat = OutputFormatEnum.PDF
                    },
                    CurrentNavigationFolderPath = viewmodel.FolderParameter.CurrentFolderPath
                },
                parameters.NameFormat.NameFormatMode == NameFormatEnum.Number, false);
            // Preselects the option remembered from the previous export.
            switch (exportWordEnum)
            {
                case ExportWordEnum.OnlyWord:
                    param.IsOnlyWord = true;
                    break;
                case ExportWordEnum.WordAndSimpleContent:
                    param.IsWordAndSimpleContent = true;
                    break;
                case ExportWordEnum.WordAndAllContent:
                    param.IsWordAndAllContent = true;
                    break;
            }
            var dialog = new ExportNewWordDialog()
            {
                DataContext = param
            };
            dialog.ShowDialog();
            // After the dialog closes, the chosen option is kept for next time. If neither of the
            // first two flags is set, WordAndAllContent is assumed.
            if (param.IsOnlyWord)
            {
                exportWordEnum = ExportWordEnum.OnlyWord;
            }
            else if (param.IsWordAndSimpleContent)
            {
                exportWordEnum = ExportWordEnum.WordAndSimpleContent;
            }
            else
            {
                exportWordEnum = ExportWordEnum.WordAndAllContent;
            }
        }
        /// <summary>
        /// Lets the user open another word file, then swaps the list for that file's words.
        /// </summary>
        private void SelectWordName(object e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            // Several files can be picked, but only the first is used.
            dialog.Multiselect = true;
            dialog.InitialDirectory = this.MyWordDirectory;
            dialog.Title = "please select import xml file";
            dialog.Filter = "All files (*.*)| *.xml";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && dialog.FileNames != null
                && dialog.FileNames.Count() > 0)
            {
                string fileName = dialog.FileNames.FirstOrDefault();
                if (NewWordList != null && NewWordList.Count > 0)
                {
                    NewWordList.Clear();
                }
                // The word directory moves to the chosen file's folder, so later adds, selects,
                // deletes and exports use that folder. The data directory stays the same.
                this.MyWordDirectory = Path.GetDirectoryName(fileName);
                // Clearing isLoaded makes the next select or export reload the cache from the new
                // file instead of the old one.
                this.isLoaded = false;
                LoadXml(fileName, null);
                // Setting the name here points later path building at the chosen file. LoadXml
                // already received the full path, so it does not depend on this.
                this.NewWordTxtName = Path.GetFileNameWithoutExtension(fileName);
            }
        }

        /// <summary>
        /// Removes every entry for the given word from the word file on a background task. On
        /// success it then removes the word from the list on the UI thread and moves the selection
        /// to a neighbour.
        /// </summary>
        public void DeleteWord(object e)
        {
            if (e == null)
            {
                return;
            }
            var fWins = Application.Current.MainWindow.OwnedWindows;
            foreach (Window win in fWins)
            {
                if (win is FigTransWin)
                {
                    win.Close();
                }
            }
            // The parameter's text is taken as the word to delete.
            var scontent = e.ToString();
            var myWordFilePath = Path.Combine(this.MyWordDirectory, NewWordTxtName + ".xml");
            if (!this.isSelecting &&  File.Exists(myWordFilePath))
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        isSelecting = true;
                        // A fresh document is loaded here instead of the shared cache, and the
                        // changed tree is saved straight back to the file.
                        var doc = new XmlDataDocument();
                        doc.Load(myWordFilePath);
                        var root = doc.SelectSingleNode(xmlRootName);
                        for (var i = 0; i < root.ChildNodes.Count; i++)
                        {
                            // Matching uses the same rule as selection and export: spaces trimmed,
                            // case ignored.
                            if (root.ChildNodes[i].FirstChild.InnerText.Trim(new char[] { ' ' }).ToLower() == scontent.Trim(new char[] { ' ' }).ToLower())
                            {
                                root.RemoveChild(root.ChildNodes[i]);
                            }
                        }
                        doc.Save(myWordFilePath);
                        return true;
                    }
                    catch (Exception e1)
                    {
                        LogHelper.LogError("delete new word error:" + e1.StackTrace);
                        return false;
                    }
                }).ContinueWith(r => 
                {
                    // The list is bound to the UI, so it is changed through the Dispatcher. The
                    // background delete does not run on the UI thread.
                    if (r.Result)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            for (var i = 0; i < NewWordList.Count; i++)
                            {
                                if (NewWordList[i].Word.Trim(new char[] { ' ' }).ToLower() == scontent.Trim(new char[] { ' ' }).ToLower())
                                {
                                    // Set before removal, because changing the list and
                                    // CurrentWord fires a selection change that must not open a
                                    // popup.
                                    this.isDeleting = true;
                                    // Selection moves to a neighbour. From [a, b, c], deleting c
                                    // (i = 2) selects b, and deleting a (i = 0) selects b, which
                                    // has moved to index 0. Deleting the only word leaves
                                    // CurrentWord unchanged.
                                    if (i == NewWordList.Count - 1)
                                    {
                                        NewWordList.RemoveAt(i);
                                        if (i > 0)
                                        {
                                            CurrentWord = NewWordList[i - 1];
                                        }
                                    }
                                    else
                                    {
                                        NewWordList.RemoveAt(i);
                                        CurrentWord = NewWordList[i];
                                    }
                                }
                            }
                            isSelecting = false;
                        }));
                    }
                    else
                    {
                        // A failed file update leaves the list untouched, shows a warning and
                        // clears the busy flag.
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "delete failded!");
                        isSelecting = false;
                    }
                });
            }
        }
        /// <summary>
        /// Focuses the name text box passed as the parameter. When it later loses focus,
        /// WordNameFocusableChanged reloads the list from the newly named file.
        /// </summary>
        private void EditXmlName(object e)
        {
            (e as TextBox).Focus();
        }
        /// <summary>
        /// Marks the current word as selected and scrolls to it. For a user click, it then looks up
        /// the word's data file and opens a translation popup.
        /// </summary>
        private void WordSelectionChanged(EventCommandParameter parameter)
        {
            if (this.CurrentWord == null)
            {
                return;
            }
            var listview = parameter.Parameter as ListView;
            // Clearing every flag first means only the current word shows as selected.
            foreach(var word in NewWordList)
            {
                word.IsSelected = false;
            }
            this.CurrentWord.IsSelected = true;
            listview.ScrollIntoView(CurrentWord);
            // A selection change caused by DeleteWord stops here, after the highlight update, and
            // consumes the flag.
            if (isDeleting)
            {
                isDeleting = false;
                return;
            }
            var myWordFilePath = Path.Combine(this.MyWordDirectory, NewWordTxtName + ".xml");
            var fWins = Application.Current.MainWindow.OwnedWindows;
            foreach (Window win in fWins)
            {
                if (win is FigTransWin)
                {
                    win.Close();
                }
            }
            // The popup opens only when the pointer is over the list, so selections made in code,
            // such as after a load or add, open nothing while the pointer is elsewhere. It also
            // needs the word file to exist and no other file work to be running.
            if (listview.IsMouseOver && !isSelecting && File.Exists(myWordFilePath))
            {
                var scontent = this.CurrentWord.Word;
                var dataPath = string.Empty;
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Keeps the cache load and lookup from interleaving with another
                        // selection's background work.
                        lock(this.xmlDoc)
                        {
                            isSelecting = true;
                            if (!isLoaded)
                            {
                                xmlDoc = new XmlDataDocument();
                                xmlDoc.Load(myWordFilePath);
                                isLoaded = true;
                            }
                            foreach (XmlNode node in xmlDoc.SelectSingleNode(xmlRootName).ChildNodes)
                            {
                                // Later matches overwrite dataPath, so when a word is stored
                                // twice, the last entry's data file is shown.
                                if (node.FirstChild.InnerText.Trim(new char[] { ' ' }).ToLower() == scontent.Trim(new char[] { ' ' }).ToLower())
                                {
                                    dataPath = node.LastChild.InnerText;
                                }
                            }
                        } 
                        return true;
                    }
                    catch (Exception e1)
                    {
                        LogHelper.LogError("select new word error:" + e1.StackTrace);
                        return false;
                    }
                }).ContinueWith(r => 
                {
                    // The busy flag is cleared before the data file is read, since only the XML
                    // lookup needs to be exclusive.
                    isSelecting = false;
                    if (r.Result && !string.IsNullOrEmpty(dataPath))
                    {
                        // The data file holds the JSON that AddToNewWord wrote, and it is parsed
                        // back into a TransResp.
                        var jsonContent = File.ReadAllText(dataPath, Encoding.UTF8);
                        var resModel = JsonConvert.DeserializeObject<TransResp>(jsonContent);
                        if (resModel != null && resModel.trans_result != null)
                        {
                            // The first translation result's dst text is shown as the translation.
                            var dContent = resModel.trans_result.FirstOrDefault().dst;
                            // This continuation runs off the UI thread, so the popup window is
                            // created and shown through the Dispatcher.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                var win = new FigTransWin();
                                var vm = new FigTransViewModel();
                                win.DataContext = vm;
                                win.Owner = Application.Current.MainWindow;
                                vm.ShowResult(scontent, dContent, resModel, false);
                                win.Show();
                            }));
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Restores the remembered word file name, creates the working directories under the
        /// translator's current folder, and loads that file's words.
        /// </summary>
        private void Loaded(EventCommandParameter parameter)
        {
            var view = parameter.Parameter as NewWordView;
            if (view == null)
            {
                return;
            }
            // The name comes from the last saved settings. When it is empty, the path becomes just
            // ".xml" in the word directory.
            this.NewWordTxtName = LastSettingHelper.ReadValue<string>("Translator_NewWordTxtName");
            if(!string.IsNullOrEmpty(this.NewWordTxtName))
            {
                view.WordNameTextBox.Foreground = (SolidColorBrush)Application.Current.Resources["BookEditTTS"];
            }
            var viewModel = ViewModelLocator.GetInstance().TranslatorViewModel;
            if (viewModel != null)
            {
                // Sets MyWordDirectory and DetailDirectory, which every later path depends on, so
                // the load that follows has to come after it.
                this.CreateBaseDirectory(viewModel.FolderParameter.CurrentFolderPath);
                var path = Path.Combine(this.MyWordDirectory, this.NewWordTxtName + ".xml");
                this.LoadXml(path, null);
            }
        }
        /// <summary>
        /// Reads the words from the given file on a background task and appends them to the list on
        /// the UI thread. It does not clear the list, so callers that switch files clear it first.
        /// </summary>
        public void LoadXml(string myWordFilePath, Action action)
        {
            // Filled by the background task and read only in its continuation, after the task has
            // finished.
            List<string> words = new List<string>();
            if (File.Exists(myWordFilePath))
            {
                Task.Factory.StartNew(() =>
                {
                    var doc = new XmlDocument();
                    doc.Load(myWordFilePath);
                    // Each entry's FirstChild is its WordValue, so only the word text is loaded
                    // here. Data paths are looked up again at selection time.
                    foreach (var childNode in doc.SelectSingleNode(xmlRootName).ChildNodes)
                    {
                        var v = childNode as XmlNode;
                        var wordNode = v.FirstChild;
                        words.Add(wordNode.InnerText);
                    }
                    // The file is written back after reading, in the same tree that was loaded.
                    doc.Save(myWordFilePath);
                }).ContinueWith(r => 
                {
                    // The continuation also runs if the load threw. In that case words may be
                    // empty or partial, and the list gets nothing or only what was read.
                    if (words != null && words.Count > 0)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                        {
                            foreach (var word in words)
                            {
                                this.NewWordList.Add(new TranslatorWordModel() { Word = word });
                            }
                            // The last loaded word becomes current, which fires a selection
                            // change.
                            CurrentWord = this.NewWordList.LastOrDefault();
                            // In this branch the callback runs only when at least one word was
                            // added, and it runs on the UI thread.
                            if (action != null)
                            {
                                action();
                            }
                        }));
                    }
                });
            }
            else
            {
                // When the file is missing, the callback runs at once on the caller's thread.
                if (action != null)
                {
                    action();
                }
            }
        }
        /// <summary>
        /// Returns the first free name of the form NAME_i.xml for i from 1 to 999 in the word
        /// directory. If Words_1.xml exists but Words_2.xml does not, it returns the Words_2.xml
        /// path. It returns an empty string when all 999 names exist.
        /// </summary>
        private string ReNameXml()
        {
            for (var i = 1; i < 1000; i++)
            {
                var renameFilePath = Path.Combine(this.MyWordDirectory, NewWordTxtName + "_" + i + ".xml");
                if (!File.Exists(renameFilePath))
                {
                    return renameFilePath;
                }
            }
            return "";
        }
        /// <summary>
        /// Adds a translated word: the list is updated at once, then the JSON data file and the XML
        /// entry are written on a background task.
        /// </summary>
        internal void AddToNewWord(string sContent, TransResp transModel, string jsonContent)
        {
            // The data file name is the MD5 of the word with spaces trimmed, so the same word
            // always maps to the same .dat file and overwrites it.
            var transFileName = Path.Combine(this.DetailDirectory, FileHelper.GenerateMD5(sContent.Trim(new char[] { ' ' })) + ".dat");
            // The duplicate check compares exact strings with no trimming or case folding, so
            // "Apple" is not blocked by "apple". An exact repeat shows a tip and writes nothing.
            if (NewWordList.Any(o => o.Word == sContent))
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_Translator_RepeatAddWordTip"]);
                return;
            }
            // The list changes before the files are written, so the new word shows at once and
            // becomes current.
            NewWordList.Add(new TranslatorWordModel() { Word = sContent });
            CurrentWord = NewWordList.LastOrDefault();
            var myWordFilePath = Path.Combine(this.MyWordDirectory, NewWordTxtName + ".xml");
            // The cached document will miss the new entry, so the next select or export reloads
            // the file.
            this.isLoaded = false;
            Task.Factory.StartNew(() =>
            {
                // The data file is written before the XML entry that points to it.
                File.WriteAllText(transFileName, jsonContent, Encoding.UTF8);
                var doc = new XmlDocument();
                if (File.Exists(myWordFilePath))
                {
                    doc.Load(myWordFilePath);
                    var finf = new FileInfo(myWordFilePath);
                    // Once the existing file has reached 10,485,760 bytes, the new entry goes to a
                    // fresh file whose name comes from ReNameXml.
                    if (finf.Length >= maxXmlLength)
                    {
                        // After rolling over, the new entry goes into the "_N" file, and
                        // NewWordTxtName is switched to it, so later adds, selects, deletes and
                        // exports use that file.
                        myWordFilePath = ReNameXml();
                        if (!string.IsNullOrEmpty(myWordFilePath))
                        {
                            // The new file is created empty and doc is started afresh, so a new
                            // root is built and only the new entry is saved into the "_N" file.
                            File.Create(myWordFilePath).Dispose();
                            doc = new XmlDocument();
                            this.NewWordTxtName = Path.GetFileNameWithoutExtension(myWordFilePath);
                        }
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "When the previous word file size has reached the limit, it has been renamed to" + myWordFilePath);
                    }
                    
                }

                // An empty document means no file existed yet or a new file was started, so the
                // declaration and root are built here before the first entry is added.
                if (!doc.HasChildNodes)
                {
                    var dec = doc.CreateXmlDeclaration("1.0", "utf-8", "");
                    doc.AppendChild(dec);
                    var root = doc.CreateElement(xmlRootName);
                    root.SetAttribute("info", "The maximum size of this file is 10M");
                    doc.AppendChild(root);
                }
                var r = doc.SelectSingleNode(xmlRootName);
                var node = doc.CreateElement(xmlFirstSSubNodeName);
                r.AppendChild(node);
                // The word is stored trimmed. Lookups trim spaces and ignore case anyway when
                // matching.
                this.CreateNode(doc, node, xmlWordValueNodeName, sContent.Trim().TrimEnd(new char[] { ' ' }));
                // The path stored here is the one selection and export later read the JSON from.
                this.CreateNode(doc, node, xmlTransPathNodeName, transFileName);
                doc.Save(myWordFilePath);
            }).ContinueWith(r=> 
            {
            });
        }
        /// <summary>
        /// Appends a child element with the given name and text to parentNode. The text is set
        /// through InnerText, so it is escaped as character data.
        /// </summary>
        public void CreateNode(XmlDocument xmlDoc, XmlNode parentNode, string name, string value)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, name, null);
            node.InnerText = value;
            parentNode.AppendChild(node);
        }
        /// <summary>
        /// Builds the Translator, MyNewWord, Detail and SelectPath folders under the given base and
        /// creates any that are missing. For base X, the word directory becomes
        /// X\Translator\MyNewWord\ with a trailing separator.
        /// </summary>
        public void CreateBaseDirectory(string baseDirectory)
        {
            this.TranslatorDirectory = baseDirectory + "\\Translator";
            if (!Directory.Exists(this.TranslatorDirectory))
            {
                Directory.CreateDirectory(this.TranslatorDirectory);
            }
            this.MyWordDirectory = this.TranslatorDirectory + "\\MyNewWord\\";
            if (!Directory.Exists(this.MyWordDirectory))
            {
                Directory.CreateDirectory(this.MyWordDirectory);
            }
            this.DetailDirectory = this.TranslatorDirectory + "\\Detail\\";
            if (!Directory.Exists(this.DetailDirectory))
            {
                Directory.CreateDirectory(this.DetailDirectory);
            }
            this.SelectPathDirectory = this.TranslatorDirectory + "\\SelectPath\\";
            if (!Directory.Exists(this.SelectPathDirectory))
            {
                Directory.CreateDirectory(this.SelectPathDirectory);
            }
        }
        /// <summary>
        /// While the name box has focus, its text is black. On losing focus, the typed name is
        /// taken as the new word file, and the list is reloaded from it.
        /// </summary>
        private void WordNameFocusableChanged(EventCommandParameter parameter)
        {
            var view = parameter.Parameter as NewWordView;
            if (view == null)
            {
                return;
            }
            var control = view.WordNameTextBox;
            if (control.IsFocused)
            {
                control.Foreground = Brushes.Black;
            }
            else
            {
                control.Foreground = (SolidColorBrush)Application.Current.Resources["BookEditTTS"];
                var myWordFilePath = Path.Combine(this.MyWordDirectory, NewWordTxtName + ".xml");
                // The cache is marked stale, because the name, and so the file, may have changed.
                this.isLoaded = false;
                if (NewWordList != null && NewWordList.Count > 0)
                {
                    NewWordList.Clear();
                }
                this.LoadXml(myWordFilePath, () => 
                {
                    // Warns that the list is empty. Given how LoadXml calls back, this fires when
                    // the named file does not exist.
                    if (NewWordList.Count <= 0)
                    {
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_Translator_EmptyNewWordTip"]);
                    }
                });
            }
        }
        private void PopToRightClick(object e)
        {
            this.IsHide = false;
        }

        private void HideToleftClick(object e)
        {
            this.IsHide = true;
        }
        #endregion
    }
}
