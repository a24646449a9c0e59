using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;
using util = ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// The label schemes of a reference grid's labels: the scheme of its columns (the labels of the
  /// north-south lines) and of its rows (the labels of the east-west lines), a character or a digit
  /// sequence or a custom list. A scheme chosen is written to the labels' templates with as many
  /// values as the grid has columns or rows.
  /// </summary>
  internal class ReferenceGridLabelSchemesPanelSection : PanelSection
  {
    private LabelScheme _columnScheme;
    private LabelScheme _rowScheme;
    private string _columnSchemeVal;
    private string _rowSchemeVal;
    private bool _firstComponent = true;
    private bool _initializing = false;

    public ReferenceGridLabelSchemesPanelSection(GridPanelVMBase vm)
      : base(Properties.Resources.LabelSchemes, vm)
    {
      Schemes.Add(new CharacterScheme());
      Schemes.Add(new IntegerScheme());
    }

    public ObservableCollection<LabelScheme> Schemes { get; } = new ObservableCollection<LabelScheme>();

    public LabelScheme ColumnScheme
    {
      get => _columnScheme;
      set
      {
        if (SetProperty(ref _columnScheme, value, () => ColumnScheme) && !_initializing && value != null)
          ApplyScheme(value, GridLineOrientation.NorthSouth);
      }
    }

    public LabelScheme RowScheme
    {
      get => _rowScheme;
      set
      {
        if (SetProperty(ref _rowScheme, value, () => RowScheme) && !_initializing && value != null)
          ApplyScheme(value, GridLineOrientation.EastWest);
      }
    }

    private void ApplyScheme(LabelScheme scheme, GridLineOrientation orientation)
    {
      var options = _vm?.OptionsPanelModel as ReferenceGridOptionsPanelVM;
      int? count = orientation == GridLineOrientation.NorthSouth ? options?.ColumnCount : options?.RowCount;
      (_vm as ReferenceGridPanelVM)?.SetLabelSchemeAsync(scheme.Name, scheme.GetSequence(count ?? 0), orientation);
    }

    internal override void ResetSectionValues(GridComponentManager mgr)
    {
      _initializing = true;
      // Only reference grid label components alone show their schemes.
      var types = mgr.GetSelectedComponentTypes();
      Visible = types.Contains(GridElementType.Label) && types.Count == 1;
      _columnSchemeVal = null;
      _rowSchemeVal = null;
      _firstComponent = true;
    }

    internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
    {
      if (!Visible || elementType != GridElementType.Label)
        return;

      string column = SchemeName(northing?.GridLineOrientation == GridLineOrientation.NorthSouth ? northing : easting);
      string row = SchemeName(northing?.GridLineOrientation == GridLineOrientation.EastWest ? northing : easting);
      // The first component seeds the names; a later one that differs leaves the name empty (mixed).
      if (_firstComponent)
      {
        _columnSchemeVal = column;
        _rowSchemeVal = row;
        _firstComponent = false;
      }
      else
      {
        if (_columnSchemeVal != column)
          _columnSchemeVal = "";
        if (_rowSchemeVal != row)
          _rowSchemeVal = "";
      }
    }

    private static string SchemeName(CIMGridLine line)
      => (line?.FromTick?.GridEndpoint?.GridLabelTemplate as CIMReferenceGridLabelTemplate)?.Name;

    internal override void FinalizeSectionValues()
    {
      if (Visible)
      {
        ColumnScheme = FindOrAddScheme(_columnSchemeVal);
        RowScheme = FindOrAddScheme(_rowSchemeVal);
      }
      _initializing = false;
    }

    /// <summary>The scheme of a template's name; a name that no scheme has is a custom scheme, added to the list.</summary>
    private LabelScheme FindOrAddScheme(string name)
    {
      if (string.IsNullOrEmpty(name))
        return null;
      var scheme = Schemes.FirstOrDefault(s => s.Name == name);
      if (scheme == null)
      {
        scheme = new CustomScheme(name);
        Schemes.Add(scheme);
      }
      return scheme;
    }
  }

  /// <summary>
  /// The appearance of a reference grid's labels: their text symbol and their offset from the
  /// grid's edge, shown when the selected components are reference grid labels alone.
  /// </summary>
  internal class ReferenceGridLabelAppearancePanelSection : PanelSection
  {
    private CIMSymbolReference _labelSymbol;
    private double? _labelOffset;
    private CIMSymbolReference _labelSymbolVal;
    private double? _labelOffsetVal;
    private bool _firstComponent = true;
    private bool _initializing = false;

    public ReferenceGridLabelAppearancePanelSection(GridPanelVMBase vm)
      : base(Properties.Resources.Appearance, vm)
    {
    }

    public CIMSymbolReference LabelSymbol
    {
      get => _labelSymbol;
      set
      {
        if (SetProperty(ref _labelSymbol, value, () => LabelSymbol) && !_initializing)
          _vm?.SetLabelSymbolAsync(_labelSymbol);
      }
    }

    public double? LabelOffset
    {
      get => _labelOffset;
      set
      {
        // A null offset means mixed and is not sent to the view model.
        if (SetProperty(ref _labelOffset, value, () => LabelOffset) && !_initializing && value.HasValue)
          _vm?.SetLabelOffsetAsync(value.Value);
      }
    }

    internal override void ResetSectionValues(GridComponentManager mgr)
    {
      _initializing = true;
      var types = mgr.GetSelectedComponentTypes();
      Visible = types.Contains(GridElementType.Label) && types.Count == 1;
      _labelSymbolVal = null;
      _labelOffsetVal = null;
      _firstComponent = true;
    }

    internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
    {
      if (!Visible || elementType != GridElementType.Label || northing?.FromTick?.GridEndpoint == null)
        return;

      var symbol = (northing.FromTick.GridEndpoint.GridLabelTemplate as CIMReferenceGridLabelTemplate)?.Symbol;
      double offset = northing.FromTick.GridEndpoint.Offset;
      if (_firstComponent)
      {
        _labelSymbolVal = symbol;
        _labelOffsetVal = offset;
        _firstComponent = false;
      }
      else
      {
        if (symbol == null || !symbol.Equals(_labelSymbolVal))
          _labelSymbolVal = null;
        if (!offset.Equals(_labelOffsetVal))
          _labelOffsetVal = null;
      }
    }

    internal override async void FinalizeSectionValues()
    {
      if (Visible)
      {
        LabelOffset = _labelOffsetVal;
        LabelSymbol = _labelSymbolVal == null ? null : await util.Util.CloneCIMObjectAsync(_labelSymbolVal);
      }
      _initializing = false;
    }
  }
}
