/*
 * Compares ExcelNode trees and groups equal ones so that integer attributes pointing at them can
 * be renumbered. GetUniqueCode flattens a subtree into a string key with sorted attributes.
 * EqualsByAttributes compares attribute sets, optionally skipping keys listed on an ignore node,
 * and EqualsAsTree applies that check at each level. GetUniqueNodes partitions a list into groups
 * of equal nodes. GetSharedDictionary turns those groups into an index-to-group map, which
 * UpdateAttributeValueBySharedDictionary applies to one attribute.
 */
using System.Text;
using System.Collections.Generic;
using System;
using HTMLext;

namespace HTMLext.Converters.Excel
{
    public static class UExcelNode
    {
        public static string GetUniqueCode(ExcelNode node)
        {
            var sb = new StringBuilder();
            GetUniqueCode(node, sb);
            return sb.ToString();
        }

        /// <summary>
        /// Appends the name, then each attribute key and value, then recurses into the children.
        /// Keys are sorted when there are several, so attribute order does not change the code:
        /// node c with s=2 and r=A1 gives "crA1s2". Text nodes contribute their text through their
        /// name.
        /// </summary>
        public static void GetUniqueCode(ExcelNode node, StringBuilder hashCode)
        {
            hashCode.Append(node.Name);
            var attributes = node.Attributes;
            var n = attributes.Count;
            if (n == 1)
            {
                foreach (var k in attributes.Keys)
                {
                    hashCode.Append(k).Append(attributes[k]);
                }
            }
            else if ( n > 1 )
            {
                var strings = new List<string>();
                foreach (var k in attributes.Keys)
                {
                    strings.Add(k);
                }
                if (1 < strings.Count)
                {
                    strings.Sort();
                }
                foreach (var s in strings)
                {
                    hashCode.Append(s).Append(attributes[s]);
                }
            }
            if ( node.Nodes.Count > 0 )
            {
                foreach (var ch in node.Nodes)
                {
                    GetUniqueCode(ch, hashCode);
                }
            }
        }

        /// <summary>
        /// Counts are compared before any key is skipped, so ignored keys may differ in value or
        /// presence but the totals must still match. A key is skipped only when ignore has node2's
        /// name and lists that key among its own attributes.
        /// </summary>
        public static bool EqualsByAttributes(ExcelNode node1, ExcelNode node2, ExcelNode ignore)
        {
            var d1 = node1.Attributes;
            var d2 = node2.Attributes;
            if (d1.Count != d2.Count)
            {
                return false;
            }

            foreach (var k in d1)
            {
                if (ignore != null && (ignore.Name == node2.Name) && ignore.Attributes.ContainsKey(k.Key))
                {
                    continue;
                }
                if (!d2.ContainsKey(k.Key))
                {
                    return false;
                }
                if (d2[k.Key] != k.Value)
                {
                    return false;
                }
            }
            foreach (var k in d2)
            {
                if (ignore != null && (ignore.Name == node2.Name) && ignore.Attributes.ContainsKey(k.Key))
                {
                    continue;
                }
                if (!d1.ContainsKey(k.Key))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Requires the same child count and equal attributes at every level, pairing children by
        /// position.
        /// </summary>
        public static bool EqualsAsTree(ExcelNode node1, ExcelNode node2, ExcelNode ignore)
        {
            var n = node1.NodesCount;
            if (n != node2.NodesCount)
            {
                return false;
            }
            if (!EqualsByAttributes(node1, node2,ignore))
            {
                return false;
            }
            for(var i = 0; i < n; ++i)
            {
                if (!EqualsAsTree(node1.Nodes[i], node2.Nodes[i], ignore))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps each index to the position of the group holding it: [[0, 2], [1]] gives {0:0, 2:0,
        /// 1:1}. An index repeated across groups keeps the last group.
        /// </summary>
        public static Dictionary<int, int> GetSharedDictionary(List<List<int>> all)
        {
            var df = new Dictionary<int, int>();
            for (var index = 0; index < all.Count; ++index)
            {
                var sp = all[index];
                foreach (var si in sp)
                {
                    df[si] = index;
                }
            }
            return df;
        }

        /// <summary>
        /// Each node joins the first group whose first member it equals, or else starts a new
        /// group. Groups thus follow the order of first appearance and hold ascending indexes. With
        /// asDirectory, whole subtrees are compared; otherwise only attributes are.
        /// </summary>
        public static List<List<int>> GetUniqueNodes(List<ExcelNode> nodes, bool asDirectory, ExcelNode ignore)
        {
            var n = nodes.Count;
            var result = new List<List<int>>(n);
            if ( n == 0 )
            {
                return result;
            }

            for (var j = 0; j < n; ++j)
            {
                var cc = nodes[j];
                var cProcessed = false;
                foreach (var first in result)
                {
                    var fc = nodes[first[0]];
                    if (asDirectory
                        ?  EqualsAsTree(cc, fc, ignore)
                        : EqualsByAttributes(cc, fc, ignore))
                    {
                        first.Add(j);
                        cProcessed = true;
                        break;
                    }
                }
                if (!cProcessed)
                {
                    result.Add(new List<int>() { j });
                }
            }
            return result;
        }

        /// <summary>
        /// A value of 0 or more is replaced by its mapped value, so s="2" with {2:0} becomes s="0".
        /// An absent or negative value is left alone. A value missing from the dictionary throws
        /// KeyNotFoundException, and a non-numeric one makes int.Parse throw.
        /// </summary>
        public static void UpdateAttributeValueBySharedDictionary(ExcelNode c, IDictionary<int, int> dictionary, string key)
        {
            var val = c.GetAttributeValueInt(key, -1);
            if ( val >= 0 )
            {
                var newVal = dictionary[val];
                c.Attributes[key] = newVal.ToString();
            }
        }
    }
}
