using System;
using System.Text;

namespace OBVOZO.ElraVo
{
    /// <summary> String Utility functions
    /// </summary>
    public static class UtilString
    {
        /// <summary>
        /// Convert string to jis string. Used for filename.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The converted string.</returns>
        public static string J2UC(string str)
        {
            try
            {
                //Add Provider For CodePage Encoding
                System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

                // Shift_JIS and ISO-2022-JP are not available on .NET 8 unless the code-pages
                // provider is registered; without it, GetEncoding throws.
                System.Text.Encoding jisEncoding = System.Text.Encoding.GetEncoding("iso-2022-jp"); // JIS

                byte[] jisold = System.Text.Encoding.GetEncoding("shift_jis").GetBytes(str); // Shift_JIS

                int len = 0;
                // Three bytes go before the Shift_JIS bytes and three after them, hence the extra
                // 6: a 4-byte input gives a 10-byte buffer.
                byte[] tmp = new byte[jisold.Length + 6];
                tmp[len++] = 0x1b;
                tmp[len++] = 0x24;
                tmp[len++] = 0x42;
                foreach (byte b in jisold)
                {
                    tmp[len++] = b;
                }
                tmp[len++] = 0x1b;
                tmp[len++] = 0x28;
                tmp[len++] = 0x42;
                return jisEncoding.GetString(tmp);
            }
            catch (Exception)
            {
                // Any failure, including a null str, returns the input unchanged.
                return str;
            }
        }

