using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The backstage's info tab: the open project's metadata (summary, description, tags, credits, terms of use) that
  /// its view shows, and the theme that its view styles the metadata's html by.
  /// </summary>
  internal class InfoBackstageViewModel : BackstageTab
  {
    public Project CurrentProject => Project.Current;

    public bool IsLightTheme => FrameworkApplication.ApplicationTheme == ApplicationTheme.Default;
  }
}
