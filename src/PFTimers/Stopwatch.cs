using System;

namespace PFTimers
{
    /// <summary>
    /// Measures elapsed time and formats it as hh:mm:ss, with milliseconds when ShowMilliseconds is set.
    /// </summary>
    public class Stopwatch
    {
        #region Stopwatch property fields

        private System.Diagnostics.Stopwatch _stopwatch = new System.Diagnostics.Stopwatch();
        private bool _showMilliseconds = true;

        #endregion
        #region Stopwatch Properties

        public bool ShowMilliseconds
        {
            get { return _showMilliseconds; }
            set { _showMilliseconds = value; }
        }

        /// <summary>
        /// The time measured so far; it keeps growing while the watch runs.
        /// </summary>
        public string FormattedElapsedTime
        {
            get
            {
                string format = _showMilliseconds ? @"hh\:mm\:ss\.fff" : @"hh\:mm\:ss";
                return _stopwatch.Elapsed.ToString(format);
            }
        }

        #endregion
        #region Stopwatch methods

        public void Start()
        {
            _stopwatch.Start();
        }

        public void Stop()
        {
            _stopwatch.Stop();
        }

        #endregion
    }
}
