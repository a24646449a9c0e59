using System.Threading.Tasks;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>A property of an editor's page changed: its editor updates the chart (when the page lets it).</summary>
  internal delegate Task TabPropertyChange(string propertyName, object propertyValue, bool canUpdate = true);
}
