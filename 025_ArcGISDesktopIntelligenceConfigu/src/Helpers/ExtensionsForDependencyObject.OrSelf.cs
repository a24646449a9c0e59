using System.Collections.Generic;
using System.Windows;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static partial class ExtensionsForDependencyObject
    {
        /// <summary>
        /// The object itself first when it is a T, then its visual descendants of type T (as FindVisualChildren).
        /// </summary>
        public static IEnumerable<T> FindVisualChildrenOrSelf<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj is T self)
                yield return self;

            foreach (T child in depObj.FindVisualChildren<T>())
                yield return child;
        }
    }
}
