/*
 * Scans a root folder for size statistics on a worker thread and projects the resulting tree of
 * directory stats onto the main form's folder tree, summary text boxes and grid table. That tree
 * is held in _directoryStats and filled by Refresh or OpenStatisticsFile. The navigation,
 * printing, saving and export methods all read it, and most methods also write straight to
 * controls on the form assigned through Form. Navigation looks a folder up in the tree by path,
 * flattens it into a summary plus an item list, and redraws the form. Deletes, exports to Excel,
 * delimited text, Access or XML, and helper-program launches build on the same tree and form.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Drawing.Printing;
using System.Data;
using pfFolderSizeObjects;
using PFTextFiles;
using PFAppUtils;
using PFDataAccessObjects;
using PFProcessObjects;
namespace pfFolderSize
{
    /// <summary>
    /// The constructor only seeds printer settings. The caller must assign Form before any method
    /// that touches controls can run.
    /// </summary>
    public class pfFolderSizeProcessor
    {
        // Private variables
        private bool _getStatsFromOSFinished = false;
        /// <summary>
        /// Main form. It is read for the root path (txtFolderPath), the shown folder
        /// (txtSelectedFolder) and the totals checkbox, and written for summary text, tree nodes
        /// and the FolderStatsTable grid data. It is null until Form is set.
        /// </summary>
        private MainForm _frm;
        /// <summary>
        /// Root of the scanned stats tree; every folder shown is looked up inside it by path. It is
        /// null while a Refresh scan is under way and before the first Refresh or file open.
        /// </summary>
        private PFFileSystemObjects.PFDirectoryStats _directoryStats;
        /// <summary>
        /// Shared buffer for user-facing messages in this class. Each use starts by setting Length
        /// to 0, so a message never carries text left over from an earlier one.
        /// </summary>
        private StringBuilder _msg = new StringBuilder();
        /// <summary>
        /// Separate buffer for the fixed-width report text built by GetTitleText and GetReportText,
        /// kept apart from _msg.
        /// </summary>
        private StringBuilder _str = new StringBuilder();
        /// <summary>
        /// Printer choice shared by the dialogs and grid printing. It is seeded in InitInstance,
        /// replaced when the user confirms ShowPrinterSettings, and copied into the grid's page
        /// settings in PrintFolderStats.
        /// </summary>
        private PrinterSettings _currentPrinterSettings = new PrinterSettings();
        /// <summary>
        /// Root folder of the last completed Refresh. If the next Refresh uses the same root, the
        /// previously shown subfolder is shown again instead of the root.
        /// </summary>
        private string _previousFolderToProcess = string.Empty;
        /// <summary>
        /// Folder last shown in the grid, recorded after each grid fill. The delete methods point
        /// it at the parent when the shown folder is deleted. Empty means Refresh falls back to the
        /// root.
        /// </summary>
        private string _previousSelectedFolder = string.Empty;
        /// <summary>
        /// Root folder that Refresh scans; the caller sets it through FolderToProcess before
        /// calling Refresh.
        /// </summary>
        private string _folderToProcess = string.Empty;
        /// <summary>
        /// Passed straight into the PFDirectoryStats constructor when scanning; defaults to true.
        /// </summary>
        private bool _getDirectoryTree = true;
        /// <summary>
        /// Prefix of the progress text shown while Refresh waits. It is also the text restored to
        /// the status box after opening, deleting or exporting.
        /// </summary>
        private string _defaultRefreshMessage = "Refreshing folder size stats for root folder.";
        /// <summary>
        /// Second argument to DisplayErrorMessage in most catch blocks; PrintFolderStats passes
        /// false whatever this holds.
        /// </summary>
        private bool _saveErrorMessagesToAppLog = true;
        /// <summary>
        /// File name looked for in the entry assembly's folder by AddContextMenu and
        /// RemoveContextMenu, before they fall back to the ContextMenuSetupAppPath config value.
        /// </summary>
        private string _setupExplorerContextMenuExe = "SetupExplorerContextMenu.exe";
        /// <summary>
        /// File name looked for beside the entry assembly by ShowAppConfigManager before it falls
        /// back to a config value.
        /// </summary>
        private string _appConfigManagerExe = "pfAppConfigManager.exe";
        /// <summary>
        /// Passed as the second quoted argument when ShowAppConfigManager launches its helper;
        /// empty unless the caller sets HelpFilePath.
        /// </summary>
        private string _helpFilePath = string.Empty;

        // Constructors

        public pfFolderSizeProcessor()
        {
            InitInstance();
        }


        /// <summary>
        /// Replaces the field's initial PrinterSettings with the one a new PrintDialog exposes, so
        /// the first print uses the settings the print dialog would show.
        /// </summary>
        private void InitInstance()
        {
            PrintDialog prtDlgForm = new PrintDialog();
            _currentPrinterSettings = prtDlgForm.PrinterSettings;
        }

        /// <summary>
        /// Must be assigned before Refresh, navigation, printing, deleting or opening a file, since
        /// all of them touch controls on this form.
        /// </summary>
        public MainForm Form
        {
            get { return _frm; }
            set { _frm = value; }
        }

        /// <summary>
        /// Root folder for the next Refresh, which rejects a blank or nonexistent path before
        /// scanning.
        /// </summary>
        public string FolderToProcess
        {
            get { return _folderToProcess; }
            set { _folderToProcess = value; }
        }


        /// <summary>
        /// Exposes the same tree as _directoryStats. GetFolderStatsList searches from this
        /// property, so assigning it changes which tree navigation reads.
        /// </summary>
        public PFFileSystemObjects.PFDirectoryStats DirectoryStats
        {
            get { return _directoryStats; }
            set { _directoryStats = value; }
        }

        /// <summary>
        /// Forwarded to the stats scan as its second constructor argument; set it before Refresh
        /// for it to take effect.
        /// </summary>
        public bool GetDirectoryTree
        {
            get { return _getDirectoryTree; }
            set { _getDirectoryTree = value; }
        }

        public bool SaveErrorMessagesToAppLog
        {
            get { return _saveErrorMessagesToAppLog; }
            set { _saveErrorMessagesToAppLog = value; }
        }

        public string DefaultRefreshMessage
        {
            get { return _defaultRefreshMessage; }
            set { _defaultRefreshMessage = value; }
        }

        public string HelpFilePath
        {
            get { return _helpFilePath; }
            set { _helpFilePath = value; }
        }

        /// <summary>
        /// Rescans FolderToProcess and rebuilds the whole form from the new tree. The scan runs on
        /// a worker thread while this thread polls a completion flag. The method then picks which
        /// folder to show, refills the tree, grid and summary, reselects the tree node and saves
        /// the refresh path to user settings. A blank or missing folder shows a message and leaves
        /// the form untouched. Any exception in these steps is shown with the folder name, and the
        /// method returns normally.
        /// </summary>
        public void Refresh()
        {

            pfFolderStatsList folderStatsList = null;

            // Refresh the Folder Statistics and retrieve the folder statistics list
            try
            {
                // Because of Trim, a path of only spaces counts as no root folder and takes the
                // warning branch.
                if (_folderToProcess.Trim().Length > 0)
                {
                    if (Directory.Exists(_folderToProcess))
                    {
                        // Drops the old tree before the scan starts, so _directoryStats stays null
                        // until the worker's constructor call returns and assigns the new tree.
                        if (_directoryStats != null)
                        {
                            _directoryStats = null;
                        }

                        // Start time meter for information purposes
                        PFTimers.Stopwatch tmr = new PFTimers.Stopwatch();
                        tmr.ShowMilliseconds = false;
                        // The worker runs GetDirectoryStatsFromOS, which writes _directoryStats
                        // and then sets the completion flag that the loop below polls.
                        Thread workerThread = new Thread(this.GetDirectoryStatsFromOS);
                        // Cleared before the thread starts, so the loop cannot see a true value
                        // left over from an earlier refresh.
                        _getStatsFromOSFinished = false;
                        tmr.Start();

                        workerThread.Start();

                        // wait while getting directory statistics.
                        while (!_getStatsFromOSFinished)
                        {
                            // The sleep comes before each check, so even a scan that finishes at
                            // once is noticed only after about two seconds, and the elapsed time
                            // shown advances in about two-second steps.
                            Thread.Sleep(2000);
                            // The status box shows the default prefix, then ': Elapsed time: ',
                            // then the stopwatch's formatted time without milliseconds because
                            // ShowMilliseconds is false.
                            _frm.txtRefreshingFolderStatsMessage.Text = this.DefaultRefreshMessage + ": Elapsed time: " + tmr.FormattedElapsedTime;
                            _frm.txtRefreshingFolderStatsMessage.Enabled = true;
                            _frm.txtRefreshingFolderStatsMessage.Refresh();
                            // These explicit repaints are the only redraws the form gets while
                            // this thread sleeps and polls.
                            _frm.Refresh();
                        }

                        tmr.Stop();
                        workerThread = null;
                        tmr = null;

                        // Get the updated folder statistics.
                        if (_folderToProcess == _previousFolderToProcess && _previousSelectedFolder != string.Empty)
                        {
                            // Reached when the root matches the last refresh and a shown subfolder
                            // is on record; that subfolder is reopened. For example, refreshing
                            // root C:\Data again while C:\Data\Logs was shown returns to Logs. If
                            // that path is no longer in the new tree, GetFolderStatsList throws
                            // and the catch below reports it before the tree is rebuilt.
                            folderStatsList = GetFolderStatsList(_previousSelectedFolder);
                        }
                        else
                        {
                            folderStatsList = GetFolderStatsList(_folderToProcess);
                        }
                    }
                    else
                    {
                        // A path that does not exist shows an error and returns before any scan;
                        // the previous tree and form contents stay as they were.
                        _msg.Length = 0;
                        _msg.Append("Unable to find folder: ");
                        _msg.Append(_folderToProcess);

                        AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString());
                        return;
                    }
                }
                else
                {
                    // A blank root gives a warning only, with no scan and no settings change.
                    _msg.Length = 0;
                    _msg.Append("No root folder specified.");
                    AppGlobals.AppMessages.DisplayWarningMessage(_msg.ToString());
                    return;
                }

                // Reset the current tree view.
                RefreshDirectoryTreeList();

                // Update folder statistics on the screen.
                if (folderStatsList != null)
                {
                    // The tree is rebuilt before the grid so that ResetTreeViewSelection below can
                    // find the node for the folder just shown.
                    ShowFolderStatsOnMainForm(folderStatsList);
                }

                // Reset the tree view selection.
                ResetTreeViewSelection();

                // Recorded only after the display steps succeed, so a failed refresh does not
                // count as the previous root for the next one.
                _previousFolderToProcess = _folderToProcess;

                // Save the the arguments that were used last time.
                Properties.Settings.Default["LastStatisticsOperation"] = "Refresh";
                // Refresh and file open each save their own path and reset the other's path
                // setting to its default, so only the last operation's path is kept.
                Properties.Settings.Default["LastRefreshPath"] = _folderToProcess;
                Properties.Settings.Default["LastFileOpenPath"] = Properties.Settings.Default.Properties["LastFileOpenPath"].DefaultValue;

                Properties.Settings.Default.Save();

            }
            catch (System.Exception e)
            {
                // Any failure in the lookup, redraw or settings save lands here. The form may be
                // left partly updated, for example with the tree rebuilt but the grid not.
                _msg.Length = 0;
                _msg.Append("Attempt to refresh statistics for ");
                _msg.Append(_folderToProcess);
                _msg.Append(" failed.");
                _msg.Append(Environment.NewLine);
                _msg.Append("Error message: ");
                _msg.Append(Environment.NewLine);
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);
            }
        }


        /// <summary>
        /// Worker-thread body for Refresh. It builds the new tree, reports any error and warning
        /// text from it, and only then sets the flag Refresh waits on, so Refresh continues after
        /// those messages have been shown.
        /// </summary>
        private void GetDirectoryStatsFromOS()
        {
            // Constructing PFDirectoryStats with the root path and the tree option yields the
            // stats tree; the field receives it only when the constructor returns.
            _directoryStats = new PFFileSystemObjects.PFDirectoryStats(_folderToProcess, _getDirectoryTree);

            // ErrorMessages is tested by Length and shown as one string, while WarningMessages is
            // a list that is joined below, one entry per line.
            if (_directoryStats.ErrorMessages.Length > 0)
            {
                AppGlobals.AppMessages.DisplayErrorMessage(_directoryStats.ErrorMessages);
            }
            if (_directoryStats.WarningMessages.Count > 0)
            {
                // For example, two warnings give 'Warning messages:' followed by each warning on
                // its own line.
                _msg.Length = 0;
                _msg.Append("Warning messages:");
                _msg.Append(Environment.NewLine);
                for (int i = 0; i < _directoryStats.WarningMessages.Count; i++)
                {
                    _msg.Append(_directoryStats.WarningMessages[i]);
                    _msg.Append(Environment.NewLine);
                }

                AppGlobals.AppMessages.DisplayWarningMessage(_msg.ToString());
            }

            // This must stay the last step: Refresh leaves its polling loop as soon as the flag is
            // true and then reads _directoryStats.
            _getStatsFromOSFinished = true;

        }

        /// <summary>
        /// Finds folderPath in the current tree and flattens it into a summary of that folder plus
        /// one item per direct subfolder and file, with subfolders first. It throws when the path
        /// is not in the tree, so callers either catch that or let it propagate. Parent paths
        /// depend on the root shown in txtFolderPath, so that box must hold the tree's root before
        /// this is called.
        /// </summary>
        public pfFolderStatsList GetFolderStatsList(string folderPath)
        {
            pfFolderStatsList statsList = new pfFolderStatsList();

            // The search starts at the root of the current tree; paths match case-insensitively,
            // with or without a trailing backslash.
            PFFileSystemObjects.PFDirectoryStats directoryStats = GetDirectoryStats(folderPath, DirectoryStats);
            StringBuilder attr = new StringBuilder();

            // Not found means the path lies outside the loaded tree; the exception message names
            // the path.
            if (directoryStats == null)
            {
                _msg.Length = 0;
                _msg.Append("Unable to find statistics for folder ");
                _msg.Append(folderPath);
                throw new System.Exception(_msg.ToString());
            }




            // The summary copies both the direct counts and the whole-tree totals, so the display
            // can switch between them without another lookup.
            statsList.FolderSummary.StatsAsOfDate = directoryStats.StatsAsOfDate;
            statsList.FolderSummary.FullFolderPath = directoryStats.FullName;
            statsList.FolderSummary.FolderName = directoryStats.Name;
            statsList.FolderSummary.NumBytesInDirectory = directoryStats.NumBytesInDirectory;
            statsList.FolderSummary.NumBytesInDirectoryTree = directoryStats.NumBytesInDirectoryTree;
            statsList.FolderSummary.NumFilesInDirectory = directoryStats.NumFilesInDirectory;
            statsList.FolderSummary.NumSubdirectoriesInDirectory = directoryStats.NumSubdirectoriesInDirectory;
            statsList.FolderSummary.TotalNumFilesInDirectoryTree = directoryStats.TotalNumFilesInDirectoryTree;
            statsList.FolderSummary.TotalNumSubdirectoriesInDirectoryTree = directoryStats.TotalNumSubdirectoriesInDirectoryTree;
            statsList.FolderSummary.DateCreated = directoryStats.CreationTimeUtc;
            statsList.FolderSummary.DateLastModified = directoryStats.LastModifiedTimeUtc;



            // The attribute code is always four characters in R, S, H, A order, with a space for
            // each attribute not set. For example, a read-only folder ready to archive gives 'R
            // A'. The display later strips the spaces.
            attr.Length = 0;

            if (directoryStats.IsReadOnly)
            {
                attr.Append("R");
            }
            else
            {
                attr.Append(" ");
            }
            if (directoryStats.IsSystemFile)
            {
                attr.Append("S");
            }
            else
            {
                attr.Append(" ");
            }
            if (directoryStats.IsHidden)
            {
                attr.Append("H");
            }
            else
            {
                attr.Append(" ");
            }
            if (directoryStats.IsReadyToArchive)
            {
                attr.Append("A");
            }
            else
            {
                attr.Append(" ");
            }

            statsList.FolderSummary.FolderAttributes = attr.ToString();

            // Get folder path to parent folder
            // When we are displaying stats for the root folder then there are no parents.
            if (PFFileSystemObjects.PFDirectory.FolderNamesAreEqual(directoryStats.FullName.ToUpper(), _frm.txtFolderPath.Text.ToUpper()))
            {
                // When the listed folder is the root (compared through FolderNamesAreEqual on
                // upper-cased paths), it reports an empty parent path.
                statsList.FolderSummary.ParentFolderPath = String.Empty;
            }
            else
            {
                // Any other folder's parent comes from DirectoryInfo.Parent on its full path; for
                // example, C:\Data\Logs gives C:\Data.
                DirectoryInfo dirInfo = new DirectoryInfo(directoryStats.FullName);
                DirectoryInfo parentFolder = dirInfo.Parent;
                statsList.FolderSummary.ParentFolderPath = parentFolder.FullName;
            }

            // One folder item is added per direct subfolder, in the order the stats tree holds
            // them.
            foreach (PFFileSystemObjects.PFDirectoryStats subdirectory in directoryStats.Subdirectories)
            {
                pfFolderItem itm = new pfFolderItem();
                itm.FolderItemType = enFolderItemType.Folder;
                itm.StatsAsOfDate = subdirectory.StatsAsOfDate;
                itm.FolderPath = subdirectory.FullName;
                itm.ItemName = subdirectory.Name;
                itm.DateCreated = subdirectory.CreationTimeUtc;
                itm.DateLastModified = subdirectory.LastModifiedTimeUtc;
                // Folder items carry the subfolder's whole-tree byte total, so a folder row in the
                // grid shows everything beneath it whatever the totals checkbox says.
                itm.NumBytes = subdirectory.NumBytesInDirectoryTree;

                attr.Length = 0;

                if (subdirectory.IsReadOnly)
                {
                    attr.Append("R");
                }
                else
                {
                    attr.Append(" ");
                }
                if (subdirectory.IsSystemFile)
                {
                    attr.Append("S");
                }
                else
                {
                    attr.Append(" ");
                }
                if (subdirectory.IsHidden)
                {
                    attr.Append("H");
                }
                else
                {
                    attr.Append(" ");
                }
                if (subdirectory.IsReadyToArchive)
                {
                    attr.Append("A");
                }
                else
                {
                    attr.Append(" ");
                }

                itm.ItemAttributes = attr.ToString();

                
                
                // Get folder path to parent folder
                // When we are displaying stats for the root folder then there are no parents.
                if (PFFileSystemObjects.PFDirectory.FolderNamesAreEqual(directoryStats.FullName.ToUpper(), _frm.txtFolderPath.Text.ToUpper()))
                {
                    // This test looks at the folder being listed, not the subfolder. Items listed
                    // under the root get an empty parent path; items under any other folder get
                    // the listed folder as parent.
                    itm.FolderPathParent = String.Empty;
                }
                else
                {
                    // Directory.GetParent on the subfolder's full path, which for these items is
                    // the folder being listed.
                    DirectoryInfo parentFolder = Directory.GetParent(subdirectory.FullName);
                    itm.FolderPathParent = parentFolder.FullName;
                }


                statsList.FolderItems.Add(itm);
            }

            // File items follow all folder items, so the grid lists subfolders first and files
            // after.
            foreach (PFFileSystemObjects.PFFileStats fileInDir in directoryStats.Files)
            {
                pfFolderItem itm = new pfFolderItem();
                itm.FolderItemType = enFolderItemType.File;
                itm.StatsAsOfDate = fileInDir.StatsAsOfDate;
                itm.FolderPath = fileInDir.FullName;
                itm.ItemName = fileInDir.Name;
                itm.DateCreated = fileInDir.CreationTimeUtc;
                itm.DateLastModified = fileInDir.LastModifiedTimeUtc;
                // Files use their own Size; no tree totals apply to them.
                itm.NumBytes = fileInDir.Size;

                attr.Length = 0;

                if (fileInDir.IsReadOnly)
                {
                    attr.Append("R");
                }
                else
                {
                    attr.Append(" ");
                }
                if (fileInDir.IsSystemFile)
                {
                    attr.Append("S");
                }
                else
                {
                    attr.Append(" ");
                }
                if (fileInDir.IsHidden)
                {
                    attr.Append("H");
                }
                else
                {
                    attr.Append(" ");
                }
                if (fileInDir.IsReadyToArchive)
                {
                    attr.Append("A");
                }
                else
                {
                    attr.Append(" ");
                }

                itm.ItemAttributes = attr.ToString();

                statsList.FolderItems.Add(itm);
            }

            // A fresh list is built on every call and nothing is cached, so each navigation
            // rebuilds it from the tree.
            return statsList;
        }


        /// <summary>
        /// Depth-first search of the stats tree for folderPath. It returns the first node whose
        /// full name matches, or null if none does. Both paths are upper-cased and given a trailing
        /// backslash before comparing; for example, 'c:\data\logs' and 'C:\Data\Logs\' both become
        /// 'C:\DATA\LOGS\'. dirEx must not be null.
        /// </summary>
        private PFFileSystemObjects.PFDirectoryStats GetDirectoryStats(string folderPath, PFFileSystemObjects.PFDirectoryStats dirEx)
        {
            string currentFolderPath = dirEx.FullName.ToUpper();
            string lookingForFolderPath = folderPath.ToUpper();
            PFFileSystemObjects.PFDirectoryStats returnValue = null;

            // Ensuring both sides end in a backslash lets 'C:\DATA' match 'C:\DATA\'. A drive root
            // such as 'C:\' already ends with one and is left unchanged.
            if (!currentFolderPath.EndsWith("\\"))
            {
                currentFolderPath = currentFolderPath + "\\";
            }

            if (!lookingForFolderPath.EndsWith("\\"))
            {
                lookingForFolderPath = lookingForFolderPath + "\\";
            }

            if (currentFolderPath == lookingForFolderPath)
            {
                return dirEx;
            }

            // Subfolders are searched in tree order, and the loop stops at the first subtree that
            // returns a node.
            foreach (PFFileSystemObjects.PFDirectoryStats subFolder in dirEx.Subdirectories)
            {
                returnValue = GetDirectoryStats(folderPath, subFolder);
                if (returnValue != null)
                {
                    break;
                }
            }

            return returnValue;

        }

        /// <summary>
        /// Rebuilds the folder tree control from _directoryStats: one root node plus one node per
        /// subfolder at every depth. Each node's Tag holds the folder's full path, which the
        /// selection and lookup code compares against. It requires a loaded tree; Refresh and
        /// OpenStatisticsFile call it after setting one.
        /// </summary>
        public void RefreshDirectoryTreeList()
        {

            PFFileSystemObjects.PFDirectoryStats dirEx;

            dirEx = _directoryStats;

            // Clearing and repainting before the fill lets the user see the emptied tree while a
            // large tree is rebuilt.
            _frm.treeviewFolders.Nodes.Clear();
            _frm.Refresh();

            // Processes pending window messages so the clear and repaint reach the screen before
            // the fill starts.
            System.Windows.Forms.Application.DoEvents();

            System.Windows.Forms.TreeNode tn = _frm.treeviewFolders.Nodes.Add(dirEx.Name);
            // The node text is the short name, while the Tag keeps the full path because several
            // folders can share a name.
            tn.Tag = dirEx.FullName;
            DirTreeListFill(dirEx, tn);
            // Selects the root after filling; ResetTreeViewSelection later moves the selection to
            // the folder actually shown.
            if (_frm.treeviewFolders.Nodes.Count > 0)
            {
                _frm.treeviewFolders.SelectedNode = _frm.treeviewFolders.Nodes[0];
            }
        }

        /// <summary>
        /// Adds a node for each subfolder of dirEx under tn, recursing so every level of the stats
        /// tree gets a node. Nodes keep the tree's subfolder order.
        /// </summary>
        private void DirTreeListFill(PFFileSystemObjects.PFDirectoryStats dirEx, TreeNode tn)
        {
            foreach (PFFileSystemObjects.PFDirectoryStats sdi in dirEx.Subdirectories)
            {
                TreeNode tn_i = tn.Nodes.Add(sdi.Name);
                tn_i.Tag = sdi.FullName;
                // The count check only skips a call that would add nothing.
                if (sdi.Subdirectories.Count > 0)
                {
                    DirTreeListFill(sdi, tn_i);
                }
            }
        }


        

        /// <summary>
        /// Shows one folder: summary boxes first, then the grid's FolderStatsTable refilled with
        /// one row per item. It ends by recording the shown folder in _previousSelectedFolder,
        /// which Refresh uses to return to it.
        /// </summary>
        private void ShowFolderStatsOnMainForm(pfFolderStatsList statsList)
        {
            ShowFolderSummaryStatsOnMainForm(statsList);

            DataTable dt = _frm.folderStatsDataSet.Tables["FolderStatsTable"];

            // Clearing first means the grid never mixes rows from two folders.
            dt.Clear();

            // Fill the data table with the display data
            foreach (pfFolderItem itm in statsList.FolderItems)
            {
                DataRow row = dt.NewRow();

                row["FolderType"] = itm.FolderItemType;
                row["FolderName"] = itm.ItemName;
                row["FolderSize"] = itm.NumBytes;
                // The value is the UTC modification time taken from the stats, formatted with no
                // conversion to local time. It is stored as text in a year-first 24-hour form,
                // whose text order matches time order.
                row["LastModifiedDate"] = itm.DateLastModified.ToString("yyyy/MM/dd HH:mm:ss");
                row["ItemAttributes"] = itm.ItemAttributes;

                dt.Rows.Add(row);

            }

            // AcceptChanges marks all the new rows as unchanged, so the table reports no pending
            // edits after the refill.
            dt.AcceptChanges();

            // Read back from the text box that ShowFolderSummaryStatsOnMainForm just set, so it
            // equals the summary's full folder path.
            _previousSelectedFolder = _frm.txtSelectedFolder.Text;
        }

        /// <summary>
        /// Fills the summary boxes for one folder. The totals checkbox decides whether size and
        /// counts cover the whole subtree or only the folder's direct contents.
        /// </summary>
        private void ShowFolderSummaryStatsOnMainForm(pfFolderStatsList statsList)
        {
            _frm.txtSelectedFolder.Text = statsList.FolderSummary.FullFolderPath;
            if (_frm.chkShowDirectoryTreeTotals.Checked)
            {
                // Numbers use group separators and no decimals; for example, 1234567 bytes shows
                // as '1,234,567' and 0 shows as '0'.
                _frm.txtSizeInBytes.Text = statsList.FolderSummary.NumBytesInDirectoryTree.ToString("#,##0");
                _frm.txtNumberOfSubfolders.Text = statsList.FolderSummary.TotalNumSubdirectoriesInDirectoryTree.ToString("#,##0");
                _frm.txtNumberOfFiles.Text = statsList.FolderSummary.TotalNumFilesInDirectoryTree.ToString("#,##0");
            }
            else
            {
                _frm.txtSizeInBytes.Text = statsList.FolderSummary.NumBytesInDirectory.ToString("#,##0");
                _frm.txtNumberOfSubfolders.Text = statsList.FolderSummary.NumSubdirectoriesInDirectory.ToString("#,##0");
                _frm.txtNumberOfFiles.Text = statsList.FolderSummary.NumFilesInDirectory.ToString("#,##0");
            }

            // The as-of time is shown month first in 24-hour form; it is the scan time stored in
            // the stats.
            _frm.txtCurrentAsOfDate.Text = statsList.FolderSummary.StatsAsOfDate.ToString("MM/dd/yyyy HH:mm:ss");


            // Spaces are removed from the fixed four-character code, so 'R  A' shows as 'RA' and a
            // folder with no attributes shows an empty box.
            _frm.txtFolderAttributes.Text = statsList.FolderSummary.FolderAttributes.Replace(" ", "");


        }

        /// <summary>
        /// Moves the display up one level from the shown folder. It does nothing when nothing is
        /// shown or the shown folder is already the root, which also keeps the parent lookup from
        /// receiving the root's empty parent path. Lookup failures propagate to the caller.
        /// </summary>
        public void ProcessGetParentFolder()
        {
            if (_frm.txtSelectedFolder.Text.Length > 0 && !PFFileSystemObjects.PFDirectory.FolderNamesAreEqual(_frm.txtSelectedFolder.Text.ToUpper(), _frm.txtFolderPath.Text.ToUpper()))
            {
                // The shown folder's list is built only to read its ParentFolderPath.
                pfFolderStatsList statsList = GetFolderStatsList(_frm.txtSelectedFolder.Text);
                if (statsList != null)
                {
                    pfFolderStatsList parentStatsList = GetFolderStatsList(statsList.FolderSummary.ParentFolderPath);
                    // Moves the tree highlight to the parent just shown.
                    ShowFolderStatsOnMainForm(parentStatsList);
                    ResetTreeViewSelection();
                }

            }
        }

        /// <summary>
        /// Refills the grid and summary for the folder whose full path is in the selected tree
        /// node's Tag. It assumes a node is selected.
        /// </summary>
        public void ProcessTreeViewSelectionChanged()
        {
            // Don't process tree view selection changes if the stats are currently displayed for that folder.
            if (_frm.treeviewFolders.SelectedNode.Tag.ToString().ToUpper() != _frm.txtSelectedFolder.Text.ToUpper())
            {
                // The guard above uses a plain upper-cased string comparison rather than
                // FolderNamesAreEqual. A path that differs only by a trailing backslash therefore
                // counts as a different folder and is reloaded.
                pfFolderStatsList statsList = GetFolderStatsList(_frm.treeviewFolders.SelectedNode.Tag.ToString());
                ShowFolderStatsOnMainForm(statsList);
            }
        }

        /// <summary>
        /// Shows the folder passed in, then syncs the tree highlight. A path outside the loaded
        /// tree makes GetFolderStatsList throw to the caller.
        /// </summary>
        public void ProcessGridDoubleClick(string folderPath)
        {
            // Note: The double click event of the grid calls this method with the folder path when the user double clicks
            //       on a folder in the grid.

            // Display the statistics for the folder that was selected in the grid.
            pfFolderStatsList statsList = GetFolderStatsList(folderPath);
            ShowFolderStatsOnMainForm(statsList);

            // reset which node is selected in the Tree View.
            ResetTreeViewSelection();

        }

        /// <summary>
        /// Only the summary boxes depend on the checkbox, so the grid is left as it is.
        /// </summary>
        public void ProcessShowDirectoryTreeTotalsCheckChanged()
        {
            // Update the selected folder display stats section when the checkbox is changed.
            if (_frm.txtSelectedFolder.Text.Trim().Length > 0)
            {
                // Looks the folder up from the selected tree node rather than the summary box.
                // These are normally the same folder once ResetTreeViewSelection has highlighted
                // it.
                pfFolderStatsList statsList = GetFolderStatsList(_frm.treeviewFolders.SelectedNode.Tag.ToString());
                ShowFolderSummaryStatsOnMainForm(statsList);
            }
        }

        /// <summary>
        /// Highlights, expands and focuses the tree node whose Tag matches the shown folder in
        /// txtSelectedFolder. The tree needs at least one node. If no node matches, the current
        /// selection stays.
        /// </summary>
        private void ResetTreeViewSelection()
        {
            TreeNode foundNode = null;

            // Find the tree node for the folder that is being displayed
            if (PFFileSystemObjects.PFDirectory.FolderNamesAreEqual(_frm.treeviewFolders.Nodes[0].Tag.ToString(), _frm.txtSelectedFolder.Text))
            {
                // The root is checked on its own because FindNodeInTreeView only examines
                // descendants of the node it is given.
                foundNode = _frm.treeviewFolders.Nodes[0];
            }
            else
            {
                foundNode = FindNodeInTreeView(_frm.treeviewFolders.Nodes[0]);
            }


            // If a node was found then select it.
            if (foundNode != null)
            {
                // Expanding shows the folder's children in the tree, and Select gives the tree
                // control focus so the highlight is visible.
                _frm.treeviewFolders.SelectedNode = foundNode;
                _frm.treeviewFolders.SelectedNode.Expand();
                _frm.treeviewFolders.Select();
            }
        }

        /// <summary>
        /// Depth-first search below tn for the node whose Tag matches txtSelectedFolder. Each child
        /// is tested before its own descendants, and the first match ends the search. It returns
        /// null when no descendant matches.
        /// </summary>
        private TreeNode FindNodeInTreeView(TreeNode tn)
        {
            TreeNode returnValue = null;
            foreach (TreeNode currentNode in tn.Nodes)
            {

                if (PFFileSystemObjects.PFDirectory.FolderNamesAreEqual(currentNode.Tag.ToString(), _frm.txtSelectedFolder.Text))
                {
                    returnValue = currentNode;
                    break;
                }

                returnValue = FindNodeInTreeView(currentNode);
                if (returnValue != null)
                {
                    break;
                }
            }

            return returnValue;
        }


        /// <summary>
        /// Opens page setup seeded with the grid's print page settings. The result is written back
        /// only when the user presses OK; Cancel leaves the settings as they were.
        /// </summary>
        public void ShowPageSettings(C1.Win.C1TrueDBGrid.PrintInfo printInfo)
        {
            PageSetupDialog _pageSetupDialog = new PageSetupDialog();
            // Show page setup dialog
            _pageSetupDialog.PageSettings = printInfo.PageSettings;
            if (_pageSetupDialog.ShowDialog() == DialogResult.OK)
            {
                printInfo.PageSettings = _pageSetupDialog.PageSettings;
            }
        }

        /// <summary>
        /// Lets the user pick a printer, starting from the stored settings. The choice is kept only
        /// on OK, and the dialog result is returned so the caller can tell which button was
        /// pressed.
        /// </summary>
        public DialogResult ShowPrinterSettings()
        {

            PrintDialog prtDlgform = new PrintDialog();

            // Show print settings dialog
            prtDlgform.PrinterSettings = _currentPrinterSettings;
            DialogResult returnValue = prtDlgform.ShowDialog();
            if (returnValue == DialogResult.OK)
            {
                _currentPrinterSettings = prtDlgform.PrinterSettings;
            }

            return returnValue;
        }

        /// <summary>
        /// Prints or previews the grid with a header describing the shown folder and a footer with
        /// page text and print time. The header follows the totals checkbox, as the summary boxes
        /// do. Header and footer heights come from measuring their text in the same font the grid
        /// prints them in. Errors are shown without writing to the app log, and the cursor is
        /// restored either way.
        /// </summary>
        public void PrintFolderStats(C1.Win.C1TrueDBGrid.PrintInfo printInfo, bool preview, bool showPrintDialog)
        {
            Cursor curCursor = Cursor.Current;

            StringBuilder rptHeader = new StringBuilder();
            StringBuilder rptFooter = new StringBuilder();
            string folderName = string.Empty;
            pfFolderStatsList folderStats = null;

            // Print the grid
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Fetched again from the tree so the header uses the same stats as the shown
                // folder.
                folderStats = GetFolderStatsList(_frm.txtSelectedFolder.Text);

                rptHeader.Length = 0;

                // Labels are padded to the same width so the values line up in the fixed-width
                // header font.
                rptHeader.Append("Folder Path:                ");
                // Backslashes become forward slashes, and paths longer than 65 characters are cut
                // to their first 65; for example, a 70-character path loses its last 5 characters.
                folderName = _frm.txtSelectedFolder.Text.Replace("\\", "/");
                if (folderName.Length > 65)
                {
                    folderName = folderName.Substring(0, 65);
                }
                rptHeader.Append(folderName);
                rptHeader.Append(Environment.NewLine);

                rptHeader.Append("Computer name:              ");
                rptHeader.Append(Environment.MachineName);
                rptHeader.Append(Environment.NewLine);

                rptHeader.Append(Environment.NewLine);

                rptHeader.Append("Stats Current As of:        ");
                rptHeader.Append(folderStats.FolderSummary.StatsAsOfDate.ToString("MM/dd/yyyy HH:mm:ss"));
                rptHeader.Append(Environment.NewLine);
                if (_frm.chkShowDirectoryTreeTotals.Checked)
                {
                    rptHeader.Append("Total Bytes in Folder Tree: ");
                    rptHeader.Append(folderStats.FolderSummary.NumBytesInDirectoryTree.ToString("#,##0"));
                    rptHeader.Append(Environment.NewLine);
                    
                    rptHeader.Append("Total SubFolder Count:      ");
                    rptHeader.Append(folderStats.FolderSummary.TotalNumSubdirectoriesInDirectoryTree.ToString("#,##0"));
                    rptHeader.Append(Environment.NewLine);

                    rptHeader.Append("Total File Count:           ");
                    rptHeader.Append(folderStats.FolderSummary.TotalNumFilesInDirectoryTree.ToString("#,##0"));
                    rptHeader.Append(Environment.NewLine);
                }
                else
                {
                    rptHeader.Append("Current Folder Bytes:       ");
                    rptHeader.Append( folderStats.FolderSummary.NumBytesInDirectory.ToString("#,##0"));
                    rptHeader.Append(Environment.NewLine);

                    rptHeader.Append("Current Subfolder Count:    ");
                    rptHeader.Append(folderStats.FolderSummary.NumSubdirectoriesInDirectory.ToString("#,##0"));
                    rptHeader.Append(Environment.NewLine);

                    rptHeader.Append("Current Folder File Count:  ");
                    rptHeader.Append(folderStats.FolderSummary.NumFilesInDirectory.ToString("#,##0"));
                    rptHeader.Append(Environment.NewLine);
                }

                // The attributes line is added only when at least one attribute is set, since an
                // all-space code trims to nothing.
                if (folderStats.FolderSummary.FolderAttributes.Trim().Length > 0)
                {
                    rptHeader.Append("Folder Attributes:          ");
                    rptHeader.Append( folderStats.FolderSummary.FolderAttributes.Replace(" ", ""));
                    rptHeader.Append(Environment.NewLine);
                }




                // Two blank lines end the header, and they count toward its measured height.
                rptHeader.Append(Environment.NewLine);
                rptHeader.Append(Environment.NewLine);


                // need to find out how much vertical space to reserve for header and footer.
                Graphics gr = this._frm.tdbgridFolderStats.CreateGraphics();
                // A fixed-width font used both for measuring and for the printed header and
                // footer, so the measured height matches what is printed.
                Font fnt = new System.Drawing.Font("Lucida Console", 10);
                // The height is measured on a Graphics taken from the grid control; the cast to
                // int below drops the fraction.
                SizeF sf = gr.MeasureString(rptHeader.ToString(), fnt);

                // Print any special header lines here
                printInfo.PageHeader = rptHeader.ToString();
                printInfo.PageHeaderHeight = (int)sf.Height;
                printInfo.PageHeaderStyle.Font = fnt;

                printInfo.GridLines = C1.Win.C1TrueDBGrid.PrintInfo.GridLinesEnum.All;


                rptFooter.Length = 0;
                rptFooter.Append(Environment.NewLine);
                // The doubled backslashes leave a literal backslash before p and before P in the
                // footer text handed to the grid.
                rptFooter.Append("Page \\p of \\P");
                rptFooter.Append(Environment.NewLine);
                rptFooter.Append("pfFolderSize Detail Report");
                rptFooter.Append(Environment.NewLine);
                // The 'f' format gives the full date with short time in the current culture. This
                // is the print time, not the scan time.
                rptFooter.Append(DateTime.Now.ToString("f"));

                SizeF sf1 = gr.MeasureString(rptFooter.ToString(), fnt);
                // The Graphics is disposed once both measurements are done; the font stays alive
                // until printing finishes.
                gr.Dispose();

                printInfo.PageFooterStyle.HorizontalAlignment = C1.Win.C1TrueDBGrid.AlignHorzEnum.Center;
                printInfo.PageFooter = rptFooter.ToString();
                printInfo.PageFooterHeight = (int)sf1.Height;
                printInfo.PageFooterStyle.Font = fnt;
                // Applies the printer chosen through ShowPrinterSettings.
                printInfo.PageSettings.PrinterSettings = _currentPrinterSettings;


                // preview selects the on-screen preview instead of sending the grid to the
                // printer.
                if (preview)
                {
                    printInfo.PrintPreview();
                }
                else
                {
                    printInfo.Print();
                }
                fnt.Dispose();

            }
            catch (System.Exception e)
            {
                // Passing false means print errors are not written to the app log, whatever
                // SaveErrorMessagesToAppLog holds.
                _msg.Length = 0;
                _msg.Append("Error while printing folder statistics.");
                _msg.Append(Environment.NewLine);
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), false);
            }
            finally
            {
                Cursor.Current = curCursor;
            }
        }


        /// <summary>
        /// Builds a plain-text title block for the folder. It contains the path, then the tree-wide
        /// bytes, as-of time, folder count and file count right-aligned to 20 characters, then the
        /// attributes if any, then a column heading line for the item text. It overwrites the
        /// shared _str buffer.
        /// </summary>
        private string GetTitleText(pfFolderStatsList statsList)
        {
            string returnValue = string.Empty;

            _str.Length = 0;
            _str.Append("Folder Path:  ");
            _str.Append( statsList.FolderSummary.FullFolderPath);
            _str.Append(Environment.NewLine);
            _str.Append(Environment.NewLine);
            _str.Append("Total Bytes:  ");
            // '###,###,###,##0' groups digits like '#,##0'; for example, 9876543210 gives
            // '9,876,543,210'. RightAlignText then pads the result to 20 characters.
            _str.Append(RightAlignText(statsList.FolderSummary.NumBytesInDirectoryTree.ToString("###,###,###,##0"), 20));
            _str.Append(Environment.NewLine);
            _str.Append("As of Date:   ");
            _str.Append(RightAlignText(statsList.FolderSummary.StatsAsOfDate.ToString("MM/dd/yyyy HH:mm:ss"), 20));
            _str.Append(Environment.NewLine);
            _str.Append("Folder Count: ");
            _str.Append(RightAlignText(statsList.FolderSummary.TotalNumSubdirectoriesInDirectoryTree.ToString("###,###,###,##0"), 20));
            _str.Append(Environment.NewLine);
            _str.Append("File Count:   ");
            _str.Append(RightAlignText(statsList.FolderSummary.TotalNumFilesInDirectoryTree.ToString("###,###,###,##0"), 20));
            _str.Append(Environment.NewLine);

            if (statsList.FolderSummary.FolderAttributes.Trim().Length > 0)
            {
                _str.Append("Attributes:   ");
                _str.Append(RightAlignText(statsList.FolderSummary.FolderAttributes, 20));
                _str.Append(Environment.NewLine);
            }
            _str.Append(Environment.NewLine);

            // The trailing line break plus a space starts the next line indented by one character.
            _str.Append("Type   Name                                          Size       Date Modified  Attrb");
            _str.Append(Environment.NewLine + " ");

            returnValue = _str.ToString();

            return returnValue;
        }

        /// <summary>
        /// Builds one fixed-width text line per folder item: type padded to 7, name cut or padded
        /// to exactly 35, size right-aligned to 15, modified time to 20 and attributes to 7. That
        /// gives 84 characters before the line break. It clears _str first, which it shares with
        /// GetTitleText.
        /// </summary>
        private string GetReportText(pfFolderStatsList statsList)
        {
            string returnValue = string.Empty;

            _str.Length = 0;


            for (int i = 0; i <= statsList.FolderItems.Count - 1; i++)
            {
                _str.Append(LeftAlignText(statsList.FolderItems[i].FolderItemType.ToString(), 7));
                // Padding to 35 first guarantees the string is long enough for Substring(0, 35),
                // which then truncates longer names; for example, a 40-character name keeps its
                // first 35 characters.
                _str.Append(LeftAlignText(statsList.FolderItems[i].ItemName, 35).Substring(0, 35));
                _str.Append(RightAlignText(statsList.FolderItems[i].NumBytes.ToString("#,##0"), 15));
                _str.Append(RightAlignText(statsList.FolderItems[i].DateLastModified.ToString("MM/dd/yyyy HH:mm:ss"), 20));
                // The attribute code keeps its internal spaces here, so 'R  A' is right-aligned as
                // four characters in a field of 7.
                _str.Append(RightAlignText(statsList.FolderItems[i].ItemAttributes, 7));
                _str.Append(Environment.NewLine);
            }

            returnValue = _str.ToString();

            return returnValue;
        }



        // Right align the character string into a string which will be set to maxSize characters.
        private string RightAlignText(string value, int maxSize)
        {
            string returnValue = string.Empty;

            string result = string.Empty;
            int paddingSize = 0;

            result = value;


            // Zero or negative padding means the value is already maxSize or longer, and it is
            // then returned unchanged rather than truncated. For example, '1,234' with maxSize 20
            // gets 15 leading spaces, while a 25-character value stays at 25.
            paddingSize = maxSize - result.Length;

            if (paddingSize > 0)
            {
                result = new string(' ', paddingSize) + result;
            }

            returnValue = result;

            return returnValue;


        }

        // Left align the character string into a string which will be set to maxSize characters.
        private string LeftAlignText(string value, int maxSize)
        {
            string returnValue = string.Empty;

            string result = string.Empty;
            int paddingSize = 0;

            result = value;

            // Same rule as RightAlignText, but spaces are added after the value. Longer values are
            // not shortened, which is why GetReportText applies its own Substring.
            paddingSize = maxSize - result.Length;

            if (paddingSize > 0)
            {
                result = result + new string(' ', paddingSize);
            }

            returnValue = result;

            return returnValue;


        }


        /// <summary>
        /// Writes the whole current tree to fileName through the tree's own XML save. With no tree
        /// loaded, the call writes nothing and shows nothing. Failures are shown with the root and
        /// file names.
        /// </summary>
        public void SaveStatisticsFile(string fileName)
        {


            Cursor curCursor = Cursor.Current;

            try
            {
                Cursor.Current = Cursors.WaitCursor;


                if (_directoryStats != null)
                {
                    _directoryStats.SaveToXmlFile(fileName);

                }

            }
            catch (System.Exception e)
            {
                _msg.Length = 0;
                _msg.Append("Attempt to save statistics for ");
                _msg.Append(_directoryStats.FullName);
                _msg.Append(" to ");
                _msg.Append(fileName);
                _msg.Append(Environment.NewLine);
                _msg.Append("Error message: ");
                _msg.Append(Environment.NewLine);
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);

            }
            finally
            {
                Cursor.Current = curCursor;
            }


        }

        /// <summary>
        /// Replaces the current tree with one loaded from a saved XML stats file and redraws the
        /// form from it, showing the loaded root. No folder is scanned. The file path is saved to
        /// user settings as the last operation.
        /// </summary>
        public void OpenStatisticsFile(string fileName)
        {

            PFFileSystemObjects.PFDirectoryStats directoryStats = null;
            pfFolderStatsList folderStatsList = null;
            Cursor curCursor = Cursor.Current;


            try
            {

                // The status box shows which file is loading while the form is cleared and the
                // file is read.
                _frm.txtRefreshingFolderStatsMessage.Text = "Reloading folder size statistics from " + fileName;
                _frm.txtRefreshingFolderStatsMessage.Visible = true;
                // The root box is blanked first, so if loading fails the form is left empty rather
                // than showing the old root without its tree.
                _frm.txtFolderPath.Text = string.Empty;

                ClearStatsFromMainForm();
                _frm.Refresh();

                Cursor.Current = Cursors.WaitCursor;


                // Reads the file with PFDirectoryStats.LoadFromXmlFile; the result becomes the
                // current tree straight away.
                directoryStats = PFFileSystemObjects.PFDirectoryStats.LoadFromXmlFile(fileName);
                _directoryStats = directoryStats;
                // The root box must hold the loaded root before GetFolderStatsList runs, because
                // that comparison decides which folder gets no parent path.
                _frm.txtFolderPath.Text = _directoryStats.FullName;

                // Shows the loaded root itself, not any previously shown subfolder.
                folderStatsList = GetFolderStatsList(_directoryStats.FullName);
                RefreshDirectoryTreeList();
                ShowFolderStatsOnMainForm(folderStatsList);
                ResetTreeViewSelection();

                // Save the the arguments that were used last time.
                Properties.Settings.Default["LastStatisticsOperation"] = "FileOpen";
                // Mirrors Refresh: stores the file path and resets the refresh-path setting to its
                // default.
                Properties.Settings.Default["LastFileOpenPath"] = fileName;
                Properties.Settings.Default["LastRefreshPath"] = Properties.Settings.Default.Properties["LastRefreshPath"].DefaultValue;

                Properties.Settings.Default.Save();
            }
            catch (System.Exception e)
            {
                _msg.Length = 0;
                _msg.Append("Attempt to open statistics file ");
                _msg.Append(fileName);
                _msg.Append(" failed.");
                _msg.Append(Environment.NewLine);
                _msg.Append("Error message: ");
                _msg.Append(Environment.NewLine);
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);

            }
            finally
            {
                // The status box is hidden and reset whether or not loading succeeded.
                Cursor.Current = curCursor;
                _frm.txtRefreshingFolderStatsMessage.Visible = false;
                _frm.txtRefreshingFolderStatsMessage.Text = this.DefaultRefreshMessage;
            }
        }

        /// <summary>
        /// Blanks every summary box, the tree and the grid table; the loaded tree in
        /// _directoryStats is left in place.
        /// </summary>
        public void ClearStatsFromMainForm()
        {
            _frm.txtSelectedFolder.Text = string.Empty;
            _frm.treeviewFolders.Nodes.Clear();
            _frm.txtCurrentAsOfDate.Text = string.Empty;
            _frm.txtFolderAttributes.Text = string.Empty;
            _frm.txtNumberOfFiles.Text = string.Empty;
            _frm.txtNumberOfSubfolders.Text = string.Empty;
            _frm.txtSizeInBytes.Text = string.Empty;

            DataTable dt = _frm.folderStatsDataSet.Tables["FolderStatsTable"];

            dt.Clear();


        }

        /// <summary>
        /// Deletes one file or folder after a Yes/No/Cancel prompt; only Yes deletes. Folders are
        /// removed together with all their contents. After an attempt, successful or not, the
        /// method calls the form's RefreshFolderSize if the root still exists, or clears the form
        /// if it does not.
        /// </summary>
        public void DeleteItem(enFolderItemType itemType, string itemPath)
        {
            try
            {
                _msg.Length = 0;
                _msg.Append("Delete requested for <");
                _msg.Append(itemType.ToString());
                _msg.Append("> ");
                _msg.Append(itemPath);
                _msg.Append(Environment.NewLine);
                _msg.Append(Environment.NewLine);
                _msg.Append("Press Yes to delete the file.");


                DialogResult result = MessageBox.Show(_msg.ToString(), AppGlobals.AppInfo.AssemblyProduct, MessageBoxButtons.YesNoCancel);


                // No and Cancel both leave everything untouched.
                if (result == DialogResult.Yes)
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        _frm.txtRefreshingFolderStatsMessage.Text = "Deleting folder " + itemPath;
                        _frm.txtRefreshingFolderStatsMessage.Visible = true;
                        _frm.Refresh();


                        if (itemType == enFolderItemType.Folder)
                        {
                            // Save the current folder name for folder statistics update if it is deleted.
                            if (itemPath.ToUpper() == _frm.txtSelectedFolder.Text.ToUpper())
                            {
                                // The match is case-insensitive through upper-casing. A path that
                                // differs only by a trailing backslash is treated as another
                                // folder and takes the plain delete branch.
                                pfFolderStatsList folderStatsList = GetFolderStatsList(_frm.txtSelectedFolder.Text);

                                // Passing true deletes the folder's files and subfolders too;
                                // without it, deleting a non-empty folder would fail.
                                System.IO.Directory.Delete(itemPath, true);

                                // Points the next same-root Refresh at the parent instead of the
                                // deleted folder. If the shown folder was the root, its parent
                                // path is empty, and Refresh falls back to the root.
                                _previousSelectedFolder = folderStatsList.FolderSummary.ParentFolderPath;
                            }
                            else
                            {
                                System.IO.Directory.Delete(itemPath, true);
                            }
                        }
                        else
                        {
                            // Files are deleted directly; File.Delete does not throw when the file
                            // is already gone.
                            System.IO.File.Delete(itemPath);
                        }

                    }
                    catch (System.Exception e)
                    {
                        // Delete failures are reported here, and the finally block still refreshes
                        // or clears the form.
                        _msg.Length = 0;
                        _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                        AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);
                    }
                    finally
                    {

                        // If the root still exists, the form's RefreshFolderSize runs. If the root
                        // is gone, for example because the root itself was deleted, the root box
                        // and stats are cleared.
                        if (System.IO.Directory.Exists(_frm.txtFolderPath.Text.Trim()))
                        {
                            _frm.RefreshFolderSize();
                        }
                        else
                        {
                            _frm.txtFolderPath.Text = string.Empty;
                            ClearStatsFromMainForm();
                        }

                        Cursor.Current = Cursors.Default;

                        _frm.txtRefreshingFolderStatsMessage.Visible = false;
                        _frm.txtRefreshingFolderStatsMessage.Text = this.DefaultRefreshMessage;
                        _frm.Refresh();
                    }
                }
            }
            catch (System.Exception e)
            {
                // The outer catch reports anything thrown outside the inner delete block,
                // including exceptions from the refresh in the finally block.
                _msg.Length = 0;
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);
            }

        }

        /// <summary>
        /// Same flow as DeleteItem, for a batch: one prompt lists every item, then items are
        /// deleted in array order. One try surrounds the whole loop, so the first failure stops the
        /// remaining deletes while items already deleted stay deleted. The form is refreshed or
        /// cleared once at the end.
        /// </summary>
        public void DeleteMultipleItems(ItemToProcess[] itemsToProcess)
        {
            try
            {
                _msg.Length = 0;
                _msg.Append("Deletes requested for ");
                _msg.Append(Environment.NewLine);
                // Each item is listed as '<Type> path' on its own line, for example '<Folder>
                // C:\Data\Old'.
                for (int i = 0; i < itemsToProcess.Length; i++)
                {
                    _msg.Append("<");
                    _msg.Append(itemsToProcess[i].itemType.ToString());
                    _msg.Append("> ");
                    _msg.Append(itemsToProcess[i].itemPath);
                    _msg.Append(Environment.NewLine);
                }
                _msg.Append(Environment.NewLine);
                _msg.Append("Press Yes to delete above items.");


                // Only Yes proceeds; No and Cancel delete nothing.
                DialogResult result = MessageBox.Show(_msg.ToString(), AppGlobals.AppInfo.AssemblyProduct, MessageBoxButtons.YesNoCancel);


                if (result == DialogResult.Yes)
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                   

                        for (int i = 0; i < itemsToProcess.Length; i++)
                        {
                            // The status text is updated before each delete so the user can see
                            // which item is in progress.
                            _frm.txtRefreshingFolderStatsMessage.Text = "Deleting folder " + itemsToProcess[i].itemPath;
                            _frm.txtRefreshingFolderStatsMessage.Visible = true;
                            _frm.Refresh();

                            if (itemsToProcess[i].itemType == enFolderItemType.Folder)
                            {
                                // Save the current folder name for folder statistics update if it is deleted.
                                if (itemsToProcess[i].itemPath.ToUpper() == _frm.txtSelectedFolder.Text.ToUpper())
                                {
                                    pfFolderStatsList folderStatsList = GetFolderStatsList(_frm.txtSelectedFolder.Text);

                                    System.IO.Directory.Delete(itemsToProcess[i].itemPath, true);

                                    // Same parent hand-off as in DeleteItem, so the next same-root
                                    // Refresh shows the parent of the deleted folder.
                                    _previousSelectedFolder = folderStatsList.FolderSummary.ParentFolderPath;
                                }
                                else
                                {
                                    System.IO.Directory.Delete(itemsToProcess[i].itemPath, true);
                                }
                            }
                            else
                            {
                                System.IO.File.Delete(itemsToProcess[i].itemPath);
                            }
                        }

                    }
                    catch (System.Exception e)
                    {
                        _msg.Length = 0;
                        _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                        AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);
                    }
                    finally
                    {

                        if (System.IO.Directory.Exists(_frm.txtFolderPath.Text.Trim()))
                        {
                            _frm.RefreshFolderSize();
                        }
                        else
                        {
                            _frm.txtFolderPath.Text = string.Empty;
                            ClearStatsFromMainForm();
                        }

                        Cursor.Current = Cursors.Default;
                        _frm.txtRefreshingFolderStatsMessage.Visible = false;
                        _frm.txtRefreshingFolderStatsMessage.Text = this.DefaultRefreshMessage;
                        _frm.Refresh();
                    }
                }
            }
            catch (System.Exception e)
            {
                _msg.Length = 0;
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);
            }

        }

        /// <summary>
        /// Runs a separate setup program that adds an Explorer context menu entry for this
        /// application, then reports success or the exit code along with any process messages. The
        /// program is looked for beside the entry assembly first, then at the path in the
        /// ContextMenuSetupAppPath config value. If neither exists, an error naming the assembly
        /// folder is shown.
        /// </summary>
        public void AddContextMenu()
        {

            PFProcess p = new PFProcess();

            string assyDir = AppGlobals.AppInfo.CurrentEntryAssemblyDirectory;
            string assyName = AppGlobals.AppInfo.CurrentEntryAssembly;
            string exePath = Path.Combine(assyDir, this._setupExplorerContextMenuExe);
            string personalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The log path handed to the helper is a file in PFApps\Temp under the user's
            // Documents folder.
            string tempAppFolder = Path.Combine(personalFolder, @"PFApps\Temp\");
            string tempLogFile = Path.Combine(tempAppFolder, "SetupExplorerContextMenu.txt");
            bool appFound = false;

            try
            {






                // The arguments are the verb Add, the entry assembly name and the log path, each
                // value quoted so that paths with spaces stay single arguments.
                p.Arguments = @"Add """ + assyName + @""" """ + tempLogFile + @"""";



                // The helper beside the entry assembly takes precedence over the configured path.
                if (File.Exists(exePath))
                {
                    appFound = true;
                    p.WorkingDirectory = assyDir;
                    p.ExecutableToRun = exePath;
                }
                else
                {
                    // The configured path is used only when the helper is missing beside the
                    // assembly. An empty or nonexistent configured path leaves appFound false.
                    string appPath = AppGlobals.AppConfig.GetStringValueFromConfigFile("ContextMenuSetupAppPath", String.Empty);
                    if (appPath.Length > 0)
                    {
                        if (File.Exists(appPath))
                        {
                            appFound = true;
                            p.WorkingDirectory = Path.GetDirectoryName(appPath);
                            p.ExecutableToRun = appPath;
                        }
                        else
                        {
                            appFound = false;
                        }
                    }
                    else
                    {
                        appFound = false;
                    }

                }

                // The thrown exception goes to this method's own catch, which shows it; nothing
                // escapes to the caller.
                if (!appFound)
                {
                    _msg.Length = 0;
                    _msg.Append("Unable to find Context Menu Setup Application in current app folder: ");
                    _msg.Append(assyDir);
                    throw new System.Exception(_msg.ToString());
                }

                // Hidden window and no redirected streams; MaxProcessRunSeconds is set to 30
                // below.
                p.CreateNoWindow = true;
                p.UseShellExecute = true;
                p.WindowStyle = PFProcessWindowStyle.Hidden;
                p.RedirectStandardOutput = false;
                p.RedirectStandardError = false;
                p.RedirectStandardInput = false;
                p.CheckIfProcessWaitingForInput = false;
                p.MaxProcessRunSeconds = 30;

                p.Run();


                _msg.Length = 0;

                // Exit code 0 is treated as success. Any other code is shown, followed by the
                // helper's messages when there are any.
                if (p.ProcessExitCode == 0)
                {
                    _msg.Append("Context menu item added to Windows Explorer.");
                    AppGlobals.AppMessages.DisplayInfoMessage(_msg.ToString());
                }
                else
                {
                    _msg.Append("Context menu item add failed. Exit code is ");
                    _msg.Append(p.ProcessExitCode.ToString());
                    _msg.Append(Environment.NewLine);

                    if (p.ProcessMessages.Length > 0)
                    {
                        _msg.Append(Environment.NewLine);
                        _msg.Append(p.ProcessMessages);
                        _msg.Append(Environment.NewLine);
                    }
                    AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString());
                }



            }
            catch (System.Exception e)
            {
                _msg.Length = 0;
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);
            }
            finally
            {
                p = null;
            }

        }


        /// <summary>
        /// Same lookup, launch and reporting as AddContextMenu, but with the verb Remove so the
        /// helper takes the entry out again.
        /// </summary>
        public void RemoveContextMenu()
        {

            PFProcess p = new PFProcess();

            string assyDir = AppGlobals.AppInfo.CurrentEntryAssemblyDirectory;
            string assyName = AppGlobals.AppInfo.CurrentEntryAssembly;
            string exePath = Path.Combine(assyDir, this._setupExplorerContextMenuExe);
            string personalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string tempAppFolder = Path.Combine(personalFolder, @"PFApps\Temp\");
            string tempLogFile = Path.Combine(tempAppFolder, "SetupExplorerContextMenu.txt");
            bool appFound = false;

            try
            {






                // Only the leading verb differs from AddContextMenu's arguments; the log file path
                // is the same.
                p.Arguments = @"Remove """ + assyName + @""" """ + tempLogFile + @"""";



                if (File.Exists(exePath))
                {
                    appFound = true;
                    p.WorkingDirectory = assyDir;
                    p.ExecutableToRun = exePath;
                }
                else
                {
                    string appPath = AppGlobals.AppConfig.GetStringValueFromConfigFile("ContextMenuSetupAppPath", String.Empty);
                    if (appPath.Length > 0)
                    {
                        if (File.Exists(appPath))
                        {
                            appFound = true;
                            p.WorkingDirectory = Path.GetDirectoryName(appPath);
                            p.ExecutableToRun = appPath;
                        }
                        else
                        {
                            appFound = false;
                        }
                    }
                    else
                    {
                        appFound = false;
                    }

                }

                if (!appFound)
                {
                    _msg.Length = 0;
                    _msg.Append("Unable to find Context Menu Setup Application in current app folder: ");
                    _msg.Append(assyDir);
                    throw new System.Exception(_msg.ToString());
                }

                p.CreateNoWindow = true;
                p.UseShellExecute = true;
                p.WindowStyle = PFProcessWindowStyle.Hidden;
                p.RedirectStandardOutput = false;
                p.RedirectStandardError = false;
                p.RedirectStandardInput = false;
                p.CheckIfProcessWaitingForInput = false;
                p.MaxProcessRunSeconds = 30;

                p.Run();


                _msg.Length = 0;

                // Success and failure reporting mirror AddContextMenu.
                if (p.ProcessExitCode == 0)
                {
                    _msg.Append("Context menu item removed Windows Explorer.");
                    AppGlobals.AppMessages.DisplayInfoMessage(_msg.ToString());
                }
                else
                {
                    _msg.Append("Context menu item remove failed. Exit code is ");
                    _msg.Append(p.ProcessExitCode.ToString());
                    _msg.Append(Environment.NewLine);

                    if (p.ProcessMessages.Length > 0)
                    {
                        _msg.Append(Environment.NewLine);
                        _msg.Append(p.ProcessMessages);
                        _msg.Append(Environment.NewLine);
                    }
                    AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString());
                }



            }
            catch (System.Exception e)
            {
                _msg.Length = 0;
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);
            }
            finally
            {
                p = null;
            }

        }




        /// <summary>
        /// Flattens the whole current tree into a DataTable named DirStats: first a row for the
        /// root, then rows for every subfolder and file below it. All exports build their output
        /// from this table. On error, the message is shown and the table is returned with whatever
        /// rows were added. With no tree loaded, that means columns but no rows.
        /// </summary>
        private DataTable ConvertDirectoryStatsToDataTable()
        {
            DataTable returnValue = new DataTable();

            try
            {

                returnValue.TableName = "DirStats";

                // The schema must exist before any rows, since rows are filled by column name.
                CreateTableSchemaForDirectoryStatsDataTable(returnValue);

                // The root row goes first, so it is row 0 of every export.
                InitDataTableWithRootFolderStats(returnValue);

                // Recursion starts at the root, so the root's direct subfolders and files follow
                // its row.
                FillDataTableFromDirectoryStats(_directoryStats, returnValue);

            }
            catch (System.Exception e)
            {
                _msg.Length = 0;
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);

            }

            return returnValue;
        }


        /// <summary>
        /// Defines the 18 export columns. Their order is the column order in every export, since
        /// exports write values by column index and headings by column name.
        /// </summary>
        private void CreateTableSchemaForDirectoryStatsDataTable(DataTable dt)
        {

            // Type.GetType with a full type name gives the same Type as typeof, for example
            // typeof(DateTime).
            dt.Columns.Add(new System.Data.DataColumn("StatsAsOfDate", Type.GetType("System.DateTime")));
            dt.Columns.Add(new System.Data.DataColumn("ItemType", Type.GetType("System.String")));
            dt.Columns.Add(new System.Data.DataColumn("ItemFolderName", Type.GetType("System.String")));
            dt.Columns.Add(new System.Data.DataColumn("ItemName", Type.GetType("System.String")));
            dt.Columns.Add(new System.Data.DataColumn("FileExtension", Type.GetType("System.String")));
            dt.Columns.Add(new System.Data.DataColumn("ItemSize", Type.GetType("System.Int64")));
            dt.Columns.Add(new System.Data.DataColumn("TotNumFiles", Type.GetType("System.Int64")));
            dt.Columns.Add(new System.Data.DataColumn("TotNumSubfolders", Type.GetType("System.Int64")));
            dt.Columns.Add(new System.Data.DataColumn("ModifiedTime", Type.GetType("System.DateTime")));
            dt.Columns.Add(new System.Data.DataColumn("CreateTime", Type.GetType("System.DateTime")));
            dt.Columns.Add(new System.Data.DataColumn("LastAccessTime", Type.GetType("System.DateTime")));
            dt.Columns.Add(new System.Data.DataColumn("ModifiedTimeUtc", Type.GetType("System.DateTime")));
            dt.Columns.Add(new System.Data.DataColumn("CreateTimeUtc", Type.GetType("System.DateTime")));
            dt.Columns.Add(new System.Data.DataColumn("LastAccessTimeUtc", Type.GetType("System.DateTime")));
            dt.Columns.Add(new System.Data.DataColumn("Attributes", Type.GetType("System.String")));
            dt.Columns.Add(new System.Data.DataColumn("ItemFullName", Type.GetType("System.String")));
            dt.Columns.Add(new System.Data.DataColumn("ItemParentFolder", Type.GetType("System.String")));
            dt.Columns.Add(new System.Data.DataColumn("PathRoot", Type.GetType("System.String")));



        }

        /// <summary>
        /// Adds the single row describing the root folder itself, with whole-tree size and counts.
        /// </summary>
        private void InitDataTableWithRootFolderStats(System.Data.DataTable dt)
        {


            // Uses the same four-character R/S/H/A code as the grid, kept with its spaces in the
            // table.
            StringBuilder attr = new StringBuilder();

            attr.Length = 0;

            if (_directoryStats.IsReadOnly)
            {
                attr.Append("R");
            }
            else
            {
                attr.Append(" ");
            }
            if (_directoryStats.IsSystemFile)
            {
                attr.Append("S");
            }
            else
            {
                attr.Append(" ");
            }
            if (_directoryStats.IsHidden)
            {
                attr.Append("H");
            }
            else
            {
                attr.Append(" ");
            }
            if (_directoryStats.IsReadyToArchive)
            {
                attr.Append("A");
            }
            else
            {
                attr.Append(" ");
            }


            DataRow row = dt.NewRow();

            row["StatsAsOfDate"] = this._directoryStats.StatsAsOfDate;
            row["ItemType"] ="Folder";
            // ItemFolderName is the folder containing the root, ending in a backslash; for
            // example, root C:\Data\Photos gives 'C:\Data\'.
            row["ItemFolderName"] = Path.GetDirectoryName(_directoryStats.FullName) + "\\";
            row["ItemName"] = _directoryStats.Name;
            row["FileExtension"] = string.Empty;
            // The root row uses whole-tree totals: bytes under the root and counts of all files
            // and subfolders beneath it.
            row["ItemSize"] = _directoryStats.NumBytesInDirectoryTree; 
            row["TotNumFiles"] = _directoryStats.TotalNumFilesInDirectoryTree; 
            row["TotNumSubfolders"] = _directoryStats.TotalNumSubdirectoriesInDirectoryTree; 
            // Both local and UTC versions of each timestamp are exported.
            row["ModifiedTime"] = _directoryStats.LastModifiedTime;
            row["CreateTime"] = _directoryStats.CreationTime;
            row["LastAccessTime"] = _directoryStats.LastAccessTime;
            row["ModifiedTimeUtc"] = _directoryStats.LastModifiedTimeUtc;
            row["CreateTimeUtc"] = _directoryStats.CreationTimeUtc;
            row["LastAccessTimeUtc"] = _directoryStats.LastAccessTimeUtc;
            row["Attributes"] = attr.ToString();
            row["ItemFullName"] = _directoryStats.FullName;
            row["ItemParentFolder"] = _directoryStats.ParentDirectory;
            row["PathRoot"] = _directoryStats.PathRoot;


            

            dt.Rows.Add(row);

        }

        /// <summary>
        /// Adds rows for everything below dirstats: its direct subfolders, then its files, then the
        /// same for each subfolder in turn. The result is grouped by folder rather than strictly
        /// depth-first. For example, root A with subfolders B and C writes B, C, then A's files,
        /// then B's contents, then C's contents.
        /// </summary>
        private void FillDataTableFromDirectoryStats(PFFileSystemObjects.PFDirectoryStats dirstats, System.Data.DataTable dt)
        {
            StringBuilder attr = new StringBuilder();

            foreach (PFFileSystemObjects.PFDirectoryStats subDirectory in dirstats.Subdirectories)
            {
                // The attribute buffer is shared by all items in this call, so it is cleared for
                // each one.
                attr.Length = 0;

                if (subDirectory.IsReadOnly)
                {
                    attr.Append("R");
                }
                else
                {
                    attr.Append(" ");
                }
                if (subDirectory.IsSystemFile)
                {
                    attr.Append("S");
                }
                else
                {
                    attr.Append(" ");
                }
                if (subDirectory.IsHidden)
                {
                    attr.Append("H");
                }
                else
                {
                    attr.Append(" ");
                }
                if (subDirectory.IsReadyToArchive)
                {
                    attr.Append("A");
                }
                else
                {
                    attr.Append(" ");
                }


                DataRow row = dt.NewRow();

                row["StatsAsOfDate"] = subDirectory.StatsAsOfDate;
                row["ItemType"] = "Folder";
                row["ItemFolderName"] = Path.GetDirectoryName(subDirectory.FullName) + "\\";
                row["ItemName"] = subDirectory.Name;
                row["FileExtension"] = string.Empty;
                // Subfolder rows carry subtree totals, like the root row.
                row["ItemSize"] = subDirectory.NumBytesInDirectoryTree;
                row["TotNumFiles"] = subDirectory.TotalNumFilesInDirectoryTree;
                row["TotNumSubfolders"] = subDirectory.TotalNumSubdirectoriesInDirectoryTree;
                row["ModifiedTime"] = subDirectory.LastModifiedTime;
                row["CreateTime"] = subDirectory.CreationTime;
                row["LastAccessTime"] = subDirectory.LastAccessTime;
                row["ModifiedTimeUtc"] = subDirectory.LastModifiedTimeUtc;
                row["CreateTimeUtc"] = subDirectory.CreationTimeUtc;
                row["LastAccessTimeUtc"] = subDirectory.LastAccessTimeUtc;
                row["Attributes"] = attr.ToString();
                row["ItemFullName"] = subDirectory.FullName;
                row["ItemParentFolder"] = subDirectory.ParentDirectory;
                row["PathRoot"] = subDirectory.PathRoot;


                dt.Rows.Add(row);

            }

            foreach (PFFileSystemObjects.PFFileStats fileInDir in dirstats.Files)
            {
                attr.Length = 0;

                if (fileInDir.IsReadOnly)
                {
                    attr.Append("R");
                }
                else
                {
                    attr.Append(" ");
                }
                if (fileInDir.IsSystemFile)
                {
                    attr.Append("S");
                }
                else
                {
                    attr.Append(" ");
                }
                if (fileInDir.IsHidden)
                {
                    attr.Append("H");
                }
                else
                {
                    attr.Append(" ");
                }
                if (fileInDir.IsReadyToArchive)
                {
                    attr.Append("A");
                }
                else
                {
                    attr.Append(" ");
                }

                DataRow row = dt.NewRow();

                row["StatsAsOfDate"] = fileInDir.StatsAsOfDate;
                row["ItemType"] = "File";
                // For files, ItemFolderName and ItemParentFolder name the containing folder, and
                // PathRoot comes from the containing folder's values.
                row["ItemFolderName"] = dirstats.FullName + "\\";
                row["ItemName"] = fileInDir.Name;
                row["FileExtension"] = fileInDir.Extension;
                row["ItemSize"] = fileInDir.Size;
                // Files contain no items, so both count columns are 0.
                row["TotNumFiles"] = 0;
                row["TotNumSubfolders"] = 0;
                row["ModifiedTime"] = fileInDir.LastModifiedTime;
                row["CreateTime"] = fileInDir.CreationTime;
                row["LastAccessTime"] = fileInDir.LastAccessTime;
                row["ModifiedTimeUtc"] = fileInDir.LastModifiedTimeUtc;
                row["CreateTimeUtc"] = fileInDir.CreationTimeUtc;
                row["LastAccessTimeUtc"] = fileInDir.LastAccessTimeUtc;
                row["Attributes"] = attr.ToString();
                row["ItemFullName"] = fileInDir.FullName;
                row["ItemParentFolder"] = dirstats.FullName;
                row["PathRoot"] = dirstats.PathRoot;

                dt.Rows.Add(row);


            }

            // Recursion happens only after this level's rows are all added, which produces the
            // grouped order.
            foreach (PFFileSystemObjects.PFDirectoryStats subDir in dirstats.Subdirectories)
            {
                FillDataTableFromDirectoryStats(subDir, dt);
            }

        }



        /// <summary>
        /// Exports the flattened tree to an Excel workbook through Office automation, after the
        /// user picks the output file. Each table column becomes a sheet column with its name in
        /// row 1, and every value is written as text from row 2 down. Cancelling the dialog exports
        /// nothing. Any failure, including Excel not being available, is shown with a stack trace,
        /// and the status box and cursor are restored.
        /// </summary>
        public void ExportToExcel(Microsoft.Office.Interop.Excel.XlFileFormat fileFormat, string defaultExportFolder, string defaultOutputFilename)
        {

            string outputFile = string.Empty;
            DataTable dt = null;

            PFAppUtils.PFSaveFileDialog saveFileDlg = new PFAppUtils.PFSaveFileDialog();
            DialogResult result = DialogResult.None;
            Cursor curCursor = Cursor.Current;
            try
            {
                saveFileDlg.InitialDirectory = defaultExportFolder;


                // xlExcel8 is offered as .xls; any other format is offered with the .xlsx filter.
                if (fileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel8)
                {
                    saveFileDlg.FileName = defaultOutputFilename;
                    saveFileDlg.Filter = "XLS Files|*.xls|All Files|*.*";
                }
                else
                {
                    saveFileDlg.FileName = defaultOutputFilename;
                    saveFileDlg.Filter = "XLSX Files|*.xlsx|All Files|*.*";
                }


                saveFileDlg.FilterIndex = 1;
                saveFileDlg.ShowCreatePrompt = false;
                saveFileDlg.ShowOverwritePrompt = true;


                result = saveFileDlg.ShowSaveFileDialog();

                if (result == DialogResult.OK)
                {
                    outputFile = saveFileDlg.FileName;

                    Cursor.Current = Cursors.WaitCursor;

                    _frm.txtRefreshingFolderStatsMessage.Text = "Exporting root folder stats to Excel file: " + outputFile;
                    _frm.txtRefreshingFolderStatsMessage.Visible = true;
                    _frm.Refresh();
                    // The table is built only after the user confirms a file, so cancelling costs
                    // nothing.
                    dt = ConvertDirectoryStatsToDataTable();

                    Microsoft.Office.Interop.Excel.Application xlsApp;
                    // Creates the Excel application object from its COM class id and casts it to
                    // the interop Application interface.
                    xlsApp = (Microsoft.Office.Interop.Excel.Application)System.Activator.CreateInstance(System.Type.GetTypeFromCLSID(new System.Guid("00024500-0000-0000-C000-000000000046")));

                    // Missing.Value leaves the template argument unset, so a default blank
                    // workbook is added; it becomes the active workbook saved below.
                    xlsApp.Workbooks.Add(System.Reflection.Missing.Value);

                    // Set width of columns

                    xlsApp.Columns.ColumnWidth = 30;

                    // Set the column names
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        // Excel cells are 1-based, so table column i goes to sheet column i + 1,
                        // and the headings fill row 1.
                        xlsApp.Cells[1, i + 1] = dt.Columns[i].ColumnName;
                    }

                    //Set the data
                    for (int y = 0; y < dt.Rows.Count; y++)
                    {
                        for (int x = 0; x < dt.Columns.Count; x++)
                        {
                            DataRow dr = dt.Rows[y];

                            // Table row y goes to sheet row y + 2, below the heading row; for
                            // example, the root row (y = 0) lands in row 2. Values are passed as
                            // strings, so numbers and dates arrive as text. Each cell is a
                            // separate automation call, 18 per table row.
                            xlsApp.Cells[y + 2, x + 1] = dr[x].ToString();
                        }
                    }

                    
                    // The save dialog has already confirmed overwriting, so any existing file is
                    // removed before SaveAs writes the new one.
                    if (File.Exists(outputFile))
                    {
                        File.Delete(outputFile);
                    }
                    xlsApp.ActiveWorkbook.SaveAs(outputFile, fileFormat, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                    // Closes the Excel instance started above once the workbook is saved.
                    xlsApp.Quit();
                }
            }

            catch (System.Exception e)
            {
                _msg.Length = 0;
                _msg.Append("Export failed. Excel 2007 or later must be installed on this system for exports to work.");
                _msg.Append(Environment.NewLine);
                _msg.Append("Error Message: ");
                _msg.Append(Environment.NewLine);
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessageWithStackTrace(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);
            }
            finally
            {
                Cursor.Current = curCursor;
                _frm.txtRefreshingFolderStatsMessage.Text = this._defaultRefreshMessage;
                _frm.txtRefreshingFolderStatsMessage.Visible = false;
                _frm.Refresh();
            }

        }

        /// <summary>
        /// Exports the flattened tree to a delimited text file. The delimiter and line ending come
        /// from the caller, or, when eol is empty, from a prompt that also asks whether to include
        /// column headings. Cancelling the prompt or the save dialog writes nothing. Each table row
        /// becomes one line, with values written as their ToString text.
        /// </summary>
        public void ExportToTextFile(string colDelimiter, string eol, string defaultExportFolder, string defaultOutputFilename)
        {
            PFTextFiles.PFDataDelimitersPrompt delimPromptForm = new PFDataDelimitersPrompt();
            string outputFile = string.Empty;


            string tabDelim = string.Empty;
            string lineTerm = string.Empty;
            bool includeColHdr = true;
            PFTextFiles.PFTextFile txtFile = null;
            PFTextFiles.PFDelimitedDataLine delimLine = null;
            DataTable dt = null;

            PFAppUtils.PFSaveFileDialog saveFileDlg = new PFAppUtils.PFSaveFileDialog();
            DialogResult result = DialogResult.None;
            Cursor curCursor = Cursor.Current;

            try
            {
                // tabDelim is still empty at this point, so only eol decides whether the prompt is
                // shown. An empty eol always prompts and ignores colDelimiter.
                if (tabDelim == string.Empty && eol == string.Empty)
                {
                    if (delimPromptForm.ShowDialog() != DialogResult.OK)
                    {
                        delimPromptForm.Close();
                        // Returning here still runs the finally block, which restores the cursor.
                        return;
                    }

                    tabDelim = delimPromptForm.ColumnDelimiter;
                    lineTerm = delimPromptForm.LineTerminator;
                    includeColHdr = delimPromptForm.IncludeColumnHeadersInOutput;
                    delimPromptForm.Close();
                }
                else
                {
                    // Caller-supplied values skip the prompt, and column headings stay on because
                    // includeColHdr keeps its initial value of true.
                    tabDelim = colDelimiter;
                    lineTerm = eol;

                }
                saveFileDlg.InitialDirectory = defaultExportFolder;
                // A comma delimiter offers .csv as the first filter; any other delimiter offers
                // text file types.
                if (tabDelim == ",")
                {
                    saveFileDlg.FileName = defaultOutputFilename;
                    saveFileDlg.Filter = "Csv Files|*.csv|Text Files|*.txt;*.tab;*.dat|All Files|*.*";
                }
                else
                {
                    saveFileDlg.FileName = defaultOutputFilename; 
                    saveFileDlg.Filter = "Text Files|*.txt;*.tab;*.dat|All Files|*.*";
                }
                saveFileDlg.FilterIndex = 1;
                saveFileDlg.ShowCreatePrompt = false;
                saveFileDlg.ShowOverwritePrompt = true;


                result = saveFileDlg.ShowSaveFileDialog();

                if (result == DialogResult.OK)
                {
                    outputFile = saveFileDlg.FileName;

                    Cursor.Current = Cursors.WaitCursor;



                    dt = ConvertDirectoryStatsToDataTable();

                    txtFile = new PFTextFiles.PFTextFile(outputFile, PFFileOpenOperation.OpenFileForWrite);

                    // One line object, sized to the table's column count, is reused; its column
                    // data is overwritten for each row.
                    delimLine = new PFTextFiles.PFDelimitedDataLine(dt.Columns.Count);
                    delimLine.ColumnSeparator = tabDelim;
                    delimLine.LineTerminator = lineTerm;
                    delimLine.ColumnNamesOnFirstLine = includeColHdr;

                    // Set column names
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        // Column definitions take the table's column names in index order,
                        // matching the index order used for the data below.
                        delimLine.SetColumnDefinition(i, dt.Columns[i].ColumnName);

                    }

                    // Write the header line if specified
                    txtFile.WriteData(delimLine.OutputColumnNames());

                    for (int y = 0; y < dt.Rows.Count; y++)
                    {
                        for (int x = 0; x < dt.Columns.Count; x++)
                        {
                            DataRow dr = dt.Rows[y];
                            // Values are set by column index, so they follow the same order as the
                            // table schema.
                            delimLine.SetColumnData(x, dr[x].ToString());

                        }

                        // One output line per table row, starting with the root row.
                        txtFile.WriteData(delimLine.OutputColumnData());
                    }

                    txtFile.CloseFile();

                }
            }
            catch (System.Exception e)
            {
                _msg.Length = 0;
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);
            }
            finally
            {
                // Also reached after an exception, so a partly written file gets closed.
                if (txtFile != null)
                {
                    txtFile.CloseFile();
                }
                // Restore current cursor.
                Cursor.Current = curCursor;
            }
        }

        /// <summary>
        /// Exports the flattened tree to a new Access database file. The user picks the file, any
        /// existing file is deleted, a new database is created for the chosen version, and a table
        /// is created from the DataTable's schema and filled from its rows. Only Access2003 (.mdb)
        /// and Access2007 (.accdb) are accepted; any other version raises an error that is shown to
        /// the user.
        /// </summary>
        public void ExportToAccessDatabase(PFDataAccessObjects.AccessVersion accver, string defaultExportFolder, string defaultOutputFilename)
        {
            PFDataAccessObjects.PFMsAccess ac = null;
            string outputFile = string.Empty;
            DataTable dt = null;

            PFAppUtils.PFSaveFileDialog saveFileDlg = new PFAppUtils.PFSaveFileDialog();
            DialogResult result = DialogResult.None;
            Cursor curCursor = Cursor.Current;

            try
            {
                saveFileDlg.InitialDirectory = defaultExportFolder;
                if (accver == PFDataAccessObjects.AccessVersion.Access2003)
                {
                    saveFileDlg.FileName = defaultOutputFilename;
                    saveFileDlg.Filter = "Access Files|*.mdb|All Files|*.*";
                }
                else if (accver == PFDataAccessObjects.AccessVersion.Access2007)
                {
                    saveFileDlg.FileName = defaultOutputFilename;
                    saveFileDlg.Filter = "Access Files|*.accdb|All Files|*.*";
                }
                else
                {
                    _msg.Length = 0;
                    _msg.Append("Invalid access version specified: ");
                    _msg.Append(accver.ToString());
                    throw new System.Exception(_msg.ToString());
                }
                 saveFileDlg.FilterIndex = 1;
                saveFileDlg.ShowCreatePrompt = false;
                saveFileDlg.ShowOverwritePrompt = true;


                result = saveFileDlg.ShowSaveFileDialog();

                if (result == DialogResult.OK)
                {
                    outputFile = saveFileDlg.FileName;

                    Cursor.Current = Cursors.WaitCursor;



                    dt = ConvertDirectoryStatsToDataTable();

                    if (File.Exists(outputFile))
                    {
                        File.Delete(outputFile);
                    }

                    // Creates an empty database of the requested version at outputFile before it
                    // is opened for the table and data.
                    PFDataAccessObjects.PFMsAccess.CreateDatabase(outputFile, accver, false, "Admin", "");

                    ac = new PFDataAccessObjects.PFMsAccess(outputFile);

                    // The table is created from the DataTable's schema, so its columns follow the
                    // 18 export columns.
                    ac.CreateTable(dt);

                    // Access2003 files are opened with the Jet 4 OLE DB provider and all others
                    // with the ACE provider, matching the .mdb and .accdb choice above.
                    ac.OleDbProvider = (accver == PFDataAccessObjects.AccessVersion.Access2003) ? PFAccessOleDbProvider.Jet4OleDbProvider : PFAccessOleDbProvider.AceOleDbProvider;

                    ac.OpenConnection();
                    // Rows are copied from the DataTable while the connection is open, and the
                    // connection is closed straight after.
                    ac.ImportDataFromDataTable(dt);
                    ac.CloseConnection();

                    ac = null;
                    GC.Collect();
                }
            }
            catch (System.Exception e)
            {
                _msg.Length = 0;
                _msg.Append("Export failed. Access 2007 or later must be installed on this system for exports to work.");
                _msg.Append(Environment.NewLine);
                _msg.Append("Error Message: ");
                _msg.Append(Environment.NewLine);
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessageWithStackTrace(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);
            }
            finally
            {

                // Runs after a failure part-way through and closes the connection if the failure
                // left it open.
                if (ac != null)
                {

                    if (ac.IsConnected)
                    {
                        ac.CloseConnection();
                    }
                    ac = null;
                    GC.Collect();
                }

                Cursor.Current = curCursor;
            }
        }


        /// <summary>
        /// Writes the flattened tree's DataTable, schema included, to an XML file chosen by the
        /// user. An existing file is replaced after the dialog's overwrite prompt. Cancelling
        /// writes nothing, and failures are shown.
        /// </summary>
        public void ExportToXmlFile(string defaultExportFolder, string defaultOutputFilename)
        {
            string outputFile = string.Empty;
            PFDataAccessObjects.PFDataExporter de = new PFDataExporter();
            DataTable dt = null;

            PFAppUtils.PFSaveFileDialog saveFileDlg = new PFAppUtils.PFSaveFileDialog();
            DialogResult result = DialogResult.None;
            Cursor curCursor = Cursor.Current;

            try
            {
                saveFileDlg.InitialDirectory = defaultExportFolder;
                saveFileDlg.FileName = defaultOutputFilename;
                saveFileDlg.Filter = "XML Files|*.xml|All Files|*.*";
                saveFileDlg.FilterIndex = 1;
                saveFileDlg.ShowCreatePrompt = false;
                saveFileDlg.ShowOverwritePrompt = true;


                result = saveFileDlg.ShowSaveFileDialog();

                if (result == DialogResult.OK)
                {
                    outputFile = saveFileDlg.FileName;

                    Cursor.Current = Cursors.WaitCursor;

                    dt = ConvertDirectoryStatsToDataTable();

                    if (File.Exists(outputFile))
                    {
                        File.Delete(outputFile);
                    }

                    // The schema is written with the data, so the column types travel with the
                    // file.
                    de.ExportDataTableWithSchemaToXmlFile(dt, outputFile);
                }
            }
            catch (System.Exception e)
            {
                _msg.Length = 0;
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);
            }
            finally
            {
                // Restore current cursor.
                Cursor.Current = curCursor;
            }
        }


        


        /// <summary>
        /// Launches a separate settings-editor program for this application. Once Run returns, it
        /// reloads the appSettings section and has the form re-read its recent-file list, logging
        /// and help values. The program is found beside the entry assembly or through the
        /// appConfigManagerpPath config value; if neither exists, an error is shown.
        /// </summary>
        public void ShowAppConfigManager()
        {
        

            PFProcess p = new PFProcess();

            string assyDir = AppGlobals.AppInfo.CurrentEntryAssemblyDirectory;
            string assyName = AppGlobals.AppInfo.CurrentEntryAssembly;
            string exePath = Path.Combine(assyDir, this._appConfigManagerExe);
            string personalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            bool appFound = false;

            try
            {

                // Three quoted arguments: the entry assembly name, the help file path and a fixed
                // title text. An empty HelpFilePath passes an empty quoted argument.
                p.Arguments = "\"" + assyName + "\" \"" + this._helpFilePath + "\" \"Change an Application Setting\"";

                if (File.Exists(exePath))
                {
                    appFound = true;
                    p.WorkingDirectory = assyDir;
                    p.ExecutableToRun = exePath;
                }
                else
                {
                    string appPath = AppGlobals.AppConfig.GetStringValueFromConfigFile("appConfigManagerpPath", String.Empty);
                    if (appPath.Length > 0)
                    {
                        if (File.Exists(appPath))
                        {
                            appFound = true;
                            p.WorkingDirectory = Path.GetDirectoryName(appPath);
                            p.ExecutableToRun = appPath;
                        }
                        else
                        {
                            appFound = false;
                        }
                    }
                    else
                    {
                        appFound = false;
                    }

                }

                if (!appFound)
                {
                    _msg.Length = 0;
                    _msg.Append("Unable to find Application Configuration Manager Application in current app folder: ");
                    _msg.Append(assyDir);
                    throw new System.Exception(_msg.ToString());
                }

                p.CreateNoWindow = true;
                p.UseShellExecute = true;
                // Shown in a normal window, unlike the hidden context menu helper, and with
                // MaxProcessRunSeconds 0 where that helper uses 30.
                p.WindowStyle = PFProcessWindowStyle.Normal;
                p.RedirectStandardOutput = false;
                p.RedirectStandardError = false;
                p.RedirectStandardInput = false;
                p.CheckIfProcessWaitingForInput = false;
                p.MaxProcessRunSeconds = 0;

                p.Run();

                // RefreshSection makes the next read of appSettings go to the config file on disk,
                // so settings the helper saved are seen by the form's reload calls below.
                System.Configuration.ConfigurationManager.RefreshSection("appSettings");

                // These three reloads depend on the refreshed section, so they must follow
                // RefreshSection.
                _frm.InitMruList();
                _frm.SetLoggingValues();
                _frm.SetHelpFileValues();
                _frm.Focus();
                _frm.Refresh();


            }
            catch (System.Exception e)
            {
                _msg.Length = 0;
                _msg.Append(AppGlobals.AppMessages.FormatErrorMessage(e));
                AppGlobals.AppMessages.DisplayErrorMessage(_msg.ToString(), _saveErrorMessagesToAppLog);
            }
            finally
            {
                p = null;
            }

        }

    }
}
