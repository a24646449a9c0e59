using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  internal class DiagramButtonBase : Button
  {
    public DiagramButtonBase()
      : base() { }
  }

  #region Event handler / command classes

  internal class NewDiagramButton : DiagramButtonBase
  {
    public NewDiagramButton() : base ()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      // False requests a diagram without trace locations; the trace-location button passes true.
      NetworkDiagramsUtil.NonAwaitCall(() => NetworkDiagramsModule.NewDiagram(null, false, ""), null);
    }
  }

  internal class NewDiagramFromTraceLocationsButton : DiagramButtonBase
  {
    public NewDiagramFromTraceLocationsButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      // True builds the diagram from the current trace locations instead of the selection.
      NetworkDiagramsUtil.NonAwaitCall(() => NetworkDiagramsModule.NewDiagram(null, true, ""), null);
    }
  }

  internal class NetworkDiagramsOptionsButton : DiagramButtonBase
  {
    public NetworkDiagramsOptionsButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // The string is the id of the options property page opened in the options sheet.
      NetworkDiagramsModule.InternalNetworkDiagramsModule.ShowOptionsSheet("esri_networkDiagrams_optionsPropertyPage");
    }
  }

  internal class FromNetworkOverwriteButton : DiagramButtonBase
  {
    public FromNetworkOverwriteButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      MapViewInternal mapView = NetworkDiagramsModule.MappingInternal.ActiveMapView;
      Map geoMap = mapView?.Map;
      if (geoMap is null) return;
      NetworkDiagramContext _networkDiagramContext = NetworkDiagramsModule.NetworkDiagramContext;
      if (_networkDiagramContext is null) return;

      Layer nl = null;
      string name = _networkDiagramContext.GetActiveMapGalleryItem(GalleryType.fromNetworkOverwrite);
      string networkName = _networkDiagramContext.ActiveNetwork;
      // Only layers for the active network are candidates; the boolean flags differ from the
      // append-to button, so each button sees its own set of eligible diagram layers.
      List<Layer> layers = _networkDiagramContext.FindDisplayedDiagramLayers(networkName, true, false, true);
      // The gallery stores the layer URI; the "no valid maps" placeholder is never treated as a
      // URI, so it falls through to the single-layer fallback.
      if (!string.IsNullOrWhiteSpace(name) && name != Resources.NoValid_Maps)
        nl = layers.Where(l => string.Compare(l.URI, name) == 0).FirstOrDefault();
      // With no usable selection, a layer is picked only when exactly one is eligible, and the
      // gallery is updated so the ribbon shows that choice. With several candidates and no
      // selection, nothing runs.
      if (nl is null && layers.IsSingle()) {
        nl = layers[0];
        _networkDiagramContext.SetActiveMapGalleryItem(GalleryType.fromNetworkOverwrite, nl.URI);
      }
      // The URI is captured before the background call so the lambda does not depend on later
      // gallery changes.
      if (nl is not null) NetworkDiagramsUtil.NonAwaitCall(() => NetworkDiagramsModule.ApplyOnDiagram(DiagramProcessType.Overwrite, geoMap, nl.URI), null);
    }
  }

  internal class FromNetworkAppendToButton : DiagramButtonBase
  {
    public FromNetworkAppendToButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      MapViewInternal mapView = NetworkDiagramsModule.MappingInternal.ActiveMapView;
      Map geoMap = mapView?.Map;
      if (geoMap is null) return;
      NetworkDiagramContext _networkDiagramContext = NetworkDiagramsModule.NetworkDiagramContext;
      if (_networkDiagramContext is null) return;

      Layer nl = null;
      string name = _networkDiagramContext.GetActiveMapGalleryItem(GalleryType.fromNetworkAppendTo);
      string networkName = _networkDiagramContext.ActiveNetwork;
      // Same lookup as the overwrite button but with the flags swapped, giving the set of layers
      // that accept appended content.
      List<Layer> layers = _networkDiagramContext.FindDisplayedDiagramLayers(networkName, false, true, true);
      if (!string.IsNullOrWhiteSpace(name) && name != Resources.NoValid_Maps)
        nl = layers.Where(l => string.Compare(l.URI, name) == 0).FirstOrDefault();
      // Falls back to the only eligible layer and records it in the gallery; with zero or several
      // layers and no match, the click does nothing.
      if (nl is null && layers.IsSingle()) {
        nl = layers[0];
        _networkDiagramContext.SetActiveMapGalleryItem(GalleryType.fromNetworkAppendTo, nl.URI);
      }
      if (nl is not null) NetworkDiagramsUtil.NonAwaitCall(() => NetworkDiagramsModule.ApplyOnDiagram(DiagramProcessType.AppendTo, geoMap, nl.URI), null);
    }
  }

  internal class FromDiagramOverwriteButton : DiagramButtonBase
  {
    public FromDiagramOverwriteButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      NetworkDiagramContext _networkDiagramContext = NetworkDiagramsModule.NetworkDiagramContext;
      if (_networkDiagramContext is null) return;

      // Diagram-to-network updates need an active diagram layer; without one the click is ignored.
      DiagramLayer dl = _networkDiagramContext.ActiveDiagramLayer;
      if (dl is null) return;
      Map fl = null;
      string name = _networkDiagramContext.GetActiveMapGalleryItem(GalleryType.fromDiagramOverwrite);
      // The combox is populated by the url of the map. Try first the url and if fail, only if one eligible
      // the name is used to find.
      if (!string.IsNullOrWhiteSpace(name) && name != Resources.NoValid_Maps)
        fl = NetworkDiagramsUtil.GetMap(name);
      if (fl is null) {
        // The fallback only considers network maps on the same connection and version as the
        // diagram, and only when exactly one qualifies.
        List<string> mapNames = _networkDiagramContext.FindNetworkMaps(dl.URI, ConnectionFilterType.sameConnectionSameVersion);
        if (mapNames.IsSingle()) {
          // Maps are matched by name, so the fallback is skipped if two open maps share that name,
          // keeping the target unambiguous.
          IEnumerable<Map> maps = NetworkDiagramsModule.MappingInternal.Maps.Safe().Select(m => m).Where(m => string.Compare(m.Name, mapNames[0]) == 0);
          if (maps.IsSingle()) {
            fl = maps.First();
            // The gallery item is stored by map name here, while the gallery normally holds a URL;
            // GetMap is expected to resolve either on the next click.
            _networkDiagramContext.SetActiveMapGalleryItem(GalleryType.fromDiagramOverwrite, fl.Name);
          }
        }
      }
      if (fl is not null) NetworkDiagramsUtil.NonAwaitCall(() => NetworkDiagramsModule.ApplyOnDiagram(DiagramProcessType.Overwrite, fl, dl.URI), null);
    }
  }

  internal class FromDiagramAppendToButton : DiagramButtonBase
  {
    public FromDiagramAppendToButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      NetworkDiagramContext _networkDiagramContext = NetworkDiagramsModule.NetworkDiagramContext;
      if (_networkDiagramContext is null) return;

      DiagramLayer dl = _networkDiagramContext.ActiveDiagramLayer;
      if (dl is null) return;
      Map fl = null;
      string name = _networkDiagramContext.GetActiveMapGalleryItem(GalleryType.fromDiagramAppendTo);
      // The combox is populated by the url of the map. Try first the url and if fail, only if one eligible
      // the name is used to find.
      if (!string.IsNullOrWhiteSpace(name) && name != Resources.NoValid_Maps)
        fl = NetworkDiagramsUtil.GetMap(name);
      if (fl is null) {
        // Same single-candidate rule as the overwrite button: only one network map on the same
        // connection and version is picked automatically.
        List<string> mapNames = _networkDiagramContext.FindNetworkMaps(dl.URI, ConnectionFilterType.sameConnectionSameVersion);
        if (mapNames.IsSingle()) {
          // Duplicate map names make the match ambiguous, so no map is chosen and nothing is
          // appended.
          IEnumerable<Map> maps = NetworkDiagramsModule.MappingInternal.Maps.Safe().Select(m => m).Where(m => string.Compare(m.Name, mapNames[0]) == 0);
          if (maps.IsSingle()) {
            fl = maps.First();
            _networkDiagramContext.SetActiveMapGalleryItem(GalleryType.fromDiagramAppendTo, fl.Name);
          }
        }
      }
      if (fl is not null) NetworkDiagramsUtil.NonAwaitCall(() => NetworkDiagramsModule.ApplyOnDiagram(DiagramProcessType.AppendTo, fl, dl.URI), null);
    }
  }

  internal class PropagateNetworkToDiagramButton : DiagramButtonBase
  {
    public PropagateNetworkToDiagramButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      NetworkDiagramContext _networkDiagramContext = NetworkDiagramsModule.NetworkDiagramContext;
      if (_networkDiagramContext is null) return;

      Map fl = null;
      string name = _networkDiagramContext.GetActiveMapGalleryItem(GalleryType.fromNetworkToDiagram);
      // When "All maps" is selected, fl stays null and the null map is passed on, which propagates
      // to every eligible map.
      if (name != Resources.All_Maps) {
        if (name != Resources.NoValid_Maps)
          fl = NetworkDiagramsUtil.GetMap(name);
        if (fl is null) {
          // Get valid maps, check for the case where the result set is empty
          string networkName = _networkDiagramContext.ActiveNetwork;
          // If no diagram map exists for the active network, there is nowhere to propagate, so the
          // click stops before the gallery is touched.
          if (_networkDiagramContext.FindDiagramMaps(networkName, ConnectionFilterType.anyConnection).IsEmpty()) return;
          // A stale or placeholder selection is switched to "All maps" so the ribbon matches the
          // null target passed below.
          _networkDiagramContext.SetActiveMapGalleryItem(GalleryType.fromNetworkToDiagram, Resources.All_Maps);
        }
      }
      // Runs even when fl is null; null here means all maps.
      NetworkDiagramsModule.PropagateNetworkToDiagram(fl);
    }
  }

  internal class PropagateDiagramToNetworkButton : DiagramButtonBase
  {
    public PropagateDiagramToNetworkButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      NetworkDiagramContext _networkDiagramContext = NetworkDiagramsModule.NetworkDiagramContext;
      if (_networkDiagramContext is null) return;

      Map fl = null;
      string name = _networkDiagramContext.GetActiveMapGalleryItem(GalleryType.fromDiagramToNetwork);
      // "All maps" keeps fl null, so the selection goes to every network map related to the
      // diagram.
      if (name != Resources.All_Maps) {
        if (name != Resources.NoValid_Maps)
          fl = NetworkDiagramsUtil.GetMap(name);
        if (fl is null) {
          // Get valid maps, check for the case where the result set is empty
          DiagramLayer layer = _networkDiagramContext.ActiveDiagramLayer;
          // With no related network map the click ends without changing the gallery.
          if (_networkDiagramContext.FindNetworkMaps(layer.URI, ConnectionFilterType.anyConnection).IsEmpty()) return;
          // An unresolved selection falls back to "All maps", matching the null target passed on.
          _networkDiagramContext.SetActiveMapGalleryItem(GalleryType.fromDiagramToNetwork, Resources.All_Maps);
        }
      }
      NetworkDiagramsModule.PropagateDiagramToNetwork(fl);
    }
  }

  internal class PropagateInitialToNetworkButton : DiagramButtonBase
  {
    public PropagateInitialToNetworkButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      NetworkDiagramContext _networkDiagramContext = NetworkDiagramsModule.NetworkDiagramContext;
      if (_networkDiagramContext is null) return;

      Map fl = null;
      string name = _networkDiagramContext.GetActiveMapGalleryItem(GalleryType.fromInitialToNetwork);
      // Same selection rules as the diagram-to-network button, but it propagates the initial
      // selection.
      if (name != Resources.All_Maps) {
        if (name != Resources.NoValid_Maps)
          fl = NetworkDiagramsUtil.GetMap(name);
        if (fl is null) {
          // Get valid maps, check for the case where the result set is empty
          DiagramLayer layer = _networkDiagramContext.ActiveDiagramLayer;
          // No eligible network map for the active diagram means nothing to propagate, so the
          // click ends.
          if (_networkDiagramContext.FindNetworkMaps(layer.URI, ConnectionFilterType.anyConnection).IsEmpty()) return;
          _networkDiagramContext.SetActiveMapGalleryItem(GalleryType.fromInitialToNetwork, Resources.All_Maps);
        }
      }
      NetworkDiagramsModule.PropagateInitialToNetwork(fl);
    }
  }

  internal class PropagateDiagramToDiagramButton : DiagramButtonBase
  {
    public PropagateDiagramToDiagramButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      NetworkDiagramContext _networkDiagramContext = NetworkDiagramsModule.NetworkDiagramContext;
      if (_networkDiagramContext is null) return;

      Map fl = null;
      string name = _networkDiagramContext.GetActiveMapGalleryItem(GalleryType.fromDiagramToDiagram);
      if (name != Resources.All_Maps) {
        if (name != Resources.NoValid_Maps)
          fl = NetworkDiagramsUtil.GetMap(name);
        // A diagram cannot propagate to the map it is shown in; if the chosen map is the active
        // one, it is treated as no selection.
        if (fl is not null && (NetworkDiagramsModule.MappingInternal?.ActiveMapView?.Map == fl))
          fl = null;
        if (fl is null) {
          // Get valid maps, check for the case where the result set is empty
          DiagramLayer layer = _networkDiagramContext.ActiveDiagramLayer;
          // Only diagram maps related to the active diagram on the same connection are candidates;
          // with none, the click ends.
          if (_networkDiagramContext.FindRelatedDiagramMaps(layer.URI, ConnectionFilterType.sameConnection).IsEmpty()) return;
          // The fallback target becomes "All maps", so fl stays null and every related diagram map
          // receives the selection.
          _networkDiagramContext.SetActiveMapGalleryItem(GalleryType.fromDiagramToDiagram, Resources.All_Maps);
        }
      }
      NetworkDiagramsModule.PropagateDiagramToDiagram(fl);
    }
  }

  internal class UpdateDiagramButton : DiagramButtonBase
  {
    public UpdateDiagramButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      // Update works on the active diagram and needs no extension type, hence the null argument.
      NetworkDiagramsModule.ApplyOnDiagram(DiagramProcessType.Update, null);
    }
  }

  internal class ExtendDiagramByConnectivityButton : DiagramButtonBase
  {
    public ExtendDiagramByConnectivityButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      // The four extend buttons differ only in the extension type passed.
      NetworkDiagramsModule.ApplyOnDiagram(DiagramProcessType.Extend, DiagramExtensionType.ByConnectivity);
    }
  }

  internal class ExtendDiagramByTraversabilityButton : DiagramButtonBase
  {
    public ExtendDiagramByTraversabilityButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      NetworkDiagramsModule.ApplyOnDiagram(DiagramProcessType.Extend, DiagramExtensionType.ByTraversability);
    }
  }

  internal class ExtendDiagramByAttachmentButton : DiagramButtonBase
  {
    public ExtendDiagramByAttachmentButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      NetworkDiagramsModule.ApplyOnDiagram(DiagramProcessType.Extend, DiagramExtensionType.ByAttachment);
    }
  }

  internal class ExtendDiagramByContainmentButton : DiagramButtonBase
  {
    public ExtendDiagramByContainmentButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      NetworkDiagramsModule.ApplyOnDiagram(DiagramProcessType.Extend, DiagramExtensionType.ByContainment);
    }
  }

  internal class SelectContentsButton : DiagramButtonBase
  {
    public SelectContentsButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      NetworkDiagramsModule.SelectContents();
    }
  }

  internal class SelectConnectedButton : DiagramButtonBase
  {
    public SelectConnectedButton()
      : base()
    {
    }

    protected override void OnClick()
    {
      // Run on the background and log, if required, any errors.
      base.OnClick();
      NetworkDiagramsModule.SelectConnected();
    }
  }
  #endregion
}
