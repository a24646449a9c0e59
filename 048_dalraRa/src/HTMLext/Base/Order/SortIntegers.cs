using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using dalraRa.ReportingCoreBase;

namespace HTMLext.Base.Order
{
    /// <summary>
    /// Classes receive an array of integers - the starting numbers are complied with the data
    /// Sort integers by the data column (s) identified as a string identifying what [none in the line data will be perceived as strings]
    /// "Number" with the decimal point definitely kidding ever possible as a number can, even if the string itself probskazatsya - it will be on
    /// For "NumberLastDigits" "NumberLeadDigits" optional pre / post digits and the sorting is determined only by the given [the concern is that the inserted words in the "numbers" will be misinterpreted probable]
    /// </summary>
    public class SortIntegers
    {
        /// <summary>
        /// Sort one data column - part of the field "data" the original table rows
        /// </summary>
        /// <param name="data">The data field table</param>
        /// <param name="order">Sorting Order</param>
        /// <param name="datatype">Sorting mode - interpretation of data</param>
        /// <returns>Actually the user order sorting - in the form of a table so-to understand as SORTED</returns>
        public static int[][] Sort(string[] data, string order, string datatype)
        {
            // The whole column is sorted as one natural row [0..n-1], and the result is wrapped as
            // a single-row table.
            return new[]{ Sort(Order.Integer.GetNatural(data.Length), data, order, datatype) };
        }

        /// <summary>
        /// Sort one data column - part of the field a table of rows - the table - a delicate thing contained
        /// </summary>
        /// <param name="num">Table Data Index</param>
        /// <param name="data">The data field table</param>
        /// <param name="order">Sorting Order</param>
        /// <param name="datatype">Sorting mode - interpretation of data</param>
        /// <returns>Actually the user order sorting - in the form of a table so-to understand as SORTED</returns>
        public static int[][] Sort(int[][] num,string[] data, string order, string datatype)
        {
            var all = num.Length;
            // Each row is sorted independently and written back into the array that was passed in,
            // so the caller's table changes.
            for (var k = 0; k < all; k++)//The results go BACK SAME TABLE. NOT DISFIGURation
                num[k] = Sort(num[k], data, order, datatype);
            return num;
        }
        /// <summary>
        /// Sort data with pre-fetching - group
        /// </summary>
        /// <param name="data">The data field to form a group</param>
        /// <param name="order">Sorting groups (data)</param>
        /// <param name="datatype">Type of grouping</param>
        /// <param name="data2">Data for sorting within groups</param>
        /// <param name="order2">Sorting data within the group</param>
        /// <param name="datatype2">Type of sorting data within the group</param>
        /// <returns>Ordering table index with a security - way to get into the table</returns>
        public static int[][] SortByGroups(string [] data, string order, string datatype, string[] data2, string order2, string datatype2)
        {
            // Groups keep their first-appearance order, and each group keeps its original row
            // order.
            var groups = Group(data); // Form a natural table of grouping _ even if there is already a nonstandard ... 
            var len = groups.Length; // Measure how many groups appeared
            for (var k = 0; k < len; k++){ // We will sort the groups all by the second column - so for this maximum group feasible
                var g = groups[k];
                // Group rows are sorted by the second column. A group whose data2 values are all
                // identical keeps its order.
                groups[k] = SortIntegers.Sort(g, data2, order2, datatype2); // Sort the last actually [ groups are required in the format of tables ...]
            }
            var natProto=new int[len]; // Maintain an index prototype a set of source for sorting supercolumn.
            var natStr = new string[len]; // We will sort the first of group so that the values must be replicated.
            for (var k = 0; k < len; k++) // Data "supercolumn" we take from the beginning of the groups ...
            {
                natProto[k] = k; // Sort again group The main actually sorted data
                // Each group is represented by its first row's key. All rows of a group share that
                // key, so any member would give the same value.
                natStr[k] = data[groups[k][0]];
            }
            // An empty order keeps the groups in first-appearance order.
            if (order.Length != 0)
                natProto = SortIntegers.Sort(natProto, natStr, order, datatype);
            var gro2 = new int[len][];
            for (var k = 0; k < len; k++)
                gro2[k] = groups[natProto[k]];
            return gro2;
        }
        /// <summary>
        /// Separate natural NUMBERS into groups based on the selected data - as part of the sorting within group separately
        /// </summary>
        /// <param name="data">The data determines the identity of different groups</param>
        /// <returns>Data - integer natural - break into groups preserved their original order</returns>
        public static int[][] Group(string[] data)
        { // Table allocation.Closure = natural ordering without any change
            var dataSet = new List<string>();
            // Keys compare by ordinal string equality, so case and whitespace variants form
            // separate groups. A null key makes the dictionary throw.
            var dict = new Dictionary<string, List<int>>();
            var total = data.Length;
            for (int k = 0; k < total; k++)
            {
                var key = data[k];
                if (!dict.ContainsKey(key))
                {
                    dataSet.Add(key);
                    dict.Add(key, new List<int>());
                }
                dict[key].Add(k);
            }
// Translating into a table
            var result = new int[dataSet.Count][];
            for (var k = 0; k < dataSet.Count; k++)
            {
                var key = dataSet[k];
                var xl = dict[key];
                var res = new int[xl.Count];
                result[k] = res;
                for (var i = 0; i < res.Length; i++)
                    res[i] = xl[i];
            }
            // For the input a,b,a,c the result is [0,2],[1],[3].
            return result;
        }

