/*
 * Backs the voxel layer Elevation property page, which edits the vertical offset, vertical
 * exaggeration and exaggeration mode. Initialization queries the single selected layer's CIM
 * definition directly and loads the three values. A change to any of them after initialization
 * sets IsModified. Commit writes all three into the manager's definition to modify and flags both
 * the definition and the drawing as modified. Failures are traced, and during initialization they
 * also set NotAvailable.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Voxel
{
  using System.Collections.ObjectModel;
  using System.Diagnostics;
  using System.Linq;
  using System.Threading.Tasks;
  using ArcGIS.Core.CIM;
  using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
  using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
  using ArcGIS.Desktop.Internal.Mapping.LocalResources;
  using ArcGIS.Desktop.Mapping;

  /// <summary>
  /// Pairs an exaggeration mode with its localized label for the mode picker.
  /// </summary>
  internal class ExaggerationModeViewModel
  {
    public readonly ExaggerationMode ExaggerationMode;

    public readonly string DisplayName;

    public ExaggerationModeViewModel(ExaggerationMode exaggerationMode)
    {
      this.ExaggerationMode = exaggerationMode;
      // Only ScaleZ and ScaleVoxelHeight receive a label; any other mode leaves DisplayName null.
      switch (exaggerationMode)
      {
        case ExaggerationMode.ScaleZ:
          this.DisplayName = ElevationViewRes.ExaggerationModeScaleZ;
          break;
        case ExaggerationMode.ScaleVoxelHeight:
          this.DisplayName = ElevationViewRes.ExaggerationModeScaleVoxelHeight;
          break;
      }
    }

    /// <summary>
    /// Returns the label, so a list bound to these items shows it as the item text.
    /// </summary>
    public override string ToString()
    {
      return this.DisplayName;
    }
  }

  internal class ElevationViewModel : LayerPropertyPage
  {
    private bool _notAvailable;

    private bool _layerValid;

    private bool _busy;

    private double _verticalExaggeration;

    private double _cartographicOffset;

    private ExaggerationModeViewModel _exaggerationMode;

    /// <summary>
    /// The two modes offered in the picker. Initialization selects from this list by matching the
    /// mode value.
    /// </summary>
    private ObservableCollection<ExaggerationModeViewModel> _exaggerationModes = new ObservableCollection<ExaggerationModeViewModel>()
    {
      new ExaggerationModeViewModel(ArcGIS.Core.CIM.ExaggerationMode.ScaleZ),
      new ExaggerationModeViewModel(ArcGIS.Core.CIM.ExaggerationMode.ScaleVoxelHeight)
    };
    protected override async Task InitializeAsync()
    {
      await this.InternalInitializeAsync();
    }

    protected override Task CommitAsync()
    {
      try
      {
        if (!this.IsModified || this.LayerPropertiesManager == null)
        {
          return Task.CompletedTask;
        }

        // V1 - single layer only.
        if (this.LayerPropertiesManager == null || !this.IsSingleLayer)
        {
          throw new System.Exception("ElevationViewModel - CommitAsync failed");
        }

        if (this.LayerPropertiesManager.Layers == null || this.LayerPropertiesManager.Layers.Count < 1)
        {
          throw new System.Exception("ElevationViewModel - CommitAsync failed");
        }


        var voxelLayer = this.LayerPropertiesManager.Layers.First();

        // Any CIMBaseLayer definition is accepted here, unlike the CIMVoxelLayer check in the
        // Display page.
        if (this.LayerPropertiesManager.GetLayerDefinitionToModify(voxelLayer) is not CIMBaseLayer layerDef)
        {
          throw new System.Exception("ElevationViewModel - CommitAsync failed");
        }

        // for consistency with 2D we want to ignore the elevation layerProperty and
        // update the OffsetZ property of the base layer
        layerDef.LayerElevation.OffsetZ = this.CartographicOffset;

        // always update our Layer3DProperties
        layerDef.Layer3DProperties.VerticalExaggeration = this.VerticalExaggeration;
        // If no mode is selected, for example because the layer's mode matched neither entry, this
        // throws. The catch then traces it, and the flags and update below are skipped.
        layerDef.Layer3DProperties.ExaggerationMode = this.ExaggerationMode.ExaggerationMode;

        this.LayerPropertiesManager.LayerDefinitionModified = true;
        // Elevation changes affect drawing, so the drawing flag is raised as well as the
        // definition flag.
        this.LayerPropertiesManager.LayerDrawingModified = true;
        this.LayerPropertiesManager.UpdateLayerDefinitionToModify(voxelLayer, layerDef);
      }
      catch (System.Exception exc)
      {
        Trace.WriteLine("--- ElevationViewModel : begin ---");
        Trace.WriteLine(exc.Message);
        Trace.WriteLine("--- ElevationViewModel : end ---");
      }

      return Task.CompletedTask;
    }

    public bool Busy
    {
      get { return this._busy; }
      set { this.SetProperty(ref this._busy, value, () => this.Busy); }
    }

    public bool NotAvailable
    {
      get { return this._notAvailable; }
      set { this.SetProperty(ref this._notAvailable, value, () => this.NotAvailable); }
    }

    public bool LayerValid
    {
      get { return this._layerValid; }
      set { this.SetProperty(ref this._layerValid, value, () => this.LayerValid); }
    }

    public double VerticalExaggeration
    {
      get { return this._verticalExaggeration; }
      set
      {
        // IsModified is raised only after initialization, so values loaded from the layer do not
        // mark the page dirty.
        if (this.SetProperty(ref this._verticalExaggeration, value, () => this.VerticalExaggeration) && this.IsInitialized)
        {
          this.IsModified = true;
        }
      }
    }

    public double CartographicOffset
    {
      get { return this._cartographicOffset; }
      set
      {
        if (this.SetProperty(ref this._cartographicOffset, value, () => this.CartographicOffset) && this.IsInitialized)
        {
          this.IsModified = true;
        }
      }
    }

    public ObservableCollection<ExaggerationModeViewModel> ExaggerationModes
    {
      get { return this._exaggerationModes; }
      set { this.SetProperty(ref this._exaggerationModes, value, () => this.ExaggerationModes); }
    }

    public ExaggerationModeViewModel ExaggerationMode
    {
      get { return this._exaggerationMode; }
      set
      {
        if (this.SetProperty(ref this._exaggerationMode, value, () => this.ExaggerationMode) &&
            this.IsInitialized)
        {
          this.IsModified = true;
        }
      }
    }

    /// <summary>
    /// Lets a caller supply the manager explicitly before running the same initialization.
    /// </summary>
    internal async Task InitializeAsync(Views.PropertyPage.LayerPropertiesManager layerPropertiesManager)
    {
      this.LayerPropertiesManager = layerPropertiesManager;
      await this.InternalInitializeAsync();
    }

    private async Task InternalInitializeAsync()
    {
      try
      {
        this.Busy = true;
        this.IsEnabled = false;
        this.IsModified = false;
        // Assigned through the field, so clearing an earlier failure raises no change
        // notification.
        this._notAvailable = false;

        await base.InitializeAsync();
        // Cleared after the base initialization so the three assignments below do not set
        // IsModified.
        this.IsInitialized = false;

        // V1 - single layer only.
        if (this.LayerPropertiesManager == null || !this.IsSingleLayer)
        {
          throw new System.Exception("ElevationViewModel - Initialize failed");
        }

        if (this.LayerPropertiesManager.Layers == null || this.LayerPropertiesManager.Layers.Count < 1)
        {
          throw new System.Exception("ElevationViewModel - Initialize failed");
        }

        var layer = this.LayerPropertiesManager.Layers[0];
        if (layer == null)
        {
          throw new System.Exception("ElevationViewModel - Initialize failed");
        }

        // The values are read from the layer's own CIM definition, queried through IInternalLayer,
        // rather than from the manager's definition to modify used by CommitAsync.
        var def = await ((IInternalLayer)layer).QueryCIMDefinitionAsync();

        if (def is not CIMBaseLayer layerDef)
        {
          throw new System.Exception("ElevationViewModel - Initialize failed");
        }

        this.LayerValid = layer.Valid;

        this.CartographicOffset = layerDef.LayerElevation.OffsetZ;
        this.VerticalExaggeration = layerDef.Layer3DProperties.VerticalExaggeration;
        // FirstOrDefault yields null when the layer's mode is not one of the two listed, leaving
        // no mode selected.
        this.ExaggerationMode = this.ExaggerationModes.FirstOrDefault(p => p.ExaggerationMode == layerDef.Layer3DProperties.ExaggerationMode);

        this.IsEnabled = true;
        // Set last, so only later user edits count as modifications.
        this.IsInitialized = true;
      }
      catch (System.Exception exc)
      {
        Trace.WriteLine("--- ElevationViewModel : begin ---");
        Trace.WriteLine(exc.Message);
        Trace.WriteLine("--- ElevationViewModel : end ---");
        // IsEnabled stays false, keeping the page inactive when the layer cannot be read.
        this.NotAvailable = true;
      }
      finally
      {
        this.Busy = false;
      }
    }

    /// <summary>
    /// Exposes the protected commit to internal callers.
    /// </summary>
    internal Task CommitAsyncInternal()
    {
      return this.CommitAsync();
    }
  }
}
