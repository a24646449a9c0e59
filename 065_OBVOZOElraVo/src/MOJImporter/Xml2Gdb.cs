/*
 * Copies values read from XML into ArcGIS row buffers, converting the text to each target field's
 * type. SetNodeRow finds a child node through SelectSingleNodeFast, while SetAttributeRow reads an
 * attribute of the given node. Both look up the field position by name and pass the prefixed
 * string to SetRow. SetRow first resets the field to DBNull or the field default, then parses by
 * field type. Empty text leaves the reset value and returns true, while unparseable text leaves it
 * and returns false.
 */
using System.Xml;
using System.Xml.XPath;
using ArcGIS.Core.Data;

namespace OBVOZO.ElraVo.MOJImporter
{
    static class Xml2Gdb
    {
        /// <summary>
        /// 指定したノードからXPathを使って要素ノードを取得する。
        /// </summary>
        /// <param name="node">要素ノード。</param>
        /// <param name="xpath">XPath。</param>
        /// <param name="mgr">名前空間管理。</param>
        /// <returns>取得した要素ノード。取得ノードが無い場合はnullを返す。</returns>
        public static XPathNavigator? SelectSingleNodeFast(this XPathNavigator node, string xpath, XmlNamespaceManager mgr)
        {
            // Only the first match of the iterator is used, and any later matches are ignored.
            XPathNodeIterator? nodies = node.Select(xpath, mgr);
            if (nodies == null)
            {
                return null;
            }
            // MoveNext must be called before Current is valid, and false means nothing matched.
            if (!nodies.MoveNext())
            {
                return null;
            }
            return nodies.Current;
        }

        /// <summary>
        /// 要素ノードを指定し、子要素の値を指定された行出力バッファにセットする。
        /// </summary>
        /// <param name="nodeHead">要素ノード。</param>
        /// <param name="name">取得する子要素名。</param>
        /// <param name="mgr">取得する子要素名の名前空間。</param>
        /// <param name="row">セットする行出力バッファ。</param>
        /// <param name="fieldname">設定する行出力バッファのフィールド名。</param>
        /// <param name="prefix">値に付加する先頭文字列。</param>
        /// <returns>行出力バッファにデータをセットした場合はtrue。値が取得できない場合はfalse。</returns>
        public static bool SetNodeRow(this XPathNavigator? nodeHead, string name, XmlNamespaceManager mgr, RowBuffer row, string fieldname, string prefix = "")
        {
            if (nodeHead == null)
            {
                return false;
            }
            // The name is evaluated as an XPath relative to nodeHead, with prefixes resolved
            // through mgr.
            XPathNavigator? node = SelectSingleNodeFast(nodeHead, name, mgr);
            if (node == null)
            {
                return false;
            }
            // FindField returns a negative index when the buffer has no field of that name.
            int pos = row.FindField(fieldname);
            if (pos < 0)
            {
                return false;
            }
            // The prefix is joined before conversion, so for numeric or date fields it becomes
            // part of the parsed text. For example, prefix "A" with value "12" gives "A12".
            if (SetRow(prefix + node.Value, row, pos) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 要素ノードを指定し、属性値を指定された行出力バッファにセットする。
        /// </summary>
        /// <param name="node">要素ノード</param>
        /// <param name="name">属性名。</param>
        /// <param name="row">行出力バッファ。</param>
        /// <param name="fieldname">行出力バッファのフィールド名。</param>
        /// <param name="prefix">値に付加する先頭文字列。</param>
        /// <returns>行出力バッファにデータをセットした場合はtrue。属性値が取得できない場合はfalse。</returns>
        public static bool SetAttributeRow(this XPathNavigator? node, string name, RowBuffer row, string fieldname, string prefix = "")
        {
            if (node == null)
            {
                return false;
            }
            int pos = row.FindField(fieldname);
            if (pos < 0)
            {
                return false;
            }
            // GetAttribute with an empty namespace URI reads an unqualified attribute, and a
            // missing attribute yields an empty string, which SetRow handles as empty input.
            if (SetRow(prefix + node.GetAttribute(name, ""), row, pos) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 指定された行出力バッファに値をセットする。
        /// </summary>
        /// <param name="val">値。</param>
        /// <param name="row">行出力バッファ。</param>
        /// <param name="pos">フィールド位置。</param>
        /// <returns>行出力バッファにデータをセットできた場合はtrue。</returns>
        public static bool SetRow(string val, RowBuffer row, int pos)
        {
            if (pos < 0)
            {
                return false;
            }
            Field fld = row.GetFields()[pos];
            // The reset comes before parsing, so every return path leaves the field at null or its
            // default unless a parsed value is stored.
            row[pos] = fld.IsNullable ? System.DBNull.Value : fld.GetDefaultValue(null);

            // Null or empty input counts as success, with the field left at its reset value.
            if (string.IsNullOrEmpty(val))
            {
                return true;
            }

            switch (fld.FieldType)
            {
                case FieldType.Date:
                    // This TryParse uses the current culture, unlike the invariant-culture double
                    // parse below.
                    if (System.DateTime.TryParse(val, out System.DateTime wdval))
                    {
                        row[pos] = wdval;
                        return true;
                    }
                    break;
                case FieldType.Double:
                    // Invariant culture with Float and AllowThousands means "1,234.5" parses to
                    // 1234.5, and a comma is never read as a decimal separator.
                    if (System.Double.TryParse(val, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out double wfval))
                    {
                        row[pos] = wfval;
                        return true;
                    }
                    break;
                // Integer fields are given a long value.
                case FieldType.Integer:
                    if (System.Int64.TryParse(val, out long wival))
                    {
                        row[pos] = wival;
                        return true;
                    }
                    break;
                case FieldType.SmallInteger:
                    if (System.Int32.TryParse(val, out int wsival))
                    {
                        row[pos] = wsival;
                        return true;
                    }
                    break;
                // Any other field type, such as a string field, receives the raw text unchanged.
                default:
                    row[pos] = val;
                    return true;
            }
            // This is reached only when parsing failed, and the field keeps its reset value.
            return false;
        }
    }
}
