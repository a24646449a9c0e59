/*
 * Adds eye-dome lighting settings (enabled flag, strength, radius) and LAS-specific behaviour to
 * the surface layer base. Initialize loads the three settings. GetProperty, SyncProperty and
 * CanSetProperty then read and write them, handling only these keys and passing every other key to
 * the base. QueryRenderers reads the CIMLASDatasetLayer definition and fills the base's renderer
 * caches. OnRebuildPaneState and Update2DFullResolutionActivatedState switch application states
 * from the dataset's file extension and from the active layer's resolution ratio.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq.Expressions;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Analyst3D
{
  internal class LASDatasetLayer : SurfaceLayer, IInternalLasDatasetLayer
  {
    double _edlRadius;
    double _edlStrength;
    /// <summary>
    /// Eye-dome lighting starts enabled, while radius and strength start at 0 until Initialize or a
    /// setter supplies values.
    /// </summary>
    bool _edlEnabled = true;

    public LASDatasetLayer()
    {
      var module = FrameworkApplication.FindModule("esri_analyst3D_module");
    }

    /// <summary>
    /// The base is initialized before the EDL settings are read from the property set; each
    /// TrySetProperty call gets !creating, which is false while a new layer is being created and
    /// true otherwise.
    /// </summary>
    protected override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);

      TrySetProperty(properties, LayerProperty.EDLEnabled, ref _edlEnabled, !creating, () => this.EDLEnabled, false);
      TrySetProperty(properties, LayerProperty.EDLStrength, ref _edlStrength, !creating, () => this.EDLStrength, false);
      TrySetProperty(properties, LayerProperty.EDLRadius, ref _edlRadius, !creating, () => this.EDLRadius, false);
    }

    public bool EDLEnabled
    {
      get
      {
        return _edlEnabled;
      }
      set
      {
        SetProperty(ref _edlEnabled, value, () => this.EDLEnabled);
      }
    }

    public double EDLRadius
    {
      get
      {
        return _edlRadius;
      }
      set
      {
        SetProperty(ref _edlRadius, value, () => this.EDLRadius);

      }
    }

    public double EDLStrength
    {
      get
      {
        return _edlStrength;
      }
      set
      {
        SetProperty(ref _edlStrength, value, () => this.EDLStrength);
      }
    }

    /// <summary>
    /// All three file-type states are cleared first, so at most one is active afterwards. The
    /// extension is then compared without regard to case: a dataset named tile.ZLAS yields .ZLAS
    /// and activates the zlas state. A connection that is not a CIMStandardDataConnection, or an
    /// extension that matches none, leaves all three off; the method always returns true.
    /// </summary>
    public bool OnRebuildPaneState(State state)
    {
      state.Deactivate("esri_analyst3D_lasFileSelectedState");
      state.Deactivate("esri_analyst3D_zlasFileSelectedState");
      state.Deactivate("esri_analyst3D_lasdFileSelectedState");
      

      var cimStandardDataConnection = (this as IInternalMapMember).DataConnection as CIMStandardDataConnection;
      if (cimStandardDataConnection != null)
      {
        string extension = System.IO.Path.GetExtension(cimStandardDataConnection.Dataset);

        if (String.Compare(extension, ".lasd", true)==0)
        {
          state.Activate("esri_analyst3D_lasdFileSelectedState");
        }
        else if (String.Compare(extension, ".las", true) == 0)
        {
          state.Activate("esri_analyst3D_lasFileSelectedState");
        }
        else if (String.Compare(extension, ".zlas", true) == 0)
        {
          state.Activate("esri_analyst3D_zlasFileSelectedState");
        }
      }

      return true;
    }

    /// <summary>
    /// Null values are dropped before the casts; for the EDL keys the boxed value must be exactly a
    /// bool or double, so a boxed int for radius would throw InvalidCastException on unboxing.
    /// </summary>
    protected override void SyncProperty(LayerProperty prop, object value)
    {
      if (value == null)
        return;

      if (prop == LayerProperty.EDLEnabled)
        this.EDLEnabled = (bool)value;
      else if (prop == LayerProperty.EDLStrength)
        this.EDLStrength = (double)value;
      else if (prop == LayerProperty.EDLRadius)
        this.EDLRadius = (double)value;
      else
        base.SyncProperty(prop, value);
    }

    protected override object GetProperty(LayerProperty prop)
    {
      if (prop == LayerProperty.EDLEnabled)
        return this.EDLEnabled;

      if (prop == LayerProperty.EDLStrength)
        return this.EDLStrength;

      if (prop == LayerProperty.EDLRadius)
        return this.EDLRadius;

      return base.GetProperty(prop);
    }

    protected override bool CanSetProperty(LayerProperty prop)
    {
      if ((prop == LayerProperty.EDLEnabled) ||
        (prop == LayerProperty.EDLStrength) ||
        (prop == LayerProperty.EDLRadius))
        return true;
      else
        return base.CanSetProperty(prop);
    }

    /// <summary>
    /// Throws when the definition is missing or is not a LAS dataset layer, and returns null with
    /// both caches untouched when it has no renderers. In test mode the definition is re-read on
    /// every call and _renderers is never cached; otherwise the first successful read is cached and
    /// later calls return it without querying.
    /// </summary>
    public async override Task<CIMTinRenderer[]> QueryRenderers()
    {
      if (FrameworkApplication.TestMode)
      {
        var cimDef = await (this as IInternalLayer).QueryCIMDefinitionAsync();
        if (cimDef == null)
          throw new Exception("Error querying renderer");

        CIMLASDatasetLayer lasDatasetLayer = cimDef as CIMLASDatasetLayer;
        if (lasDatasetLayer == null)
          throw new Exception("Error querying renderer");

        if (lasDatasetLayer.Renderers == null)
          return null;

        // init renderer xmls for undo
        List<string> rendererXMLList = new List<string>();
        foreach (var renderer in lasDatasetLayer.Renderers)
        {
          string xml = await Util.SerializeCIMObjectAsync(renderer);
          rendererXMLList.Add(xml);
        }

        // An empty renderer array leaves the previous XML snapshot in place rather than clearing
        // it.
        if (rendererXMLList.Count > 0)
          this._rendererXMLs = rendererXMLList.ToArray();

        return lasDatasetLayer.Renderers;
      }
      else
      {
        if (this._renderers != null)
          return this._renderers;

        var cimDef = await (this as IInternalLayer).QueryCIMDefinitionAsync();
        if (cimDef == null)
          throw new Exception("Error querying renderer");

        CIMLASDatasetLayer lasDatasetLayer = cimDef as CIMLASDatasetLayer;
        if (lasDatasetLayer == null)
          throw new Exception("Error querying renderer");

        if (lasDatasetLayer.Renderers == null)
          return null;

        // init renderer xmls for undo
        List<string> rendererXMLList = new List<string>();
        foreach (var renderer in lasDatasetLayer.Renderers)
        {
          string xml = await Util.SerializeCIMObjectAsync(renderer);
          rendererXMLList.Add(xml);
        }

        if (rendererXMLList.Count > 0)
          this._rendererXMLs = rendererXMLList.ToArray();

        this._renderers = lasDatasetLayer.Renderers;
        return lasDatasetLayer.Renderers;
      }
    }

    /// <summary>
    /// Gives false when the definition is not a LAS dataset layer, including when it is null.
    /// </summary>
    public override async Task<bool> QueryShowResolution()
    {
      bool showResolution = false;
      var cimDef = await (this as IInternalLayer).QueryCIMDefinitionAsync();
      CIMLASDatasetLayer lasDatasetLayer = cimDef as CIMLASDatasetLayer;
      if (lasDatasetLayer != null)
      {
        showResolution = lasDatasetLayer.ShowResolution;
      }

      return showResolution;
    }

    /// <summary>
    /// Works on Analyst3DModule.ActiveLayer, not necessarily this layer. It returns without
    /// touching the state when there is no active layer or that layer is not a LAS dataset layer.
    /// The serialized definition goes to the module with the project ID, layer URI and the active
    /// map view's viewer ID to get a scale ratio.
    /// </summary>
    internal async override Task Update2DFullResolutionActivatedState()
    {
      var layer = Analyst3DModule.ActiveLayer;
      if (layer == null)
        return;

      var cimDef = await (layer as IInternalLayer).QueryCIMDefinitionAsync();
      CIMLASDatasetLayer lasDatasetLayer = cimDef as CIMLASDatasetLayer;
      if (lasDatasetLayer == null)
        return;

      string cimDefXML = await Util.SerializeCIMObjectAsync(lasDatasetLayer);

      double scaleRatio = await Analyst3DModule.InternalQuerySurfaceLayerResolutionWithLayerDefinition(Project.Current.GetID(), layer.URI, Analyst3DModule.MappingInternal.ActiveMapView.ViewerID, cimDefXML);
      // A ratio of 1 or more, such as 1.0, activates the full-resolution state; 0.5 deactivates
      // it.
      if (scaleRatio >= 1)
        FrameworkApplication.State.Activate("esri_analyst3D_las2DFullResolutionActivatedState");
      else
        FrameworkApplication.State.Deactivate("esri_analyst3D_las2DFullResolutionActivatedState");
    } 
  }
}
