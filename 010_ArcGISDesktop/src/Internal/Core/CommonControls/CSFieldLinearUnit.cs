/*
 * Models the linear unit row and its indented meters-per-unit row. Choices come from the spatial
 * reference service, and each predefined unit carries its display name, unformatted name and
 * meters-per-unit factor. Choosing a predefined unit fills and locks the factor, while the custom
 * entry unlocks it. The Update methods write the selected unit's unformatted name and parsed
 * factor into a projected or vertical system, and the Assign methods read them back.
 */
using System;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Core.CoordinateSystem;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  internal class CSFieldLinearUnit : CSSelectableField
  {
    private CSFieldDouble _metersPerUnit;

    public CSFieldLinearUnit() : base()
    {
      // The factor must be positive: Double.Epsilon is the smallest positive double, so zero and
      // negative values fall below Min.
      _metersPerUnit = new CSFieldDouble
      {
        Label = CoordinateSystemRes.CS_MetersPerUnit,
        IsLabelIndented = true,
        Min = Double.Epsilon,
        IsReadOnly = true
      };
    }

    public CSFieldDouble MetersPerUnit 
    {
      get { return _metersPerUnit; } 
      set { SetProperty(ref _metersPerUnit, value, () => MetersPerUnit); } 
    }

    public override void PopulateChoices(CSFieldPreferences prefs)
    {
      INativePropertySet[] choices = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryCoordinateSystemLinearUnits();
      // A null result leaves the list empty, without even the custom entry.
      if (choices == null)
        return;

      // The custom entry goes first, ahead of the service's units.
      AddChoice(new CSPredefinedLinearUnit { FieldValue = CoordinateSystemRes.CustomChoice });
      foreach (var linearUnit in choices)
      {
        if (linearUnit == null)
          continue;

        // The shown value is the plural display name; the unformatted name is kept separately for
        // writing back to the coordinate system.
        CSPredefinedLinearUnit predefinedLinearUnit = new CSPredefinedLinearUnit()
          {
            FieldValue = CoordinateSystemUtil.ParseString(linearUnit.GetValue("PluralDisplayName")),
            UnformattedName = CoordinateSystemUtil.ParseString(linearUnit.GetValue("UnformattedName")),
            MetersPerUnit = CoordinateSystemUtil.ParseDouble(linearUnit.GetValue("MetersPerUnit")),
          };

        AddChoice(predefinedLinearUnit);
      }
    }

    protected override void Copy(CSPredefinedField src)
    {
      base.Copy(src);
      // Predefined units copy their factor in and lock the row; the custom entry unlocks it and
      // keeps whatever factor was shown before.
      bool bReadOnly = (src.IsCustom == false);

      _metersPerUnit.IsReadOnly = bReadOnly;
      if (src is CSPredefinedLinearUnit LU && bReadOnly)
      {
        MetersPerUnit.FieldValue = LU.MetersPerUnit;
        NotifyPropertyChanged(nameof(MetersPerUnit));
      }
    }
    
    public override void AddToDataGrid(ObservableCollection<CSField> dataGrid)
    {
      base.AddToDataGrid(dataGrid);
      _metersPerUnit.AddToDataGrid(dataGrid);
    }

    #region Update Coordinate System From Property Grid
    public void UpdatePCS(IProjectedCoordinateSystemInterop pcs)
    {
      // Uses the unformatted name rather than the displayed plural name.
      var unformattedName = SelectedFieldUnformattedName();

      pcs.SetLinearUnitName(unformattedName);
      pcs.SetLinearUnit(CoordinateSystemUtil.ParseDouble(_metersPerUnit.FieldValue));
    }

    public void UpdateVCS(IVerticalCoordinateSystemInterop vcs)
    {
      var unformattedName = SelectedFieldUnformattedName();

      vcs.SetLinearUnitName(unformattedName);
      vcs.SetLinearUnit(CoordinateSystemUtil.ParseDouble(_metersPerUnit.FieldValue));
    }
    #endregion
  
    #region Copy From Native Coordinate System
    /// <summary>
    /// Assigns the defaults the projected coordinate system.
    /// </summary>
    /// <param name="csSource">The coordinate system source.</param>
    public override void AssignDefaultFromPCS(IProjectedCoordinateSystemInterop csSource)
    {
      // The factor is set before the unit is selected by name.
      _metersPerUnit.FieldValue = csSource.GetLinearUnit();
      SetSelectedField(csSource.GetLinearUnitName());
    }

    public override void AssignDefaultsFromVCS(IVerticalCoordinateSystemInterop csSource)
    {
      _metersPerUnit.FieldValue = csSource.GetLinearUnit();
      SetSelectedField(csSource.GetLinearUnitName());
    }
    #endregion
  }
}
