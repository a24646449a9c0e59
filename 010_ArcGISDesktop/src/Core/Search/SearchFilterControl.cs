using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Models.Utilities;
using CoreResources = ArcGIS.Desktop.Internal.Core.Properties.Resources;

namespace ArcGIS.Desktop.Core.Search
{
  /// <summary>
  /// The tags section of a catalog view's filter popup: an expander with a check box for each tag
  /// of the portal items shown (the online search's tag filters of the view's model, its data
  /// context). Opening it reads the tags of the current portal item.
  /// </summary>
  internal class SearchFilterControl : Expander
  {
    public SearchFilterControl()
    {
      Header = CoreResources.Tags;
      var checkBox = new FrameworkElementFactory(typeof(CheckBox));
      checkBox.SetBinding(ContentControl.ContentProperty, new Binding(nameof(FilterItem.Name)));
      checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(FilterItem.IsChecked)) { Mode = BindingMode.TwoWay });
      var tags = new ItemsControl { ItemTemplate = new DataTemplate { VisualTree = checkBox } };
      tags.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("OnlineSearchHelper.TagFilterItems"));
      Content = tags;
      Expanded += (sender, e) => GetTags(null);
    }

    /// <summary>Reads the tags of the portal item (the view's current root when none is given).</summary>
    public void GetTags(ItemBaseVM root)
    {
      root ??= (DataContext as IProjectVM)?.CurrentRoot;
      var helper = (DataContext as ProjectPaneVM)?.OnlineSearchHelper ?? (DataContext as ProjectDockPaneVM)?.OnlineSearchHelper
        ?? (DataContext as BrowseDialogVM)?.OnlineSearchHelper;
      if (helper != null)
        Util.NonAwaitCall(() => helper.GetTags(root));
    }
  }
}
