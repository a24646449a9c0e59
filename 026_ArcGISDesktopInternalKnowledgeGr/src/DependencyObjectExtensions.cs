using System.Windows;
using ArcGIS.Desktop.Internal.Core.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public static class DependencyObjectExtensions
  {
    /// <summary>
    /// Return true if a reference to a child element resides inside of
    /// the parent element
    /// </summary>
    /// <param name="parentReference">
    /// Parent element that the child element is checked in
    /// </param>
    /// <param name="child">
    /// Child element that we're checking to make sure is inside the Parent element
    /// </param>
    /// <returns>True: Dependency is contained within parent element
    /// False: Dependency is not in the parent element</returns>
    public static bool IsChild(this DependencyObject parentReference, DependencyObject child)
    {
      // A null parent never contains anything; a child equal to the parent counts as contained.
      if (parentReference != null)
      {
        while (child != null)
        {
          if (child == parentReference)
          {
            return true;
          }

          // Walks upward until the root, where the parent is null and the loop ends with false.
          child = child.GetParent();
        }
      }

      return false;
    }

    /// <summary>
    /// The nearest visual ancestor of type T, or null (the search helper's, called on the element).
    /// </summary>
    public static T FindVisualParent<T>(this DependencyObject child) where T : DependencyObject
    {
      return Utilities.VisualLogicalTreeHelper.FindVisualParent<T>(child);
    }

    public static T FindVisualChild<T>(this DependencyObject obj) where T : DependencyObject
    {
      return Utilities.VisualLogicalTreeHelper.FindVisualChild<T>(obj);
    }

    public static T FindVisualChild<T>(this UIElement element, bool recurse) where T : UIElement
    {
      return Utilities.VisualLogicalTreeHelper.FindVisualChild<T>(element, recurse);
    }

    public static T FindVisualChildByName<T>(this UIElement element, string name, bool recurse) where T : UIElement
    {
      return Utilities.VisualLogicalTreeHelper.FindVisualChildByName<T>(element, name, recurse);
    }

    /// <summary>
    /// The logical parent, else the visual one.
    /// </summary>
    public static DependencyObject GetParent(this DependencyObject obj)
    {
      return Utilities.VisualLogicalTreeHelper.GetParent(obj);
    }
  }
}
