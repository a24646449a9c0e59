namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// Functions are numbered in one run from 1 to 57, with no gaps. The value 0 is the default and
  /// names no function.
  /// </summary>
  internal enum esriSQLFunctionName
  {
    /// <summary>
    /// Aggregate functions come first, at 1 to 7. The sampled and population variants were added at
    /// the end, 54 to 57, instead of beside VAR and STDDEV.
    /// </summary>
    esriSQL_MIN = 1,
    esriSQL_MAX = 2,
    esriSQL_COUNT = 3,
    esriSQL_SUM = 4,
    esriSQL_AVG = 5,
    esriSQL_VAR = 6,
    esriSQL_STDDEV = 7,
    esriSQL_CONCAT = 8,
    esriSQL_LEADING = 9,
    esriSQL_LOWER = 10, // 0x0000000A
    esriSQL_TRAILING = 11, // 0x0000000B
    esriSQL_SUBSTRING = 12, // 0x0000000C
    esriSQL_SUBSTRINGBYTES = 13, // 0x0000000D
    esriSQL_UPPER = 14, // 0x0000000E
    esriSQL_ASCII = 15, // 0x0000000F
    esriSQL_CHAR = 16, // 0x00000010
    esriSQL_SOUNDEX = 17, // 0x00000011
    esriSQL_TRANSLATE = 18, // 0x00000012
    esriSQL_TRIM = 19, // 0x00000013
    /// <summary>
    /// Every value is explicit, so a function added at 58 leaves the existing numbers unchanged.
    /// Inserting one mid-list with a reused number would not.
    /// </summary>
    esriSQL_ABS = 20, // 0x00000014
    esriSQL_ACOS = 21, // 0x00000015
    esriSQL_ASIN = 22, // 0x00000016
    esriSQL_ATAN = 23, // 0x00000017
    esriSQL_CEILING = 24, // 0x00000018
    esriSQL_COS = 25, // 0x00000019
    esriSQL_FLOOR = 26, // 0x0000001A
    esriSQL_LOG = 27, // 0x0000001B
    esriSQL_LN = 28, // 0x0000001C
    esriSQL_MOD = 29, // 0x0000001D
    esriSQL_SIGN = 30, // 0x0000001E
    esriSQL_SIN = 31, // 0x0000001F
    esriSQL_TAN = 32, // 0x00000020
    esriSQL_LOG10 = 33, // 0x00000021
    esriSQL_POWER = 34, // 0x00000022
    esriSQL_ROUND = 35, // 0x00000023
    esriSQL_TRUNCATE = 36, // 0x00000024
    esriSQL_SINH = 37, // 0x00000025
    esriSQL_COSH = 38, // 0x00000026
    esriSQL_TANH = 39, // 0x00000027
    esriSQL_HEX = 40, // 0x00000028
    esriSQL_EXTRACT = 41, // 0x00000029
    esriSQL_BITLENGTH = 42, // 0x0000002A
    esriSQL_CHARLENGTH = 43, // 0x0000002B
    esriSQL_OCTETLENGTH = 44, // 0x0000002C
    esriSQL_POSITION = 45, // 0x0000002D
    esriSQL_CURRENTDATE = 46, // 0x0000002E
    esriSQL_CURRENTTIME = 47, // 0x0000002F
    esriSQL_CURRENTUSER = 48, // 0x00000030
    esriSQL_COALESCE = 49, // 0x00000031
    esriSQL_CONVERT = 50, // 0x00000032
    esriSQL_CAST = 51, // 0x00000033
    esriSQL_CURRENTTIMESTAMP = 52, // 0x00000034
    esriSQL_NULLIF = 53, // 0x00000035
    esriSQL_VAR_SAMP = 54, // 0x00000036
    esriSQL_VAR_POP = 55, // 0x00000037
    esriSQL_STDDEV_SAMP = 56, // 0x00000038
    esriSQL_STDDEV_POP = 57, // 0x00000039
  }
}
