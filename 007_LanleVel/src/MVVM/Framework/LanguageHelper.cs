using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace LanleVel.MVVM.Framework
{
    /// <summary>
    /// Language packages shipped beside the program, one file per language in the Languages
    /// folder, named after its key, e.g. Languages\en-us.xml:
    /// <code>
    /// &lt;Language Name="English"&gt;
    ///   &lt;Item Key="Key_Common_Confirm" Value="OK" /&gt;
    /// &lt;/Language&gt;
    /// </code>
    /// Packages are read into the languages cache, and LoadLanguage makes one of them current.
    /// </summary>
    public static class LanguageHelper
    {
        /// <summary>
        /// Folder holding the language files.
        /// </summary>
        internal static string LanguageFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages");

        /// <summary>
        /// Raised by LoadLanguage after the current language has changed.
        /// </summary>
        internal static event Action LanguageChanged;

        /// <summary>
        /// Packages read so far, by key.
        /// </summary>
        public static Dictionary<string, LanguageModel> languages = new Dictionary<string, LanguageModel>();

        /// <summary>
        /// Key of the current language; null until LoadLanguage runs.
        /// </summary>
        public static string CurrentLanguage { get; private set; }

        /// <summary>
        /// The current package; null until LoadLanguage runs.
        /// </summary>
        public static LanguageModel CurrentModel { get; private set; }

        /// <summary>
        /// Texts of the current language. Empty until LoadLanguage runs; the indexer throws
        /// KeyNotFoundException for a key the package lacks.
        /// </summary>
        public static Dictionary<string, string> CurrentPackage { get; private set; } = new Dictionary<string, string>();

        /// <summary>
        /// Reads every package in the folder, with its texts, in file-name order.
        /// </summary>
        public static List<LanguageModel> ReadLanguagePackage()
        {
            return LanguageFiles().Select(ReadFile).ToList();
        }

        /// <summary>
        /// Reads the key and name of every package in the folder, without the texts.
        /// </summary>
        public static List<LanguageModel> ReadLanguageNameWithOutData()
        {
            var result = new List<LanguageModel>();
            foreach (string file in LanguageFiles())
            {
                using (XmlReader reader = XmlReader.Create(file))
                {
                    reader.MoveToContent();
                    result.Add(new LanguageModel
                    {
                        Key = Path.GetFileNameWithoutExtension(file),
                        Name = reader.GetAttribute("Name")
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Reads every package in the folder into the languages cache.
        /// </summary>
        public static void ReadCache()
        {
            foreach (LanguageModel model in ReadLanguagePackage())
            {
                languages[model.Key] = model;
            }
        }

        /// <summary>
        /// Reads the package of one key into the languages cache; a key without a file is left
        /// out of the cache.
        /// </summary>
        public static void ReadCacheByString(string key)
        {
            string file = Path.Combine(LanguageFolder, key + ".xml");
            if (File.Exists(file))
            {
                languages[key] = ReadFile(file);
            }
        }

        /// <summary>
        /// Makes the cached package of key current and lets every view model read its texts
        /// again.
        /// </summary>
        public static void LoadLanguage(string key)
        {
            LanguageModel model = languages[key];
            CurrentLanguage = key;
            CurrentModel = model;
            CurrentPackage = model.Package;
            LanguageChanged?.Invoke();
        }

        private static IEnumerable<string> LanguageFiles()
        {
            return Directory.GetFiles(LanguageFolder, "*.xml").OrderBy(f => f, StringComparer.OrdinalIgnoreCase);
        }

        private static LanguageModel ReadFile(string file)
        {
            XElement root = XDocument.Load(file).Root;
            var package = new Dictionary<string, string>();
            foreach (XElement item in root.Elements("Item"))
            {
                package[(string)item.Attribute("Key")] = (string)item.Attribute("Value");
            }
            return new LanguageModel
            {
                Key = Path.GetFileNameWithoutExtension(file),
                Name = (string)root.Attribute("Name"),
                Package = package
            };
        }
    }
}
