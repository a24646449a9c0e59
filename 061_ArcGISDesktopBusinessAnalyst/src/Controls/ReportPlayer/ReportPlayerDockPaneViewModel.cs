using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Controls.ReportPlayer
{
  /// <summary>
  /// The report player's state: whether the active portal can serve it (signed on), the portal's
  /// URL the reports are played from, and a reload count that the view follows.
  /// </summary>
  internal class ReportPlayerDockPaneViewModel : PropertyChangedBase
  {
    private bool _isValid;
    private string _portalURL;
    private int _reloadCount;

    public bool IsValid
    {
      get => _isValid;
      private set => SetProperty(ref _isValid, value);
    }

    public string PortalURL
    {
      get => _portalURL;
      private set => SetProperty(ref _portalURL, value);
    }

    public int ReloadCount
    {
      get => _reloadCount;
      private set => SetProperty(ref _reloadCount, value);
    }

    /// <summary>
    /// The player is valid while the active portal is signed on.
    /// </summary>
    public async Task<bool> UpdateValidity()
    {
      IsValid = await BackgroundTask.Run(() => ArcGISPortalManager.Current.GetActivePortal()?.IsSignedOn() == true);
      return IsValid;
    }

    public async Task UpdatePortalURL()
    {
      PortalURL = await BackgroundTask.Run(() => ArcGISPortalManager.Current.GetActivePortal()?.PortalUri?.ToString());
    }

    /// <summary>
    /// Plays the report again from the current portal URL.
    /// </summary>
    public Task Reload()
    {
      ReloadCount++;
      return Task.CompletedTask;
    }
  }
}
