using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using pfFolderSize;

namespace pfFolderSize.Tests
{
    /// <summary>
    /// Job 7: print preview, page setup, printer settings and printing the grid (to the PDF printer).
    /// </summary>
    public class PrintTests
    {
        [Fact]
        public void GridPrintsWithHeaderAndPageNumbers()
        {
            Ui.ClearSettings();
            string root = Ui.MakeTree();
            MainForm frm = Ui.OpenScanned(root);
            string pdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            Directory.CreateDirectory(pdfFolder);
            DateTime start = DateTime.Now.AddSeconds(-1);

            Assert.Single(Ui.Run(frm.mnuFilePageSetup.PerformClick, Ui.Ok));
            Assert.Single(Ui.Run(frm.mnuFilePrinterSettings.PerformClick));
            Assert.Single(Ui.Run(frm.mnuFilePrintPreview.PerformClick));
            Assert.Empty(Ui.Run(frm.mnuFilePrint.PerformClick));
            frm.Close();

            string pdf = null;
            for (int i = 0; i < 60 && pdf == null; i++)
            {
                Thread.Sleep(500);
                pdf = new DirectoryInfo(pdfFolder).GetFiles("*.pdf").Where(f => f.LastWriteTime > start).Select(f => f.FullName).FirstOrDefault();
            }
            Assert.NotNull(pdf);
            Thread.Sleep(1000);
            Process p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Contains("Folder Path:", text);
            Assert.Contains(Path.GetFileName(root), text);
            Assert.Contains("Page 1 of 1", text);
            Assert.Contains("a.txt", text);
        }
    }
}
