/*
 * Reads a delimited text file lazily through TextFieldParser, yielding one string array per
 * record, with quoted fields and trimmed whitespace.
 */
using Microsoft.VisualBasic.FileIO;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace OBVOZO.ElraVo
{
    //CSVやTSVのファイルを１行づつくりっとするライブラリ

    public static class TextField
    {
        /// <summary>
        /// The file opens on the first MoveNext, not at the call, and closes when enumeration ends
        /// or the enumerator is disposed. Read sharing lets other readers open it meanwhile. UTF-8
        /// is the default, and a byte order mark can override it.
        /// </summary>
        public static IEnumerable<string[]> Context(string path, string separator = ",", Encoding encoding = null)
        {
            using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (TextFieldParser parser = new TextFieldParser(stream, encoding ?? Encoding.UTF8, true, false))
                {
                    //フィールドは、区切り文字。
                    parser.TextFieldType = FieldType.Delimited;

                    //区切り文字の設定
                    parser.Delimiters = new[] { separator };

                    //ダブルクォーテーションでフィールドを囲んでいる場合はtrueにします。
                    parser.HasFieldsEnclosedInQuotes = true;

                    //フィールド部分の先頭と後尾にスペースを除去する場合には true にしてください。
                    parser.TrimWhiteSpace = true;

                    while (!parser.EndOfData)
                    {
                        var fields = parser.ReadFields();
                        yield return fields;
                    }
                }
            }
        }
    }
}
