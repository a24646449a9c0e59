/*
 * Backs the voxel layer Display property page, which toggles the layer between performance and
 * quality optimization. Initialization takes the single selected layer's definition from the
 * LayerPropertiesManager and loads OptimizeForPerformance from it. Commit writes the choice back
 * into that definition and flags it as modified. Any failure is traced rather than thrown; during
 * initialization a failure also sets NotAvailable and leaves the page disabled.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Voxel
{
  using System.Diagnostics;
  using System.Linq;
  using System.Threading.Tasks;
  using ArcGIS.Core.CIM;
  using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
  using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
  using ArcGIS.Desktop.Mapping;
  using VoxelLayerOptimization = ArcGIS.Core.Internal.CIM.VoxelLayerOptimization;

  internal class DisplayViewModel : LayerPropertyPage
  {
    private bool _notAvailable;

    private bool _layerValid;

    /// <summary>
    /// Defaults to performance until initialization reads the layer's setting.
    /// </summary>
    private bool _optimizeForPerformance = true;

    private bool _busy;

    protected override async Task InitializeAsync()
    {
      await this.InternalInitializeAsync();
    }

    protected override Task CommitAsync()
    {
      try
      {
        // Nothing is written unless the user changed the setting after initialization.
        if (!this.IsModified || this.LayerPropertiesManager == null)
        {
          return Task.CompletedTask;
        }

        // V1 - single layer only.
        if (this.LayerPropertiesManager == null || !this.IsSingleLayer)
        {
          throw new System.Exception("DisplayViewModel - CommitAsync failed");
        }

        if (this.LayerPropertiesManager.Layers == null || this.LayerPropertiesManager.Layers.Count < 1)
        {
          throw new System.Exception("DisplayViewModel - CommitAsync failed");
        }

        var voxelLayer = this.LayerPropertiesManager.Layers.First();
        // GetLayerDefinitionToModify supplies the definition that is edited; any definition that
        // is not a CIMVoxelLayer is rejected.
        if (this.LayerPropertiesManager.GetLayerDefinitionToModify(voxelLayer) is not CIMVoxelLayer layerDef)
        {
          throw new System.Exception("DisplayViewModel - CommitAsync failed");
        }

        layerDef.Optimization = this.OptimizeForPerformance ? VoxelLayerOptimization.Performance : VoxelLayerOptimization.Quality;

        // Raises the manager's modified flag before the edited definition is handed back.
        this.LayerPropertiesManager.LayerDefinitionModified = true;
        this.LayerPropertiesManager.UpdateLayerDefinitionToModify(voxelLayer, layerDef);
      }
      catch (System.Exception exc)
      {
        Trace.WriteLine("--- DisplayViewModel : begin ---");
        Trace.WriteLine(exc.Message);
        Trace.WriteLine("--- DisplayViewModel : end ---");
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

    public bool OptimizeForPerformance
    {
      get { return this._optimizeForPerformance; }
      set
      {
        // IsModified is raised only after initialization, so loading the layer's value does not
        // mark the page dirty.
        if (this.SetProperty(ref this._optimizeForPerformance, value, () => this.OptimizeForPerformance) && this.IsInitialized)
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
        // Assigned through the field, so clearing a previous failure raises no change
        // notification.
        this._notAvailable = false;

        await base.InitializeAsync();
        // The base initialization may set IsInitialized; it is cleared here so the assignments
        // below do not set IsModified.
        this.IsInitialized = false;

        // V1 - single layer only.
        if (this.LayerPropertiesManager == null || !this.IsSingleLayer)
        {
          throw new System.Exception("DisplayViewModel - Initialize failed");
        }

        if (this.LayerPropertiesManager.Layers == null || this.LayerPropertiesManager.Layers.Count < 1)
        {
          throw new System.Exception("DisplayViewModel - Initialize failed");
        }

        var voxelLayer = this.LayerPropertiesManager.Layers.First();
        if (this.LayerPropertiesManager.GetLayerDefinitionToModify(voxelLayer) is not CIMVoxelLayer layerDef)
        {
          throw new System.Exception("DisplayViewModel - Initialize failed");
        }

        this.LayerValid = voxelLayer.Valid;
        this.OptimizeForPerformance = layerDef.Optimization == VoxelLayerOptimization.Performance;

        this.IsEnabled = true;
        // Set last, so only later user changes count as modifications.
        this.IsInitialized = true;
      }
      catch (System.Exception exc)
      {
        Trace.WriteLine("--- DisplayViewModel : begin ---");
        Trace.WriteLine(exc.Message);
        Trace.WriteLine("--- DisplayViewModel : end ---");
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
