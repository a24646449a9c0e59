using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.WebAppSites;
using ArcGIS.Desktop.BusinessAnalyst.WebAppSites.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Views;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.BusinessAnalyst.WebAppSites
{
  /// <summary>
  /// The Web App sites command.
  /// </summary>
  internal static class WebAppSitesAPI
  {
    /// <summary>
    /// Opens the sites browser on the active portal's projects; OK adds the checked sites to the
    /// map. Where there is no project to list, says why instead.
    /// </summary>
    public static async void ShowWebAppSitesBrowser()
    {
      var viewModel = new WebAppSitesViewModel();
      string message = await viewModel.LoadProjectsAsync();
      if (message != null)
      {
        MessageBox.Show(message, WebAppSitesRes.Title);
        return;
      }
      var window = new WebAppSitesWindow(viewModel) { Owner = WindowTools.GetActiveWindow() };
      if (window.ShowDialog().GetValueOrDefault())
        await viewModel.AddCheckedSitesAsync();
    }
  }
}
