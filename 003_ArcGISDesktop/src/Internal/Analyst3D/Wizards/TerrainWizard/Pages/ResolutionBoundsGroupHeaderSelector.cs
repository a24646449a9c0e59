using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages
{
  /// <summary>
  /// The purpose of this group selector is to enable having the "all groups" item to be the only one styled with
  /// larger text. This is done by checking the group's name and seeing whether it is null (i.e. "ALL"),
  /// in which case it would use UngroupedItemsTemplate. If the group's name is not null (i.e. "MIN" or "MAX"),
  /// the GroupedItemsTemplate would be used.
  /// </summary>
  internal class ResolutionBoundsGroupHeaderSelector : DataTemplateSelector
  {
    public DataTemplate UngroupedItemsTemplate { get; set; }
    public DataTemplate GroupedItemsTemplate { get; set; }

    /// <summary>
    /// A group whose Name is null gets the ungrouped template; any non-null name gets the grouped
    /// one. Items that are not groups fall back to the default selection.
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item is CollectionViewGroup viewGroup)
        return viewGroup.Name == null ?
          UngroupedItemsTemplate : GroupedItemsTemplate;

      return base.SelectTemplate(item, container);
    }
  }
}
