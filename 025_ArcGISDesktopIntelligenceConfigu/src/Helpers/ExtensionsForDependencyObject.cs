/*
 * Walks the WPF element tree both ways. FindVisualParent climbs from a child and returns its
 * nearest ancestor of type T. FindVisualChildren lazily yields every descendant of type T,
 * depth-first.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static partial class ExtensionsForDependencyObject
    {
        /// <summary>
        /// Find the closest parent of type T, or null if none found.
        /// </summary>
        public static T FindVisualParent<T>(this DependencyObject child) where T : DependencyObject
        {
            if (null == child) return null;

            // Visual and Visual3D elements climb the visual tree. Any other object falls back to
            // its logical parent, and a null there ends the recursion at the top null check.
            if ((child is Visual) || (child is Visual3D))
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                if (null == parentObject) return null;

                // Recurses upward until a T is found or the chain ends.
                return parentObject is T ? (T)parentObject : FindVisualParent<T>(parentObject);
            }

            return FindVisualParent<T>(LogicalTreeHelper.GetParent(child));
        }

        /// <summary>
        /// Enumerates all visual descendants of type T.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj == null)
                yield break;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(depObj, i);

                // A match is yielded before its own descendants, so the order is pre-order.
                // Matches nested inside a match are also returned.
                if ((child != null) && (child is T))
                {
                    yield return (T)child;
                }

                foreach (T childOfChild in FindVisualChildren<T>(child))
                {
                    yield return childOfChild;
                }
            }
        }
    }
}
