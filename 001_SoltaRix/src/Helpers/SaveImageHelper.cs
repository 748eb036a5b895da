/*
 * Tracks the paths of images being saved in a shared list guarded by a lock, and separately
 * searches the WPF visual tree for elements of a given type and name.
 */
namespace SoltaRix.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    public static class SaveImageHelper
    {
        /// <summary>
        /// Duplicates are allowed, and Remove takes out one occurrence, so a path added twice
        /// counts as saving until it is removed twice.
        /// </summary>
        public static List<string> SavingImageList = new List<string>();
        public static object SavingImageLockObject = new object();

        public static void AddSaveImage(string imagePath)
        {
            lock (SavingImageLockObject)
            {
                SavingImageList.Add(imagePath);
            }
        }

        /// <summary>
        /// Walks the visual tree depth-first, adding each child before its descendants. The name
        /// filter, where empty means any, applies only to obj's direct children. Deeper levels are
        /// searched with an empty name, so every descendant of type T is included.
        /// </summary>
        public static List<T> GetChildObjects<T>(DependencyObject obj, string name) where T: FrameworkElement
        {
            DependencyObject child = null;
            List<T> collection = new List<T>();
            for (int i = 0; i <= (VisualTreeHelper.GetChildrenCount(obj) - 1); i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                {
                    if ((((T) child).Name == name) || string.IsNullOrEmpty(name))
                    {
                        collection.Add((T) child);
                    }
                }
                collection.AddRange(GetChildObjects<T>(child, ""));
            }
            return collection;
        }

        public static bool IsSaving()
        {
            return (SavingImageList.Count > 0);
        }

        public static void RemoveSaveImage(string imagePath)
        {
            lock (SavingImageLockObject)
            {
                if (SavingImageList.Contains(imagePath))
                {
                    SavingImageList.Remove(imagePath);
                }
            }
        }
    }
}
