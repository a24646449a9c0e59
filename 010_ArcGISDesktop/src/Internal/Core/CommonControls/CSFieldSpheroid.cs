/*
 * Models the spheroid row of a coordinate system form, with four dependent rows: name, semi-major
 * axis, semi-minor axis and inverse flattening. Choices are loaded once from the service, custom
 * entry first. Choosing a predefined spheroid copies its axes and inverse flattening into locked
 * rows, while the custom entry unlocks them. When this field is not read-only, editing either axis
 * recomputes inverse flattening and editing inverse flattening recomputes the semi-minor axis;
 * _bUpdatingSpheroidValues stops each handler from reacting to the other's writes. IsValid follows
 * only the name row.
 */
using System;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Core.CoordinateSystem;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// Holds a spheroid's values as read from the service; InverseFlattening is derived from the
  /// service's flattening.
  /// </summary>
  internal class CSPredefinedSpheroid : CSPredefinedField
  {
    public double SemiMajorAxis { get; set; }
    public double SemiMinorAxis { get; set; }
    public double InverseFlattening { get; set; }
  }

  /// <summary>
  /// The custom entry; while it is selected, SelectedFieldText returns the name row's text.
  /// </summary>
  internal class CSCustomSpheroid : CSPredefinedSpheroid
  {
    public CSCustomSpheroid()
    {
      FieldValue = CoordinateSystemRes.CustomChoice;
    }
  }

  internal class CSFieldSpheroid : CSSelectableField
  {
    private CSFieldSpheroidName _spheroidName;
    private CSFieldDouble _semiMajorAxis;
    private CSFieldDouble _semiMinorAxis;
    private CSFieldDouble _inverseFlattening;
    private bool _isDisposed;
    /// <summary>
    /// Set while a handler writes to the other rows, so the change events those writes raise are
    /// ignored instead of recursing.
    /// </summary>
    private bool _bUpdatingSpheroidValues;

    public CSFieldSpheroid()
      : base()
    {
      // The name and all three numeric rows start read-only. The name is wired to validity, and
      // the axes and inverse flattening are wired to recompute each other.
      _spheroidName = new CSFieldSpheroidName
      {
        Label = CoordinateSystemRes.SpheroidName,
        FieldValue = CoordinateSystemRes.NewSpheroid,
        IsReadOnly = true
      };
      _spheroidName.PropertyChanged += SpheroidName_PropertyChanged;

      // Both axes must be positive; inverse flattening may be zero, which the handlers treat as a
      // sphere.
      _semiMajorAxis = new CSFieldDouble
      {
        Label = CoordinateSystemRes.CS_SemimajorAxis,
        Min = Double.Epsilon,
        IsReadOnly = true
      };

      _semiMinorAxis = new CSFieldDouble
      {
        Label = CoordinateSystemRes.CS_SemiminorAxis,
        Min = Double.Epsilon,
        IsReadOnly = true
      };

      _inverseFlattening = new CSFieldDouble
      {
        Label = CoordinateSystemRes.CS_InverseFlattening,
        Min = 0.0,
        IsReadOnly = true
      };

      _semiMajorAxis.PropertyChanged += Axis_PropertyChanged;
      _semiMinorAxis.PropertyChanged += Axis_PropertyChanged;
      _inverseFlattening.PropertyChanged += InverseFlattening_PropertyChanged;
    }

    ~CSFieldSpheroid()
    {
      Dispose(true);
    }

    /// <summary>
    /// A call with true, as the finalizer makes, leaves the handlers attached and only sets the
    /// flag; false detaches the axis and inverse flattening handlers. The name row's handler is
    /// detached in neither case.
    /// </summary>
    public virtual void Dispose(bool garbageCollector)
    {
      if (_isDisposed)
        return;

      if (!garbageCollector)
      {
        if (_semiMajorAxis != null)
          _semiMajorAxis.PropertyChanged -= Axis_PropertyChanged;

        if (_semiMinorAxis != null)
          _semiMinorAxis.PropertyChanged -= Axis_PropertyChanged;

        if (_inverseFlattening != null)
          _inverseFlattening.PropertyChanged -= InverseFlattening_PropertyChanged;
      }

      _isDisposed = true;
    }

    /// <summary>
    /// Only the name's Error changes are forwarded, as an IsValid change.
    /// </summary>
    private void SpheroidName_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!string.Equals(e.PropertyName, "Error"))
        return;

      NotifyPropertyChanged(nameof(IsValid));
    }
    
    public override string SelectedFieldText()
    {
      if (FieldValue is CSCustomSpheroid)
        return _spheroidName.FieldValue as string;

      return base.SelectedFieldText();
    }

    /// <summary>
    /// Only the name row decides validity; a missing name row counts as invalid.
    /// </summary>
    public bool IsValid => _spheroidName?.IsValid() ?? false;

    /// <summary>
    /// Recomputes inverse flattening from the axes when either axis is edited. For a = 100 and b =
    /// 99, flattening is (100 - 99) / 100 = 0.01, so inverse flattening becomes 100.
    /// </summary>
    private void Axis_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (IsReadOnly)
        return;

      // Don't take any action if we're the ones that are updating the field values.
      if (_bUpdatingSpheroidValues)
        return;

      if (!string.Equals(e.PropertyName, "FieldValue"))
        return;

      // There's a risk of infinite recursion when updating invF and semiMinor.
      _bUpdatingSpheroidValues = true;

      double semiMajor = CoordinateSystemUtil.ParseDouble(_semiMajorAxis.FieldValue);
      double semiMinor = CoordinateSystemUtil.ParseDouble(_semiMinorAxis.FieldValue);
      double? savedMax = null;
      double? newMax = null;
      // Editing the semi-major axis also caps the semi-minor axis at it. With a = 100 and b = 120,
      // b is clamped to 100 for the calculation and inverse flattening becomes 0; afterwards the
      // semi-minor row is set to 100 and its Max becomes 100.
      if (sender == _semiMajorAxis)
      {
        newMax = semiMajor;
        if (semiMinor > semiMajor)
        {
          savedMax = semiMajor;
          semiMinor = semiMajor;
        }
      }

      // Skipped for a semi-major axis of zero or less, which leaves inverse flattening unchanged;
      // a zero axis would divide by zero.
      if (semiMajor > 0.0)
      {
        double flattening = (semiMajor - semiMinor) / semiMajor;
        if (flattening > 0.0)
          InverseFlattening.FieldValue = 1.0 / flattening;
        else
          InverseFlattening.FieldValue = 0;
      }

      // The clamped semi-minor value and the new Max are written while the flag is still set, so
      // these writes do not re-enter this handler.
      if (savedMax != null)
        _semiMinorAxis.FieldValue = savedMax.Value;

      if (newMax != null)
        _semiMinorAxis.Max = newMax.Value;

      _bUpdatingSpheroidValues = false;
    }

    /// <summary>
    /// When inverse flattening is edited, recomputes the semi-minor axis as a * (1 - 1 / invF).
    /// </summary>
    private void InverseFlattening_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (IsReadOnly)
        return;

      // Don't take any action if we're the ones that are updating the field values.
      if (_bUpdatingSpheroidValues)
        return;

      if (!string.Equals(e.PropertyName, "FieldValue"))
        return;

      // There's a risk of infinite recursion when updating invF and semiMinor.
      _bUpdatingSpheroidValues = true;

      double invf = CoordinateSystemUtil.ParseDouble(_inverseFlattening.FieldValue);
      // An inverse flattening of 0 or less is a sphere, so semi-minor takes semi-major. For example,
      // a = 6378137 and invF = 298.257223563 give b ≈ 6356752.3142.
      if (invf > 0.0)
      {
        double semiMajor = CoordinateSystemUtil.ParseDouble(_semiMajorAxis.FieldValue);
        SemiMinorAxis.FieldValue = semiMajor * (1.0 - 1.0 / invf);
      }
      else
        SemiMinorAxis.FieldValue = CoordinateSystemUtil.ParseDouble(_semiMajorAxis.FieldValue);

      _bUpdatingSpheroidValues = false;
    }

    public CSFieldDouble SemiMajorAxis
    {
      get { return _semiMajorAxis; }
      set { SetProperty(ref _semiMajorAxis, value, () => SemiMajorAxis); }
    }

    public CSFieldDouble SemiMinorAxis
    {
      get { return _semiMinorAxis; }
      set { SetProperty(ref _semiMinorAxis, value, () => SemiMinorAxis); }
    }

    public CSFieldDouble InverseFlattening
    {
      get { return _inverseFlattening; }
      set { SetProperty(ref _inverseFlattening, value, () => InverseFlattening); }
    }

    /// <summary>
    /// A second call sees the existing choices and returns without changing the list or the name.
    /// </summary>
    public override void PopulateChoices(CSFieldPreferences prefs)
    {
      // For compatibility with CybeRix, Custom entry comes first, if any.
      if (ChoiceCount > 0)
        return;

      AddChoice(new CSCustomSpheroid());

      INativePropertySet[] choices = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryCoordinateSystemSpheroids();
      if (choices == null)
        return;

      foreach (var spheroid in choices)
      {
        if (spheroid == null)
          continue;

        // The service gives flattening, which is stored here as its inverse: a flattening of 0.01
        // becomes 100. A flattening at or below Double.Epsilon is stored as 0, the sphere case,
        // which avoids dividing by zero.
        double spheroidFlattening = CoordinateSystemUtil.ParseDouble(spheroid.GetValue("Flattening"));
        double spheroidInvFlattening = 0.0;
        if (spheroidFlattening > Double.Epsilon)
          spheroidInvFlattening = 1.0 / spheroidFlattening;

        var csSpheroid = new CSPredefinedSpheroid
        {
          FieldValue = CoordinateSystemUtil.ParseString(spheroid.GetValue("Name")),
          SemiMajorAxis = CoordinateSystemUtil.ParseDouble(spheroid.GetValue("SemiMajorAxis")),
          SemiMinorAxis = CoordinateSystemUtil.ParseDouble(spheroid.GetValue("SemiMinorAxis")),
          InverseFlattening = spheroidInvFlattening,
        };
        AddChoice(csSpheroid);
      }

      // Default the spheroid name to "[New]"
      _spheroidName.FieldValue = CoordinateSystemRes.NewSpheroid;
    }

    protected override void Copy(CSPredefinedField src)
    {
      base.Copy(src);
      // Predefined spheroids lock all four rows and copy their values in; the custom entry unlocks
      // the rows, resets the name to the placeholder and keeps the last numbers.
      var bReadOnly = (src.IsCustom == false);

      _spheroidName.IsReadOnly = bReadOnly;
      _semiMajorAxis.IsReadOnly = bReadOnly;
      _semiMinorAxis.IsReadOnly = bReadOnly;
      _inverseFlattening.IsReadOnly = bReadOnly;

      if (bReadOnly)
      {
        if (src is CSPredefinedSpheroid spheroid)
        {
          SemiMajorAxis.FieldValue = spheroid.SemiMajorAxis;
          SemiMinorAxis.FieldValue = spheroid.SemiMinorAxis;
          // Max follows the semi-major axis, so the semi-minor value cannot go above it.
          SemiMinorAxis.Max = CoordinateSystemUtil.ParseDouble(SemiMajorAxis.FieldValue);
          InverseFlattening.FieldValue = spheroid.InverseFlattening;
          _spheroidName.FieldValue = src.PrettyFieldValue;
        }
      }
      else
      {
        _spheroidName.FieldValue = CoordinateSystemRes.NewSpheroid;
      }
    }

    public override void AddToDataGrid(ObservableCollection<CSField> dataGrid)
    {
      base.AddToDataGrid(dataGrid);
      _spheroidName.AddToDataGrid(dataGrid);
      _semiMajorAxis.AddToDataGrid(dataGrid);
      _semiMinorAxis.AddToDataGrid(dataGrid);
      _inverseFlattening.AddToDataGrid(dataGrid);
    }

    #region Copy From Native Coordinate System
    /// <summary>
    /// Loads the axes and inverse flattening from the source, caps the semi-minor axis at the
    /// semi-major axis, then selects the spheroid by the source's name. If the selection ends on
    /// the custom entry and the name is not empty, the name row takes that name so that
    /// SelectedFieldText reports it.
    /// </summary>
    public override void AssignDefaultsFromGCS(IGeographicCoordinateSystemInterop csSource)
    {
      SemiMajorAxis.FieldValue = csSource.GetSemimajorAxis();
      SemiMinorAxis.FieldValue = csSource.GetSemiminorAxis();
      SemiMinorAxis.Max = CoordinateSystemUtil.ParseDouble(SemiMajorAxis.FieldValue);
      InverseFlattening.FieldValue = csSource.GetInverseFlattening();

      var spheroidName = csSource.GetSpheroid();
      SetSelectedField(spheroidName);

      if (!string.IsNullOrEmpty(spheroidName) && FieldValue is CSCustomSpheroid)
        _spheroidName.FieldValue = spheroidName;
    }

    /// <summary>
    /// Same steps as the geographic case, reading from the vertical source.
    /// </summary>
    public override void AssignDefaultsFromVCS(IVerticalCoordinateSystemInterop csSource)
    {
      SemiMajorAxis.FieldValue = csSource.GetSemimajorAxis();
      SemiMinorAxis.FieldValue = csSource.GetSemiminorAxis();
      SemiMinorAxis.Max = CoordinateSystemUtil.ParseDouble(SemiMajorAxis.FieldValue);
      InverseFlattening.FieldValue = csSource.GetInverseFlattening();

      var spheroidName = csSource.GetSpheroid();
      SetSelectedField(spheroidName);

      if (!string.IsNullOrEmpty(spheroidName) && FieldValue is CSCustomSpheroid)
        _spheroidName.FieldValue = spheroidName;
    }
    #endregion
  }
}
