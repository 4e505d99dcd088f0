/*
 * Each test starts from cleared settings and a new folder tree, opens the form on that tree and
 * selects grid rows. It then clicks Delete and checks the prompt text, what remains on disk, the
 * size shown and the rows left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;
using pfFolderSize;

namespace pfFolderSize.Tests
{
    /// <summary>
    /// Delete the selected grid rows after a Yes/No/Cancel prompt.
    /// </summary>
    public class DeleteTests
    {
        [Fact]
        public void DeleteOneRowAfterYesOnly()
        {
            Ui.ClearSettings();
            string root = Ui.MakeTree();
            MainForm frm = Ui.OpenScanned(root);
            DataGridView grid = frm.tdbgridFolderStats;

            grid.ClearSelection();
            grid.Rows[2].Selected = true;
            // This first prompt is not answered Yes, so the file must still exist afterwards. Only
            // the second click, answered Yes, deletes it.
            List<string> messages = Ui.Run(frm.btnDelete.PerformClick, Ui.Close);
            Assert.StartsWith("Delete requested for <File> " + Path.Combine(root, "a.txt"), messages[0]);
            Assert.True(File.Exists(Path.Combine(root, "a.txt")));

            Ui.Run(frm.btnDelete.PerformClick, Ui.Yes);
            Assert.False(File.Exists(Path.Combine(root, "a.txt")));
            Assert.Equal("2,803", frm.txtSizeInBytes.Text);
            Assert.Equal(2, grid.Rows.Count);
            frm.Close();
        }

        [Fact]
        public void DeleteSeveralRowsAfterOnePrompt()
        {
            Ui.ClearSettings();
            string root = Ui.MakeTree();
            MainForm frm = Ui.OpenScanned(root);
            DataGridView grid = frm.tdbgridFolderStats;

            grid.ClearSelection();
            grid.Rows[0].Selected = true;
            grid.Rows[2].Selected = true;
            List<string> messages = Ui.Run(frm.btnDelete.PerformClick, Ui.Yes);
            // Two selected rows produce a single prompt, not one prompt per row.
            Assert.Single(messages);
            Assert.StartsWith("Deletes requested for", messages[0]);
            Assert.False(Directory.Exists(Path.Combine(root, "sub1")));
            Assert.False(File.Exists(Path.Combine(root, "a.txt")));
            Assert.Equal("3", frm.txtSizeInBytes.Text);
            Assert.Equal("sub2", (string)grid.Rows[0].Cells["FolderName"].Value);
            frm.Close();
        }
    }
}
