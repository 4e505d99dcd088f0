namespace pfFolderSize
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem("&File");
            this.mnuFileOpen = new System.Windows.Forms.ToolStripMenuItem("&Open Statistics File...");
            this.mnuFileSave = new System.Windows.Forms.ToolStripMenuItem("&Save Statistics File...");
            this.mnuFileRecentFiles = new System.Windows.Forms.ToolStripMenuItem("Recent &Files");
            this.mnuFilePageSetup = new System.Windows.Forms.ToolStripMenuItem("Page Set&up...");
            this.mnuFilePrinterSettings = new System.Windows.Forms.ToolStripMenuItem("Printer Se&ttings...");
            this.mnuFilePrintPreview = new System.Windows.Forms.ToolStripMenuItem("Print Pre&view");
            this.mnuFilePrint = new System.Windows.Forms.ToolStripMenuItem("&Print");
            this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem("E&xit");
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem("&Tools");
            this.mnuToolsExportExcelXls = new System.Windows.Forms.ToolStripMenuItem("Export to Excel (.xls)...");
            this.mnuToolsExportExcelXlsx = new System.Windows.Forms.ToolStripMenuItem("Export to Excel (.xlsx)...");
            this.mnuToolsExportCsv = new System.Windows.Forms.ToolStripMenuItem("Export to CSV File...");
            this.mnuToolsExportText = new System.Windows.Forms.ToolStripMenuItem("Export to Text File...");
            this.mnuToolsExportAccess2003 = new System.Windows.Forms.ToolStripMenuItem("Export to Access 2003 (.mdb)...");
            this.mnuToolsExportAccess2007 = new System.Windows.Forms.ToolStripMenuItem("Export to Access 2007 (.accdb)...");
            this.mnuToolsExportXml = new System.Windows.Forms.ToolStripMenuItem("Export to XML File...");
            this.mnuToolsAddContextMenu = new System.Windows.Forms.ToolStripMenuItem("Add Explorer Context Menu");
            this.mnuToolsRemoveContextMenu = new System.Windows.Forms.ToolStripMenuItem("Remove Explorer Context Menu");
            this.mnuToolsAppSettings = new System.Windows.Forms.ToolStripMenuItem("Application &Settings...");
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblFolderPath = new System.Windows.Forms.Label();
            this.txtFolderPath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.txtRefreshingFolderStatsMessage = new System.Windows.Forms.TextBox();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.treeviewFolders = new System.Windows.Forms.TreeView();
            this.pnlSummary = new System.Windows.Forms.Panel();
            this.lblSelectedFolder = new System.Windows.Forms.Label();
            this.txtSelectedFolder = new System.Windows.Forms.TextBox();
            this.lblSizeInBytes = new System.Windows.Forms.Label();
            this.txtSizeInBytes = new System.Windows.Forms.TextBox();
            this.lblNumberOfSubfolders = new System.Windows.Forms.Label();
            this.txtNumberOfSubfolders = new System.Windows.Forms.TextBox();
            this.lblNumberOfFiles = new System.Windows.Forms.Label();
            this.txtNumberOfFiles = new System.Windows.Forms.TextBox();
            this.lblCurrentAsOfDate = new System.Windows.Forms.Label();
            this.txtCurrentAsOfDate = new System.Windows.Forms.TextBox();
            this.lblFolderAttributes = new System.Windows.Forms.Label();
            this.txtFolderAttributes = new System.Windows.Forms.TextBox();
            this.chkShowDirectoryTreeTotals = new System.Windows.Forms.CheckBox();
            this.btnParentFolder = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.tdbgridFolderStats = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.folderStatsDataSet = new System.Data.DataSet();
            this.folderStatsTable = new System.Data.DataTable();
            // 
            // menuMain
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuFileOpen, this.mnuFileSave, this.mnuFileRecentFiles, new System.Windows.Forms.ToolStripSeparator(),
                this.mnuFilePageSetup, this.mnuFilePrinterSettings, this.mnuFilePrintPreview, this.mnuFilePrint,
                new System.Windows.Forms.ToolStripSeparator(), this.mnuFileExit });
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuToolsExportExcelXls, this.mnuToolsExportExcelXlsx, this.mnuToolsExportCsv, this.mnuToolsExportText,
                this.mnuToolsExportAccess2003, this.mnuToolsExportAccess2007, this.mnuToolsExportXml,
                new System.Windows.Forms.ToolStripSeparator(), this.mnuToolsAddContextMenu, this.mnuToolsRemoveContextMenu,
                new System.Windows.Forms.ToolStripSeparator(), this.mnuToolsAppSettings });
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuFile, this.mnuTools });
            this.mnuFileOpen.Click += new System.EventHandler(this.mnuFileOpen_Click);
            this.mnuFileSave.Click += new System.EventHandler(this.mnuFileSave_Click);
            this.mnuFilePageSetup.Click += new System.EventHandler(this.mnuFilePageSetup_Click);
            this.mnuFilePrinterSettings.Click += new System.EventHandler(this.mnuFilePrinterSettings_Click);
            this.mnuFilePrintPreview.Click += new System.EventHandler(this.mnuFilePrintPreview_Click);
            this.mnuFilePrint.Click += new System.EventHandler(this.mnuFilePrint_Click);
            this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
            this.mnuToolsExportExcelXls.Click += new System.EventHandler(this.mnuToolsExportExcelXls_Click);
            this.mnuToolsExportExcelXlsx.Click += new System.EventHandler(this.mnuToolsExportExcelXlsx_Click);
            this.mnuToolsExportCsv.Click += new System.EventHandler(this.mnuToolsExportCsv_Click);
            this.mnuToolsExportText.Click += new System.EventHandler(this.mnuToolsExportText_Click);
            this.mnuToolsExportAccess2003.Click += new System.EventHandler(this.mnuToolsExportAccess2003_Click);
            this.mnuToolsExportAccess2007.Click += new System.EventHandler(this.mnuToolsExportAccess2007_Click);
            this.mnuToolsExportXml.Click += new System.EventHandler(this.mnuToolsExportXml_Click);
            this.mnuToolsAddContextMenu.Click += new System.EventHandler(this.mnuToolsAddContextMenu_Click);
            this.mnuToolsRemoveContextMenu.Click += new System.EventHandler(this.mnuToolsRemoveContextMenu_Click);
            this.mnuToolsAppSettings.Click += new System.EventHandler(this.mnuToolsAppSettings_Click);
            // 
            // pnlTop
            // 
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Size = new System.Drawing.Size(1000, 64);
            this.lblFolderPath.Text = "Root folder:";
            this.lblFolderPath.SetBounds(8, 10, 80, 20);
            this.txtFolderPath.SetBounds(90, 7, 560, 22);
            this.txtFolderPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.SetBounds(660, 5, 80, 26);
            this.btnBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.SetBounds(746, 5, 80, 26);
            this.btnRefresh.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            this.txtRefreshingFolderStatsMessage.ReadOnly = true;
            this.txtRefreshingFolderStatsMessage.Visible = false;
            this.txtRefreshingFolderStatsMessage.SetBounds(90, 36, 736, 22);
            this.txtRefreshingFolderStatsMessage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlTop.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblFolderPath, this.txtFolderPath, this.btnBrowse, this.btnRefresh, this.txtRefreshingFolderStatsMessage });
            // 
            // treeviewFolders
            // 
            this.treeviewFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeviewFolders.HideSelection = false;
            this.treeviewFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeviewFolders_AfterSelect);
            // 
            // pnlSummary
            // 
            this.pnlSummary.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSummary.Size = new System.Drawing.Size(736, 150);
            this.lblSelectedFolder.Text = "Selected folder:";
            this.lblSelectedFolder.SetBounds(8, 8, 130, 20);
            this.txtSelectedFolder.ReadOnly = true;
            this.txtSelectedFolder.SetBounds(140, 5, 420, 22);
            this.lblSizeInBytes.Text = "Size in bytes:";
            this.lblSizeInBytes.SetBounds(8, 34, 130, 20);
            this.txtSizeInBytes.ReadOnly = true;
            this.txtSizeInBytes.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSizeInBytes.SetBounds(140, 31, 150, 22);
            this.lblNumberOfSubfolders.Text = "Subfolders:";
            this.lblNumberOfSubfolders.SetBounds(8, 60, 130, 20);
            this.txtNumberOfSubfolders.ReadOnly = true;
            this.txtNumberOfSubfolders.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNumberOfSubfolders.SetBounds(140, 57, 150, 22);
            this.lblNumberOfFiles.Text = "Files:";
            this.lblNumberOfFiles.SetBounds(8, 86, 130, 20);
            this.txtNumberOfFiles.ReadOnly = true;
            this.txtNumberOfFiles.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNumberOfFiles.SetBounds(140, 83, 150, 22);
            this.lblCurrentAsOfDate.Text = "Current as of:";
            this.lblCurrentAsOfDate.SetBounds(300, 34, 100, 20);
            this.txtCurrentAsOfDate.ReadOnly = true;
            this.txtCurrentAsOfDate.SetBounds(400, 31, 160, 22);
            this.lblFolderAttributes.Text = "Attributes:";
            this.lblFolderAttributes.SetBounds(300, 60, 100, 20);
            this.txtFolderAttributes.ReadOnly = true;
            this.txtFolderAttributes.SetBounds(400, 57, 60, 22);
            this.chkShowDirectoryTreeTotals.Text = "Show directory tree totals";
            this.chkShowDirectoryTreeTotals.Checked = true;
            this.chkShowDirectoryTreeTotals.SetBounds(8, 114, 220, 24);
            this.chkShowDirectoryTreeTotals.CheckedChanged += new System.EventHandler(this.chkShowDirectoryTreeTotals_CheckedChanged);
            this.btnParentFolder.Text = "Parent Folder";
            this.btnParentFolder.SetBounds(300, 112, 110, 26);
            this.btnParentFolder.Click += new System.EventHandler(this.btnParentFolder_Click);
            this.btnDelete.Text = "Delete";
            this.btnDelete.SetBounds(420, 112, 110, 26);
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.pnlSummary.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.lblSelectedFolder, this.txtSelectedFolder, this.lblSizeInBytes, this.txtSizeInBytes,
                this.lblNumberOfSubfolders, this.txtNumberOfSubfolders, this.lblNumberOfFiles, this.txtNumberOfFiles,
                this.lblCurrentAsOfDate, this.txtCurrentAsOfDate, this.lblFolderAttributes, this.txtFolderAttributes,
                this.chkShowDirectoryTreeTotals, this.btnParentFolder, this.btnDelete });
            // 
            // folderStatsDataSet
            // 
            this.folderStatsTable.TableName = "FolderStatsTable";
            this.folderStatsTable.Columns.Add("FolderType", typeof(string));
            this.folderStatsTable.Columns.Add("FolderName", typeof(string));
            this.folderStatsTable.Columns.Add("FolderSize", typeof(long));
            this.folderStatsTable.Columns.Add("LastModifiedDate", typeof(string));
            this.folderStatsTable.Columns.Add("ItemAttributes", typeof(string));
            this.folderStatsDataSet.DataSetName = "FolderStatsDataSet";
            this.folderStatsDataSet.Tables.Add(this.folderStatsTable);
            // 
            // tdbgridFolderStats
            // 
            this.tdbgridFolderStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tdbgridFolderStats.AllowUserToAddRows = false;
            this.tdbgridFolderStats.AllowUserToDeleteRows = false;
            this.tdbgridFolderStats.ReadOnly = true;
            this.tdbgridFolderStats.RowHeadersVisible = false;
            this.tdbgridFolderStats.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tdbgridFolderStats.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.tdbgridFolderStats.DataSource = this.folderStatsDataSet;
            this.tdbgridFolderStats.DataMember = "FolderStatsTable";
            this.tdbgridFolderStats.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.tdbgridFolderStats_CellDoubleClick);
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Size = new System.Drawing.Size(1000, 552);
            this.splitMain.SplitterDistance = 260;
            this.splitMain.Panel1.Controls.Add(this.treeviewFolders);
            this.splitMain.Panel2.Controls.Add(this.tdbgridFolderStats);
            this.splitMain.Panel2.Controls.Add(this.pnlSummary);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(1000, 640);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.menuMain);
            this.MainMenuStrip = this.menuMain;
            this.Text = "pfFolderSize";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
        }

        #endregion

        public System.Windows.Forms.MenuStrip menuMain;
        public System.Windows.Forms.ToolStripMenuItem mnuFile;
        public System.Windows.Forms.ToolStripMenuItem mnuFileOpen;
        public System.Windows.Forms.ToolStripMenuItem mnuFileSave;
        public System.Windows.Forms.ToolStripMenuItem mnuFileRecentFiles;
        public System.Windows.Forms.ToolStripMenuItem mnuFilePageSetup;
        public System.Windows.Forms.ToolStripMenuItem mnuFilePrinterSettings;
        public System.Windows.Forms.ToolStripMenuItem mnuFilePrintPreview;
        public System.Windows.Forms.ToolStripMenuItem mnuFilePrint;
        public System.Windows.Forms.ToolStripMenuItem mnuFileExit;
        public System.Windows.Forms.ToolStripMenuItem mnuTools;
        public System.Windows.Forms.ToolStripMenuItem mnuToolsExportExcelXls;
        public System.Windows.Forms.ToolStripMenuItem mnuToolsExportExcelXlsx;
        public System.Windows.Forms.ToolStripMenuItem mnuToolsExportCsv;
        public System.Windows.Forms.ToolStripMenuItem mnuToolsExportText;
        public System.Windows.Forms.ToolStripMenuItem mnuToolsExportAccess2003;
        public System.Windows.Forms.ToolStripMenuItem mnuToolsExportAccess2007;
        public System.Windows.Forms.ToolStripMenuItem mnuToolsExportXml;
        public System.Windows.Forms.ToolStripMenuItem mnuToolsAddContextMenu;
        public System.Windows.Forms.ToolStripMenuItem mnuToolsRemoveContextMenu;
        public System.Windows.Forms.ToolStripMenuItem mnuToolsAppSettings;
        public System.Windows.Forms.Panel pnlTop;
        public System.Windows.Forms.Label lblFolderPath;
        public System.Windows.Forms.TextBox txtFolderPath;
        public System.Windows.Forms.Button btnBrowse;
        public System.Windows.Forms.Button btnRefresh;
        public System.Windows.Forms.TextBox txtRefreshingFolderStatsMessage;
        public System.Windows.Forms.SplitContainer splitMain;
        public System.Windows.Forms.TreeView treeviewFolders;
        public System.Windows.Forms.Panel pnlSummary;
        public System.Windows.Forms.Label lblSelectedFolder;
        public System.Windows.Forms.TextBox txtSelectedFolder;
        public System.Windows.Forms.Label lblSizeInBytes;
        public System.Windows.Forms.TextBox txtSizeInBytes;
        public System.Windows.Forms.Label lblNumberOfSubfolders;
        public System.Windows.Forms.TextBox txtNumberOfSubfolders;
        public System.Windows.Forms.Label lblNumberOfFiles;
        public System.Windows.Forms.TextBox txtNumberOfFiles;
        public System.Windows.Forms.Label lblCurrentAsOfDate;
        public System.Windows.Forms.TextBox txtCurrentAsOfDate;
        public System.Windows.Forms.Label lblFolderAttributes;
        public System.Windows.Forms.TextBox txtFolderAttributes;
        public System.Windows.Forms.CheckBox chkShowDirectoryTreeTotals;
        public System.Windows.Forms.Button btnParentFolder;
        public System.Windows.Forms.Button btnDelete;
        public C1.Win.C1TrueDBGrid.C1TrueDBGrid tdbgridFolderStats;
        public System.Data.DataSet folderStatsDataSet;
        public System.Data.DataTable folderStatsTable;
    }
}