    // Numeric array connectivity table navigators and native row sorting actually ellipsis of its changes ... 2.
        /// <summary>
        /// Sort one data column. The data can be of three types - a line composed of numbers optionally a number with a decimal point strings-
        /// while the sorting (s) is immaterial - general and ordinary mechanism. Sorting Mechanism and the numbers within only with the decimal point
        /// </summary>
        /// <param name="nav">Source table presented in the form and a separate array indicator / file integer data.CAN After the transmission nav.row line does not correspond to the order of this array.</param>
        /// <param name="data">The source data column is written in a separate table string</param>
        /// <param name="order">Sorting mode - Ascending Descending - otherwise an error as default</param>
        /// <param name="datatype">Sorting mode - interpretation of data</param>
        /// <returns>Indexes Data Points Parameter "order" Actually Order</returns>
        public static int[] Sort(int[] nav,string[] data,string order,string datatype)
        {
            // The check covers the entire column, not just the rows in nav. So rows whose own
            // values differ are still left unsorted when the full column has one value.
            if (SortObjects.Coincide(data))
                return nav;
            switch (datatype)
            {
                case "number":
                    return SortNumber(nav,data, order);
                case "numberLead":
                    return SortNumber(true, nav, data, order);
                case "numberLast":
                    return SortNumber(false, nav, data, order);
                default:
                    // Any unrecognised datatype, including null, falls back to the text sort.
                    return SortString(nav,data, order);
            }
        }
        /// <summary>
        /// Sort number in a string by one means of transportation of day data.
        /// </summary>
        /// <param name="lead">To take a number at the beginning, about the end of the string</param>
        /// <param name="nav">Source table presented in the form and a separate array indicator / file integer data.CAN After the transmission nav.row line does not correspond to the order of this array.</param>
        /// <param name="data">The source data column is written in a separate table string</param>
        /// <param name="order">Sorting mode - Ascending Descending - otherwise an error as default</param>
        /// <returns>Indexes Data Points Parameter "order" Actually Order</returns>
        public static int[] SortNumber(bool lead,int[] nav,string[] data,string order)
        {
            var count = data.Length;
            var res= new string[count];
            for (var k = 0; k < count; k++)
                res[k] = lead ? DeleteRest(data[k]) : TakeNumberPast(data[k]);
            return SortNumber(nav, res, order);
        }
        /// <summary>
        /// Removes all left blackjack no numbers
        /// </summary>
        /// <param name="str">Source string</param>
        /// <returns>Cropped in the desired string</returns>
        private static string DeleteRest(string str)
        {
            int pos;
            var len = str.Length;
            for (pos = 0; pos < len; pos++)
            {
                // Only the leading run of digits is kept. "12ab3" gives "12", and "ab" gives "",
                // which parses to 0.
                if (!char.IsDigit(str[pos]))
                    return str.Remove(pos);
            }
            return str;
        }
        /// <summary>
        /// Takes only the right to leave all the numbers
        /// </summary>
        /// <param name="str">Source string</param>
        /// <returns>Right Cut string</returns>
        private static string TakeNumberPast(string str)
        {
            var result = string.Empty;
            var pos = str.Length;
            if(pos==0)
                return str;
            // Only the trailing run of digits is kept. "ab12" gives "12", and "1.5" gives "5", so
            // decimals and signs are lost.
            while (--pos >= 0) // We hope that everyone said something left-
            {
                var c = str[pos];
                if(!char.IsDigit(c))
                    break;
                result = c+result;
            }
            return result;
        }
        /// <summary>
        /// Sort the numbers given in the equivalent line
        /// </summary>
        /// <param name="nav">Source table presented in the form and a separate array indicator / file integer data.CAN After the transmission nav.row line does not correspond to the order of this array.</param>
        /// <param name="data">The column of the data in which the numbers will sort</param>
        /// <param name="order">Sorting mode - Ascending Descending - otherwise an error as default</param>
        /// <returns>Indexes Data Points Parameter "order" Actually Order</returns>
        private static int[] SortNumber(int[] nav, string[] data, string order)
        {
            var count = nav.Length;
            var ust = new List<AsDouble>(count);
            for (var k = 0; k < count; k++)
            {
                double xx;
                // The parse result is ignored, so non-numeric text sorts as 0 alongside real
                // zeros.
                dalraRa.ReportingCoreBase.Utilities.TryParse(data[nav[k]], out xx);
                ust.Add(new AsDouble(nav[k],xx));
            }
            // Only "descending", in any case, reverses the order; every other value sorts
            // ascending.
            if (order.ToLower()=="descending")
                ust.Sort(AsDouble.Descending);
            else
                ust.Sort(AsDouble.Ascending);
            var result = new int[count];
            for (var k = 0; k < count; k++)
                result[k] = ust[k].Link;
            return result;
        }
        /// <summary>
        /// Sorting plain text
        /// </summary>
        /// <param name="nav">Source table presented in the form and a separate array indicator / file integer data.CAN After the transmission nav.row line does not correspond to the order of this array.</param>
        /// <param name="data">The source data column is written in a separate table string</param>
        /// <param name="order">Sorting mode - Ascending Descending - otherwise an error as default</param>
        /// <returns>Indexes Data Points Parameter "order" Actually Order</returns>
        private static int[] SortString(int[] nav, string[] data, string order)
        {
            var count = nav.Length;
            var uat = new List<AsString>(count);
            for (var k = 0; k < count; k++)
                uat.Add(new AsString(nav[k],data[nav[k]]));
            var ord = order.ToLower();
            // The comparison here is case-insensitive, while SortObjects compares the order text
            // exactly.
            if( ord == "descending" )
                uat.Sort(AsString.Descending);
            else
                uat.Sort(AsString.Ascending);
            var result = new int[count];
            for (var k = 0; k < count; k++)
                result[k] = uat[k].Link;
            return result;
        }


