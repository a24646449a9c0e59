/*
 * Static command handlers for geostatistical layers. Each export command takes the first GALayer
 * selected in the active table of contents and opens a geoprocessing tool dialog with that layer
 * filled in. The wizard, edit and cross-validation commands first check a license flag that is
 * computed once and then cached. Selection always goes through selectedlayers, which yields null
 * when no table of contents is active, so every caller checks for null before using a layer. The
 * Can properties read the same cached flag to enable their buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.GAWizardInternal;
using ArcGIS.Desktop.Mapping.Events;

using System.Windows;

namespace ArcGIS.Desktop.Geostatistics
{
  internal class Commands
  {
    /// <summary>
    /// Lazy evaluates the check once, on first use, and keeps the result for the process lifetime,
    /// so a license checked out later is not seen by these commands.
    /// </summary>
    static Lazy<bool> _isGALicense = new Lazy<bool>(() =>
    {
      return NativeMethods.IsExtensionLicenseCheckedOut(6);
    });

    /// <summary>
    /// Returns null, not an empty sequence, when there is no active table of contents; layers of
    /// other types in the selection are filtered out lazily.
    /// </summary>
    private static IEnumerable<GALayer> selectedlayers()
    {
      if (GAModule.MappingInternal.ActiveTOC == null)
        return null;
      return GAModule.MappingInternal.ActiveTOC.SelectedLayers.OfType<GALayer>();
    }
    /// <summary>
    /// Null both when no GALayer is selected and when there is no active table of contents.
    /// </summary>
    private static GALayer selectedlayer()
    {
      return selectedlayers()?.FirstOrDefault();
    }
    internal static void ExportToPoints()
    {
      var layer = selectedlayer();
      // With no GALayer selected the command silently does nothing; each export command below
      // follows the same pattern.
      if (layer != null)
        Geoprocessing.OpenToolDialog("ga.GALayerToPoints", Geoprocessing.MakeValueArray(layer));
    }
    internal static void ExportToRaster()
    {
      var layer = selectedlayer();
      if (layer != null)
        Geoprocessing.OpenToolDialog("ga.GALayerToRasters", Geoprocessing.MakeValueArray(layer));
    }
    internal static void ExportToContours()
    {
      var layer = selectedlayer();
      if (layer != null)
        Geoprocessing.OpenToolDialog("ga.GALayerToContour", Geoprocessing.MakeValueArray(layer));
    }
    internal static void ExportToPolygons()
    {
      var layer = selectedlayer();
      if (layer != null)
        Geoprocessing.OpenToolDialog("ga.ArealInterpolationLayerToPolygons", Geoprocessing.MakeValueArray(layer));
    }
    internal static void ExportToMDRaster()
    {
      var layer = selectedlayer();
      if (layer != null)
        Geoprocessing.OpenToolDialog("ga.GALayer3DToMultidimensionalRaster", Geoprocessing.MakeValueArray(layer));
    }
    internal static void ExportToNetCDF()
    {
      var layer = selectedlayer();
      if (layer != null)
        Geoprocessing.OpenToolDialog("ga.GALayer3DToNetCDF", Geoprocessing.MakeValueArray(layer));
    }
    internal static async void ShowSymbologyPane()
    {
      // The first selected GALayer, which is null when none is selected, is passed straight
      // through before the pane is awaited, so the renderer is prepared before the pane opens.
      GASymbologyUtil.ShowContourRenderer(selectedlayer());
      await GAModule.MappingInternal.ShowSymbologyPane();
    }

    internal static void LaunchWizard()
    {
      if (!_isGALicense.Value)
      {
        DialogManager.ShowMessageBox(LocalResources.Local.NoGALicense, "", MessageBoxButton.OK, MessageBoxImage.Question);
        return;
      }
      // Passes no layer URI and no callback, unlike EditGALayer, which passes the selected layer's
      // URI.
      GAWizardInternal.Commands.OpenWizard(null, null);
    }
    public bool CanLaunchWizard
    {
      get { return _isGALicense.Value; }
    }

    public bool CanEditGALayer
    {
      get
      {
        // Count == 1 counts every selected layer, not only GALayers, and a null anywhere in the
        // chain makes the comparison false.
        return _isGALicense.Value && GAModule.MappingInternal?.ActiveTOC?.SelectedLayers?.Count == 1;
      }
    }
    internal static void EditGALayer()
    {
      GALayer sel = selectedlayer();
      if (sel != null)
      {
        if (!_isGALicense.Value)
        {
          DialogManager.ShowMessageBox(LocalResources.Local.NoGALicense, "", MessageBoxButton.OK, MessageBoxImage.Question);
          return;
        }
        // The callback given to the wizard raises the layer's GALayerChanged event with an empty
        // property set.
        GAWizardInternal.Commands.OpenWizard((sel as ArcGIS.Desktop.Mapping.Layer).URI,
          () => { sel.NotifyLayerChanged(); });
      }
    }
    public bool CanOpenCV { get { return _isGALicense.Value; } }
    internal static void OpenCV()
    {
      // ToList takes a snapshot of the selection before any dialog opens, and a null selection
      // becomes an empty loop, so no license message appears when nothing is selected.
      foreach (GALayer gaLayer in (selectedlayers() ?? Enumerable.Empty<GALayer>()).ToList())
      {
        if (!_isGALicense.Value)
        {
          DialogManager.ShowMessageBox(LocalResources.Local.NoGALicense, "", MessageBoxButton.OK, MessageBoxImage.Question);
          return;
        }
        // The second argument is a label made of map name, slash and layer name, for example
        // Map1/Kriging.
        GAWizardInternal.Commands.OpenCrossValadation((gaLayer as ArcGIS.Desktop.Mapping.Layer).URI,
          (gaLayer as ArcGIS.Desktop.Mapping.Layer).Map.Name + "/" + (gaLayer as ArcGIS.Desktop.Mapping.Layer).Name);
      }
    }
  }
}
