/*
 * Holds what files and folders share (names, local and UTC times, the time of the scan and four
 * attribute flags) as read/write properties that XmlSerializer can write and rebuild. Subclasses
 * fill every field in one step by calling SetItemStats with a FileSystemInfo; until then each time
 * is DateTime.MinValue and each flag false.
 */
using System;
using System.IO;

namespace PFFileSystemObjects
{
    /// <summary>
    /// The name, times and attribute flags that folder and file statistics share.
    /// </summary>
    [Serializable()]
    public abstract class PFFileSystemItemStats
    {
        #region PFFileSystemItemStats property fields

        private string _fullName = string.Empty;
        private string _name = string.Empty;
        /// <summary>
        /// DateTime.MinValue marks an item not read from disk, such as one made by a parameterless
        /// constructor before deserialization fills it.
        /// </summary>
        private DateTime _statsAsOfDate = DateTime.MinValue;
        private DateTime _creationTime = DateTime.MinValue;
        /// <summary>
        /// Local and UTC times are stored side by side, so readers need no time-zone conversion;
        /// the two fields of a pair hold the same moment.
        /// </summary>
        private DateTime _creationTimeUtc = DateTime.MinValue;
        private DateTime _lastModifiedTime = DateTime.MinValue;
        private DateTime _lastModifiedTimeUtc = DateTime.MinValue;
        private DateTime _lastAccessTime = DateTime.MinValue;
        private DateTime _lastAccessTimeUtc = DateTime.MinValue;
        private bool _isReadOnly = false;
        private bool _isSystemFile = false;
        private bool _isHidden = false;
        private bool _isReadyToArchive = false;

        #endregion
        #region PFFileSystemItemStats Properties

        public string FullName
        {
            get { return _fullName; }
            set { _fullName = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// The time the item was read from the disk.
        /// </summary>
        public DateTime StatsAsOfDate
        {
            get { return _statsAsOfDate; }
            set { _statsAsOfDate = value; }
        }
        public DateTime CreationTime
        {
            get { return _creationTime; }
            set { _creationTime = value; }
        }
        public DateTime CreationTimeUtc
        {
            get { return _creationTimeUtc; }
            set { _creationTimeUtc = value; }
        }
        public DateTime LastModifiedTime
        {
            get { return _lastModifiedTime; }
            set { _lastModifiedTime = value; }
        }
        public DateTime LastModifiedTimeUtc
        {
            get { return _lastModifiedTimeUtc; }
            set { _lastModifiedTimeUtc = value; }
        }
        public DateTime LastAccessTime
        {
            get { return _lastAccessTime; }
            set { _lastAccessTime = value; }
        }
        public DateTime LastAccessTimeUtc
        {
            get { return _lastAccessTimeUtc; }
            set { _lastAccessTimeUtc = value; }
        }
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }
        public bool IsSystemFile
        {
            get { return _isSystemFile; }
            set { _isSystemFile = value; }
        }
        public bool IsHidden
        {
            get { return _isHidden; }
            set { _isHidden = value; }
        }
        public bool IsReadyToArchive
        {
            get { return _isReadyToArchive; }
            set { _isReadyToArchive = value; }
        }

        #endregion
        #region PFFileSystemItemStats methods

        /// <summary>
        /// Copies the name, times and attribute flags of a file or folder read at statsAsOfDate.
        /// </summary>
        protected void SetItemStats(FileSystemInfo info, DateTime statsAsOfDate)
        {
            // FullName is the absolute path and Name its last segment, e.g. C:\\a\\b.txt gives
            // b.txt.
            _fullName = info.FullName;
            _name = info.Name;
            // Comes from the caller, not the clock, so every item of one scan carries the same
            // time; PFDirectoryStats passes one DateTime.Now down the whole tree.
            _statsAsOfDate = statsAsOfDate;
            _creationTime = info.CreationTime;
            _creationTimeUtc = info.CreationTimeUtc;
            // LastWriteTime is stored under the LastModified names.
            _lastModifiedTime = info.LastWriteTime;
            _lastModifiedTimeUtc = info.LastWriteTimeUtc;
            _lastAccessTime = info.LastAccessTime;
            _lastAccessTimeUtc = info.LastAccessTimeUtc;
            // Each flag tests one bit of the attribute mask, so several can be true at once:
            // ReadOnly | Hidden sets IsReadOnly and IsHidden and leaves the other two false.
            _isReadOnly = (info.Attributes & FileAttributes.ReadOnly) != 0;
            _isSystemFile = (info.Attributes & FileAttributes.System) != 0;
            _isHidden = (info.Attributes & FileAttributes.Hidden) != 0;
            _isReadyToArchive = (info.Attributes & FileAttributes.Archive) != 0;
        }

        #endregion
    }
}
