/*
 * Models the choice between a geoid-based and a spheroid-based vertical datum. Each of the two
 * choices owns its own populated CSFieldDatum, built in PopulateChoices. Switching the type
 * therefore swaps which datum's rows appear in the grid and which datum IsValid and UpdateVCS
 * consult. IsValid changes from both nested datums are re-raised from this field, and Dispose
 * detaches and disposes them.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Core.CoordinateSystem;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// A type choice that holds the datum field whose rows appear under it when it is selected.
  /// </summary>
  internal class CSPredefinedDatumType : CSPredefinedField
  {
    public CSFieldDatumBase Datum { get; set; }
  }

  internal class CSFieldDatumType : CSSelectableField
  {
    private bool _isDisposed;
    public CSFieldDatumType()
      : base()
    {
    }

    ~CSFieldDatumType()
    {
      Dispose(true);
    }

    /// <summary>
    /// Takes every nested datum that is a CSFieldDatum, detaches the handler and disposes it; any
    /// later call returns early.
    /// </summary>
    public void Dispose(bool garbageCollector)
    {
      if (_isDisposed)
        return;

      foreach (CSFieldDatum datum in Choices.OfType<CSPredefinedDatumType>().Select(choice => choice.Datum as CSFieldDatum).Where(datum => datum != null))
      {
        datum.PropertyChanged -= Datum_PropertyChanged;
        datum.Dispose(garbageCollector);
      }

      _isDisposed = true;
    }

    /// <summary>
    /// Builds two datum fields, each populated and preselected before being wrapped in a choice:
    /// the geoid entry comes first, with a vertical datum set to WGS_1984_Geoid, and the spheroid
    /// entry follows with D_WGS_1984.
    /// </summary>
    public override void PopulateChoices(CSFieldPreferences prefs)
    {
      CSFieldDatum geoidDatum = new CSFieldDatum(true)
      {
        Label = CoordinateSystemRes.VerticalDatum,
      };
      geoidDatum.PopulateChoices(prefs);
      geoidDatum.SetSelectedField("WGS_1984_Geoid");
      AddChoice(new CSPredefinedDatumType { FieldValue = CoordinateSystemRes.DatumType_Geoid, Datum = geoidDatum });
      // The handler is attached after the default selection, so the preselection raises nothing
      // here.
      geoidDatum.PropertyChanged += Datum_PropertyChanged;

      CSFieldDatum spheroidDatum = new CSFieldDatum(false)
      {
        Label = CoordinateSystemRes.Datum,
      };
      spheroidDatum.PopulateChoices(prefs);
      spheroidDatum.SetSelectedField("D_WGS_1984");
      AddChoice(new CSPredefinedDatumType { FieldValue = CoordinateSystemRes.DatumType_Spheroid, Datum = spheroidDatum });
      spheroidDatum.PropertyChanged += Datum_PropertyChanged;
    }

    private void Datum_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (string.Equals(e.PropertyName, "IsValid"))
        NotifyPropertyChanged(nameof(IsValid));
    }
    
    /// <summary>
    /// Adds this selector's row, then the rows of the selected type's datum; with no type selected,
    /// only the selector row appears.
    /// </summary>
    public override void AddToDataGrid(ObservableCollection<CSField> dataGrid)
    {
      base.AddToDataGrid(dataGrid);
      ((FieldValue as CSPredefinedDatumType)?.Datum)?.AddToDataGrid(dataGrid);
    }

    #region Copy From Native Coordinate System
    /// <summary>
    /// Assigns the defaults from the specified coordinate system.
    /// </summary>
    /// <param name="csSource">The coordinate system source.</param>
    // Part of the Vertical portion of the form
    public override void AssignDefaultsFromVCS(IVerticalCoordinateSystemInterop csSource)
    {
      // Base defaults run first. The type is then chosen from the source: geoid-model-based picks
      // the geoid entry and anything else picks the spheroid entry. The chosen entry's datum then
      // loads its values from the source.
      base.AssignDefaultsFromVCS(csSource);

      string currentDatumtype = ((int)csSource.GetDatumType() == (int)DatumType.GeoidModelBased)
        ? CoordinateSystemRes.DatumType_Geoid
        : CoordinateSystemRes.DatumType_Spheroid;
      SetSelectedField(currentDatumtype);
      ((FieldValue as CSPredefinedDatumType)?.Datum)?.AssignDefaultsFromVCS(csSource);
    }
    #endregion

    #region Update Coordinate System From Property Grid
    /// <summary>
    /// Writes the selected type's datum into the vertical system in this order: datum type, datum
    /// name, spheroid name, semi-major axis and inverse flattening. It returns without changes when
    /// no type or no datum is selected.
    /// </summary>
    public void UpdateVCS(IVerticalCoordinateSystemInterop vcs)
    {
      CSPredefinedDatumType datumType = FieldValue as CSPredefinedDatumType;
      if (datumType?.Datum == null)
        return;

      // A datum that is not a CSFieldDatum is written as spheroid-based; otherwise the datum's
      // vertical flag decides.
      DatumType currentDatumType = DatumType.SpheroidEllipsoidBased;
      CSFieldDatum csDatum = datumType.Datum as CSFieldDatum;
      if (csDatum != null)
        currentDatumType = (csDatum.IsVerticalDatum) ? DatumType.GeoidModelBased : DatumType.SpheroidEllipsoidBased;
      vcs.SetDatumType(currentDatumType);

      vcs.SetDatum(datumType.Datum.SelectedFieldText());

      // The spheroid values come from the datum's nested spheroid field and are skipped only when
      // the datum is not a CSFieldDatum or its spheroid is null.
      CSFieldSpheroid spheroid = (datumType.Datum as CSFieldDatum)?.Spheroid;
      if (spheroid == null)
        return;

      vcs.SetSpheroid(spheroid.SelectedFieldText());
      vcs.SetSemimajorAxis(CoordinateSystemUtil.ParseDouble(spheroid.SemiMajorAxis.FieldValue));
      vcs.SetInverseFlattening(CoordinateSystemUtil.ParseDouble(spheroid.InverseFlattening.FieldValue));
    }
    #endregion

    /// <summary>
    /// Valid when no CSFieldDatum is selected; otherwise this mirrors that datum's IsValid.
    /// </summary>
    public bool IsValid
    {
      get
      {
        var datumType = FieldValue as CSPredefinedDatumType;
        var fieldDatum = datumType?.Datum as CSFieldDatum;
        return (fieldDatum == null || fieldDatum.IsValid);
      }
    }

  }
}
