/*
 * Holds one file's size and extension on top of the shared name, times and flags, all read once at
 * construction; the parameterless constructor leaves defaults for XmlSerializer to fill.
 */
using System;
using System.IO;

namespace PFFileSystemObjects
{
    /// <summary>
    /// Statistics of one file: its size, times and attributes.
    /// </summary>
    [Serializable()]
    public class PFFileStats : PFFileSystemItemStats
    {
        #region PFFileStats property fields

        private string _extension = string.Empty;
        private long _size = 0;

        #endregion
        #region PFFileStats CTORs

        /// <summary>
        /// For XmlSerializer.
        /// </summary>
        public PFFileStats()
        {
        }

        public PFFileStats(FileInfo fileInfo, DateTime statsAsOfDate)
        {
            SetItemStats(fileInfo, statsAsOfDate);
            // Includes the leading dot, e.g. ".txt" for "notes.txt".
            _extension = fileInfo.Extension;
            // Throws when the file has gone; the folder scan turns that into a warning.
            _size = fileInfo.Length;
        }

        #endregion
        #region PFFileStats Properties

        public string Extension
        {
            get { return _extension; }
            set { _extension = value; }
        }
        public long Size
        {
            get { return _size; }
            set { _size = value; }
        }

        #endregion
    }
}