        /// <summary>
        /// Auxiliary links object of the test with the data type float
        /// </summary>
        private class AsDouble
        {
            /// <summary>
            /// Object Data Pointer
            /// </summary>
            private int link;
            /// <summary>
            /// tested data
            /// </summary>
            private double data;
            /// <summary>
            /// Creation of an object to keep the navigation connection to the data
            /// </summary>
            /// <param name="link">Object Data Pointer</param>
            /// <param name="data">tested data</param>
            public AsDouble(int link, double data)
            {
                this.link = link;
                this.data = data;
            }
            /// <summary>
            /// Get a data link
            /// </summary>
            public int Link { get { return link; } }
            /// <summary>
            /// Numeric order in the ascending order
            /// </summary>
            /// <param name="x">Object 1</param>
            /// <param name="y">object 2</param>
            /// <returns>Operation result integer arithmetic</returns>
            public static int Ascending(AsDouble x, AsDouble y)
            {
                var lowX = x.data;
                var lowY = y.data;
                if (lowX < lowY)
                    return -1;
                // NaN is neither smaller nor equal, so it compares greater both ways, which makes
                // the ordering inconsistent for NaN values.
                return lowX == lowY ? 0 : 1;
            }
            /// <summary>
            /// Numbers in descending order
            /// </summary>
            /// <param name="x">Object 1</param>
            /// <param name="y">object 2</param>
            /// <returns>Operation result integer arithmetic</returns>
            public static int Descending(AsDouble x, AsDouble y)
            {
                var lowX = y.data;
                var lowY = x.data;
                if (lowX < lowY)
                    return -1;
                return lowX == lowY ? 0 : 1;
            }
        }
        /// <summary>
        /// Auxiliary links object of the test with the type of row data
        /// </summary>
        private class AsString
        {
            /// <summary>
            /// Object Data Pointer
            /// </summary>
            private int link;
            /// <summary>
            /// tested data
            /// </summary>
            private string data;
            /// <summary>
            /// Creation of an object to keep the navigation connection to the data
            /// </summary>
            /// <param name="link">Object Data Pointer</param>
            /// <param name="data">tested data</param>
            public AsString(int link,string data)
            {
                this.link = link;
                this.data = data;
            }
            /// <summary>
            /// Get a data link
            /// </summary>
            public int Link { get { return link; } }
            /// <summary>
            /// Character order in ascending order
            /// </summary>
            /// <param name="x">Object 1</param>
            /// <param name="y">object 2</param>
            /// <returns>Operation result integer arithmetic</returns>
            public static int Ascending(AsString x, AsString y)
            {
                // string.Compare uses culture-sensitive comparison, so the result depends on the
                // current culture. A null value sorts before any string.
                return string.Compare(x.data, y.data);
            }
            /// <summary>
            /// Character order in descending order
            /// </summary>
            /// <param name="x">Object 1</param>
            /// <param name="y">object 2</param>
            /// <returns>Operation result integer arithmetic</returns>
            public static int Descending(AsString x, AsString y)
            {
                return string.Compare(y.data, x.data);
            }
        }

    }
}
