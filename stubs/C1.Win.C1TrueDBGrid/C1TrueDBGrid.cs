// Stand-in for ComponentOne's True DBGrid (not served by any registry): a DataGridView with the
// PrintInfo, Style and AlignHorzEnum members that pfFolderSize calls, written from those calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
    /// <summary>
    /// Horizontal alignment of printed text.
    /// </summary>
    public enum AlignHorzEnum
    {
        /// <summary>
        /// This stub has only General and Center; ComponentOne's AlignHorzEnum also has Near, Far
        /// and Justify.
        /// </summary>
        General,
        Center
    }

    /// <summary>
    /// The font and alignment of a printed page part.
    /// </summary>
    public class Style
    {
        private Font _font = Control.DefaultFont;
        private AlignHorzEnum _horizontalAlignment = AlignHorzEnum.General;

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }
        public AlignHorzEnum HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set { _horizontalAlignment = value; }
        }
    }

    /// <summary>
    /// A data-bound grid that prints its rows as shown.
    /// </summary>
    public class C1TrueDBGrid : DataGridView
    {
        private PrintInfo _printInfo;

        public C1TrueDBGrid()
        {
            _printInfo = new PrintInfo(this);
        }

        public PrintInfo PrintInfo
        {
            get { return _printInfo; }
        }
    }

    /// <summary>
    /// Prints a grid: the page header at the top of each page, then the column headings and the
    /// rows as shown, and the page footer at the bottom, where \p is the page number and \P the
    /// page count.
    /// </summary>
    public class PrintInfo
    {
        /// <summary>
        /// Which cell lines are drawn.
        /// </summary>
        public enum GridLinesEnum
        {
            None,
            All
        }

        private C1TrueDBGrid _grid;
        private StringFormat _noClip = new StringFormat(StringFormatFlags.NoClip | StringFormatFlags.NoWrap);
        private PageSettings _pageSettings = null;
        private string _pageHeader = string.Empty;
        private int _pageHeaderHeight = 0;
        private Style _pageHeaderStyle = new Style();
        private string _pageFooter = string.Empty;
        private int _pageFooterHeight = 0;
        private Style _pageFooterStyle = new Style();
        private GridLinesEnum _gridLines = GridLinesEnum.None;
        private int _pageNumber = 0;
        private int _nextRow = 0;

        public PrintInfo(C1TrueDBGrid grid)
        {
            _grid = grid;
        }

        /// <summary>
        /// Made from the default printer when first read.
        /// </summary>
        public PageSettings PageSettings
        {
            get
            {
                if (_pageSettings == null)
                {
                    _pageSettings = new PageSettings();
                }
                return _pageSettings;
            }
            set { _pageSettings = value; }
        }
        public string PageHeader
        {
            get { return _pageHeader; }
            set { _pageHeader = value; }
        }
        public int PageHeaderHeight
        {
            get { return _pageHeaderHeight; }
            set { _pageHeaderHeight = value; }
        }
        public Style PageHeaderStyle
        {
            get { return _pageHeaderStyle; }
        }
        public string PageFooter
        {
            get { return _pageFooter; }
            set { _pageFooter = value; }
        }
        public int PageFooterHeight
        {
            get { return _pageFooterHeight; }
            set { _pageFooterHeight = value; }
        }
        public Style PageFooterStyle
        {
            get { return _pageFooterStyle; }
        }
        public GridLinesEnum GridLines
        {
            get { return _gridLines; }
            set { _gridLines = value; }
        }

        public void PrintPreview()
        {
            using (PrintDocument doc = CreateDocument())
            using (PrintPreviewDialog dlg = new PrintPreviewDialog())
            {
                dlg.Document = doc;
                dlg.ShowDialog();
            }
        }

        public void Print()
        {
            using (PrintDocument doc = CreateDocument())
            {
                doc.Print();
            }
        }

        private PrintDocument CreateDocument()
        {
            PrintDocument doc = new PrintDocument();
            doc.DocumentName = _grid.FindForm() == null ? "Grid" : _grid.FindForm().Text;
            doc.PrinterSettings = this.PageSettings.PrinterSettings;
            doc.DefaultPageSettings = this.PageSettings;
            doc.BeginPrint += delegate { _pageNumber = 0; _nextRow = 0; };
            doc.PrintPage += new PrintPageEventHandler(this.PrintPage);
            return doc;
        }

        private List<DataGridViewColumn> GetVisibleColumns()
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn col in _grid.Columns)
            {
                if (col.Visible)
                {
                    columns.Add(col);
                }
            }
            columns.Sort(delegate (DataGridViewColumn a, DataGridViewColumn b) { return a.DisplayIndex.CompareTo(b.DisplayIndex); });
            return columns;
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            // Drawing in points scaled to hundredths of an inch puts text and lines in the same
            // place on every runtime (Mono's print graphics place text as if in points).
            g.PageUnit = GraphicsUnit.Point;
            g.ScaleTransform(0.72f, 0.72f);
            Rectangle bounds = e.MarginBounds;
            Font font = _grid.Font;
            int rowHeight = (int)Math.Ceiling(g.MeasureString("Ag", font).Height) + 6;
            int headerHeight = Math.Max(_pageHeaderHeight, (int)Math.Ceiling(g.MeasureString(_pageHeader, _pageHeaderStyle.Font, bounds.Width).Height));
            int footerHeight = Math.Max(_pageFooterHeight, (int)Math.Ceiling(g.MeasureString(_pageFooter, _pageFooterStyle.Font, bounds.Width).Height));
            List<DataGridViewColumn> columns = GetVisibleColumns();
            int rowCount = _grid.Rows.Count - (_grid.AllowUserToAddRows ? 1 : 0);
            int rowsPerPage = Math.Max(1, (bounds.Height - headerHeight - footerHeight) / rowHeight - 1);
            int pageCount = Math.Max(1, (rowCount + rowsPerPage - 1) / rowsPerPage);
            _pageNumber++;

            g.DrawString(_pageHeader, _pageHeaderStyle.Font, Brushes.Black, new RectangleF(bounds.Left, bounds.Top, bounds.Width, headerHeight), _noClip);

            int totalWidth = 0;
            foreach (DataGridViewColumn col in columns)
            {
                totalWidth += col.Width;
            }
            float scale = totalWidth > bounds.Width ? (float)bounds.Width / totalWidth : 1f;

            int y = bounds.Top + headerHeight;
            List<string> texts = new List<string>();
            foreach (DataGridViewColumn col in columns)
            {
                texts.Add(col.HeaderText);
            }
            PrintLine(g, font, columns, texts, scale, bounds.Left, y, rowHeight);
            y += rowHeight;

            for (int printed = 0; printed < rowsPerPage && _nextRow < rowCount; printed++, _nextRow++)
            {
                texts.Clear();
                foreach (DataGridViewColumn col in columns)
                {
                    object value = _grid.Rows[_nextRow].Cells[col.Index].FormattedValue;
                    texts.Add(value == null ? string.Empty : value.ToString());
                }
                PrintLine(g, font, columns, texts, scale, bounds.Left, y, rowHeight);
                y += rowHeight;
            }

            string footer = _pageFooter.Replace("\\p", _pageNumber.ToString()).Replace("\\P", pageCount.ToString());
            using (StringFormat sf = new StringFormat(StringFormatFlags.NoClip))
            {
                sf.Alignment = _pageFooterStyle.HorizontalAlignment == AlignHorzEnum.Center ? StringAlignment.Center : StringAlignment.Near;
                g.DrawString(footer, _pageFooterStyle.Font, Brushes.Black, new RectangleF(bounds.Left, bounds.Bottom - footerHeight, bounds.Width, footerHeight), sf);
            }

            e.HasMorePages = _nextRow < rowCount;
        }

        private void PrintLine(Graphics g, Font font, List<DataGridViewColumn> columns, List<string> texts, float scale, int x, int y, int rowHeight)
        {
            float left = x;
            for (int i = 0; i < columns.Count; i++)
            {
                RectangleF cell = new RectangleF(left, y, columns[i].Width * scale, rowHeight);
                if (_gridLines == GridLinesEnum.All)
                {
                    g.DrawRectangle(Pens.Black, cell.X, cell.Y, cell.Width, cell.Height);
                }
                g.DrawString(texts[i], font, Brushes.Black, new RectangleF(cell.X + 2, cell.Y + 3, cell.Width - 4, cell.Height), _noClip);
                left += cell.Width;
            }
        }
    }
}
