using System;
using System.Xml.XPath;

using dalraRa.ReportingCoreBase;

namespace HTMLext.Base
{
    /// <summary>
    /// Static auxiliary class for working with table data XML
    /// </summary>
    public static class Navigator
    {
        /// <summary>
        /// Access the value of the attribute as integer
        /// </summary>
        /// <param name="nav">XML navigation</param>
        /// <param name="name">Attribute name</param>
        /// <returns>The attribute value, if there is no attribute - NULL</returns>
        public static int? GetAttrIntNull(XPathNavigator nav,string name)
        {
            // GetAttribute returns an empty string when the attribute is missing, and that maps to
            // null. A non-numeric value makes int.Parse throw instead of returning null.
            var xx = nav.GetAttribute(name,"");
            if(xx.Length>0)
                return int.Parse(xx);
            return null;
        }
        /// <summary>
        ///Access the value of the attribute as real number
        /// </summary>
        /// <param name="nav">XML navigation</param>
        /// <param name="name">Attribute name</param>
        /// <returns>The attribute value, if there is no attribute - NULL</returns>
        public static float? GetAttrFloatNull(XPathNavigator nav,string name)
        {
            float cdx;
            // Missing or unparsable values both give null here, unlike the int variant, which
            // throws.
            if(dalraRa.ReportingCoreBase.Utilities.TryParse(nav.GetAttribute(name,""), out cdx))
                return cdx;
            return null;
        }
        /// <summary>
        /// Access the value of the attribute as string
        /// </summary>
        /// <param name="nav">XML navigation</param>
        /// <param name="name">Attribute name</param>
        /// <returns>The attribute value, if there is no attribute - EMPTY string</returns>
        public static string GetAttr(XPathNavigator nav,string name)
        {
            return GetAttr(nav, name, "");
        }
        /// <summary>
        /// Access the value of the attribute as real number
        /// </summary>
        /// <param name="nav">XML navigation</param>
        /// <param name="name">Attribute name</param>
        /// <returns>The attribute value, if there is no attribute - 0</returns>
        public static float GetAttrFloat(XPathNavigator nav, string name)
        {
            return GetAttrFloat(nav, name, 0);
        }
        /// <summary>
        /// Access the value of the attribute as integer
        /// </summary>
        /// <param name="nav">XML navigation</param>
        /// <param name="name">Attribute name</param>
        /// <returns>The attribute value, if there is no attribute - 0</returns>
        public static int GetAttrInt(XPathNavigator nav, string name)
        {
            return GetAttrInt(nav, name, 0);
        }
        /// <summary>
        /// Access the value of the attribute as string
        /// </summary>
        /// <param name="nav">XML navigation</param>
        /// <param name="name">Attribute name</param>
        /// <param name="def">Set default value</param>
        /// <returns>The attribute value, if there is no attribute - String Default Value</returns>
        public static string GetAttr(XPathNavigator nav,string name, string def)
        {
            // An attribute that is present but empty is treated as missing, so the default is
            // returned.
            var xx = nav.GetAttribute(name,"");
            if(xx.Length>0)
                return xx;
            return def;
        }
        /// <summary>
        /// Access the value of the attribute as real number
        /// </summary>
        /// <param name="nav">XML navigation</param>
        /// <param name="name">Attribute name</param>
        /// <param name="def">Set default value</param>
        /// <returns>The attribute value, if there is no attribute - Number Default Value</returns>
        public static float GetAttrFloat(XPathNavigator nav, string name, float def)
        {
            float cdx;
            // A parse failure returns the default, just as a missing attribute does.
            if(dalraRa.ReportingCoreBase.Utilities.TryParse(nav.GetAttribute(name,""), out cdx))
                return cdx;
            return def;
        }
        /// <summary>
        /// Access the value of the attribute as integer
        /// </summary>
        /// <param name="nav">XML navigation</param>
        /// <param name="name">Attribute name</param>
        /// <param name="def">Set default value</param>
        /// <returns>The attribute value, if there is no attribute - integer default value</returns>
        public static int GetAttrInt(XPathNavigator nav, string name, int def)
        {
            // Missing or empty gives the default. Non-integer text throws FormatException, and
            // values beyond the int range throw OverflowException.
            var xx = nav.GetAttribute(name,"");
            if(xx.Length>0)
                return int.Parse(xx);
            return def;
        }
        /// <summary>
        /// Access the value of tags as an integer
        /// </summary>
        /// <param name="name">Tag name - XPATH line</param>
        /// <param name="def">Set default value</param>
         /// <param name="nav">XML navigation</param>
        /// <returns>The tag value, if there is no tag - Integer Default Value</returns>
        public static int GetTagInt(XPathNavigator nav, string name, int def)
        {
            // The name is evaluated as an XPath expression relative to nav, and only the first
            // match is used.
            var xn = nav.SelectSingleNode(name);
            if (xn == null)
                return def;
            // Value is the concatenated text of the node, so an element with child elements joins
            // their text before parsing.
            var xx = xn.Value;
            if (xx.Length > 0)
                return int.Parse(xx);
            return def;
        }
        /// <summary>
        /// Transformation from a table of objects to the list of navigators
        /// </summary>
        /// <param name="result">Table like object [] []</param>
        /// <returns>pointers to XML-nodes in the form of a navigator</returns>
        public static XPathNavigator[] ToNavigatorArray(object[] result)
        {
            var nav = new XPathNavigator[result.Length];
            for (var i = 0; i < result.Length; i++)
            {
                // The incoming value should be pointers to XML-nodes in the form of a navigator
                nav[i] = result[i] as XPathNavigator;
            }
            return nav;
        }
        /// <summary>
        /// Transformation from a table of objects to the table list of navigators
        /// </summary>
        /// <param name="result">Table like []] table object []</param>
        /// <returns>pointers to XML-nodes in the form of a navigator</returns>
        public static XPathNavigator[][] ToNavigatorArray2(object[][] result)
        {
            var total = result.Length;
            var all = new XPathNavigator[total][];
            for (var i = 0; i < total; i++)
                all[i] = ToNavigatorArray(result[i]);
            return all;
        }
        /// <summary>
        /// To cut the table limit on the maximum length of the entry/Changes its row __ For the correct output result to the HTML file even lines once. Not needed after the nav.MoveToNext search, etc. II
        /// </summary>
        /// <param name="all">Tables to change</param>
        /// <param name="maxItems">The maximum row length</param>
        /// <returns>The modified table</returns>
        public static XPathNavigator[][] Restrict(XPathNavigator[][] all, int maxItems)
        {
            // Considering how much has been the length of the string ...
            var total = 0;
            var len = all.Length;
            for (var k = 0; k < len; k++)
                total += (all[k].Length + maxItems - 1) / maxItems;
            var res = new XPathNavigator[total][];
            var pos = 0;
            for (var k = 0; k < len; k++)
            {
                var nav = all[k];
                var curCount = nav.Length;
                var numIter = (curCount + maxItems - 1) / maxItems;
                var now = 0;
                for (var i = 0; i < numIter; i++)
                {
                    // The last piece takes the remainder: with 7 items and maxItems 3, the third
                    // piece has 7 - 6 = 1 item.
                    var lenNow = Math.Min(maxItems, curCount - i * maxItems);
                    var newItem = new XPathNavigator[lenNow];
                    for (var j = 0; j < lenNow; j++)
                        newItem[j] = nav[now++];
                    res[pos++] = newItem;
                }
            }
            return res;
        }
        /// <summary>
        /// Similar to graph operation.Fixck
        /// </summary>
        /// <param name="source">The original set</param>
        /// <param name="num">Menu index</param>
        /// <returns>illusion of a new set of navigators</returns>
        public static XPathNavigator[][] Get(XPathNavigator[] source, int[][] num)
        {
            // Each index row selects its own navigators from the shared source, so the same node
            // may appear in several rows.
            var len = num.Length;
            var nav = new XPathNavigator[len][];
            for (var i = 0; i < len; i++)
                nav[i] = Get(source, num[i]);
            return nav;
        }
        // String Working with tables
        /// <summary>
        /// To get a table of strings from a list of indices and is an extension of the source
        /// </summary>
        /// <param name="source">Initial list</param>
        /// <param name="num">Menu index</param>
        /// <returns>Complied with the table cells</returns>
        public static XPathNavigator[] Get(XPathNavigator[] source,int[] num)
        {
            var len = num.Length;
            var nav = new XPathNavigator[len];
            for (var i = 0; i < len; i++)
                nav[i] = source[num[i]];
            return nav;
        }


