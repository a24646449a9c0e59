/*
 * Each zoom and pan overload ends in one of two helpers: GoToFeatures passes a layer's object ids
 * to the internal view's zoom or pan, and GoTo sets the internal view's extent directly. Both
 * return false and leave the view unchanged when there is no internal view or nothing to go to.
 * The Async forms do the work at once and return a completed task. Layer and table selection goes
 * to the contents, while selected legend classes are only kept in this view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The view's navigation to features and extents, flashing features, and its contents' selection.</summary>
  public sealed partial class MapView
  {
    /// <summary>
    /// Starts empty so GetSelectedLegendClasses never returns null.
    /// </summary>
    private IReadOnlyList<LegendClass> _selectedLegendClasses = Array.Empty<LegendClass>();

    /// <summary>
    /// A null collection is passed on as an empty sequence.
    /// </summary>
    public void SelectLayers(IReadOnlyCollection<Layer> layers) => TOC.SelectLayers(layers ?? Enumerable.Empty<Layer>());

    public void SelectStandaloneTables(IReadOnlyCollection<StandaloneTable> tables) => TOC.SelectStandaloneTables(tables ?? Enumerable.Empty<StandaloneTable>());

    /// <summary>The legend classes (a layer's symbol classes) selected in the view's contents.</summary>
    public IReadOnlyList<LegendClass> GetSelectedLegendClasses() => _selectedLegendClasses;

    /// <summary>
    /// Copies the collection, so later changes to the caller's collection don't alter the
    /// selection; null resets it to empty.
    /// </summary>
    public void SelectLegendClasses(IReadOnlyCollection<LegendClass> legendClasses) =>
      _selectedLegendClasses = legendClasses?.ToList() ?? (IReadOnlyList<LegendClass>)Array.Empty<LegendClass>();

    public void FlashFeature(BasicFeatureLayer layer, long oid)
    {
      if (layer != null)
        MapViewInternal?.FlashFeature(((IInternalMapMember)layer).ID, oid);
    }

    /// <summary>Flashes each feature of the selection (the features of its feature layers).</summary>
    public void FlashFeature(SelectionSet selection)
    {
      if (selection == null || MapViewInternal == null)
        return;
      // The selection's object ids are grouped by feature layer, and each id is flashed on its own
      // with that layer's member id.
      foreach (var pair in selection.ToDictionary<BasicFeatureLayer>())
        foreach (long oid in pair.Value)
          MapViewInternal.FlashFeature(((IInternalMapMember)pair.Key).ID, oid);
    }

    public Task<bool> ZoomToAsync(BasicFeatureLayer layer, IEnumerable<long> oids, TimeSpan? duration = null, bool selectedOnly = false) =>
      Task.FromResult(GoToFeatures(layer, oids, true));

    public Task<bool> PanToAsync(BasicFeatureLayer layer, IEnumerable<long> oids, TimeSpan? duration = null) =>
      Task.FromResult(GoToFeatures(layer, oids, false));

    public bool ZoomTo(BasicFeatureLayer layer, long oid) => GoToFeatures(layer, new[] { oid }, true);

    public bool PanTo(BasicFeatureLayer layer, long oid) => GoToFeatures(layer, new[] { oid }, false);

    private bool GoToFeatures(BasicFeatureLayer layer, IEnumerable<long> oids, bool zoom)
    {
      // Materialised once so the empty check and the zoom or pan see the same ids.
      long[] ids = oids?.ToArray();
      if (MapViewInternal == null || layer == null || ids == null || ids.Length == 0)
        return false;
      if (zoom)
        MapViewInternal.ZoomToFeature(layer, ids);
      else
        MapViewInternal.PanToFeature(layer, ids);
      return true;
    }

    /// <summary>Makes the view show the envelope.</summary>
    public Task<bool> ZoomToAsync(Envelope extent, TimeSpan? duration = null) => Task.FromResult(GoTo(extent, true));

    /// <summary>Centres the view on the geometry, keeping its scale.</summary>
    public Task<bool> PanToAsync(Geometry geometry, TimeSpan? duration = null) => Task.FromResult(GoTo(geometry?.Extent, false));

    public bool PanTo(Geometry geometry) => GoTo(geometry?.Extent, false);

    public bool ZoomTo(Geometry geometry) => GoTo(geometry?.Extent, true);

    private bool GoTo(Envelope extent, bool zoom)
    {
      // An empty envelope, such as the extent of an empty geometry, moves nothing.
      if (MapViewInternal == null || extent == null || extent.IsEmpty)
        return false;
      // Zooming shows the target extent as it is; panning keeps the current extent's size and only
      // moves its centre.
      Envelope current = zoom ? null : MapViewInternal.Extent;
      if (current != null)
      {
        // Current 0–100 by 0–50 and target 200–210 by 300–310 give centre (205, 305) and new
        // extent 155–255 by 280–330, the same scale.
        double halfWidth = (current.XMax - current.XMin) / 2, halfHeight = (current.YMax - current.YMin) / 2;
        double x = (extent.XMin + extent.XMax) / 2, y = (extent.YMin + extent.YMax) / 2;
        extent = EnvelopeBuilderEx.CreateEnvelope(x - halfWidth, y - halfHeight, x + halfWidth, y + halfHeight, current.SpatialReference);
      }
      MapViewInternal.Extent = extent;
      return true;
    }
  }
}
