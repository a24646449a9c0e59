using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// Base of the image collection subpages of the ortho mapping workspace wizard (drone and
  /// aerial): holds the hosting provider, the page's dynamic Settings, and its valid and dirty
  /// state. A change of IsValid is reported to the host through the state callback as ("IsValid",
  /// value); a change of any setting goes to OnSettingsChanged.
  /// </summary>
  internal abstract class ImageCollectionViewModelBase : ViewModelBase, IContentProviderSubPage
  {
    protected IContentsProvider _parent;
    private Action<string, object> _onStateChangedAction;
    private INotifyPropertyChanged _observedSettings;
    private bool _isValid;
    private bool _isDirty;

    /// <summary>
    /// The page's options, an ObservableDynamicObject that the subclass creates.
    /// </summary>
    public dynamic Settings { get; protected set; }

    public bool IsValid
    {
      get { return _isValid; }
      set
      {
        SetProperty(ref _isValid, value, () => IsValid);
        _onStateChangedAction?.Invoke(nameof(IsValid), value);
      }
    }

    public bool IsDirty
    {
      get { return _isDirty; }
      set { SetProperty(ref _isDirty, value, () => IsDirty); }
    }

    /// <summary>
    /// Called again each time the host switches back to an untouched page, so the settings
    /// handler is attached once only.
    /// </summary>
    public virtual Task InitializeAsync(IContentsProvider parent, Action<string, object> onStateChangedAction)
    {
      _parent = parent;
      _onStateChangedAction = onStateChangedAction;

      DetachSettings();
      _observedSettings = Settings as INotifyPropertyChanged;
      if (_observedSettings != null)
        _observedSettings.PropertyChanged += OnSettingsPropertyChanged;

      return Task.CompletedTask;
    }

    public virtual Task UninitializeAsync()
    {
      DetachSettings();
      _onStateChangedAction = null;
      _parent = null;
      return Task.CompletedTask;
    }

    /// <summary>
    /// The drone and aerial pages read the shared wizard data when their own settings change, so
    /// by default a change of the wizard data needs nothing here.
    /// </summary>
    public virtual void OnWizardDataChanged()
    {
    }

    protected virtual void OnSettingsChanged(PropertyChangedEventArgs e)
    {
    }

    private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e) => OnSettingsChanged(e);

    private void DetachSettings()
    {
      if (_observedSettings != null)
        _observedSettings.PropertyChanged -= OnSettingsPropertyChanged;
      _observedSettings = null;
    }
  }
}
