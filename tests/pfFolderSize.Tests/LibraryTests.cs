/*
 * Exercises the libraries under the program directly, without the form. Covered are statistics
 * lists and items through XML files and strings, directory scans and their totals, folder name
 * comparison, delimited line output, running a process with a time limit, and an Access database
 * that cannot be created here.
 */
using System;
using System.Data;
using System.IO;
using PFDataAccessObjects;
using PFFileSystemObjects;
using PFProcessObjects;
using PFTextFiles;
using pfFolderSizeObjects;
using Xunit;

namespace pfFolderSize.Tests
{
    /// <summary>
    /// The statistics objects and the libraries that the program rests on.
    /// </summary>
    public class LibraryTests
    {
        [Fact]
        public void StatsListGoesToXmlFileAndStringAndBack()
        {
            pfFolderStatsList list = new pfFolderStatsList();
            list.FolderSummary.FullFolderPath = "/data";
            list.FolderSummary.NumBytesInDirectoryTree = 12345;
            list.FolderSummary.TotalNumFilesInDirectoryTree = 7;
            pfFolderItem item = new pfFolderItem();
            item.FolderItemType = enFolderItemType.File;
            item.ItemName = "a.txt";
            item.NumBytes = 42;
            list.FolderItems.Add(item);
            string file = Path.GetTempFileName();

            // Round trip through a temp file. The loaded item's sort key is the File prefix 2
            // followed by its name.
            list.SaveToXmlFile(file);
            pfFolderStatsList loaded = pfFolderStatsList.LoadFromXmlFile(file);
            Assert.Equal(12345, loaded.FolderSummary.NumBytesInDirectoryTree);
            Assert.Equal(7, loaded.FolderSummary.TotalNumFilesInDirectoryTree);
            Assert.Equal("2a.txt", loaded.FolderItems[0].FolderItemSortKey);
            Assert.Equal(42, loaded.FolderItems[0].NumBytes);

            // Summary and item also round-trip through XML strings. The list builds an XML
            // document with FolderItems/pfFolderItem elements, and ToString includes
            // _numBytesInDirectoryTree with its value.
            Assert.Equal("/data", pfFolderSummary.LoadFromXmlString(list.FolderSummary.ToXmlString()).FullFolderPath);
            Assert.Equal(enFolderItemType.File, pfFolderItem.LoadFromXmlString(item.ToXmlString()).FolderItemType);
            Assert.Equal("a.txt", list.ToXmlDocument().SelectSingleNode("//FolderItems/pfFolderItem/ItemName").InnerText);
            Assert.Contains("_numBytesInDirectoryTree: 12345", list.ToString());
        }

        [Fact]
        public void SortKeyPrefixFollowsItemType()
        {
            // Folder gives prefix 1, File gives 2, and a value outside the enum gives 9. The name
            // is set again after each type change, before the key is read.
            pfFolderItem item = new pfFolderItem();
            item.FolderItemType = enFolderItemType.Folder;
            item.ItemName = "Docs";
            Assert.Equal("1Docs", item.FolderItemSortKey);
            item.FolderItemType = enFolderItemType.File;
            item.ItemName = "Docs";
            Assert.Equal("2Docs", item.FolderItemSortKey);
            item.FolderItemType = (enFolderItemType)7;
            item.ItemName = "Docs";
            Assert.Equal("9Docs", item.FolderItemSortKey);
        }

