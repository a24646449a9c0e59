/*
 * Converts between zero-based column indexes and column letters, and parses or builds cell and
 * range references such as B12 or A1:C3. Column letters go through GetIntFromToken and
 * GetTokenFromInt or the private GetCol. Cell strings are split at their first digit by FindDigit.
 * Most methods keep row numbers as written, but the GetColRow overloads and the four-int
 * GetRangeRef use zero-based rows and shift them by one.
 */
using System;
using HTMLext;

namespace HTMLext.Converters.Excel
{
    public class UExcel
    {
        /// <summary>
        /// Index must stay within 0 to 25: 0 gives A and 25 gives Z.
        /// </summary>
        private static char GetLetterFromInt(int index)
        {
            return (char)('A' + index);
        }

        private static int GetIntFromLetter(char letter)
        {
            return letter - 'A';
        }

        /// <summary>
        /// One-letter names come first, two-letter names start at 26 and three-letter names at 702
        /// (26 + 26*26). So "AA" gives 26, "BA" gives 52 and "AAA" gives 702.
        /// </summary>
        public static int GetIntFromToken(string token)
        {
            var len = token.Length;
            if ( len == 1 )
            {
                return GetIntFromLetter(token[0]);
            }
            if ( len == 2 )
            {
                return 26 + (26 * GetIntFromLetter(token[0])) + GetIntFromLetter(token[1]);
            }
            return 702 + ((26 * ((26 * GetIntFromLetter(token[0])) + GetIntFromLetter(token[1]))) + GetIntFromLetter(token[2]));
        }

        /// <summary>
        /// Reverses GetIntFromToken for up to two letters. For 26, (26/26)-1 = 0 and 26%26 = 0,
        /// which gives "AA"; 52 gives "BA". Any index of 702 or more yields "ZZ".
        /// </summary>
        public static string GetTokenFromInt(int index)
        {
            if ( index < 26 )
            {
                var token = GetLetterFromInt(index);
                return token.ToString();
            }
            if ( index < 702 )
            {
                var start = GetLetterFromInt((index / 26) - 1);
                var last = GetLetterFromInt(index % 26);
                return start.ToString() + last;
            }
            return "ZZ";
        }

        /// <summary>
        /// Does the same two-letter conversion as GetTokenFromInt, without the 702 cap.
        /// </summary>
        private static string GetCol(int col)
        {
            var letter = GetLetterFromInt(col % 26);
            string position = letter.ToString();
            if ( col >= 26 )
            {
                letter = GetLetterFromInt((col / 26) - 1);
                position = letter + position;
            }
            return position;
        }

        /// <summary>
        /// Returns columns first, then rows, as {colTL, colBR, rowTL, rowBR}, with rows as written:
        /// "B2:D5" gives {1, 3, 2, 5}.
        /// </summary>
        public static int[] GetRange(string Range)
        {
            var tokens = Range.Split(':');
            var tl = GetColRowFromCell(tokens[0]);
            var br = GetColRowFromCell(tokens[1]);
            return new[] { tl[0], br[0], tl[1], br[1] };
        }

        /// <summary>
        /// Expects {col1, row1, col2, row2} with rows as written, the order GetRangeRef(string)
        /// returns: {0, 1, 2, 3} gives "A1:C3".
        /// </summary>
        public static string GetRangeRef(int[] range)
        {
            var tl = GetTokenFromInt(range[0]);
            var br = GetTokenFromInt(range[2]);
            var rs = $"{tl}{range[1]}:{br}{range[3]}";
            return rs;
        }

        /// <summary>
        /// Takes single-letter columns only and one row as written: (0, 2, 7) gives "A7:C7".
        /// </summary>
        public static string GetRangeRef(int colMin, int colMax, int row)
        {
            var tl = GetLetterFromInt(colMin);
            var br = GetLetterFromInt(colMax);
            var rs = $"{tl}{row}:{br}{row}";
            return rs;
        }

        /// <summary>
        /// Shifts a cell by x columns and y rows: ("B12", 1, 2) gives "C14".
        /// </summary>
        public static string ChangeColRowRef(string Position, int x, int y)
        {
            var res = GetColRowFromCell(Position);
            res[0] += x;
            res[1] += y;
            return GetColRowFromInt(res);
        }

        public static int GetColFromCell(string Position)
        {
            var iDigit = FindDigit(Position);
            var colNameRef = Position.Substring(0, iDigit);
            return GetIntFromToken(colNameRef);
        }

        public static string GetColRowFromInt(int[] Position)
        {
            var col = GetCol(Position[0]);
            var row = Position[1].ToString();
            return col + row;
        }

        /// <summary>
        /// Splits at the first digit, so "AB12" gives column 27 and row 12. With no digit,
        /// FindDigit returns -1 and Substring throws.
        /// </summary>
        public static int[] GetColRowFromCell(string Position)
        {
            int[] res = new int[2];
            int iDigit = FindDigit(Position);
            var colNameRef = Position.Substring(0, iDigit);
            res[1] = int.Parse(Position.Substring(iDigit, Position.Length - iDigit));
            res[0] = GetIntFromToken(colNameRef);
            return res;
        }

        private static int FindDigit(string Position)
        {
            var iDigit = -1;
            var dLen = Position.Length;
            for (var i = 0; i < dLen; ++i)
            {
                if (Char.IsDigit(Position[i]))
                {
                    iDigit = i;
                    break;
                }
            }
            return iDigit;
        }

        /// <summary>
        /// Takes a zero-based row: (2, 0) gives "C1".
        /// </summary>
        public static string GetColRow(int col, int row)
        {
            return GetCol(col) + (row + 1);
        }

        /// <summary>
        /// Takes zero-based rows: (0, 0, 1, 2) gives "A1:B3".
        /// </summary>
        public static string GetRangeRef(int col1, int row1, int col2, int row2)
        {
            var rs = $"{GetTokenFromInt(col1)}{row1 + 1}:{GetTokenFromInt(col2)}{row2 + 1}";
            return rs;
        }

        /// <summary>
        /// Returns {colTL, rowTL, colBR, rowBR} with rows as written: "B2:D5" gives {1, 2, 3, 5}.
        /// </summary>
        public static int[] GetRangeRef(string range)
        {
            var tokens = range.Split(':');
            var tl = GetColRowFromCell(tokens[0]);
            var br = GetColRowFromCell(tokens[1]);
            return new[] { tl[0], tl[1], br[0], br[1] };
        }

        /// <summary>
        /// Returns a zero-based row: "C1" gives col 2 and row 0.
        /// </summary>
        public static void GetColRow(string pos, out int col, out int row)
        {
            var ss = UExcel.GetColRowFromCell(pos);
            col = ss[0];
            row = ss[1] - 1;
        }
    }
}
