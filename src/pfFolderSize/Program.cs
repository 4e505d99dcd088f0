using System;
using System.Windows.Forms;

namespace pfFolderSize
{
    static class Program
    {
        /// <summary>
        /// Starts the main form. A first argument is a folder to scan at start, as a Windows
        /// Explorer context menu passes it.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(args));
        }
    }
}
