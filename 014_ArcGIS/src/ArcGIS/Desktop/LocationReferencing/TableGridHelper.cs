using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    /// Visual and logical tree search helpers used by the table and toolbar helpers.
    /// </summary>
    internal static partial class TableGridHelper
    {
        /// <summary>
        /// Searches the visual tree for the parent of the specified type.
        /// begins with the parent of the UIElement
        /// </summary>
        /// <typeparam Name="T">object type to find</typeparam>
        /// <param Name="element">UIElement to start searching from</param>
        /// <returns>parent object of the searched for type</returns>
        public static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            // The search starts at the element itself, so an element that is already of type T is
            // returned.
            var parent = element;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                // The walk stops at the first ancestor that is not a UIElement, and then returns
                // null.
                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }

        /// <summary>
        /// Searches the logical tree for the parent of the specified type.
        /// begins with the parent of the UIElement
        /// </summary>
        /// <typeparam Name="T">object type to find</typeparam>
        /// <param Name="element">UIElement to start searching from</param>
        /// <returns>parent object of the searched for type</returns>
        public static T FindLogicalParent<T>(UIElement element) where T : UIElement
        {
            // The element itself is tested first, as in FindVisualParent.
            var parent = element;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = LogicalTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }

        /// <summary>
        /// Searches the visual tree for the child of the specified type.
        /// begins with children of the UIElement
        /// </summary>
        /// <typeparam Name="T">object type to find</typeparam>
        /// <param Name="element">UIElement to start searching from</param>
        /// <param Name="recurse">true to also search children below the first child</param>
        /// <returns>Child object of the searched for type</returns>
        public static T FindVisualChild<T>(UIElement element, bool recurse) where T : UIElement
        {
            if (element != null)
            {
                int childrenCount = VisualTreeHelper.GetChildrenCount(element);
                for (int i = 0; i < childrenCount; i++)
                {
                    // Depth first: a matching child is returned before the children of earlier
                    // siblings' descendants are searched... each child is tested, then its
                    // subtree, before the next sibling.
                    var correctlyTyped = VisualTreeHelper.GetChild(element, i) as T;
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }

                    if (recurse)
                    {
                        // Children that are not UIElements end the recursion for that branch.
                        T found = FindVisualChild<T>(VisualTreeHelper.GetChild(element, i) as UIElement, true);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the visual tree for the child of the specified type.
        /// begins with children of the UIElement
        /// </summary>
        /// <typeparam Name="T">object type to find</typeparam>
        /// <param Name="element">UIElement to start searching from</param>
        /// <param Name="name">Name of the object to search for</param>
        /// <param Name="recurse">true to also search children below the first child</param>
        /// <returns>Child object of the searched for type</returns>
        public static T FindVisualChild<T>(UIElement element, string name, bool recurse) where T : UIElement
        {
            if (element != null)
            {
                int childrenCount = VisualTreeHelper.GetChildrenCount(element);
                for (int i = 0; i < childrenCount; i++)
                {
                    var visual = VisualTreeHelper.GetChild(element, i);

                    // Both type and Name must match; an element of type T with another name is
                    // skipped but its subtree is still searched.
                    var correctlyTyped = visual as T;
                    if (correctlyTyped != null)
                    {
                        var fe = visual as FrameworkElement;
                        if (fe != null && fe.Name == name)
                            return correctlyTyped;
                    }

                    if (recurse)
                    {
                        T found = FindVisualChild<T>(visual as UIElement, name, recurse);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the visual tree for the child of the specified type.
        /// begins with children of the UIElement
        /// </summary>
        /// <param Name="element">UIElement to start searching from</param>
        /// <param Name="searchChild">The child to serach for</param>
        /// <param Name="recurse">true to also search children below the first child</param>
        /// <returns>Child object of the searched for type</returns>
        public static bool FindVisualChild(UIElement element, UIElement searchChild, bool recurse)
        {
            // Compares by reference; returns false when either argument is null.
            if (element != null && searchChild != null)
            {
                int childrenCount = VisualTreeHelper.GetChildrenCount(element);
                for (int i = 0; i < childrenCount; i++)
                {
                    var childElement = VisualTreeHelper.GetChild(element, i);
                    if (childElement == searchChild)
                    {
                        return true;
                    }

                    if (recurse)
                    {
                        bool ok = FindVisualChild(childElement as UIElement, searchChild, recurse);
                        if (ok)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Visibility with partially vissible elements considered visible
        /// </summary>
        /// <param Name="element"></param>
        /// <param Name="container"></param>
        /// <returns></returns>
        public static bool IsVisibleToUser(FrameworkElement element,
                                           FrameworkElement container, bool canBePartillyVisible)
        {
            // Both elements must be shown before any geometry is checked.
            if (element?.IsVisible != true || container?.IsVisible != true)
                return false;

            // source 
            // http://stackoverflow.com/questions/295295/how-do-you-determine-if-a-wpf-ui-element-is-visible-on-the-screen?rq=1
            try
            {
                // TransformToAncestor throws when container is not an ancestor of element; that
                // case is reported as not visible.
                Rect bounds =
                element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
                Rect rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);
                // Partial visibility needs only an overlap; otherwise the element's bounds must
                // lie fully inside the container.
                return canBePartillyVisible ? rect.IntersectsWith(bounds) : rect.Contains(bounds);
            }
            catch
            {
                return false;
            }
        }
    }
}
