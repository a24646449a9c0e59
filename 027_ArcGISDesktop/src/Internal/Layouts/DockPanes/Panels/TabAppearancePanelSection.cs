/*
 * Drives the tab grid line settings in a grid panel: it gathers values from the selected tab grid
 * lines, shows them, and sends user edits back to the view model. ResetSectionValues starts a
 * collection pass and sets _initializing. SetComponentValuesAsync then runs once per component and
 * merges that component's northing line into the *Val accumulators, where null or -1 marks mixed
 * values. FinalizeSectionValues copies the accumulators into the bound properties and clears
 * _initializing, so later setter calls reach the view model. Refresh reloads the tab symbols from
 * the selected easting lines when the grid changes from outside.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.Events;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class TabAppearancePanelSection : PanelSection
  {
    #region constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TabAppearancePanelSection" /> class.
    /// </summary>
    public TabAppearancePanelSection(GridPanelVMBase vm) : base(Properties.Resources.Tabs, vm)
    {
      // Each command simply routes to OnSymbol1 or OnSymbol2.
      Symbol1Cmd = new RelayCommand(() => OnSymbol1(), true);
      Symbol2Cmd = new RelayCommand(() => OnSymbol2(), true);
    }

    #endregion constructors

    #region properties

    #region Visibility

    #region ContiguousVisible

    /// <summary>
    /// Starts true but is recomputed on every ResetSectionValues from whether all selected lines
    /// are contiguous tabs.
    /// </summary>
    private bool _contiguousVisible = true;

    public bool ContiguousVisible
    {
      get
      {
        return _contiguousVisible;
      }

      set
      {
        SetProperty(ref _contiguousVisible, value, () => ContiguousVisible);
      }
    }

    #endregion ContiguousVisible

    #region CondensedVisible

    private bool _condensedVisible;

    public bool CondensedVisible
    {
      get
      {
        return _condensedVisible;
      }

      set
      {
        SetProperty(ref _condensedVisible, value, () => CondensedVisible);
      }
    }

    #endregion CondensedVisible

    #endregion Visibility

    #region Tab Appearance

    #region TypeSelectedIndex

    /// <summary>
    /// _isContiguous and _isCondensed become true only when every selected line is that tab
    /// subtype; they drive visibility, TabWidthEnabled and whether FinalizeSectionValues touches
    /// TabWidth.
    /// </summary>
    private bool _isContiguous = true;
    private bool _isCondensed = false;
    /// <summary>
    /// _typeSelectedIndex is the displayed combined index, and _typeSelectedIndexVal is the value
    /// being accumulated during a collection pass; -1 means no common type.
    /// </summary>
    private int _typeSelectedIndex = -1;
    private int _typeSelectedIndexVal = -1;
    /// <summary>
    /// Indices 0 to 2 are contiguous styles and 3 to 5 are condensed styles; TypeSelectedIndex
    /// splits on c_squaredTypeIndex, so this ordering must be kept.
    /// </summary>
    private const int c_contiguousTypeIndex = 0;
    private const int c_roundedTypeIndex = 1;
    private const int c_squaredTypeIndex = 2;
    private const int c_rectangleTypeIndex = 3;
    private const int c_circleTypeIndex = 4;
    private const int c_roundedRectangleTypeIndex = 5;

    /// <summary>
    /// Any index outside 0 to 2 falls back to Square, for example 4 gives Square.
    /// </summary>
    private ContiguousTabType ToContiguousTabType(int index)
    {
      ContiguousTabType tabType = ContiguousTabType.Square;

      switch (index)
      {
        case c_contiguousTypeIndex:
          tabType = ContiguousTabType.Square;
          break;

        case c_roundedTypeIndex:
          tabType = ContiguousTabType.Rounded;
          break;

        case c_squaredTypeIndex:
          tabType = ContiguousTabType.Notched;
          break;
      }

      return tabType;
    }

    /// <summary>
    /// Returns -1 for any enum value not listed, which shows as no selection.
    /// </summary>
    private int FromContiguousTabType(ContiguousTabType tabType)
    {
      int index = -1;

      switch (tabType)
      {
        case ContiguousTabType.Square:
          index = c_contiguousTypeIndex;
          break;

        case ContiguousTabType.Rounded:
          index = c_roundedTypeIndex;
          break;

        case ContiguousTabType.Notched:
          index = c_squaredTypeIndex;
          break;
      }

      return index;
    }

    /// <summary>
    /// An index outside 3 to 5 falls back to SquareOpen, for example 1 gives SquareOpen.
    /// </summary>
    private CondensedTabType ToCondensedTabType(int index)
    {
      CondensedTabType tabType = CondensedTabType.SquareOpen;

      switch (index)
      {
        case c_rectangleTypeIndex:
          tabType = CondensedTabType.SquareOpen;
          break;

        case c_circleTypeIndex:
          tabType = CondensedTabType.Round;
          break;

        case c_roundedRectangleTypeIndex:
          tabType = CondensedTabType.Open;
          break;
      }

      return tabType;
    }

    /// <summary>
    /// Returns -1 for any enum value not listed.
    /// </summary>
    private int FromCondensedTabType(CondensedTabType tabType)
    {
      int index = -1;

      switch (tabType)
      {
        case CondensedTabType.SquareOpen:
          index = c_rectangleTypeIndex;
          break;

        case CondensedTabType.Round:
          index = c_circleTypeIndex;
          break;

        case CondensedTabType.Open:
          index = c_roundedRectangleTypeIndex;
          break;
      }

      return index;
    }

    /// <summary>
    /// Pushes a change to the view model only when the value actually changed and no collection
    /// pass is running. The contiguous branch clears the condensed type, and the condensed branch
    /// clears the contiguous type. Example: height 12, width 20, the user picks index 4 (circle),
    /// so width becomes 12 and 12 is sent with the Round type.
    /// </summary>
    public int TypeSelectedIndex
    {
      get
      {
        return _typeSelectedIndex;
      }

      set
      {
        if (SetProperty(ref _typeSelectedIndex, value, () => TypeSelectedIndex))
        {
          if (!_initializing)
          {
            // TabWidthEnabled depends on the selected index, so its binding must be told to
            // re-evaluate.
            NotifyPropertyChanged("TabWidthEnabled");

            if (_typeSelectedIndex <= c_squaredTypeIndex)
            {
              _contiguousTabType = ToContiguousTabType(_typeSelectedIndex);
              _condensedTabType = null;
              _vm?.SetContiguousTabTypeAsync(_contiguousTabType.Value);
            }
            else
            {
              _contiguousTabType = null;
              _condensedTabType = ToCondensedTabType(_typeSelectedIndex);

              // A condensed tab needs a width; when none was collected, the height is used as the
              // starting width.
              if (!_tabWidth.HasValue)
                _tabWidth = _tabHeight;

              if (_typeSelectedIndex == c_circleTypeIndex)
                _tabWidth = _tabHeight;

              // _tabWidth was assigned directly rather than through the property, so the
              // notification is raised by hand.
              NotifyPropertyChanged("TabWidth");

              _vm?.SetCondensedTabTypeAsync(_condensedTabType.Value, _tabWidth);
            }
          }
        }
      }
    }

    #endregion TypeSelectedIndex

    #region AlternatingSymbols

    /// <summary>
    /// null means the selected components disagree; a null value is shown but never sent to the
    /// view model.
    /// </summary>
    private bool? _alternatingSymbols = false;
    private bool? _alternatingSymbolsVal = false;

    public bool? AlternatingSymbols
    {
      get
      {
        return _alternatingSymbols;
      }

      set
      {
        if (SetProperty(ref _alternatingSymbols, value, () => AlternatingSymbols))
        {
          if (!_initializing && _alternatingSymbols != null)
            _vm?.SetAlternatingSymbolsAsync(_alternatingSymbols.Value);
        }
      }
    }

    #endregion AlternatingSymbols

    #region Symbol1

    private CIMSymbolReference _symbol1;
    private CIMSymbolReference _symbol1Val;

    public CIMSymbolReference Symbol1
    {
      get
      {
        return _symbol1;
      }

      set
      {
        // When the value is unchanged or a collection pass is running, a change notification is
        // still raised so the binding redraws the symbol preview.
        if (SetProperty(ref _symbol1, value, () => Symbol1) && !_initializing)
        {
          _vm?.SetTabSymbolAsync(_symbol1);
        }
        else
          NotifyPropertyChanged("Symbol1");
      }
    }

    #endregion Symbol1

    #region Symbol2

    private CIMSymbolReference _symbol2;
    private CIMSymbolReference _symbol2Val;

    public CIMSymbolReference Symbol2
    {
      get
      {
        return _symbol2;
      }

      set
      {
        // Same pattern as Symbol1 but for the alternating symbol.
        if (SetProperty(ref _symbol2, value, () => Symbol2) && !_initializing)
        {
          _vm?.SetTabAltSymbolAsync(_symbol2);
        }
        else
          NotifyPropertyChanged("Symbol2");
      }
    }

    #endregion Symbol2

    #region TabHeight

    /// <summary>
    /// Defaults to 0; null marks mixed heights and is never sent to the view model.
    /// </summary>
    private double? _tabHeight = 0;
    private double? _tabHeightVal = 0;

    public double? TabHeight
    {
      get
      {
        return _tabHeight;
      }

      set
      {
        // The value != null check keeps a mixed (null) height from being written back.
        if (SetProperty(ref _tabHeight, value, () => TabHeight) && !_initializing && value != null)
        {
          _vm?.SetTabHeightAsync(_tabHeight.Value);
        }
      }
    }

    #endregion TabHeight

    #region TabWidth

    private double? _tabWidth;
    private double? _tabWidthVal = 0;
    /// <summary>
    /// Used only in FinalizeSectionValues, to set TabHeight and TabWidth together.
    /// </summary>
    private object _lockObj = new object();

    public double? TabWidth
    {
      get
      {
        return _tabWidth;
      }

      set
      {
        if (SetProperty(ref _tabWidth, value, () => TabWidth) && !_initializing && value != null)
        {
          _vm?.SetTabWidthAsync(_tabWidth.Value);
        }
      }
    }

    /// <summary>
    /// Identify the grid line type - there are multiple CIM types that represent Tabs.
    /// </summary>
    /// <param name="gridLine"></param>
    /// <returns></returns>
    private int TabStyleIndex(CIMGridLine gridLine)
    {
      // Returns -1 when the line is neither a contiguous nor a condensed tab line.
      CIMContiguousTabGridLine contiguousTab = gridLine as CIMContiguousTabGridLine;
      CIMCondensedTabGridLine condensedTab = gridLine as CIMCondensedTabGridLine;
      int index = -1;

      if (contiguousTab != null)
      {
        index = FromContiguousTabType(contiguousTab.ContiguousTab);
      }
      else if (condensedTab != null)
      {
        index = FromCondensedTabType(condensedTab.CondensedTab);
      }

      return index;
    }

    #endregion TabWidth

    #region Symbol Commands

    public RelayCommand Symbol1Cmd { get; private set; }

    internal void OnSymbol1()
    {
      // A space is prepended to the resource label before it is passed on; then the current symbol
      // is published in a RefreshSymbolEvent.
      _vm?.OnSymbolClicked(" " + Properties.Resources.Symbol1);

      RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(Symbol1));
    }

    public RelayCommand Symbol2Cmd { get; private set; }

    internal void OnSymbol2()
    {
      _vm?.OnSymbolClicked(" " + Properties.Resources.Symbol2);

      RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(Symbol2));
    }

    #endregion Symbol Commands

    /// <summary>
    /// Width is editable only when every selected line is a condensed tab and the type is not
    /// circle, because a circle's width is tied to its height.
    /// </summary>
    public bool TabWidthEnabled
    {
      get
      {
        return _isCondensed && _typeSelectedIndex != c_circleTypeIndex;
      }
    }

    #endregion Tab Appearance

    #endregion properties

    #region internal methods

    internal override void ResetSectionValues(GridComponentManager mgr)
    {
      base.ResetSectionValues(mgr);

      // Stays true until FinalizeSectionValues, so property assignments made during collection do
      // not reach the view model.
      _initializing = true;

      // is this section visible - all tick lines must be the same CIM type to be visible!
      bool bVal1 = true;
      bool bVal2 = true;
      bool bVal3 = true;

      // The selected indices index into this array, so they must come from the same manager.
      CIMGridLine[] gridlines = mgr.GridLines.ToArray();
      var indices = mgr.SelectedGridLines();
      // With no selected lines, all three flags stay true.
      foreach (int index in indices)
      {
        bVal1 = bVal1 && (gridlines[index] is CIMTabGridLine);
        bVal2 = bVal2 && (gridlines[index] is CIMContiguousTabGridLine);
        bVal3 = bVal3 && (gridlines[index] is CIMCondensedTabGridLine);
      }

      Visible = bVal1;
      _isContiguous = bVal2;
      _isCondensed = bVal3;

      ContiguousVisible = _isContiguous;
      CondensedVisible = _isCondensed;

      // identifies the type of tab (ordered contiguousTopRounded, contiguousTopSquare, contiguousTopSquareNotched,
      // condensedTopRectangle, condensedTopCircle, condensedTopRoundedRectangle)
      _typeSelectedIndexVal = -1;

      // whether or not to alternate the tab symbol
      _alternatingSymbolsVal = null;

      // tab symbols
      _symbol1Val = null;
      _symbol2Val = null;

      // tab sizes
      _tabHeightVal = null;
      // When every selected line is contiguous, the earlier width accumulator is left as it was;
      // otherwise it is cleared.
      if (!bVal2)
        _tabWidthVal = null;

      // Tells the next SetComponentValuesAsync call to seed the accumulators instead of comparing
      // against them.
      _firstComponent = true;
    }

    private bool _firstComponent = false;
    private bool _initializing = false;
    private ContiguousTabType? _contiguousTabType;
    private CondensedTabType? _condensedTabType;

    /// <summary>
    /// Only the northing line is read. The first component seeds every accumulator, and each later
    /// component clears any accumulator whose value differs. When the view model reports a single
    /// selected component, every call reseeds the accumulators, so the last call wins.
    /// </summary>
    internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
    {
      base.SetComponentValuesAsync(northing, easting, elementType);

      // update the section display (e.g. display items that are shared in this section but not across sections)
      if (!Visible)
        return;

      // assume that tab settings are the same for the northing and easting lines

      // update the display settings with those of the northing line
      CIMTabGridLine northingTab = northing as CIMTabGridLine;

      if (northingTab == null)
        return; // unexpected!

      // store the type index
      int northingIndex = TabStyleIndex(northing);

      // for Width categorization
      CIMCondensedTabGridLine northingCondensedTab = northing as CIMCondensedTabGridLine;

      if (_firstComponent || (_vm?.SingleComponentSelected ?? false))
      {
        _alternatingSymbolsVal = northingTab.AlternatingSymbols;
        _tabHeightVal = northingTab.Height;
        // A round tab's width is not recorded because it always mirrors the height.
        if ((northingCondensedTab is not null) && (northingCondensedTab.CondensedTab != CondensedTabType.Round))
          _tabWidthVal = northingCondensedTab.Width;

        _typeSelectedIndexVal = northingIndex;
        _symbol1Val = northing.Symbol;
        _symbol2Val = northingTab.AlternatingSymbol;

        _firstComponent = false;
      }
      else
      {
        // compare the values in this component to the earlier ones...set value to null if different

        // tab type
        if (_typeSelectedIndexVal != northingIndex)
          _typeSelectedIndexVal = -1;

        // whether or not to alternate symbol
        if (!northingTab.AlternatingSymbols.Equals(_alternatingSymbolsVal))
          _alternatingSymbolsVal = null;

        if (!northingTab.Height.Equals(_tabHeightVal))
          _tabHeightVal = null;

        if ((northingCondensedTab is not null) && (northingCondensedTab.CondensedTab != CondensedTabType.Round))
        {
          if (!northingCondensedTab.Width.Equals(_tabWidthVal))
            _tabWidthVal = null;
        }

        if (!Equals(northing.Symbol, _symbol1Val))
          _symbol1Val = null;

        // A component without an alternating symbol never clears the accumulated one.
        if ((northingTab.AlternatingSymbol != null) && !northingTab.AlternatingSymbol.Equals(_symbol2Val))
          _symbol2Val = null;
      }
    }

    internal override void FinalizeSectionValues()
    {
      base.FinalizeSectionValues();

      // These assignments happen while _initializing is still true, so the setters only update and
      // notify the display.
      AlternatingSymbols = _alternatingSymbolsVal;

      Symbol1 = _symbol1Val;
      Symbol2 = _symbol2Val;

      // Must run before the width assignment below, which checks the updated _typeSelectedIndex.
      TypeSelectedIndex = _typeSelectedIndexVal;

      lock (_lockObj)
      {
        TabHeight = _tabHeightVal;

        if (_isCondensed)
          TabWidth = (_typeSelectedIndex == c_circleTypeIndex) ? _tabHeightVal : _tabWidthVal;
      }

      NotifyPropertyChanged("TabWidthEnabled");
      NotifyPropertyChanged("Symbol1");
      NotifyPropertyChanged("Symbol2");

      // From here on, setter changes are sent to the view model.
      _initializing = false;
    }

    #endregion internal methods

    #region Handle external changes to display

    /// <summary>
    /// Refresh the section in response to changes in display from external sources
    /// </summary>
    /// <param name="mapGrid"></param>
    internal override void Refresh(CIMMapGrid mapGrid)
    {
      base.Refresh(mapGrid);

      // check for the right kind of grid
      CIMReferenceGrid refGrid = mapGrid as CIMReferenceGrid;
      CIMCustomGrid cstGrid = mapGrid as CIMCustomGrid;
      if ((refGrid == null) && (cstGrid == null))
        return;

      // get whatever grid lines the panel deems visible
      var selection = _vm?.ComponentsPanelModel.ComponentManager?.SelectedGridLines();

      if (selection == null)
        return;

      // update
      for (int index = 0; index < ((refGrid != null) ? refGrid.GridLines?.Length : cstGrid.GridLines?.Length); ++index)
      {
        if (selection.Contains(index))
        {
          // only care about easting lines...
          CIMTabGridLine tab = (refGrid != null) ? refGrid.GridLines[index] as CIMTabGridLine :
                                                    cstGrid.GridLines[index] as CIMTabGridLine;
          // When several selected easting tab lines match, the last one's symbols remain. Because
          // _initializing may be false here, a changed symbol is also sent to the view model.
          if ((tab != null) && (tab.GridLineOrientation == GridLineOrientation.Easting))
          {
            // Patterns
            Symbol1 = tab.Symbol;
            Symbol2 = tab.AlternatingSymbol;
          }
        }
      }

      NotifyPropertyChanged("TabWidthEnabled");
      NotifyPropertyChanged("Symbol1");
      NotifyPropertyChanged("Symbol2");

      // these properties are not bound to anything, so force them to null
      bool wasInitializing = _initializing;
      // _initializing is set so these temporary assignments are not sent to the view model.
      // Assigning a new reference and then null forces a real change, so the binding clears even
      // though the value was already null. The earlier flag is then restored.
      _initializing = true;
      if (Symbol1 == null)
      {
        Symbol1 = new CIMSymbolReference();
        Symbol1 = null;
      }
      if (Symbol2 == null)
      {
        Symbol2 = new CIMSymbolReference();
        Symbol2 = null;
      }
      _initializing = wasInitializing;
    }

    #endregion Handle external changes to display
  }
}
