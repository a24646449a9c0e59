/*
 * Draws or clears map highlights for edits-log entries: with true, each selected entry lacking a
 * disposable overlay gets a polygon-highlight overlay on the active map view; with false, every
 * entry's overlay is disposed and cleared.
 */
#nullable disable
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  internal partial class ReclassifierViewModel : ImageClassificationContentsProviderBase
  {
    // Highlights the selected rows in the Edits log
    private async Task HiliteSelectionAsync(bool yes)
    {
      if (_editsLog == null)
        return;
      foreach (dynamic e in _editsLog)
      {
        if (yes)
        {
          // The IDisposable test skips entries already highlighted, so repeated calls add no
          // duplicate overlays.
          if (e.IsSelected && !(e.HiliteOverlay is IDisposable))
            e.HiliteOverlay = (await DataSourcesRasterModule.MappingInternal.ActiveMapView.AddOverlayGraphicAsync(e.Geometry as ArcGIS.Core.Geometry.Geometry, GetPolygonHighlightSymbol()));
        }
        else
        {
          (e.HiliteOverlay as IDisposable)?.Dispose();
          // Clearing the reference lets a later highlight pass add a new overlay.
          e.HiliteOverlay = null;
        }
      }
    }
  }
}
