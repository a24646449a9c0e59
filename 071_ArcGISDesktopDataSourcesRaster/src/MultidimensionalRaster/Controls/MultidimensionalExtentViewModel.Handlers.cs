using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
  /// <summary>
  /// The extent panel's event handlers, the display slice it keeps in step and the setup calls in
  /// their shorter forms.
  /// </summary>
  internal partial class MultidimensionalExtentViewModel
  {
    /// <summary>The settings whose change is a new extent for the layer.</summary>
    private static readonly HashSet<string> _extentSettings = new HashSet<string>
    {
      "SelectedStartTime", "SelectedEndTime", "SelectedStartZ", "SelectedEndZ", "AOIGeometry"
    };

    /// <summary>The panel follows the active map's most recently selected raster layer.</summary>
    private async void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
    {
      if (args?.IncomingView == null)
        return;
      await ResetupAsync();
    }

    private async void OnLayerSelectionChanged(MapViewEventArgs args) => await ResetupAsync();

    private async void OnMdimInfoChanged(RasterLayerMdimInfoChangedEventArgs args) => await ResetupAsync();

    /// <summary>Reads the layer again; the settings written meanwhile are not handled as user edits.</summary>
    private async Task ResetupAsync()
    {
      try
      {
        _ignorePropChange = true;
        await SetupAsync();
        UpdateAnalysisGalleryState();
      }
      finally
      {
        _ignorePropChange = false;
      }
    }

    /// <summary>
    /// A chosen start or end value or area of interest is a new extent: the display slice hears of it
    /// and the layer gets the new extent definition.
    /// </summary>
    private async void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (_ignorePropChange || !_extentSettings.Contains(e.PropertyName))
        return;
      try
      {
        _ignorePropChange = true;
        if (CanUpdateCurrentDisplaySliceVM(e.PropertyName))
          UpdateCurrentDisplaySliceVM(e.PropertyName);
        await UpdateMdimExtentDefAsync();
      }
      catch (Exception ex)
      {
        DataSourcesRasterUtils.ProcessException("MultidimensionalExtentViewModel", "OnPropertyChanged", ex, "");
      }
      finally
      {
        _ignorePropChange = false;
      }
    }

    /// <summary>Hands the display slice control the layer, its helper, the chosen variables and the time and range extents.</summary>
    private Task InitializeCurrentDisplaySliceVMAsync()
    {
      var currentDisplaySliceVM = GetCurrentDisplaySliceVM();
      if (currentDisplaySliceVM is null)
        return Task.CompletedTask;

      var dimensionExtents = new List<(string variable, DimensionValue minExtent, DimensionValue maxExtent)>
      {
        ("StdTime", Settings.SelectedStartTime as DimensionValue, Settings.SelectedEndTime as DimensionValue),
        (Settings.RangeDimensionName as string, Settings.SelectedStartZ as DimensionValue, Settings.SelectedEndZ as DimensionValue)
      };
      return currentDisplaySliceVM.InitializeAsync(DataSourcesRasterModule.MapTOC_MostRecentlySelectedRasterLayer,
        _mdimInfoHelper, GetSelectedVariables(), dimensionExtents);
    }

    /// <summary>The multidimensional analysis gallery is enabled only while a multidimensional layer has been read.</summary>
    private void UpdateAnalysisGalleryState()
    {
      var gallery = FrameworkApplication.GetPlugInWrapper("esri_datasourcesraster_MdimRasterAnalysisToolsGallery");
      if (gallery != null)
        gallery.Enabled = _mdimInfoHelper.IsValid;
    }

    /// <summary>The start time list with the "all" entry (no end time).</summary>
    private void SetupStartTime(DimensionValue startTime) => SetupStartTime(startTime, false);

    /// <summary>The end time turned off and cleared.</summary>
    private void SetupEndTime() => SetupEndTime(false, null, null);

    /// <summary>The start height or depth list with the "all" entry (no end value).</summary>
    private void SetupStartZ(DimensionValue startZ) => SetupStartZ(startZ, false);

    /// <summary>The end height or depth turned off and cleared.</summary>
    private void SetupEndZ() => SetupEndZ(false, null, null);

    /// <summary>The start and end values of a dimension from its subset definition, for the given panel.</summary>
    private static void PopulateDimensions(MultidimensionalExtentViewModel viewModel, string dimensionName, CIMRasterDimensionalDefinition dimDef) =>
      viewModel.PopulateDimensions(dimensionName, dimDef);
  }
}
