// Stand-in for the recording-file library's Shpf.Exceptions.ShpfException: raised for an invalid or misused file.
using System;

namespace Shpf.Exceptions
{
    public partial class ShpfException : Exception
    {
        public ShpfException(string message) : base(message)
        {
        }
    }
}
