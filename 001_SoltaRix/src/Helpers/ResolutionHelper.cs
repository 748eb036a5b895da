/*
 * Loads a table that maps capture sizes to display names from an XML file under the application's
 * base directory into the static ResolutionTranslate dictionary. LoadResolutions reports whether
 * at least one entry was read.
 */
namespace SoltaRix.Helpers
{
    using LanleVel.Log;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Xml;

    internal class ResolutionHelper
    {
        public static readonly string ResolutionPath = (AppDomain.CurrentDomain.BaseDirectory + @"\Configuration\resolutiondescription.xml");

        public static IDictionary<System.Windows.Size, string> ResolutionTranslate { get; set; }

        public static bool LoadResolutions()
        {
            try
            {
                // The dictionary is replaced on every call, so a missing file leaves it empty
                // instead of keeping old entries.
                ResolutionTranslate = new Dictionary<System.Windows.Size, string>();
                if (!File.Exists(ResolutionPath))
                {
                    return false;
                }
                XmlDocument document = new XmlDocument();
                document.Load(ResolutionPath);
                // Each child of the document's last node supplies width, height and display name
                // through its first three attributes, by position rather than by attribute name.
                foreach (XmlNode node in document.LastChild.ChildNodes)
                {
                    // A bad entry is logged and skipped while the rest still load. This covers a
                    // missing attribute, a non-integer size, or a size already present, which Add
                    // rejects.
                    try
                    {
                        System.Windows.Size key = new System.Windows.Size(Convert.ToInt32(node.Attributes[0].Value), Convert.ToInt32(node.Attributes[1].Value));
                        string displayName = node.Attributes[2].Value;
                        ResolutionTranslate.Add(key, displayName);
                    }
                    catch (Exception exception)
                    {
                        LogHelper.LogError(exception);
                    }
                }
                return (ResolutionTranslate.Count > 0);
            }
            catch (Exception exception2)
            {
                LogHelper.LogError(exception2.StackTrace);
                return false;
            }
        }
    }
}
