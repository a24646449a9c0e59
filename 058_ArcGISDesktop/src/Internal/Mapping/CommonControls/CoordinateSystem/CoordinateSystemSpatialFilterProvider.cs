/*
 * Lets a user pick a spatial-filter extent for a map identified by its CIM path.
 * CanSetSpatialFilter checks only that a path is set. GetSpatialFilter looks up the map,
 * initializes a SpatialFilterViewModel with it, and shows it as a modal dialog. It returns the
 * picked Extents only when the dialog result is true. The view model is disposed after the dialog
 * closes, and exceptions raised while setting up or showing it are traced and give a null result.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Geoprocessing;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.CoordinateSystem
{
  public class CoordinateSystemSpatialFilterProvider : ViewModelBase, ICoordinateSystemSpatialFilterProvider
  {
    private string _mapCIMPath = string.Empty;

    public CoordinateSystemSpatialFilterProvider(string mapCIMPath)
    : base()
    {
      _mapCIMPath = mapCIMPath;
    }

    #region Properties
    public string MapCIMPath
    {
      get { return _mapCIMPath; }
      // SetProperty stores the new path and raises change notification for MapCIMPath, so bound
      // views see the update.
      set { this.SetProperty(ref _mapCIMPath, value, () => MapCIMPath); }
    }
    #endregion

    #region ICoordinateSystemOptionsPage

    /// <summary>
    /// Can we set a spatial filter?
    /// </summary>
    /// <returns></returns>
    public bool CanSetSpatialFilter()
    {
      // This checks only for a non-empty path and does not look up the map, so GetSpatialFilter
      // can still return null when this returns true.
      return !String.IsNullOrEmpty(_mapCIMPath);
    }

    /// <summary>
    /// Get the extents to use as a spatial filter.
    /// </summary>
    /// <returns>EnvelopeN</returns>
    public async Task<ArcGIS.Core.Internal.CIM.EnvelopeN> GetSpatialFilter()
    {
      if (String.IsNullOrEmpty(_mapCIMPath))
        return null;

      var map = ArcGIS.Desktop.Mapping.MappingModule.Current.FindMapInternal(_mapCIMPath);
      // A path that names no open map returns null without showing any dialog.
      if (map == null)
        return null;

      ArcGIS.Core.Internal.CIM.EnvelopeN extents = null;
      SpatialFilterViewModel spatialFilterViewModel = null;
      try
      {
        spatialFilterViewModel = new SpatialFilterViewModel();
       
        // Awaited so the picker holds the map before the dialog opens.
        await spatialFilterViewModel.Initialize(map);

        DialogManager.ShowDialog(spatialFilterViewModel);

        // Cancelling or closing the dialog leaves DialogResult null or false, so extents stays
        // null and nothing is applied.
        if (spatialFilterViewModel.DialogResult.HasValue && spatialFilterViewModel.DialogResult.Value == true && spatialFilterViewModel.Extents != null)
          extents = spatialFilterViewModel.Extents;                
      }
      catch (Exception ex)
      {       
        System.Diagnostics.Trace.WriteLine("--- GetSpatialFilter: begin ---");
        System.Diagnostics.Trace.WriteLine(@"Failed to retrieve the extent from SpatialFilterViewModel: " + ex.Message);
        System.Diagnostics.Trace.WriteLine("--- GetSpatialFilter : end ---");        
      }
      finally
      {
        // Dispose IExtentPickerViewModel regardless the OK button was clicked or not
        spatialFilterViewModel.Dispose();
      }
      // Null here means no path, no matching map, no confirmed extent, or a traced exception.
      return extents;
    }
    #endregion
  }
}
