/*
 * Drives a layout panel that edits a cruising altitude diagram element: its diagram kind
 * (vertical, horizontal or quadrantal), a title, label texts for each kind, and a diameter with a
 * unit. Query reads the stored values from the selected elements and pushes them through the
 * property setters. Each setter that sees a real change writes the value back with WriteValue and
 * commits it. Choosing a kind shows one of three settings groups, sets the first element's icon
 * and commits. A diameter change converts the number from the old unit to the new one on the
 * queued task before saving both value and unit.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class CruisingAltitudeDiagramPanelVM : GeneralPanelVM
  {
    /// <summary>
    /// Filled with the three diagram kinds by Create; Query and TypeItem choose from this list, so
    /// it stays empty until Create has run.
    /// </summary>
    ObservableCollection<CruisingAltitudeDiagramTypeItem> _typeItems = new ObservableCollection<CruisingAltitudeDiagramTypeItem>();

    #region Visibility of elemental setting portion
    /// <summary>
    /// Exactly one of these three flags is true once EnableDiagramSettings has handled a known
    /// diagram kind, so the view shows only that kind's label fields.
    /// </summary>
    private bool _VerticalSettingVisible;
    private bool _HorizontalSettingVisible;
    private bool _QuadrantalSettingVisible;
    #endregion

    private CruisingAltitudeDiagramTypeItem _typeItem;
    private string _DiagramTitle;
    private string _Vertical_LeftText;
    private string _Vertical_RightText;
    private string _Horizontal_TopText;
    private string _Horizontal_BottomText;
    private string _Quad_BottomLeftText;
    private string _Quad_BottomRightText;
    private string _Quad_TopLeftText;
    private string _Quad_TopRightText;
    /// <summary>
    /// Set directly by InitDiagramDiameter on load, bypassing the setter so loading writes nothing
    /// back, and replaced through the DiagramDiameter setter on edits.
    /// </summary>
    private MultiUnitValue _DiagramDiameter;

    #region public properties

    internal override string Caption
    {
      get =>
        "Cruising Altitude Diagram";
    }

    #region Visibility of elemental setting portion

    public bool VerticalSettingVisible
    {
      get
      {
        return _VerticalSettingVisible;
      }
      set
      {
        SetProperty(ref _VerticalSettingVisible, value, () => VerticalSettingVisible);
      }
    }

    public bool HorizontalSettingVisible
    {
      get
      {
        return _HorizontalSettingVisible;
      }
      set
      {
        SetProperty(ref _HorizontalSettingVisible, value, () => HorizontalSettingVisible);
      }
    }

    public bool QuadrantalSettingVisible
    {
      get
      {
        return _QuadrantalSettingVisible;
      }
      set
      {
        SetProperty(ref _QuadrantalSettingVisible, value, () => QuadrantalSettingVisible);
      }
    }
    #endregion
    public ObservableCollection<CruisingAltitudeDiagramTypeItem> TypeItems
    {
      get { return _typeItems; }
    }

    public CruisingAltitudeDiagramTypeItem TypeItem
    {
      get => _typeItem;
      // The task returned by SetProductSpecificationAsync is discarded, so the setter returns
      // before the commit finishes.
      set => SetProductSpecificationAsync(value);
    }

    /// <summary>
    /// Derived from the current type item, so SetProductSpecificationAsync raises its change notice
    /// by hand; it is empty when no item is selected.
    /// </summary>
    public string TypeToolTip
    {
      get
      {
        if (this._typeItem != null)
        {
          switch (this._typeItem.DiagramType)
          {
            case CruisingAltitudeDiagramType.Vertical: return "Vertical";
            case CruisingAltitudeDiagramType.Horizontal: return "Horizontal";
            case CruisingAltitudeDiagramType.Quadrantal: return "Quadrantal";
          }
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Null or unlicensed items are ignored and a completed task is returned. Picking the item
    /// already selected makes SetProperty return false, so nothing is written or committed again.
    /// </summary>
    internal Task SetProductSpecificationAsync(CruisingAltitudeDiagramTypeItem value)
    {
      if (value == null || !value.IsLicensed)
        return Task.FromResult(0);

      if (SetProperty(ref _typeItem, value, () => TypeItem))
      {
        // Visibility is switched before the commit so the view's settings groups match the new
        // kind right away.
        EnableDiagramSettings(value.DiagramType);
        WriteValue("DiagramType", value.DiagramType);
        switch (value.DiagramType)
        {
          case CruisingAltitudeDiagramType.Vertical:
            // Only the first selected element gets the new icon name.
            _elements.First().ImagePath = "CruisingAltitudeDiagramVertical16";
            break;
          case CruisingAltitudeDiagramType.Horizontal:
            _elements.First().ImagePath = "CruisingAltitudeDiagramHorizontal16";
            break;
          case CruisingAltitudeDiagramType.Quadrantal:
            _elements.First().ImagePath = "CruisingAltitudeDiagramQuadrantal16";
            break;
        }
        NotifyPropertyChanged("TypeToolTip");
        return CommitAsync("CruisingAltitudediagram");
      }
      return Task.FromResult(0);
    }

    public string DiagramTitle
    {
      get => _DiagramTitle;
      set
      {
        // Like the text setters below, SaveChanges runs only on a real change and is not awaited;
        // a null value is skipped there and never saved.
        if (SetProperty(ref _DiagramTitle, value, () => DiagramTitle))
        {
          SaveChanges("DiagramTitle", value);
        }
      }
    }

    public string Vertical_LeftText
    {
      get => _Vertical_LeftText;
      set
      {
        if (SetProperty(ref _Vertical_LeftText, value, () => Vertical_LeftText))
        {
          SaveChanges("VerticalLeftText", value);
        }
      }
    }

    public string Vertical_RightText
    {
      get => _Vertical_RightText;
      set
      {
        if (SetProperty(ref _Vertical_RightText, value, () => Vertical_RightText))
        {
          SaveChanges("VerticalRightText", value);
        }
      }
    }

    public string Horizontal_TopText
    {
      get => _Horizontal_TopText;
      set
      {
        if (SetProperty(ref _Horizontal_TopText, value, () => Horizontal_TopText))
        {
          SaveChanges("HorizontalTopText", value);
        }
      }
    }

    public string Horizontal_BottomText
    {
      get => _Horizontal_BottomText;
      set
      {
        if (SetProperty(ref _Horizontal_BottomText, value, () => Horizontal_BottomText))
        {
          SaveChanges("HorizontalBottomText", value);
        }
      }
    }

    public string Quad_BottomLeftText
    {
      get => _Quad_BottomLeftText;
      set
      {
        if (SetProperty(ref _Quad_BottomLeftText, value, () => Quad_BottomLeftText))
        {
          SaveChanges("QuadrantalBottomLeftText", value);
        }
      }
    }

    public string Quad_BottomRightText
    {
      get => _Quad_BottomRightText;
      set
      {
        if (SetProperty(ref _Quad_BottomRightText, value, () => Quad_BottomRightText))
        {
          SaveChanges("QuadrantalBottomRightText", value);
        }
      }
    }

    public string Quad_TopLeftText
    {
      get => _Quad_TopLeftText;
      set
      {
        if (SetProperty(ref _Quad_TopLeftText, value, () => Quad_TopLeftText))
        {
          SaveChanges("QuadrantalTopLeftText", value);
        }
      }
    }

    public string Quad_TopRightText
    {
      get => _Quad_TopRightText;
      set
      {
        if (SetProperty(ref _Quad_TopRightText, value, () => Quad_TopRightText))
        {
          SaveChanges("QuadrantalTopRightText", value);
        }
      }
    }

    public MultiUnitValue DiagramDiameter
    {
      get => _DiagramDiameter;
      set
      {
        // Both units are read before SetProperty, because after it the field already holds the new
        // value. If the current value has no linear unit, the display unit looked up under code
        // 109016 serves as the old unit.
        var oldUnit = (_DiagramDiameter.LinearDisplayUnit ??
                           DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(109016) as LinearDisplayUnit);
        var newUnit = value.LinearDisplayUnit;
        if (SetProperty(ref _DiagramDiameter, value, () => DiagramDiameter))
        {
          WriteDiagramDiameter(oldUnit, newUnit, value);
        }
      }
    }

    /// <summary>
    /// Saves the converted value, then raises the change notice so the bound control reads the
    /// field again, then commits. Being async void, its exceptions reach no caller.
    /// </summary>
    private async void WriteDiagramDiameter(LinearDisplayUnit oldUnit, LinearDisplayUnit newUnit, MultiUnitValue multiUnitValue)
    {
      await WriteDiameter(oldUnit, newUnit, multiUnitValue);
      NotifyPropertyChanged("DiagramDiameter");
      CommitDiameter();
    }

    /// <summary>
    /// Converts the entered number from the old unit into the new one on the queued task and stores
    /// that result with the new unit. Example: 1 with inches as old unit and centimeters as new
    /// gives 2.54 saved as DiagramDiameter, with centimeters saved as DiameterUnits.
    /// </summary>
    private async Task WriteDiameter(LinearDisplayUnit oldUnit, LinearDisplayUnit newUnit, MultiUnitValue multiUnitValue)
    {
      var diagramDiameter = multiUnitValue.Value;
      var newLength = 0.0;
      await QueuedTask.Run(() =>
      {
        // A null display unit gives a null core unit here, so the conversion below then gets no
        // CIM unit for that side.
        var lfOldUnit = (oldUnit == null) ? null : oldUnit.LinearUnit.ToCoreUnit();
        var lfNewUnit = (newUnit == null) ? null : newUnit.LinearUnit.ToCoreUnit();
        var lfPointsUnit = ArcGIS.Core.Geometry.LinearUnit.Points.ToCIMUnit() as ArcGIS.Core.Internal.CIM.LinearUnit;
        var cimOldUnit = lfOldUnit.ToCIMUnit() as ArcGIS.Core.Internal.CIM.LinearUnit;
        var cimNewUnit = lfNewUnit.ToCIMUnit() as ArcGIS.Core.Internal.CIM.LinearUnit;
        newLength = PageUtil.Convert(diagramDiameter, cimOldUnit, cimNewUnit);
        var cimLength = PageUtil.Convert(newLength, cimNewUnit, lfPointsUnit);
        SaveChanges("DiagramDiameter", newLength);
        SaveChanges("DiameterUnits", cimNewUnit.ToCoreUnit() as ArcGIS.Core.Geometry.LinearUnit);
      }
      );
    }

    private async void CommitDiameter()
    {
      await CommitAsync("CruisingAltitudeDiagram");
    }
    #endregion

    /// <summary>
    /// Returns at once when no elements are selected. The diameter is read first, then the diagram
    /// kind, so the visibility flags are set before the label texts arrive. Values go through the
    /// public setters, so any loaded value that differs from the field also passes through
    /// SaveChanges; the explicit notices make the view refresh even when a setter saw no change.
    /// </summary>
    internal override async Task Query()
    {
      if (_elements == null || _elements.Length < 1)
      {
        return;
      }

      // Consolidate async (in-line CIM read) calls
      await InitDiagramDiameter();

      var diagramType = InitialValue("DiagramType", CruisingAltitudeDiagramType.Vertical);
      EnableDiagramSettings(diagramType);
      // Finds the item only among those Create added; with no match TypeItem is set to null, which
      // SetProductSpecificationAsync ignores, so the previous selection stays.
      TypeItem = TypeItems.Where(o => o.DiagramType == diagramType).FirstOrDefault();
      NotifyPropertyChanged("TypeItem");
      DiagramTitle = (string)InitialValue("DiagramTitle", string.Empty);
      NotifyPropertyChanged("DiagramTitle");

      Vertical_LeftText = (string)InitialValue("VerticalLeftText", string.Empty);
      NotifyPropertyChanged("Vertical_LeftText");
      Vertical_RightText = (string)InitialValue("VerticalRightText", string.Empty);
      NotifyPropertyChanged("Vertical_RightText");

      Horizontal_TopText = (string)InitialValue("HorizontalTopText", string.Empty);
      NotifyPropertyChanged("Horizontal_TopText");
      Horizontal_BottomText = (string)InitialValue("HorizontalBottomText", string.Empty);
      NotifyPropertyChanged("Horizontal_BottomText");

      Quad_TopLeftText = (string)InitialValue("QuadrantalTopLeftText", string.Empty);
      NotifyPropertyChanged("Quad_TopLeftText");
      Quad_TopRightText = (string)InitialValue("QuadrantalTopRightText", string.Empty);
      NotifyPropertyChanged("Quad_TopRightText");
      Quad_BottomLeftText = (string)InitialValue("QuadrantalBottomLeftText", string.Empty);
      NotifyPropertyChanged("Quad_BottomLeftText");
      Quad_BottomRightText = (string)InitialValue("QuadrantalBottomRightText", string.Empty);
      NotifyPropertyChanged("Quad_BottomRightText");

      // The base query runs last, after this panel's own values are loaded.
      await base.Query();
    }

    /// <summary>
    /// Runs the base set-up first, then adds one type item per diagram kind in the order vertical,
    /// horizontal, quadrantal, which is the order the chooser shows.
    /// </summary>
    internal override void Create()
    {
      base.Create();
      _typeItems.Add(new CruisingAltitudeDiagramTypeItem(CruisingAltitudeDiagramType.Vertical));
      _typeItems.Add(new CruisingAltitudeDiagramTypeItem(CruisingAltitudeDiagramType.Horizontal));
      _typeItems.Add(new CruisingAltitudeDiagramTypeItem(CruisingAltitudeDiagramType.Quadrantal));
      NotifyPropertyChanged("TypeItems");
    }

    /// <summary>
    /// Sets the chosen kind's flag to true and the other two to its negation, false; an unknown
    /// kind leaves all three flags as they were.
    /// </summary>
    private void EnableDiagramSettings(CruisingAltitudeDiagramType type)
    {
      switch (type)
      {
        case CruisingAltitudeDiagramType.Vertical:
          VerticalSettingVisible = true;
          HorizontalSettingVisible = QuadrantalSettingVisible = !VerticalSettingVisible;
          break;
        case CruisingAltitudeDiagramType.Horizontal:
          HorizontalSettingVisible = true;
          VerticalSettingVisible = QuadrantalSettingVisible = !HorizontalSettingVisible;
          break;
        case CruisingAltitudeDiagramType.Quadrantal:
          QuadrantalSettingVisible = true;
          VerticalSettingVisible = HorizontalSettingVisible = !QuadrantalSettingVisible;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Reads the stored diameter and unit on the queued task. A missing value becomes 0.0 and a
    /// missing or unknown unit leaves PECode at 0.
    /// </summary>
    private async Task InitDiagramDiameter()
    {
      await QueuedTask.Run(() =>
      {
        var diagramDiameter = InitialValue("DiagramDiameter", default(Double?));
        var diameterUnits = InitialValue("DiameterUnits", default(ArcGIS.Core.Geometry.LinearUnit));
        var diameterDisplayUnitPECode = 0;
        if (diameterUnits != null)
        {
          // Maps the stored unit's factory code to a display unit so the control can show the
          // matching unit choice.
          var du = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(diameterUnits.FactoryCode);
          if (du != null)
            diameterDisplayUnitPECode = du.PECode;
        }
        _DiagramDiameter = new MultiUnitValue()
        {
          Value = (diagramDiameter == null || !diagramDiameter.HasValue) ? 0.0 : diagramDiameter.Value,
          UnitType = UnitType.Linear,
          PECode = diameterDisplayUnitPECode
        };
      }); // QueuedTask.Run

      // Raised after the queued task returns, so the view is told once the field has been
      // replaced.
      this.NotifyPropertyChanged(() => DiagramDiameter);
    }
    /// <summary>
    /// Writes one named value to the elements and commits it with an undo label built from the
    /// panel's Name. Callers do not await the returned task.
    /// </summary>
    private async Task SaveChanges<T>(string propertyName, T value)
    {
      if (value == null) { return; }
      var name = Name;
      WriteValue<T>(propertyName, value);
      await CommitAsync($"Update Aviation North Arrow: {name}");
    }
    internal override void Dispose()
    {
    }
  }
}
