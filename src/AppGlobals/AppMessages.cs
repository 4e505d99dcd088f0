using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AppGlobals
{
    /// <summary>
    /// Shows the program's messages and writes errors to the application log file.
    /// </summary>
    public class AppMessages
    {
        #region AppMessages property fields

        private static string _appLogFilename = "pfFolderSizeAppLog.txt";

        #endregion
        #region AppMessages Properties

        /// <summary>
        /// The application log file; a name without a folder lies beside the program.
        /// </summary>
        public static string AppLogFilename
        {
            get { return _appLogFilename; }
            set { _appLogFilename = value; }
        }

        #endregion
        #region AppMessages methods

        public static void DisplayErrorMessage(string message)
        {
            DisplayErrorMessage(message, false);
        }

        /// <summary>
        /// With writeToAppLog the message is also appended, with date and time, to the log file.
        /// </summary>
        public static void DisplayErrorMessage(string message, bool writeToAppLog)
        {
            if (writeToAppLog)
            {
                WriteToAppLog(message);
            }
            MessageBox.Show(message, AppInfo.AssemblyProduct, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void DisplayWarningMessage(string message)
        {
            MessageBox.Show(message, AppInfo.AssemblyProduct, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void DisplayInfoMessage(string message)
        {
            MessageBox.Show(message, AppInfo.AssemblyProduct, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private static void WriteToAppLog(string message)
        {
            string logFile = Path.Combine(AppInfo.CurrentEntryAssemblyDirectory, _appLogFilename);
            File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }

        /// <summary>
        /// The message of the exception and of each inner exception, one a line.
        /// </summary>
        public static string FormatErrorMessage(Exception e)
        {
            return FormatErrorMessage(e, false);
        }

        /// <summary>
        /// As FormatErrorMessage, with the stack trace of each exception.
        /// </summary>
        public static string FormatErrorMessageWithStackTrace(Exception e)
        {
            return FormatErrorMessage(e, true);
        }

        private static string FormatErrorMessage(Exception e, bool withStackTrace)
        {
            StringBuilder sb = new StringBuilder();

            for (Exception ex = e; ex != null; ex = ex.InnerException)
            {
                sb.Append(ex.Message);
                sb.Append(Environment.NewLine);
                if (withStackTrace && ex.StackTrace != null)
                {
                    sb.Append(ex.StackTrace);
                    sb.Append(Environment.NewLine);
                }
            }

            return sb.ToString();
        }

        #endregion
    }
}
