using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The data sources content of catalog views: one content a pane, showing the item the pane
  /// was opened on, kept until the pane closes.
  /// </summary>
  internal sealed class DataSourcesEditor
  {
    private static readonly DataSourcesEditor _instance = new DataSourcesEditor();
    private readonly Dictionary<uint, ContentControl> _contents = new Dictionary<uint, ContentControl>();

    private DataSourcesEditor() { }

    internal static DataSourcesEditor Instance => _instance;

    /// <summary>The pane's content, made on the first request; a later request with another item shows that item.</summary>
    internal FrameworkElement GetDataSourcesContent(uint paneId, Item item)
    {
      if (!_contents.TryGetValue(paneId, out ContentControl content))
      {
        content = new ContentControl();
        _contents[paneId] = content;
      }
      content.DataContext = item;
      content.Content = item;
      return content;
    }

    /// <summary>Drops the content of a closed pane.</summary>
    internal void OnCatalogViewClosed(uint paneId) => _contents.Remove(paneId);
  }
}
