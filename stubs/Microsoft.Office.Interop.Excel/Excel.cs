// Stand-in for Microsoft.Office.Interop.Excel (Microsoft Excel, a host program that is not rebuilt here).
// It holds only the types and members DormeRex calls; it opens no workbook and reads no cell.
namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        public object Value2 { get; set; }
    }

    public class Cells
    {
        public object this[int row, int column] { get { return new Range(); } }
    }

    public class Worksheet
    {
        public Cells Cells { get; } = new Cells();
    }

    public class Sheets
    {
        public object this[object index] { get { return new Worksheet(); } }
    }

    public class Workbook
    {
        public Sheets Sheets { get; } = new Sheets();
        public void Close(object saveChanges = null, object fileName = null, object routeWorkbook = null) { }
    }

    public class Workbooks
    {
        public Workbook Open(string fileName, object a2, object a3, object a4, object a5, object a6, object a7, object a8,
                             object a9, object a10, object a11, object a12, object a13, object a14, object a15) { return new Workbook(); }
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
    }
}
