/*
 * Runs an action on each element in enumeration order; an exception from the action stops the
 * remaining elements.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Utilities
{
    internal static class FunctionalExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> elems, Action<T> action)
        {
            foreach (var e in elems)
            {
                action(e);
            }
        }
    }
}
