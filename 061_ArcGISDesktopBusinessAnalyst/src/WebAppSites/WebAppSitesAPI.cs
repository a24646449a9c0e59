using System;

namespace ArcGIS.Desktop.BusinessAnalyst.WebAppSites
{
  /// <summary>
  /// The Web App sites command.
  /// </summary>
  internal static class WebAppSitesAPI
  {
    /// <summary>
    /// The sites browser window is not in this tree yet (its view models, SiteViewModel and
    /// ContentItemViewModel's comparers, stand).
    /// </summary>
    public static void ShowWebAppSitesBrowser()
    {
      throw new NotSupportedException("No Web App sites browser");
    }
  }
}
