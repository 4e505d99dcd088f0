using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace AppGlobals
{
    /// <summary>
    /// Facts about the running program, read from its entry assembly.
    /// </summary>
    public class AppInfo
    {
        /// <summary>
        /// The product name of the entry assembly; the caption of the program's messages.
        /// </summary>
        public static string AssemblyProduct
        {
            get
            {
                Assembly assy = Assembly.GetEntryAssembly();
                object[] attributes = assy == null ? new object[0] : assy.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return Application.ProductName;
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        /// <summary>
        /// The full path of the entry assembly. A host's domain without one (a test runner's)
        /// gives the assembly whose config file the domain reads.
        /// </summary>
        public static string CurrentEntryAssembly
        {
            get
            {
                Assembly assy = Assembly.GetEntryAssembly();
                if (assy == null)
                {
                    return Path.ChangeExtension(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, null);
                }
                return assy.Location;
            }
        }

        public static string CurrentEntryAssemblyDirectory
        {
            get { return Path.GetDirectoryName(CurrentEntryAssembly); }
        }
    }
}
