/*
 * Exception that carries only a message, passed straight to Exception.
 */
using System;

namespace AvDLL
{
    public class LicenseException : Exception
    {
        public LicenseException(String spec) : base(spec) {}

    }
}
