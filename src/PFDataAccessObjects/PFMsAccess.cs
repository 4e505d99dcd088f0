/*
 * Builds Access database files and moves DataTable contents into them. The static CreateDatabase
 * makes an empty file through the ADOX COM catalog. An instance bound to one path opens an OLE DB
 * connection, creates a table whose columns follow a DataTable's, and inserts that DataTable's
 * rows. Its methods share one connection and one SQL buffer: CreateTable opens and closes a
 * connection itself when none is open, while ImportDataFromDataTable uses the open one, so
 * OpenConnection comes before it and CloseConnection after.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace PFDataAccessObjects
{
    /// <summary>
    /// The file format of an Access database.
    /// </summary>
    public enum AccessVersion
    {
        Access2003,
        Access2007
    }

    /// <summary>
    /// The OLE DB provider that opens an Access database.
    /// </summary>
    public enum PFAccessOleDbProvider
    {
        Jet4OleDbProvider,
        AceOleDbProvider
    }

    /// <summary>
    /// Creates Access databases and fills their tables from DataTables through OLE DB.
    /// </summary>
    public class PFMsAccess
    {
        #region PFMsAccess property fields

        /// <summary>
        /// Shared by CreateTable and ImportDataFromDataTable; each clears it by setting Length to 0
        /// before building its statement.
        /// </summary>
        private StringBuilder _sql = new StringBuilder();
        private string _databasePath = string.Empty;
        private PFAccessOleDbProvider _oleDbProvider = PFAccessOleDbProvider.AceOleDbProvider;
        private OleDbConnection _conn = null;

        #endregion
        #region PFMsAccess CTORs

        /// <summary>
        /// A .mdb file is opened with Jet, any other with ACE, until OleDbProvider is set.
        /// </summary>
        public PFMsAccess(string databasePath)
        {
            _databasePath = databasePath;
            // Only the extension decides, without regard to case: "C:\\db\\Sales.MDB" gives Jet
            // 4.0, while ".accdb" keeps the ACE default.
            if (Path.GetExtension(databasePath).ToLower() == ".mdb")
            {
                _oleDbProvider = PFAccessOleDbProvider.Jet4OleDbProvider;
            }
        }

        #endregion
        #region PFMsAccess Properties

        public PFAccessOleDbProvider OleDbProvider
        {
            get { return _oleDbProvider; }
            set { _oleDbProvider = value; }
        }

        public bool IsConnected
        {
            get { return _conn != null && _conn.State == ConnectionState.Open; }
        }

        #endregion
        #region PFMsAccess methods

        private static string GetConnectionString(string databasePath, PFAccessOleDbProvider provider)
        {
            // Any value other than Jet4OleDbProvider selects ACE 12.0; for example Jet with
            // C:\\data\\a.mdb gives "Provider=Microsoft.Jet.OLEDB.4.0;Data
            // Source=C:\\data\\a.mdb".
            string providerName = provider == PFAccessOleDbProvider.Jet4OleDbProvider ? "Microsoft.Jet.OLEDB.4.0" : "Microsoft.ACE.OLEDB.12.0";
            return "Provider=" + providerName + ";Data Source=" + databasePath;
        }

        /// <summary>
        /// Creates an empty database file through ADOX's Catalog: Jet 4.0 for Access2003, ACE
        /// 12.0 for Access2007. Throws where ADOX is not installed.
        /// </summary>
        public static void CreateDatabase(string databasePath, AccessVersion version, bool overwriteExisting, string user, string password)
        {
            // An existing file is deleted only when overwriteExisting is set; otherwise the call
            // throws before anything on disk changes.
            if (File.Exists(databasePath))
            {
                if (!overwriteExisting)
                {
                    throw new System.Exception("Database already exists: " + databasePath);
                }
                File.Delete(databasePath);
            }

            PFAccessOleDbProvider provider = version == AccessVersion.Access2003 ? PFAccessOleDbProvider.Jet4OleDbProvider : PFAccessOleDbProvider.AceOleDbProvider;
            string connectionString = GetConnectionString(databasePath, provider);
            if (version == AccessVersion.Access2003)
            {
                connectionString += ";Jet OLEDB:Engine Type=5";
            }
            // The password is added to the creation string only when it is non-empty, so only then
            // is the new file created with one.
            if (!string.IsNullOrEmpty(password))
            {
                connectionString += ";Jet OLEDB:Database Password=" + password;
            }

            // ADOX is bound late through its ProgID, so no interop assembly is referenced; a null
            // type means the class is not registered on the machine.
            Type catalogType = Type.GetTypeFromProgID("ADOX.Catalog");
            if (catalogType == null)
            {
                throw new System.Exception("ADOX.Catalog is not installed on this system.");
            }
            object catalog = Activator.CreateInstance(catalogType);
            try
            {
                // Catalog.Create builds the file and returns an ADO connection opened on it;
                // closing it here keeps this process from holding the new file open.
                object conn = catalogType.InvokeMember("Create", BindingFlags.InvokeMethod, null, catalog, new object[] { connectionString });
                if (conn != null)
                {
                    conn.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, conn, null);
                }
            }
            finally
            {
                Marshal.ReleaseComObject(catalog);
            }
        }

        public void OpenConnection()
        {
            // Each call replaces _conn with a new connection and does not close an earlier one, so
            // each call is paired with CloseConnection.
            _conn = new OleDbConnection(GetConnectionString(_databasePath, _oleDbProvider));
            _conn.Open();
        }

        public void CloseConnection()
        {
            if (_conn != null)
            {
                _conn.Close();
                _conn.Dispose();
                _conn = null;
            }
        }

        /// <summary>
        /// Creates a table named after the DataTable with a column of a matching Access type for
        /// each DataColumn. Opens and closes its own connection when none is open.
        /// </summary>
        public void CreateTable(DataTable dt)
        {
            // Read before anything opens, so the finally block closes only a connection this call
            // opened and leaves a caller's open connection as it was.
            bool openedHere = !IsConnected;

            _sql.Length = 0;
            _sql.Append("CREATE TABLE [");
            _sql.Append(dt.TableName);
            _sql.Append("] (");
            // For example columns Id (Int32) and Name (String, MaxLength 50) in table People give
            // CREATE TABLE [People] ([Id] INTEGER, [Name] TEXT(50)).
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (i > 0)
                {
                    _sql.Append(", ");
                }
                _sql.Append("[");
                _sql.Append(dt.Columns[i].ColumnName);
                _sql.Append("] ");
                _sql.Append(GetAccessType(dt.Columns[i]));
            }
            _sql.Append(")");

            try
            {
                if (openedHere)
                {
                    OpenConnection();
                }
                using (OleDbCommand cmd = new OleDbCommand(_sql.ToString(), _conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (openedHere)
                {
                    CloseConnection();
                }
            }
        }

        private static string GetAccessType(DataColumn col)
        {
            switch (Type.GetTypeCode(col.DataType))
            {
                case TypeCode.Boolean:
                    return "BIT";
                case TypeCode.Byte:
                    return "BYTE";
                case TypeCode.Int16:
                    return "SMALLINT";
                case TypeCode.Int32:
                    return "INTEGER";
                case TypeCode.Int64:
                case TypeCode.Decimal:
                    return "DECIMAL(28,0)";
                case TypeCode.Single:
                    return "REAL";
                case TypeCode.Double:
                    return "FLOAT";
                case TypeCode.DateTime:
                    return "DATETIME";
                default:
                    // Every other type, strings among them, becomes text: a MaxLength of 1 to 255
                    // gives TEXT(n), while -1 (a DataColumn with no limit set) or 300 gives MEMO.
                    return (col.MaxLength > 0 && col.MaxLength <= 255) ? "TEXT(" + col.MaxLength.ToString() + ")" : "MEMO";
            }
        }

        /// <summary>
        /// Inserts every row of the DataTable into the table of the same name, values passed as
        /// parameters.
        /// </summary>
        public void ImportDataFromDataTable(DataTable dt)
        {
            StringBuilder values = new StringBuilder();

            // The statement lists the columns in DataTable order with one ? each; OLE DB binds ?
            // markers by position, so the parameters added below must follow that order, and their
            // names play no part.
            _sql.Length = 0;
            _sql.Append("INSERT INTO [");
            _sql.Append(dt.TableName);
            _sql.Append("] (");
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                _sql.Append(i > 0 ? ", [" : "[");
                _sql.Append(dt.Columns[i].ColumnName);
                _sql.Append("]");
                values.Append(i > 0 ? ", ?" : "?");
            }
            _sql.Append(") VALUES (");
            _sql.Append(values.ToString());
            _sql.Append(")");

            // Runs on the connection already open from OpenConnection; this method opens none. One
            // command is built and run once per row.
            using (OleDbCommand cmd = new OleDbCommand(_sql.ToString(), _conn))
            {
                foreach (DataRow row in dt.Rows)
                {
                    // Cleared and re-added for each row; AddWithValue infers each OLE DB type from
                    // that row's value, and an empty cell is DBNull.Value.
                    cmd.Parameters.Clear();
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        cmd.Parameters.AddWithValue("@p" + i.ToString(), row[i]);
                    }
                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion
    }
}
