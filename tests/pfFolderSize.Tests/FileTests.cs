/*
 * Checks that saved statistics reopen without the scanned folder, that a start with no arguments
 * repeats the last operation, and that Recent Files reopens files with the newest first.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using pfFolderSize;

namespace pfFolderSize.Tests
{
    /// <summary>
    /// Save and reopen statistics, repeat the last operation, Recent Files.
    /// </summary>
    public class FileTests
    {
        [Fact]
        public void SavedStatisticsOpenAgain()
        {
            Ui.ClearSettings();
            string root = Ui.MakeTree();
            string file = root + ".xml";
            MainForm frm = Ui.OpenScanned(root);
            Ui.Run(frm.mnuFileSave.PerformClick, Ui.FileName(file));
            Assert.True(File.Exists(file));
            // The folder is deleted before reopening, so the tree, grid and summary must come from
            // the saved file alone. The grid holds sub1, sub2 and a.txt.
            Directory.Delete(root, true);
            frm.Close();

            frm = Ui.Open();
            Assert.Equal(new[] { "Open" }, Ui.Run(frm.mnuFileOpen.PerformClick, Ui.FileName(file)));
            Assert.Equal(root, frm.txtFolderPath.Text);
            Assert.Equal("3,803", frm.txtSizeInBytes.Text);
            Assert.Equal(3, frm.folderStatsDataSet.Tables["FolderStatsTable"].Rows.Count);
            Assert.Equal("sub1", frm.treeviewFolders.Nodes[0].Nodes[0].Text);
            frm.Close();
        }

        [Fact]
        public void StartRepeatsLastOperationAndRecentFilesOpen()
        {
            Ui.ClearSettings();
            string root = Ui.MakeTree();
            MainForm frm = Ui.OpenScanned(root);
            frm.Close();
            // With no arguments the form repeats the last recorded operation, here the scan of
            // root.
            frm = Ui.OpenScanned(null);
            Assert.Equal(root, frm.txtSelectedFolder.Text);

            string file = root + ".xml";
            Ui.Run(frm.mnuFileSave.PerformClick, Ui.FileName(file));
            // Removing sub2's node and then clicking the first Recent Files item reloads the saved
            // file. This brings the root back to two child nodes and records FileOpen as the last
            // operation.
            Ui.Run(delegate { frm.treeviewFolders.Nodes[0].Nodes[1].Remove(); frm.mnuFileRecentFiles.DropDownItems[0].PerformClick(); });
            Assert.Equal(2, frm.treeviewFolders.Nodes[0].Nodes.Count);
            Assert.Equal("FileOpen", Properties.Settings.Default.LastStatisticsOperation);
            frm.Close();

            Directory.Delete(root, true);
            frm = Ui.Open();
            Assert.Equal(root, frm.txtFolderPath.Text);
            Assert.Equal("&1 " + file, frm.mnuFileRecentFiles.DropDownItems[0].Text);
            // Opening five copies puts each at the top of the list. Only four entries remain, with
            // the last opened copy (file4) first.
            for (int i = 0; i < 5; i++)
            {
                string other = file + i.ToString();
                File.Copy(file, other);
                Ui.Run(frm.mnuFileOpen.PerformClick, Ui.FileName(other));
            }
            Assert.Equal(4, frm.mnuFileRecentFiles.DropDownItems.Count);
            Assert.Equal("&1 " + file + "4", frm.mnuFileRecentFiles.DropDownItems[0].Text);
            frm.Close();
        }
    }
}