    /// <summary>
    /// Gets the value as a real number of tests described tags
    /// </summary>
    /// <param name="main">XML navigation</param>
    /// <param name="path">Path - XPATH line</param>
    /// <returns>Number if no access to the tags or no number in a tag - 0</returns>
        public static float GetValueFloat(XPathNavigator main, string path)
        {
            // The parse result is ignored, so a missing node, empty text or non-numeric text all
            // give 0, the default for the out value.
            dalraRa.ReportingCoreBase.Utilities.TryParse(GetValueString(main, path), out float result);
            return result;
        }
        /// <summary>
        /// Gets the value as a string tag described tests
        /// </summary>
        /// <param name="main">XML navigation</param>
        /// <param name="path">Path - XPATH line</param>
        /// <returns>No line, if there is no access to the tags, the tag is an empty string</returns>
        public static string GetValueString(XPathNavigator main, string path)
        {
            var xn = main.SelectSingleNode(path);
            // Get the attribute via Property Value navigator
            if (xn != null)
                return xn.Value;
            // A missing node and an empty node both give an empty string and cannot be told apart.
            return "";
        }
        /// <summary>
        /// Gets the value as a real number of tests described tags
        /// This is a tag can be found using a specific qualifier
        /// </summary>
        /// <param name="main">XML navigation</param>
        /// <param name="path">Path - XPATH line</param>
        /// <returns>Number if no access to the tags or no number in a tag - 0</returns>
        public static float GetQValueFloat(XPathNavigator main, string path)
        {
            // This behaves the same as GetValueFloat: failures give 0.
            dalraRa.ReportingCoreBase.Utilities.TryParse(GetValueString(main, path), out float result);
            return result;
        }
        /// <summary>
        /// Gets the value as a string of tags described tests
        /// This is a tag can be found using a specific qualifier
        /// </summary>
        /// <param name="main">XML navigation</param>
        /// <param name="path">Path - XPATH line</param>
        /// <returns>No line, if there is no access to the tags, the tag is an empty string</returns>
        public static string GetQValueString(XPathNavigator main, string path)
        {
            // The path is compiled explicitly, so an invalid XPath throws here, before the
            // selection runs.
            var expression = main.Compile(path);
            var xn = main.SelectSingleNode(expression);
            // Get the attribute via Property Value navigator
            if (xn != null)
                return xn.Value;
            return "";
        }
    }
}
