/*
 * Lets a properties panel show and edit the options of the legend items selected in a layout, or
 * of a legend style. Query reads the current values from the selected parts into nullable backing
 * fields, works out which options apply from the items' layers, and raises property-changed
 * notifications for each bound property. Most setters store the new value and then call Commit,
 * which writes it into the parts and commits them through the base class as one undoable
 * operation. Create builds the commands and fallback line symbols, and Dispose disconnects the
 * commands, so Create has to run before the view binds to them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal partial class LegendItemPanelVM : ElementPartPanelVMBase, System.ComponentModel.IDataErrorInfo
  {
    /// <summary>
    /// Used by Query in a using block to hide every part named "&lt;default&gt;" from _parts while
    /// values are read, then put the full array back on Dispose. When there is exactly one part,
    /// nothing is hidden, even if that part is the default item. Example: parts [&lt;default&gt;,
    /// A, B] become [A, B] inside the block and [&lt;default&gt;, A, B] again afterwards. A null
    /// _parts stays null.
    /// </summary>
    internal class TemporarilyRemoveDefaultItem : IDisposable
    {
      LegendItemPanelVM _vm;
      private object[]? _originalParts;

      internal TemporarilyRemoveDefaultItem(LegendItemPanelVM vm)
      {
        _vm = vm;
        // ToArray takes a snapshot, so the original parts can be restored after _parts has been
        // replaced by the filtered array.
        _originalParts = _vm._parts?.ToArray();
        if (_originalParts?.Count() != 1)
          _vm._parts = _originalParts?.Where(p => (p as CIMLegendItem)?.Name != "<default>").ToArray();
      }

      void IDisposable.Dispose()
      {
        _vm._parts = _originalParts;
      }
    }
    /// <summary>
    /// Only the layout's selected parts that are legend items count. The result is null when the
    /// container is not a Layout.
    /// </summary>
    protected override object?[]? SelectedParts => (_container as Layout)?.SelectedElementParts?.OfType<CIMLegendItem>().ToArray();

    internal override string Caption => ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendItemOptions;

    #region Commands
    /// <summary>
    /// Runs as async void, and the commands are created before the first await, so they exist as
    /// soon as Create returns. The default line symbols can arrive later.
    /// </summary>
    internal override async void Create()
    {
      this.CountPrefixCmd = new RelayCommand(() => OnCountPrefixEnter(), true);
      this.CountSuffixCmd = new RelayCommand(() => OnCountSuffixEnter(), true);
      this.LeaderSymbolCmd = new RelayCommand(() => OnLeaderSymbol(), true);
      this.OutlineSymbolCmd = new RelayCommand(() => OnOutlineSymbol(), true);

      // symbols to use when links and borders are unchecked
      if(LeaderSymbol == null && LayoutsModule.InsertDefaults != null)
        LeaderSymbol = await LayoutsModule.InsertDefaults.GetDefaultLineSymbolAsync();

      if(OutlineSymbol == null && LayoutsModule.InsertDefaults != null)
        OutlineSymbol = await LayoutsModule.InsertDefaults.GetDefaultLineSymbolAsync();
    }
    /// <summary>
    /// Disconnects each command and sets it to null. The null checks make a second call do nothing.
    /// </summary>
    internal override void Dispose()
    {
      if (this.CountPrefixCmd != null)
      {
        this.CountPrefixCmd.Disconnect();
        this.CountPrefixCmd = null;
      }

      if (this.CountSuffixCmd != null)
      {
        this.CountSuffixCmd.Disconnect();
        this.CountSuffixCmd = null;
      }

      if (this.LeaderSymbolCmd != null)
      {
        this.LeaderSymbolCmd.Disconnect();
        this.LeaderSymbolCmd = null;
      }

      if (this.OutlineSymbolCmd != null)
      {
        this.OutlineSymbolCmd.Disconnect();
        this.OutlineSymbolCmd = null;
      }
    }
    #endregion

    #region Member vars
    /// <summary>
    /// Set by Query from the container's selected element and used for the type-combo properties.
    /// </summary>
    private Legend? _legend;
    private LegendItemTypeProperties? _typeComboProperties;
    private bool? _showGroupLayerName;
    private bool? _showLayerName;
    private bool? _showHeadings;
    private bool? _showLabels;
    private bool? _showDescriptions;
    private bool? _newColumn;
    private LegendKeepTogetherOption? _keepTogetherOption;
    /// <summary>
    /// Cache of the arrangement type for which ArrangementItems was built. It starts at Unknown,
    /// the enum's first value, so while the type stays Unknown the list is never built and
    /// ArrangementItems stays null.
    /// </summary>
    private ArrangementType _lastArrangementType;
    private LegendArrangementItem? _selectedArrangementItem;
    private double? _patchWidth;
    private double? _patchHeight;
    private bool? _scaleToPatch;
    private bool? _autoVisibility;
    private bool? _useMapSeriesShape;
    private bool? _showCounts;
    private string? _countPrefix;
    private string? _countSuffix;
    private bool? _showThousandsSeparatorInCount;
    private bool? _showLeader;
    private double? _leaderLength;
    /// <summary>
    /// Symbol applied to the leader when ShowLeader is turned on. Query only overwrites it when the
    /// parts carry a line symbol, so turning the leader off and on again reapplies the last known
    /// symbol.
    /// </summary>
    public CIMSymbolReference? LeaderSymbol;
    private HorizontalAlignment? _horizontalPatchAlignment;
    private VerticalAlignment? _verticalPatchAlignment;
    private double? _angleAbove;
    private double? _angleBelow;
    private bool? _autoLayout;
    private bool? _labelEnds;
    private bool? _showOutlines;
    /// <summary>
    /// Outline symbol shown for nested items. Query reloads it from the elements' "outline"
    /// subelement each time all parts are nested items.
    /// </summary>
    public CIMSymbolReference? OutlineSymbol;
    /// <summary>
    /// The same collection instance is kept for the view model's life. InitGroupFilter replaces its
    /// contents in place, so bindings to LegendGroups never need a new source.
    /// </summary>
    private ObservableCollection<LegendGroupItem> _legendGroups = new ObservableCollection<LegendGroupItem>();
    /// <summary>
    /// Set by QueryLayersAsync only when the selection resolves to exactly one layer with more than
    /// one legend group. It drives IsGroupFilterVisible and the groups InitGroupFilter lists.
    /// </summary>
    private ArcGIS.Desktop.Mapping.Layer? _legendGroupLayer;
    /// <summary>
    /// Built once on the first Query with three entries. Later queries only refresh the existing
    /// entries.
    /// </summary>
    private ObservableCollection<LegendIndentItem>? _indents;
    #endregion

    #region Properties

    #region ItemGroup

    /// <summary>
    /// InitGroupFilter uses this to decide whether the group list really changed. Two items match
    /// when their Text and IsVisible match. A null on either side never matches, even two nulls.
    /// </summary>
    internal class LegendGroupItemComparer : IEqualityComparer<LegendGroupItem>
    {
      public bool Equals(LegendGroupItem? x, LegendGroupItem? y)
      {
        if (x is null || y is null)
          return false;
        return x.Text == y.Text && x.IsVisible == y.IsVisible;
      }

      public int GetHashCode(LegendGroupItem? obj)
      {
        if (obj is null)
          return 0;

        int hashText = obj.Text == null ? 0 : obj.Text.GetHashCode();
        int hashVisible = obj.IsVisible.GetHashCode();
        // XOR of the two hashes, so items that Equals treats as equal also get equal hashes.
        return hashText ^ hashVisible;
      }
    }
    #endregion

    /// <summary>
    /// Does nothing unless a style is being edited or at least one element is selected. The order
    /// matters: QueryLayersAsync sets the enabling flags and _legendGroupLayer that InitGroupFilter
    /// uses later, and _typeComboProperties must exist before InitArrangementItems, because
    /// GetArrangementType reads it. All reads run inside the using, so with several parts selected
    /// the default item does not take part.
    /// </summary>
    override internal async System.Threading.Tasks.Task Query()
    {
      if (IsStyle || _elements != null && _elements.Length >= 1)
      {
        await base.Query();

        _legend = ((_container as IElementContainerInternal)?.SelectedElement as Legend);

        using (new TemporarilyRemoveDefaultItem(this))
        {
          await QueryLayersAsync();

          NotifyPropertyChanged("SupportsDynamicLegends");
          NotifyPropertyChanged("SupportsFeatureCounts");
          NotifyPropertyChanged("IsShowGroupLayerNameEnabled");
          NotifyPropertyChanged("IsShowHeadingsEnabled");
          NotifyPropertyChanged("IsShowDescriptionsEnabled");

          CIMLegendItem? legendItem = _parts?.Count() == 1 ? _parts?.FirstOrDefault() as CIMLegendItem : null;
          if (legendItem != null)
          {
            Map? map = _legend?.Map;
            var layer = map?.FindLayer(legendItem.Layer, true);
          }

          // Built from the filtered parts. Every Supports* and Is*Selected property below reads
          // it, so those notifications follow its creation.
          _typeComboProperties = new LegendItemTypeProperties(_legend, _parts?.Cast<CIMLegendItem>(), _isStyle);
          NotifyPropertyChanged("TypeComboProperties");
          NotifyPropertyChanged("SupportsPatchSizing");
          NotifyPropertyChanged("SupportsPatchScaling");
          NotifyPropertyChanged("ShowSizing");
          NotifyPropertyChanged("SupportsArrangement");

          _showGroupLayerName = InitialValue<bool?>("ShowGroupLayerName");
          NotifyPropertyChanged("ShowGroupLayerName");

          _showLayerName = InitialValue<bool?>("ShowLayerName");
          NotifyPropertyChanged("ShowLayerName");

          _showHeadings = InitialValue<bool?>("ShowHeading");
          NotifyPropertyChanged("ShowHeadings");

          _showLabels = InitialValue<bool?>("ShowLabels");
          NotifyPropertyChanged("ShowLabels");

          _showDescriptions = InitialValue<bool?>("ShowDescription");
          NotifyPropertyChanged("ShowDescriptions");

          // Rebuilds the list only when the arrangement type changed since the last Query.
          InitArrangementItems();
          NotifyPropertyChanged("ArrangementItems");

          var arrangement = InitialValue<LegendItemArrangement>("Arrangement", (LegendItemArrangement)(-1));
          // When no listed item carries the arrangement read, or ArrangementItems is null, the
          // selection becomes null. The field is set directly, so nothing is committed here.
          _selectedArrangementItem = ArrangementItems?.FirstOrDefault(i => i.Arrangement == arrangement);

          NotifyPropertyChanged("SelectedArrangementItem");

          _newColumn = InitialValue<bool?>("NewColumn");

          NotifyPropertyChanged("NewColumn");
          NotifyPropertyChanged("IsNewColumnEnabled");

          _keepTogetherOption = InitialValue<LegendKeepTogetherOption?>("KeepTogetherOption", LegendKeepTogetherOption.None);

          NotifyPropertyChanged("KeepTogetherOption");
          NotifyPropertyChanged("KeepTogether");

          // A stored width of 0 is shown as the legend's default width, and the PatchWidth setter
          // reverses this. Example: with a default of 24, a stored 0 shows 24, and entering 24
          // later commits 0 again.
          _patchWidth = InitialValue<double?>("PatchWidth");
          if (_patchWidth == 0)
            _patchWidth = DefaultPatchWidth;
          NotifyPropertyChanged("PatchWidth");

          // Same rule as the width, using the legend's default patch height.
          _patchHeight = InitialValue<double?>("PatchHeight");
          if (_patchHeight == 0)
            _patchHeight = DefaultPatchHeight;
          NotifyPropertyChanged("PatchHeight");

          _scaleToPatch = InitialValue<bool?>("ScaleToPatch", false);

          NotifyPropertyChanged("ScaleToPatch");

          _autoVisibility = InitialValue<bool?>("AutoVisibility");

          NotifyPropertyChanged("AutoVisibility");

          _useMapSeriesShape = InitialValue<bool?>("UseMapSeriesShape");

          NotifyPropertyChanged("UseMapSeriesShape");
          NotifyPropertyChanged("UseMapSeriesShapeCaption");

          _showCounts = InitialValue<bool?>("ShowCounts");

          NotifyPropertyChanged("ShowCounts");
          NotifyPropertyChanged("IsUseMapSeriesShapeVisible");

          _countPrefix = InitialValue<string?>("CountPrefix");

          NotifyPropertyChanged("CountPrefix");

          _countSuffix = InitialValue<string?>("CountSuffix");

          NotifyPropertyChanged("CountSuffix");

          // Read from each selected item's count format rather than through InitialValue, because
          // the separator flag sits inside the CountFormat object.
          _showThousandsSeparatorInCount = InitialUseSeparator();

          NotifyPropertyChanged("ShowThousandsSeparatorInCount");
          NotifyPropertyChanged("AreCountOptionsVisible");

          _leaderLength = InitialValue<double?>("LineLength");
          NotifyPropertyChanged("LeaderLength");

          // The leader counts as shown only when the parts carry a line symbol. When none is read,
          // LeaderSymbol keeps its earlier or default value for later use.
          var leaderSym = InitialValue<CIMSymbolReference?>("LineSymbol");

          if (leaderSym != null)
            LeaderSymbol = leaderSym;

          _showLeader = leaderSym != null ? true : false;

          NotifyPropertyChanged("ShowLeader");
          NotifyPropertyChanged("LeaderSymbol");
          NotifyPropertyChanged("LeaderSymbolCmd");
          NotifyPropertyChanged("SupportsLeaders");

          NotifyPropertyChanged("LeaderControlSubElement");
          NotifyPropertyChanged("LeaderControlSymbol");

          // Must run after QueryLayersAsync, because the groups it lists come from
          // _legendGroupLayer.
          int[]? groupFilter = InitialValue<int[]?>("GroupFilter");

          InitGroupFilter(groupFilter);

          // Each indent entry gets this view model and the property name it edits.
          if (_indents is null)
          {
            var listIndents = new List<LegendIndentItem>();
            listIndents.Add(new LegendIndentItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendLayerNameIndent, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendLayerNameIndentTip, this, "LayerNameIndent"));
            listIndents.Add(new LegendIndentItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendHeadingIndent, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendHeadingIndentTip, this, "HeadingIndent"));
            listIndents.Add(new LegendIndentItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendClassIndent, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendClassIndentTip, this, "ClassIndent"));
            _indents = new ObservableCollection<LegendIndentItem>(listIndents);
            NotifyPropertyChanged("Indents");
          }
          else
          {
            foreach (var indent in _indents)
              indent.RefreshIndent();
          }

          // Bar-only values are read only when every part is a horizontal bar item. Otherwise
          // these fields keep their previous values. All is true on an empty array, so an empty
          // _parts also takes this branch and the two below.
          if (_parts != null && _parts.All(p => p is CIMHorizontalBarLegendItem))
          {
            _angleAbove = InitialValue<double?>("AngleAbove");
            NotifyPropertyChanged("AngleAbove");

            _angleBelow = InitialValue<double?>("AngleBelow");
            NotifyPropertyChanged("AngleBelow");

            // The PatchAlignment key is read as a vertical alignment here and as a horizontal
            // alignment for nested and vertical items below. Both alignment setters write the same
            // key.
            _verticalPatchAlignment = InitialValue<VerticalAlignment?>("PatchAlignment");
            NotifyPropertyChanged("VerticalPatchAlignment");
          }
          NotifyPropertyChanged("IsHorizontalBarTypeSelected");

          if (_parts != null && _parts.All(p => p is CIMNestedLegendItem))
          {
            _autoLayout = InitialValue<bool?>("AutoLayout");
            NotifyPropertyChanged("AutoLayout");

            _labelEnds = InitialValue<bool?>("LabelEnds");
            NotifyPropertyChanged("LabelEnds");

            _showOutlines = InitialValue<bool?>("ShowOutlines");
            NotifyPropertyChanged("ShowOutlines");

            // The outline symbol is queried from the elements' "outline" subelement, not read from
            // the parts.
            OutlineSymbol = await Element.QueryStyleAsObjectAsync(_view, _elements!, ServiceContracts.SubStyle.All, false, $"outline{ElementPart.GetToken(null)}") as CIMSymbolReference;
            NotifyPropertyChanged("OutlineSymbol");
            NotifyPropertyChanged("OutlineSymbolCmd");

            _horizontalPatchAlignment = InitialValue<HorizontalAlignment?>("PatchAlignment");
            NotifyPropertyChanged("HorizontalPatchAlignment");
          }
          NotifyPropertyChanged("IsNestedTypeSelected");

          // Vertical items only expose the horizontal patch alignment.
          if (_parts != null && _parts.All(p => p is CIMVerticalLegendItem))
          {
            _horizontalPatchAlignment = InitialValue<HorizontalAlignment?>("PatchAlignment");
            NotifyPropertyChanged("HorizontalPatchAlignment");
          }

          NotifyPropertyChanged("IsHorizontalAlignmentVisible");
          NotifyPropertyChanged("IsVerticalAlignmentVisible");
        }
      }
    }

    /// <summary>
    /// True only when exactly one legend item is selected and it is named "&lt;default&gt;" or has
    /// the same name as the legend's DefaultLegendItem. It reads SelectedParts directly, so
    /// TemporarilyRemoveDefaultItem does not affect it.
    /// </summary>
    private bool IsDefaultLegendItem
    {
      get
      {
        var legend = ((_container as IElementContainerInternal)?.SelectedElement as Legend)?.CIMElement as CIMLegend;
        if (legend is null)
          return false;
        var selectedParts = SelectedParts;
        if (selectedParts is null || selectedParts.Length != 1)
          return false;
        var cimLegendItem = selectedParts.FirstOrDefault() as CIMLegendItem;
        if (cimLegendItem?.Name == "<default>")
          return true;
        return cimLegendItem?.Name == legend.DefaultLegendItem?.Name;
      }
    }

    /// <summary>
    /// First gives every flag the value IsStyle || IsDefaultLegendItem, which turns all options on
    /// for a style or the default item. For any other selection the flags start false and are
    /// worked out from the items' layers on the QueuedTask thread. Any early return leaves them
    /// false. _legendGroupLayer is cleared first, so a layer from an earlier selection never
    /// lingers.
    /// </summary>
    private async Task QueryLayersAsync()
    {
      _legendGroupLayer = null;

      SupportsDynamicLegends = IsStyle || IsDefaultLegendItem;
      SupportsFeatureCounts = IsStyle || IsDefaultLegendItem;
      _hasPointSymbology = IsStyle || IsDefaultLegendItem;
      IsShowGroupLayerNameEnabled = IsStyle || IsDefaultLegendItem;
      IsShowHeadingsEnabled = IsStyle || IsDefaultLegendItem;
      IsShowDescriptionsEnabled = IsStyle || IsDefaultLegendItem;

      if (!IsStyle && !IsDefaultLegendItem)
      {
        var selectedElements = ArcGIS.Desktop.Internal.Layouts.Utilities.ElementUtil.GetSelectedElements(_container);
        if (selectedElements is null || !selectedElements.Any())
          return;

        if (((_container as IElementContainerInternal)?.SelectedElement as Legend) is not Legend legend)
          return;

        if ((legend.CIMElement as CIMLegend) is not CIMLegend cimLegend)
          return;

        if (_container.FindElement(cimLegend.MapFrame, true) is not MapFrame mapFrame)
          return;

        if (mapFrame.Map is null)
          return;

        var items = (_container as Layout)?.SelectedElementParts?.OfType<CIMLegendItem>();
        if (items is null || !items.Any())
          return;

        await QueuedTask.Run(() =>
        {
          // Each item's layer is looked up in the map frame's map, and items whose layer is not
          // found are dropped. internalLayers is a lazy query, so each Any, All and Count below
          // runs FindLayer over the items again.
          var layers = items.Select(i => mapFrame.Map.FindLayer(i.Layer, true));
          var internalLayers = layers?.Where(l => l is not null)?.Cast<IInternalLayer>();
          if (internalLayers is null || !internalLayers.Any())
            return;

          // LoadLegend runs on every layer before LegendGroups and LegendClasses are read below.
          foreach (IInternalLayer internalLayer in internalLayers)
            (internalLayer as ArcGIS.Desktop.Mapping.Layer)!.LoadLegend();

          // The group filter is offered only for a single layer that has more than one legend
          // group. Example: one layer with three groups shows the filter, while two layers, or one
          // layer with one group, do not.
          if (internalLayers is not null && internalLayers.Count() == 1)
          {
            var groupLayer = internalLayers.FirstOrDefault() as ArcGIS.Desktop.Mapping.Layer;
            if (groupLayer is not null && groupLayer.LegendGroups?.Any() == true && groupLayer.LegendGroups!.Count() > 1)
              _legendGroupLayer = groupLayer;
            NotifyPropertyChanged("IsGroupFilterVisible");
          }

          // Dynamic legends are off for scenes and whenever any layer does not support them.
          SupportsDynamicLegends = !mapFrame.Map.IsScene && internalLayers.All(l => l.SupportsDynamicLegends);

          // Counts also need dynamic legends, and no layer may be of the four listed layer types.
          SupportsFeatureCounts = SupportsDynamicLegends && internalLayers.All(l => l.LayerType != "CIMServiceSubLayer" &&
            l.LayerType != "CIMRasterLayer" && l.LayerType != "CIMImageServiceLayer" && l.LayerType != "CIMImageMosaicSubLayer");

          // True when every layer is a point feature layer, or when every layer is a feature layer
          // with at least one class of symbol type "Point". A single non-feature layer makes both
          // tests false.
          _hasPointSymbology = (internalLayers.All(l => l is FeatureLayer fl && fl.ShapeType == mitaDorType.mitaDorPoint)) ||
            (internalLayers.All(l => l is FeatureLayer featureLayer && featureLayer.LegendGroups?.Any(legendGroup => legendGroup.LegendClasses?.Any(legendClass => (legendClass as IInternalLegendClass)?.SymbolType == "Point") == true) == true));

          //For Show Headings options, group layer name, group heading
          var layer = internalLayers.Cast<ArcGIS.Desktop.Mapping.Layer>();
          // The next three flags use Any, so an option is enabled when at least one layer
          // qualifies: a group heading, a class description, or a parent group layer.
          IsShowHeadingsEnabled = layer.Any(l => l.LegendGroups?.Any(legendGroup => !string.IsNullOrEmpty(legendGroup.Heading)) == true);

          //For description field option
          IsShowDescriptionsEnabled = layer.Any(l => l.LegendGroups?.Any(legendGroup => legendGroup.LegendClasses?.Any(legendClass => !string.IsNullOrEmpty(legendClass.Description)) == true) == true);

          //For show group layer name option
          IsShowGroupLayerNameEnabled = layer.Any(l => l.Parent is GroupLayer);
        });
      }
    }
    public SymbologyPickerProperties? TypeComboProperties => _typeComboProperties;

    /// <summary>
    /// Like the other nullable setters below, this commits only when the value is not null and
    /// SetProperty reports a change. A null, which a checkbox sends for a mixed state, is therefore
    /// never written to the parts.
    /// </summary>
    public bool? ShowGroupLayerName
    {
      get => _showGroupLayerName;
      set
      {
        if (value.HasValue && SetProperty(ref _showGroupLayerName, value, () => ShowGroupLayerName))
          Commit("ShowGroupLayerName", value.Value);
      }
    }

    public bool? ShowLayerName
    {
      get => _showLayerName;
      set
      {
        if (value.HasValue && SetProperty(ref _showLayerName, value, () => ShowLayerName))
          Commit("ShowLayerName", value.Value);
      }
    }

    public bool? ShowHeadings
    {
      get => _showHeadings;
      set
      {
        // The stored key is ShowHeading, the same key Query reads, while the bound property is
        // ShowHeadings.
        if (value.HasValue && SetProperty(ref _showHeadings, value, () => ShowHeadings))
          Commit("ShowHeading", value.Value);
      }
    }

    public bool? ShowLabels
    {
      get => _showLabels;
      set
      {
        if (value.HasValue && SetProperty(ref _showLabels, value, () => ShowLabels))
          Commit("ShowLabels", value.Value);
      }
    }

    public bool? ShowDescriptions
    {
      get => _showDescriptions;
      set
      {
        if (value.HasValue && SetProperty(ref _showDescriptions, value, () => ShowDescriptions))
          Commit("ShowDescription", value.Value);
      }
    }

    /// <summary>
    /// Styles always allow a new column. Otherwise the answer depends on the active layout view's
    /// selection.
    /// </summary>
    public bool IsNewColumnEnabled => IsStyle || GetIsNewColumnEnabled(_container);

    /// <summary>
    /// Reads the active layout view and its selected legend. Returns false when either is absent,
    /// when no legend item is selected, or when the first selected item is the legend's first item.
    /// Otherwise it returns true if any selected item already starts a new column, or if the legend
    /// uses one of the two best-fit fitting strategies.
    /// </summary>
    internal static bool GetIsNewColumnEnabled(ArcGIS.Desktop.Mapping.IElementContainer container)
    {
      var layout = LayoutsModule.ActiveLayoutView?.Layout;
      if (layout is null)
        return false;
      var legend = (LayoutsModule.ActiveElementView.ElementContainerInternal.SelectedElement as Legend)?.CIMElement as CIMLegend;
      if (legend is null)
        return false;

      var parts = layout.SelectedElementParts?.OfType<CIMLegendItem>();
      if (parts is null || !parts.Any())
        return false;
      //Disable except the first item
      var item = parts.FirstOrDefault();
      if (item == legend.Items?.FirstOrDefault())
        return false;

      if (parts.Any(i => i.NewColumn))
        return true;

      return legend.FittingStrategy is LegendFittingStrategy.BestFitSingleColumn or LegendFittingStrategy.BestFitMultipleColumns;
    }

    public bool? NewColumn
    {
      get => _newColumn;
      set
      {
        if (value.HasValue && SetProperty(ref _newColumn, value, () => NewColumn))
          Commit("NewColumn", value.Value);
      }
    }

    public bool? KeepTogether
    {
      // Null (mixed) counts as kept together, because only the explicit None value
      // reads as false.
      get => _keepTogetherOption != LegendKeepTogetherOption.None;
      set
      {
        // Both false and null map to None.
        KeepTogetherOption = value is true ? LegendKeepTogetherOption.Groups : LegendKeepTogetherOption.None;
      }
    }

    /// <summary>
    /// Query falls back to None, so KeepTogether reads false when no option is found.
    /// </summary>
    public LegendKeepTogetherOption? KeepTogetherOption
    {
      get => _keepTogetherOption;
      set
      {
        if (value.HasValue && SetProperty(ref _keepTogetherOption, value, () => KeepTogetherOption))
          Commit("KeepTogetherOption", value.Value);
      }
    }

    private enum ArrangementType { Unknown, NormalHorizontal, NormalVertical, HorizontalBar, VerticalRamp };

    /// <summary>
    /// Horizontal bar is checked first, and vertical ramp before plain vertical, because a ramp is
    /// also vertical. Example: IsVertical and IsColorRamp both true give VerticalRamp, not
    /// NormalVertical. Without type properties the result is Unknown.
    /// </summary>
    private ArrangementType GetArrangementType()
    {
      if (_typeComboProperties is null)
        return ArrangementType.Unknown;
      if (_typeComboProperties.IsHorizontalBar)
        return ArrangementType.HorizontalBar;
      if (_typeComboProperties.IsVertical && _typeComboProperties.IsColorRamp)
        return ArrangementType.VerticalRamp;
      if (_typeComboProperties.IsVertical)
        return ArrangementType.NormalVertical;
      return ArrangementType.NormalHorizontal;
    }

    public ObservableCollection<LegendArrangementItem>? ArrangementItems { get; private set; }

    /// <summary>
    /// Each rebuild assigns a new collection, which is why Query raises ArrangementItems
    /// afterwards. The normal types offer six orderings of patch, label and description. Horizontal
    /// bar and vertical ramp offer two each and reuse the vertical images.
    /// </summary>
    private void InitArrangementItems()
    {
      ArrangementType arrangementType = GetArrangementType();
      if (_lastArrangementType == arrangementType)
        return;

      _lastArrangementType = arrangementType;

      ArrangementItems = new ObservableCollection<LegendArrangementItem>();
      // Unknown matches no case, so it would leave an empty list, although the cache check above
      // keeps Unknown from reaching here on a fresh instance.
      switch (arrangementType)
      {
        case ArrangementType.NormalHorizontal:
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendPatchLabelDesc, System.Windows.Application.Current.Resources["HorizontalArrangement1"], LegendItemArrangement.PatchLabelDescription));
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendPatchDescLabel, System.Windows.Application.Current.Resources["HorizontalArrangement2"], LegendItemArrangement.PatchDescriptionLabel));
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendLabelPatchDesc, System.Windows.Application.Current.Resources["HorizontalArrangement3"], LegendItemArrangement.LabelPatchDescription));
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendLabelDescPatch, System.Windows.Application.Current.Resources["HorizontalArrangement4"], LegendItemArrangement.LabelDescriptionPatch));
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendDescPatchLabel, System.Windows.Application.Current.Resources["HorizontalArrangement5"], LegendItemArrangement.DescriptionPatchLabel));
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendDescLabelPatch, System.Windows.Application.Current.Resources["HorizontalArrangement6"], LegendItemArrangement.DescriptionLabelPatch));
          break;
        case ArrangementType.NormalVertical:
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendPatchLabelDesc, System.Windows.Application.Current.Resources["VerticalArrangement1"], LegendItemArrangement.PatchLabelDescription));
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendPatchDescLabel, System.Windows.Application.Current.Resources["VerticalArrangement2"], LegendItemArrangement.PatchDescriptionLabel));
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendLabelPatchDesc, System.Windows.Application.Current.Resources["VerticalArrangement3"], LegendItemArrangement.LabelPatchDescription));
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendLabelDescPatch, System.Windows.Application.Current.Resources["VerticalArrangement4"], LegendItemArrangement.LabelDescriptionPatch));
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendDescPatchLabel, System.Windows.Application.Current.Resources["VerticalArrangement5"], LegendItemArrangement.DescriptionPatchLabel));
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendDescLabelPatch, System.Windows.Application.Current.Resources["VerticalArrangement6"], LegendItemArrangement.DescriptionLabelPatch));
          break;
        case ArrangementType.HorizontalBar:
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendItemArrangementLabelsAbove, System.Windows.Application.Current.Resources["VerticalArrangement3"], LegendItemArrangement.LabelPatchDescription));
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendItemArrangementLabelsBelow, System.Windows.Application.Current.Resources["VerticalArrangement5"], LegendItemArrangement.DescriptionPatchLabel));
          break;
        case ArrangementType.VerticalRamp:
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendItemArrangementDescriptionsAbove, System.Windows.Application.Current.Resources["VerticalArrangement6"], LegendItemArrangement.DescriptionPatchLabel));
          ArrangementItems.Add(new LegendArrangementItem(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendItemArrangementDescriptionsBelow, System.Windows.Application.Current.Resources["VerticalArrangement1"], LegendItemArrangement.LabelPatchDescription));
          break;
      }
    }

    /// <summary>
    /// Null is ignored, so the list clearing its selection when ArrangementItems is replaced
    /// commits nothing. Any other value commits without an equality check and raises no change
    /// notification here.
    /// </summary>
    public LegendArrangementItem? SelectedArrangementItem
    {
      get => _selectedArrangementItem;
      set
      {
        if (value is null)
          return;

        _selectedArrangementItem = value;

        if (_selectedArrangementItem is not null)
          Commit("Arrangement", _selectedArrangementItem.Arrangement);
      }
    }

    /// <summary>
    /// Zero unless exactly one element is selected; then it is that legend's default patch width.
    /// </summary>
    private double DefaultPatchWidth
    {
      get
      {
        if (_elements == null || _elements.Count() != 1)
          return 0;
        return (_elements[0].CIMElement as CIMLegend)!.DefaultPatchWidth;
      }
    }

    private double DefaultPatchHeight
    {
      get
      {
        if (_elements == null || _elements.Count() != 1)
          return 0;
        return (_elements[0].CIMElement as CIMLegend)!.DefaultPatchHeight;
      }
    }

    /// <summary>
    /// Example: one legend with a default width of 24; entering 24 commits 0 and entering 30
    /// commits 30. With several elements the default is 0, so entering 0 commits 0 and any other
    /// value is written unchanged.
    /// </summary>
    public double? PatchWidth
    {
      get => _patchWidth;
      set
      {
        if (value.HasValue && SetProperty(ref _patchWidth, value, () => PatchWidth))
        {
          Commit("PatchWidth", value.Value == DefaultPatchWidth ? 0 : value.Value);
        }
      }
    }

    public double? PatchHeight
    {
      get => _patchHeight;
      set
      {
        if (value.HasValue && SetProperty(ref _patchHeight, value, () => PatchHeight))
        {
          Commit("PatchHeight", value.Value == DefaultPatchHeight ? 0 : value.Value);
        }
      }
    }

    public bool? ScaleToPatch
    {
      get => _scaleToPatch;
      set
      {
        if (value.HasValue && SetProperty(ref _scaleToPatch, value, () => ScaleToPatch))
          Commit("ScaleToPatch", value.Value);
      }
    }

    private bool _hasPointSymbology { get; set; }

    /// <summary>
    /// Styles always allow sizing. Other selections allow it unless the type is graduated or
    /// bivariate, so it is also true before the type properties exist.
    /// </summary>
    public bool SupportsPatchSizing
    {
      get
      {
        if (!IsStyle)
          return (_typeComboProperties?.IsGraduated != true && _typeComboProperties?.IsBivariate != true);
        return true;
      }
    }

    /// <summary>
    /// Outside styles, scaling needs point symbology from QueryLayersAsync and a patch-type
    /// selection.
    /// </summary>
    public bool SupportsPatchScaling
    {
      get
      {
        if (!IsStyle)
          return (_hasPointSymbology && _typeComboProperties?.IsPatch == true);
        return true;
      }
    }

    public bool ShowSizing => SupportsPatchSizing || SupportsPatchScaling;

    public bool SupportsArrangement => IsStyle || _typeComboProperties?.IsBivariate != true;

    public bool IsShowGroupLayerNameEnabled { get; private set; }

    public bool IsShowHeadingsEnabled { get; private set; }

    public bool IsShowDescriptionsEnabled { get; private set; }

    public bool SupportsDynamicLegends { get; private set; }

    public bool SupportsFeatureCounts { get; private set; }

    /// <summary>
    /// The map-series shape option depends on auto visibility, so its visibility is refreshed after
    /// the commit.
    /// </summary>
    public bool? AutoVisibility
    {
      get => _autoVisibility;
      set
      {
        if (value.HasValue && SetProperty(ref _autoVisibility, value, () => AutoVisibility))
        {
          Commit("AutoVisibility", value.Value);
          NotifyPropertyChanged("IsUseMapSeriesShapeVisible");
        }
      }
    }

    /// <summary>
    /// Shown only when a spatial map series is defined and auto visibility is on or mixed.
    /// </summary>
    public bool IsUseMapSeriesShapeVisible => MapSeries.IsDefined(MapSeriesType.SpatialSeries) && (!_autoVisibility.HasValue || _autoVisibility.Value);

    public bool? UseMapSeriesShape
    {
      get => _useMapSeriesShape;
      set
      {
        if (value.HasValue && SetProperty(ref _useMapSeriesShape, value, () => UseMapSeriesShape))
          Commit("UseMapSeriesShape", value.Value);
      }
    }

    /// <summary>
    /// Both false and mixed give the "No" caption.
    /// </summary>
    public string UseMapSeriesShapeCaption => _useMapSeriesShape == true ? ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Yes : ArcGIS.Desktop.Internal.Layouts.Properties.Resources.No;

    /// <summary>
    /// Count options stay visible when counts are on or mixed.
    /// </summary>
    public bool AreCountOptionsVisible => _showCounts == null || _showCounts.Value;

    public bool? ShowCounts
    {
      get => _showCounts;
      set
      {
        if (value.HasValue && SetProperty(ref _showCounts, value, () => ShowCounts))
        {
          Commit("ShowCounts", value.Value);
          NotifyPropertyChanged("AreCountOptionsVisible");
        }
      }
    }

    #region Count prefix

    public RelayCommand? CountPrefixCmd { get; private set; }
    /// <summary>
    /// The prefix is committed only when this command runs. The CountPrefix setter just stores the
    /// text, so typing does not write each keystroke.
    /// </summary>
    internal void OnCountPrefixEnter()
    {
      Commit("CountPrefix", _countPrefix);
    }

    public string? CountPrefix
    {
      get => _countPrefix;
      set => SetProperty(ref _countPrefix, value, () => CountPrefix);
    }

    #endregion
    #region Count suffix

    public RelayCommand? CountSuffixCmd { get; private set; }

    /// <summary>
    /// Same pattern as the prefix: the text is committed only through CountSuffixCmd.
    /// </summary>
    internal void OnCountSuffixEnter()
    {
      Commit("CountSuffix", _countSuffix);
    }

    public string? CountSuffix
    {
      get => _countSuffix;
      set => SetProperty(ref _countSuffix, value, () => CountSuffix);
    }
    #endregion

    /// <summary>
    /// Committed through CommitUseSeparatorAsync, which edits each item's count format directly
    /// instead of using a named key.
    /// </summary>
    public bool? ShowThousandsSeparatorInCount
    {
      get => _showThousandsSeparatorInCount;
      set
      {
        if (value.HasValue && SetProperty(ref _showThousandsSeparatorInCount, value, () => ShowThousandsSeparatorInCount))
        {
          CommitUseSeparatorAsync(value.Value);
        }
      }
    }

    public bool SupportsLeaders => _typeComboProperties?.SupportsLeaders ?? false;

    /// <summary>
    /// The commit is started without awaiting it, so the setter returns before the parts change.
    /// </summary>
    public bool? ShowLeader
    {
      get => _showLeader;
      set
      {
        if (value.HasValue && SetProperty(ref _showLeader, value, () => ShowLeader))
        {
          CommitShowLeaderAsync(_showLeader.Value);
        }
      }
    }
    /// <summary>
    /// Turning the leader on writes LineSymbol from LeaderSymbol when editing a style, or applies
    /// LeaderSymbol to the "leader" subelement of the elements otherwise. Turning it off commits a
    /// null LineSymbol. LeaderSymbol itself is not cleared, so it can be applied again.
    /// </summary>
    internal async Task CommitShowLeaderAsync(bool showLeader)
    {
      await QueuedTask.Run(async () =>
      {
        //update line symbol when links checkbox checked or not
        //use <leader> as the subelement
        if (showLeader == true)
        {
          if (IsStyle)
            await QueuedTask.Run(() => Commit("LineSymbol", LeaderSymbol));
          else
            await SymbolButton.ApplyStyleAsync(_view, _elements, LeaderSymbol, ServiceContracts.SubStyle.All, $"leader{ElementPart.GetToken(null)}");
        }
        else
          Commit<CIMSymbolReference?>("LineSymbol", null);
      });
    }

    /// <summary>
    /// A style edits the line symbol through LeaderControlSymbol. Elements edit it through the
    /// "leader" subelement instead, so there the symbol is null.
    /// </summary>
    public string? LeaderControlSubElement => IsStyle ? null : $"leader";

    public CIMSymbolReference? LeaderControlSymbol
    {
      get => IsStyle ? LeaderSymbol : null;
      set
      {
        CommitLeaderControlSymbolAsync(value);
      }
    }

    /// <summary>
    /// The commit runs first, and only then is LeaderSymbol updated and the notification raised, so
    /// the control reflects the committed symbol.
    /// </summary>
    private async Task CommitLeaderControlSymbolAsync(CIMSymbolReference? leaderSym)
    {
      await QueuedTask.Run(() =>
      {
        Commit("LineSymbol", leaderSym);
      });

      LeaderSymbol = leaderSym;
      NotifyPropertyChanged("LeaderControlSymbol");
    }

    public double? LeaderLength
    {
      get => _leaderLength;
      set
      {
        // Stored under the LineLength key, the same key Query reads.
        if (value.HasValue && SetProperty(ref _leaderLength, value, () => LeaderLength))
          Commit("LineLength", value.Value);
      }
    }

    public RelayCommand? LeaderSymbolCmd { get; private set; }
    /// <summary>
    /// Hands selection of the "leader" subelement to the symbol button as a line symbol.
    /// </summary>
    internal void OnLeaderSymbol()
    {
      SymbolButton.SelectSubElement("leader", StyleItemType.LineSymbol);
    }

    //Any items of the legend are points, have a point renderer, are symbology style items, or are bivariate (bivariate can be line or polygon...)
    //OR..
    // nested legend item
    public bool IsHorizontalAlignmentVisible => (_typeComboProperties?.IsNested == true) || (_hasPointSymbology && _typeComboProperties?.IsVertical == true);

    public HorizontalAlignment? HorizontalPatchAlignment
    {
      get => _horizontalPatchAlignment;
      set
      {
        // Writes the same PatchAlignment key as VerticalPatchAlignment, so whichever of the two is
        // set last wins.
        if (value.HasValue && SetProperty(ref _horizontalPatchAlignment, value, () => HorizontalPatchAlignment))
          Commit("PatchAlignment", value.Value);
      }
    }

    //Any items of the legend are points, have a point renderer, are symbology style items, or are bivariate (bivariate can be line or polygon...)
    //AND...
    // horizontal bar type selected
    public bool IsVerticalAlignmentVisible => _hasPointSymbology && _typeComboProperties?.IsHorizontalBar == true;
    public VerticalAlignment? VerticalPatchAlignment
    {
      get => _verticalPatchAlignment;
      set
      {
        if (value.HasValue && SetProperty(ref _verticalPatchAlignment, value, () => VerticalPatchAlignment))
          Commit("PatchAlignment", value.Value);
      }
    }
    public bool IsHorizontalBarTypeSelected => _typeComboProperties?.IsHorizontalBar == true;
    /// <summary>
    /// The angles are read only when every part is a horizontal bar item, and AngleBelow follows
    /// the same rule.
    /// </summary>
    public double? AngleAbove
    {
      get => _angleAbove;
      set
      {
        if (value.HasValue && SetProperty(ref _angleAbove, value, () => AngleAbove))
          Commit("AngleAbove", value.Value);
      }
    }

    public double? AngleBelow
    {
      get => _angleBelow;
      set
      {
        if (value.HasValue && SetProperty(ref _angleBelow, value, () => AngleBelow))
          Commit("AngleBelow", value.Value);
      }
    }

    public bool IsNestedTypeSelected => _typeComboProperties?.IsNested == true;

    /// <summary>
    /// AutoLayout, LabelEnds and ShowOutlines are read only when every part is a nested item.
    /// </summary>
    public bool? AutoLayout
    {
      get => _autoLayout;
      set
      {
        if (value.HasValue && SetProperty(ref _autoLayout, value, () => AutoLayout))
          Commit("AutoLayout", value.Value);
      }
    }
    public bool? LabelEnds
    {
      get => _labelEnds;
      set
      {
        if (value.HasValue && SetProperty(ref _labelEnds, value, () => LabelEnds))
          Commit("LabelEnds", value.Value);
      }
    }
    public bool? ShowOutlines
    {
      get => _showOutlines;
      set
      {
        if (value.HasValue && SetProperty(ref _showOutlines, value, () => ShowOutlines))
          Commit("ShowOutlines", value.Value);
      }
    }

    public RelayCommand? OutlineSymbolCmd { get; private set; }
    /// <summary>
    /// Same pattern as OnLeaderSymbol, for the "outline" subelement.
    /// </summary>
    internal void OnOutlineSymbol()
    {
      SymbolButton.SelectSubElement("outline", StyleItemType.LineSymbol);
    }
    #endregion

    #region Other LegendItem subelements
    //Num sep
    internal bool? GetUseSeparator(CIMLegendItem? item)
    {
      // Returns false, never null, when the item or a numeric count format is absent, so only
      // InitialUseSeparator produces the mixed null.
      if (item == null)
        return false;
      var cimNumb = item.CountFormat as CIMNumericFormat;
      if (cimNumb == null)
        return false;
      return cimNumb.UseSeparator;
    }

    private void SetUseSeparator(CIMLegendItem? item, bool value)
    {
      if (item == null)
        return;
      // A count format that is not numeric is replaced by a new numeric format before the flag is
      // set.
      if (!(item.CountFormat is CIMNumericFormat))
        item.CountFormat = new CIMNumericFormat();
      ((item.CountFormat as CIMNumericFormat)!).UseSeparator = value;
    }

    /// <summary>
    /// Returns null when no legend item is selected, when the items disagree, or when reading
    /// throws. Otherwise it returns the shared value. Example: [true, true, false] gives null, and
    /// two items with no count format give false.
    /// </summary>
    internal bool? InitialUseSeparator()
    {
      var lItems = (_container as Layout)?.SelectedElementParts?.OfType<CIMLegendItem>();
      if (lItems == null || lItems.Count() < 1)
        return null;

      bool? used;
      try
      {
        used = GetUseSeparator(lItems.FirstOrDefault());

        // Stops at the first item that differs from the first one, because from then on the result
        // is mixed.
        for (int i = 1; i < lItems.Count(); i++)
        {
          bool? check = GetUseSeparator(lItems.ElementAt(i));
          if (used != null || check != null)
          {
            if (!used.Equals(check))
            {
              used = null;
              break;
            }
          }
        }
      }
      catch (Exception)
      {
        used = null;
      }
      return used;
    }
    /// <summary>
    /// Sets the separator on every item of the first legend in _cimElements, not only on the
    /// selected items, and then commits once. Errors are shown in a message box titled with the
    /// panel caption.
    /// </summary>
    internal async Task CommitUseSeparatorAsync(bool value)
    {
      try
      {
        var items = (_cimElements?.FirstOrDefault() as CIMLegend)?.Items;
        if (items == null || items.Count() < 1)
          return;
        foreach (var item in items)
          SetUseSeparator(item, value);
        await base.CommitAsync(Layouts.Properties.Resources.OperationUpdateLegendItems, false);
      }
      catch (Exception ex)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, Caption);
      }
    }
    #endregion


    /// <summary>
    /// The order of checks decides the text. A group heading wins, and the first group otherwise
    /// gets the layer name. Then come the chart and bivariate captions, then the description or
    /// label of a group's only class. Anything else gets the numbered caption. Example: the third
    /// group with no heading and two classes gets the caption with 3, because idx is 0-based.
    /// </summary>
    private string? GetLabel(ArcGIS.Desktop.Mapping.Layer? layer, LegendGroup? legendGroup, int idx)
    {
      if (!string.IsNullOrEmpty(legendGroup?.Heading))
        return legendGroup.Heading;
      if (idx == 0)
        return layer?.Name;
      if (_typeComboProperties?.IsBivariate == true && idx == 0)
        return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Fields;
      if (_typeComboProperties?.IsBivariate == true && idx == 1)
        return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Grid;
      if (_typeComboProperties?.IsChart == true && idx == 0)
        return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Chart;
      if (_typeComboProperties?.IsChart == true && idx == 1)
        return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Fields;
      if (legendGroup?.LegendClasses?.Count() == 1)
      {
        var legClass = legendGroup.LegendClasses.First();
        if (!string.IsNullOrEmpty(legClass.Description))
          return legClass.Description;
        else if (!string.IsNullOrEmpty(legClass.Label))
          return legClass.Label;
      }
      return string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendGroupCaption, idx + 1);
    }

    public bool IsGroupFilterVisible => _legendGroupLayer != null;

    /// <summary>
    /// A null or empty filter makes every group visible; otherwise a group is visible only if its
    /// index is listed. Example: filter [0, 2] over three groups hides the second. The collection
    /// is replaced only when the comparer finds a difference, but LegendGroups is raised either
    /// way.
    /// </summary>
    internal void InitGroupFilter(int[]? groupFilter)
    {
      // refresh group filter collection.
      var newLegendGroups = new List<LegendGroupItem>();
      if (_legendGroupLayer?.LegendGroups?.Any() == true)
      {
        int groupFilterIdx = 0;
        foreach (var group in _legendGroupLayer.LegendGroups)
        {
          bool visible = groupFilter == null || !groupFilter.Any() || groupFilter.Contains(groupFilterIdx);

          var item = new LegendGroupItem(this, GetLabel(_legendGroupLayer, group, groupFilterIdx), visible);
          newLegendGroups.Add(item);

          groupFilterIdx++;
        }
      }

      if (!_legendGroups.SequenceEqual(newLegendGroups, new LegendGroupItemComparer()))
      {
        // clear and copy result to old groups collection
        _legendGroups.Clear();
        foreach (var item in newLegendGroups)
          _legendGroups.Add(item);
      }
      NotifyPropertyChanged("LegendGroups");
    }

    public ObservableCollection<LegendGroupItem> LegendGroups => _legendGroups;

    /// <summary>
    /// Starts the commit without awaiting it.
    /// </summary>
    internal void OnGroupFilterChanged()
    {
      CommitGroupFilterAsync();
    }

    /// <summary>
    /// The inverse of InitGroupFilter's rule: when every group is visible the filter is committed
    /// as null, and otherwise it lists the visible indexes. Example: visible, hidden, visible gives
    /// [0, 2].
    /// </summary>
    internal Task CommitGroupFilterAsync()
    {
      List<int>? groupFilter = null;

      // When one category is unchecked, rebuild the output visibility list
      if (_legendGroups?.Any(i => !i.IsVisible) == true)
      {
        groupFilter = new List<int>();
        for (int j = 0; j < _legendGroups.Count; j++)
        {
          if (_legendGroups[j].IsVisible)
            groupFilter.Add(j);
        }
      }

      return CommitAsync("GroupFilter", groupFilter?.ToArray());
    }

    #region Indent options

    public ObservableCollection<LegendIndentItem>? Indents => _indents;
    #endregion

    #region Properties

    #region Commit

    /// <summary>
    /// Lets property setters start a commit without waiting for it. CommitAsync catches and reports
    /// the errors, so none escape this async void.
    /// </summary>
    async void Commit<T>(string propName, T value)
    {
      await CommitAsync(propName, value);
    }

    /// <summary>
    /// Writes the value to the parts, then commits them as one undoable "update legend items"
    /// operation. Any exception is reported to the user.
    /// </summary>
    async Task CommitAsync<T>(string propName, T value)
    {
      try
      {
        WriteValue(propName, value);

        await base.CommitAsync(Layouts.Properties.Resources.OperationUpdateLegendItems, false);
      }
      catch (Exception ex)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, Caption);
      }
    }
    #endregion

    #endregion
  }
}
