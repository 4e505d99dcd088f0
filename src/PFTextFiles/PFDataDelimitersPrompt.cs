/*
 * Collects the settings for writing a delimited text file: the column delimiter, the line
 * terminator and whether column names go on the first line. The fields start with the same choices
 * the controls start with, so the properties return those values if OK is never accepted. Only the
 * OK handler copies the control choices into the fields, and only after it has checked them.
 * Cancel closes through its DialogResult and leaves the fields unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PFTextFiles
{
    /// <summary>
    /// Asks for the column delimiter, the line terminator and whether column names go on the
    /// first line of a delimited text file.
    /// </summary>
    public class PFDataDelimitersPrompt : Form
    {
        #region PFDataDelimitersPrompt property fields

        private string _columnDelimiter = ",";
        private string _lineTerminator = "\r\n";
        private bool _includeColumnHeadersInOutput = true;

        #endregion
        #region PFDataDelimitersPrompt CTORs

        public PFDataDelimitersPrompt()
        {
            InitializeComponent();
        }

        #endregion
        #region PFDataDelimitersPrompt Properties

        /// <summary>
        /// The chosen column delimiter, as the real characters.
        /// </summary>
        public string ColumnDelimiter
        {
            get { return _columnDelimiter; }
        }
        public string LineTerminator
        {
            get { return _lineTerminator; }
        }
        public bool IncludeColumnHeadersInOutput
        {
            get { return _includeColumnHeadersInOutput; }
        }

        #endregion
        #region PFDataDelimitersPrompt methods

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Converts the chosen option to the actual characters: Tab gives "\t", and Other gives
            // the typed text exactly as entered, which may be several characters.
            string delimiter = optComma.Checked ? "," : (optTab.Checked ? "\t" : txtOtherDelimiter.Text);
            // Returns without setting DialogResult, so the dialog stays open for correction.
            if (delimiter.Length == 0)
            {
                MessageBox.Show("Specify a column delimiter.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _columnDelimiter = delimiter;
            _lineTerminator = optCrLf.Checked ? "\r\n" : (optLf.Checked ? "\n" : txtOtherTerminator.Text);
            _includeColumnHeadersInOutput = chkColumnNamesOnFirstLine.Checked;
            // Setting DialogResult closes a modal form, and ShowDialog then returns OK.
            this.DialogResult = DialogResult.OK;
        }

        #endregion
        #region Windows Form Designer generated code

        private RadioButton optComma;
        private RadioButton optTab;
        private RadioButton optOtherDelimiter;
        private TextBox txtOtherDelimiter;
        private RadioButton optCrLf;
        private RadioButton optLf;
        private RadioButton optOtherTerminator;
        private TextBox txtOtherTerminator;
        private CheckBox chkColumnNamesOnFirstLine;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Each option set sits in its own group box, so checking one radio button clears only the
        /// others in that same group.
        /// </summary>
        private void InitializeComponent()
        {
            GroupBox grpDelimiter = new GroupBox();
            GroupBox grpTerminator = new GroupBox();
            this.optComma = new RadioButton();
            this.optTab = new RadioButton();
            this.optOtherDelimiter = new RadioButton();
            this.txtOtherDelimiter = new TextBox();
            this.optCrLf = new RadioButton();
            this.optLf = new RadioButton();
            this.optOtherTerminator = new RadioButton();
            this.txtOtherTerminator = new TextBox();
            this.chkColumnNamesOnFirstLine = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            // grpDelimiter
            grpDelimiter.Text = "Column delimiter";
            grpDelimiter.SetBounds(12, 12, 300, 60);
            this.optComma.Name = "optComma";
            this.optComma.Text = "Comma";
            this.optComma.Checked = true;
            this.optComma.SetBounds(10, 22, 70, 24);
            this.optTab.Name = "optTab";
            this.optTab.Text = "Tab";
            this.optTab.SetBounds(85, 22, 55, 24);
            this.optOtherDelimiter.Name = "optOtherDelimiter";
            this.optOtherDelimiter.Text = "Other:";
            this.optOtherDelimiter.SetBounds(145, 22, 65, 24);
            this.txtOtherDelimiter.Name = "txtOtherDelimiter";
            this.txtOtherDelimiter.SetBounds(215, 22, 70, 24);
            grpDelimiter.Controls.AddRange(new Control[] { this.optComma, this.optTab, this.optOtherDelimiter, this.txtOtherDelimiter });
            // grpTerminator
            grpTerminator.Text = "Line terminator";
            grpTerminator.SetBounds(12, 80, 300, 60);
            this.optCrLf.Name = "optCrLf";
            this.optCrLf.Text = "CR LF";
            this.optCrLf.Checked = true;
            this.optCrLf.SetBounds(10, 22, 70, 24);
            this.optLf.Name = "optLf";
            this.optLf.Text = "LF";
            this.optLf.SetBounds(85, 22, 55, 24);
            this.optOtherTerminator.Name = "optOtherTerminator";
            this.optOtherTerminator.Text = "Other:";
            this.optOtherTerminator.SetBounds(145, 22, 65, 24);
            this.txtOtherTerminator.Name = "txtOtherTerminator";
            this.txtOtherTerminator.SetBounds(215, 22, 70, 24);
            grpTerminator.Controls.AddRange(new Control[] { this.optCrLf, this.optLf, this.optOtherTerminator, this.txtOtherTerminator });
            // chkColumnNamesOnFirstLine
            this.chkColumnNamesOnFirstLine.Name = "chkColumnNamesOnFirstLine";
            this.chkColumnNamesOnFirstLine.Text = "Column names on first line";
            this.chkColumnNamesOnFirstLine.Checked = true;
            this.chkColumnNamesOnFirstLine.SetBounds(12, 148, 300, 24);
            // btnOK
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.SetBounds(156, 180, 75, 26);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // btnCancel
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.SetBounds(237, 180, 75, 26);
            // PFDataDelimitersPrompt
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(324, 218);
            this.Controls.AddRange(new Control[] { grpDelimiter, grpTerminator, this.chkColumnNamesOnFirstLine, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Data Delimiters";
        }

        #endregion
    }
}
