/*
 * Models the datum row of a coordinate system form: a selectable list of datums with two dependent
 * rows, an editable datum name and a nested spheroid selector. PopulateChoices fills the list once
 * from the spatial reference service, with the custom entry first. Copy receives a chosen entry
 * and locks or unlocks the dependent rows, syncing the spheroid and name to a predefined datum.
 * IsValid combines the name and spheroid validity, and change events from both children are
 * re-raised as IsValid changes so the owner can refresh. The vertical flag drops the spheroid from
 * choices and from the data grid.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Core.CoordinateSystem;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  internal class CSFieldDatumBase : CSSelectableField
  {
    public CSFieldDatumBase()
      : base()
    {
    }
  }

  internal class CSPredefinedGeoidDatum : CSPredefinedField
  {
  }

  /// <summary>
  /// A datum choice that carries the name of its spheroid, which Copy uses to select the matching
  /// spheroid; it is null for vertical datums.
  /// </summary>
  internal class CSPredefinedDatum : CSPredefinedField
  {
    public string Spheroid { get; set; }

    /// <summary>
    /// Display text for the datum: the base text with a leading "D " removed, so "D Foo" shows as
    /// "Foo".
    /// </summary>
    public override string PrettyFieldValue
    {
      get
      {
        string str = base.PrettyFieldValue;
        return str.StartsWith("D ") ? str.Substring(2) : str;   // Trim off "D" Only for Geographic Datums
      }
    }
  }

  /// <summary>
  /// Custom Datums are built from a spheroid and a name.
  /// </summary>
  internal class CSCustomDatum : CSPredefinedDatum
  {
    /// <summary>
    /// The custom entry: choosing it unlocks the name and spheroid rows, and SelectedFieldText then
    /// reports the typed name instead of this entry's label.
    /// </summary>
    public CSCustomDatum()
    {
      FieldValue = CoordinateSystemRes.CustomChoice;
    }
  }

  internal class CSFieldDatum : CSFieldDatumBase
  {
    private CSFieldDatumName _datumName;
    private CSFieldSpheroid _spheroid;
    private bool _isVerticalDatum;
    private bool _isDisposed;

    /// <summary>
    /// The vertical flag is fixed here. Both child rows start read-only and are subscribed so that
    /// their validity changes reach this field.
    /// </summary>
    public CSFieldDatum(bool isVerticalDatum = false)
      : base()
    {
      _isVerticalDatum = isVerticalDatum;

      _datumName = new CSFieldDatumName
      {
        Label = CoordinateSystemRes.DatumName,
        FieldValue = CoordinateSystemRes.NewDatum,
        IsReadOnly = true,
        IsVerticalDatum = isVerticalDatum
      };
      _datumName.PropertyChanged += DatumName_PropertyChanged;

      _spheroid = new CSFieldSpheroid
      {
        Label = CoordinateSystemRes.CS_Spheroid,
        IsReadOnly = true,
      };
      _spheroid.PropertyChanged += Spheroid_PropertyChanged;
    }

    /// <summary>
    /// The finalizer passes true, so the nested spheroid's Dispose is told it runs under the
    /// garbage collector.
    /// </summary>
    ~CSFieldDatum()
    {
      Dispose(true);
    }

    /// <summary>
    /// Detaches the handlers from both children and disposes the spheroid; any later call returns
    /// at the _isDisposed check. The name child is only unsubscribed, not disposed.
    /// </summary>
    public virtual void Dispose(bool garbageCollector)
    {
      if (_isDisposed)
        return;

      if (_datumName != null)
        _datumName.PropertyChanged -= DatumName_PropertyChanged;
      if (_spheroid != null)
      {
        _spheroid.PropertyChanged -= Spheroid_PropertyChanged;

        _spheroid.Dispose(garbageCollector);
      }

      _isDisposed = true;
    }

    /// <summary>
    /// Only the name's Error changes matter, because IsValid depends on the name's IsValid result;
    /// other property changes are ignored.
    /// </summary>
    private void DatumName_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!string.Equals(e.PropertyName, "Error"))
        return;

      NotifyPropertyChanged(nameof(IsValid));
    }

    /// <summary>
    /// Only the spheroid's IsValid changes are forwarded.
    /// </summary>
    private void Spheroid_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!string.Equals(e.PropertyName, "IsValid"))
        return;

      NotifyPropertyChanged(nameof(IsValid));
    }

    public override string SelectedFieldText()
    {
      if (FieldValue is CSCustomDatum)
        return _datumName.FieldValue as string;

      return base.SelectedFieldText();
    }

    public bool IsVerticalDatum
    {
      get { return _isVerticalDatum; }
    }

    public bool IsValid
    {
      // Both children must exist and be valid; a null child makes the datum invalid rather than
      // throwing.
      get { return (_datumName?.IsValid() ?? false) && (_spheroid?.IsValid ?? false); }
    }

    public CSFieldSpheroid Spheroid
    {
      get { return _spheroid; }
      set { SetProperty(ref _spheroid, value, () => Spheroid); }
    }

    /// <summary>
    /// A second call sees the existing choices and returns without touching the list or the name.
    /// </summary>
    public override void PopulateChoices(CSFieldPreferences prefs)
    {
      // For compatibility with CybeRix, Custom entry comes first, if any.
      if (ChoiceCount > 0)
        return;

      AddChoice(new CSCustomDatum());

      // Spheroid not used with vertical datums
      if (!_isVerticalDatum)
        _spheroid.PopulateChoices(prefs);

      INativePropertySet[] choices = null;
      if (_isVerticalDatum)
      {
        // The reduced vertical datum list is requested only when the show-all preference is off
        // and the view is a local scene; every other combination requests the full list.
        bool useArchaicVerticalDatums = !prefs.ShowAllVerticalDatum && prefs.ViewingMode == ArcGIS.Core.CIM.MapViewingMode.SceneLocal;
        choices = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryCoordinateSystemVerticalDatums(useArchaicVerticalDatums);
      }
      else
        choices = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryCoordinateSystemDatums();

      // A null result leaves only the custom entry, and the name keeps its constructor default.
      if (choices == null)
        return;

      foreach (var datum in choices)
      {
        if (datum == null)
          continue;

        var csDatum = new CSPredefinedDatum
        {
          FieldValue = CoordinateSystemUtil.ParseString(datum.GetValue("Name")),
          Spheroid = (_isVerticalDatum ? null : CoordinateSystemUtil.ParseString(datum.GetValue("Spheroid"))),
        };
        AddChoice(csDatum);
      }

      // Default the datum name to "[New]"
      _datumName.FieldValue = CoordinateSystemRes.NewDatum;
    }

    protected override void Copy(CSPredefinedField src)
    {
      base.Copy(src);
      // Predefined sources lock the name and spheroid rows; the custom entry unlocks them for
      // editing.
      var bReadOnly = (src.IsCustom == false);

      _datumName.IsReadOnly = bReadOnly;
      _spheroid.IsReadOnly = bReadOnly;

      if (bReadOnly)
      {
        if (src is CSPredefinedDatum datum)
        {
          // Selects the spheroid by the name stored on the datum choice and shows the datum's
          // display text, without its "D " prefix, as the name.
          _spheroid.SetSelectedField(datum.Spheroid);
          _datumName.FieldValue = datum.PrettyFieldValue;
        }
      }
      else
      {
        // Switching to custom resets the name to the placeholder but leaves the spheroid rows at
        // their last values.
        _datumName.FieldValue = CoordinateSystemRes.NewDatum;
      }
    }

    public override void AddToDataGrid(ObservableCollection<CSField> dataGrid)
    {
      base.AddToDataGrid(dataGrid);
      _datumName.AddToDataGrid(dataGrid);
      // Rows go in the order selector, name, then spheroid; vertical datums show no spheroid rows.
      if (!_isVerticalDatum)
        _spheroid.AddToDataGrid(dataGrid);
    }

    #region Copy From Native Coordinate System
    /// <summary>
    /// Assigns the defaults from the specified coordinate system.
    /// </summary>
    /// <param name="csSource">The coordinate system source.</param>
    public override void AssignDefaultsFromGCS(IGeographicCoordinateSystemInterop csSource)
    {
      // The spheroid rows are filled from the source first, then the datum is selected by the
      // source's datum name. If that selection ends on the custom entry, the source name is copied
      // into the name row so that SelectedFieldText returns it; an empty name leaves the
      // placeholder.
      _spheroid.AssignDefaultsFromGCS(csSource);

      var datumName = csSource.GetDatum();
      SetSelectedField(datumName);

      if (!string.IsNullOrEmpty(datumName) && FieldValue is CSCustomDatum)
        _datumName.FieldValue = datumName;
    }

    public override void AssignDefaultsFromVCS(IVerticalCoordinateSystemInterop csSource)
    {
      // Same steps as the geographic case, reading from the vertical source.
      _spheroid.AssignDefaultsFromVCS(csSource);

      var datumName = csSource.GetDatum();
      SetSelectedField(datumName);

      if (!string.IsNullOrEmpty(datumName) && FieldValue is CSCustomDatum)
        _datumName.FieldValue = datumName;
    }
    #endregion
  }
}
