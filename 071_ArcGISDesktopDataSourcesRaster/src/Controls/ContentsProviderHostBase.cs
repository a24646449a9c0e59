using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
  /// <summary>
  /// The host of contents providers (the wizards' base) that a dock pane shows: it creates and sets
  /// up its providers, keeps the active one and the sub provider shown over it, runs the providers'
  /// tools in its busy state and offers the raster analysis output types (a dynamic layer here or a
  /// web layer on the portal).
  /// </summary>
  internal abstract class ContentsProviderHostBase : PropertyChangedBase, IContentsProviderHost, IProxyHost
  {
    // The output layer type choices; the wizard turns remote processing on for the web ones.
    protected const string c_DynamicImageLayer = "DynamicImageLayer";
    protected const string c_WebImageLayer = "WebImageLayer";
    protected const string c_WebTiledImageLayer = "WebTiledImageLayer";

    private IContentsProvider _activeProvider;
    private IContentsProvider _subProvider;
    // The provider a sub provider is shown over; it becomes the active one again when that closes.
    private IContentsProvider _mainProvider;
    private bool _activeProviderIsSubProvider;
    private int _busyCount;
    private bool _showOutputTypeOptions;
    private bool _isRemoteProcessingMode;
    private bool _outputAsTiledImageryLayer;
    private object _outputTypeInfo;
    private string _helpContextID = string.Empty;

    protected ContentsProviderHostBase()
    {
    }

    #region Life cycle

    public virtual Task InitializeAsync(IRealHost host)
    {
      RealHost = host;
      return Task.CompletedTask;
    }

    public virtual async Task UninitializeAsync()
    {
      if (_subProvider != null)
        await CloseCurrentSubProviderAsync();
      if (_outputTypeInfo is INotifyPropertyChanged outputTypeInfo)
        outputTypeInfo.PropertyChanged -= OnOutputTypeChanged;
      OutputTypeInfo = null;
      ActiveProvider = null;
    }

    public virtual void OnShow(bool isVisible)
    {
    }

    public virtual void OnActivate(bool isActive)
    {
    }

    /// <summary>True lets the pane hide; wizards that tear themselves down override it.</summary>
    public virtual Task<bool> OnHiddenAsync() => Task.FromResult(true);

    public virtual Task OnProjectClosingAsync(ProjectClosingEventArgs e) => Task.CompletedTask;

    #endregion

    #region Properties

    /// <summary>The dock pane (or dialog) that shows this host.</summary>
    protected IRealHost RealHost { get; private set; }

    /// <summary>The provider shown: the sub provider while one is open, else the host's own.</summary>
    public IContentsProvider ActiveProvider
    {
      get => _activeProvider;
      protected set => SetProperty(ref _activeProvider, value, () => ActiveProvider);
    }

    public bool ActiveProviderIsSubProvider
    {
      get => _activeProviderIsSubProvider;
      protected set => SetProperty(ref _activeProviderIsSubProvider, value, () => ActiveProviderIsSubProvider);
    }

    public bool IsBusy => _busyCount > 0;

    public bool ShowOutputTypeOptions
    {
      get => _showOutputTypeOptions;
      protected set => SetProperty(ref _showOutputTypeOptions, value, () => ShowOutputTypeOptions);
    }

    public bool IsRemoteProcessingMode
    {
      get => _isRemoteProcessingMode;
      protected set => SetProperty(ref _isRemoteProcessingMode, value, () => IsRemoteProcessingMode);
    }

    public bool OutputAsTiledImageryLayer
    {
      get => _outputAsTiledImageryLayer;
      protected set => SetProperty(ref _outputAsTiledImageryLayer, value, () => OutputAsTiledImageryLayer);
    }

    /// <summary>The output type choices (Options) and the chosen one (SelectedLayerType), bound by the view.</summary>
    public dynamic OutputTypeInfo
    {
      get => _outputTypeInfo;
      private set => SetProperty(ref _outputTypeInfo, (object)value);
    }

    public string HelpContextID => _helpContextID;

    #endregion

    #region IContentsProviderHost

    public virtual void SetHelpContextID(string helpId)
    {
      _helpContextID = helpId ?? string.Empty;
      NotifyPropertyChanged(nameof(HelpContextID));
      RealHost?.SetHelpContextID(_helpContextID);
    }

    /// <summary>Values the providers ask their host for by name; none here.</summary>
    public virtual object GetProperty(string name) => null;

    public virtual void OnKeyCommand(string commandID)
    {
      ActiveProvider?.OnKeyCommand(commandID);
    }

    /// <summary>Shows the provider over the active one until it is closed.</summary>
    public async Task ShowSubProvider(IContentsProvider provider)
    {
      if (provider == null)
        return;
      if (_subProvider != null)
        await CloseCurrentSubProviderAsync();

      if (!provider.IsInitialized)
        await provider.InitializeAsync();
      _subProvider = provider;
      _mainProvider = _activeProvider;
      _activeProvider?.Deactivate();
      provider.Activate();
      ActiveProvider = provider;
      ActiveProviderIsSubProvider = true;
    }

    public void CloseCurrentSubProvider() => Util.NonAwaitCall(CloseCurrentSubProviderAsync);

    public virtual async Task CloseCurrentSubProviderAsync()
    {
      var provider = _subProvider;
      if (provider == null)
        return;

      _subProvider = null;
      provider.Deactivate();
      if (provider.IsInitialized)
        await provider.UninitializeAsync();
      ActiveProviderIsSubProvider = false;
      ActiveProvider = _mainProvider;
      _mainProvider?.Activate();
      _mainProvider = null;
    }

    public void RunWithBusyState(Action action)
    {
      SetBusy(true);
      try
      {
        action();
      }
      finally
      {
        SetBusy(false);
      }
    }

    public async Task RunWithBusyStateAsync(Func<Task> func)
    {
      SetBusy(true);
      try
      {
        await func();
      }
      finally
      {
        SetBusy(false);
      }
    }

    public async Task<T> RunWithBusyStateAsync<T>(Func<Task<T>> func)
    {
      SetBusy(true);
      try
      {
        return await func();
      }
      finally
      {
        SetBusy(false);
      }
    }

    /// <summary>Runs the provider's tools while the host is busy; true when the last result is valid.</summary>
    public Task<bool> ExecuteGPToolsAsync(GPToolExecuteHandler handler)
    {
      if (handler == null)
        return Task.FromResult(false);
      return RunWithBusyStateAsync(async () => GPToolExecuteHandler.IsResultValid(await handler.ExecuteToolAsync()));
    }

    #endregion

    #region Providers

    protected abstract IContentsProvider CreateProvider(string id);

    /// <summary>True when the host has set the provider up itself and its InitializeAsync is not to run.</summary>
    protected virtual bool OnBeforeProviderInitialize(IContentsProvider provider) => false;

    /// <summary>Creates the provider of that id for the layer; with setup it is initialized at once.</summary>
    protected async Task<IContentsProvider> CreateProviderAsync(string id, Layer operationalLayer, bool setup = false)
    {
      var provider = CreateProvider(id);
      if (provider == null)
        return null;
      if (operationalLayer != null)
        provider.SetOperationalLayer(operationalLayer);
      if (setup)
        await SetupAsync(provider);
      return provider;
    }

    /// <summary>Initializes the provider unless it is already or the host has set it up.</summary>
    protected async Task SetupAsync(IContentsProvider provider)
    {
      if (provider == null || provider.IsInitialized)
        return;
      try
      {
        if (!OnBeforeProviderInitialize(provider))
          await provider.InitializeAsync();
      }
      catch (Exception ex)
      {
        Trace.WriteLine($"ContentsProviderHostBase.SetupAsync({provider.UID}): {ex.Message}");
      }
    }

    #endregion

    #region Output types

    /// <summary>
    /// Offers the output layer types the active portal's user may create: a dynamic layer here,
    /// and a tiled or dynamic web imagery layer when the user can do raster analysis there.
    /// </summary>
    protected virtual Task OnUpdateRAOutputOptionsAsync()
    {
      var portal = DataSourcesRasterModule.ActivePortal;
      if (portal == null || !portal.UserCanDoRasterAnalysis)
      {
        ShowOutputTypeOptions = false;
        return Task.CompletedTask;
      }

      if (OutputTypeInfo == null)
      {
        var options = new List<object> { MakeOutputTypeOption(c_DynamicImageLayer, RasterResources.DynamicImageLayerTitle, RasterResources.DynamicImageLayerDesc) };
        if (portal.UserCanCreateTiledImageryLayer)
          options.Add(MakeOutputTypeOption(c_WebTiledImageLayer, RasterResources.WebTiledImageryLayerTitle, RasterResources.WebTiledImageryLayerDesc));
        if (portal.UserCanCreateDynamicImageryLayer)
          options.Add(MakeOutputTypeOption(c_WebImageLayer, RasterResources.WebImageLayerTitle, RasterResources.WebImageLayerDesc));

        dynamic outputTypeInfo = new ObservableDynamicObject();
        outputTypeInfo.Options = options;
        outputTypeInfo.SelectedLayerType = options[0];
        ((INotifyPropertyChanged)outputTypeInfo).PropertyChanged += OnOutputTypeChanged;
        OutputTypeInfo = outputTypeInfo;
      }
      ShowOutputTypeOptions = true;
      return Task.CompletedTask;
    }

    private static object MakeOutputTypeOption(string value, string title, string description)
    {
      dynamic option = new ObservableDynamicObject();
      option.Value = value;
      option.Title = title;
      option.Description = description;
      return option;
    }

    /// <summary>Told when another output type is chosen.</summary>
    protected virtual void OnOutputTypeChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    #endregion

    private void SetBusy(bool busy)
    {
      _busyCount = Math.Max(0, _busyCount + (busy ? 1 : -1));
      NotifyPropertyChanged(nameof(IsBusy));
    }
  }
}
