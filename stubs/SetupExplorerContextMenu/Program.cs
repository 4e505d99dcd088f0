// Stand-in for the SetupExplorerContextMenu helper program, which edits Windows Explorer's
// context menu (there is none here). It records each request in its log file instead.
using System;
using System.IO;

namespace SetupExplorerContextMenu
{
    public class Program
    {
        /// <summary>
        /// Arguments: Add or Remove, the program's path, a log file path. Appends a dated line
        /// with the action and the program's path to the log file; exit code 0, or 1 for wrong
        /// arguments.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 3 || (args[0] != "Add" && args[0] != "Remove"))
            {
                Console.Error.WriteLine("Usage: SetupExplorerContextMenu Add|Remove <program path> <log file>");
                return 1;
            }

            string logFile = Path.GetFullPath(args[2].Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(logFile));
            File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + args[0] + " " + args[1] + Environment.NewLine);

            return 0;
        }
    }
}
