// Stand-in for Syncfusion.XlsIO (ExcelEngine, IApplication, IWorkbook, IWorksheet, IRange…): the workbooks are
// handed on to the ClosedXML package, so SaveAs writes a real .xlsx holding the cells that were set.
using System;
using System.IO;

namespace Syncfusion.XlsIO
{
    public enum ExcelVersion
    {
        Excel2013,
        Excel2016
    }

    /// <summary>
    /// Entry point: Excel gives the application that creates workbooks. Dispose closes the workbooks still open.
    /// </summary>
    public partial class ExcelEngine : IDisposable
    {
        private readonly Implementation.ApplicationImpl mApplication;

        public ExcelEngine()
        {
            mApplication = new Implementation.ApplicationImpl();
        }

        public IApplication Excel
        {
            get { return mApplication; }
        }

        public void Dispose()
        {
            mApplication.CloseAll();
        }
    }

    public partial interface IApplication
    {
        /// <summary>
        /// The file format new workbooks are saved in; every version is written as .xlsx.
        /// </summary>
        ExcelVersion DefaultVersion { get; set; }

        IWorkbooks Workbooks { get; }
    }

    public partial interface IWorkbooks
    {
        /// <summary>
        /// A new workbook with the given number of empty worksheets (Sheet1, Sheet2…).
        /// </summary>
        IWorkbook Create(int sheetsQuantity);
    }

    public partial interface IWorkbook
    {
        IWorksheets Worksheets { get; }

        /// <summary>
        /// Writes the workbook as .xlsx to the stream (left open, at its end).
        /// </summary>
        void SaveAs(Stream stream);

        void Close();
    }

    public partial interface IWorksheets
    {
        IWorksheet this[int index] { get; }
    }

    public partial interface IWorksheet
    {
        /// <summary>
        /// The sheet's cells: Range["B3"] is one cell.
        /// </summary>
        IRange Range { get; }
    }

    public partial interface IRange
    {
        IRange this[string name] { get; }

        /// <summary>
        /// The cell's text; setting it stores a string.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// The cell's value: numbers are stored as numbers, text as text, also booleans and dates.
        /// </summary>
        object Value2 { get; set; }
    }
}
