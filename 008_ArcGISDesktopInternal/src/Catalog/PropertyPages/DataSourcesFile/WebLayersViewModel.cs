/*
 * Shows the web layers that a selected CAD data-source item references, grouped as feature, map
 * image and imagery layers, on a property page. InitializeAsync validates the selection, reads the
 * external layers from the item's info, and turns each one into a WebLayer in the collection for
 * its layer type. It then picks a default collection and layer for the view. ReinitializeAsync
 * empties the three collections and reruns the same path, so the collections and the selection are
 * the state both methods share.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Item = ArcGIS.Desktop.Core.Item;
using PropertyPagesRes = ArcGIS.Desktop.Internal.Catalog.LocalResources.PropertyPagesRes;

#nullable enable

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
  /// <summary>
  /// Fills three collections once per initialization; the view binds to them and to
  /// SelectedCollectionIndex and SelectedLayer.
  /// </summary>
  internal class WebLayersViewModel : ProjectItemPropertyPage
  {
    /// <summary>
    /// One external layer, holding display strings for its name, URLs, type, geometry and branch,
    /// plus a command that opens it in a browser.
    /// </summary>
    internal class WebLayer
    {
      private ObservableCollection<NameValuePairViewModel>? _properties;

      public ObservableCollection<NameValuePairViewModel> Properties
      {
        get
        {
          // The list is built on the first read and then cached, so every property it shows must
          // be set before the view first reads Properties.
          if (_properties == null)
          {
            _properties = new ObservableCollection<NameValuePairViewModel>()
            {
              new NameValuePairViewModel(PropertyPagesRes.CadWebLayer_Name, Name),
              new NameValuePairViewModel(PropertyPagesRes.CadWebLayer_Type, LayerType),
            };

            // The portal URL row appears only for an absolute http or https address; the
            // connection URL row at 43 is always added.
            if(IsValidURI(PortalItemURL))
              _properties.Add(new NameValuePairViewModel(PropertyPagesRes.CadWebLayer_PortalURL, PortalItemURL));

            _properties.Add(new NameValuePairViewModel(PropertyPagesRes.CadWebLayer_ConnectionURL, ConnectionURL));

            if (!string.IsNullOrEmpty(Branch))
              _properties.Add(new NameValuePairViewModel(PropertyPagesRes.Branch, Branch));


            // Geometry is shown only for feature layers, found by comparing against the same
            // resource string that InitializeAsync assigns for layer type 0.
            if (LayerType == PropertyPagesRes.CadWebLayer_WebFeatureLayer)
              _properties.Add(new NameValuePairViewModel(PropertyPagesRes.CadWebLayer_GeometryType, GeometryType));
          }

          return _properties;
        }
      }

      private bool IsValidURI(string uri)
      {
        // Check if the URI is well-formed and is an absolute URI
        if (!Uri.IsWellFormedUriString(uri, UriKind.Absolute))
        {
          return false;
        }

        // Try to create a URI object to ensure it's an absolute URI
        if (!Uri.TryCreate(uri, UriKind.Absolute, out var parsedUri))
        {
          return false;
        }

        // Check if the scheme is either "http" or "https"
        return parsedUri.Scheme == Uri.UriSchemeHttp || parsedUri.Scheme == Uri.UriSchemeHttps;
      }

      public string Name { get; internal set; }
      public string ConnectionURL { get; internal set; }
      public string GeometryType { get; internal set; }
      public string PortalItemURL { get; internal set; }
      public string LayerType { get; internal set; }
      public string Branch { get; internal set; }

      /// <summary>
      /// A new command is built on each read; it runs only when at least one of the two URLs is
      /// valid.
      /// </summary>
      public ICommand ViewOnWeb =>
        new RelayCommand(
            () =>
            {
              // The portal URL is preferred, and the connection URL is the fallback; shell
              // execution hands the address to the system's default handler.
              var psi = new System.Diagnostics.ProcessStartInfo()
              {
                FileName = IsValidURI(PortalItemURL) ? PortalItemURL : ConnectionURL,
                UseShellExecute = true,
              };
              System.Diagnostics.Process.Start(psi);
            },
            () => IsValidURI(PortalItemURL) || IsValidURI(ConnectionURL),
            showAsync: true);
    }

    private Item? _projectItem = null;
    public ObservableCollection<WebLayer> WebFeatureLayers { get; } = new ObservableCollection<WebLayer>();
    public ObservableCollection<WebLayer> MapImageLayers { get; } = new ObservableCollection<WebLayer>();
    public ObservableCollection<WebLayer> ImageryLayers { get; } = new ObservableCollection<WebLayer>();
    private bool _isInitialized = false;
    WebLayer _selectedLayer = null;
    string _datasourceFilePath = string.Empty;

    public WebLayersViewModel() : base()
    {
    }

    ~WebLayersViewModel()
    {
    }

    /// <summary>
    /// -1 means no collection is chosen; 0, 1 and 2 match the feature, map image and imagery
    /// collections.
    /// </summary>
    int _selectedCollectionIndex = -1;
    public int SelectedCollectionIndex
    {
      get { return _selectedCollectionIndex; }
      set 
      {
        if (value != _selectedCollectionIndex)
        {
          _selectedCollectionIndex = value;
          NotifyPropertyChanged();
          // Selects the first layer of the chosen collection, or null when that collection is
          // empty or the index is out of range; this runs only when the index actually changes.
          switch (value)
          {
            case 0: // Feature Layer
              SelectedLayer = WebFeatureLayers.FirstOrDefault();
              break;
            case 1: // Map Image Layer
              SelectedLayer = MapImageLayers.FirstOrDefault();
              break;
            case 2: // Imagery Layer
              SelectedLayer = ImageryLayers.FirstOrDefault();
              break;
            default:
              SelectedLayer = null;
              break;
          }
        }
      }
    }

    public bool IsInitialized
    {
      get { return _isInitialized; }
      set { SetProperty(ref _isInitialized, value, nameof(IsInitialized)); }
    }

    public WebLayer SelectedLayer
    {
      get { return _selectedLayer; }
      set 
      {
        if (_selectedLayer != value)
        {
          _selectedLayer = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <summary>
    /// Computed from the collections and raises no change event of its own, so callers must notify
    /// HasWebLayers after filling or clearing them.
    /// </summary>
    public bool HasWebLayers => WebFeatureLayers.Any() || MapImageLayers.Any() || ImageryLayers.Any();

    protected override async Task ReinitializeAsync()
    {
      await base.ReinitializeAsync();
      WebFeatureLayers.Clear();
      MapImageLayers.Clear();
      ImageryLayers.Clear();
      // Resetting the flag first keeps the view from treating the emptied collections as loaded
      // data while InitializeAsync runs again.
      IsInitialized = false;
      NotifyPropertyChanged(nameof(HasWebLayers));
      await InitializeAsync();
    }

    protected override async Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();
        // The early returns inside this try skip the IsEnabled assignment at the end, so the page
        // stays disabled in these cases.
        if (!CanShowProperties)
        {
          return;
        }

        if (DataConnection == null)
        {
          PushErrorMessage(Resources.Error_CannotConnectToDatabase, true);
          return;
        }

        if (ProjectItemManager == null || !IsSingleProjectItem)
        {
          Trace.WriteLine($"--------> {GetType().Name}: Initialize failed, select one item only");
          return;
        }
        if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
        {
          Trace.WriteLine("--------> " + GetType().Name + " : Initialize failed, nothing is selected");
          return;
        }

        // IsSingleProjectItem was checked above, so index 0 is the only selected item.
        _projectItem = ProjectItemManager.ProjectItems[0];
        if (_projectItem == null)
        {
          Trace.WriteLine("--------> " + GetType().Name + " : Initialize failed, selected item is null");
          return;
        }

        (string? failureReason, bool supported) = await Utilities.IsItemSupportedAsync(_projectItem.ItemInfoValue);

        if (!supported)
        {
          PushErrorMessage(string.IsNullOrEmpty(failureReason) ? PropertyPagesRes.DataSourceFileUnsupported : failureReason, true);
          return;
        }

        try
        {
          var webLayers = await ItemInfoHelper.GetCadExternalLayersFromItemInfoAsync(_projectItem.ItemInfoValue);
          foreach (CadExternalLayer item in webLayers)
          {
            var layer = new WebLayer
            {
              Name = item.Name,
              ConnectionURL = item.ServiceURI,
              GeometryType = item.GeometryType switch
              {
                1 => LocalResources.CreateFeatureClassWizardRes.Point,
                3 => LocalResources.CreateFeatureClassWizardRes.Line,
                4 => LocalResources.CreateFeatureClassWizardRes.Polygon,
                2 => LocalResources.CreateFeatureClassWizardRes.Multipoint,
                9 => LocalResources.CreateFeatureClassWizardRes.Multipatch,
                _ => LocalResources.CreateFeatureClassWizardRes.Unknown,
              },
              LayerType = item.LayerType switch
              {
                0 => PropertyPagesRes.CadWebLayer_WebFeatureLayer,
                1 => PropertyPagesRes.CadWebLayer_MapImageLayer,
                2 => PropertyPagesRes.CadWebLayer_ImageryLayer,
                _ => string.Empty
              },
              Branch = item.BranchName,
              PortalItemURL = item.PortalItemURL
            };

            // A layer whose type is not 0, 1 or 2 is built but added to no collection, so it is
            // never shown.
            switch(item.LayerType)
            {
              case 0: //Feature Layer
                WebFeatureLayers.Add (layer);
                break;
              case 1: //Map Image Layer
                MapImageLayers.Add (layer);
                break;
              case 2: //Imagery Layer
                ImageryLayers.Add (layer);
                break;
            }
          }
        }
        catch (Exception ex)
        {
          // Logs the full exception, then rethrows so the outer catch can report the error and
          // hide the view.
          Trace.WriteLine($"--------> {GetType().Name} : Initialize failed, exception while retrieving external layer properties: \n{ex}");
          throw;
        }

        NotifyPropertyChanged(nameof(HasWebLayers));


        // The priority is feature, then map image, then imagery. With no layers at all the index
        // is 2, and SelectedLayer ends up null.
        SelectedCollectionIndex = WebFeatureLayers.Any() ? 0 :
                                  MapImageLayers.Any() ? 1 : 2;

        // The selection is set again here because the index setter does nothing when the index
        // equals its previous value, for example after ReinitializeAsync, which does not reset the
        // index.
        SelectedLayer = WebFeatureLayers.FirstOrDefault() ?? MapImageLayers.FirstOrDefault() ?? ImageryLayers.FirstOrDefault();

        IsInitialized = true;
        ShowView = true;
      }
      catch (Exception ex)
      {
        IsInitialized = false;
        ShowView = false;
        PushErrorMessage(Resources.Exception_RetrievingProperties, true);
        Trace.WriteLine($"--------> {GetType().Name} : Initialize failed, exception while retrieving external layer properties: \n");
        Trace.WriteLine($"--------> {GetType().Name} : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine($"--------> {GetType().Name} : end ---");
      }
      // This runs after success or after a caught exception, but not after an early return.
      IsEnabled = true;
    }
  }
}
