using System;
using System.Collections.Generic;
using dalraRa.ReportingCoreBase;

namespace HTMLext.Base.Order
{
    /// <summary>
    /// Classes receive an array of objects and an array of data lines corresponding to such objects -
    /// Sort the objects on the column of the data (s) determined by what [none in the line data will be taken as strings]
    /// "Number" with a decimal point ever admit that it is a number can, even if the line itself could be - so it is
    /// "NumberLastDigits" "NumberLeadDigits" listing begins / ends with the number and the sorting is determined by the given [the concern as such will ever be "numbers" in text to be inserted probably]
    /// </summary>
    public class SortObjects
    {
        /// <summary>
        /// Sort one data column. 
        /// </summary>
        /// <param name="nav">Sorting table with underlying databases as objects</param>
        /// <param name="data">The table data sortpod the column header</param>
        /// <param name="order">Sorting mode - Ascending Descending - otherwise an error as default</param>
        /// <param name="datatype">Sorting mode - interpretation of data</param>
        /// <returns>Ordering the sequence - but in a different form</returns>
        public static object[] Sort(object[] nav,string[] data,string order, string datatype)
        {

            // This has no Coincide shortcut for the numeric types; only the string sort checks for
            // identical data.
            switch (datatype)
            {
                case "number":
                    return SortNumber(nav,data, order);
                case "numberLead":
                    return SortNumber(true, nav, data, order);
                case "numberLast":
                    return SortNumber(false, nav, data, order);
                default:
                    return SortString(nav,data, order);
            }
        }
        /// <summary>
        /// Sort number in a string by one means of transportation of day data.
        /// </summary>
        /// <param name="lead">To take a number at the beginning, about the end of the string</param>
        /// <param name="nav">Sorting table with underlying databases as objects</param>
        /// <param name="data">The table data sortpod the column header</param>
        /// <param name="order">Sorting mode - Ascending Descending - otherwise an error as default</param>
        /// <returns>Ordering the sequence - but in a different form</returns>
        public static object[] SortNumber(bool lead, object[] nav, string[] data, string order)
        {
            var count = nav.Length;
            var res = new string[count];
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
                // Only leading digits are kept. "7x" gives "7", and text without digits gives "",
                // which later parses as 0.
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
            if (pos == 0)
                return str;
            // Only trailing digits are kept: "x-3.25" gives "25".
            while (--pos >= 0) // We hope that everyone said something left
            {
                var c = str[pos];
                if (!char.IsDigit(c))
                    break;
                result = c + result;
            }
            return result;
        }

        /// <summary>
        ///Sort numbers with the data in the form of a string
        /// </summary>
        /// <param name="nav">Sorting table with underlying databases as objects</param>
        /// <param name="data">The table data sortpod the column header</param>
        /// <param name="order">Sorting mode - Ascending Descending - otherwise an error as default</param>
        /// <returns>Ordering the sequence - but in a different form</returns>
        private static object[] SortNumber(object[] nav, string[] data, string order)
        {
            var count = nav.Length;
            var ust = new List<AsDouble>(count);
            for (var k = 0; k < count; k++)
            {
                double xx;
                // Unparsable text sorts as 0, because the parse result is not checked.
                dalraRa.ReportingCoreBase.Utilities.TryParse(data[k], out xx);
                ust.Add(new AsDouble(nav[k], xx));
            }
            // Only the exact lowercase "ascending" sorts ascending. Anything else, including
            // "Ascending" or an empty string, sorts descending, which is the opposite default from
            // SortIntegers.
            if (order == "ascending")
                ust.Sort(AsDouble.Ascending);
            else
                ust.Sort(AsDouble.Descending);
            var result = new object[count];
            for (var k = 0; k < count; k++)
                result[k] = ust[k].Link;
            return result;
        }
        /// <summary>
        /// If the whole string is characters - so there is nothing to sort them ...
        /// </summary>
        /// <param name="data">String data type array</param>
        /// <returns>All data are identical</returns>
        public static bool Coincide(string[] data)
        {
            // An empty array counts as all identical, so no sort is attempted.
            if (data.Length == 0)
                return true;
            var pred = data[0];
            foreach (var tx in data)
                if (tx != pred)
                    return false;
            return true;
        }


        /// <summary>
        /// We sort the data represented by the line
        /// </summary>
        /// <param name="nav">Sorting table with underlying databases as objects</param>
        /// <param name="data">The table data sortpod the column header</param>
        /// <param name="order">Sorting mode - Ascending Descending - otherwise an error as default</param>
        /// <returns>Ordering the sequence - but in a different form</returns>
        private static object[] SortString(object[] nav, string[] data, string order)
        {
            var count = nav.Length;
            var uat = new List<AsString>(count);
            for (var k = 0; k < count; k++)
                uat.Add(new AsString(nav[k], data[k]));
            // When all values are identical the unstable sort is skipped, so the original order is
            // kept.
            if (!Coincide(data))
            {
                if (order == "ascending")
                    uat.Sort(AsString.Ascending);
                else
                    uat.Sort(AsString.Descending);
            }
            var result = new object[count];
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
            private object link;
            /// <summary>
            /// tested data
            /// </summary>
            private double data;
            /// <summary>
            /// Creation of an object to keep the navigation connection to the data
            /// </summary>
            /// <param name="link">Object Data Pointer</param>
            /// <param name="data">tested data</param>
            public AsDouble(object link, double data)
            {
                this.link = link;
                this.data = data;
            }
            /// <summary>
            /// Get a data link
            /// </summary>
            public object Link { get { return link; } }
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
                // Equal values compare as 0, and List.Sort may reorder them.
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
            private object link;
            /// <summary>
            /// tested data
            /// </summary>
            private string data;
            /// <summary>
            /// Creation of an object to keep the navigation connection to the data
            /// </summary>
            /// <param name="link">Object Data Pointer</param>
            /// <param name="data">tested data</param>
            public AsString(object link, string data)
            {
                this.link = link;
                this.data = data;
            }
            /// <summary>
            /// Get a data link
            /// </summary>
            public object Link { get { return link; } }
            /// <summary>
            /// Character order in ascending order
            /// </summary>
            /// <param name="x">Object 1</param>
            /// <param name="y">object 2</param>
            /// <returns>Operation result integer arithmetic</returns>
            public static int Ascending(AsString x, AsString y)
            {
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
                // Descending swaps the arguments of the same culture-sensitive comparison used for
                // ascending.
                return string.Compare(y.data, x.data);
            }
        }

    }
}
