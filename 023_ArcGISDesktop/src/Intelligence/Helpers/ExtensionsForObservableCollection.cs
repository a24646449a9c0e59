/*
 * Makes an observable collection hold exactly the distinct items of a target sequence. Missing
 * items are appended first, then items absent from the target are removed, and items already
 * present keep their positions. Both overloads take the same private static lock, so no two merges
 * run at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Core;


namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal static class ExtensionsForObservableCollection
    {
        static readonly object _lockOC = new object();
        public static void MergeRange<T>(this System.Collections.ObjectModel.ObservableCollection<T> oc, IEnumerable<T> collection)
        {
            lock (_lockOC)
            {
                // An array is used as is; any other sequence is materialized once because it is
                // searched repeatedly below.
                var collectionToEnumerable = (collection as T[]) ?? collection.ToArray();

                foreach (var n0 in collectionToEnumerable)
                {
                    if (!oc.Contains(n0))
                    {
                        oc.Add(n0);
                    }
                }

                // Removals are gathered first because removing while enumerating oc would throw.
                // Example: {a, b} merged with {b, c} becomes {a, b, c}, then {b, c}.
                var removeItemList = new List<T>();
                foreach (var n1 in oc)
                {
                    if (!collectionToEnumerable.Contains(n1))
                    {
                        removeItemList.Add(n1);
                    }
                }

                foreach (var n2 in removeItemList)
                {
                    oc.Remove(n2);
                }
            }
        }

        public static void MergeRange<T>(this ThreadSafeObservableCollection<T> oc, IEnumerable<T> collection)
        {
            lock (_lockOC)
            {
                var collectionToEnumerable = (collection as T[]) ?? collection.ToArray();

                foreach (var n0 in collectionToEnumerable)
                {
                    if (!oc.Contains(n0))
                    {
                        oc.AddEx(n0, true);
                    }
                }

                var removeItemList = new List<T>();
                // The same two-pass order as the overload above, going through the collection's Ex
                // methods instead.
                oc.ForEachEx(obj =>
                {
                    if (!collectionToEnumerable.Contains(obj))
                    {
                        removeItemList.Add(obj);
                    }
                });

                foreach (var n2 in removeItemList)
                {
                    oc.RemoveEx(n2);
                }
            }
        }
    }
}
