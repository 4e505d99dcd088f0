/*
 * Every control and menu event on the main window becomes a call on one pfFolderSizeProcessor, and
 * the constructor hands that processor this form. On Load the form reads logging and help-file
 * values from the config file and builds the Recent Files menu. On Shown it picks what to show
 * first, from the command-line argument or from the saved settings. Grid rows become a type and a
 * full path by reading their FolderType and FolderName cells. Recent Files is stored in the user
 * settings as one '|'-separated string, which is rewritten and saved on each open or save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using pfFolderSizeObjects;
using AppGlobals;

namespace pfFolderSize
{
    /// <summary>
    /// The main window. Every user action is handed to one pfFolderSizeProcessor.
    /// </summary>
    public partial class MainForm : Form
    {
        #region MainForm fields

        /// <summary>
        /// The one processor for the window's whole life; every handler below calls this same
        /// instance.
        /// </summary>
        private pfFolderSizeProcessor _processor = new pfFolderSizeProcessor();
        /// <summary>
        /// Kept from the constructor and read only in MainForm_Shown.
        /// </summary>
        private string[] _args;

        #endregion
        #region MainForm CTORs

        /// <summary>
        /// A first argument is a folder to scan when the window opens.
        /// </summary>
        public MainForm(string[] args)
        {
            InitializeComponent();
            _args = args;
            // Set in the constructor, so the processor already has the form before any event
            // handler can call it.
            _processor.Form = this;
        }

        #endregion
        #region Form events

        private void MainForm_Load(object sender, EventArgs e)
        {
            SetLoggingValues();
            SetHelpFileValues();
            InitMruList();
        }

        /// <summary>
        /// Scans the folder argument or, without one, repeats the last operation that the
        /// settings recorded where its path still exists.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            Properties.Settings settings = Properties.Settings.Default;

            // A command-line folder wins over the saved settings. Arguments after the first are
            // ignored.
            if (_args.Length > 0)
            {
                txtFolderPath.Text = _args[0];
                RefreshFolderSize();
            }
            else if (settings.LastStatisticsOperation == "Refresh" && Directory.Exists(settings.LastRefreshPath))
            {
                txtFolderPath.Text = settings.LastRefreshPath;
                RefreshFolderSize();
            }
            else if (settings.LastStatisticsOperation == "FileOpen" && File.Exists(settings.LastFileOpenPath))
            {
                // Calls the processor directly rather than the form's OpenStatisticsFile, so
                // reopening the last file at start does not reorder Recent Files.
                _processor.OpenStatisticsFile(settings.LastFileOpenPath);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                // The dialog starts at the typed path. Choosing a folder only fills the text box;
                // no scan runs until Refresh.
                dlg.SelectedPath = txtFolderPath.Text;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtFolderPath.Text = dlg.SelectedPath;
                }
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshFolderSize();
        }

        private void btnParentFolder_Click(object sender, EventArgs e)
        {
            _processor.ProcessGetParentFolder();
        }

        private void treeviewFolders_AfterSelect(object sender, TreeViewEventArgs e)
        {
            _processor.ProcessTreeViewSelectionChanged();
        }

        private void chkShowDirectoryTreeTotals_CheckedChanged(object sender, EventArgs e)
        {
            _processor.ProcessShowDirectoryTreeTotalsCheckChanged();
        }

        /// <summary>
        /// A double-click on a folder row shows that folder.
        /// </summary>
        internal void tdbgridFolderStats_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header gives RowIndex -1 and is ignored.
            if (e.RowIndex >= 0)
            {
                ItemToProcess item = GetItemToProcess(tdbgridFolderStats.Rows[e.RowIndex]);
                // Double-clicking a File row does nothing; only folders are opened.
                if (item.itemType == enFolderItemType.Folder)
                {
                    _processor.ProcessGridDoubleClick(item.itemPath);
                }
            }
        }

        /// <summary>
        /// One selected row goes to DeleteItem, several to DeleteMultipleItems.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection rows = tdbgridFolderStats.SelectedRows;

            // With no rows selected, neither branch runs and nothing is deleted.
            if (rows.Count == 1)
            {
                ItemToProcess item = GetItemToProcess(rows[0]);
                _processor.DeleteItem(item.itemType, item.itemPath);
            }
            else if (rows.Count > 1)
            {
                ItemToProcess[] items = new ItemToProcess[rows.Count];
                for (int i = 0; i < rows.Count; i++)
                {
                    // Items are filled in the reverse order of SelectedRows: with three selected
                    // rows, items[0] comes from rows[2] and items[2] from rows[0].
                    items[i] = GetItemToProcess(rows[rows.Count - 1 - i]);
                }
                _processor.DeleteMultipleItems(items);
            }
        }

        private ItemToProcess GetItemToProcess(DataGridViewRow row)
        {
            ItemToProcess item = new ItemToProcess();
            // The FolderType cell text must be an enFolderItemType name; any other text makes
            // Enum.Parse throw ArgumentException.
            item.itemType = (enFolderItemType)Enum.Parse(typeof(enFolderItemType), row.Cells["FolderType"].Value.ToString());
            // The path is built from txtSelectedFolder, the folder the grid shows, not from
            // txtFolderPath. For example, "C:\data" and "a.txt" give "C:\data\a.txt".
            item.itemPath = Path.Combine(txtSelectedFolder.Text, row.Cells["FolderName"].Value.ToString());
            return item;
        }

        #endregion
        #region File menu

        private void mnuFileOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "XML Files|*.xml|All Files|*.*";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    OpenStatisticsFile(dlg.FileName);
                }
            }
        }

        private void mnuFileSave_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "XML Files|*.xml|All Files|*.*";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    _processor.SaveStatisticsFile(dlg.FileName);
                    // The file enters Recent Files only if it exists once SaveStatisticsFile
                    // returns.
                    if (File.Exists(dlg.FileName))
                    {
                        AddToMruList(dlg.FileName);
                    }
                }
            }
        }

        private void mnuRecentFile_Click(object sender, EventArgs e)
        {
            // Tag holds the bare path set in InitMruList; the menu text carries the "&n " prefix
            // as well.
            OpenStatisticsFile((string)((ToolStripItem)sender).Tag);
        }

        private void OpenStatisticsFile(string fileName)
        {
            _processor.OpenStatisticsFile(fileName);
            // The file moves to the top of Recent Files once the processor's call returns.
            AddToMruList(fileName);
        }

        private void mnuFilePageSetup_Click(object sender, EventArgs e)
        {
            // Page setup edits the grid's own PrintInfo, which the two print commands below then
            // use.
            _processor.ShowPageSettings(tdbgridFolderStats.PrintInfo);
        }

        private void mnuFilePrinterSettings_Click(object sender, EventArgs e)
        {
            _processor.ShowPrinterSettings();
        }

        private void mnuFilePrintPreview_Click(object sender, EventArgs e)
        {
            // The flags are (preview true, print false) here and (false, true) for Print below.
            _processor.PrintFolderStats(tdbgridFolderStats.PrintInfo, true, false);
        }

        private void mnuFilePrint_Click(object sender, EventArgs e)
        {
            _processor.PrintFolderStats(tdbgridFolderStats.PrintInfo, false, true);
        }

        private void mnuFileExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion
        #region Tools menu

        private string DefaultExportFolder
        {
            // The user's Documents folder. Every export goes there under a fixed file name.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal); }
        }

        private void mnuToolsExportExcelXls_Click(object sender, EventArgs e)
        {
            _processor.ExportToExcel(Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel8, DefaultExportFolder, "pfFolderSizeStats.xls");
        }

        private void mnuToolsExportExcelXlsx_Click(object sender, EventArgs e)
        {
            _processor.ExportToExcel(Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLWorkbook, DefaultExportFolder, "pfFolderSizeStats.xlsx");
        }

        private void mnuToolsExportCsv_Click(object sender, EventArgs e)
        {
            // The separator and line end are passed as strings. The plain-text export below passes
            // empty strings for both and leaves the layout to the processor.
            _processor.ExportToTextFile(",", "\r\n", DefaultExportFolder, "pfFolderSizeStats.csv");
        }

        private void mnuToolsExportText_Click(object sender, EventArgs e)
        {
            _processor.ExportToTextFile("", "", DefaultExportFolder, "pfFolderSizeStats.txt");
        }

        private void mnuToolsExportAccess2003_Click(object sender, EventArgs e)
        {
            _processor.ExportToAccessDatabase(PFDataAccessObjects.AccessVersion.Access2003, DefaultExportFolder, "pfFolderSizeStats.mdb");
        }

        private void mnuToolsExportAccess2007_Click(object sender, EventArgs e)
        {
            _processor.ExportToAccessDatabase(PFDataAccessObjects.AccessVersion.Access2007, DefaultExportFolder, "pfFolderSizeStats.accdb");
        }

        private void mnuToolsExportXml_Click(object sender, EventArgs e)
        {
            _processor.ExportToXmlFile(DefaultExportFolder, "pfFolderSizeStats.xml");
        }

        private void mnuToolsAddContextMenu_Click(object sender, EventArgs e)
        {
            _processor.AddContextMenu();
        }

        private void mnuToolsRemoveContextMenu_Click(object sender, EventArgs e)
        {
            _processor.RemoveContextMenu();
        }

        private void mnuToolsAppSettings_Click(object sender, EventArgs e)
        {
            // Posted, so the menu has closed and let go of the mouse before the processor waits
            // for the settings manager to end.
            this.BeginInvoke(new MethodInvoker(_processor.ShowAppConfigManager));
        }

        #endregion
        #region Methods called by the processor

        /// <summary>
        /// Scans the folder in txtFolderPath, showing the progress message while it runs.
        /// </summary>
        public void RefreshFolderSize()
        {
            // Trimmed so that spaces around the typed path do not reach the processor.
            _processor.FolderToProcess = txtFolderPath.Text.Trim();
            txtRefreshingFolderStatsMessage.Text = _processor.DefaultRefreshMessage;
            txtRefreshingFolderStatsMessage.Visible = true;
            // Repaints at once, so the progress message is on screen before the scan holds the UI
            // thread.
            this.Refresh();

            _processor.Refresh();

            // Reached only after the scan has finished, because Refresh runs on this thread.
            txtRefreshingFolderStatsMessage.Visible = false;
        }

        private int MaxMruListEntries
        {
            get
            {
                int maxEntries;
                // A missing or non-numeric value falls back to 4, so "abc" gives 4. A value of 0
                // leaves Recent Files empty and disabled.
                if (!int.TryParse(AppConfig.GetStringValueFromConfigFile("MaxMruListEntries", "4"), out maxEntries))
                {
                    maxEntries = 4;
                }
                return maxEntries;
            }
        }

        /// <summary>
        /// Rebuilds File > Recent Files from the saved list, newest first, at most
        /// MaxMruListEntries entries.
        /// </summary>
        public void InitMruList()
        {
            // RemoveEmptyEntries makes the default empty setting give no entries, and turns "a||b"
            // into two entries.
            string[] files = Properties.Settings.Default.MruList.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            int maxEntries = MaxMruListEntries;

            mnuFileRecentFiles.DropDownItems.Clear();
            for (int i = 0; i < files.Length && i < maxEntries; i++)
            {
                // For example, "&1 C:\x.xml": the ampersand makes the digit the menu access key.
                ToolStripMenuItem item = new ToolStripMenuItem("&" + (i + 1).ToString() + " " + files[i]);
                item.Tag = files[i];
                item.Click += new EventHandler(this.mnuRecentFile_Click);
                mnuFileRecentFiles.DropDownItems.Add(item);
            }
            // The menu is disabled when no entries were added.
            mnuFileRecentFiles.Enabled = mnuFileRecentFiles.DropDownItems.Count > 0;
        }

        /// <summary>
        /// Puts fileName at the top of the Recent Files list.
        /// </summary>
        private void AddToMruList(string fileName)
        {
            List<string> files = new List<string>(Properties.Settings.Default.MruList.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
            int maxEntries = MaxMruListEntries;

            // Existing entries matching fileName, ignoring case, are removed, so one path appears
            // only once and the newest spelling ends up at the top.
            files.RemoveAll(delegate (string f) { return String.Compare(f, fileName, StringComparison.OrdinalIgnoreCase) == 0; });
            files.Insert(0, fileName);
            if (files.Count > maxEntries)
            {
                // Example: with a maximum of 4 and four other entries, the insert makes 5, and
                // RemoveRange(4, 1) drops the oldest.
                files.RemoveRange(maxEntries, files.Count - maxEntries);
            }
            Properties.Settings.Default.MruList = String.Join("|", files.ToArray());
            // Saved at once, then the menu is rebuilt from the saved string.
            Properties.Settings.Default.Save();
            InitMruList();
        }

        /// <summary>
        /// Reads SaveErrorMessagesToErrorLog and AppLogFileName from the config file.
        /// </summary>
        public void SetLoggingValues()
        {
            // Logging is on only when the trimmed value equals "TRUE" ignoring case; a missing key
            // defaults to on.
            _processor.SaveErrorMessagesToAppLog = AppConfig.GetStringValueFromConfigFile("SaveErrorMessagesToErrorLog", "True").Trim().ToUpper() == "TRUE";
            // The current file name is the default, so it stays unchanged when the key is missing.
            AppMessages.AppLogFilename = AppConfig.GetStringValueFromConfigFile("AppLogFileName", AppMessages.AppLogFilename);
        }

        /// <summary>
        /// The help file named by HelpFileName lies beside the program.
        /// </summary>
        public void SetHelpFileValues()
        {
            // Path.Combine returns HelpFileName alone when that value is an absolute path;
            // otherwise the file is looked for beside the program.
            _processor.HelpFilePath = Path.Combine(AppInfo.CurrentEntryAssemblyDirectory, AppConfig.GetStringValueFromConfigFile("HelpFileName", "pfFolderSize.chm"));
        }

        #endregion
    }
}
