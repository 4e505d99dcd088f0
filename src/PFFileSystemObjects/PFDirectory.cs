using System;
using System.IO;

namespace PFFileSystemObjects
{
    /// <summary>
    /// Helpers for folder paths.
    /// </summary>
    public class PFDirectory
    {
        /// <summary>
        /// True when both paths name the same folder, ignoring case and a trailing separator.
        /// </summary>
        public static bool FolderNamesAreEqual(string folderName1, string folderName2)
        {
            char[] separators = new char[] { '\\', '/' };
            string name1 = folderName1.TrimEnd(separators);
            string name2 = folderName2.TrimEnd(separators);

            return String.Compare(name1, name2, StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
