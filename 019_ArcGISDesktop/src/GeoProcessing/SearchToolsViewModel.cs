using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The function pane's search: the text searched last and the tools found for it.
  /// </summary>
  internal class SearchToolsViewModel : PropertyChangedBase
  {
    internal string searchText = string.Empty;

    IEnumerable<IGPItemInfo> _results = Enumerable.Empty<IGPItemInfo>();
    public IEnumerable<IGPItemInfo> Results => _results;

    /// <summary>Searches the tools for the text; an empty text clears the results.</summary>
    internal async void newSearch(string text)
    {
      searchText = text ?? string.Empty;
      var found = string.IsNullOrEmpty(searchText) ? Enumerable.Empty<IGPItemInfo>() : (await SearchTools.SearchAsync(searchText)).ToList();
      if (searchText != (text ?? string.Empty))
        return; // a later search has started
      _results = found;
      NotifyPropertyChanged(() => Results);
    }
  }
}
