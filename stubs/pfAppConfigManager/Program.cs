// Stand-in for the pfAppConfigManager helper program: it shows the appSettings of
// "<program path>.config" as key/value rows that can be edited, and Save writes them back.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace pfAppConfigManager
{
    public class Program
    {
        /// <summary>
        /// Arguments: the program's path, the help file path, a window title.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: pfAppConfigManager <program path> [help file] [title]");
                return 1;
            }
            Application.Run(new ConfigForm(args[0] + ".config", args.Length > 2 ? args[2] : "Application Settings"));
            return 0;
        }
    }

    /// <summary>
    /// The appSettings of one config file in a grid, with a Save button.
    /// </summary>
    public class ConfigForm : Form
    {
        private string _configFile;
        private XmlDocument _doc = new XmlDocument();
        private DataGridView _grid = new DataGridView();

        public ConfigForm(string configFile, string title)
        {
            _configFile = configFile;
            this.Text = title;
            this.ClientSize = new Size(600, 300);

            Button btnSave = new Button();
            btnSave.Text = "Save";
            btnSave.Dock = DockStyle.Bottom;
            btnSave.Click += new EventHandler(this.btnSave_Click);

            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.Columns.Add("Key", "Key");
            _grid.Columns.Add("Value", "Value");
            _grid.Columns[0].ReadOnly = true;
            _grid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            _doc.Load(_configFile);
            foreach (XmlElement add in _doc.SelectNodes("/configuration/appSettings/add"))
            {
                _grid.Rows.Add(add.GetAttribute("key"), add.GetAttribute("value"));
            }

            this.Controls.Add(_grid);
            this.Controls.Add(btnSave);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            _grid.EndEdit();
            foreach (DataGridViewRow row in _grid.Rows)
            {
                XmlElement add = (XmlElement)_doc.SelectSingleNode("/configuration/appSettings/add[@key='" + row.Cells[0].Value + "']");
                add.SetAttribute("value", Convert.ToString(row.Cells[1].Value));
            }
            _doc.Save(_configFile);
        }
    }
}
