using System;
using System.Data;

namespace PFDataAccessObjects
{
    /// <summary>
    /// Writes data tables to files.
    /// </summary>
    public class PFDataExporter
    {
        /// <summary>
        /// Writes the table and its schema to one XML file that DataTable.ReadXml reads back.
        /// </summary>
        public void ExportDataTableWithSchemaToXmlFile(DataTable dt, string outputFile)
        {
            dt.WriteXml(outputFile, XmlWriteMode.WriteSchema);
        }
    }
}
