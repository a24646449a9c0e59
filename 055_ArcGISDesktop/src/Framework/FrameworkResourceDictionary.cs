using System.Windows;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// A resource dictionary an application merges into its resources (its Source names the pack URI of
  /// the XAML that holds the resources, e.g. a theme's brushes or an image set).
  /// </summary>
  public class FrameworkResourceDictionary : ResourceDictionary
  {
  }
}
