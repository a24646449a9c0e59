using System;

namespace HTMLext.Base.Order
{
    /// <summary>
    /// native integer containing for convenience -like converted  enum
    /// </summary>
    public class Integer
    {
        /// <summary>
        /// Obtain order - the same as the existing, natural numbers
        /// </summary>
        /// <param name="Len">Amount of data to a variable native</param>
        /// <returns>Numbered series - the same as the number of data</returns>
        public static int[] GetNatural(int Len)
        {
            // For example, Len 4 gives 0,1,2,3, the identity order over the rows. A negative Len
            // throws.
            var list = new int[Len];
            for (var i = 0; i < Len; i++)
                list[i] = i;
            return list;
        }
        /// <summary>
        /// To cut the table limit on the maximum length of the entry/Update its rows __ For the correct output result to the HTML file even lines once. Not needed after the nav.MoveToNext search, etc. II
        /// </summary>
        /// <param name="all">Tables to change</param>
        /// <param name="maxItems">The maximum row length</param>
        /// <returns>The modified table</returns>
        public static int[][] Restrict(int[][] all, int maxItems)
        {
            // Considering how much has been the length of the string ...
            var total = 0;
            var len = all.Length;
            for (var k = 0; k < len; k++)
                total += (all[k].Length + maxItems - 1) / maxItems;
            var res = new int[total][];
            var pos = 0;
            for (var k = 0; k < len; k++)
            {
                var nav = all[k];
                var curCount = nav.Length;
                var numIter = (curCount + maxItems - 1) / maxItems;
                var now = 0;
                for (var i = 0; i < numIter; i++)
                {
                    // The last piece gets the remainder: 5 - 2*2 = 1.
                    var lenNow = Math.Min(maxItems, curCount - i * maxItems);
                    var newItem = new int[lenNow];
                    for (var j = 0; j < lenNow; j++)
                        newItem[j] = nav[now++];
                    res[pos++] = newItem;
                }
            }
            return res;
        }
        /// <summary>
        /// Cut on the length of bands of data currently displayed - the above changed similarity __1. - deprecated! 
        /// </summary>
        /// <param name="all">Tables to change</param>
        /// <param name="maxItems">The maximum row length</param>
        /// <returns>The modified table</returns>
        public static int[][] Cut(int[][] all, int maxItems)
        {
            var len = all.Length;
            var res = new int[len][];
            for (var k = 0; k < len; k++)
            {
                var xx = all[k];
                // Unlike Restrict, items beyond maxItems are dropped instead of moved to new rows.
                var lenNow = Math.Min(maxItems, xx.Length);
                var newItem = new int[lenNow];
                Array.Copy(xx, newItem, lenNow);
                res[k]=newItem;
            }
            return res;
        }
    }
}
