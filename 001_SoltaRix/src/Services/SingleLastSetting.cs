/*
 * Loads and saves the last-used settings as an XML file at LastSettingHelper.LastSettingPath, with
 * each setting stored as one attribute on its own Attribute element under a LastSettings root. A
 * missing file reads as an empty dictionary.
 */
using SoltaRix.Helpers;
using System;
using System.Collections.Generic;
using System.Xml;

namespace SoltaRix.Services
{
    public class SingleLastSetting : ILastSetting
    {
        public Dictionary<string, string> ReadLastSetting()
        {
            Dictionary<string, string> readLastSetting = new Dictionary<string, string>();
            if (!System.IO.File.Exists(LastSettingHelper.LastSettingPath)) return readLastSetting;

            XmlDocument xDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            xDoc.XmlResolver = null;
            xDoc.Load(LastSettingHelper.LastSettingPath);
            // UnloadLastSetting writes no XML declaration, so FirstChild is the LastSettings root.
            // Only the first attribute of each child is read, and a repeated name makes Add throw.
            foreach (XmlNode xn in xDoc.FirstChild.ChildNodes)
            {
                readLastSetting.Add(xn.Attributes[0].Name, xn.Attributes[0].Value);
            }
            return readLastSetting;
        }
        public bool UnloadLastSetting()
        {
            XmlDocument xDoc = new XmlDocument();
            XmlElement rootNode = xDoc.CreateElement("LastSettings");
            foreach (var item in LastSettingHelper.LastSettings)
            {
                XmlNode typeNode = xDoc.CreateElement("Attribute");
                XmlAttribute xa = xDoc.CreateAttribute(item.Key);
                xa.Value = item.Value;
                typeNode.Attributes.Append(xa);
                rootNode.AppendChild(typeNode);
            }
            xDoc.AppendChild(rootNode);
            // Save replaces the whole file with the current LastSettings contents.
            xDoc.Save(LastSettingHelper.LastSettingPath);
            return true;
        }
    }
}
