/*
 * Prints the grid of a scanned tree to the PDF2 print queue and checks the PDF it produces. The
 * test sets landscape in Page Setup, picks PDF2 in Printer Settings, opens the preview and then
 * prints. It then waits for a new PDF in ~/PDF and a new completed job on the queue, and reads the
 * page size and text with pdfinfo and pdftotext.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using pfFolderSize;

namespace pfFolderSize.Tests
{
    /// <summary>
    /// Print preview, page setup, printer settings and printing the grid (to the PDF printer).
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
            // Set one second back, so a PDF written within the same second still counts as new.
            DateTime start = DateTime.Now.AddSeconds(-1);

            Action<Form> landscape = delegate (Form f)
            {
                Ui.Find<RadioButton>(f).First(r => r.Text == "L&andscape").Checked = true;
                Ui.Find<Button>(f).First(b => b.Text == "OK").PerformClick();
            };
            Action<Form> pickPdf2 = delegate (Form f)
            {
                Ui.Find<ComboBox>(f)[0].SelectedItem = "PDF2";
                Ui.Find<Button>(f).First(b => b.Text == "OK").PerformClick();
            };
            int pdf2Jobs = Jobs("PDF2");
            // Each of the three dialogs reports only its title. Print opens no dialog at all.
            Assert.Single(Ui.Run(frm.mnuFilePageSetup.PerformClick, landscape));
            Assert.Single(Ui.Run(frm.mnuFilePrinterSettings.PerformClick, pickPdf2));
            Assert.Single(Ui.Run(frm.mnuFilePrintPreview.PerformClick));
            Assert.Empty(Ui.Run(frm.mnuFilePrint.PerformClick));
            frm.Close();

            string pdf = null;
            // Polls up to 60 times, 500 ms apart (30 seconds), until a new PDF exists and the
            // queue's completed-job count has changed.
            for (int i = 0; i < 60 && (pdf == null || Jobs("PDF2") == pdf2Jobs); i++)
            {
                Thread.Sleep(500);
                pdf = new DirectoryInfo(pdfFolder).GetFiles("*.pdf").Where(f => f.LastWriteTime > start).Select(f => f.FullName).FirstOrDefault();
            }
            Assert.NotNull(pdf);
            Assert.Equal(pdf2Jobs + 1, Jobs("PDF2"));
            Thread.Sleep(1000);
            Match size = Regex.Match(Output("pdfinfo", "\"" + pdf + "\""), @"Page size:\s+(\d+)[.\d]* x (\d+)");
            // A width greater than the height in pdfinfo's page size means the landscape setting
            // took effect.
            Assert.True(int.Parse(size.Groups[1].Value) > int.Parse(size.Groups[2].Value), "landscape page");
            string text = Output("pdftotext", "-layout \"" + pdf + "\" -");
            Assert.Contains("Folder Path:", text);
            Assert.Contains(Path.GetFileName(root), text);
            Assert.Contains("Page 1 of 1", text);
            Assert.Contains("a.txt", text);
        }

        private static int Jobs(string queue)
        {
            // Counts completed jobs on the queue as the non-empty lines lpstat prints.
            return Output("lpstat", "-W completed -o " + queue).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        private static string Output(string program, string arguments)
        {
            Process p = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            // Standard output is read to its end before waiting for exit, so a full pipe cannot
            // stall the child.
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return text;
        }
    }
}
