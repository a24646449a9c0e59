/*
 * String helpers for Japanese text. They re-encode Shift_JIS bytes as ISO-2022-JP, parse strings
 * with default fallbacks, cut substrings by Shift_JIS byte counts, test single characters for
 * ASCII letters, digits or punctuation, and strip control characters. Methods that use Shift_JIS
 * register the code pages provider first, because the named code page encodings are looked up
 * through it.
 */
using System;
using System.Linq;
using System.Text;

namespace OBVOZO.ElraVo
{
    public static class UtilString
    {
        //String拡張してしまうと適用範囲が広すぎる（全ての文字列に影響）＝デリゲート注意

        #region 文字コード変換

        /// <summary>
        /// Shift-JIS　⇔　ISO-2022-JPに文字コード変換（SJIS同士は変更しない）
        /// </summary>
        /// <param name="str">変換したい文字</param>
        public static string J2UC(string str)
        {
            // Any exception, including a missing encoding, returns the input unchanged.
            try
            {
                //shift-jisに変換
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                Encoding enc2022 = Encoding.GetEncoding("iso-2022-jp");
                // Encodes the input as Shift_JIS bytes and wraps them between two fixed three-byte
                // sequences, which is why the buffer has six extra bytes. The whole buffer is then
                // decoded as ISO-2022-JP.
                byte[] sjisByteArray = Encoding.GetEncoding("shift_jis").GetBytes(str);
                int index = 0;
                byte[] jisByteArray = new byte[sjisByteArray.Length + 6];
                jisByteArray[index++] = 0x1b;
                jisByteArray[index++] = 0x24;
                jisByteArray[index++] = 0x42;

                foreach (byte b in sjisByteArray)
                {
                    jisByteArray[index++] = b;
                }

                jisByteArray[index++] = 0x1b;
                jisByteArray[index++] = 0x28;
                jisByteArray[index++] = 0x42;

                // iso-2022-jp用のエンコード結果をiso-2022-jpとしてstringに変換
                return enc2022.GetString(jisByteArray);
            }
            catch (Exception)
            {
                //失敗したらそのまま返す
                return str;
            }
        }


        #endregion

        #region 変換

        //変換（ジェネリック型を使用して型を指定しない）
        public static bool TryParse<T>(string str, out T outval)
        {
            // outval starts as default and keeps that value on every failure path. Null or empty
            // input counts as success with the default, so TryParse<int>("") gives true and 0,
            // while "abc" gives false and 0.
            outval = default!;

            // 空文字列の処理
            if (string.IsNullOrEmpty(str))
            {
                return true;
            }

            // 文字列を変換する
            try
            {
                // 指定型のコンバーターを取得
                System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(T));
                if (converter == null)
                {
                    return false;
                }

                // 変換して返す
                outval = (T)converter.ConvertFromString(str);
                return true;
            }
            catch
            {
                return false;
            }
        }

        //Short変換（失敗ならむこうの値）
        public static short ToSht(string str)
        {
            // A failed parse leaves 0, so both "abc" and the out-of-range "70000" give 0.
            Int16.TryParse(str, out short outval);
            return outval;
        }

        //Int変換（失敗ならむこうの値）
        public static int ToInt(string str)
        {
            int.TryParse(str, out int outval);
            return outval;
        }
        //Long変換（失敗ならむこうの値）
        public static long ToLng(string str)
        {
            Int64.TryParse(str, out long outval);
            return outval;
        }
        //Double変換（失敗ならむこうの値）
        public static double ToDbl(string str)
        {
            // Parses with the current culture, so the decimal separator follows the machine's
            // settings.
            double.TryParse(str, out double outval);
            return outval;
        }


        #endregion

        #region key値及び数値文字列チェック

