using System;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.MapFind
{
  /// <summary>The locator tree's helper: the argument of its selection change command.</summary>
  internal static class TreeViewHelper
  {
    /// <summary>A change of a tree view's dependency property (its selected item), as the command gets it.</summary>
    internal class DependencyPropertyEventArgs : EventArgs
    {
      public DependencyPropertyEventArgs(DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
      {
        DependencyPropertyChangedEventArgs = dependencyPropertyChangedEventArgs;
      }

      public DependencyPropertyChangedEventArgs DependencyPropertyChangedEventArgs { get; }
    }
  }
}
