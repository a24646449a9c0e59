using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  /// <summary>
  /// The item details page's start: one item info (name or name template, title, summary, tags,
  /// description, folder) for each layer kind the wizard creates.
  /// </summary>
  partial class HostedImageryItemDetailsViewModel
  {
    // The widths (in characters) of the page's folder hierarchy panel.
    private static class Config
    {
      internal static class Hierarchy
      {
        internal const int MinWidthInChars = 20;
        internal const int InitWidthInChars = 30;
        internal const int MaxWidthInChars = 60;
      }
    }

    private int _hierarchyMinWidthInChars;
    private int _hierarchyWidthInChars;
    private int _hierarchyMaxWidthInChars;

    public HostedImageryItemDetailsViewModel(IWizard host)
      : this(host, nameof(HostedImageryItemDetailsViewModel), HostedImageryResources.ItemDetailsPageTitle)
    {
      Applies = false;
      IsValid = true;
      Settings.ShowTILItemInfo = false;
      Settings.ShowDILItemInfo = false;
      Settings.CreatingBothLayerTypes = false;
      Settings.UseSameInfoForBothLayersAsApplicable = false;
      Settings.NameItemUsingTemplate = false;
      Settings.TILItemInfo = NewItemInfo();
      Settings.DILItemInfo = NewItemInfo();
    }

    private static ObservableDynamicObject NewItemInfo()
    {
      dynamic itemInfo = new ObservableDynamicObject();
      itemInfo.Name = string.Empty;
      itemInfo.Prefix = string.Empty;
      itemInfo.Suffix = string.Empty;
      itemInfo.NameItemUsingTemplate = false;
      itemInfo.Title = string.Empty;
      itemInfo.Summary = string.Empty;
      itemInfo.Tags = string.Empty;
      itemInfo.Description = string.Empty;
      itemInfo.FolderID = string.Empty;
      return itemInfo;
    }

    /// <summary>One layer's item details are valid as the page's next step checks them.</summary>
    private Task<bool> ValidateAsync(dynamic itemInfo) => NextAsync(itemInfo);

    /// <summary>The item info as the JSON object the wizard data keeps.</summary>
    private static IDictionary<string, object> ItemInfoToJO(object itemInfo) => (itemInfo as ObservableDynamicObject)?.ToJSON();
  }
}
