/*
 * Runs one external program with settings copied from properties into a ProcessStartInfo, waits
 * for it to end and records its exit code. When output or error is redirected, lines arrive on
 * other threads through OnDataReceived and are appended to one shared buffer, which
 * ProcessMessages returns. A positive MaxProcessRunSeconds bounds the wait, after which the
 * program is killed. Properties are set before Run; the buffer is cleared at the start of each
 * Run, so an earlier run's messages are lost.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace PFProcessObjects
{
    /// <summary>
    /// The window a started program shows.
    /// </summary>
    public enum PFProcessWindowStyle
    {
        Normal,
        Hidden
    }

    /// <summary>
    /// Runs a program and waits for it to end.
    /// </summary>
    public class PFProcess
    {
        #region PFProcess property fields

        /// <summary>
        /// Shared between Run and the output and error handlers, which may run on different threads
        /// at once; each append takes a lock on it.
        /// </summary>
        private StringBuilder _msg = new StringBuilder();
        private string _executableToRun = string.Empty;
        private string _arguments = string.Empty;
        private string _workingDirectory = string.Empty;
        private bool _createNoWindow = false;
        private bool _useShellExecute = false;
        private PFProcessWindowStyle _windowStyle = PFProcessWindowStyle.Normal;
        private bool _redirectStandardOutput = false;
        private bool _redirectStandardError = false;
        private bool _redirectStandardInput = false;
        private bool _checkIfProcessWaitingForInput = false;
        private int _maxProcessRunSeconds = 0;
        /// <summary>
        /// Stays 0 until a Run finishes; -1 after a run whose program had still not exited when
        /// waiting ended.
        /// </summary>
        private int _processExitCode = 0;

        #endregion
        #region PFProcess Properties

        public string ExecutableToRun
        {
            get { return _executableToRun; }
            set { _executableToRun = value; }
        }
        public string Arguments
        {
            get { return _arguments; }
            set { _arguments = value; }
        }
        public string WorkingDirectory
        {
            get { return _workingDirectory; }
            set { _workingDirectory = value; }
        }
        public bool CreateNoWindow
        {
            get { return _createNoWindow; }
            set { _createNoWindow = value; }
        }
        public bool UseShellExecute
        {
            get { return _useShellExecute; }
            set { _useShellExecute = value; }
        }
        public PFProcessWindowStyle WindowStyle
        {
            get { return _windowStyle; }
            set { _windowStyle = value; }
        }
        public bool RedirectStandardOutput
        {
            get { return _redirectStandardOutput; }
            set { _redirectStandardOutput = value; }
        }
        public bool RedirectStandardError
        {
            get { return _redirectStandardError; }
            set { _redirectStandardError = value; }
        }
        public bool RedirectStandardInput
        {
            get { return _redirectStandardInput; }
            set { _redirectStandardInput = value; }
        }
        public bool CheckIfProcessWaitingForInput
        {
            get { return _checkIfProcessWaitingForInput; }
            set { _checkIfProcessWaitingForInput = value; }
        }
        /// <summary>
        /// The program is stopped when it runs longer than this; 0 waits without limit.
        /// </summary>
        public int MaxProcessRunSeconds
        {
            get { return _maxProcessRunSeconds; }
            set { _maxProcessRunSeconds = value; }
        }
        public int ProcessExitCode
        {
            get { return _processExitCode; }
        }
        /// <summary>
        /// What the program wrote to its redirected output and error, and a line when it was
        /// stopped for running too long.
        /// </summary>
        public string ProcessMessages
        {
            get { return _msg.ToString(); }
        }

        #endregion
        #region PFProcess methods

        /// <summary>
        /// Starts the program and waits for it to end.
        /// </summary>
        public void Run()
        {
            ProcessStartInfo psi = new ProcessStartInfo(_executableToRun, _arguments);
            psi.WorkingDirectory = _workingDirectory;
            psi.CreateNoWindow = _createNoWindow;
            // Redirecting any stream needs UseShellExecute false; with it true and a redirect flag
            // set, Start throws.
            psi.UseShellExecute = _useShellExecute;
            psi.WindowStyle = _windowStyle == PFProcessWindowStyle.Hidden ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal;
            psi.RedirectStandardOutput = _redirectStandardOutput;
            psi.RedirectStandardError = _redirectStandardError;
            psi.RedirectStandardInput = _redirectStandardInput;

            _msg.Length = 0;
            using (Process p = new Process())
            {
                p.StartInfo = psi;
                // Both streams share one handler, so output and error lines interleave in the
                // buffer in arrival order, with nothing to tell them apart.
                p.OutputDataReceived += new DataReceivedEventHandler(this.OnDataReceived);
                p.ErrorDataReceived += new DataReceivedEventHandler(this.OnDataReceived);
                p.Start();
                // Asynchronous reading is valid only on a redirected stream, so each is started
                // only when its flag is set; without it the event never fires.
                if (_redirectStandardOutput)
                {
                    p.BeginOutputReadLine();
                }
                if (_redirectStandardError)
                {
                    p.BeginErrorReadLine();
                }

                if (_maxProcessRunSeconds > 0 && !p.WaitForExit(_maxProcessRunSeconds * 1000))
                {
                    p.Kill();
                    // After Kill the exit is awaited for up to 5 seconds; if the program is still
                    // running then, HasExited is false and the recorded exit code is -1.
                    p.WaitForExit(5000);
                    lock (_msg)
                    {
                        _msg.Append("Process stopped after running more than " + _maxProcessRunSeconds.ToString() + " seconds." + Environment.NewLine);
                    }
                }
                else
                {
                    // The wait without a timeout also lets the redirected streams reach their end,
                    // so every line has been appended before Run returns.
                    p.WaitForExit();
                }
                // ExitCode throws for a process that has not exited, hence the check.
                _processExitCode = p.HasExited ? p.ExitCode : -1;
            }
        }

        private void OnDataReceived(object sender, DataReceivedEventArgs e)
        {
            // A null Data marks the end of a stream; skipping it keeps an empty line out of the
            // buffer.
            if (e.Data != null)
            {
                lock (_msg)
                {
                    _msg.Append(e.Data);
                    _msg.Append(Environment.NewLine);
                }
            }
        }

        #endregion
    }
}
