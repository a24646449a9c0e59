using System;
using System.Globalization;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The licensing tab of the backstage: who holds the licence, the session's name and whether the
  /// licence works offline, as the license manager reports them.
  /// </summary>
  internal class LicensingBackstageViewModel : PropertyChangedBase
  {
    private readonly LicenseManager _licenseManager;
    private string _licenseUser;
    private string _sessionName;
    private bool _workOffline;

    /// <summary>The tab's view model, once the tab is made; null before.</summary>
    internal static LicensingBackstageViewModel Current { get; private set; }

    /// <summary>The licence type the application runs with: the authorization mode last attempted.</summary>
    internal static ArcGIS.Desktop.Core.LicenseType CurrentLicenseType =>
      Licensing.Configuration.ConfigureViewModel.ConvertLicenseType(LicenseManager.LicensingService.AuthConfiguration_GetAttemptedAuthorizationMode());

    internal LicensingBackstageViewModel(LicenseManager licenseManager)
    {
      _licenseManager = licenseManager;
      licenseManager.LicenseBackstageVM = this;
      Current = this;
    }

    public string LicenseUser
    {
      get => _licenseUser;
      set => SetProperty(ref _licenseUser, value, () => LicenseUser);
    }

    public string SessionName
    {
      get => _sessionName;
      set => SetProperty(ref _sessionName, value, () => SessionName);
    }

    public bool WorkOffline
    {
      get => _workOffline;
      set => SetProperty(ref _workOffline, value, () => WorkOffline);
    }

    /// <summary>Reads the licence's state again (after the licence was configured anew).</summary>
    internal async Task InitializeAsync()
    {
      var (user, session, offline) = await Task.Run(() =>
        (_licenseManager.GetLicenseUserSync(), _licenseManager.GetSessionName(), LicenseManager.LicensingService.GetWorkingMode()));
      LicenseUser = user;
      SessionName = session;
      WorkOffline = offline;
    }

    /// <summary>The offline choice is shown again: its state may have changed meanwhile.</summary>
    internal void VisibleChanged(bool wasVisible)
    {
      if (!wasVisible)
        WorkOffline = LicenseManager.LicensingService.GetWorkingMode();
    }

    /// <summary>
    /// A licence's expiry date as the licensing service writes it (e.g. 31-dec-2026, or another
    /// date form); a licence that does not expire ("permanent", or no date) gives DateTime.MaxValue.
    /// </summary>
    internal static DateTime ParseDateTime(string date)
    {
      if (string.IsNullOrWhiteSpace(date))
        return DateTime.MaxValue;
      string text = date.Trim();
      if (DateTime.TryParseExact(text, new[] { "d-MMM-yyyy", "dd-MMM-yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime exact))
        return exact;
      if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime parsed))
        return parsed;
      return DateTime.MaxValue;
    }
  }
}
