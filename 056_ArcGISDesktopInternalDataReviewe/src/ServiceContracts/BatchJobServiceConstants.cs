/*
 * Defines a one-character end-of-value marker, U+0003, offered as both a char array and a string.
 */
using System.IO.Compression;
using ArcGIS.Desktop.Framework;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace ServiceContracts
{
    internal struct BatchJobServiceConstants
    {
        public static char[] EndOfValueTokenChars = { '\x0003' };
        /// <summary>
        /// Built once from the array when the type is initialized.
        /// </summary>
        public static string EndOfValueToken = new string(EndOfValueTokenChars);
    }
}
