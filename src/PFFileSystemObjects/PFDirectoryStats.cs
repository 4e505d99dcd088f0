using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace PFFileSystemObjects
{
    /// <summary>
    /// Statistics of one folder read from the disk: its own files, its subfolders and, when the
    /// tree is read, the totals of everything below it. The scan never throws: a folder or file
    /// that cannot be read becomes a warning, a root that cannot be read an error message.
    /// </summary>
    [Serializable()]
    public class PFDirectoryStats : PFFileSystemItemStats
    {
        #region PFDirectoryStats property fields

        private StringBuilder _msg = new StringBuilder();
        private string _parentDirectory = string.Empty;
        private string _pathRoot = string.Empty;
        private long _numBytesInDirectory = 0;
        private long _numFilesInDirectory = 0;
        private long _numSubdirectoriesInDirectory = 0;
        private long _numBytesInDirectoryTree = 0;
        private long _totalNumFilesInDirectoryTree = 0;
        private long _totalNumSubdirectoriesInDirectoryTree = 0;
        private List<PFDirectoryStats> _subdirectories = new List<PFDirectoryStats>();
        private List<PFFileStats> _files = new List<PFFileStats>();
        private string _errorMessages = string.Empty;
        private List<string> _warningMessages = new List<string>();

        #endregion
        #region PFDirectoryStats CTORs

        /// <summary>
        /// For XmlSerializer.
        /// </summary>
        public PFDirectoryStats()
        {
        }

        /// <summary>
        /// Scans folderPath; with getDirectoryTree every subfolder is scanned too. Links to
        /// folders are not followed.
        /// </summary>
        public PFDirectoryStats(string folderPath, bool getDirectoryTree)
        {
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(folderPath);
                if (dirInfo.FullName.Length > Path.GetPathRoot(dirInfo.FullName).Length)
                {
                    dirInfo = new DirectoryInfo(dirInfo.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                }
                GetStats(dirInfo, getDirectoryTree, DateTime.Now, _warningMessages);
            }
            catch (System.Exception e)
            {
                _msg.Length = 0;
                _msg.Append("Unable to read folder ");
                _msg.Append(folderPath);
                _msg.Append(": ");
                _msg.Append(e.Message);
                _errorMessages = _msg.ToString();
            }
        }

        #endregion
        #region PFDirectoryStats Properties

        /// <summary>
        /// The parent folder's full path; empty at the root of a drive or file system.
        /// </summary>
        public string ParentDirectory
        {
            get { return _parentDirectory; }
            set { _parentDirectory = value; }
        }
        public string PathRoot
        {
            get { return _pathRoot; }
            set { _pathRoot = value; }
        }
        /// <summary>
        /// Bytes of this folder's own files.
        /// </summary>
        public long NumBytesInDirectory
        {
            get { return _numBytesInDirectory; }
            set { _numBytesInDirectory = value; }
        }
        public long NumFilesInDirectory
        {
            get { return _numFilesInDirectory; }
            set { _numFilesInDirectory = value; }
        }
        /// <summary>
        /// Direct subfolders only.
        /// </summary>
        public long NumSubdirectoriesInDirectory
        {
            get { return _numSubdirectoriesInDirectory; }
            set { _numSubdirectoriesInDirectory = value; }
        }
        /// <summary>
        /// Bytes of every file in the tree, own files included.
        /// </summary>
        public long NumBytesInDirectoryTree
        {
            get { return _numBytesInDirectoryTree; }
            set { _numBytesInDirectoryTree = value; }
        }
        public long TotalNumFilesInDirectoryTree
        {
            get { return _totalNumFilesInDirectoryTree; }
            set { _totalNumFilesInDirectoryTree = value; }
        }
        /// <summary>
        /// Every folder below this one; the folder itself is not counted.
        /// </summary>
        public long TotalNumSubdirectoriesInDirectoryTree
        {
            get { return _totalNumSubdirectoriesInDirectoryTree; }
            set { _totalNumSubdirectoriesInDirectoryTree = value; }
        }
        public List<PFDirectoryStats> Subdirectories
        {
            get { return _subdirectories; }
            set { _subdirectories = value; }
        }
        public List<PFFileStats> Files
        {
            get { return _files; }
            set { _files = value; }
        }
        public string ErrorMessages
        {
            get { return _errorMessages; }
            set { _errorMessages = value; }
        }
        public List<string> WarningMessages
        {
            get { return _warningMessages; }
            set { _warningMessages = value; }
        }

        #endregion
        #region PFDirectoryStats methods

        /// <summary>
        /// Reads the folder, its files and (with getDirectoryTree) its subfolders. Items that
        /// cannot be read are reported in warningMessages and left out.
        /// </summary>
        private void GetStats(DirectoryInfo dirInfo, bool getDirectoryTree, DateTime statsAsOfDate, List<string> warningMessages)
        {
            SetItemStats(dirInfo, statsAsOfDate);
            _parentDirectory = dirInfo.Parent == null ? string.Empty : dirInfo.Parent.FullName;
            _pathRoot = Path.GetPathRoot(dirInfo.FullName);

            FileInfo[] fileInfos = dirInfo.GetFiles();
            DirectoryInfo[] subdirInfos = dirInfo.GetDirectories();
            Array.Sort(fileInfos, delegate (FileInfo a, FileInfo b) { return String.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase); });
            Array.Sort(subdirInfos, delegate (DirectoryInfo a, DirectoryInfo b) { return String.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase); });

            foreach (FileInfo fileInfo in fileInfos)
            {
                try
                {
                    PFFileStats fileStats = new PFFileStats(fileInfo, statsAsOfDate);
                    _files.Add(fileStats);
                    _numBytesInDirectory += fileStats.Size;
                }
                catch (System.Exception e)
                {
                    warningMessages.Add("Unable to read file " + fileInfo.FullName + ": " + e.Message);
                }
            }
            _numFilesInDirectory = _files.Count;
            _numBytesInDirectoryTree = _numBytesInDirectory;
            _totalNumFilesInDirectoryTree = _numFilesInDirectory;

            foreach (DirectoryInfo subdirInfo in subdirInfos)
            {
                if ((subdirInfo.Attributes & FileAttributes.ReparsePoint) != 0)
                {
                    continue;
                }
                if (getDirectoryTree)
                {
                    try
                    {
                        PFDirectoryStats subdirStats = new PFDirectoryStats();
                        subdirStats.GetStats(subdirInfo, true, statsAsOfDate, warningMessages);
                        _subdirectories.Add(subdirStats);
                        _numBytesInDirectoryTree += subdirStats.NumBytesInDirectoryTree;
                        _totalNumFilesInDirectoryTree += subdirStats.TotalNumFilesInDirectoryTree;
                        _totalNumSubdirectoriesInDirectoryTree += subdirStats.TotalNumSubdirectoriesInDirectoryTree;
                    }
                    catch (System.Exception e)
                    {
                        warningMessages.Add("Unable to read folder " + subdirInfo.FullName + ": " + e.Message);
                        continue;
                    }
                }
                _numSubdirectoriesInDirectory++;
                _totalNumSubdirectoriesInDirectoryTree++;
            }
        }

        /// <summary>
        /// Creates or overwrites filePath with the whole tree and every figure.
        /// </summary>
        public void SaveToXmlFile(string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PFDirectoryStats));

            using (TextWriter writer = new StreamWriter(filePath))
            {
                serializer.Serialize(writer, this);
            }
        }

        public static PFDirectoryStats LoadFromXmlFile(string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PFDirectoryStats));

            using (TextReader reader = new StreamReader(filePath))
            {
                return (PFDirectoryStats)serializer.Deserialize(reader);
            }
        }

        #endregion
    }
}
