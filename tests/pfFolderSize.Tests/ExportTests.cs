/*
 * Checks the CSV, text and XML exports of a scanned test tree, and that a failed Access export
 * only reports an error. Each test clears settings, builds the known tree, scans it through the
 * main form and answers the file dialog through Ui.Run. The exported file is then read back, and
 * its rows are checked against the known order and sizes.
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
    /// Exports of the whole tree, one row per folder and file in the processor's order.
    /// </summary>
    public class ExportTests
    {
        /// <summary>
        /// Expected item names in export order: the root, its folders, its file, then each folder's
        /// contents in turn (sub1's deep and b.bin, then deep's c.dat, then sub2's d.txt).
        /// </summary>
        private static readonly string[] TreeOrder = { "pfRoot", "sub1", "sub2", "a.txt", "deep", "b.bin", "c.dat", "d.txt" };

        private static string[] ItemNames(string[] lines, string separator)
        {
            List<string> names = new List<string>();
            // Starts at 1 to skip the header line. Column 3 is ItemName. The first data row is the
            // scanned root, whose random temp name is replaced by pfRoot so the list can match
            // TreeOrder.
            for (int i = 1; i < lines.Length; i++)
            {
                string name = lines[i].Split(new string[] { separator }, StringSplitOptions.None)[3];
                names.Add(i == 1 ? "pfRoot" : name);
            }
            return names.ToArray();
        }

        [Fact]
        public void CsvAndPromptedTextFilesHoldTheTree()
        {
            Ui.ClearSettings();
            string root = Ui.MakeTree();
            MainForm frm = Ui.OpenScanned(root);

            string csv = root + ".csv";
            Ui.Run(frm.mnuToolsExportCsv.PerformClick, Ui.FileName(csv));
            string[] lines = File.ReadAllText(csv).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.StartsWith("StatsAsOfDate,ItemType,ItemFolderName,ItemName,FileExtension,ItemSize,", lines[0]);
            Assert.Equal(TreeOrder, ItemNames(lines, ","));
            // lines[7] is c.dat and lines[8] is d.txt, with extension .txt and size 3. lines[6] is
            // b.bin, whose ItemFolderName column ends with a backslash while column 16 holds the
            // same path without it.
            Assert.Contains(",File,", lines[7]);
            Assert.Contains(",d.txt,.txt,3,0,0,", lines[8]);
            string[] bBin = lines[6].Split(',');
            string sub1 = Path.Combine(root, "sub1");
            Assert.Equal(new string[] { sub1 + "\\", sub1 }, new string[] { bBin[2], bBin[16] });

            string txt = root + ".txt";
            // The text export first opens an options dialog, where tab separators and LF line ends
            // are chosen before OK; the file dialog comes second, so lines are split on a bare
            // newline.
            Action<Form> chooseTab = delegate (Form f)
            {
                ((RadioButton)f.Controls.Find("optTab", true)[0]).Checked = true;
                ((RadioButton)f.Controls.Find("optLf", true)[0]).Checked = true;
                ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
            };
            Ui.Run(frm.mnuToolsExportText.PerformClick, chooseTab, Ui.FileName(txt));
            lines = File.ReadAllText(txt).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.StartsWith("StatsAsOfDate\tItemType\t", lines[0]);
            Assert.Equal(TreeOrder, ItemNames(lines, "\t"));
            frm.Close();
        }

        [Fact]
        public void XmlFileHoldsTableAndSchema()
        {
            Ui.ClearSettings();
            string root = Ui.MakeTree();
            MainForm frm = Ui.OpenScanned(root);
            string xml = root + ".xml";
            Ui.Run(frm.mnuToolsExportXml.PerformClick, Ui.FileName(xml));
            frm.Close();

            DataTable dt = new DataTable();
            dt.ReadXml(xml);
            Assert.Equal("DirStats", dt.TableName);
            // Eight rows, one per TreeOrder entry. Row 0 is the root with the tree total 1000 +
            // 2500 + 300 + 3 = 3803, and row 6 is c.dat.
            Assert.Equal(8, dt.Rows.Count);
            Assert.Equal(typeof(long), dt.Columns["ItemSize"].DataType);
            Assert.Equal(3803L, dt.Rows[0]["ItemSize"]);
            Assert.Equal("c.dat", dt.Rows[6]["ItemName"]);
        }

        [Fact]
        public void AccessExportFailsHereWithoutEndingTheProgram()
        {
            Ui.ClearSettings();
            string root = Ui.MakeTree();
            MainForm frm = Ui.OpenScanned(root);
            List<string> messages = Ui.Run(frm.mnuToolsExportAccess2007.PerformClick, Ui.FileName(root + ".accdb"));
            frm.Close();
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Two dialogs appear: the file dialog, whose title comes first, then the error
            // message. No database file is left behind.
            Assert.Equal(2, messages.Count);
            Assert.StartsWith("Export failed. Access 2007 or later must be installed", messages[1]);
            Assert.False(File.Exists(root + ".accdb"));
        }
    }
}
