// Stand-in for Excel's interop assembly (not served by any registry): only the types and members
// that pfFolderSize's Excel export calls, so the program builds. Excel itself is a host program:
// the export runs only where Excel is installed.
using System;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat
    {
        xlOpenXMLWorkbook = 51,
        xlExcel8 = 56
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1
    }

    public interface Application
    {
        Workbooks Workbooks { get; }
        Range Columns { get; }
        Range Cells { get; }
        Workbook ActiveWorkbook { get; }
        void Quit();
    }

    public interface Workbooks
    {
        Workbook Add(object Template);
    }

    public interface Workbook
    {
        void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local);
    }

    public interface Range
    {
        object ColumnWidth { get; set; }
        object this[object RowIndex, object ColumnIndex] { get; set; }
    }
}
