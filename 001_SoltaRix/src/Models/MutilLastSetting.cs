using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using LanleVel.Log;
using SoltaRix.Helpers;
using SoltaRix.Services;

namespace SoltaRix.Models
{
    /// <summary>
    /// Last settings kept in several XML files of the configuration folder (lastsetting.xml,
    /// Visualizer.xml, ...), each in SingleLastSetting's layout: a root element whose children
    /// carry one attribute, name = key, value = setting. Which file holds which key is kept in
    /// LastSettingHelper.LastSettingsByXmlName, so ReadValue(xmlName, key) finds it.
    /// </summary>
    public class MutilLastSetting : ILastSetting
    {
        /// <summary>
        /// Sub-folder of the configuration folder holding the custom hotkeys
        /// (LastSettingHelper.LastSettingsCustomKeyDic): one file per hotkey, in the same layout,
        /// with CustomHot_Key (the language key of its action), CustomHot_KeyIsShow and
        /// CustomHot_KeyBoard; the file's path is the hotkey's CustomPath.
        /// </summary>
        public const string CustomHotKeyFolder = "CustomHotKey";

        /// <summary>
        /// Reads every XML file of the folder; a key found in two files keeps the first value.
        /// A file that cannot be read is logged and skipped. The custom hotkeys are read too.
        /// </summary>
        public Dictionary<string, string> ReadLastSetting()
        {
            var settings = new Dictionary<string, string>();
            string folder = Path.GetDirectoryName(LastSettingHelper.LastSettingPath);
            if (!Directory.Exists(folder))
            {
                return settings;
            }

            foreach (string file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    var keys = new List<string>();
                    foreach (var pair in ReadFile(file))
                    {
                        if (!settings.ContainsKey(pair.Key))
                        {
                            settings.Add(pair.Key, pair.Value);
                            keys.Add(pair.Key);
                        }
                    }
                    LastSettingHelper.LastSettingsByXmlName[file] = keys;
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }
            string customFolder = Path.Combine(folder, CustomHotKeyFolder);
            foreach (string file in Directory.Exists(customFolder) ? Directory.GetFiles(customFolder, "*.xml") : new string[0])
            {
                try
                {
                    LastSettingHelper.LastSettingsCustomKeyDic[file] = ReadFile(file).ToDictionary(p => p.Key, p => p.Value);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }
            return settings;
        }

        /// <summary>
        /// Writes each file's keys back to it; keys that no file holds go to lastsetting.xml. Each
        /// custom hotkey is written back to its own file.
        /// </summary>
        public bool UnloadLastSetting()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LastSettingHelper.LastSettingPath));
                var current = LastSettingHelper.LastSettings;
                var placed = new HashSet<string>();
                foreach (var file in LastSettingHelper.LastSettingsByXmlName)
                {
                    if (string.Equals(file.Key, LastSettingHelper.LastSettingPath, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    var keys = file.Value.Where(current.ContainsKey).ToList();
                    WriteFile(file.Key, keys.Select(k => new KeyValuePair<string, string>(k, current[k])));
                    placed.UnionWith(keys);
                }
                WriteFile(LastSettingHelper.LastSettingPath, current.Where(p => !placed.Contains(p.Key)));
                foreach (var customKey in LastSettingHelper.LastSettingsCustomKeyDic)
                {
                    WriteFile(customKey.Key, customKey.Value);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
        }

        private static IEnumerable<KeyValuePair<string, string>> ReadFile(string path)
        {
            var document = new XmlDocument { XmlResolver = null };
            document.Load(path);
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                if (node.Attributes != null && node.Attributes.Count > 0)
                {
                    yield return new KeyValuePair<string, string>(node.Attributes[0].Name, node.Attributes[0].Value);
                }
            }
        }

        private static void WriteFile(string path, IEnumerable<KeyValuePair<string, string>> settings)
        {
            var document = new XmlDocument();
            XmlElement root = document.CreateElement(LastSettingHelper.RootElementName);
            foreach (var setting in settings)
            {
                XmlElement node = document.CreateElement(LastSettingHelper.AttributeElementName);
                node.SetAttribute(setting.Key, setting.Value);
                root.AppendChild(node);
            }
            document.AppendChild(root);
            document.Save(path);
        }
    }
}
