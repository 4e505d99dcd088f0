/*
 * Checks scanning a folder from the main form and the messages for an empty or missing path. It
 * also covers moving between folders by tree, grid and Parent Folder, and switching the summary
 * between a folder's own figures and its tree totals. Each test reads back the tree view, the data
 * table behind the grid and the summary boxes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;
using pfFolderSize;

namespace pfFolderSize.Tests
{
    /// <summary>
    /// Scan, navigate, tree totals.
    /// </summary>
    public class ScanTests
    {
        /// <summary>
        /// Grid rows as "type name size" strings, read in row order from the data table behind the
        /// grid.
        /// </summary>
        private static List<string> GridRows(MainForm frm)
        {
            List<string> rows = new List<string>();
            foreach (DataRow row in frm.folderStatsDataSet.Tables["FolderStatsTable"].Rows)
            {
                rows.Add(row["FolderType"] + " " + row["FolderName"] + " " + row["FolderSize"]);
            }
            return rows;
        }

        [Fact]
        public void ScanShowsTreeGridAndSummary()
        {
            Ui.ClearSettings();
            string root = Ui.MakeTree();
            MainForm frm = Ui.Open();
            frm.txtFolderPath.Text = root;
            List<string> messages = Ui.Run(frm.btnRefresh.PerformClick);

            Assert.Empty(messages);
            TreeNode rootNode = frm.treeviewFolders.Nodes[0];
            Assert.Equal(Path.GetFileName(root), rootNode.Text);
            Assert.Equal(new[] { "sub1", "sub2" }, new[] { rootNode.Nodes[0].Text, rootNode.Nodes[1].Text });
            Assert.Equal("deep", rootNode.Nodes[0].Nodes[0].Text);
            // Folders come before files, and a folder's size is its tree total, so sub1 shows 2500
            // + 300 = 2800.
            Assert.Equal(new[] { "Folder sub1 2800", "Folder sub2 3", "File a.txt 1000" }, GridRows(frm));
            Assert.Equal(root, frm.txtSelectedFolder.Text);
            // The summary shows tree totals with group separators: 3,803 bytes, 3 subfolders
            // (sub1, deep, sub2) and 4 files. The as-of date begins with today as MM/dd/yyyy.
            Assert.Equal("3,803", frm.txtSizeInBytes.Text);
            Assert.Equal("3", frm.txtNumberOfSubfolders.Text);
            Assert.Equal("4", frm.txtNumberOfFiles.Text);
            Assert.Equal(DateTime.Now.ToString("MM/dd/yyyy"), frm.txtCurrentAsOfDate.Text.Substring(0, 10));
            frm.Close();
        }

        [Fact]
        public void EmptyOrMissingFolderGivesOneMessage()
        {
            Ui.ClearSettings();
            MainForm frm = Ui.Open();
            frm.txtFolderPath.Text = "";
            // Each bad path yields exactly one message box with the text shown.
            Assert.Equal(new[] { "No root folder specified." }, Ui.Run(frm.btnRefresh.PerformClick));
            frm.txtFolderPath.Text = "/no/such/folder";
            Assert.Equal(new[] { "Unable to find folder: /no/such/folder" }, Ui.Run(frm.btnRefresh.PerformClick));
            frm.Close();
        }
    
        [Fact]
        public void TreeGridAndParentFolderNavigate()
        {
            Ui.ClearSettings();
            string root = Ui.MakeTree();
            MainForm frm = Ui.OpenScanned(root);

            // Selecting a tree node sets the selected folder and fills the grid with that folder's
            // items, here only d.txt.
            frm.treeviewFolders.SelectedNode = frm.treeviewFolders.Nodes[0].Nodes[1];
            Assert.Equal(Path.Combine(root, "sub2"), frm.txtSelectedFolder.Text);
            Assert.Equal(new[] { "File d.txt 3" }, GridRows(frm));

            frm.treeviewFolders.SelectedNode = frm.treeviewFolders.Nodes[0];
            // The handler is called directly. Cell (0, 0) of the root's grid is sub1, and the
            // double click moves the selection in both grid and tree into it.
            Ui.Run(delegate { frm.tdbgridFolderStats_CellDoubleClick(null, new DataGridViewCellEventArgs(0, 0)); });
            Assert.Equal(Path.Combine(root, "sub1"), frm.txtSelectedFolder.Text);
            Assert.Equal("sub1", frm.treeviewFolders.SelectedNode.Text);
            Assert.Equal(new[] { "Folder deep 300", "File b.bin 2500" }, GridRows(frm));

            // Parent Folder returns to the root and selects the root tree node itself.
            frm.btnParentFolder.PerformClick();
            Assert.Equal(root, frm.txtSelectedFolder.Text);
            Assert.Same(frm.treeviewFolders.Nodes[0], frm.treeviewFolders.SelectedNode);
            frm.Close();
        }

        [Fact]
        public void TotalsCheckboxSwitchesSummary()
        {
            Ui.ClearSettings();
            MainForm frm = Ui.OpenScanned(Ui.MakeTree());

            // Unchecked shows the root's own figures: 1,000 bytes from a.txt, 2 subfolders and 1
            // file.
            frm.chkShowDirectoryTreeTotals.Checked = false;
            Assert.Equal(new[] { "1,000", "2", "1" }, new[] { frm.txtSizeInBytes.Text, frm.txtNumberOfSubfolders.Text, frm.txtNumberOfFiles.Text });
            frm.chkShowDirectoryTreeTotals.Checked = true;
            Assert.Equal(new[] { "3,803", "3", "4" }, new[] { frm.txtSizeInBytes.Text, frm.txtNumberOfSubfolders.Text, frm.txtNumberOfFiles.Text });
            frm.Close();
        }
    }
}
