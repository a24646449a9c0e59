using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    internal static class FunctionalExtensions
    {
        /// <summary>Runs the action on each element in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> elems, Action<T> action)
        {
            foreach (var e in elems)
            {
                action(e);
            }
        }
    }
}
