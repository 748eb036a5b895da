/*
 * Drives an advert panel. When an AdvertWin loads, it fetches adverts on a background task, then
 * navigates that window's browser on the UI dispatcher to the advert whose pos is 1. Two queues
 * hold rotating adverts, and script error dialogs are silenced before every navigation. Loaded and
 * UnLoaded both set Win, and DisposedBrowser lets a late fetch callback skip a browser that has
 * already been disposed.
 */
using SoltaRix.Enums;
using SoltaRix.Models;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.Views.NavigationBar;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace SoltaRix.ViewModels.NavigationBar
{
    public class AdvertViewModel : BaseNavigationViewModel
    {
        #region Constructor

        private DispatcherTimer timer { get; set; }

        private AdvertWin Win { get; set; }

        /// <summary>
        /// Holds the browser disposed in UnLoaded; the Loaded callback compares against it by
        /// reference so a fetch finishing after unload never navigates a disposed control.
        /// </summary>
        private WebBrowser DisposedBrowser { get; set; }

        public System.Windows.Input.ICommand LoadedCommand { get; set; }
        public System.Windows.Input.ICommand UnLoadedCommand { get; set; }
        #endregion

        /// <summary>
        /// An advert moves from SrcAdverts to PlayAdverts on a tick, then back to the tail of
        /// SrcAdverts when played, so the set cycles.
        /// </summary>
        private Queue<AdvertContent> SrcAdverts = new Queue<AdvertContent>();
        private Queue<AdvertContent> PlayAdverts = new Queue<AdvertContent>();

        #region Override
        protected override void InitializedAttribute()
        {
            Navigation = NavigationEnum.ADVERT;
            GroupTypes.Add(NavigationGroupType.OfficeModel);
            GroupTypes.Add(NavigationGroupType.EducationModel);
            GroupTypes.Add(NavigationGroupType.BookScan);
        }

        /// <summary>
        /// Example: with SrcAdverts [A,B] and PlayAdverts empty, one tick plays A and leaves
        /// SrcAdverts [B,A]; the next plays B and leaves [A,B]. If SrcAdverts is empty, Play still
        /// runs but finds nothing.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (SrcAdverts.Count > 0)
            {
                AdvertContent advert = SrcAdverts.Dequeue();
                PlayAdverts.Enqueue(advert);
            }
            Play();
        }

        protected override void InitializedCommand()
        {
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            UnLoadedCommand = new DelegateCommand<EventCommandParameter>(UnLoaded);
        }

        protected override void RegisterLanguageHandle()
        {
            Title = "Advert";
        }
        #endregion

        /// <summary>
        /// Records the browser before disposing it so pending Loaded callbacks can recognise it; a
        /// parameter that is not an AdvertWin is ignored.
        /// </summary>
        private void UnLoaded(EventCommandParameter parameter)
        {
            AdvertWin win = parameter.Parameter as AdvertWin;
            if (win == null)
            {
                return;
            }
            Win = win;
            Win.browser.LoadCompleted -= Browser_LoadCompleted;
            DisposedBrowser = Win.browser;
            Win.browser.Dispose();
        }

        private void Loaded(EventCommandParameter parameter)
        {
            AdvertWin win = parameter.Parameter as AdvertWin;
            if (win == null)
            {
                return;
            }
            Win = win;
            Win.browser.LoadCompleted += Browser_LoadCompleted;
            Win.browser.Navigating += Browser_Navigating;
            // If GetAdverts throws, adverts keeps this empty list; the continuation still runs and
            // navigates nothing.
            List<AdvertContent> adverts = new List<AdvertContent>();
            System.Threading.Tasks.Task.Factory
                                      .StartNew(() =>
                                        {
                                          adverts = AdvertViewModelService.GetAdverts(0);
                                        }).
                                      ContinueWith(result =>
                                        {
                                            // The browser is a UI control, so the continuation
                                            // marshals back through the application dispatcher.
                                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                AdvertContent advert = adverts.FirstOrDefault(o => o.pos == 1);
                                                // Navigate only if this window is still current and
                                                // UnLoaded has not disposed its browser meanwhile.
                                                if (advert != null && Win == win && !ReferenceEquals(win.browser, DisposedBrowser))
                                                {
                                                    win.browser.Navigate(new Uri(advert.url));
                                                }
                                            }));
                                        });
        }

        private void Browser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Uses Win's browser rather than sender, so it silences whichever window was last
            // loaded or unloaded.
            SuppressScriptErrors(Win.browser, true);
        }

        /// <summary>
        /// Gets the ActiveX object behind the WPF WebBrowser from its non-public _axIWebBrowser2
        /// field and sets its Silent property to Hide; if the field or its value is null, it
        /// returns without effect.
        /// </summary>
        public void SuppressScriptErrors(WebBrowser webBrowser, bool Hide)
        {
            var fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fiComWebBrowser == null)
            {
                return;
            }
            object objComWebBrowser = fiComWebBrowser.GetValue(webBrowser);
            if (objComWebBrowser == null)
            {
                return;
            }
            objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Hide });
        }

        /// <summary>
        /// Requeues the advert on SrcAdverts so it comes round again, then navigates and starts the
        /// window's LinearStoryboard; an empty PlayAdverts does nothing.
        /// </summary>
        private void Play()
        {
            if (PlayAdverts.Count > 0)
            {
                AdvertContent advert = PlayAdverts.Dequeue();
                SrcAdverts.Enqueue(advert);
                Win.browser.Navigate(new Uri(advert.url));
                (Win.Resources["LinearStoryboard"] as Storyboard).Begin();
            }
        }

        private void Browser_LoadCompleted(object sender, NavigationEventArgs e)
        {
        }
        #region Inherit

        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            
        }

        public override bool BeforeCapture(ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            // BeforeCapture and CaptureM report success and AfterCapture does nothing, so capture
            // proceeds unaffected.
            return true;
        }

        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            return true;
        }
        #endregion
    }
}
