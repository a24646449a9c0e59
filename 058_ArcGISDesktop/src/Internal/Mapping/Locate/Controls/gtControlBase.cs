using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Locate.Controls
{
  /// <summary>A parameter control of the geocode table pane (gtDockPaneViewModel.GetParameter gives them by kind).</summary>
  internal abstract class gtControlBase : PropertyChangedBase
  {
  }

  /// <summary>The pane's input table parameter.</summary>
  internal class gtInTable : gtControlBase
  {
  }

  /// <summary>The pane's input locator parameter.</summary>
  internal class gtInLocator : gtControlBase
  {
    /// <summary>Whether the locator is the online world geocoding service (the find service tells, IsAGOWorldLocatorAsync).</summary>
    public bool IsAGOWorldLocator { get; set; }
  }

  /// <summary>An item of the category combobox (ICategoryItemContainer.GetCategoryItems).</summary>
  public class gtCategoryItemVM : PropertyChangedBase
  {
  }
}
