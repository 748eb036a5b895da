/*
 * Drives a compact translation popup window. It exposes bindable label, size and visibility
 * properties. ShowOCRResult puts the window into a pending state with new source text. ShowResult
 * takes the translated string and a parsed response, empties the previous result and turns the
 * nested dictionary JSON into display strings. ReTranslate calls the translation service on a
 * background task and hands the result back to ShowResult on the UI dispatcher. The window
 * reference in win is captured from command parameters and used later to close it. Layout values
 * switch between a compact and a maximized mode, and scroll heights depend on IsHasAdvert, which
 * BrowserLoaded sets asynchronously.
 */
using SoltaRix.Enums;
using SoltaRix.EventHandlers.Translator;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.SubWindows;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.Views.SubWindows;
using SoltaRix.ViewModels.Services.NavigationBar;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using System.IO;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// 翻译
    /// </summary>
    public class FigTransViewModel : BaseViewModel
    {
        #region 属性

        /// <summary>
        /// Label texts in this group (TranslateText down to MeiText) are filled from the current
        /// language package by RegisterLanguageHandle; each setter raises a change notification so
        /// bound controls refresh after a language switch.
        /// </summary>
        private string translateText;
        public string TranslateText
        {
            get
            {
                return translateText;
            }
            set
            {
                translateText = value;
                RaisePropertyChanged("TranslateText");
            }
        }


        private string addToNewWordText;
        public string AddToNewWordText
        {
            get
            {
                return addToNewWordText;
            }
            set
            {
                addToNewWordText = value;
                RaisePropertyChanged("AddToNewWordText");
            }
        }

        private string moreText;
        public string MoreText
        {
            get
            {
                return moreText;
            }
            set
            {
                moreText = value;
                RaisePropertyChanged("MoreText");
            }
        }

        private string screenText;
        public string ScreenText
        {
            get
            {
                return screenText;
            }
            set
            {
                screenText = value;
                RaisePropertyChanged("ScreenText");
            }
        }

        private string enText;
        public string EnText
        {
            get
            {
                return enText;
            }
            set
            {
                enText = value;
                RaisePropertyChanged("EnText");
            }
        }

        private string meiText;
        public string MeiText
        {
            get
            {
                return meiText;
            }
            set
            {
                meiText = value;
                RaisePropertyChanged("MeiText");
            }
        }

        private string pingyinText;
        public string PinyinText
        {
            get
            {
                return pingyinText;
            }
            set
            {
                pingyinText = value;
                RaisePropertyChanged("PinyinText");
            }
        }


        public bool IsShow { get; set; }

        /// <summary>
        /// Raw JSON returned by the last ReTranslate call; AddToText forwards it unchanged so
        /// subscribers get the unparsed response next to the parsed transModel.
        /// </summary>
        private string jsonContent;

        public string JsonContent
        {
            get { return jsonContent; }
            set { jsonContent = value; 
           RaisePropertyChanged("JsonContent");
            }
        }

        /// <summary>
        /// Starts at 32, but Loaded sets 30 and FullScreen sets 38, so the initializer only applies
        /// before the window's first Loaded.
        /// </summary>
        private double translateBtnSize = 32D;
        public double TranslateBtnSize
        {
            get { return translateBtnSize; }
            set { translateBtnSize = value; RaisePropertyChanged("TranslateBtnSize"); }
        }
        /// <summary>
        /// Starts at 30; Loaded sets 32 and FullScreen sets 41.
        /// </summary>
        private double addBtnSiz = 30D;
        public double AddBtnSize
        {
            get { return addBtnSiz; }
            set { addBtnSiz = value; RaisePropertyChanged("AddBtnSize"); }
        }

        /// <summary>
        /// True while a translation is pending. ShowOCRResult and ReTranslate set it, and
        /// ShowResult and the ReTranslate continuation clear it.
        /// </summary>
        private bool isTranslating;
        public bool IsTranslating
        {
            get { return isTranslating; }
            set { isTranslating = value; RaisePropertyChanged("IsTranslating"); }
        }

        /// <summary>
        /// ClearValue collapses this, and only the success path of ShowResult makes it visible
        /// again, after a non-empty result string.
        /// </summary>
        private Visibility destContentVisible;
        public Visibility DestContentVisible
        {
            get { return destContentVisible; }
            set { destContentVisible = value; RaisePropertyChanged("DestContentVisible"); }
        }

        /// <summary>
        /// Collapsed until More or FullScreen reveals the extra dictionary sections.
        /// </summary>
        private Visibility moreContentVisible = Visibility.Collapsed;
        public Visibility MoreContentVisible
        {
            get { return moreContentVisible; }
            set { moreContentVisible = value; RaisePropertyChanged("MoreContentVisible"); }
        }

        private Visibility advertVisible;
        public Visibility AdvertVisible
        {
            get { return advertVisible; }
            set { advertVisible = value; RaisePropertyChanged("AdvertVisible"); }
        }

        /// <summary>
        /// Numbered detailed meanings built from the zdict block when the response's lang is 0;
        /// stays empty otherwise because ClearValue resets it.
        /// </summary>
        private string zhDetail;
        public string ZhDetail
        {
            get { return zhDetail; }
            set { zhDetail = value; RaisePropertyChanged("ZhDetail"); }
        }



        /// <summary>
        /// ClearValue empties this and ShowResult fills it with word_symbol of the first symbol
        /// entry; RegisterLanguageHandle also writes a label into it, which the next ClearValue
        /// overwrites.
        /// </summary>
        private string pingYinText;

        public string PingYinText
        {
            get { return pingYinText; }
            set { pingYinText = value; RaisePropertyChanged("PingYinText"); }
        }


        /// <summary>
        /// Visible only when ShowResult found a non-empty pinyin string for the first symbol.
        /// </summary>
        private Visibility pingYingVisible;

        public Visibility PingYingVisible
        {
            get { return pingYingVisible; }
            set { pingYingVisible = value; RaisePropertyChanged("PingYingVisible"); }
        }



        /// <summary>
        /// Visible when either the American or the British phonetic of the first symbol is
        /// non-empty.
        /// </summary>
        private Visibility yingBiaoVisible;

        public Visibility YingBiaoVisible
        {
            get { return yingBiaoVisible; }
            set { yingBiaoVisible = value; RaisePropertyChanged("YingBiaoVisible"); }
        }

        /// <summary>
        /// Mirrors IsHasAdvert after ShowResult or More, and Loaded forces it to false.
        /// </summary>
        private bool isOpenAdvert;
        public bool IsOpenAdvert
        {
            get { return isOpenAdvert; }
            set { isOpenAdvert = value; RaisePropertyChanged("IsOpenAdvert"); }
        }


        /// <summary>
        /// Shown only when at least one of the five word-form strings below is non-empty.
        /// </summary>
        private Visibility exChangeVisible = Visibility.Collapsed;
        public Visibility ExChangeVisible
        {
            get { return exChangeVisible; }
            set { exChangeVisible = value; RaisePropertyChanged("ExChangeVisible"); }
        }


        /// <summary>
        /// The five word-form properties each hold a localized label, a colon and the forms
        /// separated by semicolons plus spaces, or stay empty when the response has no such form.
        /// </summary>
        private string wordPast;
        public string WordPast
        {
            get { return wordPast; }
            set { wordPast = value; RaisePropertyChanged("WordPast"); }
        }


        private string worddone;
        public string Worddone
        {
            get { return worddone; }
            set { worddone = value; RaisePropertyChanged("Worddone"); }
        }

        private string wording;
        public string Wording
        {
            get { return wording; }
            set { wording = value; RaisePropertyChanged("Wording"); }
        }


        private string wordThird;
        public string WordThird
        {
            get { return wordThird; }
            set { wordThird = value; RaisePropertyChanged("WordThird"); }
        }


        private string wordpl;
        public string Wordpl
        {
            get { return wordpl; }
            set { wordpl = value; RaisePropertyChanged("Wordpl"); }
        }


        private double closeBtnSize = 20D;
        public double CloseBtnSize
        {
            get { return closeBtnSize; }
            set { closeBtnSize = value; RaisePropertyChanged("CloseBtnSize"); }
        }
        /// <summary>
        /// In full-screen mode this becomes TextAreaWidth minus 128; Loaded restores 200.
        /// </summary>
        private double srcContentMaxWidth = 200D;
        public double SrcContMaxWidth
        {
            get { return srcContentMaxWidth; }
            set { srcContentMaxWidth = value; RaisePropertyChanged("SrcContMaxWidth"); }
        }
        /// <summary>
        /// In full-screen mode this becomes TextAreaWidth minus 60; Loaded restores 230.
        /// </summary>
        private double textBlockMaxWidth = 230D;
        public double TextBlockMaxWidth
        {
            get { return textBlockMaxWidth; }
            set { textBlockMaxWidth = value; RaisePropertyChanged("TextBlockMaxWidth"); }
        }


        /// <summary>
        /// Function buttons are visible in compact mode and after a successful result, and are
        /// hidden by ClearValue and by FullScreen.
        /// </summary>
        private Visibility fucBtnVisible;
        public Visibility FucBtnVisible
        {
            get { return fucBtnVisible; }
            set { fucBtnVisible = value; RaisePropertyChanged("FucBtnVisible"); }
        }


        /// <summary>
        /// The close button is shown only in full-screen mode; Loaded hides it again.
        /// </summary>
        private Visibility closeBtnVisible = Visibility.Collapsed;
        public Visibility CloseBtnVisible
        {
            get { return closeBtnVisible; }
            set { closeBtnVisible = value; RaisePropertyChanged("CloseBtnVisible"); }
        }

        /// <summary>
        /// More disables this so the expansion happens once per load; Loaded re-enables it.
        /// </summary>
        private bool moreBtnEnabled = true;
        public bool MoreBtnEnAbled
        {
            get { return moreBtnEnabled; }
            set { moreBtnEnabled = value; RaisePropertyChanged("MoreBtnEnAbled"); }
        }




        /// <summary>
        /// Similar words gathered across every translation group, each listed once, behind a
        /// localized header.
        /// </summary>
        private string similarWord;

        public string SimilarWord
        {
            get { return similarWord; }
            set { similarWord = value; RaisePropertyChanged("SimilarWord"); }
        }

        /// <summary>
        /// Numbered English meanings collected from all tr lists of the edict block.
        /// </summary>
        private string trs;
        public string Trs
        {
            get { return trs; }
            set { trs = value; RaisePropertyChanged("Trs"); }
        }


        /// <summary>
        /// Numbered example sentences collected from all tr groups; numbering continues across
        /// groups.
        /// </summary>
        private string examples;
        public string Examples
        {
            get { return examples; }
            set { examples = value; RaisePropertyChanged("Examples"); }
        }

        /// <summary>
        /// Part-of-speech text built from the first symbol's parts; its layout differs for lang 0
        /// and lang 1.
        /// </summary>
        private string parts;

        public string Parts
        {
            get { return parts; }
            set { parts = value; RaisePropertyChanged("Parts"); }
        }


        private string enYingBiao;
        public string EnYingBiao
        {
            get { return enYingBiao; }
            set { enYingBiao = value; RaisePropertyChanged("EnYingBiao"); }
        }

        private string amYingBiao;
        public string AmYingBiao
        {
            get { return amYingBiao; }
            set { amYingBiao = value; RaisePropertyChanged("AmYingBiao"); }
        }

        private string sourceText;
        public string SourceText
        {
            get { return sourceText; }
            set { sourceText = value; RaisePropertyChanged("SourceText"); }
        }

        /// <summary>
        /// Set by the ReTranslate continuation to the first dst string before ShowResult runs.
        /// </summary>
        private string destText;
        public string DestText
        {
            get { return destText; }
            set { destText = value; RaisePropertyChanged("DestText"); }
        }


        private double maxTextWidth;
        public double MaxTextWidth
        {
            get { return maxTextWidth; }
            set { maxTextWidth = value; RaisePropertyChanged("MaxTextWidth"); }
        }

        /// <summary>
        /// Collapsed when the response's dict text is empty and visible otherwise; ClearValue does
        /// not touch it, so a response without any dict keeps the previous state.
        /// </summary>
        private Visibility meansVisible;

        public Visibility MeansVisible
        {
            get { return meansVisible; }
            set { meansVisible = value; RaisePropertyChanged("MeansVisible"); }
        }

        /// <summary>
        /// FullScreen copies the window's actual height here and then pushes it onto MainBorder.
        /// </summary>
        private double winHeight = 500D;
        public double WinHeight
        {
            get { return winHeight; }
            set { winHeight = value; RaisePropertyChanged("WinHeight"); }
        }

        private double textAreaWidth = 300D;
        public double TextAreaWidth
        {
            get { return textAreaWidth; }
            set { textAreaWidth = value; RaisePropertyChanged("TextAreaWidth"); }
        }

        private double winWidth = 320D;
        public double WinWidth
        {
            get { return winWidth; }
            set { winWidth = value; RaisePropertyChanged("WinWidth"); }
        }

        /// <summary>
        /// The value depends on mode and advert: compact 380 without advert or 220 with one, after
        /// More 520 or 360, and in full screen WinHeight minus 100 or a fixed 550.
        /// </summary>
        private double scrollViewerHeight = 220D;
        public double ScrollViewerHeight
        {
            get { return scrollViewerHeight; }
            set { scrollViewerHeight = value; RaisePropertyChanged("ScrollViewerHeight"); }
        }
        /// <summary>
        /// ShowResult sets this from its isHasAudio argument, and ReTranslate reads the backing
        /// field to decide whether to play the speech audio of the new result.
        /// </summary>
        private bool isPlayAudio;

        public bool IsPlayAudio
        {
            get { return isPlayAudio; }
            set { isPlayAudio = value; RaisePropertyChanged("IsPlayAudio"); }
        }




        #endregion

        /// <summary>
        /// Cleared once a result is shown or the window is closed on failure.
        /// </summary>
        private bool isLoading;

        public bool IsLoading
        {
            get { return isLoading; }
            set { isLoading = value; RaisePropertyChanged("IsLoading"); }
        }

        /// <summary>
        /// Source text of the current translation; ReTranslate sends it to the service and
        /// AddToText rejects it at 3000 characters or more.
        /// </summary>
        private string srcContent;
        public string SrcContent
        {
            get
            {
                return srcContent;
            }
            set
            {
                srcContent = value;
                RaisePropertyChanged("SrcContent");
            }
        }

        private string resContent;
        public string ResContent
        {
            get
            {
                return resContent;
            }
            set
            {
                resContent = value;
                RaisePropertyChanged("ResContent");
            }
        }

        /// <summary>
        /// Disabled while an OCR result waits for translation and re-enabled at the start of
        /// ShowResult.
        /// </summary>
        private bool translateBtnEnabled;
        public bool TranslateBtnEnabled
        {
            get
            {
                return translateBtnEnabled;
            }
            set
            {
                translateBtnEnabled = value;
                RaisePropertyChanged("TranslateBtnEnabled");
            }
        }

        private bool addBtnEnabled;

        public bool AddBtnEnabled
        {
            get { return addBtnEnabled; }
            set { addBtnEnabled = value; RaisePropertyChanged("AddBtnEnabled"); }
        }

        /// <summary>
        /// Last response handed to ShowResult; it is stored before parsing so AddToText can still
        /// forward it when later parsing throws.
        /// </summary>
        private TransResp transModel { get; set; }

        /// <summary>
        /// Written by BrowserLoaded once the advert list arrives. Loaded, More and FullScreen read
        /// it at call time, so layout computed before that async result uses the earlier value.
        /// </summary>
        public bool IsHasAdvert { get; set; }

        public EventHandler<EventArgs> CloseWinHandle;

        /// <summary>
        /// Most recent window passed to a command; CloseEndTimer and Timer_Tick close whatever
        /// window is stored here.
        /// </summary>
        private FigTransWin win { get; set; }
        /// <summary>
        /// 加载完成后
        /// </summary>
        public ICommand LoadedCommmand { get; set; }
        /// <summary>
        /// 原文播放
        /// </summary>
        public ICommand SoundPlayCommand { get; set; }

        /// <summary>
        /// 移动窗体
        /// </summary>
        public ICommand MoveWinCommand { get; set; }
        /// <summary>
        /// 更多
        /// </summary>
        public ICommand MoreCommand { get; set; }

        /// <summary>
        /// 全屏
        /// </summary>
        public ICommand FullCommand { get; set; }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// 广告浏览器加载完成事件
        /// </summary>
        public ICommand BrowserLoadedCommand { get; set; }
        /// <summary>
        /// 手动翻译事件
        /// </summary>
        public ICommand ReTranslateCommand { get; set; }

        /// <summary>
        /// 添加到生词本
        /// </summary>
        public ICommand AddToTextCommand { get; set; }
        /// <summary>
        /// 源文本发生改变事件
        /// </summary>
        public ICommand TextChangedCommad { get; set; }

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {

        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // Loaded and MoveWin expect an EventCommandParameter whose Parameter is the window,
            // while FullScreen and Close expect the window itself as the command parameter.
            LoadedCommmand = new DelegateCommand<EventCommandParameter>(Loaded);
            SoundPlayCommand = new DelegateCommand<object>(SoundPlay);
            MoveWinCommand = new DelegateCommand<EventCommandParameter>(MoveWin);
            MoreCommand = new DelegateCommand<object>(More);
            FullCommand = new DelegateCommand<object>(FullScreen);
            CloseCommand = new DelegateCommand<object>(Close);
            ReTranslateCommand = new DelegateCommand<object>(ReTranslate);
            AddToTextCommand = new DelegateCommand<object>(AddToText);
        }

        /// <summary>
        /// 国际化内容
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Every key must exist in the current language package; the indexer is read once per
            // call, so calling this again after a language change refreshes all labels.
            TranslateText = LanguageHelper.CurrentPackage["Key_Translator_TranslateText"];
            AddToNewWordText = LanguageHelper.CurrentPackage["Key_Translator_AddToNewWordText"];
            MoreText = LanguageHelper.CurrentPackage["Key_Translator_MoreText"];
            ScreenText = LanguageHelper.CurrentPackage["Key_Translator_ScreenText"];
            EnText = LanguageHelper.CurrentPackage["Key_Translator_EnText"];
            MeiText = LanguageHelper.CurrentPackage["Key_Translator_MeiText"];
            // Writes the pinyin label into PingYinText, the same property ShowResult later uses
            // for the pinyin value itself.
            PingYinText = LanguageHelper.CurrentPackage["Key_Translator_PinyinText"];
        }

        /// <summary>
        /// 添加到添加到累积文本中
        /// </summary>
        /// <param name="e"></param>
        private void AddToText(object e)
        {
            // Content of 3000 characters or more shows an auto-closing warning and publishes
            // nothing; for example, 2999 characters pass and exactly 3000 are rejected.
            if (SrcContent.Length>=3000)
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "The original content is too long");
              
                return;
            }
            // Subscribers receive this view model as sender together with the source text, the
            // last parsed response and its raw JSON.
            EventAggregator<AddToWordTxtEventArg>.Instance.Publish(this, new AddToWordTxtEventArg() { SrcContent = SrcContent, TransModel = transModel,JsonContent=JsonContent });
        }

        /// <summary>
        /// 展示Scan翻译结果
        /// </summary>
        /// <param name="content"></param>
        public void ShowOCRResult(string content)
        {
            // Clears the previous result before storing the new source, so an old translation
            // never shows next to new OCR text; buttons stay disabled until ShowResult re-enables
            // them.
            ClearValue();
            SrcContent = content;
            IsLoading = false;
            IsTranslating = true;
            TranslateBtnEnabled = false;
            AddBtnEnabled = false;
        }

        /// <summary>
        /// Resets every result string and collapses the result, advert and function sections. It
        /// leaves SrcContent, MeansVisible and the busy flags as they are.
        /// </summary>
        private void ClearValue()
        {
            ResContent = "";
            SimilarWord = "";
            Trs = "";
            Examples = "";
            AmYingBiao = "";
            EnYingBiao = "";
            PingYinText = "";
            Parts = "";
            ZhDetail = "";
            Wording = "";
            Worddone = "";
            WordPast = "";
            Wordpl = "";
            WordThird = "";
            ExChangeVisible = Visibility.Collapsed;
            YingBiaoVisible = Visibility.Collapsed;
            PingYingVisible = Visibility.Collapsed;
            DestContentVisible = Visibility.Collapsed;
            AdvertVisible = Visibility.Collapsed;
            FucBtnVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// 展示scan翻译结果
        /// </summary>
        /// <param name="content"></param>
        /// <param name="res"></param>
        public void ShowResult(string content, string res, TransResp resModel, bool isHasAudio = false)
        {
            // The whole parse runs inside one try block, so any malformed nested JSON or failed
            // conversion lands in the catch, which closes the window without a message.
            try
            {
                transModel = resModel;
                IsTranslating = false;
                TranslateBtnEnabled = true;
                AddBtnEnabled = true;
                IsPlayAudio = isHasAudio;
                // Runs after the flags are set but before parsing, so any section missing from
                // this response stays empty instead of showing the previous word's data.
                ClearValue();

                // dict holds nested JSON as text; its string form is parsed a second time into
                // result_dict with a JsonSerializer reading from a StringReader.
                if (resModel != null && resModel.trans_result != null && resModel.trans_result.FirstOrDefault().dict != null)
                {
                    string dictText = resModel.trans_result.FirstOrDefault().dict.ToString();
                    if (string.IsNullOrEmpty(dictText))
                    {
                        MeansVisible = Visibility.Collapsed;
                    }
                    else
                    {
                        MeansVisible = Visibility.Visible;
                        JsonSerializer js = new JsonSerializer();
                        StringReader sr = new StringReader(dictText);
                        JsonTextReader jtr = new JsonTextReader(sr);
                        result_dict rd = js.Deserialize<result_dict>(jtr);
                        if (rd != null)
                        {
                            // lang picks the dictionary branch. Values other than 0 and 1 skip
                            // both branches but still reach the simple_means and symbol handling
                            // below.
                            int lang = Convert.ToInt32(rd.lang);

                            if (lang == 0)//中译英
                            {
                                if (rd.word_result.zdict != null)
                                {
                                    string zdictText = rd.word_result.zdict.ToString();
                                    if (!string.IsNullOrEmpty(zdictText))
                                    {
                                        zdict zhJianJie = JsonConvert.DeserializeObject<zdict>(zdictText);
                                        if (zhJianJie != null && zhJianJie.detail != null && zhJianJie.detail.means != null && zhJianJie.detail.means.Count > 0)
                                        {
                                            // The header is added once, before the first entry,
                                            // and n numbers all des entries across every means and
                                            // exp. Two entries with one sub line each give
                                            // "Header:\r\n1.mainA\nsubA\n\n2.mainB\nsubB\n\n".
                                            string jianJie = "";
                                            int n = 0;
                                            foreach (means em in zhJianJie.detail.means)
                                            {
                                                if (em.exp != null && em.exp.Count > 0)
                                                {
                                                    foreach (exp ep in em.exp)
                                                    {
                                                        foreach (des d in ep.des)
                                                        {
                                                            // Checking for an empty string doubles as a
                                                            // first-item test, so the header appears only when
                                                            // at least one des entry exists.
                                                            if (string.IsNullOrEmpty(jianJie))
                                                            {
                                                                jianJie = LanguageHelper.CurrentPackage["Key_FigTransWin_DetailMeans"] + ":\r\n";
                                                            }
                                                            n++;
                                                            jianJie = jianJie + n + "." + d.main + "\n";
                                                            foreach (string sub in d.sub)
                                                            {
                                                                jianJie = jianJie + sub + "\n";
                                                            }
                                                            jianJie += "\n";
                                                        }
                                                    }
                                                }
                                            }
                                            ZhDetail = jianJie;
                                        }
                                    }
                                }
                            }
                            else if (lang == 1)//英译中
                            {
                                if (rd.word_result.edict != null)
                                {
                                    string edictText = rd.word_result.edict.ToString();
                                    if (!string.IsNullOrEmpty(edictText))
                                    {
                                        edict enWord = JsonConvert.DeserializeObject<edict>(edictText);
                                        if (enWord != null && enWord.item != null && enWord.item.Count > 0)
                                        {
                                            // Examples and meanings use separate counters n and m,
                                            // and both keep counting across all item groups and tr
                                            // groups, so numbering never restarts per group.
                                            string liju = "";
                                            string tr = "";
                                            string similar = "";
                                            int n = 0;
                                            int m = 0;
                                            foreach (itemgroup group in enWord.item)
                                            {
                                                if (group.tr_group != null && group.tr_group.Count > 0)
                                                {
                                                    for (int i = 0; i < group.tr_group.Count; i++)
                                                    {
                                                        if (group.tr_group[i].example != null && group.tr_group[i].example.Count > 0)
                                                        {
                                                            foreach (string exa in group.tr_group[i].example)
                                                            {
                                                                if (string.IsNullOrEmpty(liju))
                                                                {
                                                                    liju = liju + LanguageHelper.CurrentPackage["Key_FigTransWin_Example"] + ":\r\n";
                                                                }
                                                                n++;
                                                                liju = liju + n + "." + exa + "\n";
                                                            }
                                                        }
                                                        if (group.tr_group[i].tr != null && group.tr_group[i].tr.Count > 0)
                                                        {
                                                            foreach (string trs in group.tr_group[i].tr)
                                                            {
                                                                if (string.IsNullOrEmpty(tr))
                                                                {
                                                                    tr = tr + LanguageHelper.CurrentPackage["Key_FigTransWin_EnMeans"] + ":\r\n";
                                                                }
                                                                m++;
                                                                tr = tr + m + "." + trs + "\n";
                                                            }
                                                        }
                                                        if (group.tr_group[i].similar_word != null && group.tr_group[i].similar_word.Count > 0)
                                                        {
                                                            foreach (string simword in group.tr_group[i].similar_word)
                                                            {
                                                                if (string.IsNullOrEmpty(similar))
                                                                {
                                                                    similar = similar + LanguageHelper.CurrentPackage["Key_FigTransWin_SameMeanWords"] + ":\r\n";
                                                                }
                                                                // Contains is a substring test on the whole
                                                                // accumulated text, header included, so a word is
                                                                // skipped when it already appears inside an earlier
                                                                // entry. For example, "run" is dropped if "running"
                                                                // was added first.
                                                                if (!similar.Contains(simword))
                                                                {
                                                                    similar = similar + simword + ";    ";
                                                                }
                                                            }
                                                        }
                                                    }

                                                }
                                            }
                                            // Only non-empty strings are assigned; otherwise the
                                            // values ClearValue set remain.
                                            if (!string.IsNullOrEmpty(tr))
                                            {
                                                Trs = tr;
                                            }
                                            if (!string.IsNullOrEmpty(liju))
                                            {
                                                Examples = liju;
                                            }
                                            if (!string.IsNullOrEmpty(similar))
                                            {
                                                SimilarWord = similar;
                                            }
                                        }
                                    }
                                }
                            }

                            // simple_means is handled for both languages; it supplies word forms,
                            // phonetics and the part-of-speech text.
                            if (rd.word_result.simple_means != null)
                            {
                                string simpleMeans = rd.word_result.simple_means.ToString();
                                if (!string.IsNullOrEmpty(simpleMeans))
                                {
                                    simple_means sm = JsonConvert.DeserializeObject<simple_means>(simpleMeans);
                                    if (sm.exchange != null)
                                    {
                                        string wordIng = "";
                                        string worddone = "";
                                        string wordpast = "";
                                        string wordthird = "";
                                        string wordpl = "";
                                        exchange e = sm.exchange;
                                        // Each form list becomes "Label:" followed by every item
                                        // plus a semicolon and four spaces. For example, word_ing
                                        // ["running"] gives "Label:running;    ".
                                        if (e.word_ing != null && e.word_ing.Count > 0)
                                        {
                                            foreach (string str in e.word_ing)
                                            {
                                                if (string.IsNullOrEmpty(wordIng))
                                                {
                                                    wordIng = LanguageHelper.CurrentPackage["Key_FigTransWin_WordDoing"] + ":";
                                                }
                                                wordIng = wordIng + str + ";    ";
                                            }
                                        }
                                        if (e.word_done != null && e.word_done.Count > 0)
                                        {
                                            foreach (string str in e.word_done)
                                            {
                                                if (string.IsNullOrEmpty(worddone))
                                                {
                                                    worddone = LanguageHelper.CurrentPackage["Key_FigTransWin_WordDone"] + ":";
                                                }
                                                worddone = worddone + str + ";    ";
                                            }
                                        }
                                        if (e.word_past != null && e.word_past.Count > 0)
                                        {
                                            foreach (string str in e.word_past)
                                            {
                                                if (string.IsNullOrEmpty(wordpast))
                                                {
                                                    wordpast = LanguageHelper.CurrentPackage["Key_FigTransWin_WordPast"] + ":";
                                                }
                                                wordpast = wordpast + str + ";    ";
                                            }
                                        }
                                        if (e.word_pl != null && e.word_pl.Count > 0)
                                        {
                                            foreach (string str in e.word_pl)
                                            {
                                                if (string.IsNullOrEmpty(wordpl))
                                                {
                                                    wordpl = LanguageHelper.CurrentPackage["Key_FigTransWin_Wordpl"] + ":";
                                                }
                                                wordpl = wordpl + str + ";    ";
                                            }
                                        }
                                        if (e.word_third != null && e.word_third.Count > 0)
                                        {
                                            foreach (string str in e.word_third)
                                            {
                                                if (string.IsNullOrEmpty(wordthird))
                                                {
                                                    wordthird = LanguageHelper.CurrentPackage["Key_FigTransWin_WordThird"] + ":";
                                                }
                                                wordthird = wordthird + str + ";    ";
                                            }
                                        }

                                        // Concatenating the five strings is non-empty exactly when
                                        // at least one form was found, so one test decides the
                                        // section's visibility.
                                        if (!string.IsNullOrEmpty(wordIng + worddone + wordpast + wordpl + wordthird))
                                        {
                                            ExChangeVisible = Visibility.Visible;
                                        }
                                        // Only non-empty forms are assigned. ClearValue resets
                                        // these five properties, so a form missing from a
                                        // new result stays empty.
                                        if (!string.IsNullOrEmpty(wordIng))
                                        {
                                            Wording = wordIng;
                                        }
                                        if (!string.IsNullOrEmpty(worddone))
                                        {
                                            Worddone = worddone;
                                        }
                                        if (!string.IsNullOrEmpty(wordpast))
                                        {
                                            WordPast = wordpast;
                                        }
                                        if (!string.IsNullOrEmpty(wordpl))
                                        {
                                            Wordpl = wordpl;
                                        }
                                        if (!string.IsNullOrEmpty(wordthird))
                                        {
                                            WordThird = wordthird;
                                        }
                                    }
                                    // Only the first symbol entry is used for pinyin, phonetics
                                    // and parts; further entries are ignored.
                                    if (sm != null && sm.symbols != null && sm.symbols.Count > 0)
                                    {
                                        PingYinText = sm.symbols.FirstOrDefault().word_symbol;
                                        AmYingBiao = sm.symbols.FirstOrDefault().ph_am;
                                        EnYingBiao = sm.symbols.FirstOrDefault().ph_en;
                                        if (!string.IsNullOrEmpty(AmYingBiao) || !string.IsNullOrEmpty(EnYingBiao))
                                        {
                                            YingBiaoVisible = Visibility.Visible;
                                        }

                                        if (!string.IsNullOrEmpty(PingYinText))
                                        {
                                            PingYingVisible = Visibility.Visible;
                                        }
                                        string p = "";
                                        // Part-of-speech text is accumulated across all parts that
                                        // have a non-empty means list; parts without means add
                                        // nothing.
                                        foreach (parts part in sm.symbols.FirstOrDefault().parts)
                                        {
                                            if (part.means != null && part.means.Count > 0)
                                            {
                                                // For lang 1 each part gives its name on one line
                                                // and its meanings joined by commas on the next. For
                                                // example, part "n." with means ["a","b"] gives
                                                // "n.\na,b\n".
                                                if (lang == 1)
                                                {
                                                    string strMeans = "";
                                                    if (!string.IsNullOrEmpty(part.part))
                                                    {
                                                        p = p + part.part + "\n";

                                                    }
                                                    for (int i = 0; i < part.means.Count; i++)
                                                    {
                                                        if (i == part.means.Count - 1)
                                                        {
                                                            strMeans = strMeans + part.means[i];
                                                        }
                                                        else
                                                        {
                                                            strMeans = strMeans + part.means[i] + ",";
                                                        }
                                                    }
                                                    if (!string.IsNullOrEmpty(strMeans))
                                                    {
                                                        p = p + strMeans + "\n";
                                                    }
                                                }
                                                else if (lang == 0)
                                                {
                                                    // For lang 0 each means entry is itself a JSON
                                                    // object, re-serialized with ToString and parsed
                                                    // into zhMeans. It outputs part and word_mean lines,
                                                    // then the meanings each followed by a full-width
                                                    // comma, then a blank line.
                                                    foreach (var o in part.means)
                                                    {
                                                        zhMeans zhm = JsonConvert.DeserializeObject<zhMeans>(o.ToString());
                                                        if (zhm != null)
                                                        {
                                                            p = p + zhm.part + "\n";
                                                            p = p + zhm.word_mean + "\n";
                                                            string mn = "";
                                                            if (zhm.means != null && zhm.means.Count > 0)
                                                            {
                                                                foreach (string m in zhm.means)
                                                                {
                                                                    mn = mn + m + "，";
                                                                }
                                                                mn += "\n\n";
                                                            }
                                                            p += mn;
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                        // Assigned even when p is empty, which matches the value
                                        // ClearValue already set.
                                        Parts = p;
                                    }

                                }
                            }
                            if (rd.word_result.general_knowledge != null)
                            {
                                string ganknowledge = rd.word_result.general_knowledge.ToString();
                                if (!string.IsNullOrEmpty(ganknowledge))
                                {
                                    general_knowledge gk = JsonConvert.DeserializeObject<general_knowledge>(ganknowledge);
                                }
                            }
                        }
                    }

                }
                // With no result text the window is closed through CloseEndTimer and an
                // auto-closing warning appears; SrcContent and ResContent keep their earlier
                // values.
                if (string.IsNullOrEmpty(res))
                {
                    IsLoading = false;
                    CloseEndTimer();
                    ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "Translation failed, no result returned");

                    return;
                }
                SrcContent = content;
                ResContent = res;
                IsLoading = false;
                // The advert section opens only when BrowserLoaded has already found an advert
                // URL.
                if (IsHasAdvert)
                {
                    IsOpenAdvert = true;
                    AdvertVisible = Visibility.Visible;
                }
                else
                {
                    IsOpenAdvert = false;
                    AdvertVisible = Visibility.Collapsed;
                }
                // Result sections become visible only on this success path.
                DestContentVisible = Visibility.Visible;
                FucBtnVisible = Visibility.Visible;
            }
            catch (Exception)
            {
                // Any exception during parsing ends here: loading stops and the window closes with
                // no warning shown.
                IsLoading = false;
                CloseEndTimer();
            }
        }



        /// <summary>
        /// 移动窗口
        /// </summary>
        /// <param name="parameter"></param>
        private void MoveWin(EventCommandParameter parameter)
        {
            // DragMove only works while the left mouse button is held, so this command must be
            // bound to a mouse-down event on the window.
            win = parameter.Parameter as FigTransWin;
            win.DragMove();
        }

        /// <summary>
        /// 重新翻译
        /// </summary>
        /// <param name="e"></param>
        private void ReTranslate(object e)
        {
            // dstStr, playRes and resModel are captured by both lambdas; the background task
            // writes them and the dispatcher callback reads them after the task ends.
            IsTranslating = true;

            string dstStr = "";
            bool playRes = true;
            TransResp resModel = new TransResp();
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Uses the current SrcContent and the source and destination language codes
                    // the shared service holds at the moment the task runs.
                    string jsonResult = BaiduTranslateSvc.Translate(SrcContent, FigTranslateSvc.Instance.SrcLanguage.NCode, FigTranslateSvc.Instance.DestLanguage.NCode);
                    // Assigned from the background thread before parsing, so JsonContent holds the
                    // raw reply even when deserialization fails.
                    JsonContent = jsonResult;
                    resModel = JsonConvert.DeserializeObject<TransResp>(jsonResult);
                    if (resModel != null && resModel.trans_result != null)
                    {

                        dstStr = resModel.trans_result.FirstOrDefault().dst;
                        string dsttts = resModel.trans_result.FirstOrDefault().dst_tts;
                        // Speech audio for the translation is played only when the response has a
                        // dst_tts value and the last ShowResult enabled audio.
                        if (!string.IsNullOrEmpty(dsttts) && isPlayAudio)
                        {
                            playRes = FigTranslateSvc.Instance.PlayMp3(dsttts, NavigationEnum.Translator, "TTSMP3");
                        }
                    }
                    // Returns true even when deserialization produced null; the continuation
                    // checks resModel separately before showing anything.
                    return true;
                }
                catch (Exception)
                {
                    // Swallows network or parse errors; the continuation then only clears
                    // IsTranslating and leaves the old result on screen.
                    return false;
                }
            }).ContinueWith(taskResult =>
            {
                // The continuation runs on a thread-pool thread, so all property and window
                // updates are marshalled onto the UI dispatcher.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (taskResult.Result && resModel != null)
                    {
                        DestText = dstStr;
                        // isHasAudio is left at its default of false here, so IsPlayAudio becomes
                        // false and later ReTranslate calls skip speech playback until another
                        // caller passes true.
                        ShowResult(SrcContent, dstStr, resModel);
                    }
                    IsTranslating = false;
                    return;


                }));
            });


        }


        /// <summary>
        /// 浏览器加载完成后执行
        /// </summary>
        /// <param name="parameter"></param>
        private void BrowserLoaded(EventCommandParameter parameter)
        {
            // Stores the window and hooks its browser's LoadCompleted, then loads the advert list
            // on a background task and only navigates once that list is back.
            win = parameter.Parameter as FigTransWin;
            if (win.browser != null)
            {
                win.browser.LoadCompleted += new LoadCompletedEventHandler(Browser_LoadCompleted);
            }
            List<AdvertContent> adverts = new List<AdvertContent>();
            Task.Factory.StartNew(() =>
            {

                // Request the advert list with argument 1; the list replaces the empty one
                // captured by the continuation.
                adverts = AdvertViewModelService.GetAdverts(1);
                return;

            }).ContinueWith(result =>
            {
                // Runs on a thread-pool thread, so navigation is dispatched to the UI thread,
                // while the no-advert flag is set directly here.
                if (adverts.Count>0)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Only the first advert whose pos equals 2 and whose url is non-empty is
                        // shown; other adverts are ignored.
                        AdvertContent content = adverts.FirstOrDefault(o => o.pos == 2);
                        if (content != null && !string.IsNullOrEmpty(content.url) && win.browser != null)
                        {
                            try
                            {
                                // The flag is raised before Navigate and dropped in the catch, so
                                // a bad URI or failed navigation leaves IsHasAdvert false.
                                IsHasAdvert = true;
                                win.browser.Navigate(new Uri(content.url));
                            }
                            catch (Exception e)
                            {
                                LogHelper.LogError(e.Message);
                                IsHasAdvert = false;
                            }

                        }
                        else
                        {
                            IsHasAdvert = false;
                        }
                        return;


                    }));
                    
                }
                else
                {
                    IsHasAdvert = false;
                }
                return;
            });

        }

        private void Browser_LoadCompleted(object sender, NavigationEventArgs e)
        {
        }



        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="obj"></param>
        private void Close(object obj)
        {
            // Stops the recognition flag and aborts the MP3 playback thread through the shared
            // service, then closes the window through CloseEndTimer.
            win = obj as FigTransWin;
            FigTranslateSvc.Instance.IsRecoging = false;
            FigTranslateSvc.Instance.AbortMp3Thread();

            CloseEndTimer();

        }

        /// <summary>
        /// 全屏
        /// </summary>
        /// <param name="obj"></param>
        private void FullScreen(object obj)
        {
            win = obj as FigTransWin;
            if (win != null)
            {
                // The window is maximized first, then its actual size is read and every width and
                // height is derived from it.
                win.WindowState = WindowState.Maximized;
                WinHeight = win.ActualHeight;
                WinWidth = win.ActualWidth;
                // For example, an actual width of 1920 gives TextAreaWidth 1900, TextBlockMaxWidth
                // 1840 and SrcContMaxWidth 1772.
                TextAreaWidth = WinWidth - 20;
                TextBlockMaxWidth = TextAreaWidth - 60;
                SrcContMaxWidth = TextAreaWidth - 128;
                CloseBtnSize = 28;
                AddBtnSize = 41;
                TranslateBtnSize = 38;
                if (IsHasAdvert)
                {
                    //广告高度 +滚动区域高度
                    ScrollViewerHeight = 550;
                }
                else
                {
                    // Without an advert the advert grid is collapsed to zero height, and the
                    // scroll area takes the window height minus 100; a height of 1040 gives 940.
                    win.AdvertGrid.Height = 0;
                  
                    ScrollViewerHeight = WinHeight - 100;
                }
                // The computed heights are written directly to the window's named elements as well
                // as to the bound properties.
                win.ScroViewer.Height = ScrollViewerHeight;
                win.MainBorder.Height = WinHeight;
                MoreContentVisible = Visibility.Visible;
                CloseBtnVisible = Visibility.Visible;
                // Full screen swaps the function buttons for the close button.
                FucBtnVisible = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// 点击更多按钮事件
        /// </summary>
        /// <param name="obj"></param>
        private void More(object obj)
        {
            // Expands the extra sections and enlarges the scroll area. Without an advert it gets
            // 520, and with one it gets 360 so the advert fits below.
            MoreContentVisible = Visibility.Visible;
            if (!IsHasAdvert)
            {
                ScrollViewerHeight = 520;
            }
            else
            {
                //广告高度 +滚动区域高度
                ScrollViewerHeight = 360;
            }
            // Disabling the button prevents a second expansion until Loaded resets the layout.
            MoreBtnEnAbled = false;
            IsOpenAdvert = IsHasAdvert;
        }

        /// <summary>
        /// 重新播放声音
        /// </summary>
        /// <param name="obj"></param>
        private void SoundPlay(object obj)
        {


            // Replay is delegated entirely to the shared translation service, which keeps the last
            // played audio.
            FigTranslateSvc.Instance.RePlay();
        }

        /// <summary>
        /// 加载后执行
        /// </summary>
        /// <param name="parameter"></param>
        private void Loaded(EventCommandParameter parameter)
        {
            // Every load resets the window to compact mode, so values set by More or FullScreen do
            // not carry over into the next display.
            win = parameter.Parameter as FigTransWin;

            IsShow = true;
            WinWidth = 320;
            CloseBtnSize = 20;
            AddBtnSize = 32;
            TranslateBtnSize = 30;
            // Without an advert the scroll area gets 380; with one it gets 220 to leave room for
            // the advert.
            if (!IsHasAdvert)
            {
                ScrollViewerHeight = 380;
            }
            else
            {
                //广告高度 +滚动区域高度
                ScrollViewerHeight = 220;
            }



            TextAreaWidth = 300;
            TextBlockMaxWidth = 230;
            SrcContMaxWidth = 200;
            MoreBtnEnAbled = true;
            CloseBtnVisible = Visibility.Collapsed;
            FucBtnVisible = Visibility.Visible;
            // The advert stays closed until More or a successful ShowResult opens it.
            IsOpenAdvert = false;
        }



        /// <summary>
        /// 弹窗自动翻译启动倒数计时器
        /// </summary>
        public void StartEndTimer()
        {
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void CloseEndTimer()
        {

            // Closes whichever window was stored last, if any, and marks the popup as hidden;
            // Close, the empty-result path of ShowResult and its catch all come here.
            if (win != null)
            {
                win.Close();
            }
            IsShow = false;

        }

        /// <summary>
        /// 倒数计时器执行实践
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Same closing steps as CloseEndTimer, but dispatched onto the UI thread so it can run
            // from a timer raised off that thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (win != null)
                {
                    win.Close();
                }
                IsShow = false;
                return;

            }));
        }
    }
}
