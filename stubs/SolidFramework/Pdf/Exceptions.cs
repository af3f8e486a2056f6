// Stand-in for the SolidFramework PDF SDK: the errors raised when a PDF cannot be opened.
using System;

namespace SolidFramework.Pdf
{
    public class PasswordRequiredException : InvalidOperationException
    {
        public PasswordRequiredException() : base("A password is required to open this document.")
        {
        }
    }

    public class BadDataException : InvalidOperationException
    {
        public BadDataException(string message) : base(message)
        {
        }
    }
}
