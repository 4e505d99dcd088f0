using System;
using System.IO;

namespace PFTextFiles
{
    /// <summary>
    /// How a PFTextFile opens its file.
    /// </summary>
    public enum PFFileOpenOperation
    {
        OpenFileForWrite
    }

    /// <summary>
    /// A text file written piece by piece.
    /// </summary>
    public class PFTextFile
    {
        #region PFTextFile property fields

        private StreamWriter _writer = null;

        #endregion
        #region PFTextFile CTORs

        /// <summary>
        /// OpenFileForWrite creates or overwrites filePath.
        /// </summary>
        public PFTextFile(string filePath, PFFileOpenOperation operation)
        {
            _writer = new StreamWriter(filePath, false);
        }

        #endregion
        #region PFTextFile methods

        /// <summary>
        /// Writes the text exactly as given; a line terminator must come with it.
        /// </summary>
        public void WriteData(string data)
        {
            _writer.Write(data);
        }

        public void CloseFile()
        {
            _writer.Close();
        }

        #endregion
    }
}
