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
  }
}
