using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels
{
  /// <summary>
  /// Dialog model that validates a new grid layer name and lets the user change the map's
  /// coordinate system.
  /// </summary>
  internal class AddGridLayerNameViewModel : ViewModelBase
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="AddGridLayerNameViewModel"/> class.
    /// </summary>
    /// <param name="defaultLayerName"></param>
    public AddGridLayerNameViewModel(string defaultLayerName)
    {
      InputLayerName = defaultLayerName;
      OpenMapProperties = new RelayCommand(() => OnOpenMapPropertiesCommand(), () => true, true, true);
    }
    #endregion

    #region Properties
    public RelayCommand OpenMapProperties { get; set; }

    private string _inputLayerName = string.Empty;
    /// <summary>
    /// Layer name input by the user
    /// </summary>
    public string InputLayerName
    {
      get => _inputLayerName;
      set
      {
        // The value is stored before validation, so a rejected name still replaces the field; the
        // exception reaches the binding as a validation error.
        _inputLayerName = value;
        // make sure its a valid feature class
        if (string.IsNullOrWhiteSpace(_inputLayerName) ||
                     !FeatureClassHelper.IsValidFeatureClassName(_inputLayerName))
          throw new Exception(Resources.FeatureClassNameError);

        NotifyPropertyChanged(nameof(InputLayerName));
      }
    }


    public string UTMWarningMessage { get; set; } = Resources.MsgCGNonUTMCoordSystem;
    public bool ShowNonUTMWarning { get; set; } = false;
    public Polygon Rectangle { get; set; } = null;
    public IDisposable? Disposable { get; set; } = null;
    #endregion

    #region Private Private

    private void ReDrawAOIRectangle()
    {
      // Both the outline and the overlay handle are needed to redraw, and there is nothing to
      // project into without a map spatial reference.
      if (Rectangle == null || Disposable== null || MapView.Active?.Map?.SpatialReference == null)
        return;

      var updatedRectangle = GeometryEngine.Instance.Project(Rectangle, MapView.Active.Map.SpatialReference) as Polygon;
      // Draw the overlay polygon 
      if (updatedRectangle != null)
      {
        // Updating an overlay has to run on the queued worker thread, not the UI thread.
        QueuedTask.Run(() =>
        {
          // Update the overlay with the reprojected polygon
          MapView.Active?.UpdateOverlay(Disposable, updatedRectangle);
        });

      }
    }
    private async void OnOpenMapPropertiesCommand()
    {
      if (MapView.Active?.Map?.SpatialReference == null)
        return;

      // Get the current spatial reference wkid
      var previousMapWkid = MapView.Active.Map.SpatialReference.Wkid;

      var mappingModule = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
      if (mappingModule == null)
        return;

      // The await returns once the properties dialog closes, so the wkid read next reflects the
      // user's choice.
      await mappingModule.ShowMapProperties([MapView.Active.Map!], null, "esri_mapping_coordinateSystemPropertyPage");

      // Get the new spatial reference wkid
      var mapWkid = MapView.Active.Map.SpatialReference.Wkid;

      // If the map coordinate system changed, even between two geographic coordinate systems
      // to see if we need to show the warning message
      if (previousMapWkid != mapWkid)
      {
        // Re draw the Aoi rectangle so that it uses the new map coordinate system
        this.ReDrawAOIRectangle();

        //!!! Determine if active Map view spatial reference is UTM Zone or not
        if (mapWkid >= 32600 && mapWkid <= 32760)
        {
          // Check if Extent is valid in the current map coordinate system
          var utmWkidFromExtent = DrawGridsViewModel.GetUTMWkidandZoneNumberFromPolygon(Rectangle).Item1;

          // If the current MapView coordinate system is UTM and the entered extent is also present in the same zone,
          // dont show the UTM warning message
          if (mapWkid == utmWkidFromExtent)
          {
            // Only ever cleared here, and only when the map's zone matches the zone of the
            // outline; ShowNonUTMWarning raises no change notification of its own.
            ShowNonUTMWarning = false;
            this.NotifyPropertyChanged(nameof(ShowNonUTMWarning));
          }
        }
      }
    }
    #endregion
  }
}
