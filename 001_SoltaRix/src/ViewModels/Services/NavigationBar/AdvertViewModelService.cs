/*
 * Fetches advert or announcement entries from the configured advert URL and turns the JSON reply
 * into a list of AdvertContent. The request carries the UI language, the current device's SN, VID
 * and PID, and the MAC string as query parameters. Every failure path returns a new empty list
 * instead of null: no connection, no URL, a failed request, unparsable JSON or a reply without
 * results. Default requests also store an entry's name in the static AdvertViewTitle. SetSilent
 * uses reflection to reach a WebBrowser's private ActiveX object and set its Silent property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows.Threading;
using System.Windows.Controls;
using SoltaRix.Models;
using Newtonsoft.Json;
using SoltaRix.Helpers;
using System.Windows;
using LanleVel.Log;
using System.Reflection;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    public class AdvertViewModelService
    {
        /// <summary>
        /// Written only by GetAdverts with type 0 when an entry has pos 1; otherwise it keeps its
        /// previous value, which is null until first set.
        /// </summary>
        internal static string AdvertViewTitle { get; private set; }
        /// <summary>
        /// 获取广告
        /// </summary>
        /// <param name="type">type=0默认获取,type=4获取公告</param>
        /// <returns></returns>
        public static List<AdvertContent> GetAdverts(int type = 0)
        {
            string result = "";
            if (HttpService.UpdateService.Instance.CheckInternetConnection())
            {
                string url = App.SoftwareModel.GetAdvertUrl;
                if (string.IsNullOrEmpty(url))
                {
                    return new List<AdvertContent>();
                }
                // Lets parameters be appended directly, e.g. ".../ad" becomes ".../ad?" before
                // "language=..." is added.
                if (!url.EndsWith("?"))
                {
                    url += "?";
                }
                // When no device is selected, the null-conditional accesses yield null, which
                // concatenates as empty text, e.g. "&sn=&vid=".
                var device = SoltaRix.ViewModels.ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentDevice;
                string reqUrl = url + "language=" + LanguageSetHelper.LanguageKey + "&sn=" + device?.SN + "&vid=" + device?.VID + "&pid=" + device?.PID + "&mac="+App.MacString;
                try
                {
                    result = HttpService.UpdateService.Instance.Get(reqUrl);
                }
                catch (Exception ex)
                {
                    // The request failure is only logged; result stays empty, so an empty list is
                    // returned below.
                    LanleVel.Log.LogHelper.LogError(ex.StackTrace);
                }
            }

            if (string.IsNullOrEmpty(result))
            {
                return new List<AdvertContent>();
            }
            else
            {
                // Invalid JSON is logged and treated like an empty response.
                GetAdvertResp resp = null;
                try
                {
                    resp = JsonConvert.DeserializeObject<GetAdvertResp>(result);
                }
                catch (JsonException ex)
                {
                    LanleVel.Log.LogHelper.LogError(ex.Message);
                }
                if (resp != null && resp.result != null)
                {
                    // The title is refreshed only for default requests, so type 4 announcement
                    // fetches leave it unchanged.
                    if (type == 0)
                    {
                        if (resp.result.FirstOrDefault(o => o.pos == 1) != null)
                        {
                            AdvertViewTitle = resp.result.FirstOrDefault(o => o.pos == 1).name;
                        }
                    }
                    return resp.result;
                }
                else
                {
                    return new List<AdvertContent>();
                }
            }
        }
        /// <summary>
        /// 设置静默模式（不弹出脚本错误提示）
        /// </summary>
        /// <param name="webBrowser"></param>
        /// <param name="hide"></param>
        public static void SetSilent(WebBrowser webBrowser, bool hide)
        {
            try
            {
                // Looks up the control's private ActiveX field by name; if no such field exists,
                // the browser is left unchanged.
                var field = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);

                if (field == null)
                    return;

                object obj2 = field.GetValue(webBrowser);
                if (obj2 == null)
                    return;

                // Sets the COM object's Silent property by late binding, because the object is
                // only available as an object reference.
                obj2.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, obj2, new object[] { hide });

            }
            catch (Exception ex)
            {
                // Any failure is only logged, and the browser keeps its current setting.
                LanleVel.Log.LogHelper.LogError(ex.Message);
            }
        }
    }
}