        /// <summary>
        /// 【SQLエラー回避】バイト指定の文字列切出し
        /// </summary>
        /// <param name="stTarget">文字列</param>
        /// <param name="iStart">バイト位置（０が起点）</param>
        /// <param name="iByteSize">取得長（バイト単位）</param>
        /// <returns>切出した文字列</returns>
        public static string SubStringB(string stTarget, int iStart, int iByteSize)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Encoding sjisEnc = Encoding.GetEncoding("Shift_JIS");
            // Start and size count Shift_JIS bytes: ASCII characters take one byte and full-width
            // characters take two.
            byte[] Bytes = sjisEnc.GetBytes(stTarget);
            // A start past the end gives an empty string. A start equal to the length falls
            // through the checks and also gives an empty string.
            if (Bytes.Length < iStart)
                return "";

            // A range running past the end is cut at the end, so "abcde" with start 3 and size 5
            // gives "de".
            if (Bytes.Length < iStart + iByteSize)
                return sjisEnc.GetString(Bytes, iStart, Bytes.Length - iStart);

            return sjisEnc.GetString(Bytes, iStart, iByteSize);
        }

        /// <summary>
        /// アルファベット判定
        /// </summary>
        /// <param name="stTarget">文字列</param>
        /// <param name="iPos">バイト位置（０が起点）</param>
        /// <returns></returns>
        public static bool IsAlpha(string stTarget, int iPos)
        {
            // iPos indexes UTF-16 characters, not bytes, and an index outside the string throws.
            // Only ASCII letters count; full-width letters return false.
            char chr = stTarget.ToCharArray(iPos, 1)[0];

            if (chr >= 'a' && chr <= 'z')
                return true;

            if (chr >= 'A' && chr <= 'Z')
                return true;

            return false;
        }
        /// <summary>
        /// 数値判定
        /// </summary>
        /// <param name="stTarget">文字列</param>
        /// <param name="iPos">バイト位置（０が起点）</param>
        /// <returns></returns>
        public static bool IsDigit(string stTarget, int iPos)
        {
            char chr = stTarget.ToCharArray(iPos, 1)[0];
            // Only the ASCII digits 0 to 9 count; full-width digits return false.
            if (chr >= '0' && chr <= '9')
                return true;

            return false;
        }
        /// <summary>
        /// アルファベットまたは数値判定
        /// </summary>
        /// <param name="stTarget">文字列</param>
        /// <param name="iPos">バイト位置（０が起点）</param>
        /// <returns></returns>
        public static bool IsAlphaOrDigit(string stTarget, int iPos)
        {
            if (IsAlpha(stTarget, iPos))
                return true;

            if (IsDigit(stTarget, iPos))
                return true;
            return false;
        }
        /// <summary>
        /// 記号判定
        /// </summary>
        /// <param name="stTarget">文字列</param>
        /// <param name="iPos">バイト位置（０が起点）</param>
        /// <returns></returns>
        public static bool IsKigo(string stTarget, int iPos)
        {
            return IsKigo(stTarget.ToCharArray(iPos, 1)[0]);
        }

        /// <summary>
        /// 記号判定
        /// </summary>
        /// <param name="chr">文字</param>
        public static bool IsKigo(char chr)
        {
            // The cases are exactly the 32 printable ASCII punctuation characters. Space, letters,
            // digits and any non-ASCII symbol return false.
            switch (chr)
            {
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

        #endregion

        #region コントロールコードの削除
        /// <summary>
        /// コントロールコードの削除（0x00～0x1F,0x7F)を削除
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string RemoveCtrlCode(string str)
        {
            // Drops U+0000 to U+001F and U+007F, including tab, carriage return and line feed, so
            // "a\tb\r\n" becomes "ab". All other characters, surrogate halves included, are kept
            // in order.
            StringBuilder sbBuf = new StringBuilder();

            for (int i = 0; i < str.Length; i++)
            {
                string stBuf = str.Substring(i, 1);
                char chr = stBuf[0];

                if ('\x00' <= chr && chr <= '\x1F') continue;
                if (chr == '\x7f') continue;

                sbBuf.Append(stBuf);
            }

            return sbBuf.ToString();

        }
        #endregion
    }
}
