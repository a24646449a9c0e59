using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Who is signed in to the active portal, for the application header and the start page's
  /// sign-on controls: the state is read when made and again on each sign-on or active-portal
  /// change. While nobody is signed in, the user's names and the caption are empty.
  /// </summary>
  internal class SignOnStatusViewModel : PropertyChangedBase
  {
    private bool _isSignedIn;
    private string _userName;
    private string _fullName;
    private string _initials;
    private string _displayCaption;
    private string _organizationName;
    private string _activePortalURI;

    internal SignOnStatusViewModel(bool isApplicationHeader)
    {
      IsApplicationHeader = isApplicationHeader;
      OpenURLCmd = new RelayCommand(url => OpenURL(url as string), url => !string.IsNullOrEmpty(url as string));
      SignInCmd = new RelayCommand(() => SignIn(), () => !IsSignedIn);
      AGOLSignOnEvent.Subscribe(args => Refresh(), false);
      ActivePortalChangeEvent.Subscribe(args => Refresh(), false);
      Refresh();
    }

    /// <summary>True for the application window's header, false for the start page's controls.</summary>
    public bool IsApplicationHeader { get; }

    public bool IsSignedIn
    {
      get => _isSignedIn;
      set => SetProperty(ref _isSignedIn, value);
    }

    public string UserName
    {
      get => _userName;
      set => SetProperty(ref _userName, value);
    }

    public string FullName
    {
      get => _fullName;
      set => SetProperty(ref _fullName, value);
    }

    public string Initials
    {
      get => _initials;
      set => SetProperty(ref _initials, value);
    }

    public string DisplayCaption
    {
      get => _displayCaption;
      set => SetProperty(ref _displayCaption, value);
    }

    public string SignedOnOrganizationName
    {
      get => _organizationName;
      set => SetProperty(ref _organizationName, value);
    }

    public string ActivePortalURI
    {
      get => _activePortalURI;
      set => SetProperty(ref _activePortalURI, value);
    }

    /// <summary>Opens the address it is given (the active portal's) in the system's browser.</summary>
    public ICommand OpenURLCmd { get; }

    /// <summary>Signs in to the active portal.</summary>
    public ICommand SignInCmd { get; }

    /// <summary>Reads the active portal and its signed-on user; the names are set before the sign-in state.</summary>
    internal void Refresh()
    {
      var portal = ArcGISPortalManager.Current.GetActivePortal();
      string url = portal?.PortalUri?.ToString() ?? string.Empty;
      bool signedIn = false;
      string userName = string.Empty, fullName = string.Empty, organization = string.Empty;
      try
      {
        signedIn = portal != null && portal.IsSignedOn();
        if (signedIn)
        {
          var signOn = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
          userName = portal.GetSignOnUsername() ?? string.Empty;
          fullName = signOn.GetSignedOnFullName(url);
          organization = signOn.GetSignedOnOrganizationName(url) ?? string.Empty;
        }
      }
      catch
      {
        signedIn = false;
      }
      if (string.IsNullOrEmpty(fullName))
        fullName = userName;

      ActivePortalURI = url;
      UserName = userName;
      FullName = fullName;
      Initials = GetInitials(fullName);
      DisplayCaption = fullName;
      SignedOnOrganizationName = organization;
      IsSignedIn = signedIn;
    }

    /// <summary>The first letters of the first and last names, upper case.</summary>
    internal static string GetInitials(string fullName)
    {
      var names = (fullName ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
      if (names.Length == 0)
        return string.Empty;
      string initials = names[0].Substring(0, 1);
      if (names.Length > 1)
        initials += names.Last().Substring(0, 1);
      return initials.ToUpperInvariant();
    }

    private static void OpenURL(string url)
    {
      try
      {
        Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
      }
      catch
      {
      }
    }

    private static async void SignIn()
    {
      var portal = ArcGISPortalManager.Current.GetActivePortal();
      if (portal != null)
        await portal.SignInAsync();
    }
  }
}
