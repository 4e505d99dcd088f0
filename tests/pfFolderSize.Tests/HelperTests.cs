/*
 * Checks the Explorer context-menu setup program, the settings manager program and the application
 * log. The first two tests start outside programs from menu items; their effects are verified
 * through a log file and through a setting change the form uses afterwards. The third feeds a file
 * that is not statistics to File Open and finds the error both in the message box and in the log.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using pfFolderSize;

namespace pfFolderSize.Tests
{
    /// <summary>
    /// The two helper programs and the application log.
    /// </summary>
    public class HelperTests
    {
        [Fact]
        public void ContextMenuAddAndRemoveRunTheSetupProgram()
        {
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PFApps", "Temp", "SetupExplorerContextMenu.txt");
            // The setup program's log is deleted first, so exactly the two lines written by Add
            // and Remove remain.
            File.Delete(log);
            Ui.ClearSettings();
            MainForm frm = Ui.Open();

            Assert.Equal(new[] { "Context menu item added to Windows Explorer." }, Ui.Run(frm.mnuToolsAddContextMenu.PerformClick));
            Assert.Equal(new[] { "Context menu item removed Windows Explorer." }, Ui.Run(frm.mnuToolsRemoveContextMenu.PerformClick));
            frm.Close();

            string[] lines = File.ReadAllLines(log);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" Add " + AppGlobals.AppInfo.CurrentEntryAssembly, lines[0]);
            Assert.Contains(" Remove ", lines[1]);
        }

        [Fact]
        public void SettingsChangedInTheManagerAreUsedAfterIt()
        {
            string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            string original = File.ReadAllText(config);
            Ui.ClearSettings();
            // Three MRU entries give three Recent Files items, the baseline that later shrinks to
            // one.
            Properties.Settings.Default.MruList = "/a.xml|/b.xml|/c.xml";
            MainForm frm = Ui.Open();
            Assert.Equal(3, frm.mnuFileRecentFiles.DropDownItems.Count);

            // Plays the user of the settings manager. It polls /proc up to 100 times, 200 ms
            // apart, for that program's command line, then waits a second. It then sets
            // MaxMruListEntries to 1 in the config file and kills the program.
            Thread user = new Thread(delegate ()
            {
                for (int i = 0; i < 100; i++)
                {
                    foreach (string dir in Directory.GetDirectories("/proc"))
                    {
                        string cmdline = File.Exists(dir + "/cmdline") ? File.ReadAllText(dir + "/cmdline") : "";
                        if (cmdline.Contains("pfAppConfigManager.exe") && cmdline.Contains("Change an Application Setting"))
                        {
                            Thread.Sleep(1000);
                            XmlDocument doc = new XmlDocument();
                            doc.Load(config);
                            ((XmlElement)doc.SelectSingleNode("//appSettings/add[@key='MaxMruListEntries']")).SetAttribute("value", "1");
                            doc.Save(config);
                            Process.GetProcessById(int.Parse(Path.GetFileName(dir))).Kill();
                            return;
                        }
                    }
                    Thread.Sleep(200);
                }
            });
            user.Start();
            try
            {
                // No dialog is expected from the click. After the helper thread ends, the form
                // shows a single Recent Files item, so the new maximum was read after the manager
                // stopped.
                Assert.Empty(Ui.Run(delegate { frm.mnuToolsAppSettings.PerformClick(); Application.DoEvents(); }));
                user.Join();
                Assert.Single(frm.mnuFileRecentFiles.DropDownItems);
            }
            finally
            {
                // The config file is restored and its appSettings section reloaded, so later tests
                // see the original values.
                File.WriteAllText(config, original);
                ConfigurationManager.RefreshSection("appSettings");
                frm.Close();
            }
        }

        [Fact]
        public void ErrorGoesToTheApplicationLog()
        {
            string log = Path.Combine(AppGlobals.AppInfo.CurrentEntryAssemblyDirectory, "pfFolderSizeAppLog.txt");
            string bad = Path.GetTempFileName();
            File.WriteAllText(bad, "not statistics");
            Ui.ClearSettings();
            MainForm frm = Ui.Open();

            // messages[0] is the file dialog's title and messages[1] is the error. The same error
            // text is also found in the log beside the entry assembly.
            List<string> messages = Ui.Run(frm.mnuFileOpen.PerformClick, Ui.FileName(bad));
            frm.Close();

            Assert.StartsWith("Attempt to open statistics file " + bad + " failed.", messages[1]);
            Assert.Contains("Attempt to open statistics file " + bad + " failed.", File.ReadAllText(log));
        }
    }
}
