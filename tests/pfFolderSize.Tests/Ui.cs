using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using pfFolderSize;

namespace pfFolderSize.Tests
{
    /// <summary>
    /// Drives the program as a user does: opens the main form, answers the modal dialogs that an
    /// action opens (in order) and records what each one said.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// A folder tree with known sizes: a.txt (1000), sub1/b.bin (2500), sub1/deep/c.dat (300),
        /// sub2/d.txt (3).
        /// </summary>
        public static string MakeTree()
        {
            string root = Path.Combine(Path.GetTempPath(), "pfTest" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Path.Combine(root, "sub1", "deep"));
            Directory.CreateDirectory(Path.Combine(root, "sub2"));
            File.WriteAllBytes(Path.Combine(root, "a.txt"), new byte[1000]);
            File.WriteAllBytes(Path.Combine(root, "sub1", "b.bin"), new byte[2500]);
            File.WriteAllBytes(Path.Combine(root, "sub1", "deep", "c.dat"), new byte[300]);
            File.WriteAllBytes(Path.Combine(root, "sub2", "d.txt"), new byte[3]);
            return root;
        }

        /// <summary>
        /// Opens the main form as the program starts it; settings name no last operation unless
        /// the test set one.
        /// </summary>
        public static MainForm Open(params string[] args)
        {
            MainForm frm = new MainForm(args);
            frm.Show();
            Application.DoEvents();
            return frm;
        }

        public static MainForm OpenScanned(string folder)
        {
            MainForm frm = null;
            Run(delegate { frm = folder == null ? Open() : Open(folder); });
            return frm;
        }

        public static void ClearSettings()
        {
            Properties.Settings.Default.LastStatisticsOperation = "";
            Properties.Settings.Default.MruList = "";
        }

        /// <summary>
        /// Runs action; each modal dialog it opens gets the next answer (closed when none is
        /// left). Returns the text of each dialog: a message box's message, else its title.
        /// </summary>
        public static List<string> Run(Action action, params Action<Form>[] answers)
        {
            List<string> seen = new List<string>();
            HashSet<Form> done = new HashSet<Form>();
            Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form f in new List<Form>(GetOpenForms()))
                {
                    if (f.Modal && f.Visible && !done.Contains(f))
                    {
                        done.Add(f);
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        seen.Add(text != null ? (string)text.GetValue(f) : f.Text);
                        (queue.Count > 0 ? queue.Dequeue() : Close)(f);
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }

        private static IEnumerable<Form> GetOpenForms()
        {
            foreach (Form f in Application.OpenForms)
            {
                yield return f;
            }
        }

        public static void Yes(Form f)
        {
            f.DialogResult = DialogResult.Yes;
        }

        public static void Ok(Form f)
        {
            f.DialogResult = DialogResult.OK;
        }

        public static void Close(Form f)
        {
            f.Close();
        }

        /// <summary>
        /// Answers a file dialog with path, pressing its Save or Open button.
        /// </summary>
        public static Action<Form> FileName(string path)
        {
            return delegate (Form f)
            {
                foreach (ComboBox c in Find<ComboBox>(f))
                {
                    if (c.DropDownStyle == ComboBoxStyle.DropDown)
                    {
                        c.Text = path;
                    }
                }
                foreach (Button b in Find<Button>(f))
                {
                    if (b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open")
                    {
                        b.PerformClick();
                        return;
                    }
                }
            };
        }

        public static List<T> Find<T>(Control parent) where T : Control
        {
            List<T> found = new List<T>();
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                {
                    found.Add((T)c);
                }
                found.AddRange(Find<T>(c));
            }
            return found;
        }
    }
}
