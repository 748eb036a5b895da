/*
 * Reads and writes objects as XML. Write serializes into memory and then writes the bytes to the
 * file in 10000 slices, raising a progress callback after each slice. WriteOld writes one byte at
 * a time with a callback per byte. ReadSoft fills public fields of a new T by matching element
 * names in SoftwareInfo.dat. DeserializeFromXml logs any error and returns default, while Read
 * returns default only for a missing file and otherwise lets exceptions propagate.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

using LanleVel.MVVM.Framework;
using LanleVel.Log;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// XmlHelper
    /// </summary>
    public class XmlHelper
    {
        #region 属性和构造函数
        /// <summary>
        /// The fixed settings file under the application base directory that ReadSoft loads.
        /// </summary>
        public static string SoftwarePath = AppDomain.CurrentDomain.BaseDirectory + "\\Configuration\\SoftwareInfo.dat";
        #endregion

        private const double MAX_PROGRESS = 100.0D;
        /// <summary>
        /// The number of slices Write cuts its output into, which is also the number of progress
        /// callbacks it raises.
        /// </summary>
        private const long NOTIFY_COUNT = 10000L;

        /// <summary>
        /// Model写入到XML中       
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="models"></param>
        /// <param name="path"></param>
        public static void Write<T>(T models, string path, IOProgressHandler progressChanged = null)
        {
            string DirPath = Path.GetDirectoryName(path);
            if (!Directory.Exists(DirPath))
            {
                Directory.CreateDirectory(DirPath);
            }

            XmlSerializer serializer = new XmlSerializer(typeof(T));

            using (MemoryStream evDs = new MemoryStream())
            {
                serializer.Serialize(evDs, models);
                byte[] bytes = evDs.ToArray();

                // The existing file is deleted because FileMode.CreateNew throws if the file is
                // still there.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                using (FileStream writer = new FileStream(path, FileMode.CreateNew))
                {
                    long total = bytes.Length;

                    // For 25003 bytes, chunkSize is 2 and remainder is 5003. The loop writes bytes
                    // 0 to 19999 and the tail writes the remaining 5003 bytes. Below 10000 bytes
                    // chunkSize is 0, so the loop writes nothing and the tail writes everything.
                    int chunkSize = (int)(total / NOTIFY_COUNT);
                    int remainder = (int)(total % NOTIFY_COUNT);

                    for (int index = 0; index < NOTIFY_COUNT; index++)
                    {
                        writer.Write(bytes, index * chunkSize, chunkSize);

                        if (progressChanged != null)
                        {
                            // The integer division reports 0 to 99 and never 100. The sender is
                            // always null.
                            progressChanged(null, new ProgressEventArgs(100 * index / NOTIFY_COUNT));
                        }
                    }

                    if (remainder != 0)
                    {
                        writer.Write(bytes, (int)(NOTIFY_COUNT * chunkSize), remainder);
                    }
                }
            }
        }


        /// <summary>
        /// Model写入到XML中       
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="models"></param>
        /// <param name="path"></param>
        public static void WriteOld<T>(T models, string path, IOProgressHandler progressChanged = null)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            using (MemoryStream evDs = new MemoryStream())
            {
                serializer.Serialize(evDs, models);
                byte[] bytes = evDs.ToArray();

                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                using (FileStream writer = new FileStream(path, FileMode.CreateNew))
                {
                    double progressPercentage = 0;
                    long total = bytes.Length;

                    for (int index = 0; index < total; index++)
                    {
                        writer.WriteByte(bytes[index]);

                        // Reports from 0 up to just under 100, once per byte written.
                        progressPercentage = (double)index / (double)total * MAX_PROGRESS;

                        if (progressChanged != null)
                        {
                            progressChanged(null, new ProgressEventArgs(progressPercentage));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 读取XML到Soft中       
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T ReadSoft<T>()
        {
            Type tp = typeof(T);
            Object obj = Activator.CreateInstance(tp);

            if (!File.Exists(SoftwarePath))
            {
                // 默认的配置
                return (T)obj;
            }

            //载入XML
            XmlDocument items = new XmlDocument();
            // Setting XmlResolver to null stops Load from resolving external DTDs or entities.
            items.XmlResolver = null;
            items.Load(SoftwarePath);

            // Walks the document's top-level nodes and then their children. The declaration has no
            // children, so effectively it reads each element under the root. An element name must
            // equal a public field name exactly, including case.
            foreach (XmlNode element in items.ChildNodes)
            {
                foreach (XmlNode eUnit in element.ChildNodes)
                {
                    var field = tp.GetField(eUnit.Name);

                    if (field == null) continue;

                    // int and Single fields are converted from text. Any other field is assigned
                    // the raw string, so a field of another type makes SetValue throw.
                    if (field.FieldType == typeof(int))
                    {
                        field.SetValue(obj, Convert.ToInt32(eUnit.InnerText));
                    }

                    else if (field.FieldType == typeof(Single))
                    {
                        field.SetValue(obj, Convert.ToSingle(eUnit.InnerText));
                    }
                    else
                    {
                        field.SetValue(obj, eUnit.InnerText);
                    }
                }
            }

            return (T)obj;
        }

        public static T DeserializeFromXml<T>(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    // A missing file is raised here only so that the catch below logs it and
                    // returns default(T).
                    throw new ArgumentNullException(filePath + " not Exists");
                }

                using (StreamReader tw = new StreamReader(filePath))
                {
                    return (T)XmlSerializer.FromTypes(new[] { typeof(T) }).FirstOrDefault().Deserialize(tw);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return default(T);
            }
        }

        /// <summary>
        /// 读取XML到Model中       
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <returns></returns>
        public static T Read<T>(string path, IOProgressHandler progressChanged = null) where T : new()
        {
            // A missing file returns default(T), which is null for classes, and not a new T.
            if (!File.Exists(path))
            {
                return default(T);
            }

            // This instance is discarded once deserialization succeeds, because the deserialized
            // object replaces it.
            T models = new T();
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            using (FileStream reader = new FileStream(path, FileMode.Open))
            {
                models = (T)serializer.Deserialize(reader);
            }
            return models;
        }
    }

    /// <summary>
    /// Carries a progress value for IOProgressHandler callbacks. Write sends whole percentages from
    /// 0 to 99, and WriteOld sends fractional percentages.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(double current)
        {
            this.CurrentProgress = current;
        }

        public double CurrentProgress { get; set; }
    }
}
