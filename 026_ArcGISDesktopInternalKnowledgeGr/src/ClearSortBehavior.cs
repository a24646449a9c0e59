/*
 * When the attached ClearSortFlag on a ListView changes value, in either direction, every
 * GridViewColumnHeader of that ListView has its column's header template replaced by one of two
 * arrow-free templates from the resources of the enclosing ConfigureColumnsManagerView. The
 * "IsVisible" column gets the checkbox variant and every other column gets the plain one. The
 * callback only runs when the value actually changes, so setting the flag to its current value
 * again leaves the headers alone.
 */
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static class ClearSortBehavior
  {
    public static readonly DependencyProperty ClearSortFlagProperty =
        DependencyProperty.RegisterAttached("ClearSortFlag", typeof(bool), typeof(ClearSortBehavior),
            new PropertyMetadata(false, OnClearSortFlagToggled));

    public static bool GetClearSortFlag(DependencyObject obj) => (bool)obj.GetValue(ClearSortFlagProperty);
    public static void SetClearSortFlag(DependencyObject obj, bool value) => obj.SetValue(ClearSortFlagProperty, value);

    private static void OnClearSortFlagToggled(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // On any element other than a ListView, the flag is ignored.
      if (d is not ListView listView) return;

      var headers = listView.FindVisualChildren<GridViewColumnHeader>();
      if (headers is null || headers.Count == 0) return;

      foreach (var header in headers)
      {
        var fieldName = Utilities.GetPropertyNameFromColumnHeader(header);
        // A header whose property name cannot be resolved is skipped and keeps whatever template
        // it already has.
        if (string.IsNullOrEmpty(fieldName)) continue;
        
        // The ancestor view and both templates are looked up again on each pass, though the result
        // is the same for every header of this ListView.
        var cfgColMgr = listView.GetAncestorOfType<ConfigureColumnsManagerView>();
        var HeaderTemplateWithCheckBox = cfgColMgr.Resources["HeaderTemplateWithCheckBox_WithoutArrow"] as DataTemplate;
        var HeaderTemplateWithoutCheckBox = cfgColMgr.Resources["HeaderTemplateWithoutArrow"] as DataTemplate;

        // The comparison is ordinal and case-sensitive, so only an exact "IsVisible" selects the
        // checkbox template.
        header.Column.HeaderTemplate = string.Equals(fieldName, "IsVisible") ? 
          HeaderTemplateWithCheckBox : HeaderTemplateWithoutCheckBox;
      }
    }
  }
}
