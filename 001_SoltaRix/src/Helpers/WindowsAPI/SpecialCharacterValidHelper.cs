/*
 * Checks a proposed file name against a length limit and the characters Windows forbids in names,
 * and compares the extensions of a new and an old name.
 */
using System.Linq;

namespace SoltaRix.Helpers.WindowsAPI
{
    public class SpecialCharacterValidHelper
    {
        public static bool Valid(string name, int maxLength)
        {
            // A null or empty name counts as valid here.
            if (string.IsNullOrEmpty(name))
            {
                return true;
            }

            if (name.Length > maxLength)
            {
                return false;
            }

            return !new[] { "\\", "/", ":", "*", "?", "<", ">", "|", "\"" }.Any(c => { return name.Contains(c); });
        }

        public static bool MatchExtentName(string firstName, string lastName)
        {
            //firstName 是新文件名;lastName 是原文件名;主要是用来判断修改文件名时,是否修改了文件的后缀

            int dotFirstIndex = firstName.LastIndexOf(".");
            // A name with no dot, or whose only dot is first such as ".txt", is treated as not
            // matching.
            if (dotFirstIndex == -1 || dotFirstIndex == 0) return false;
            string preName = firstName.Substring(dotFirstIndex + 1);

            int dotIndex = lastName.LastIndexOf(".");
            // If the old name has no dot, LastIndexOf gives -1 and the whole name is used. So
            // "a.readme" against "readme" matches.
            string sufName = lastName.Substring(dotIndex + 1);

            return string.Equals(preName, sufName);
        }
    }
}
