using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The surface layer as the Analyst3D jobs see it through IInternalSurfaceLayer: its TIN renderers (as the engine last
  /// handed them, and their payloads), whether it shows its resolution, and the engine's surface queries on it.
  /// </summary>
  public abstract partial class SurfaceLayer : IInternalSurfaceLayer
  {
    private CIMTinRenderer[] _renderers;
    private ICIMPayload[] _unmodifiedRenderers;

    /// <summary>The renderers the engine last handed the layer (null until it has).</summary>
    IReadOnlyList<CIMTinRenderer> IInternalSurfaceLayer.Renderers => _renderers;

    /// <summary>The payloads of those renderers, in the same order (null until the engine has handed them).</summary>
    IReadOnlyList<ICIMPayload> IInternalSurfaceLayer.UnmodifiedRenderers => _unmodifiedRenderers;

    /// <summary>Puts the renderer in the place of the one of its target (surface, contours, edges, points, dirty area), or after the others, and hands the definition to the engine (worker thread).</summary>
    void IInternalSurfaceLayer.AddOrUpdateRendererByTargetType(CIMTinRenderer renderer, bool shouldRedrawMap, eLayerUpdateHint updateHint)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      var definition = GetDefinition();
      var renderers = (_renderers ?? GetRenderers(definition) ?? Array.Empty<CIMTinRenderer>()).ToList();
      int index = renderers.FindIndex(r => GetTarget(r) == GetTarget(renderer));
      if (index >= 0)
        renderers[index] = renderer;
      else
        renderers.Add(renderer);
      OnLayerRenderersChanged(renderers.Select(r => MappingModule.MakePayloads(r, CIMPayloadFormat.Binary)[0]).ToArray());
      switch (definition)
      {
        case CIMTinLayer tinLayer: tinLayer.Renderers = _renderers; break;
        case CIMTerrainLayer terrainLayer: terrainLayer.Renderers = _renderers; break;
        case CIMLASDatasetLayer lasLayer: lasLayer.Renderers = _renderers; break;
        default: return;
      }
      var service = MappingModule.Current.MapAuthoringService;
      service.UpdateLayerDefinitions(ProjectID, new[] { Map?.URI }, new[] { URI }, MappingModule.MakePayloads(definition, CIMPayloadFormat.XML), new[] { false });
      if (shouldRedrawMap)
        service.LayerUpdated(ProjectID, new[] { Map?.URI }, new[] { URI }, updateHint);
    }

    /// <summary>Whether the layer's definition shows its resolution (a terrain's or LAS dataset's; a TIN has none).</summary>
    Task<bool> IInternalSurfaceLayer.GetShowResolutionAsync() => QueuedTask.Run(() => GetDefinition() switch
    {
      CIMTerrainLayer terrainLayer => terrainLayer.ShowResolution,
      CIMLASDatasetLayer lasLayer => lasLayer.ShowResolution,
      _ => false,
    });

    /// <summary>Keeps the renderers the engine hands (those that read as TIN renderers) with their payloads.</summary>
    void IInternalSurfaceLayer.OnLayerRenderersChanged(ICIMPayload[] updatedRenderersSerialized) => OnLayerRenderersChanged(updatedRenderersSerialized);

    private void OnLayerRenderersChanged(ICIMPayload[] payloads)
    {
      if (payloads == null)
        return;
      var read = payloads.Select(p => (payload: p, renderer: MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMTinRenderer>(p)))
        .Where(r => r.renderer != null).ToArray();
      _renderers = read.Select(r => r.renderer).ToArray();
      _unmodifiedRenderers = read.Select(r => r.payload).ToArray();
    }

    /// <summary>The line of sight between the parameters' observer and target over the surface, as the engine computes it (worker thread).</summary>
    LineOfSightResultInternal IInternalSurfaceLayer.GetLineOfSightInternal(LineOfSightParamsInternal lineOfSightParamsInternal)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      var p = lineOfSightParamsInternal;
      if (p == null || !p.IsValid())
        throw new ArgumentException("Invalid line of sight parameters.", nameof(lineOfSightParamsInternal));
      MappingModule.Current.Analyst3DLayerService.GetLineOfSight(ProjectID, Map?.URI, URI, null, p.ObserverPoint.ToXml(), p.TargetPoint.ToXml(),
        p.ObserverHeightOffset, p.TargetHeightOffset, p.ApplyCurvature, p.ApplyRefraction, p.RefractionFactor, 0, p.OutputSpatialReference?.ToXml(),
        p.ObstructionsMultipatchFeatureClass?.Handle ?? IntPtr.Zero, out bool isVisible, out string visibleLineXml, out string invisibleLineXml,
        out string obstructionPointXml, out bool fromVisibleLine, out bool fromInvisibleLine, out long sourceOID);
      return new LineOfSightResultInternal(isVisible,
        string.IsNullOrEmpty(visibleLineXml) ? null : PolylineBuilderEx.FromXml(visibleLineXml),
        string.IsNullOrEmpty(invisibleLineXml) ? null : PolylineBuilderEx.FromXml(invisibleLineXml),
        string.IsNullOrEmpty(obstructionPointXml) ? null : MapPointBuilderEx.FromXml(obstructionPointXml),
        fromVisibleLine, fromInvisibleLine, sourceOID);
    }

    /// <summary>The geometry densified along the surface by the method and step, as the engine interpolates it (worker thread).</summary>
    Geometry IInternalSurfaceLayer.InterpolateShape(Geometry geometry, SurfaceInterpolationMethod interpolationMethod, double stepSize, double profileWeedTolerance)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      IntPtr handle = MappingModule.Current.Analyst3DLayerService.InterpolateShape(ProjectID, Map?.URI, URI, geometry.Handle, (int)interpolationMethod, stepSize, profileWeedTolerance);
      return handle == IntPtr.Zero ? null : global::ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(handle);
    }

    /// <summary>The multipart with surface Zs at its vertices by the method, as the engine interpolates them (worker thread).</summary>
    Geometry IInternalSurfaceLayer.InterpolateShapeVertices(Multipart multipart, SurfaceInterpolationMethod interpolationMethod)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      IntPtr handle = MappingModule.Current.Analyst3DLayerService.InterpolateShapeVertices(ProjectID, Map?.URI, URI, multipart.Handle, (int)interpolationMethod);
      return handle == IntPtr.Zero ? null : global::ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(handle);
    }

    /// <summary>The multipart's length along the surface, as the engine measures it (worker thread).</summary>
    double IInternalSurfaceLayer.QuerySurfaceLength(Multipart multipart, SurfaceInterpolationMethod interpolationMethod, double stepSize, double profileWeedTolerance)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return MappingModule.Current.Analyst3DLayerService.QuerySurfaceLength(ProjectID, Map?.URI, URI, multipart.Handle, (int)interpolationMethod, stepSize, profileWeedTolerance);
    }

    /// <summary>The surface's elevation, slope and aspect at the point, as the engine reads them (worker thread).</summary>
    void IInternalSurfaceLayer.GetSurfaceValues(MapPoint point, out double elevation, out double slopeRadians, out double slopePercent, out double aspectRadians)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      MappingModule.Current.Analyst3DLayerService.GetSurfaceElevationSlopeAspect(ProjectID, Map?.URI, URI, point.Handle,
        out elevation, out slopeRadians, out slopePercent, out aspectRadians);
    }

    /// <summary>The renderers the layer's CIM definition holds; null for another definition.</summary>
    private static CIMTinRenderer[] GetRenderers(CIMBaseLayer definition) => definition switch
    {
      CIMTinLayer tinLayer => tinLayer.Renderers,
      CIMTerrainLayer terrainLayer => terrainLayer.Renderers,
      CIMLASDatasetLayer lasLayer => lasLayer.Renderers,
      _ => null,
    };

    /// <summary>What the renderer draws: contours, edges (and breaklines), the dirty areas, the faces, else the points.</summary>
    private static SurfaceRendererTarget GetTarget(CIMTinRenderer renderer) => renderer switch
    {
      CIMTinContourRenderer => SurfaceRendererTarget.Contours,
      CIMTinEdgeRenderer or CIMTinBreaklineRenderer => SurfaceRendererTarget.Edges,
      CIMTerrainDirtyAreaRenderer => SurfaceRendererTarget.DirtyArea,
      CIMTinFaceRenderer or CIMTinFaceValueRenderer or CIMTinFaceClassBreaksRenderer => SurfaceRendererTarget.Surface,
      _ => SurfaceRendererTarget.Points,
    };
  }
}
