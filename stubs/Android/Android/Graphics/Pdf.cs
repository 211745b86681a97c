// Stand-in for the Android host's Android.Graphics.Pdf.PdfDocument: writes a real, minimal PDF with one page
// of the given size per finished page. Drawing on a page's canvas is a renderer's job, so pages are blank.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Android.Graphics.Pdf
{
    public partial class PdfDocument : Java.Lang.Object
    {
        private readonly List<PageInfo> mPages = new List<PageInfo>();
        private Page mCurrent;

        public Page StartPage(PageInfo pageInfo)
        {
            if (mCurrent != null)
            {
                throw new Java.Lang.IllegalStateException("Previous page not finished!");
            }
            mCurrent = new Page(pageInfo);
            return mCurrent;
        }

        public void FinishPage(Page page)
        {
            if (page != mCurrent)
            {
                throw new Java.Lang.IllegalStateException("invalid page");
            }
            mPages.Add(page.Info);
            mCurrent = null;
        }

        public void WriteTo(Stream output)
        {
            // A page that is still open is left out without error, unlike Android, which throws
            // IllegalStateException when WriteTo is called before the current page is finished.
            List<long> offsets = new List<long>();
            MemoryStream pdf = new MemoryStream();
            void Write(string text)
            {
                byte[] bytes = Encoding.ASCII.GetBytes(text);
                pdf.Write(bytes, 0, bytes.Length);
            }
            void Object(string body)
            {
                offsets.Add(pdf.Position);
                Write(offsets.Count + " 0 obj\n" + body + "\nendobj\n");
            }
            Write("%PDF-1.4\n");
            Object("<< /Type /Catalog /Pages 2 0 R >>");
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < mPages.Count; i++)
            {
                kids.Append(3 + 2 * i).Append(" 0 R ");
            }
            Object("<< /Type /Pages /Kids [" + kids.ToString().TrimEnd() + "] /Count " + mPages.Count + " >>");
            for (int i = 0; i < mPages.Count; i++)
            {
                PageInfo info = mPages[i];
                Object(string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << >> /Contents {2} 0 R >>",
                    info.PageWidth, info.PageHeight, 4 + 2 * i));
                Object("<< /Length 0 >>\nstream\n\nendstream");
            }
            long xref = pdf.Position;
            StringBuilder table = new StringBuilder();
            table.Append("xref\n0 ").Append(offsets.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (long offset in offsets)
            {
                table.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            }
            table.Append("trailer\n<< /Size ").Append(offsets.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            Write(table.ToString());
            pdf.Position = 0;
            pdf.CopyTo(output);
        }

        public void Close()
        {
            // Close only empties the document, so it stays usable, unlike Android, where StartPage
            // and WriteTo throw IllegalStateException once the document is closed.
            mPages.Clear();
            mCurrent = null;
        }

        public sealed partial class Page : Java.Lang.Object
        {
            internal Page(PageInfo info)
            {
                Info = info;
                Canvas = new Canvas();
            }

            internal PageInfo Info { get; }

            public Canvas Canvas { get; }
        }

        public sealed partial class PageInfo : Java.Lang.Object
        {
            private PageInfo(int width, int height, int number)
            {
                PageWidth = width;
                PageHeight = height;
                PageNumber = number;
            }

            internal int PageWidth { get; }

            internal int PageHeight { get; }

            internal int PageNumber { get; }

            public sealed partial class Builder : Java.Lang.Object
            {
                private readonly int mWidth;
                private readonly int mHeight;
                private readonly int mNumber;

                public Builder(int pageWidth, int pageHeight, int pageNumber)
                {
                    // The sizes and number are not checked, unlike Android, which throws
                    // IllegalArgumentException for a width or height that is not positive or a
                    // negative page number.
                    mWidth = pageWidth;
                    mHeight = pageHeight;
                    mNumber = pageNumber;
                }

                public PageInfo Create()
                {
                    return new PageInfo(mWidth, mHeight, mNumber);
                }
            }
        }
    }
}
