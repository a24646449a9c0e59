/*
 * Backs a layout panel that edits an aviation vertical scale bar, with one group of settings for
 * feet, one for meters, and a few settings for the bar as a whole. Query loads values from the
 * selected elements into the backing fields and raises change notifications directly, so loading
 * does not trigger a commit. After loading, each changed property is written back through one of
 * two paths. Feet and meter settings are set on the shared FeetScale or MeterScale object by
 * CommitAviationValue. Bar-wide settings go to the element by name through SaveChanges. Both paths
 * then commit with an "Update Aviation Vertical Scale Bar" caption.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class AviationVerticalScaleBarPanelVM : GeneralPanelVM
  {
    internal override string Caption
    {
      get
      {
        return "Aviation Vertical Scale Bar";
      }
    }

    #region Foot

    /// <summary>
    /// Holds the feet settings object read in Query; the Feet* setters change its members in place,
    /// while assigning FeetScale itself only raises a notification and commits nothing.
    /// </summary>
    private CIMAviationVerticalScaleProperties _FeetScale;
    public CIMAviationVerticalScaleProperties FeetScale
    {
      get => _FeetScale;
      set
      {
        SetProperty(ref _FeetScale, value, () => FeetScale);
      }
    }

    private double _FeetBarHeight;
    public double FeetBarHeight
    {
      get => _FeetBarHeight;
      set
      {
        // The write-back runs only when SetProperty reports a change, so assigning the value
        // already held causes no commit.
        if (SetProperty(ref _FeetBarHeight, value, () => FeetBarHeight))
        {
          // The string names the member of FeetScale to set; the meter setters use the same names
          // against MeterScale.
          CommitAviationValue(FeetBarHeight, FeetScale, "ScaleBarHeight");
        }
      }
    }

    private string _FeetUnitTitle;
    public string FeetUnitTitle
    {
      get => _FeetUnitTitle;
      set
      {
        if (SetProperty(ref _FeetUnitTitle, value, () => FeetUnitTitle))
        {
          CommitAviationValue(FeetUnitTitle, FeetScale, "ScaleUnitText");
        }
      }
    }

    private int _FeetDivisions;
    public int FeetDivisions
    {
      get => _FeetDivisions;
      set
      {
        if (SetProperty(ref _FeetDivisions, value, () => FeetDivisions))
        {
          // If FeetScale is null, CommitAviationValue returns early, so the backing field changes
          // but nothing reaches the element.
          CommitAviationValue(FeetDivisions, FeetScale, "Divisions");
        }
      }
    }

    private int _FeetSubdivisions;
    public int FeetSubdivisions
    {
      get => _FeetSubdivisions;
      set
      {
        if (SetProperty(ref _FeetSubdivisions, value, () => FeetSubdivisions))
        {
          CommitAviationValue(FeetSubdivisions, FeetScale, "Subdivisions");
        }
      }
    }

    private double _FeetDivisionLineLength;
    public double FeetDivisionLineLength
    {
      get => _FeetDivisionLineLength;
      set
      {
        if (SetProperty(ref _FeetDivisionLineLength, value, () => FeetDivisionLineLength))
        {
          CommitAviationValue(FeetDivisionLineLength, FeetScale, "DivisionLineLength");
        }
      }
    }

    private double _FeetSubdivisionLineLength;
    public double FeetSubdivisionLineLength
    {
      get => _FeetSubdivisionLineLength;
      set
      {
        if (SetProperty(ref _FeetSubdivisionLineLength, value, () => FeetSubdivisionLineLength))
        {
          CommitAviationValue(FeetSubdivisionLineLength, FeetScale, "SubdivisionLineLength");
        }
      }
    }

    private bool _FeetVisible;
    public bool FeetVisible
    {
      get => _FeetVisible;
      set
      {
        if (SetProperty(ref _FeetVisible, value, () => FeetVisible))
        {
          CommitAviationValue(FeetVisible, FeetScale, "Visible");
        }
      }
    }

    #endregion

    #region Meter

    /// <summary>
    /// Holds the meter settings object loaded in Query, edited in place by the Meter* setters in
    /// the same way as FeetScale.
    /// </summary>
    private CIMAviationVerticalScaleProperties _MeterScale;
    public CIMAviationVerticalScaleProperties MeterScale
    {
      get => _MeterScale;
      set
      {
        SetProperty(ref _MeterScale, value, () => MeterScale);
      }
    }

    private double _MeterBarHeight;
    public double MeterBarHeight
    {
      get => _MeterBarHeight;
      set
      {
        if (SetProperty(ref _MeterBarHeight, value, () => MeterBarHeight))
        {
          CommitAviationValue(MeterBarHeight, MeterScale, "ScaleBarHeight");
        }
      }
    }

    private string _MeterUnitTitle;
    public string MeterUnitTitle
    {
      get => _MeterUnitTitle;
      set
      {
        if (SetProperty(ref _MeterUnitTitle, value, () => MeterUnitTitle))
        {
          CommitAviationValue(MeterUnitTitle, MeterScale, "ScaleUnitText");
        }
      }
    }

    private int _MeterDivisions;
    public int MeterDivisions
    {
      get => _MeterDivisions;
      set
      {
        if (SetProperty(ref _MeterDivisions, value, () => MeterDivisions))
        {
          CommitAviationValue(MeterDivisions, MeterScale, "Divisions");
        }
      }
    }

    private bool _MeterVisible;
    public bool MeterVisible
    {
      get => _MeterVisible;
      set
      {
        if (SetProperty(ref _MeterVisible, value, () => MeterVisible))
        {
          CommitAviationValue(MeterVisible, MeterScale, "Visible");
        }
      }
    }
    /// <summary>
    /// Subdivisions is spelled "SubDivisions" here, unlike FeetSubdivisions; bindings must use this
    /// spelling.
    /// </summary>
    private int _MeterSubDivisions;
    public int MeterSubDivisions
    {
      get => _MeterSubDivisions;
      set
      {
        if (SetProperty(ref _MeterSubDivisions, value, () => MeterSubDivisions))
        {
          CommitAviationValue(MeterSubDivisions, MeterScale, "Subdivisions");
        }
      }
    }

    private double _MeterDivisionLineLength;
    public double MeterDivisionLineLength
    {
      get => _MeterDivisionLineLength;
      set
      {
        if (SetProperty(ref _MeterDivisionLineLength, value, () => MeterDivisionLineLength))
        {
          CommitAviationValue(MeterDivisionLineLength, MeterScale, "DivisionLineLength");
        }
      }
    }

    private double _MeterSubdivisionLineLength;
    public double MeterSubdivisionLineLength
    {
      get => _MeterSubdivisionLineLength;
      set
      {
        if (SetProperty(ref _MeterSubdivisionLineLength, value, () => MeterSubdivisionLineLength))
        {
          CommitAviationValue(MeterSubdivisionLineLength, MeterScale, "SubdivisionLineLength");
        }
      }
    }

    #endregion

    private double _BarHeight;
    public double BarHeight
    {
      get => _BarHeight;
      set
      {
        if (SetProperty(ref _BarHeight, value, () => BarHeight))
        {
          // Writes "ScaleBarHeight" on the element itself through SaveChanges, not on either scale
          // object, even though FeetBarHeight and MeterBarHeight use the same member name.
          SaveChanges("ScaleBarHeight", value);
        }
      }
    }

    private bool _FeetOnRight;
    public bool FeetOnRight
    {
      get => _FeetOnRight;
      set
      {
        if (SetProperty(ref _FeetOnRight, value, () => FeetOnRight))
        {
          SaveChanges("FeetOnRight", value);
        }
      }
    }

    private bool _DivisionBeforeZero;
    public bool DivisionBeforeZero
    {
      get => _DivisionBeforeZero;
      set
      {
        if (SetProperty(ref _DivisionBeforeZero, value, () => DivisionBeforeZero))
        {
          // The key is "DivisionsBeforeZero", plural, unlike the property name; Query reads the
          // same key.
          SaveChanges("DivisionsBeforeZero", value);
        }
      }
    }

    private double _DivisionLength;
    public double DivisionLength
    {
      get => _DivisionLength;
      set
      {
        if (SetProperty(ref _DivisionLength, value, () => DivisionLength))
        {
          // DivisionLength is stored under the element key "DivisionMarkHeight".
          SaveChanges("DivisionMarkHeight", value);
        }
      }
    }

    private string _PageUnits;
    public string PageUnits
    {
      get => _PageUnits;
      set
      {
        // Display only: set by GetPageUnitsString, with no commit.
        SetProperty(ref _PageUnits, value);
      }
    }

    /// <summary>
    /// Built in Create; it gives meter edit boxes their display units and step size.
    /// </summary>
    private DoubleEditAttributes _MeterAttributes;
    public DoubleEditAttributes MeterAttributes
    {
      get => _MeterAttributes;
      set
      {
        SetProperty(ref _MeterAttributes, value, () => MeterAttributes);
      }
    }

    internal override async Task Query()
    {
      // With no selected elements, nothing is loaded and base.Query is not reached.
      if (_elements == null || _elements.Length < 1)
        return;

      GetPageUnitsString();

      // Backing fields are set directly and then notified, because going through the setters would
      // commit each loaded value back as an edit.
      _FeetOnRight = InitialValue("FeetOnRight", false);
      NotifyPropertyChanged(() => FeetOnRight);

      _DivisionBeforeZero = InitialValue("DivisionsBeforeZero", false);
      NotifyPropertyChanged(() => DivisionBeforeZero);

      // InitialValue is given 10.0 as its default here, while the two boolean reads above are
      // given false.
      _DivisionLength = InitialValue("DivisionMarkHeight", 10.0);
      NotifyPropertyChanged(() => DivisionLength);

      // The cast on null fixes InitialValue's type argument, since a bare null has no type.
      _FeetScale = InitialValue("FeetScale", (CIMAviationVerticalScaleProperties)null);
      // When no feet object is returned, the Feet* fields keep whatever values they held before.
      if (_FeetScale != null)
      {
        _FeetBarHeight = FeetScale.ScaleBarHeight;
        NotifyPropertyChanged(() => FeetBarHeight);
        _FeetUnitTitle = FeetScale.ScaleUnitText;
        NotifyPropertyChanged(() => FeetUnitTitle);
        _FeetDivisions = FeetScale.Divisions;
        NotifyPropertyChanged(() => FeetDivisions);
        _FeetSubdivisions = FeetScale.Subdivisions;
        NotifyPropertyChanged(() => FeetSubdivisions);
        _FeetDivisionLineLength = FeetScale.DivisionLineLength;
        NotifyPropertyChanged(() => FeetDivisionLineLength);
        _FeetSubdivisionLineLength = FeetScale.SubdivisionLineLength;
        NotifyPropertyChanged(() => FeetSubdivisionLineLength);
        _FeetVisible = FeetScale.Visible;
        NotifyPropertyChanged(() => FeetVisible);
      }

      _MeterScale = InitialValue("MeterScale", (CIMAviationVerticalScaleProperties)null);
      if (_MeterScale != null)
      {
        _MeterBarHeight = MeterScale.ScaleBarHeight;
        NotifyPropertyChanged(() => MeterBarHeight);
        _MeterUnitTitle = MeterScale.ScaleUnitText;
        NotifyPropertyChanged(() => MeterUnitTitle);
        _MeterDivisions = MeterScale.Divisions;
        NotifyPropertyChanged(() => MeterDivisions);
        _MeterSubDivisions = MeterScale.Subdivisions;
        NotifyPropertyChanged(() => MeterSubDivisions);
        _MeterDivisionLineLength = MeterScale.DivisionLineLength;
        NotifyPropertyChanged(() => MeterDivisionLineLength);
        _MeterSubdivisionLineLength = MeterScale.SubdivisionLineLength;
        NotifyPropertyChanged(() => MeterSubdivisionLineLength);
        _MeterVisible = MeterScale.Visible;
        NotifyPropertyChanged(() => MeterVisible);
      }

      // The base class query runs only after this panel's own fields are filled.
      await base.Query();
    }

    internal override void Create()
    {
      MeterAttributes = new DoubleEditAttributes();
      // The display unit comes from UnitUtil for code 9001; an Increment of 5 sets the edit step.
      MeterAttributes.DisplayUnits = (ArcGIS.Desktop.Core.DisplayUnit)(UnitUtil.LookupDisplayUnit(9001));
      MeterAttributes.Increment = 5;
      base.Create();
    }

    internal override void Dispose()
    {
    }

    private async Task SaveChanges<T>(string propertyName, T value)
    {
      // Only reference-type values can be null here; for double or bool, T is never null and the
      // write always proceeds.
      if (value == null)
        return;

      // The element's Name is placed in the undo caption, for example "Update Aviation Vertical
      // Scale Bar: Scale Bar 1".
      string caption = Name;

      this.WriteValue(propertyName, value);
      await CommitAsync(string.Format("Update Aviation Vertical Scale Bar: {0}", caption), false);
    }

    private void GetPageUnitsString()
    {
      // A missing element view or container gives code -1, which matches no case below.
      var elmView = LayoutsModule.ActiveElementView;
      var elmContainer = elmView?.ElementContainer as IElementContainerInternal;
      int factoryCode = elmContainer?.UnitID ?? -1;

      // Any code not listed, -1 included, leaves PageUnits at its previous value.
      switch (factoryCode)
      {
        case 109008:
          PageUnits = "Inch";
          break;
        case 1025:
          PageUnits = "Milimeter";
          break;
        case 1033:
          PageUnits = "Centimeter";
          break;
        case 109016:
          PageUnits = "Point";
          break;
      }
    }

    /// <summary>
    /// Declared async void, so setters call it without waiting; the commit finishes after the
    /// setter has returned.
    /// </summary>
    internal async void CommitAviationValue<T>(T value, object o, string propName)
    {
      // Both the value and the target object must be non-null; if either is null, no write or
      // commit happens.
      if (value == null || o == null)
        return;

      // The target object is changed in place before the commit, so the commit picks up the
      // changed scale object.
      SetAviationValue(value, o, propName);
      await CommitAsync(string.Format("Update Aviation Vertical Scale Bar: {0}", Name), false);
    }

    internal void SetAviationValue<T>(T value, object sObjectName, string propName)
    {
      LayoutUtil.SetValue(sObjectName, propName, value);
    }
  }
}
