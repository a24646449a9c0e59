using System;

namespace HTMLext.Base
{
    /// <summary>
    /// Working with data presented by a set of bytes
    /// </summary>
    public static class Bytes
    {
        /// <summary>
        /// Creates a byte array by conversion from text representation
        /// </summary>
        /// <param name="base64String">String with base64 binary data representation</param>
        /// <returns>Byte array containing the data from the string</returns>
        public static byte[] BytesFromBase64(string base64String)
        {
            // Null input and malformed base64 both come back as null instead of throwing, so
            // callers must check for null before using the result.
            try
            {
                return Convert.FromBase64String(base64String);
            }
            catch (ArgumentNullException) //base64String == null
            {
                Console.WriteLine("Base 64 string is null.");
                return null;
            }
            catch // base64String..Length is not 4,
            //or the length is not an even multiple of 4.
            {
                // Any non-null failure lands here, not just length errors: invalid characters also
                // raise FormatException and take this path.
                Console.WriteLine("Base 64 string length is not 4 or is not an even multiple of 4.");
                return null;
            }
        }
    }
}