        /// <summary>
        /// Parses a string to T.
        /// If an exception is thrown, the function will return <c>false</c> else will return <c>true</c>
        /// </summary>
        /// <typeparam name="T"> The target type.</typeparam>
        /// <param name="str">The string.</param>
        /// <param name="outval">The T.</param>
        /// <returns>true if the conversion is performed; otherwise, false.</returns>
        public static bool TryParse<T>(string str, out T outval)
        {
            outval = default;
            // Null or empty input counts as success and leaves outval at default(T), for example 0
            // for int or null for string.
            if (String.IsNullOrEmpty(str))
                return true;

            try
            {
                var conv = System.ComponentModel.TypeDescriptor.GetConverter(typeof(T));
                if (conv == null) return false;
                // Any converter exception, such as "abc" for int, gives false, and outval stays
                // default.
                outval = (T)conv.ConvertFromString(str);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Convert string to short.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The converted short.</returns>
        public static short ToSht(string str)
        {
            // Unparseable, null or out-of-range input gives 0; "70000", for example, exceeds
            // short's maximum of 32767. Callers cannot tell a real 0 from a failure. The same
            // holds for ToInt, ToLng and ToDbl.
            _ = short.TryParse(str, out short res);
            return res;
        }
        /// <summary>
        /// Convert string to integer.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The converted integer.</returns>
        public static int ToInt(string str)
        {
            _ = int.TryParse(str, out int res);
            return res;
        }
        /// <summary>
        /// Convert string to long.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The converted long.</returns>
        public static long ToLng(string str)
        {
            _ = long.TryParse(str, out long res);
            return res;
        }
        /// <summary>
        /// Convert string to double.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The converted double.</returns>
        public static double ToDbl(string str)
        {
            // Parsing uses the current culture, so the accepted decimal separator depends on it.
            _ = double.TryParse(str, out double res);
            return res;
        }
        /// <summary>
        /// Return substring by byte size.
        /// </summary>
        /// <param name="stTarget">Target string.</param>
        /// <param name="iStart">Start position.</param>
        /// <param name="iByteSize">Byte size.</param>
        /// <returns>The substring.</returns>
        public static string SubStringB(string stTarget, int iStart, int iByteSize)
        {
            // iStart and iByteSize count Shift_JIS bytes, not characters. "あいう" is 6 bytes, so
            // SubStringB("あいう", 2, 4) gives "いう".
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            System.Text.Encoding sjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");
            byte[] bts = sjisEnc.GetBytes(stTarget);
            // A start past the end gives an empty string, and a length running past the end is cut
            // to the remaining bytes.
            if (bts.Length < iStart)
                return "";
            if (bts.Length < iStart + iByteSize)
                return sjisEnc.GetString(bts, iStart, bts.Length - iStart);
            return sjisEnc.GetString(bts, iStart, iByteSize);
        }

        //----------------------------------------------------------------------------
        //文字種別判定
        //----------------------------------------------------------------------------
        /// <summary>
        /// Check whether the character is an alphabet.
        /// </summary>
        /// <param name="stTarget">Target string.</param>
        /// <param name="iPos">Index of the character.</param>
        /// <returns>True if the character is an alphabet else false.</returns>
        public static bool IsAlpha(string stTarget, int iPos)
        {
            // iPos must be a valid index, or ToCharArray throws. Only ASCII letters count;
            // full-width letters return false.
            char chr = stTarget.ToCharArray(iPos, 1)[0];
            if (chr >= 'a' && chr <= 'z')
                return true;
            if (chr >= 'A' && chr <= 'Z')
                return true;
            return false;
        }
        /// <summary>
        /// Check whether the character is a numeric.
        /// </summary>
        /// <param name="stTarget">Target string.</param>
        /// <param name="iPos">Position of character.</param>
        /// <returns>True if the character is a numeric else false.</returns>
        public static bool IsDigit(string stTarget, int iPos)
        {
            char chr = stTarget.ToCharArray(iPos, 1)[0];
            // Only ASCII 0 to 9 count; full-width and other Unicode digits return false.
            if (chr >= '0' && chr <= '9')
                return true;
            return false;
        }
        /// <summary>
        /// Check whether the character is an alphabet or numeric.
        /// </summary>
        /// <param name="stTarget">Target string.</param>
        /// <param name="iPos">Position of the character.</param>
        /// <returns>True if the character is an alphabet or numeric else false.</returns>
        public static bool IsAlphaOrDigit(string stTarget, int iPos)
        {
            if (IsAlpha(stTarget, iPos))
                return true;
            if (IsDigit(stTarget, iPos))
                return true;
            return false;
        }
        /// <summary>
        /// Check whether the character is a special character.
        /// </summary>
        /// <param name="stTarget">Target string.</param>
        /// <param name="iPos">Position of the character.</param>
        /// <returns>True if the character is a special character else false.</returns>
        public static bool IsKigo(string stTarget, int iPos)
        {
            return IsKigo(stTarget.ToCharArray(iPos, 1)[0]);
        }
        /// <summary>
        /// Check whether the character is a special character, such as forward slashes, curly brackets,
        /// backslashes, colons, less than, greater than, question marks and other ASCII symbols.
        /// </summary>
        /// <param name="chr"></param>
        /// <returns></returns>
        public static bool IsKigo(char chr)
        {
            switch (chr)
            {
                // All 32 ASCII punctuation characters are listed. Space, letters, digits and
                // full-width symbols return false.
                case '!':
                case '/':
                case ':':
                case '*':
                case '?':
                case '\\':
                case '-':
                case '<':
                case '>':
                case '|':
                case '+':
                case '\'':
                case '(':
                case '#':
                case '$':
                case '%':
                case '&':
                case '"':
                case ')':
                case '=':
                case '~':
                case '^':
                case '`':
                case '@':
                case '[':
                case ']':
                case '{':
                case '}':
                case ';':
                case ',':
                case '.':
                case '_':
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Remove control code.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The processed string.</returns>
        public static string RemoveCtrlCode(string str)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                string p = str.Substring(i, 1);
                char ch = p[0];
                // This drops U+0000 to U+001F, including tab, CR and LF, as well as U+007F. All
                // other characters are kept in order.
                if (ch >= '\x0000' && ch <= '\x001F' || ch == '\x007F')
                {
                    //Ignore
                }
                else
                {
                    sb.Append(p);
                }
            }

            return sb.ToString();
        }
    }
}
