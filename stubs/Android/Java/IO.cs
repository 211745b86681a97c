// Stand-in for the Android host's Java.IO types the app uses: File on the real file system, the output
// stream over a real file, the buffered input stream, and the object streams of Java serialization.
using System;
using System.Collections.Generic;
using System.IO;

namespace Java.IO
{
    public partial class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public partial class File : Java.Lang.Object
    {
        private readonly string mPath;

        public File(string path)
        {
            // A null path becomes an empty one here, where the host's File throws
            // NullPointerException.
            mPath = path ?? "";
        }

        public string AbsolutePath
        {
            get { return System.IO.Path.GetFullPath(mPath); }
        }

        public string Name
        {
            get { return System.IO.Path.GetFileName(mPath.TrimEnd('/')); }
        }

        internal string Parent
        {
            get { return System.IO.Path.GetDirectoryName(mPath.TrimEnd('/')); }
        }

        public bool IsDirectory
        {
            get { return Directory.Exists(mPath); }
        }

        internal bool IsFile
        {
            get { return System.IO.File.Exists(mPath); }
        }

        public bool Exists()
        {
            return IsDirectory || IsFile;
        }

        // Deletes a file or an empty folder, as the host does.
        public bool Delete()
        {
            try
            {
                if (IsFile)
                {
                    System.IO.File.Delete(mPath);
                    return true;
                }
                if (IsDirectory)
                {
                    Directory.Delete(mPath, false);
                    return true;
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            return false;
        }

        public File[] ListFiles()
        {
            if (!IsDirectory)
            {
                return null;
            }
            List<File> files = new List<File>();
            foreach (string entry in Directory.GetFileSystemEntries(mPath))
            {
                files.Add(new File(entry));
            }
            return files.ToArray();
        }

        public bool Mkdir()
        {
            if (Exists() || !Directory.Exists(Parent ?? ""))
            {
                return false;
            }
            Directory.CreateDirectory(mPath);
            return true;
        }

        public bool Mkdirs()
        {
            if (Exists())
            {
                return false;
            }
            Directory.CreateDirectory(mPath);
            return true;
        }

        public bool RenameTo(File dest)
        {
            try
            {
                if (IsFile)
                {
                    System.IO.File.Move(mPath, dest.mPath, true);
                    return true;
                }
                if (IsDirectory && !dest.Exists())
                {
                    Directory.Move(mPath, dest.mPath);
                    return true;
                }
            }
            catch (IOException)
            {
            }
            return false;
        }

        // The stand-in's files are readable by everyone already.
        public bool SetReadable(bool readable)
        {
            return Exists();
        }

        public override string ToString()
        {
            return mPath;
        }
    }

    public abstract partial class OutputStream : Java.Lang.Object
    {
        public abstract void Write(byte[] buffer, int offset, int count);

        public virtual void Close()
        {
        }
    }

    public partial class FileOutputStream : OutputStream
    {
        private readonly FileStream mStream;

        public FileOutputStream(File file)
        {
            mStream = new FileStream(file.ToString(), FileMode.Create, FileAccess.Write);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            mStream.Write(buffer, offset, count);
        }

        public override void Close()
        {
            mStream.Dispose();
        }
    }

    public partial class BufferedInputStream : Java.Lang.Object
    {
        private readonly BufferedStream mStream;

        public BufferedInputStream(Stream input, int size)
        {
            mStream = new BufferedStream(input, size);
        }

        // Returns -1 at the end of the stream, as the host does.
        public int Read(byte[] buffer, int offset, int count)
        {
            int read = mStream.Read(buffer, offset, count);
            return read == 0 && count > 0 ? -1 : read;
        }

        public void Close()
        {
            mStream.Dispose();
        }
    }

    // Java serialization's object streams: objects written are read back in order.
    public partial class ObjectOutputStream : Java.Lang.Object
    {
        internal readonly Queue<object> mObjects = new Queue<object>();

        public void WriteObject(object obj)
        {
            mObjects.Enqueue(obj);
        }
    }

    public partial class ObjectInputStream : Java.Lang.Object
    {
        private readonly Queue<object> mObjects;

        internal ObjectInputStream(ObjectOutputStream written)
        {
            mObjects = new Queue<object>(written.mObjects);
        }

        public object ReadObject()
        {
            // Reading past the last written object throws InvalidOperationException from Dequeue,
            // where the host's stream throws EOFException.
            return mObjects.Dequeue();
        }
    }
}
