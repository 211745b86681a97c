// Stand-in for Syncfusion.XlsIO.Implementation: the XlsIO objects, each over a ClosedXML object.
using System;
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO.Implementation
{
    internal partial class ApplicationImpl : IApplication, IWorkbooks
    {
        private readonly List<WorkbookImpl> mOpen = new List<WorkbookImpl>();

        public ApplicationImpl()
        {
            DefaultVersion = ExcelVersion.Excel2016;
        }

        /// <summary>
        /// DefaultVersion is stored, but nothing in this stub reads it: every workbook is written
        /// by ClosedXML as .xlsx. In Syncfusion XlsIO, new workbooks take this version.
        /// </summary>
        public ExcelVersion DefaultVersion { get; set; }

        public IWorkbooks Workbooks
        {
            get { return this; }
        }

        public IWorkbook Create(int sheetsQuantity)
        {
            WorkbookImpl workbook = new WorkbookImpl(this, sheetsQuantity);
            mOpen.Add(workbook);
            return workbook;
        }

        internal void Closed(WorkbookImpl workbook)
        {
            mOpen.Remove(workbook);
        }

        internal void CloseAll()
        {
            foreach (WorkbookImpl workbook in mOpen.ToArray())
            {
                workbook.Close();
            }
        }
    }

    internal partial class WorkbookImpl : IWorkbook, IWorksheets
    {
        private readonly ApplicationImpl mApplication;
        private readonly List<WorksheetImpl> mSheets = new List<WorksheetImpl>();
        private XLWorkbook mBook;

        public WorkbookImpl(ApplicationImpl application, int sheetsQuantity)
        {
            mApplication = application;
            mBook = new XLWorkbook();
            for (int i = 1; i <= Math.Max(1, sheetsQuantity); i++)
            {
                mSheets.Add(new WorksheetImpl(mBook.AddWorksheet("Sheet" + i)));
            }
        }

        public IWorksheets Worksheets
        {
            get { return this; }
        }

        public IWorksheet this[int index]
        {
            get { return mSheets[index]; }
        }

        public void SaveAs(Stream stream)
        {
            Book().SaveAs(stream);
        }

        public void Close()
        {
            if (mBook != null)
            {
                mBook.Dispose();
                mBook = null;
                mApplication.Closed(this);
            }
        }

        private XLWorkbook Book()
        {
            if (mBook == null)
            {
                throw new ObjectDisposedException("IWorkbook", "The workbook is closed.");
            }
            return mBook;
        }
    }

    internal partial class WorksheetImpl : IWorksheet
    {
        public WorksheetImpl(IXLWorksheet sheet)
        {
            Range = new SheetRange(sheet);
        }

        public IRange Range { get; }
    }

    /// <summary>
    /// The whole sheet as a range: only its indexer (one cell by address) is meaningful.
    /// </summary>
    internal partial class SheetRange : IRange
    {
        private readonly IXLWorksheet mSheet;

        public SheetRange(IXLWorksheet sheet)
        {
            mSheet = sheet;
        }

        public IRange this[string name]
        {
            get { return new CellRange(mSheet.Cell(name)); }
        }

        public string Text
        {
            get { return this["A1"].Text; }
            set { this["A1"].Text = value; }
        }

        public object Value2
        {
            get { return this["A1"].Value2; }
            set { this["A1"].Value2 = value; }
        }
    }

    internal partial class CellRange : IRange
    {
        private readonly IXLCell mCell;

        public CellRange(IXLCell cell)
        {
            mCell = cell;
        }

        public IRange this[string name]
        {
            get { return new CellRange(mCell.Worksheet.Cell(name)); }
        }

        public string Text
        {
            get { return mCell.GetFormattedString(); }
            set { mCell.Value = value ?? string.Empty; }
        }

        public object Value2
        {
            get
            {
                XLCellValue value = mCell.Value;
                if (value.IsNumber)
                {
                    return value.GetNumber();
                }
                if (value.IsBoolean)
                {
                    return value.GetBoolean();
                }
                if (value.IsDateTime)
                {
                    return value.GetDateTime();
                }
                if (value.IsBlank)
                {
                    return null;
                }
                return value.ToString();
            }
            set
            {
                if (value == null)
                {
                    mCell.Value = Blank.Value;
                }
                else if (value is string)
                {
                    mCell.Value = (string)value;
                }
                else if (value is bool)
                {
                    mCell.Value = (bool)value;
                }
                else if (value is DateTime)
                {
                    mCell.Value = (DateTime)value;
                }
                else if (value is TimeSpan)
                {
                    mCell.Value = (TimeSpan)value;
                }
                else if (value is IConvertible)
                {
                    mCell.Value = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    mCell.Value = value.ToString();
                }
            }
        }
    }
}
