/*
 * Compares two lists pair by pair with a caller-supplied equality function, where two null lists
 * count as equal and a null list never equals a non-null one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace ArcGIS.Core.Geometry
{
    internal static class BuilderUtil
    {
        // Behaves like IEnumerable<T>.SequenceEquals, but delegates the equality comparison to the caller
        public static bool EqualsAll<T>(IList<T> a, IList<T> b, Func<T, T, bool> eq)
        {
            if (a == null || b == null)
            {
                // Both null?
                return (a == null && b == null);
            }
            else
            {
                // Same length?
                int count = a.Count;
                if (count != b.Count)
                    return false;

                // Stops at the first pair that eq rejects, so later elements are never passed to
                // eq; two empty lists return true.
                for (int n = 0, N = a.Count; n < N; n++)
                {
                    if (!eq(a[n], b[n]))
                        return false;
                }

                return true;
            }
        }
    }
}
