using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Framework;
using PropertyChangedBase = ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase;
using ArcGIS.Desktop.Internal.Core.Utilities;
using Settings = ArcGIS.Desktop.Internal.Editing.Properties.Settings;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// The hyperlinks that tables, pop-ups and layouts may open (the security options): the user's
  /// settings, unless the administrator's setting of the same name (Editing/...) is locked.
  /// </summary>
  internal class HyperlinkAccess : IInternalHyperlinkAccess
  {
    private static AdministratorSetting<T> Admin<T>(string name) => ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AdministratorSettings.ReadSetting<T>("Editing/" + name);

    private static bool IsLocked(string name) => Admin<string>(name)?.IsLocked == true;

    private static T Read<T>(string name, T userValue) => IsLocked(name) ? Admin<T>(name).GetValue() : userValue;

    public FrameworkElement CreateHyperlinkControl() => new HyperlinkSettingsControl();

    public IInternalHyperlinkControlAccess CreateHyperlinkControlAccess() => new HyperlinkControlAccess(this);

    public bool AreUriSchemesSupported => Read(nameof(AreUriSchemesSupported), Settings.Default.AreUriSchemesSupported);
    public bool UriSchemesSupportedLockedByAdmin => IsLocked(nameof(AreUriSchemesSupported));
    public bool UriSchemesListLockedByAdmin => IsLocked(nameof(UriSchemesList));
    public string UriSchemesList => Read(nameof(UriSchemesList), Settings.Default.UriSchemesList);
    public bool AreUriFilesSupported => Read(nameof(AreUriFilesSupported), Settings.Default.AreUriFilesSupported);
    public bool UriFilesSupportedLockedByAdmin => IsLocked(nameof(AreUriFilesSupported));
    public bool UriFilesListLockedByAdmin => IsLocked(nameof(UriFilesList));
    public string UriFilesList => Read(nameof(UriFilesList), Settings.Default.UriFilesList);
    public bool AreUriFoldersSupported => Read(nameof(AreUriFoldersSupported), Settings.Default.AreUriFoldersSupported);
  }

  /// <summary>The security page's copy of the hyperlink settings: edited, then written to the user's settings on Commit.</summary>
  internal class HyperlinkControlAccess : PropertyChangedBase, IInternalHyperlinkControlAccess
  {
    private readonly HyperlinkAccess _access;
    private Action _isModifiedCallback;
    private bool _schemes, _files, _folders;
    private string _schemesList, _filesList;

    internal HyperlinkControlAccess(HyperlinkAccess access)
    {
      _access = access;
      Reset();
    }

    public void Initialize(Action isModifiedCallback) => _isModifiedCallback = isModifiedCallback;

    public bool IsModified =>
      _schemes != _access.AreUriSchemesSupported || _schemesList != _access.UriSchemesList || _files != _access.AreUriFilesSupported ||
      _filesList != _access.UriFilesList || _folders != _access.AreUriFoldersSupported;

    public bool AreUriSchemesSupported { get => _schemes; set => Set(ref _schemes, value); }
    public string UriSchemesList { get => _schemesList; set => Set(ref _schemesList, value); }
    public bool AreUriFilesSupported { get => _files; set => Set(ref _files, value); }
    public string UriFilesList { get => _filesList; set => Set(ref _filesList, value); }
    public bool AreUriFoldersSupported { get => _folders; set => Set(ref _folders, value); }

    public bool CanChangeUriSchemesSupported => !_access.UriSchemesSupportedLockedByAdmin;
    public bool CanChangeUriSchemesList => !_access.UriSchemesListLockedByAdmin;
    public bool CanChangeUriFilesSupported => !_access.UriFilesSupportedLockedByAdmin;
    public bool CanChangeUriFilesList => !_access.UriFilesListLockedByAdmin;

    public void Commit()
    {
      var settings = Settings.Default;
      settings.AreUriSchemesSupported = _schemes;
      settings.UriSchemesList = _schemesList ?? string.Empty;
      settings.AreUriFilesSupported = _files;
      settings.UriFilesList = _filesList ?? string.Empty;
      settings.AreUriFoldersSupported = _folders;
      settings.Save();
      Reset();
    }

    private void Reset()
    {
      _schemes = _access.AreUriSchemesSupported;
      _schemesList = _access.UriSchemesList;
      _files = _access.AreUriFilesSupported;
      _filesList = _access.UriFilesList;
      _folders = _access.AreUriFoldersSupported;
    }

    private void Set<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
    {
      if (SetProperty(ref field, value, name))
        _isModifiedCallback?.Invoke();
    }
  }

  /// <summary>
  /// The security page's hyperlink settings (no markup for them is in the files): a check box and a
  /// list for the schemes and the file types, a check box for folders, bound to the page's
  /// HyperlinkControlAccess.
  /// </summary>
  internal class HyperlinkSettingsControl : UserControl
  {
    public HyperlinkSettingsControl()
    {
      var panel = new StackPanel();
      panel.Children.Add(Check(nameof(HyperlinkControlAccess.AreUriSchemesSupported), nameof(HyperlinkControlAccess.CanChangeUriSchemesSupported)));
      panel.Children.Add(Text(nameof(HyperlinkControlAccess.UriSchemesList), nameof(HyperlinkControlAccess.CanChangeUriSchemesList)));
      panel.Children.Add(Check(nameof(HyperlinkControlAccess.AreUriFilesSupported), nameof(HyperlinkControlAccess.CanChangeUriFilesSupported)));
      panel.Children.Add(Text(nameof(HyperlinkControlAccess.UriFilesList), nameof(HyperlinkControlAccess.CanChangeUriFilesList)));
      panel.Children.Add(Check(nameof(HyperlinkControlAccess.AreUriFoldersSupported), null));
      Content = panel;
    }

    private static CheckBox Check(string value, string enabled) => Bind(new CheckBox { Content = value }, CheckBox.IsCheckedProperty, value, enabled);

    private static TextBox Text(string value, string enabled) => Bind(new TextBox(), TextBox.TextProperty, value, enabled);

    private static T Bind<T>(T element, DependencyProperty property, string value, string enabled) where T : FrameworkElement
    {
      element.SetBinding(property, new Binding("HyperlinkControlAccess." + value) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
      if (enabled != null)
        element.SetBinding(IsEnabledProperty, new Binding("HyperlinkControlAccess." + enabled));
      return element;
    }
  }
}
