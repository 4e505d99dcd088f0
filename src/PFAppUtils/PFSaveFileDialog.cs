/*
 * Keeps the settings of a save dialog in fields that outlive any one window, copies them into a
 * new SaveFileDialog on each ShowSaveFileDialog call, and writes the chosen path back into
 * FileName only when the user presses OK. The window is made and disposed inside the call, so one
 * instance can be shown again and again, each time starting from the last chosen file.
 */
using System;
using System.Windows.Forms;

namespace PFAppUtils
{
    /// <summary>
    /// Asks for the path of a file to save through a SaveFileDialog set up from its properties.
    /// </summary>
    public class PFSaveFileDialog
    {
        #region PFSaveFileDialog property fields

        private string _initialDirectory = string.Empty;
        private string _fileName = string.Empty;
        private string _filter = string.Empty;
        /// <summary>
        /// FilterIndex counts from 1, so the default picks the first description and pattern pair
        /// of the Filter string.
        /// </summary>
        private int _filterIndex = 1;
        private bool _showCreatePrompt = false;
        private bool _showOverwritePrompt = true;

        #endregion
        #region PFSaveFileDialog Properties

        public string InitialDirectory
        {
            get { return _initialDirectory; }
            set { _initialDirectory = value; }
        }
        /// <summary>
        /// The suggested file name; after OK, the chosen path.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        public string Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }
        public int FilterIndex
        {
            get { return _filterIndex; }
            set { _filterIndex = value; }
        }
        public bool ShowCreatePrompt
        {
            get { return _showCreatePrompt; }
            set { _showCreatePrompt = value; }
        }
        public bool ShowOverwritePrompt
        {
            get { return _showOverwritePrompt; }
            set { _showOverwritePrompt = value; }
        }

        #endregion
        #region PFSaveFileDialog methods

        public DialogResult ShowSaveFileDialog()
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.InitialDirectory = _initialDirectory;
                dlg.FileName = _fileName;
                dlg.Filter = _filter;
                dlg.FilterIndex = _filterIndex;
                dlg.CreatePrompt = _showCreatePrompt;
                dlg.OverwritePrompt = _showOverwritePrompt;

                // ShowDialog blocks until the window closes; a Cancel leaves FileName as it was
                // before the call, so callers check the result before using the path.
                DialogResult result = dlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    _fileName = dlg.FileName;
                }
                return result;
            }
        }

        #endregion
    }
}
