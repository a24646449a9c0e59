/*
 * Models the prime meridian row and its indented longitude row, which is limited to -180 through
 * 180 degrees relative to Greenwich. Choices come from the spatial reference service after a
 * leading custom entry. A predefined meridian fills and locks the longitude, and the custom entry
 * unlocks it. Assigning from a geographic system sets the longitude first, then selects the
 * meridian by name.
 */
using System.Linq;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Core.CoordinateSystem;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// A meridian choice carrying its longitude as read from the service.
  /// </summary>
  internal class CSPredefinedPrimeMeridian : CSPredefinedField
  {
    public double Longitude { get; set; }
  }

  internal class CSFieldPrimeMeridian : CSSelectableField
  {
    private CSFieldAngle _longitude;

    public CSFieldPrimeMeridian() : base()
    {
      _longitude = new CSFieldAngle
      {
        Label = CoordinateSystemRes.CS_LongitudeRelativeToGreenwich,
        IsLabelIndented = true,
        Min = -180.0,
        Max = 180.0,
        IsReadOnly = true
      };
    }

    public CSFieldAngle Longitude 
    {
      get { return _longitude; } 
      set { SetProperty(ref _longitude, value, () => Longitude); } 
    }

    public override void PopulateChoices(CSFieldPreferences prefs)
    {
      INativePropertySet[] choices = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryCoordinateSystemPrimeMeridians();
      // A null result leaves the list empty, without the custom entry.
      if (choices == null)
        return;

      AddChoice(new CSPredefinedPrimeMeridian { FieldValue = CoordinateSystemRes.CustomChoice });
      foreach (var primeMeridian in choices)
      {
        if (primeMeridian == null)
          continue;

        // Each service entry gives the shown name and the longitude that Copy later puts into the
        // longitude row.
        CSPredefinedPrimeMeridian predefinedPrimeMeridian = new CSPredefinedPrimeMeridian()
          {
            FieldValue = CoordinateSystemUtil.ParseString(primeMeridian.GetValue("Name")),
            Longitude = CoordinateSystemUtil.ParseDouble(primeMeridian.GetValue("Longitude")),
          };

        AddChoice(predefinedPrimeMeridian);
      }
    }

    protected override void Copy(CSPredefinedField src)
    {
      base.Copy(src);
      // The custom entry unlocks the longitude and keeps its last value; a predefined meridian
      // locks the row and shows that meridian's longitude.
      bool bReadOnly = (src.IsCustom == false);

      _longitude.IsReadOnly = bReadOnly;
      if (src is CSPredefinedPrimeMeridian PM && bReadOnly)
      {
        Longitude.FieldValue = (src as CSPredefinedPrimeMeridian).Longitude = (src as CSPredefinedPrimeMeridian).Longitude;
      }
    }

    public override void AddToDataGrid(ObservableCollection<CSField> dataGrid)
    {
      base.AddToDataGrid(dataGrid);
      _longitude.AddToDataGrid(dataGrid);
    }

    #region Copy From Native Coordinate System
    /// <summary>
    /// Assigns the defaults from the specified coordinate system.
    /// </summary>
    /// <param name="csSource">The coordinate system source.</param>
    public override void AssignDefaultsFromGCS(IGeographicCoordinateSystemInterop csSource)
    {
      // The longitude is set before the meridian is selected by the source's name.
      _longitude.FieldValue = csSource.GetPrimeMeridian();
      SetSelectedField(csSource.GetPrimeMeridianName());
    }
    #endregion
  }
}
