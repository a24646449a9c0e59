/*
 * Lists the layers of one selected CAD dataset or CAD feature class and lets the user toggle each
 * layer's visibility. InitializeAsync derives the CAD file path from the item's type, picks the
 * page title from the file extension, checks that the item is supported and loads the layer
 * visibilities. Each layer is wrapped in a LayerVisibility whose change events mark the page
 * modified. CommitAsync writes back only the layers flagged dirty, then runs the base commit.
 * ReinitializeAsync clears the list and reruns initialization.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
  internal class LayersViewModel : ProjectItemPropertyPage
  {
    public LayersViewModel()
    {
    }

    #region members

    private Item _projectItem;
    private bool _showLayerList;
    private bool _hasErrors;
    private bool _isDwg;
    private bool _isDgn;
    private readonly ObservableCollection<LayerVisibility> _layers = new ObservableCollection<LayerVisibility>();
    /// <summary>
    /// Lower-cased path of the CAD file. It stays empty for type ids that start with neither
    /// cad_dataset nor cad_fc, in which case both format flags end up false.
    /// </summary>
    private string _datasourceFilePath = string.Empty;
    #endregion

    #region properties
    public ObservableCollection<LayerVisibility> Layers
    {
      get { return _layers; }
    }

    public bool ShowLayerList
    {
      get { return _showLayerList; }
      set { SetProperty(ref _showLayerList, value, () => ShowLayerList); }
    }

    public bool HasErrors
    {
      get { return _hasErrors; }
      set { SetProperty(ref _hasErrors, value, nameof(HasErrors)); }
    }

    public string Title
    {
      get
      {
        // Any path not ending in .dwg or .dxf, including an empty one, gets the DGN title.
        return _isDwg ? PropertyPagesRes.DataSourcesLayerDWGTitle : PropertyPagesRes.DataSourcesLayerDGNTitle;
      }
    }

    #endregion

    #region Reinitialize

    /// <summary>
    /// Layers must be cleared first because InitializeAsync appends every layer it loads; HasErrors
    /// is reset so a successful reload hides the error state.
    /// </summary>
    protected override async Task ReinitializeAsync()
    {
      await base.ReinitializeAsync();

      Layers.Clear();
      ShowLayerList = false;
      HasErrors = false;

      await this.InitializeAsync();
    }

    #endregion Reinitialize

    #region Initialize

    protected override async Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();

        if (!CanShowProperties)
        {
          return;
        }

        if (DataConnection == null)
        {
          PushErrorMessage(Properties.Resources.Error_CannotConnectToDatabase, true, false);
          return;
        }
        if (ProjectItemManager == null || !IsSingleProjectItem)
        {
          Trace.WriteLine("--------> " + GetType().Name + ": Initialize failed, select one item only");
          return;
        }

        if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
        {
          Trace.WriteLine("--------> " + GetType().Name + " : Initialize failed, nothing is selected");
          return;
        }

        _projectItem = ProjectItemManager.ProjectItems[0];
        if (_projectItem == null)
        {
          Trace.WriteLine("--------> " + GetType().Name + " : Initialize failed, selected item is null");
          return;
        }

        // Determine the datasource file used: among other things, we don't know
        // if we have a dataset item or an fc item.
        if (_projectItem.TypeID.StartsWith("cad_dataset"))
        {
          _datasourceFilePath = _projectItem.Path.ToLower();
        }
        else if (_projectItem.TypeID.StartsWith("cad_fc"))
        {
          // A feature class path sits under its CAD file, so its parent directory is the file. For
          // example, data\Site.dwg\Polyline becomes data\site.dwg.
          _datasourceFilePath = Path.GetDirectoryName(_projectItem.Path).ToLower();
        }

        // Do all the rest of our work in terms of the communicated datasource (not our item)
        _isDwg = _datasourceFilePath.EndsWith(".dwg") || _datasourceFilePath.EndsWith(".dxf");
        _isDgn = _datasourceFilePath.EndsWith(".dgn");

        // Title has no setter and is computed from _isDwg, so the view is told explicitly to read
        // it again.
        this.NotifyPropertyChanged("Title");

        var (fileNotSupportedErrorMessage, isItemAllowedForEdit) = await Utilities.IsItemSupportedAsync(_projectItem.ItemInfoValue);

        if (!isItemAllowedForEdit)
        {
          // The message returned with the check is preferred; the generic unsupported text is used
          // only when that message is null or empty.
          PushErrorMessage(String.IsNullOrEmpty(fileNotSupportedErrorMessage) ? PropertyPagesRes.DataSourceFileUnsupported : fileNotSupportedErrorMessage, true, false);
          return;
        }

        CadLayerVisibility[] layers;

        try
        {
          layers = await ItemInfoHelper.GetCadLayersVisibilityAsync(_projectItem.ItemInfoValue);
        }
        catch (Exception ex)
        {
          Trace.WriteLine(@"--------> " + GetType().Name + @" : Initialize failed, exception while retrieving cad layers properties: " + '\n' + ex);
          PushErrorMessage(Properties.Resources.Exception_RetrievingProperties, true, false);
          return;
        }

        // An empty layer array sets HasErrors and leaves the list hidden, but ShowView is still
        // set, so the page shows its error state rather than nothing.
        if (layers.Length > 0)
        {
          ShowLayerList = true;
          
          foreach (var layer in layers)
          {
            LayerVisibility layerVisibility = new LayerVisibility(layer);
            // Any property change on a layer marks the page modified, which lets the property
            // sheet offer to commit.
            layerVisibility.PropertyChanged += LayerVisbility_PropertyChanged;
            Layers.Add(layerVisibility);
          }
        }
        else
        {
          HasErrors = true;
        }
        ShowView = true;

      }
      catch (Exception ex)
      {
        ShowView = false;
        PushErrorMessage(Properties.Resources.Exception_RetrievingProperties, true, false);
        Trace.WriteLine(@"--------> " + GetType().Name + @" : Initialize failed, exception while retrieving cad layers properties: " + '\n');
        Trace.WriteLine(@"--------> " + GetType().Name + @" : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine(@"--------> " + GetType().Name + @" : end ---");
      }
      IsEnabled = true;
    }

    /// <summary>
    /// Only layers with IsDirty are sent, each as its index and new visibility. For example,
    /// toggling just the layer at index 2 out of five sends one entry, {Index = 2, IsVisible = new
    /// value}. When nothing changed, an empty array is still passed. The base commit runs only
    /// after SetCadLayersVisibilityAsync finishes without throwing.
    /// </summary>
    protected override async Task CommitAsync()
    {
      CadLayerVisibility[] dirtyLayers = Layers.Where((LayerVisibility layer) => layer.IsDirty).Select(
        (LayerVisibility layer) => new CadLayerVisibility { Index = layer.Index, IsVisible = layer.IsVisible }).ToArray();

      await ItemInfoHelper.SetCadLayersVisibilityAsync(_projectItem.ItemInfoValue, dirtyLayers);
      
      await base.CommitAsync();
    }

    /// <summary>
    /// Reacts to every property name the layer raises, not only visibility.
    /// </summary>
    private void LayerVisbility_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.IsModified = true;
    }

    #endregion Initialize
  }
}
