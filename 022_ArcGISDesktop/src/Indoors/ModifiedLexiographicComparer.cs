/*
 * Orders values by the alphanumeric order tokens that GetAlphaNumericOrderToken produces,
 * comparing the tokens with ordinary string.Compare. The generic comparer takes its key from the
 * constructor used. The key is a single-string selector, or a two-string selector compared by
 * Item1 first and Item2 on ties, or the value's own ToString when neither is given. The
 * non-generic subclass fixes T to object. Its inherited Compare(object, object) satisfies the
 * non-generic IComparer, so it works with APIs that take that interface.
 */
using ArcGIS.Desktop.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Indoors
{
    class ModifiedLexiographicComparer : ModifiedLexiographicComparer<object>, System.Collections.IComparer
    {
        public ModifiedLexiographicComparer() : base()
        {
        }

        public ModifiedLexiographicComparer(Func<object, string> toString) : base(toString)
        {
        }

        public ModifiedLexiographicComparer(Func<object, Tuple<string, string>> toString2Tuple)
          : base(toString2Tuple) 
        { }
    }

    class ModifiedLexiographicComparer<T> : IComparer<T>
    {
        private Func<T, string> _toString = null;
        private Func<T, Tuple<string, string>> _toTwoString = null;

        public ModifiedLexiographicComparer() { }

        public ModifiedLexiographicComparer(Func<T, string> toString)
          : base()
        {
            _toString = toString;
        }

        public ModifiedLexiographicComparer(Func<T, Tuple<string, string>> toString2Tuple)
          : base()
        {
            _toTwoString = toString2Tuple;
        }

        /// <summary>
        /// The single-string selector is checked first, but each constructor sets at most one
        /// selector. On the fallback path a null x or y throws NullReferenceException from
        /// ToString.
        /// </summary>
        public int Compare(T x, T y)
        {
            if (_toString != null)
                return string.Compare(_toString(x).GetAlphaNumericOrderToken(), _toString(y).GetAlphaNumericOrderToken());

            if (_toTwoString != null)
            {
                var tx = _toTwoString(x);
                var ty = _toTwoString(y);
                // A nonzero result from the first strings decides the order; the second strings
                // are compared only on a tie.
                var isSame = string.Compare(tx.Item1.GetAlphaNumericOrderToken(), ty.Item1.GetAlphaNumericOrderToken());
                return isSame == 0
                  ? string.Compare(tx.Item2.GetAlphaNumericOrderToken(), ty.Item2.GetAlphaNumericOrderToken())
                  : isSame;
            }

            return string.Compare(x.ToString().GetAlphaNumericOrderToken(), y.ToString().GetAlphaNumericOrderToken());
        }
    }
}
