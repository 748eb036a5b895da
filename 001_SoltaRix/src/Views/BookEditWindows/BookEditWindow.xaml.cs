/*
 * Code-behind for the book editing window. It keeps tooltips, text-to-speech reading and the
 * editable recognized-text box in step with the view model. On load it subscribes to aggregator
 * events: one for tooltips and, when speech is on, others for new recognized text, the span being
 * read and speech completion. On close it removes the same subscriptions. Mouse clicks and edits
 * in ImageTextBox call RecogTheadSvc to restart reading from the selection or caret. They share
 * the isTextInputed flag with the completion handler, which is how a completion that follows a
 * restart is told apart from a normal one.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using LanleVel.MVVM.Framework;
using System.Diagnostics;
using SoltaRix.Models;
using SoltaRix.Helpers;
using SoltaRix.Services;
using LanleVel.Log;
using SoltaRix.Consts;
using SoltaRix.EventHandlers.BookEdit;
using SoltaRix.EventHandlers.SubWindows;
using System.Windows.Controls.Primitives;
using SoltaRix.EventHandlers;
using SoltaRix.Views.SubWindows;
using SoltaRix.ViewModels.Services.BookEditWindows;
using SoltaRix.ViewModels.BookEditWindows;
using LanleVel.Controls.Transforms.Controllers;

namespace SoltaRix.Views.BookEditWindows
{
    /// <summary>
    /// BookEditWindow.xaml 的交互逻辑
    /// </summary>
    public partial class BookEditWindow : Window
    {
        public BookEditWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The controllers are resources of the two viewers, so XAML gives them no fields.
        /// </summary>
        public TransformController BookEditTransformController
        {
            // Each get looks the controller up again in the viewer's resources; nothing is cached
            // in a field.
            get { return (TransformController)ProcessViewer.Resources["BookEditTransformController"]; }
        }

        public TransformController BookEditTransformControllerSource
        {
            get { return (TransformController)SourceViewer.Resources["BookEditTransformControllerSource"]; }
        }


        private void Win_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler is subscribed for later changes and then called once directly, so the
            // three controls match the stored setting before any event arrives.
            EventAggregator<ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;
            bool isEnableTooltip = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
            ToolTipsChanged(null, new ToolTipsChangeEventArg() { IsEnabled = isEnableTooltip });
            BookEditWindowViewModel vModel = DataContext as BookEditWindowViewModel;
            // The text-update handler is attached when speech is on; the reading handlers only when
            // the text box is editable, not just showing recognized text.
            if (vModel.IsOpenTTS)
            {
                EventAggregator<UpdateImageTextEventArg>.Instance.Event += UpdateImageTextEvent; 
                if (!vModel.IsOnlyShowOCRText)
                {
                    EventAggregator<TTSSelectedTextChangedArg>.Instance.Event += this.TTSSelectedTextChanged;
                    EventAggregator<TTSSpeakerComplatedEventArg>.Instance.Event += this.TTSSpeakerComplatedEvent;
                    // Passing true for handledEventsToo is needed because TextBox marks its own
                    // mouse button events handled for caret and selection work, so a plain
                    // subscription would never run these handlers.
                    ImageTextBox.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(this.ImageTextBox_MouseUp), true);
                    ImageTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.ImageTextBox_MouseLeftButtonDown), true);
                }
            }
            

            BookEditWindowService.Loaded(this);
        }

        TextPointer PreStartPosition;
        TextPointer PreEndPosition;
        /// <summary>
        /// When isTextInputed is false, editing is unlocked again on the UI thread. When it is
        /// true, the flag is only cleared and editing is left unchanged, so exactly one completion
        /// is skipped per restart.
        /// </summary>
        private void TTSSpeakerComplatedEvent(object arg1, TTSSpeakerComplatedEventArg arg2)
        {
            if (!isTextInputed)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    BookEditWindowViewModel vModel = DataContext as BookEditWindowViewModel;
                    vModel.TTSEditEnabled = true;
                    vModel.TTSTextReadonly = false;
                }));
            }
            else
            {
                isTextInputed = false;
            }
        }

        /// <summary>
        /// Set by a mouse-up with an empty selection and by any text change in edit mode; read and
        /// reset by the completion handler.
        /// </summary>
        bool isTextInputed
        {
            get;
            set;
        }
        /// <summary>
        /// The event's Start and Len locate the span being read; BeginInvoke moves the selection
        /// work onto the window's thread.
        /// </summary>
        private void TTSSelectedTextChanged(object arg1, TTSSelectedTextChangedArg arg2)
        {
            if (arg2 != null)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    BookEditWindowViewModel vModel = DataContext as BookEditWindowViewModel;
                    ImageTextBox.Focus();
                    if (vModel.IsSelectedPart)
                    {
                        // Offsets are relative to the text handed to the speech service, which
                        // starts at TmpStartIndex: with TmpStartIndex 10, Start 3 and Len 5,
                        // characters 13 to 17 are selected and CurIndex becomes 18.
                        ImageTextBox.SelectionStart = arg2.Start + vModel.TmpStartIndex;
                        ImageTextBox.SelectionLength = arg2.Len;
                        vModel.CurIndex = arg2.Start + arg2.Len + vModel.TmpStartIndex;
                    }
                    else
                    {
                        ImageTextBox.SelectionStart = arg2.Start;
                        ImageTextBox.SelectionLength = arg2.Len;
                        vModel.CurIndex = arg2.Start + arg2.Len;
                    }
                    // The `as` cast gives a null brush if the resource is not a SolidColorBrush.
                    ImageTextBox.SelectionBrush = Application.Current.Resources["BookEditTTS"] as SolidColorBrush;
                }));
            }
        }
        /// <summary>
        /// Applies the brush as the background of the content between the two pointers.
        /// </summary>
        void Selecta(TextPointer tpStart, TextPointer tpEnd, SolidColorBrush foreBrush)
        {
            TextRange range = new TextRange(tpStart, tpEnd);
            range.ApplyPropertyValue(TextElement.BackgroundProperty, foreBrush);
        }
        /// <summary>
        /// Removes every formatting property from the range, including a background set by Selecta.
        /// </summary>
        void ClearProperty(TextPointer tpStart, TextPointer tpEnd)
        {
            TextRange range = new TextRange(tpStart, tpEnd);
            range.ClearAllProperties();
        }
        private void UpdateImageTextEvent(object arg1, UpdateImageTextEventArg e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BookEditWindowViewModel vModel = DataContext as BookEditWindowViewModel;
                // An empty name or a missing file leaves the view model untouched; otherwise the
                // file's whole text replaces ImageText and editing is unlocked.
                if (!string.IsNullOrEmpty(e.FileName) && File.Exists(e.FileName))
                {
                    vModel.ImageText = File.ReadAllText(e.FileName);
                    vModel.IsTextProcessing = false;
                    vModel.TTSEditEnabled = true;
                    vModel.TTSTextReadonly = false;
                    // IsShowTextCorrectorTips limits the tip to the first loaded text in this
                    // window; the stored setting suppresses it across sessions.
                    if (vModel.IsShowTextCorrectorTips)
                    {
                        return;
                    }
                    if (LastSettingHelper.ReadValue<bool>("Key_IRIS_IsShowDocCanEdit") != true)
                    {
                        bool IsShow = ShowDialogHelper.ShowTipsWindowWithNotShowAgain(LanguageHelper.CurrentPackage[GenericKey.Key_IRIS_TTS_DocTipsTitle], vModel.TipContent, vModel.TipShowAgain);
                        // The setting is written only when the dialog returns true.
                        if (IsShow)
                            LastSettingHelper.WriteValue("Key_IRIS_IsShowDocCanEdit", true);
                    }
                    vModel.IsShowTextCorrectorTips = true;
                }
            }));
        }

        private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
        {
            ToolTipService.SetIsEnabled(cbxEdgeRestore, arg2.IsEnabled);
            ToolTipService.SetIsEnabled(cbxFinger, arg2.IsEnabled);
            ToolTipService.SetIsEnabled(tbkImageSettingName, arg2.IsEnabled);
        }


        /// <summary>
        /// The unsubscriptions mirror Win_Loaded under the same IsOpenTTS check; the aggregator is
        /// reached through a static Instance, so leftover handlers would keep this window
        /// referenced and still receive events.
        /// </summary>
        private void Win_Closed(object sender, EventArgs e)
        {
            //窗口关闭时，需要清理
            BookEditWindowService.WinClosed(this);
            RecogTheadSvc.Instance.StopAll();
            EventAggregator<ToolTipsChangeEventArg>.Instance.Event -= ToolTipsChanged;
            if ((DataContext as BookEditWindowViewModel).IsOpenTTS)
            {
                EventAggregator<UpdateImageTextEventArg>.Instance.Event -= UpdateImageTextEvent;
                EventAggregator<TTSSelectedTextChangedArg>.Instance.Event -= this.TTSSelectedTextChanged;
                EventAggregator<TTSSpeakerComplatedEventArg>.Instance.Event -= this.TTSSpeakerComplatedEvent;
            }
        }

        //语音播放
        private void ImageTextBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Nothing is spoken unless the service reports it is paused; the event is still
                // marked handled below.
                if (RecogTheadSvc.Instance.GetIsPause())
                {
                    var txtBox = sender as System.Windows.Controls.TextBox;
                    if (e.ButtonState == MouseButtonState.Released)
                    {
                        BookEditWindowViewModel vModel = DataContext as BookEditWindowViewModel;

                        var selectString = txtBox.SelectedText;
                        vModel.IsSelectedPart = true;
                        vModel.TmpStartIndex = txtBox.SelectionStart;
                        var speekString = selectString;
                        // With no selection, reading starts at the caret: for text "abcdef" with
                        // the caret at 2, "cdef" is spoken. With the caret at 0 and no selection,
                        // the empty string is passed.
                        if (string.IsNullOrEmpty(speekString) && txtBox.SelectionStart != 0)
                        {
                            if (!string.IsNullOrEmpty(txtBox.Text))
                            {
                                speekString = txtBox.Text.Substring(txtBox.SelectionStart);
                            }
                        }
                        // An empty selection means a caret click; the flag makes the next
                        // completion leave the editing state alone.
                        if (string.IsNullOrEmpty(selectString))
                        {
                            isTextInputed = true;
                        }
                        RecogTheadSvc.Instance.SpeekByText(speekString,false);
                        RecogTheadSvc.Instance.Pause();
                    }
                }
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, and the exception does not leave the mouse
                // handler.
                LogHelper.LogError(ex.StackTrace);
            }
        }
         
        private void ImageTextBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing the left button while paused stops speech; the following mouse-up then
            // starts it again from the new position.
            if (RecogTheadSvc.Instance.GetIsPause())
            {
                if (e.ButtonState == MouseButtonState.Pressed)
                {
                    RecogTheadSvc.Instance.Stop();
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// speekString starts empty, so the check below always runs: typing in "hello world" with
        /// the caret at 5 gives " world", and a caret at 0 gives an empty string.
        /// </summary>
        private void ImageTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
           
                var txtBox = sender as System.Windows.Controls.TextBox;
                BookEditWindowViewModel vModel = DataContext as BookEditWindowViewModel;
                vModel.IsSelectedPart = true;
                vModel.TmpStartIndex = txtBox.SelectionStart;
                var speekString = "";
               
                    if (string.IsNullOrEmpty(speekString) && txtBox.SelectionStart != 0)
                    {
                        if (!string.IsNullOrEmpty(txtBox.Text))
                        {
                            speekString = txtBox.Text.Substring(txtBox.SelectionStart);
                        }
                    }
                // In show-only mode no restart happens and isTextInputed stays as it was.
                if (!vModel.IsOnlyShowOCRText)
                {
                    isTextInputed = true;
                    RecogTheadSvc.Instance.Stop();
                    RecogTheadSvc.Instance.SpeekByText(speekString,true);
                    RecogTheadSvc.Instance.Pause();
                }               
        }

        /// <summary>
        /// PreviewKeyDown fires for every key, including arrows and modifiers, so any key press
        /// marks the text as changed and enables restore.
        /// </summary>
        private void ImageTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            BookEditWindowViewModel vModel = DataContext as BookEditWindowViewModel;
            vModel.TTSTextChanged = true;
            vModel.IsRestoreEnabled = true;
        }
    }
}
