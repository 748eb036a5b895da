/*
 * Keeps the program's last-used settings in static dictionaries of strings. LoadLastSetting fills
 * the flat LastSettings map through a MutilLastSetting instance, and WriteValue replaces entries
 * in that map. The two ReadValue overloads turn stored strings into the requested type, through
 * Enum.Parse, bool.Parse or a TypeConverter. The newer overload first finds the xml whose file
 * name contains the requested name in LastSettingsByXmlName. If that map is empty, it returns
 * default. GetCustomHotKeyFormLastSetting builds hotkey models from LastSettingsCustomKeyDic and
 * localizes their names through LanguageHelper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;

using LanleVel.MVVM.Framework;
using LanleVel.Log;

using SoltaRix.Helpers.WindowsAPI;
using SoltaRix.Models;
using SoltaRix.Services;

namespace SoltaRix.Helpers
{
    public static class LastSettingHelper
    {
        /// <summary>
        /// Maps an xml path to the setting keys that belong to it. The newer ReadValue matches
        /// entries by their file name and adds keys here on first read.
        /// </summary>
        public static Dictionary<string, List<string>> LastSettingsByXmlName = new Dictionary<string, List<string>>();
        public static Dictionary<string, Dictionary<string, string>> HotKeyLastsetting = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Keyed by a custom hotkey path. The inner map holds CustomHot_Key, CustomHot_KeyIsShow
        /// and CustomHot_KeyBoard strings.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> LastSettingsCustomKeyDic = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// 可保存信息的XML路径
        /// </summary>
        public static readonly string LastSettingPath =
                                Path.Combine(Path.GetTempPath(), App.SoftwareModel.Soft_Name, @"Configuration\lastsetting.xml");

        /// <summary>
        /// 获得Visualizer XML文件路径
        /// </summary>
        public static readonly string VisualizerXml =
                                            Path.Combine(Path.GetTempPath(), App.SoftwareModel.Soft_Name, @"Configuration\Visualizer.xml");
        public const string RootElementName = "LastSettings";
        public const string AttributeElementName = "Attribute";

        /// <summary>
        /// Every load and unload of the stored settings goes through this one instance.
        /// </summary>
        private static MutilLastSetting lastSeter = new MutilLastSetting();

        public static IDictionary<string, string> LastSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Gives LastSettings an empty map before any load, so WriteValue, ClearLastSetting and
        /// reads can run before LoadLastSetting.
        /// </summary>
        static LastSettingHelper()
        {
            LastSettings = new Dictionary<string, string>();
        }

        public static bool LoadLastSetting()
        {
            // Clearing empties the old dictionary instance, so anyone still holding a reference to
            // it sees it empty. The map returned by the reader then becomes the new LastSettings.
            LastSettings.Clear();
            LastSettings = lastSeter.ReadLastSetting();

            // Returns true only when at least one setting was read.
            return LastSettings.Count > 0;
        }

        public static bool UnloadLastSetting()
        {
            return lastSeter.UnloadLastSetting();
        }

        public static void ClearLastSetting()
        {
            LastSettings.Clear();
        }

        /// <summary>
        /// 根据配置项名称获取配置项的值.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">此方法已过时,替换方法为ReadValue<T>(string xmlName,string atrributeName)</param>
        /// <returns></returns>
        [Obsolete("此方法已过时,替换方法为ReadValue<T>(string xmlName,string atrributeName)")]
        public static T ReadValue<T>(string key)
        {
            // A missing key and any parse or conversion failure both produce default(T). No
            // exception reaches the caller.
            try
            {
                if (LastSettings.ContainsKey(key))
                {
                    string value = LastSettings[key];
                    Type tp = typeof(T);
                    // Enum.Parse accepts a member name or a numeric string. It is case-sensitive,
                    // so a mismatched name falls into the catch.
                    if (tp.IsEnum)
                    {
                        return (T)Enum.Parse(tp, value);
                    }
                    else
                    {
                        TypeConverter typeConverter = TypeDescriptor.GetConverter(tp);
                        // bool.Parse accepts "True" or "false" in any case.
                        if (typeConverter is BooleanConverter)
                        {
                            return (T)(object)bool.Parse(value);
                        }
                        else
                        {
                            return (T)typeConverter.ConvertFrom(value);
                        }
                    }
                }
            }
            catch
            {
                return default(T);
            }

            return default(T);
        }

        /// <summary>
        /// [不建议使用]写入配置项到List中,方便后续保存至lastetting.xml,如果配置项的key已经存在,则做替换处理
        /// </summary>
        /// <param name="key">旧方法string xmlName即为方法体内的key属性 </param>
        /// <param name="value"></param>
        /// <remarks>
        /// <para>升级说明</para>
        /// <example>
        /// 例如：
        ///   ..........xml
        ///   <Forms>
        ///   <DrawingForm>
        ///         <LastPainter>画笔</LastPainter>
        ///   </DrawingForm>
        ///   </Forms>
        ///   代码调用:WriteValue(key:DrawingForm.LastPainter, value); 
        /// </example>
        /// </remarks>
        public static void WriteValue(string key, object value)
        {
            // For a key such as "DrawingForm:LastPainter" the split yields two parts, and only
            // "DrawingForm" is kept as the key.
            string[] keys = key.Split(':');
            if (keys.Length > 1)
            {
                key = keys[0];
            }

            // A null value is ignored, which leaves any existing entry in place.
            if (value != null)
            {
                // Removing first lets Add act as an overwrite, because Add throws on a key that
                // already exists.
                if (LastSettings.ContainsKey(key))
                {
                    LastSettings.Remove(key);
                }

                LastSettings.Add(key, value.ToString());
            }
        }

        /// <summary>
        /// 获取lastsetting.xml上指定给指定xml的值
        /// </summary>
        /// <param name="xmlName">xml文件名</param>
        /// <param name="atrributeName">配置项名称</param>
        /// <returns></returns>
        public static T ReadValue<T>(string xmlName, string atrributeName)
        {
            try
            {
                // The first xml entry whose file name contains xmlName as a substring wins. "Form"
                // would match "DrawingForm.xml".
                foreach (KeyValuePair<string, List<string>> keyAndvalues in LastSettingsByXmlName)
                {
                    if (Path.GetFileName(keyAndvalues.Key).Contains(xmlName))
                    {
                        List<string> contents = keyAndvalues.Value;
                        // "Key:Default" supplies a default for the first read. With no colon, the
                        // default is the empty string.
                        string[] values = atrributeName.Split(':');
                        string key = atrributeName;
                        string value = "";
                        if (values.Length == 2)
                        {
                            key = values[0];
                            value = values[1];
                        }
                        // If the key is listed for this xml but absent from LastSettings, the
                        // indexer throws, and the catch returns default.
                        if (contents.Contains(key))
                        {
                            value = LastSettings[key];
                        }
                        else
                        {
                            // The first read of an unknown key records it with its default, so
                            // later reads take the branch above. If LastSettings already holds the
                            // key, Add throws after the key was added to contents.
                            contents.Add(key);
                            LastSettings.Add(key, value);
                        }
                        Type tp = typeof(T);
                        if (tp.IsEnum)
                        {
                            return (T)Enum.Parse(tp, value);
                        }
                        else
                        {
                            TypeConverter typeConverter = TypeDescriptor.GetConverter(tp);
                            if (typeConverter is BooleanConverter)
                            {
                                return (T)(object)bool.Parse(value);
                            }
                            else
                            {
                                // An empty default converted to a number makes ConvertFrom throw,
                                // so the call returns default(T), for example 0 for int.
                                return (T)typeConverter.ConvertFrom(value);
                            }
                        }
                    }
                }

                // Reached when no xml name matches.
                return default(T);
            }
            catch (Exception ex)
            {
                return default(T);
            }
        }


        /// <summary>
        /// Returns one model per custom path, in the order the dictionary gives its keys. Values
        /// that are not stored stay at the model's defaults.
        /// </summary>
        public static List<CustomHotKeyModel> GetCustomHotKeyFormLastSetting()
        {
            List<CustomHotKeyModel> customs = new List<CustomHotKeyModel>();
            foreach (string customPath in LastSettingHelper.LastSettingsCustomKeyDic.Keys)
            {
                CustomHotKeyModel customHotKeyModel = new CustomHotKeyModel { CustomPath = customPath };

                if (LastSettingsCustomKeyDic.ContainsKey(customPath))
                {
                    if (LastSettingsCustomKeyDic[customPath].ContainsKey("CustomHot_Key"))
                    {
                        customHotKeyModel.CustomKey = LastSettingsCustomKeyDic[customPath]["CustomHot_Key"];
                    }
                    if (LastSettingsCustomKeyDic[customPath].ContainsKey("CustomHot_KeyIsShow"))
                    {
                        customHotKeyModel.CustomHot_KeyIsShow = LastSettingsCustomKeyDic[customPath]["CustomHot_KeyIsShow"];
                    }
                    if (LastSettingsCustomKeyDic[customPath].ContainsKey("CustomHot_KeyBoard"))
                    {
                        customHotKeyModel.CustomKeyBordValue = LastSettingsCustomKeyDic[customPath]["CustomHot_KeyBoard"];
                        // The raw keyboard string is kept, and a trimmed copy from TrimLeftRight
                        // is used for binding.
                        customHotKeyModel.CustomKeyBordValueForBinding = ViewModels.Services.CustomHotKeyViewModelService.TrimLeftRight(LastSettingsCustomKeyDic[customPath]["CustomHot_KeyBoard"]);
                    }
                }
                if (customHotKeyModel.CustomKey != null)
                {
                    // The display name is set only when the current language package has the
                    // hotkey key. Otherwise CustomName stays unset.
                    if (LanguageHelper.CurrentPackage.ContainsKey(customHotKeyModel.CustomKey))
                    {
                        customHotKeyModel.CustomName = LanguageHelper.CurrentPackage[customHotKeyModel.CustomKey];
                    }
                }

                customs.Add(customHotKeyModel);
            }

            return customs;
        }

    }
}