        [Fact]
        public void ScanCountsOwnAndTreeFiguresAndSurvivesXml()
        {
            string root = Ui.MakeTree();
            PFDirectoryStats stats = new PFDirectoryStats(root + "/", true);
            string file = Path.GetTempFileName();
            stats.SaveToXmlFile(file);
            stats = PFDirectoryStats.LoadFromXmlFile(file);

            // The trailing separator passed in is not kept in FullName. The root's own figures are
            // a.txt's 1000 bytes, 1 file and 2 folders. Its tree figures are 1000 + 2500 + 300 + 3
            // = 3803 bytes, 4 files and 3 folders (sub1, deep, sub2).
            Assert.Equal(root, stats.FullName);
            Assert.Equal(Path.GetDirectoryName(root), stats.ParentDirectory);
            Assert.Equal(new long[] { 1000, 1, 2, 3803, 4, 3 }, new long[] { stats.NumBytesInDirectory, stats.NumFilesInDirectory, stats.NumSubdirectoriesInDirectory, stats.NumBytesInDirectoryTree, stats.TotalNumFilesInDirectoryTree, stats.TotalNumSubdirectoriesInDirectoryTree });
            PFDirectoryStats sub1 = stats.Subdirectories[0];
            // sub1 owns b.bin (2500 bytes) and deep. Its tree adds deep's c.dat, giving 2800
            // bytes, 2 files and 1 folder.
            Assert.Equal(new long[] { 2500, 1, 1, 2800, 2, 1 }, new long[] { sub1.NumBytesInDirectory, sub1.NumFilesInDirectory, sub1.NumSubdirectoriesInDirectory, sub1.NumBytesInDirectoryTree, sub1.TotalNumFilesInDirectoryTree, sub1.TotalNumSubdirectoriesInDirectoryTree });
            Assert.Equal(".dat", sub1.Subdirectories[0].Files[0].Extension);
            Assert.Equal(300, sub1.Subdirectories[0].Files[0].Size);

            // Without recursion, Subdirectories stays empty while the count of 2 is still filled
            // in. The tree size equals the root's own 1000 bytes.
            PFDirectoryStats flat = new PFDirectoryStats(root, false);
            Assert.Empty(flat.Subdirectories);
            Assert.Equal(2, flat.NumSubdirectoriesInDirectory);
            Assert.Equal(1000, flat.NumBytesInDirectoryTree);

            // A missing folder is reported in ErrorMessages rather than thrown from the
            // constructor.
            Assert.NotEmpty(new PFDirectoryStats("/no/such/folder", true).ErrorMessages);
        }

        [Fact]
        public void FolderNamesCompareWithoutCaseAndTrailingSeparator()
        {
            // Case and a trailing separator are ignored, but a name that merely starts with the
            // other does not match.
            Assert.True(PFDirectory.FolderNamesAreEqual("/Data/Docs/", "/data/docs"));
            Assert.True(PFDirectory.FolderNamesAreEqual(@"C:\A\", @"c:\a"));
            Assert.False(PFDirectory.FolderNamesAreEqual(@"C:\A", @"C:\AB"));
        }

        [Fact]
        public void DelimitedLineQuotesAndTerminates()
        {
            PFDelimitedDataLine line = new PFDelimitedDataLine(3);
            line.ColumnSeparator = ";";
            line.LineTerminator = "\n";
            line.SetColumnDefinition(0, "A");
            line.SetColumnDefinition(1, "B");
            line.SetColumnDefinition(2, "C");
            line.SetColumnData(0, "x;y");
            line.SetColumnData(1, "say \"hi\"");
            line.SetColumnData(2, "plain");

            Assert.Equal("A;B;C\n", line.OutputColumnNames());
            // Fields holding the separator or a quote are wrapped in quotes, with inner quotes
            // doubled. Plain text is written as is, and each line ends with the terminator.
            Assert.Equal("\"x;y\";\"say \"\"hi\"\"\";plain\n", line.OutputColumnData());
            // With ColumnNamesOnFirstLine off, the header output is an empty string.
            line.ColumnNamesOnFirstLine = false;
            Assert.Equal("", line.OutputColumnNames());
        }

        [Fact]
        public void ProcessGivesExitCodeOutputAndStopsPastItsTime()
        {
            PFProcess p = new PFProcess();
            p.ExecutableToRun = "/bin/sh";
            p.Arguments = "-c \"echo out; echo err 1>&2; exit 3\"";
            p.RedirectStandardOutput = true;
            p.RedirectStandardError = true;
            p.Run();
            // Exit code 3 is kept, and lines from both standard output and standard error land in
            // ProcessMessages.
            Assert.Equal(3, p.ProcessExitCode);
            Assert.Contains("out", p.ProcessMessages);
            Assert.Contains("err", p.ProcessMessages);

            // exec: the killed process is the one holding the output pipes, so none outlives the test.
            p.Arguments = "-c \"exec sleep 30\"";
            p.MaxProcessRunSeconds = 1;
            DateTime start = DateTime.Now;
            p.Run();
            // A 1-second limit on a 30-second sleep: the run ends well within 10 seconds and says
            // why it stopped.
            Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(10));
            Assert.Contains("Process stopped after running more than 1 seconds.", p.ProcessMessages);
        }

        [Fact]
        public void AccessDatabaseCannotBeCreatedHereAndTheRunLivesOn()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mdb");
            Assert.ThrowsAny<Exception>(() => PFMsAccess.CreateDatabase(file, AccessVersion.Access2003, false, "Admin", ""));
            // Forces a collection and runs pending finalizers before the file check, so objects
            // left by the failed call are finalized first. No .mdb may remain.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.False(File.Exists(file));
        }
    }
}
