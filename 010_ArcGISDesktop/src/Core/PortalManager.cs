using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Interop;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The portal connections as the sign-in views show them: one view model a portal of the engine's
  /// list, the active one, and sign-in to a portal. The core module makes the one instance.
  /// </summary>
  public class PortalManager : PropertyChangedBase
  {
    private readonly ObservableCollection<PortalItemViewModel> _portalItems = new ObservableCollection<PortalItemViewModel>();
    private readonly List<Action> _callbacks = new List<Action>();
    private IPortalManagerService _service;

    internal PortalManager()
    {
      AGOLSignOnEvent.Subscribe(OnSignOnChanged, true);
      ActivePortalChangeEvent.Subscribe(args => RefreshPortalItems(), true);
    }

    /// <summary>The core module's portal manager.</summary>
    public static PortalManager Current => CoreModule.Current?.GetPortalManager();

    /// <summary>
    /// Whether the user chose to remember the PKI certificate for the portal: the choice kept
    /// under the portal's host in the sign-in settings.
    /// </summary>
    internal static bool CheckRegistryPKIRememberCertificate(string portalUrl)
    {
      string hostname = ReverseProxyAuthenticationManager.GetHostname(portalUrl);
      if (string.IsNullOrEmpty(hostname))
        return false;
      using var settingsKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(PortalRegistryManager._SignIn_SettingsRegPath + hostname);
      return settingsKey?.GetValue("PKIRememberCertificate") is int remember && remember != 0;
    }

    /// <summary>The engine's portal connections.</summary>
    internal IPortalManagerService PortalManagerService => _service ??= ServiceManager.Find<IPortalManagerService>();

    public IReadOnlyList<PortalItemViewModel> PortalItems => _portalItems;

    /// <summary>The view model of the active portal; null when no portal is active.</summary>
    public PortalItemViewModel ActivePortalItem
    {
      get
      {
        string active = PortalManagerService?.GetActivePortal();
        return string.IsNullOrEmpty(active) ? null : _portalItems.FirstOrDefault(p => Same(p.URL, active));
      }
    }

    /// <summary>Reads the portal connections (once at start, after the licence).</summary>
    internal Task InitAsync()
    {
      RefreshPortalItems();
      return Task.CompletedTask;
    }

    /// <summary>The view model of the portal that authorizes the licence; null when none does.</summary>
    internal PortalItemViewModel GetAuthorizationPortal()
    {
      string url = LicenseManager.LicensingService?.GetAuthorizationPortal();
      if (string.IsNullOrEmpty(url))
        return null;
      return _portalItems.FirstOrDefault(p => Same(p.URL, url)) ?? new PortalItemViewModel(url);
    }

    /// <summary>Opens the sign-in of the portal (on the UI thread).</summary>
    internal Task SignInToPortalInternalAsync(PortalItemViewModel portal)
    {
      if (portal == null)
        return Task.CompletedTask;
      return FrameworkApplication.Current.Dispatcher.InvokeAsync(() =>
      {
        IntPtr owner = FrameworkApplication.Current.MainWindow != null ? new WindowInteropHelper(FrameworkApplication.Current.MainWindow).Handle : IntPtr.Zero;
        SignOn.SignOnNativeService.SignIn(owner, portal.URL);
        portal.Refresh();
      }).Task;
    }

    /// <summary>The callback is called when the user signs in to or out of a portal.</summary>
    internal void RegisterCallback(Action callback)
    {
      if (callback != null)
        lock (_callbacks)
          _callbacks.Add(callback);
    }

    private void OnSignOnChanged(AGOLSignOnEventArgs args)
    {
      foreach (PortalItemViewModel item in _portalItems.Where(p => Same(p.URL, args.PortalURL)))
        item.Refresh();
      Action[] callbacks;
      lock (_callbacks)
        callbacks = _callbacks.ToArray();
      foreach (Action callback in callbacks)
        callback();
      NotifyPropertyChanged(nameof(ActivePortalItem));
    }

    /// <summary>Reads the portal's sign-in state again for the views that show it.</summary>
    internal void RefreshPortalInfo(string portalUrl)
    {
      foreach (PortalItemViewModel item in _portalItems.Where(p => Same(p.URL, portalUrl)))
        item.Refresh();
      NotifyPropertyChanged(nameof(ActivePortalItem));
    }

    /// <summary>Adds the portal connection; false, with the message to show, when it could not be added.</summary>
    internal async Task<Tuple<bool, string>> AddPortalAsync(string portalUrl)
    {
      var result = await Task.Run(() => CallPortalService(() => PortalManagerService?.Add(portalUrl) ?? false, SignOnRes.AddPortalGenericFailureMsg));
      if (result.Item1)
        RefreshPortalItems();
      return result;
    }

    /// <summary>Points the portal connection at another address; false, with the message to show, when it could not be changed.</summary>
    internal async Task<Tuple<bool, string>> EditPortalAsync(string oldPortalUrl, string newPortalUrl)
    {
      var result = await Task.Run(() => CallPortalService(() => PortalManagerService?.Edit(oldPortalUrl, newPortalUrl) ?? false, SignOnRes.EditPortalGenericFailureMsg));
      if (result.Item1)
        RefreshPortalItems();
      return result;
    }

    private static Tuple<bool, string> CallPortalService(Func<bool> call, string failureMessage)
    {
      try
      {
        bool done = call();
        return Tuple.Create(done, done ? string.Empty : failureMessage);
      }
      catch (Exception e)
      {
        return Tuple.Create(false, e.Message);
      }
    }

    private void RefreshPortalItems()
    {
      string[] urls = PortalManagerService?.GetPortalList() ?? new string[0];
      foreach (PortalItemViewModel gone in _portalItems.Where(p => !urls.Any(u => Same(u, p.URL))).ToList())
        _portalItems.Remove(gone);
      foreach (string url in urls.Where(u => !_portalItems.Any(p => Same(p.URL, u))))
        _portalItems.Add(new PortalItemViewModel(url));
      NotifyPropertyChanged(nameof(ActivePortalItem));
    }

    private static bool Same(string a, string b) =>
      string.Equals((a ?? string.Empty).TrimEnd('/'), (b ?? string.Empty).TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>A portal connection as the sign-in views show it.</summary>
  public class PortalItemViewModel : PropertyChangedBase
  {
    internal PortalItemViewModel(string url) { URL = url; }

    public string URL { get; }

    public bool IsPortal => PortalManager.Current?.PortalManagerService?.IsPortal(URL) ?? false;

    public bool IsSignedIn => SignOn.SignOnNativeService?.IsSignedOn(URL, false) ?? false;

    /// <summary>The user signed in to the portal; empty when nobody is.</summary>
    public string SignedInUser => SignOn.SignOnNativeService?.GetSignedOnUsername(URL) ?? string.Empty;

    public string SignedOnOrganizationName => SignOn.SignOnNativeService?.GetSignedOnOrganizationName(URL) ?? string.Empty;

    /// <summary>Tells the views that the sign-in state may have changed.</summary>
    internal void Refresh()
    {
      NotifyPropertyChanged(nameof(IsSignedIn));
      NotifyPropertyChanged(nameof(SignedInUser));
      NotifyPropertyChanged(nameof(SignedOnOrganizationName));
    }
  }
}
