/*
 * Holds a projected coordinate system's projection choice together with its parameter rows.
 * AssignDefaultFromPCS reads a definition into both, UpdateProperty rescales one parameter, and
 * UpdatePCS writes the projection name and the parameter values back into a definition.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.DesktopService;
using CoordinateSystemUtil = ArcGIS.Desktop.Internal.DesktopService.CoordinateSystemUtil;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// The projection row of a projected coordinate system and the rows of its parameters.
  /// </summary>
  internal class CSFieldProjection : CSSelectableField
  {
    /// <summary>
    /// Starts empty, so a row that has read no definition still adds a parameter set to the grid.
    /// </summary>
    private CSPropertySetField _propertySetField = new CSPropertySetField();

    /// <summary>
    /// The projection's parameters; replaced (and announced) when a definition is read.
    /// </summary>
    public CSPropertySetField PropertySetField
    {
      get { return _propertySetField; }
      set { SetProperty(ref _propertySetField, value, () => PropertySetField); }
    }

    public override void PopulateChoices(CSFieldPreferences prefs)
    {
      INativePropertySet[] choices = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryProjections();
      // With no list, the row is left without choices.
      if (choices == null)
        return;

      foreach (var projection in choices)
      {
        if (projection == null)
          continue;
        // The projection's Name value is both the text shown and the unformatted name; null
        // entries are skipped.
        string name = CoordinateSystemUtil.ParseString(projection.GetValue("Name"));
        AddChoice(new CSPredefinedField { FieldValue = name, UnformattedName = name });
      }
    }

    public override void AssignDefaultFromPCS(IProjectedCoordinateSystemInterop csSource)
    {
      SetSelectedField(csSource.GetProjection());

      var propertySet = new CSPropertySetField();
      INativePropertySet parameters = csSource.GetProjectionParameters();
      // A definition without parameters gives an empty set, which still replaces the old one.
      int count = parameters?.Count() ?? 0;
      for (int i = 0; i < count; i++)
      {
        parameters.GetKeyValue(i, out string key, out object value);
        propertySet.AddProperty(key, CoordinateSystemUtil.ParseDouble(value));
      }
      // Assigning the whole set announces the change, so bindings to PropertySetField pick up the
      // new rows.
      PropertySetField = propertySet;
    }

    /// <summary>
    /// Multiplies the parameter of that name by the ratio (a linear parameter when the linear unit changes).
    /// </summary>
    public void UpdateProperty(string name, double ratio)
    {
      CSFieldDouble field = _propertySetField?.FindProperty(name);
      // A parameter that is not found is left alone, and a null value counts as 0; for example,
      // 500000 with a ratio of 0.3048 becomes 152400.
      if (field != null)
        field.FieldValue = field.ToDouble(0d) * ratio;
    }

    public void UpdatePCS(IProjectedCoordinateSystemInterop pcs)
    {
      pcs.SetProjection(SelectedFieldUnformattedName());
      INativePropertySet parameters = pcs.GetProjectionParameters();
      if (parameters == null || _propertySetField == null)
        return;
      // Each row is written back under its label, which is the parameter's name.
      foreach (CSField field in _propertySetField.PropertyFields)
        parameters.SetValue(field.Label, CoordinateSystemUtil.ParseDouble(field.FieldValue));
      pcs.SetProjectionParameters(parameters);
    }

    public override void AddToDataGrid(ObservableCollection<CSField> dataGrid)
    {
      base.AddToDataGrid(dataGrid);
      // The parameter set goes into the grid as a single entry after the projection row.
      _propertySetField?.AddToDataGrid(dataGrid);
    }
  }
}
