using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static partial class Utilities
  {
    internal static partial class VisualLogicalTreeHelper
    {
      /// <summary>The named child anywhere below the element (the grids' editors and popups), as the behaviours call it.</summary>
      public static T FindVisualChildByName<T>(UIElement element, string name) where T : UIElement => FindVisualChildByName<T>(element, name, true);
    }
  }
}
