/*
 * Builds delimited text one line at a time. A caller sizes it by column count, fills names and
 * values by index, then takes OutputColumnNames for a header and OutputColumnData for each row.
 * Both go through FormatLine, which quotes values where needed and ends the line with
 * LineTerminator. Values stay set between calls, so a column keeps its last value until it is set
 * again.
 */
using System;
using System.Text;

namespace PFTextFiles
{
    /// <summary>
    /// One line of delimited text: the column names and the values of a row, joined by
    /// ColumnSeparator and ended by LineTerminator.
    /// </summary>
    public class PFDelimitedDataLine
    {
        #region PFDelimitedDataLine property fields

        private string[] _columnNames;
        private string[] _columnData;
        private string _columnSeparator = ",";
        private string _lineTerminator = "\r\n";
        private bool _columnNamesOnFirstLine = true;
        /// <summary>
        /// Values holding a double quote or a line break are quoted even when the separator does
        /// not appear in them.
        /// </summary>
        private static readonly char[] _charsToQuote = new char[] { '"', '\r', '\n' };

        #endregion
        #region PFDelimitedDataLine CTORs

        /// <summary>
        /// numberOfColumns fixes the size of both arrays, so an index outside 0 to
        /// numberOfColumns-1 makes the setters throw IndexOutOfRangeException.
        /// </summary>
        public PFDelimitedDataLine(int numberOfColumns)
        {
            _columnNames = new string[numberOfColumns];
            _columnData = new string[numberOfColumns];
        }

        #endregion
        #region PFDelimitedDataLine Properties

        public string ColumnSeparator
        {
            get { return _columnSeparator; }
            set { _columnSeparator = value; }
        }
        public string LineTerminator
        {
            get { return _lineTerminator; }
            set { _lineTerminator = value; }
        }
        /// <summary>
        /// When false, OutputColumnNames gives an empty string.
        /// </summary>
        public bool ColumnNamesOnFirstLine
        {
            get { return _columnNamesOnFirstLine; }
            set { _columnNamesOnFirstLine = value; }
        }

        #endregion
        #region PFDelimitedDataLine methods

        public void SetColumnDefinition(int columnIndex, string columnName)
        {
            _columnNames[columnIndex] = columnName;
        }

        public void SetColumnData(int columnIndex, string data)
        {
            _columnData[columnIndex] = data;
        }

        public string OutputColumnNames()
        {
            if (!_columnNamesOnFirstLine)
            {
                return string.Empty;
            }
            return FormatLine(_columnNames);
        }

        public string OutputColumnData()
        {
            return FormatLine(_columnData);
        }

        /// <summary>
        /// A value that holds the separator, a double quote or a line break is put in double
        /// quotes with its quotes doubled.
        /// </summary>
        private string FormatLine(string[] values)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < values.Length; i++)
            {
                // A null or unset value is written as an empty field, so three unset columns with
                // a comma separator give ",,".
                string value = values[i] ?? string.Empty;
                if (i > 0)
                {
                    sb.Append(_columnSeparator);
                }
                // The length check matters because Contains with an empty string is always true,
                // so an empty separator would otherwise quote every value.
                if ((_columnSeparator.Length > 0 && value.Contains(_columnSeparator)) || value.IndexOfAny(_charsToQuote) >= 0)
                {
                    // Example: a,"b with separator "," becomes "a,""b".
                    value = "\"" + value.Replace("\"", "\"\"") + "\"";
                }
                sb.Append(value);
            }
            sb.Append(_lineTerminator);

            return sb.ToString();
        }

        #endregion
    }
}
