/*
 * Builds the view model for a layout panel that edits one feature guide element's arrangement:
 * table-frame fitting, street-index wrap and gaps, sort fields, export fields and bookmark
 * creation. Query reads the element's current values into backing fields and rebuilds the field,
 * sort and export lists, and property setters write changed values back through WriteValue and
 * CommitAsync. Sort items are kept in SortFieldItems and written back as per-field sort flags and
 * order numbers. Two commands work on the guide's feature layer: one runs a geoprocessing tool to
 * apply export values, the other turns each feature in the current map view extent into a map
 * bookmark.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Core.Internal.CIM;
// The feature guide panel reads the product frame's map frame and layer, and the street index's category field, off the feature guide definition.
using CIMProductFrame = ArcGIS.Core.CIM.CIMMapProductFeatureGuide;
using CIMBaseStreetIndex = ArcGIS.Core.CIM.CIMMapProductFeatureGuide;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class FeatureGuideArrangementPanelVM : GeneralPanelVM
  {
    /// <summary>
    /// Map frame name and layer URI read in Query; InitExportFields uses them to find the feature
    /// layer that export field items are built against.
    /// </summary>
    private String _mapFrameName;
    private String _mapMemberUri;

    #region Locals
    private string[] _ignoredFieldNames      = new string[] { "SHAPE_Length", "SHAPE_Area" };
    /// <summary>
    /// Names that select computed values instead of a layer field; AddFeatureBookmarksAsync
    /// compares IDNField and GridReferenceField against these strings, and such names are kept out
    /// of UnusedSortFieldItems.
    /// </summary>
    private string[] _autoGenFieldNames      = new string[] { "<Auto Calculate Grid Reference>", "<Auto Generate ID Number>"   };

    /// <summary>
    /// Starts hidden, is hidden again before each apply-values tool run, and becomes visible only
    /// when that run reports failure.
    /// </summary>
    private Visibility                      _showApplyValuesError = Visibility.Collapsed;
    /// <summary>
    /// Debounces Columns commits so rapid spinner changes produce one write instead of one per
    /// click.
    /// </summary>
    private DelayedExecute                  _deColumns = new DelayedExecute();

    #endregion

    #region Constructor

    public FeatureGuideArrangementPanelVM()
    {
    }

    /// <summary>
    /// Builds every command before base.Create runs; the add-sort command receives the view's
    /// AddSortFieldArgs as its parameter, while the others take no parameter and use the matching
    /// Can* methods as their enable test.
    /// </summary>
    internal override void Create()
    {

      _addSortingFieldCommand = new RelayCommand(
         (args) => { Util.NonAwaitCall(() => AddSortFieldAsync(args as AddSortFieldArgs)); }, 
        () => { return true; }, true, true);

      RemoveSortFieldCmd = new RelayCommand(
        () => { OnRemoveSortField(); },
        () => { return CanRemoveSortField(); }, true, true);

      MoveSortFieldUpCmd = new RelayCommand(
        () => { OnMoveSortFieldUp(); },
        () => { return CanMoveSortFieldUp(); }, true, true);

      MoveSortFieldDownCmd = new RelayCommand(
        () => { OnMoveSortFieldDown(); },
        () => { return CanMoveSortFieldDown(); }, true, true);

      AddFeatureBookmarksCmd = new RelayCommand(
        () => { OnAddFeatureBookmarks(); },
        () => { return CanAddFeatureBookmarks(); }, true, true);

      ApplyValuesToLayerCmd = new RelayCommand(
        () => { OnApplyValuesToLayer(); },
        () => { return CanApplyValuesToLayer(); }, true, true);
      base.Create();
    }
    /// <summary>
    /// Disconnects and clears each command that Create built, then lets the base class release its
    /// own resources.
    /// </summary>
    internal override void Dispose()
    {
      if (_addSortingFieldCommand != null)
      {
        _addSortingFieldCommand.Disconnect();
        _addSortingFieldCommand = null;
      }

      if (RemoveSortFieldCmd != null)
      {
        RemoveSortFieldCmd.Disconnect();
        RemoveSortFieldCmd = null;
      }

      if (MoveSortFieldUpCmd != null)
      {
        MoveSortFieldUpCmd.Disconnect();
        MoveSortFieldUpCmd = null;
      }

      if (MoveSortFieldDownCmd != null)
      {
        MoveSortFieldDownCmd.Disconnect();
        MoveSortFieldDownCmd = null;
      }

      if (AddFeatureBookmarksCmd != null)
      {
        AddFeatureBookmarksCmd.Disconnect();
        AddFeatureBookmarksCmd = null;
      }

      if (ApplyValuesToLayerCmd != null)
      {
        ApplyValuesToLayerCmd.Disconnect();
        ApplyValuesToLayerCmd = null;
      }

      base.Dispose();
    }

    /// <summary>
    /// Does nothing without at least one selected element. The order of steps matters:
    /// CategoryField must be set before the field items are built, since GetElementFieldItems and
    /// InitExportFields skip the category field by name, and the field items must exist before the
    /// sort and export lists are built.
    /// </summary>
    internal override async Task Query()
    {
      if (_elements == null || _elements.Length < 1)
        return;

      var layout = LayoutView.Active?.Layout;
      var element = _elements[0];

      // These two strings are not shown in the panel; they are kept only so InitExportFields can
      // find the map frame and layer.
      _mapFrameName = this.InitialValue<string>(nameof(CIMProductFrame.MapFrame), string.Empty);
      _mapMemberUri = this.InitialValue<string>(nameof(CIMProductFrame.LayerURI), string.Empty);

      // Each value is copied straight into its backing field instead of through the property
      // setter, so loading values never triggers a commit; the change notices are raised by hand
      // instead.
      _fittingStrategy = this.InitialValue<TableFrameFittingStrategy?>(nameof(CIMTableFrame.FittingStrategy), null);
      this.NotifyPropertyChanged(nameof(FittingStrategy));

      _minFontSize = this.InitialValue<double?>(nameof(CIMTableFrame.MinFontSize), null);
      this.NotifyPropertyChanged(nameof(MinFontSize));
      this.NotifyPropertyChanged(nameof(IsMinFontSizeVisible));

      _columns = this.InitialValue<int?>(nameof(CIMTableFrame.Columns), null);
      this.NotifyPropertyChanged(nameof(Columns));
      this.NotifyPropertyChanged(nameof(IsColumnsVisible));
      
      //Can't init this without init on the map series settings first - easiest to init as
      //auto for now and wait for the map series settings init to push through
      _wrapMethod = new StreetIndexWrapMethod?(this.InitialValue<StreetIndexWrapMethod>(nameof(CIMBaseStreetIndex.WrapMethod), StreetIndexWrapMethod.Auto));
      this.NotifyPropertyChanged(nameof(WrapMethod));
      this.NotifyPropertyChanged(nameof(IsFeatureGuide));
      // The first call creates the two gap items and later calls only tell them to re-read their
      // values, so the collection object stays the same across queries.
      RefreshGaps();
      CategoryField = this.InitialValue<string>(nameof(CIMBaseStreetIndex.CategoryCodeFieldName), string.Empty);

      // A missing Fields array becomes null here, which GetElementFieldItems turns into an empty
      // list.
      var fields = this.InitialValue<CIMTableField[]>(nameof(CIMMapProductFeatureGuide.Fields), null);
      FieldItems = GetElementFieldItems(fields);
      //Need this before initing the sort field items as sort items is relies on what's already in the field items
      InitSortFields();
      InitExportFields();

      // The base query runs last, after every list on this panel has been rebuilt.
      await base.Query();
    }

    /// <summary>
    /// Evaluated on each read, so CanAddSortField reflects the current license state every time it
    /// is asked.
    /// </summary>
    public bool IsLicensed => LicenseUtil.IsTopographicLicensed();

    public Visibility ShowApplyValuesError
    {
      get
      {
        return _showApplyValuesError;
      }
      set
      {
        _showApplyValuesError = value;

        NotifyPropertyChanged(nameof(ShowApplyValuesError));
      }
    }

    /// <summary>
    /// Exposes the bookmark command's enable test as a bindable property; it has no separate change
    /// notice in the code shown.
    /// </summary>
    public bool HasBookmarks => CanAddFeatureBookmarks();

    #endregion

    #region View

    internal override String Caption => Properties.Resources.Arrangement;
    #endregion

    #region Properties

    #region Table Frame

    private ArcGIS.Core.CIM.TableFrameFittingStrategy? _fittingStrategy;
    /// <summary>
    /// A change that SetProperty accepts is committed and also changes which of the dependent size
    /// controls are shown.
    /// </summary>
    public ArcGIS.Core.CIM.TableFrameFittingStrategy? FittingStrategy
    {
      get
      {
        return _fittingStrategy;
      }
      set
      {
        if (SetProperty(ref _fittingStrategy, value, () => FittingStrategy))
        {
          CommitFittingStrategy(_fittingStrategy);
          NotifyPropertyChanged(nameof(IsMinFontSizeVisible));
          NotifyPropertyChanged(nameof(IsColumnsVisible));
          NotifyPropertyChanged(nameof(IsMakeColumnsSameWidthVisible));
        }
      }
    }
    /// <summary>
    /// A null strategy means no single value is known, so nothing is written.
    /// </summary>
    internal async Task CommitFittingStrategy(ArcGIS.Core.CIM.TableFrameFittingStrategy? fittingStrategy)
    {
      if (fittingStrategy == null)
        return;

      this.WriteValue(nameof(CIMTableFrame.FittingStrategy), fittingStrategy.Value);
      await CommitAsync(Properties.Resources.OperationUpdateFeatureGuides, false);
    }


    private double? _minFontSize;
    public double? MinFontSize
    {
      get
      {
        return _minFontSize;
      }
      set
      {
        if (SetProperty(ref _minFontSize, value, () => MinFontSize))
        {
          CommitMinFontSize(_minFontSize);
        }
      }
    }
    internal async Task CommitMinFontSize(double? MinFontSize)
    {
      if (MinFontSize == null)
        return;

      this.WriteValue(nameof(TableFrame.MinFontSize), MinFontSize.Value);
      await CommitAsync(Properties.Resources.OperationUpdateFeatureGuides, false);
    }
    /// <summary>
    /// True only for the two strategies that change font size.
    /// </summary>
    public bool IsMinFontSizeVisible
    {
      get
      {
        return (FittingStrategy == ArcGIS.Core.CIM.TableFrameFittingStrategy.AdjustColumnsAndFont) ||
                ( FittingStrategy == ArcGIS.Core.CIM.TableFrameFittingStrategy.AdjustFontSize);
      }
    }


    private int? _columns;
    public int? Columns
    {
      get
      {
        return _columns;
      }
      set
      {
        // The delayed call receives the new value as its argument, so the write uses the value set
        // by the last change.
        if (SetProperty(ref _columns, value, () => Columns))
        {
          //If a problem resulted from multiple commits in a short timespan, the user likely clicked the up/down controls
          //several times in quick succession. A delayed write should resolve the problem.
          _deColumns.Execute(500, new Action<Object>(this.CommitColumns), value);
        }
      }
    }
    /// <summary>
    /// Adapter that lets the DelayedExecute callback, which passes an Object, reach the typed
    /// commit; a non-int argument becomes null and is ignored.
    /// </summary>
    private void CommitColumns(Object obj)
    {
      CommitColumns(obj as int?);
    }
    internal async Task CommitColumns(int? columns)
    {
      // The check is on the argument passed from the delayed call, not the current Columns property.
      if (columns == null)
        return;

      this.WriteValue(nameof(CIMTableFrame.Columns), columns.Value);
      await CommitAsync(Properties.Resources.OperationUpdateFeatureGuides, false);
    }

    /// <summary>
    /// True only for the two strategies that change the frame or its column count.
    /// </summary>
    public bool IsColumnsVisible
    {
      get
      {
        return ((FittingStrategy == ArcGIS.Core.CIM.TableFrameFittingStrategy.AdjustFrame) ||
                (FittingStrategy == ArcGIS.Core.CIM.TableFrameFittingStrategy.AdjustColumnsAndFont));
      }
    }

    private bool? _makeColumnsSameWidth;
    public bool? MakeColumnsSameWidth
    {
      get
      {
        return _makeColumnsSameWidth;
      }
      set
      {
        if (SetProperty(ref _makeColumnsSameWidth, value, () => MakeColumnsSameWidth))
        {
          CommitMakeColumnsSameWidth(_makeColumnsSameWidth);
        }
      }
    }
    internal async Task CommitMakeColumnsSameWidth(bool? flag)
    {
      if (flag == null)
        return;

      this.WriteValue(nameof(TableFrame.MakeColumnsSameWidth), flag.Value);
      await CommitAsync(Properties.Resources.OperationUpdateFeatureGuides, false);
    }
    /// <summary>
    /// Always false, so the same-width option stays hidden for every fitting strategy.
    /// </summary>
    public bool IsMakeColumnsSameWidthVisible
    {
      get
      {
        return false;
      }
    }

    #endregion

    #region Street Index

    private StreetIndexWrapMethod? _wrapMethod;
    public StreetIndexWrapMethod? WrapMethod
    {
      get
      {
        return _wrapMethod;
      }
      set
      {
        if (SetProperty(ref _wrapMethod, value, () => WrapMethod))
        {
          CommitWrapMethod(_wrapMethod);
        }
      }
    }
    /// <summary>
    /// Writes the chosen wrap method onto the element; Query starts it at Auto when the element has
    /// no value.
    /// </summary>
    internal async Task CommitWrapMethod(StreetIndexWrapMethod? wrapMethod)
    {
      if (wrapMethod == null)
        return;

      this.WriteValue(nameof(CIMBaseStreetIndex.WrapMethod), wrapMethod.Value);
      await CommitAsync(Properties.Resources.OperationUpdateFeatureGuides, false);
    }

    /// <summary>
    /// True only when exactly one element is selected and its definition is a
    /// CIMMapProductFeatureGuide.
    /// </summary>
    public bool IsFeatureGuide
    {
      get
      {
        CIMMapProductFeatureGuide featureGuide = null;
        if (_cimElements != null && _cimElements.Length == 1)
          featureGuide = _cimElements[0] as CIMMapProductFeatureGuide;
        if (featureGuide != null)
          return true;

        return false;
      }
    }

    private ObservableCollection<FeatureGuideGapItem> _gaps;
    public ObservableCollection<FeatureGuideGapItem> Gaps => _gaps;

    /// <summary>
    /// Each gap item is given this view model and a key string, which the items use to read and
    /// write their own gap value.
    /// </summary>
    private void RefreshGaps()
    {
      if (_gaps == null)
      {
        _gaps = new ObservableCollection<FeatureGuideGapItem>();
        _gaps.Add(new FeatureGuideGapItem(TopographicRes.StreetIndexGroupGap, TopographicRes.StreetIndexGroupGapTip, this, "GroupGap"));
        _gaps.Add(new FeatureGuideGapItem(TopographicRes.HeaderGap, TopographicRes.HeaderGapTip, this, "HeaderGap"));
        NotifyPropertyChanged("Gaps");
      }
      else
      {
        foreach (var item in _gaps)
        {
          item.RefreshGap();
        }
      }
    }
    /// <summary>
    /// Sorting works on a single element only; with none or several selected this is false.
    /// </summary>
    public bool IsSortingEnabled => _elements?.Length == 1;
    

    /// <summary>
    /// These four names come from the element's fields when the panel loads; the apply-values and
    /// bookmark commands stay disabled while any of them is empty.
    /// </summary>
    public string CategoryField { get; set; }
    public string IDNField { get; set; }
    public string GridReferenceField { get; set; }
    public string NameField { get; set; }

    public ObservableCollection<FeatureGuideFieldItem> _fieldItems = new ObservableCollection<FeatureGuideFieldItem>();

    public ObservableCollection<FeatureGuideFieldItem> FieldItems
    {
      get { return _fieldItems; }
      set { SetProperty(ref _fieldItems, value, () => FieldItems); }
    }
    /// <summary>
    /// Maps each field's position in the element's Fields array to a role: position 1 is the grid
    /// reference, 2 the ID number and 3 the name, and every other position gets the None role. The
    /// array must hold at least one field per non-None role type, or the result is empty and the
    /// three role names keep their earlier values. The items are returned sorted by FieldOrder.
    /// </summary>
    private ObservableCollection<FeatureGuideFieldItem> GetElementFieldItems(CIMTableField[] fields)
    {
      var fieldItems = new ObservableCollection<FeatureGuideFieldItem>();
      int fieldTypeCount = Enum.GetValues(typeof(eFeatureGuideFieldType)).Length - 1; // -1 for eFeatureGuideFieldType.None

      if (fields == null || (fields != null && fields.Length < fieldTypeCount))
        return fieldItems;

      // Cleared before the loop so that a field skipped at its position leaves its role name
      // empty, which later disables the bookmark and apply commands.
      GridReferenceField = null;
      IDNField = null;
      NameField = null;
      foreach (var (field, index) in fields.WithIndex())
      {
        // A null entry still counts as a position, so later fields keep their roles.
        if (field == null)
          continue;

        //The category field is no longer to be included in the dropdown list
        if (string.Compare(CategoryField, field?.Name, ignoreCase: true) == 0)
          continue;

        // Hidden fields and fields with a negative order are left out of the list.
        if (!field.IsVisible || field.FieldOrder < 0)
          continue;

        bool isAutoGenFieldType = _autoGenFieldNames.Any(item => item.Equals(field.Name, StringComparison.OrdinalIgnoreCase));
        // The role comes from the array position, not the field name; for example, fields [A, B,
        // C, D, E] make B the grid reference, C the ID number and D the name, while A and E get no
        // role.
        if (index == 1)
        {
          fieldItems.Add(new FeatureGuideFieldItem(field.Name, field.DisplayName, this, eFeatureGuideFieldType.GridReferenceField, field.FieldOrder, isAutoGenFieldType));
          GridReferenceField = field.Name;
        }
        else if (index == 2)
        {
          var fieldItem = new FeatureGuideFieldItem(field.Name, field.DisplayName, this, eFeatureGuideFieldType.IDNumberField, field.FieldOrder, isAutoGenFieldType);
          // The ID number item always shows the auto-generate label, whatever its field's display
          // name is.
          fieldItem.Name = TopographicRes.FeatureGuideAutoGenerateIDNumberLabel;
          fieldItems.Add(fieldItem);
          IDNField = field.Name;
        }
        else if (index == 3)
        {
          fieldItems.Add(new FeatureGuideFieldItem(field.Name, field.DisplayName, this, eFeatureGuideFieldType.NameField, field.FieldOrder, false));
          NameField = field.Name;
        }
        else
          fieldItems.Add(new FeatureGuideFieldItem(field.Name, field.DisplayName, this, eFeatureGuideFieldType.None, field.FieldOrder, false));
      }
      // FieldOrder, not array position, decides the display order.
      return new ObservableCollection<FeatureGuideFieldItem>(fieldItems.OrderBy(item => (int)item.FieldOrder));
    }

    private ObservableCollection<FeatureGuideSortFieldItem> _sortFieldItems = new ObservableCollection<FeatureGuideSortFieldItem>();
    public ObservableCollection<FeatureGuideSortFieldItem> SortFieldItems
    {
      get { return _sortFieldItems; }
      set
      {
        SetProperty(ref _sortFieldItems, value, () => SortFieldItems);
      }
    }

    private FeatureGuideSortFieldItem _selectedSortFieldItem;
    public FeatureGuideSortFieldItem SelectedSortFieldItem
    {
      get { return _selectedSortFieldItem; }
      set { SetProperty(ref _selectedSortFieldItem, value, () => SelectedSortFieldItem); }
    }

    /// <summary>
    /// Rebuilt on every read from the single element's fields, so it reflects the latest
    /// SortFieldItems; returns null when zero or several elements are selected or no fields are
    /// found.
    /// </summary>
    public ObservableCollection<FeatureGuideSortFieldItem> UnusedSortFieldItems
    {
      get
      {
        if (_elements?.Length != 1)
          return null;

        CIMTableField[] myFields = null;

        //CIMProductFeatureGuide derives from CIMProductGridStreetIndex
        var element = _elements.FirstOrDefault();
        // A grid street index is tried first, then a feature guide; any other element type gives
        // null.
        var gsi = element as ProductGridStreetIndex;
        if (gsi != null)
          myFields = gsi.CIMProductGridStreetIndex.Fields;
        else
        {
          var fg = element as ProductFeatureGuide;
          if (fg != null)
            myFields = fg.CIMFeatureGuide.Fields;
        }

        if (myFields == null)
          return null;

        //build a list of all fields not already on the SortFieldItems
        var unusedItems = new ObservableCollection<FeatureGuideSortFieldItem>();
        //Track which fields aren't either already in the list or empty or one of the auto generated fields
        if (SortFieldItems != null)
        {
          // A field qualifies when no sort item already has its name, its name is not empty, and
          // it is not one of the computed names.
          foreach (CIMTableField myField in myFields)
          {
            // New candidates start ascending and case sensitive, matching the constructor's use in
            // InitSortFields.
            if (!SortFieldItems.Any(i => i.Name == myField.Name)
              && !string.IsNullOrEmpty(myField.Name)
              && !_autoGenFieldNames.Any(item => item.Equals(myField.Name, StringComparison.OrdinalIgnoreCase)) )
                unusedItems.Add(new FeatureGuideSortFieldItem(myField.Name, myField.DisplayName, true, true, this));
          }
        }
        return unusedItems;
      }
    }

    /// <summary>
    /// Raw sort data for one field, held until all fields are gathered and sorted by order.
    /// </summary>
    internal struct SortInfo
    {
      internal string name;
      internal string alias;
      internal FieldSortInfo info;
      internal int order;
    }

    /// <summary>
    /// Rebuilds SortFieldItems from the element's per-field sort flags, keeping the existing
    /// collection object and, where the count matches, the existing item objects.
    /// </summary>
    internal void InitSortFields()
    {
      CIMMapProductGridStreetIndex gsi = null;
      if (_cimElements != null && _cimElements.Length == 1)
        gsi = _cimElements[0] as CIMMapProductGridStreetIndex;

      CIMTableField[] fields = null;
      if (gsi != null)
        fields = gsi.Fields;
      else if (_cimElements != null && _cimElements.Length == 1)
        fields = (_cimElements[0] as CIMMapProductFeatureGuide).Fields;

      if (fields == null)
        return;

      //Construct unsorted FGSortItems and order them before
      //comparing orders and committing GuideSortItems
      var guideSortItems = new List<SortInfo>();
      // A field sorts only if it has a sort type and a non-negative order; CommitSortFields marks
      // unsorted fields with None and -1, so both checks exclude them.
      foreach (var field in fields)
      {
        // valid sort orders are positive
        if (field.SortInfo != FieldSortInfo.None && 0 <= field.SortOrder)
        {
          if (!string.IsNullOrEmpty(field.Name))
            guideSortItems.Add(new SortInfo { name = field.Name, alias = field.DisplayName, info = field.SortInfo, order = field.SortOrder });
        }
      }

      //Make temporary collection for validation
      var tmpSortFieldItems = new ObservableCollection<FeatureGuideSortFieldItem>();

      //Only add sorting Items to the view field items if there are actually any
      //Having a list with default item only doesn't work very well
      if (guideSortItems.Any())
      {
        // SortOrder decides list position; for example, orders 2, 0, 1 on fields X, Y, Z give the
        // list Y, Z, X.
        guideSortItems.Sort((si1, si2) => si1.order.CompareTo(si2.order));
        foreach (var guideSortItem in guideSortItems)
        {
          // Asc and AscCase map to ascending; DescCase and AscCase map to case sensitive, so Desc
          // gives descending and case-insensitive.
          var sortType = (guideSortItem.info == FieldSortInfo.Asc) || (guideSortItem.info == FieldSortInfo.AscCase);
          var caseSensitive = (guideSortItem.info == FieldSortInfo.AscCase) || (guideSortItem.info == FieldSortInfo.DescCase);
          tmpSortFieldItems.Add(new FeatureGuideSortFieldItem(guideSortItem.name, guideSortItem.alias, sortType, caseSensitive, this));
        }
      }

      //Capture our 'now considered' to-be-replaced original selection
      var prevSelectedItem = SelectedSortFieldItem;

      //Check for items to remove
      if (_sortFieldItems.Count != tmpSortFieldItems.Count)
      {
        // A changed count replaces every item; an equal count copies values into the existing
        // items by position instead.
        _sortFieldItems.Clear();

        foreach (FeatureGuideSortFieldItem fgSortItem in tmpSortFieldItems)
          _sortFieldItems.Add(fgSortItem);
      }
      else
      {
        foreach (var (fgSortItem, index) in tmpSortFieldItems.WithIndex())
        {
          _sortFieldItems[index].Name = fgSortItem.Name;
          _sortFieldItems[index].Tip = fgSortItem.Tip;
          _sortFieldItems[index].IsCaseSensitive = fgSortItem.IsCaseSensitive;
          _sortFieldItems[index].Ascending = fgSortItem.Ascending;
          _sortFieldItems[index].Alias = fgSortItem.Alias;
        }
      }

      // The selection is looked up again by name, because after a rebuild the old item object may
      // no longer be in the list.
      NotifyPropertyChanged("SortFieldItems");

      //Init 'selected' to our 'to-be-replaced' selected item from our new list of SortFieldItems,
      //based on its name search
      if (prevSelectedItem != null)
        SelectedSortFieldItem = SortFieldItems.Where(item => item.Name == prevSelectedItem.Name).FirstOrDefault();

      // These notices refresh the enable state and the candidate list that depend on the new sort
      // items.
      NotifyPropertyChanged("IsSortingEnabled");
      NotifyPropertyChanged("UnusedSortFieldItems");
      NotifyPropertyChanged("CanAddSortField");
    }

    /// <summary>
    /// Writes SortFieldItems back to the element: every field is first marked unsorted, then each
    /// listed item with a matching field name gets its sort type and the next order number.
    /// </summary>
    internal async Task CommitSortFields()
    {
      NotifyPropertyChanged("SortFieldItems");

      CIMMapProductGridStreetIndex gsi = null;
      if (_cimElements != null && _cimElements.Length == 1)
        gsi = _cimElements[0] as CIMMapProductGridStreetIndex;

      CIMTableField[] fields = null;
      if (gsi != null)
        fields = gsi.Fields;
      else if (_cimElements != null && _cimElements.Length == 1)
        fields = (_cimElements[0] as CIMMapProductFeatureGuide).Fields;

      if (fields == null)
        return;

      //Clear existing sorts and populate from the SortFields List
      foreach (CIMTableField field in fields)
      {
        // Resetting first means a field removed from the list does not keep its old sort flags.
        field.SortInfo = FieldSortInfo.None;
        field.SortOrder = -1;
      }

      if (SortFieldItems != null)
      {
        // Orders run 0, 1, 2 in list order; an item with no matching field does not use up a
        // number, so the orders stay contiguous.
        var order = 0;
        foreach (var item in SortFieldItems)
        {
          var ctf = fields.FirstOrDefault(f => f.Name == item.Name);
          if (ctf != null)
          {
            //true/false = asc/desc; true/false = respect/ignore case
            if (item.Ascending && item.IsCaseSensitive)
              ctf.SortInfo = FieldSortInfo.AscCase;
            else if (item.Ascending && !item.IsCaseSensitive)
              ctf.SortInfo = FieldSortInfo.Asc;
            else if (!item.Ascending && item.IsCaseSensitive)
              ctf.SortInfo = FieldSortInfo.DescCase;
            else if (!item.Ascending && !item.IsCaseSensitive)
              ctf.SortInfo = FieldSortInfo.Desc;

            ctf.SortOrder = order++;
          }
        }
      }

      // This commit uses the table-frame operation name, unlike the other setters in this panel.
      await CommitAsync(Properties.Resources.OperationUpdateTableFrames, false);
    }
    private bool _popupOpen;
    public bool PopupOpen
    {
      get { return _popupOpen; }
      set
      {
        _popupOpen = value;

        NotifyPropertyChanged(nameof(PopupOpen));
      }
    }


    private RelayCommand _addSortingFieldCommand;
    public ICommand AddSortingFieldCommand => _addSortingFieldCommand;
    /// <summary>
    /// True only when at least one field can still be added and the topographic license is present.
    /// </summary>
    public bool CanAddSortField
    {
      get
      {
        return (UnusedSortFieldItems?.Count > 0) && IsLicensed;
      }
    }

    /// <summary>
    /// The new item is added at the end and selected before the commit, so the focus call targets
    /// the last row, index Count - 1.
    /// </summary>
    internal async Task AddSortFieldAsync(AddSortFieldArgs addFieldArgs)
    {
      if (addFieldArgs == null)
        return;

      SortFieldItems.Add(addFieldArgs.FieldItem);
      SelectedSortFieldItem = addFieldArgs.FieldItem;

      await this.CommitSortFields();

      //Set the new combobox item to have focus
      SymbolizerUtils.SymbolizerDataGridSetFocus(addFieldArgs.DataGridContext, SortFieldItems.Count - 1, 0, false);
    }

    public RelayCommand RemoveSortFieldCmd { get; private set; }

    internal bool CanRemoveSortField()
    {
      return SelectedSortFieldItem != null;
    }
    internal void OnRemoveSortField()
    {
      this.RemoveSortFieldAsync();
    }
    internal async Task RemoveSortFieldAsync()
    {
      if (!CanRemoveSortField())
        return;

      // After removal the selection moves to the first remaining item, or null when the list is
      // empty.
      SortFieldItems.Remove(SelectedSortFieldItem);
      SelectedSortFieldItem = SortFieldItems?.FirstOrDefault();
      await CommitSortFields();
    }

    public RelayCommand MoveSortFieldUpCmd { get; private set; }

    internal bool CanMoveSortFieldUp()
    {
      if (SortFieldItems == null || SelectedSortFieldItem == null)
        return false;

      return (SortFieldItems.IndexOf(SelectedSortFieldItem) > 0);
    }
    internal void OnMoveSortFieldUp()
    {
      this.MoveSortFieldUpAsync();
    }
    /// <summary>
    /// Swaps the selected item with the one above it, commits the new order and then selects the
    /// item again.
    /// </summary>
    internal async Task MoveSortFieldUpAsync()
    {
      if (!CanMoveSortFieldUp())
        return;

      var selItem = SelectedSortFieldItem;
      int index = SortFieldItems.IndexOf(SelectedSortFieldItem);
      SortFieldItems.Move(index, index - 1);
      await CommitSortFields();
      // The selection is set again after the commit, keeping the moved item selected.
      SelectedSortFieldItem = selItem;
    }

    public RelayCommand MoveSortFieldDownCmd { get; private set; }

    internal bool CanMoveSortFieldDown()
    {
      if (SortFieldItems == null || SelectedSortFieldItem == null)
        return false;

      return (SortFieldItems.IndexOf(SelectedSortFieldItem) < (SortFieldItems.Count - 1));
    }
    internal void OnMoveSortFieldDown()
    {
      this.MoveSortFieldDownAsync();
    }
    internal async Task MoveSortFieldDownAsync()
    {
      if (!CanMoveSortFieldDown())
        return;

      var selItem = SelectedSortFieldItem;
      int index = SortFieldItems.IndexOf(SelectedSortFieldItem);
      SortFieldItems.Move(index, index + 1);
      await CommitSortFields();
      SelectedSortFieldItem = selItem;
    }

    /// <summary>
    /// Looks up the target field last applied for a field name on this element, matching
    /// case-insensitively; returns an empty string when the active layout, cache entry or field is
    /// not found.
    /// </summary>
    private string FindTargetField(CIMElement element, string fieldName)
    {
      var targetFieldName = "";
      var activeLayout = LayoutView.Active.Layout;
      if (activeLayout != null)
      {
        // The key joins the layout URI and element name with an underscore, the same form
        // ApplyValuesToLayerAsync uses when it stores values.
        string k = string.Format("{0}_{1}", activeLayout.URI, element.Name);
        if (_selectedExportFields.ContainsKey(k))
        {
          var ei = Array.Find(_selectedExportFields[k], item => string.Compare(item.Name, fieldName, true) == 0);
          if (ei != null)
            targetFieldName = ei.TargetField;
        }
      }
      return targetFieldName;
    }

    /// <summary>
    /// Static, so cached target fields are shared by all instances of this panel and last for the
    /// session; entries are added or replaced only after a successful tool run.
    /// </summary>
    private static Dictionary<String, FeatureGuideExportFieldItem[]> _selectedExportFields = new Dictionary<String, FeatureGuideExportFieldItem[]>();

    /// <summary>
    /// Builds the export list for a single feature guide whose layer can be found from the stored
    /// map frame name and layer URI. Only the field at position 2, the ID number role, produces an
    /// item, named with the auto ID number name and given any target field cached from the last
    /// successful run.
    /// </summary>
    internal void InitExportFields()
    {
      CIMElement element = null;
      if (_cimElements != null && _cimElements.Length == 1)
        element = _cimElements[0];

      if (element == null)
        return;

      CIMTableField[] fields = null;

      var pfg = element as CIMMapProductFeatureGuide;
      if (pfg != null)
        fields = pfg.Fields;

      if (fields == null)
        return;

      // Same minimum field count as GetElementFieldItems, so both lists turn empty under the same
      // condition.
      int fieldTypeCount = Enum.GetValues(typeof(eFeatureGuideFieldType)).Length - 1; // -1 for eFeatureGuideFieldType.None

      if (fields != null && fields.Length < fieldTypeCount)
        return;

      // The layer must resolve, because each export item is built against it.
      var colMapFrame = _container?.FindElement(_mapFrameName) as MapFrame;
      var mmLyr = colMapFrame?.FindLayer(_mapMemberUri);
      if (mmLyr == null)
        return;

      var exportFieldItems = new ObservableCollection<FeatureGuideExportFieldItem>();

      foreach (var (field, index) in fields.WithIndex())
      {
        if (field == null)
          continue;

        if (!field.IsVisible || field.FieldOrder < 0)
          continue;

        //The category field is no longer to be included in the dropdown list
        if (string.Compare(CategoryField, field?.Name, ignoreCase: true) == 0)
          continue;

        //Exclude the grid reference and the name since
        //they can be simply obtained by flipping the Index property to False
        //for the associated fields
        if (index == 2)
        {
          var tfn = FindTargetField(element, "<Auto Generate ID Number>");
          exportFieldItems.Add(new FeatureGuideExportFieldItem("<Auto Generate ID Number>", TopographicRes.StreetIndexIDNumberFieldType, eFeatureGuideFieldType.IDNumberField, tfn, mmLyr, this));
        }
      }

      // The previous selection is matched by name in the new list, since the list is replaced by
      // new item objects.
      var selectedItem = SelectedExportFieldItem;

      ExportFieldItems = exportFieldItems;
      NotifyPropertyChanged("ExportFieldItems");

      if (selectedItem != null)
        SelectedExportFieldItem = ExportFieldItems.Where(item => item.Name == selectedItem.Name).FirstOrDefault();
      NotifyPropertyChanged("ExportFieldItems");
    }

    public ObservableCollection<FeatureGuideExportFieldItem> _exportFields = new ObservableCollection<FeatureGuideExportFieldItem>();
    public ObservableCollection<FeatureGuideExportFieldItem> ExportFieldItems
    {
      get { return _exportFields; }
      set { SetProperty(ref _exportFields, value, () => ExportFieldItems); }
    }
    private FeatureGuideExportFieldItem _selectedExportFieldItem;
    public FeatureGuideExportFieldItem SelectedExportFieldItem
    {
      get { return _selectedExportFieldItem; }

      set { SetProperty(ref _selectedExportFieldItem, value, () => SelectedExportFieldItem); }
    }


    public RelayCommand ApplyValuesToLayerCmd { get; private set; }

    /// <summary>
    /// Enabled only for a single feature guide whose role fields are known, whose map frame has a
    /// map and a view in the active layout, whose layer is a feature layer with a connection that
    /// is not broken, and when at least one export item has a target field.
    /// </summary>
    internal bool CanApplyValuesToLayer()
    {
      if (_cimElements == null || _cimElements.Length != 1)
        return false;

      if (String.IsNullOrEmpty(CategoryField) || String.IsNullOrEmpty(IDNField) || String.IsNullOrEmpty(GridReferenceField) || String.IsNullOrEmpty(NameField))
        return false;

      Layout activeLayout = LayoutView.Active?.Layout;
      var featureGuide = _elements[0] as ProductFeatureGuide;
      if (activeLayout == null || featureGuide == null)
        return false;

      MapFrame mapFrame = featureGuide.MapFrame;
      if (mapFrame == null)
        return false;

      Map map = mapFrame?.Map;
      MapViewInternal mapView = LayoutsModule.ActiveLayoutView?.GetMapView(mapFrame);
      if (map == null || mapView == null)
        return false;

      var featureLayer = featureGuide.MapMember as FeatureLayer;
      if (featureLayer == null)
        return false;

      if (featureLayer.ConnectionStatus == ArcGIS.Desktop.Mapping.ConnectionStatus.Broken)
        return false;

      //At least one field is supposed to be selected
      int selectedFieldsCount = 0;
      foreach (var fgEi in ExportFieldItems)
        if (!string.IsNullOrEmpty(fgEi.TargetField))
          selectedFieldsCount++;
      if (selectedFieldsCount == 0)
        return false;

      return true;
    }
    internal void OnApplyValuesToLayer()
    {
      this.ApplyValuesToLayerAsync();
    }
    /// <summary>
    /// Runs on the queued thread: re-checks the layout, map frame and view, builds the field
    /// mapping string, runs the tool and either caches the current export items or shows the error
    /// icon.
    /// </summary>
    internal async Task ApplyValuesToLayerAsync()
    {
      if (!CanApplyValuesToLayer())
        return;

      await QueuedTask.Run(async () =>
      {
        var activeLayout = LayoutView.Active.Layout;
        var mapSurr = _elements[0] as MapSurround;
        var featureGuide = mapSurr as ProductFeatureGuide;
        var mapFrame = mapSurr.MapFrame;
        if (activeLayout == null || featureGuide == null || mapFrame == null)
          return;

        Map map = mapFrame?.Map;
        MapViewInternal mapView = LayoutsModule.ActiveLayoutView?.GetMapView(mapFrame);
        if (map == null || mapView == null)
          return;

        // Each item with a name and a target field adds a quoted name and its target, joined by
        // semicolons; for example, items A to X and B to Y give 'A' X;'B' Y.
        var exportFields = "";
        if (ExportFieldItems.Count > 0)
        {
          foreach (var item in ExportFieldItems)
          {
            if (!string.IsNullOrEmpty(item?.Name))
            {
              if (!string.IsNullOrEmpty(item?.TargetField))
              {
                if (!string.IsNullOrEmpty(exportFields))
                  exportFields = exportFields + ";";
                exportFields = exportFields + string.Format("'{0}' {1}", item.Name, item.TargetField);
              }
            }
          }
        }

        // The tool gets three arguments in this order: the layout URI, the feature guide name and
        // the mapping string.
        IGeoprocessing2 gp2 = FrameworkApplication.FindModule("esri_geoprocessing_module") as IGeoprocessing2;
        var args = new string[] {
                    activeLayout.URI,
                    featureGuide.Name,
                    exportFields
                };
        //hide error icon
        ShowApplyValuesError = System.Windows.Visibility.Collapsed;

        GPExecuteToolFlags executeFlags = GPExecuteToolFlags.None;
        IGPResult result = await gp2.ExecuteTool("ApplyElementValues_topographic", args.ToArray(), null, CancellationToken.None, null, executeFlags);

        // Only a successful run updates the cache, so a failed run keeps the earlier targets for
        // FindTargetField.
        if (!result.IsFailed)
        {
          string k = string.Format("{0}_{1}", activeLayout.URI, featureGuide.Name);
          // Clones are stored so later edits to the panel's items do not change the cached values.
          var fieldItems = ExportFieldItems.Select(item => (FeatureGuideExportFieldItem)item.Clone()).ToArray();
          _selectedExportFields[k] = fieldItems;
        }
        else
        {
          //Show error icon
          ShowApplyValuesError = System.Windows.Visibility.Visible;
        }
      });
    }

    #endregion

    #region Bookmarks

    public RelayCommand AddFeatureBookmarksCmd { get; private set; }
    /// <summary>
    /// Same checks as CanApplyValuesToLayer except that no export target field is needed.
    /// </summary>
    internal bool CanAddFeatureBookmarks()
    {
      if (_cimElements == null || _cimElements.Length != 1)
        return false;

      if (String.IsNullOrEmpty(CategoryField) || String.IsNullOrEmpty(IDNField) || String.IsNullOrEmpty(GridReferenceField) || String.IsNullOrEmpty(NameField))
        return false;

      Layout activeLayout = LayoutView.Active?.Layout;
      var featureGuide = _elements[0] as ProductFeatureGuide;
      if (activeLayout == null || featureGuide == null)
        return false;

      MapFrame mapFrame = featureGuide.MapFrame;
      if (mapFrame == null)
        return false;

      Map map = mapFrame?.Map;
      MapViewInternal mapView = LayoutsModule.ActiveLayoutView?.GetMapView(mapFrame);
      if (map == null || mapView == null)
        return false;

      var featureLayer = featureGuide.MapMember as FeatureLayer;
      if (featureLayer == null)
        return false;

      if (featureLayer.ConnectionStatus == ArcGIS.Desktop.Mapping.ConnectionStatus.Broken)
        return false;

      return true;
    }
    internal void OnAddFeatureBookmarks()
    {
      this.AddFeatureBookmarksAsync();
    }
    /// <summary>
    /// Returns the row's value for the field as text, using the coded value domain's name when the
    /// field has one. When the table has a subtype field, the row's subtype code selects the
    /// subtype whose domain is used, since domains can differ by subtype.
    /// </summary>
    public string GetDomainStringFromField(Row row, ArcGIS.Core.Data.Field field)
    {
      using (var table = row.GetTable())
      using (var tableDefn = table.GetDefinition())
      {
        var subtypeFieldName = tableDefn.GetSubtypeField();
        Subtype subtype = null;
        if (subtypeFieldName.Length != 0)
        {
          Object subtypeValue = row[subtypeFieldName];
          var subtypeCode = Convert.ToInt64(subtypeValue);
          subtype = tableDefn.GetSubtypes().First(x => x.GetCode() == subtypeCode);
        }

        var codedValueDomain = field.GetDomain(subtype) as ArcGIS.Core.Data.CodedValueDomain;
        if (codedValueDomain != null)
        {
          return codedValueDomain.GetName(row[field.Name]);
        }
        return row[field.Name]?.ToString();
      }
    }

    /// <summary>
    /// Produces a camera extent and scale for a feature: its extent is projected to the map's
    /// spatial reference and grown by 1.25, and the current scale is multiplied by the growth along
    /// the longer side. Example: a 1000 by 500 view at scale 10000 and a feature extent of 100 by
    /// 40 give 125 by 50, so the scale is 125/1000 × 10000 = 1250, rounded to 1200.
    /// </summary>
    private void GetBookmarkExtent(MapViewInternal mapView, ArcGIS.Core.Geometry.Geometry featureGeom,
                                    out Envelope bookmarkExtent, out double bookmarkScale)
    {
      // The outputs start as null and 0, which callers treat as no bookmark, for every early
      // return.
      bookmarkExtent = null;
      bookmarkScale = 0.0d;

      if (mapView == null)
        return;

      if (featureGeom == null || featureGeom.IsEmpty)
        return;

      var mapViewExtent = mapView.Extent;
      if (mapViewExtent == null || mapViewExtent.IsEmpty)
        return;

      //Scale the extent so its width and height keep the same ratio as the map window
      if (mapViewExtent.Width > 0 && mapViewExtent.Height > 0)
      {
        //Project the feature to the maps spatial reference for expansion
        var expandedExtent = GeometryEngine.Instance.Project(featureGeom.Extent, mapView.Map.SpatialReference) as Envelope;
        if (expandedExtent == null || expandedExtent.IsEmpty)
          return;

        var expandFactor = 1.25;
        //Expand the feature passed in to the desired size of the bookmark extent
        expandedExtent = expandedExtent.Expand(expandFactor, expandFactor, true);

        // The longer side of the grown extent decides which view dimension is matched.
        bool horiz = (expandedExtent.Width > expandedExtent.Height);

        var newScale = mapView?.MapScale?.Value ?? 300.0;

        if (horiz) //Keep width, adjust the height
          newScale = (expandedExtent.Width / mapViewExtent.Width) * newScale;
        else //Keep height, adjust the width
          newScale = (expandedExtent.Height / mapViewExtent.Height) * newScale;

        //Round to nearest hundred
        newScale = Math.Round(newScale / 100.0d, 0, MidpointRounding.ToEven) * 100;
        // Rounding is to the nearest hundred with ties to even (12.5 hundreds becomes 1200), and
        // the result never goes below 300.
        newScale = newScale > 300.0d ? newScale : 300.0d;

        bookmarkExtent = expandedExtent;
        bookmarkScale = newScale;
      }
    }

    /// <summary>
    /// The bookmark name places the ID, grid reference and name in that order; the description
    /// joins the guide name with the layout name in parentheses.
    /// </summary>
    readonly string BOOKMARK_NAME_FORMAT = "{0} . . . . {1} . . . . {2}"; //ID, GridRef, Name
    readonly string BOOKMARK_DESCRIPTION_FORMAT = "{0} ({1})"; //Bookmark group name and layout name

    /// <summary>
    /// Deletes earlier bookmarks made for this guide on this layout, found by a case-insensitive
    /// match of their description, so a new run replaces them instead of adding duplicates.
    /// </summary>
    private void RemoveFeatureBookmarks(Layout layout, ProductFeatureGuide featureGuide)
    {
      Map map = featureGuide?.MapFrame?.Map;
      if (map == null || layout == null)
        return;

      var bookmarks = map.GetBookmarks();
      var bookmarksToDelete = new List<Bookmark>();
      foreach (var bm in bookmarks)
      {
        if (bm == null) continue;

        string bmDescription = String.Format(BOOKMARK_DESCRIPTION_FORMAT, featureGuide.Name, layout.Name);
        if (string.Compare(bm.Description, bmDescription, ignoreCase: true) == 0)
        {
          bookmarksToDelete.Add(bm);
        }
      }

      // Matching bookmarks are collected first and removed after the loop, not while the bookmarks
      // are being walked.
      bookmarksToDelete.ForEach((item) => { map.RemoveBookmark(item); });
    }

    /// <summary>
    /// Makes one bookmark per feature that intersects the current map view extent, in the order
    /// given by SortFieldItems. Each bookmark is grouped by the feature's category value, named
    /// from its ID, grid reference and name, and placed at the centre of its grown extent.
    /// </summary>
    internal async Task AddFeatureBookmarksAsync()
    {
      if (!CanAddFeatureBookmarks())
        return;

      await QueuedTask.Run(() =>
      {
        var activeLayout = LayoutView.Active.Layout;
        var mapSurr = _elements[0] as MapSurround;
        var featureGuide = mapSurr as ProductFeatureGuide;
        var mapFrame = mapSurr.MapFrame;
        if (activeLayout == null || featureGuide == null || mapFrame == null)
          return;

        Map map = mapFrame?.Map;
        MapViewInternal mapView = LayoutsModule.ActiveLayoutView?.GetMapView(mapFrame);
        if (map == null || mapView == null)
          return;

        FeatureClass layerFC = null;
        FeatureLayer fLayer = featureGuide.MapMember as FeatureLayer;
        if (fLayer != null)
        {
          layerFC = fLayer.GetFeatureClass();
        }
        if (layerFC == null)
          return;

        // Builds an ORDER BY clause from the sort items, skipping unnamed ones; case sensitivity
        // is not part of the clause.
        string sSortFields = "";
        //ORDER BY a ASC, b DESC
        if (SortFieldItems.Count > 0)
        {
          foreach (var item in SortFieldItems)
          {
            if (!string.IsNullOrEmpty(item?.Name))
            {
              sSortFields += string.IsNullOrEmpty(sSortFields) ? "ORDER BY " : ", ";
              sSortFields += item.Name;
              sSortFields += item.Ascending ? " ASC" : " DESC";
            }
          }
        }

        // Only features whose envelope meets the current view extent are read.
        var inExtFilter = new SpatialQueryFilter
        {
          FilterGeometry = mapView.Extent,
          SpatialRelationship = SpatialRelationship.EnvelopeIntersects,
          PostfixClause = sSortFields
        };

        using (layerFC)
        using (RowCursor fcCursor = layerFC.Search(inExtFilter, false))
        {
        if (fcCursor == null)
          return;

        //Verify expected field names exist
        IReadOnlyList<ArcGIS.Core.Data.Field> layerFields = fcCursor.GetFields();
        // The category and name fields must exist on the layer; the ID and grid fields may also be
        // one of the computed names.
        var idIndex = fcCursor.FindField(CategoryField);
        if(idIndex == -1) 
          return;
        var cf = layerFields[idIndex];

        var nmIndex = fcCursor.FindField(NameField);
        if (nmIndex == -1)
          return;

        var idnIndex = fcCursor.FindField(IDNField);
        if (String.Compare(IDNField, "<Auto Generate ID Number>", true) != 0 && idnIndex == -1)
          return;

        var grdIndex = fcCursor.FindField(GridReferenceField);
        if (String.Compare(GridReferenceField, "<Auto Calculate Grid Reference>", true) != 0 && grdIndex == -1)
          return;

        // Old bookmarks are removed only after every field check passes, so a failed check leaves
        // them in place.
        RemoveFeatureBookmarks(activeLayout, featureGuide);

        // MGRS coordinates, unrounded with two digits, give the grid reference when it is
        // computed.
        var geoCoordParams = new ToGeoCoordinateParameter(GeoCoordinateType.MGRS);
        geoCoordParams.Round = false;
        geoCoordParams.NumDigits = 2;

        // Auto ID numbers count up by one within a category and jump by 5 when the category
        // changes; for example, categories A, A, B give 1, 2 and 8.
        var catBaseIDN = 1;
        string catLastValue = null;

        while (fcCursor.MoveNext())
        {
          using (var feature = fcCursor.Current as Feature)
          if (feature != null)
          {
            var oid = feature.GetObjectID();

            var shape = feature.GetShape();

            //In case a feature has a null shape, need to keep the scale/extent going
            double heightScale = 300.0d;
            Envelope geomExtent = null;
            GetBookmarkExtent(mapView, shape, out geomExtent, out heightScale);
            if (geomExtent == null || geomExtent.IsEmpty)
              continue;

            //Center is a CoreX.MapPoint
            var center = GeometryEngine.Instance.Centroid(geomExtent);

            //Create category name
            var catValue = GetDomainStringFromField(feature, cf) ?? "";
            catValue = catValue.ToUpper();
            // The first category value seen is only stored; from then on a case-insensitive change
            // adds 5 to the counter.
            if (string.IsNullOrEmpty(catLastValue))
            {
              catLastValue = catValue;
            }
            else
            {
              if (String.Compare(catLastValue,catValue, true) != 0)
              {
                catLastValue = catValue;
                catBaseIDN = catBaseIDN + 5;
              }
            }

            //Now create a bookmark name
            string IDN = "";
            // A computed ID takes the current counter, which then goes up by one; otherwise the ID
            // field's value is used.
            if (string.Compare(IDNField, "<Auto Generate ID Number>", true) == 0)
            {
              IDN = String.Format("{0}", catBaseIDN);
              catBaseIDN = catBaseIDN + 1;
            }
            else
            {
              IDN = feature[idnIndex]?.ToString();
            }

            //Create the GRID coordinate (right now takes four)
            string grd = "";
            if (string.Compare(GridReferenceField, "<Auto Calculate Grid Reference>", true) == 0)
            {
              // The grid reference is computed from the centre of the bookmark extent, not from
              // the feature's own shape.
              var gridValue = center.ToGeoCoordinateString(geoCoordParams);
              if (!string.IsNullOrEmpty(gridValue) && (gridValue?.Length > 4))
              {
                var coord = gridValue;
                var coordLength = coord.Length;
                var numberStringLength = 4;
                var startIndex = coordLength - numberStringLength;
                // Only the last four characters are kept, and only when the string is longer than
                // four; otherwise the reference stays empty.
                grd = coord.Substring(startIndex, coordLength - startIndex);
              }
            }
            else
            {
              grd = feature[grdIndex]?.ToString();
            }

            var name = feature[nmIndex]?.ToString();

            //Assemble the bookmark name, description extent etc.
            string bm_name = String.Format(BOOKMARK_NAME_FORMAT, IDN, grd, name);
            // Every bookmark from one run gets this description, which is what
            // RemoveFeatureBookmarks matches on the next run.
            string bm_desc = String.Format(BOOKMARK_DESCRIPTION_FORMAT, featureGuide.Name, activeLayout.Name);

            //Create a viewcamera with the center/extent and then a new bookmark
            var vc = new CIMViewCamera()
            {
              X = center.X,
              Y = center.Y,
              Scale = heightScale,
              Pitch = 0.0d
            };
            // The category value, in upper case, becomes the bookmark's group name.
            var bm = new CIMBookmark()
            {
              Camera = vc,
              Name = bm_name,
              GroupName = catValue,
              Description = bm_desc,
              ThumbnailImagePath = "",
              TimeExtent = null
            };

            map.AddBookmark(bm);
          }
        }
        }

      });
    }

    #endregion
    #endregion
  }
}
