/*
 * Base class for surface layers that keeps two index-aligned caches: renderer objects and their
 * XML serializations. Subclasses fill both in QueryRenderers. UpdateRenderer and
 * UpdateRendererInternal replace one entry, either through an undoable operation on the symbology
 * pane or by pushing the whole XML array to the module. OnLayerRenderersChanged rebuilds both
 * caches from incoming XML and publishes the renderer-changed event. The renderers also drive the
 * elevation-renderer application state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Internal.Analyst3D.Symbology;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Analyst3D
{
  internal class SurfaceLayer : Mapping.Layer
  {
    /// <summary>
    /// Entry i of _rendererXMLs is the serialization of _renderers[i]; the update methods keep the
    /// two aligned, and subclasses assign these fields directly without going through the property
    /// setters.
    /// </summary>
    protected string[] _rendererXMLs;
    protected CIMTinRenderer[] _renderers;

    public CIMTinRenderer[] Renderers
    {
      get
      {
        return _renderers;
      }
      set
      {
        SetProperty(ref _renderers, value, () => Renderers);
      }

    }

    public string[] RendererXMLs
    {
      get
      {
        return _rendererXMLs;
      }
      set
      {
        SetProperty(ref _rendererXMLs, value, () => RendererXMLs);
      }

    }

    protected override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)

    {
      base.Initialize(properties, managedProperties, creating, fireAny);
    }

    /// <summary>
    /// The base has no renderers and returns null; subclasses override this to read their own layer
    /// definition.
    /// </summary>
    public virtual async Task<CIMTinRenderer[]> QueryRenderers()
    {
      await Task.FromResult(0);
      return null;
    }

    /// <summary>
    /// Both caches must already hold an entry at rendererIndex, which a prior QueryRenderers
    /// provides; a null cache or an out-of-range index throws. With a symbology pane outside test
    /// mode, the change runs as an undoable operation. Otherwise the caches are updated and the
    /// full XML array is sent to the module.
    /// </summary>
    public virtual async Task UpdateRenderer(int rendererIndex, CIMTinRenderer updatedRenderer)
    {
      var symbologyDockPaneVM = SurfaceLayerRendererUtils.GetLayerSymbologyContentProvider(this);
      if (symbologyDockPaneVM != null && !FrameworkApplication.TestMode)
      {
        SurfaceLayerSymbolizerUpdateOperation op;

        SurfaceLayerSymbolizerUpdateItem oldItem = new SurfaceLayerSymbolizerUpdateItem();
        oldItem.SymbolizerIndex = rendererIndex;
        // The undo side is taken from the cached XML, so it must be read before the cache entry is
        // overwritten below.
        oldItem.SymbolizerXML = _rendererXMLs[rendererIndex];
        oldItem.SymbologyDockPaneViewModelType = symbologyDockPaneVM.SymbolizerBase is SymbolizerAdvancedViewModel ? "Advanced" : "Basic";

        SurfaceLayerSymbolizerUpdateItem newItem = new SurfaceLayerSymbolizerUpdateItem();
        newItem.SymbolizerIndex = rendererIndex;
        newItem.SymbolizerXML = await Util.SerializeCIMObjectAsync(updatedRenderer);
        // Both items carry the same pane view-model type, so undo and redo restore the pane in the
        // same Basic or Advanced mode.
        newItem.SymbologyDockPaneViewModelType = oldItem.SymbologyDockPaneViewModelType;

        op = new SurfaceLayerSymbolizerUpdateOperation(this, oldItem, newItem);

        await symbologyDockPaneVM.DoOperation(op);

        _renderers[rendererIndex] = updatedRenderer;
        _rendererXMLs[rendererIndex] = _renderers[rendererIndex] == null ? null : await Util.SerializeCIMObjectAsync(_renderers[rendererIndex]);
      }
      else
      {
        // A null updatedRenderer stores a null XML entry, and that null is sent to the module with
        // the rest of the array.
        _renderers[rendererIndex] = updatedRenderer;
        _rendererXMLs[rendererIndex] = _renderers[rendererIndex] == null ? null : await Util.SerializeCIMObjectAsync(_renderers[rendererIndex]);
        await Analyst3DModule.UpdateRenderersAsync(Project.Current.GetID(), this.Map.URI, this.URI, _rendererXMLs, Progressor.None);
      }
    }

    public virtual async Task<bool> QueryShowResolution()
    {
      await Task.FromResult(0);
      return false;
    }
    /// <summary>
    /// Follows the same two paths as UpdateRenderer, but also records the old and new symbol XML
    /// lists on the operation items so that undo and redo can restore symbols together with the
    /// renderer.
    /// </summary>
    internal virtual async Task UpdateRendererInternal(int rendererIndex, CIMTinRenderer updatedRenderer, List<string> oldSymbols, List<string> newSymbols)
    {
      var symbologyDockPaneVM = SurfaceLayerRendererUtils.GetLayerSymbologyContentProvider(this);
      if (symbologyDockPaneVM != null && !FrameworkApplication.TestMode)
      {
        SurfaceLayerSymbolizerUpdateOperation op;

        SurfaceLayerSymbolizerUpdateItem oldItem = new SurfaceLayerSymbolizerUpdateItem();
        oldItem.SymbolizerIndex = rendererIndex;
        oldItem.SymbolizerXML = _rendererXMLs[rendererIndex];
        oldItem.SymbologyDockPaneViewModelType = symbologyDockPaneVM.SymbolizerBase is SymbolizerAdvancedViewModel ? "Advanced" : "Basic";
        // we will restore symbols when undo invoked
        oldItem.SymbolsXML = oldSymbols;

        SurfaceLayerSymbolizerUpdateItem newItem = new SurfaceLayerSymbolizerUpdateItem();
        newItem.SymbolizerIndex = rendererIndex;
        newItem.SymbolizerXML = await Util.SerializeCIMObjectAsync(updatedRenderer);
        newItem.SymbologyDockPaneViewModelType = oldItem.SymbologyDockPaneViewModelType;
        newItem.SymbolsXML = newSymbols;

        op = new SurfaceLayerSymbolizerUpdateOperation(this, oldItem, newItem);

        await symbologyDockPaneVM.DoOperation(op);

        _renderers[rendererIndex] = updatedRenderer;
        _rendererXMLs[rendererIndex] = _renderers[rendererIndex] == null ? null : await Util.SerializeCIMObjectAsync(_renderers[rendererIndex]);
      }
      else
      {
        _renderers[rendererIndex] = updatedRenderer;
        _rendererXMLs[rendererIndex] = _renderers[rendererIndex] == null ? null : await Util.SerializeCIMObjectAsync(_renderers[rendererIndex]);
        await Analyst3DModule.UpdateRenderersAsync(Project.Current.GetID(), this.Map.URI, this.URI, _rendererXMLs, Progressor.None);
      }
    }
    /// <summary>
    /// A null array leaves both caches unchanged and publishes nothing. Otherwise both caches are
    /// replaced by the entries that deserialize, and the event is always published afterwards.
    /// </summary>
    internal virtual async void OnLayerRenderersChanged(string[] updatedRendererXMLs)
    {
      if (updatedRendererXMLs == null)
        return;

      List<CIMTinRenderer> tinRendererList = new List<CIMTinRenderer>();
      List<string> tinRendererXMLsList = new List<string>();

      foreach (string symbolizerXML in updatedRendererXMLs)
      {
        // Empty entries and XML that deserializes to null are skipped, so indices can shift: input
        // ["a", "", "b"] gives two entries with "b" at index 1. Both lists skip together, so they
        // stay aligned.
        if (String.IsNullOrEmpty(symbolizerXML))
          continue;

        var tinRenderer = await QueuedTask.Run(
          () =>
          {
            return ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMTinRenderer>(symbolizerXML, false);
          },
          System.Threading.Tasks.TaskCreationOptions.None);

        if (tinRenderer == null)
          continue;

        tinRendererList.Add(tinRenderer);
        tinRendererXMLsList.Add(symbolizerXML);
      }

      this._renderers = tinRendererList.ToArray();
      this._rendererXMLs = tinRendererXMLsList.ToArray();

      // The event is raised on the UI dispatcher thread; from a background thread the publish is
      // marshalled there and awaited.
      if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
      {
        await System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
          SurfaceLayerRendererChangedEvents.Publish(new SurfaceLayerRendererChangedEventArgs(this));
        }));
      }
      else
      {
        SurfaceLayerRendererChangedEvents.Publish(new SurfaceLayerRendererChangedEventArgs(this));
      }
    }

    /// <summary>
    /// Gives true only when both renderers belong to the same one of four renderer families; any
    /// other pair, including two nulls, gives false.
    /// </summary>
    public static bool AreRendererTypesSame(CIMTinRenderer rendererA, CIMTinRenderer rendererB)
    {

      if (rendererA is CIMTinUniqueValueRenderer && rendererB is CIMTinUniqueValueRenderer)
        return true;

      if (rendererA is CIMTinSimpleRenderer && rendererB is CIMTinSimpleRenderer)
        return true;

      if (rendererA is CIMTinColorRampRenderer && rendererB is CIMTinColorRampRenderer)
        return true;

      if (rendererA is CIMTinContourRenderer && rendererB is CIMTinContourRenderer)
        return true;

      return false;
    }

    /// <summary>
    /// Uses the cached renderers and falls back to QueryRenderers. If both are null, the method
    /// returns and leaves the state as it was.
    /// </summary>
    internal virtual async Task UpdateElevationRendererActivatedState()
    {
      var renderers = this.Renderers;
      if (renderers == null)
        renderers = await QueryRenderers();

      bool hasElevationRendererType = false;

      if (renderers == null)
        return;

      foreach (var renderer in renderers)
      {
        // A color ramp counts when its cursor is Elevation, Slope or Aspect; the loop stops at the
        // first renderer that counts.
        if (renderer is CIMTinColorRampRenderer || renderer is CIMLASStretchRenderer)
        {
          if (renderer is CIMTinColorRampRenderer)
          {
            var colorRamp = (renderer as CIMTinColorRampRenderer);
            if (colorRamp.CursorType == TerrainDrawCursorType.Elevation ||
              colorRamp.CursorType == TerrainDrawCursorType.Slope ||
              colorRamp.CursorType == TerrainDrawCursorType.Aspect)
            {
              hasElevationRendererType = true;
              break;
            }
          }
          else if (renderer is CIMLASStretchRenderer)
          {
            var stretchInput = (renderer as CIMLASStretchRenderer).StretchSourceInput;
            // A stretch renderer counts only on the Elevation attribute with Image or Dataset
            // statistics; an Elevation stretch with any other statistics type does not.
            if (stretchInput.StretchAttribute == LASStretchAttribute.Elevation)
            {
              if (stretchInput.StatsType == LASStretchStatsType.Image ||
                stretchInput.StatsType == LASStretchStatsType.Dataset)
              {
                hasElevationRendererType = true;
                break;
              }
            }
          }
        }
      }

      if (hasElevationRendererType)
        FrameworkApplication.State.Activate("esri_analyst3D_surfaceLayerElevationRendererActivatedState");
      else
        FrameworkApplication.State.Deactivate("esri_analyst3D_surfaceLayerElevationRendererActivatedState");
    }

    /// <summary>
    /// The base does nothing; the LAS dataset layer overrides this to set the full-resolution
    /// state.
    /// </summary>
    internal virtual Task Update2DFullResolutionActivatedState()
    {
      return Task.FromResult(0);
    }
  }
}
