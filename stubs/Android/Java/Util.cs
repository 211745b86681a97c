// Stand-in for the Android host's Java.Util types the app uses: Locale, Date, Calendar/GregorianCalendar
// (local time zone, as the host's default), and the Java.Util.Zip output stream writing a real zip file.
using System;
using System.IO;
using System.IO.Compression;

namespace Java.Util
{
    public partial class Locale : Java.Lang.Object
    {
        public static readonly Locale English = new Locale("en");
        public static readonly Locale Japanese = new Locale("ja");
        public static readonly Locale Chinese = new Locale("zh");

        private readonly string mLanguage;

        public Locale(string language)
        {
            mLanguage = language ?? "";
        }

        internal string Language
        {
            get { return mLanguage.Split('-', '_')[0].ToLowerInvariant(); }
        }

        public string ToLanguageTag()
        {
            return mLanguage.Replace('_', '-');
        }
    }

    // A point in time as milliseconds since 1970-01-01 UTC.
    public partial class Date : Java.Lang.Object
    {
        public Date(long milliseconds)
        {
            Time = milliseconds;
        }

        public long Time { get; set; }

        public bool After(Date when)
        {
            return Time > when.Time;
        }

        public bool Before(Date when)
        {
            return Time < when.Time;
        }

        // Minutes to add to local time to get UTC, as the host gives it.
        public int TimezoneOffset
        {
            get { return -(int)TimeZoneInfo.Local.GetUtcOffset(DateTimeOffset.FromUnixTimeMilliseconds(Time)).TotalMinutes; }
        }

        public override string ToString()
        {
            // Java's Date.toString puts the time zone before the year, for example "Mon Jan 05
            // 09:30:00 UTC 2015". This format leaves the zone out.
            return DateTimeOffset.FromUnixTimeMilliseconds(Time).ToLocalTime().ToString("ddd MMM dd HH:mm:ss yyyy");
        }
    }

    public partial class Calendar : Java.Lang.Object
    {
        private DateTime mLocal;

        protected Calendar(DateTime local)
        {
            mLocal = local;
        }

        public static Calendar Instance
        {
            get { return new GregorianCalendar(DateTime.Now); }
        }

        // Months are zero-based, as the host's are; milliseconds are kept.
        public void Set(int year, int month, int date, int hourOfDay, int minute, int second)
        {
            mLocal = new DateTime(year, 1, 1, 0, 0, 0, mLocal.Millisecond, DateTimeKind.Local).AddMonths(month).AddDays(date - 1)
                .AddHours(hourOfDay).AddMinutes(minute).AddSeconds(second);
        }

        public Date Time
        {
            get { return new Date(new DateTimeOffset(mLocal).ToUnixTimeMilliseconds()); }
        }
    }

    public partial class GregorianCalendar : Calendar
    {
        internal GregorianCalendar(DateTime local) : base(local)
        {
        }

        public GregorianCalendar(int year, int month, int dayOfMonth, int hourOfDay, int minute, int second)
            : base(new DateTime(year, 1, 1, 0, 0, 0, DateTimeKind.Local))
        {
            Set(year, month, dayOfMonth, hourOfDay, minute, second);
        }
    }
}

namespace Java.Util.Zip
{
    public partial class ZipException : Java.IO.IOException
    {
        public ZipException(string message) : base(message)
        {
        }
    }

    public partial class ZipEntry : Java.Lang.Object
    {
        public ZipEntry(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }

    // Writes a real zip archive to the stream it is given; closing it closes that stream.
    public partial class ZipOutputStream : Java.Lang.Object
    {
        private readonly ZipArchive mArchive;
        private Stream mEntry;

        public ZipOutputStream(Stream output)
        {
            mArchive = new ZipArchive(output, ZipArchiveMode.Create, false);
        }

        public void PutNextEntry(ZipEntry entry)
        {
            CloseEntry();
            // ZipArchive accepts a second entry with the same name. Java's putNextEntry throws
            // ZipException("duplicate entry") in that case.
            mEntry = mArchive.CreateEntry(entry.Name).Open();
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            // Writing before PutNextEntry, or after CloseEntry, throws NullReferenceException
            // here. Java throws ZipException("no current ZIP entry").
            mEntry.Write(buffer, offset, count);
        }

        public void Flush()
        {
            mEntry?.Flush();
        }

        public void CloseEntry()
        {
            mEntry?.Dispose();
            mEntry = null;
        }

        public void Close()
        {
            CloseEntry();
            mArchive.Dispose();
        }
    }
}
