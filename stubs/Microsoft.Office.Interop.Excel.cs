// Stand-in for Microsoft.Office.Interop.Excel, Microsoft Excel reached through COM, which no served
// package provides and Mono can't create: the types that ReadFile names, so that the program
// builds. Creating Excel by its class id still throws here, so ReadFile takes its "Excel is not
// installed" paths.
namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        bool Visible { get; set; }
        string Version { get; }
        Workbooks Workbooks { get; }
    }

    public interface Workbooks
    {
        Workbook Open(string fileName, object updateLinks, object readOnly, object format, object password,
            object writeResPassword, object ignoreReadOnlyRecommended, object origin, object delimiter,
            object editable, object notify, object converter, object addToMru, object local, object corruptLoad);
    }

    public interface Workbook
    {
        Sheets Sheets { get; }
        Sheets Worksheets { get; }
        void Close(object saveChanges, object fileName, object routeWorkbook);
    }

    public interface Sheets
    {
        int Count { get; }
        object this[object index] { get; }
    }

    public interface Worksheet
    {
        string Name { get; }
        Range Cells { get; }
    }

    public interface Range
    {
        string Text { get; }
        object this[object row, object column] { get; }
    }

    public enum XlPlatform
    {
        xlWindows
    }
}
