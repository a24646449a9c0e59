/*
 * Backs a layout panel that edits a product grid street index table element: its map frame, its
 * source annotation layer, its title and the ordered list of fields it shows. Query reads each
 * stored value with InitialValue while _querying holds off the setters. InitMap then resolves the
 * map frame and layer and loads the layer's fields, and InitFields turns the stored CIMTableField
 * array into FieldItems. Property setters and the add, remove and move commands write values back
 * with WriteValue and commit them through CommitAsync. CommitFields rebuilds the array as one
 * positional slot per typed field followed by the untyped fields, and writes a grid reference
 * definition with it.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class ProductGridStreetIndexPanelVM : TopoSurroundPanelVM
  {
    /// <summary>
    /// True while Query loads stored values; the setter-driven writes and CommitFields return early
    /// while it is set, so loading does not write back to the element.
    /// </summary>
    private bool _querying = false;
    private string _mapFrameName;
    /// <summary>
    /// Set during SetMapFrameNameAsync; while it is true, SetMapMemberURIAsync and
    /// SetTitleTextAsync write their value but skip their own commit.
    /// </summary>
    private bool _settingMapFrameName = false;
    private string _mapUri;
    private Map _map;
    private string _mapMemberUri;
    private string _titleText;
    private bool _popupOpen;
    private List<string> _ignoredFieldNames = new List<string> { "SHAPE_Length", "SHAPE_Area" };

    private RelayCommand _addFieldCommand;
    /// <summary>
    /// Maps each field type label shown in the panel to its type; filled in Create, with an empty
    /// label for None.
    /// </summary>
    private ObservableDictionary<string, eFeatureGuideFieldType> _fieldTypes = new ObservableDictionary<string, eFeatureGuideFieldType>();
    private FeatureGuideFieldItem _selectedFieldItem;

    #region Overrides

    internal override void Create()
    {
      base.Create();

      // The add command takes its argument as AddFieldArgs; any other argument becomes null and
      // AddFieldAsync then does nothing. The other commands' can-execute checks read the current
      // SelectedFieldItem and FieldItems.
      _addFieldCommand = new RelayCommand((args) => Util.NonAwaitCall(() => AddFieldAsync(args as AddFieldArgs)), () => true, true, true);
      RemoveFieldCmd = new RelayCommand(() => OnRemoveField(), () => CanRemoveField(), true, true);
      MoveFieldUpCmd = new RelayCommand(() => OnMoveFieldUp(), () => CanMoveFieldUp(), true, true);
      MoveFieldDownCmd = new RelayCommand(() => OnMoveFieldDown(), () => CanMoveFieldDown(), true, true);

      _fieldTypes.Add("", eFeatureGuideFieldType.None);
      _fieldTypes.Add(Topographic.LocalResources.TopographicRes.StreetIndexGridReferenceFieldType, eFeatureGuideFieldType.GridReferenceField);
      _fieldTypes.Add(Topographic.LocalResources.TopographicRes.StreetIndexIDNumberFieldType, eFeatureGuideFieldType.IDNumberField);
      _fieldTypes.Add(Layouts.Properties.Resources.Name, eFeatureGuideFieldType.NameField);
    }

    /// <summary>
    /// Disconnects and drops each command built in Create before the base class is disposed; the
    /// null checks skip commands already released.
    /// </summary>
    internal override void Dispose()
    {
      if (_addFieldCommand != null)
      {
        _addFieldCommand.Disconnect();
        _addFieldCommand = null;
      }
      if (RemoveFieldCmd != null)
      {
        RemoveFieldCmd.Disconnect();
        RemoveFieldCmd = null;
      }

      if (MoveFieldUpCmd != null)
      {
        MoveFieldUpCmd.Disconnect();
        MoveFieldUpCmd = null;
      }

      if (MoveFieldDownCmd != null)
      {
        MoveFieldDownCmd.Disconnect();
        MoveFieldDownCmd = null;
      }

      base.Dispose();
    }

    internal override async Task Query()
    {
      // With no selected elements there is nothing to read, so the panel state stays as it was.
      if (_elements == null || (_elements.Length < 1))
        return;
      _querying = true;

      // map frame
      _mapFrameName = InitialValue<string>(@"MapFrame", string.Empty);
      NotifyPropertyChanged(() => MapFrameName);

      // layer
      _mapMemberUri = InitialValue(@"LayerURI", string.Empty);
      NotifyPropertyChanged(() => MapMemberURI);

      // InitMap must follow the two reads above, since it looks up the frame by _mapFrameName and
      // the layer by MapMemberURI. It must also precede InitFields, which branches on the
      // IsLayerSelected value it sets.
      await InitMap();

      // titletext
      _titleText = InitialValue(@"TitleText", string.Empty);
      NotifyPropertyChanged(() => TitleText);

      InitFields();
      NotifyPropertyChanged(() => AvailableFields);
      NotifyPropertyChanged(() => CanAddField);
      NotifyPropertyChanged(() => HasAutoCalculateGridReference);

      // Cleared here, so setter changes made after loading write and commit again.
      _querying = false;

      await base.Query();
    }

    internal override string Caption => Properties.Resources.TableOptions;
    #endregion

    #region Properties

    public bool IsLicensed => Utilities.LicenseUtil.IsTopographicLicensed();

    public override string MapFrameName
    {
      get => _mapFrameName;
      set
      {
        // The write runs only when the value actually changes, and it is started without being
        // awaited.
        if (SetProperty(ref _mapFrameName, value, () => MapFrameName))
          SetMapFrameNameAsync(value);
      }
    }

    /// <summary>
    /// Resolves the new frame's map and layer first, then stores the frame name and commits once;
    /// skipped while Query is loading.
    /// </summary>
    internal override async Task SetMapFrameNameAsync(string name)
    {
      if (_querying)
        return;

      _settingMapFrameName = true;

      await InitMap();

      WriteValue(@"MapFrame", name);
      await CommitAsync(Properties.Resources.OperationUpdateGridStreetIndex);

      _settingMapFrameName = false;
    }

    private IReadOnlyList<Field> LayerFields { get; set; }

    private async Task InitMap()
    {
      // A missing container, an unknown frame name or an element that is not a MapFrame all give a
      // null frame, leaving _map, MapURI and LayerFields null and IsLayerSelected false.
      var mapFrame = _container?.FindElement(_mapFrameName, true) as MapFrame;

      //update map for other methods
      _map = mapFrame?.Map;
      MapURI = mapFrame?.Map?.URI;

      Layer layer = mapFrame?.FindLayer(MapMemberURI);

      IsLayerSelected = layer != null;

      LayerFields = null;

      if (layer != null)
      {
        // Fields are read only through an annotation layer; any other layer type yields a null
        // feature class and so null LayerFields, while IsLayerSelected stays true.
        var annoLayer = layer as AnnotationLayer;

        // Feature class and definition access runs on the QueuedTask worker; the using blocks
        // release both once the field list has been taken.
        LayerFields = await QueuedTask.Run(() =>
        {
          using (var featClass = annoLayer?.GetFeatureClass())
          using (var layerDefinition = featClass?.GetDefinition() as FeatureClassDefinition)
            return layerDefinition?.GetFields();
        });
      }

      NotifyPropertyChanged(() => IsMapEnabled);
    }

    public bool IsMapEnabled => false;

    public bool IsLayerSelected { get; set; }

    public string MapURI
    {
      get => _mapUri;
      set => SetProperty(ref _mapUri, value, () => MapURI);
    }

    public string MapMemberURI
    {
      get => _mapMemberUri;
      set
      {
        if (SetProperty(ref _mapMemberUri, value, () => MapMemberURI))
          SetMapMemberURIAsync(_mapMemberUri);
      }
    }

    internal async Task SetMapMemberURIAsync(string uri)
    {
      if (_querying)
        return;

      WriteValue(@"LayerURI", uri);

      if (!_settingMapFrameName)
        await CommitAsync(Properties.Resources.OperationUpdateGridStreetIndex);
    }

    public Func<MapMember, bool> MapMemberFilter => new Func<MapMember, bool>(MapMemberFilterFunc);

    /// <summary>
    /// Accepts connected annotation layers, and group layers that hold at least one such layer at
    /// any depth, found through recursion; every other member is rejected.
    /// </summary>
    public bool MapMemberFilterFunc(MapMember layer)
    {
      if ((layer is AnnotationLayer) && (layer.ConnectionStatus == ConnectionStatus.Connected))
        return true;

      if (layer is GroupLayer group)
      {
        foreach (var childLayer in group.Layers)
        {
          if (MapMemberFilterFunc(childLayer))
            return true;
        }
      }

      return false;
    }

    public string TitleText
    {
      get => _titleText;
      set
      {
        if (SetProperty(ref _titleText, value, () => TitleText))
          SetTitleTextAsync(_titleText);
      }
    }

    internal async Task SetTitleTextAsync(string title)
    {
      if (_querying)
        return;

      WriteValue(@"TitleText", title);
      if (!_settingMapFrameName)
        await CommitAsync(Properties.Resources.OperationUpdateGridStreetIndex);
    }

    public RelayCommand RemoveFieldCmd { get; private set; }

    internal bool CanRemoveField()
    {
      return (SelectedFieldItem != null);
    }

    internal void OnRemoveField()
    {
      // Started without being awaited, so the command returns before the commit ends; the move
      // commands work the same way.
      RemoveFieldAsync();
    }

    internal async Task RemoveFieldAsync()
    {
      if (!CanRemoveField())
        return;

      FieldItems.Remove(SelectedFieldItem);
      // After removal the selection moves to the first remaining item, or to null when the list is
      // empty, which disables remove and both move commands.
      SelectedFieldItem = FieldItems?.FirstOrDefault();
      await CommitFields();
    }

    public RelayCommand MoveFieldUpCmd { get; private set; }

    internal bool CanMoveFieldUp()
    {
      if (FieldItems == null || SelectedFieldItem == null)
        return false;

      // IndexOf returns -1 for an item not in the list, which also fails this test.
      return (FieldItems.IndexOf(SelectedFieldItem) > 0);
    }

    internal void OnMoveFieldUp()
    {
      MoveFieldUpAsync();
    }

    internal async Task MoveFieldUpAsync()
    {
      if (!CanMoveFieldUp())
        return;

      var currentIndex = FieldItems.IndexOf(SelectedFieldItem);
      // ObservableCollection.Move shifts the item in place; CommitFields then turns the new
      // positions into FieldOrder values.
      FieldItems.Move(currentIndex, currentIndex - 1);

      await CommitFields();
    }

    public RelayCommand MoveFieldDownCmd { get; private set; }

    internal bool CanMoveFieldDown()
    {
      if (FieldItems == null || SelectedFieldItem == null)
        return false;

      // For a three-item list, the items at indexes 0 and 1 can move down, and the last item, at
      // index 2, cannot.
      return FieldItems.IndexOf(SelectedFieldItem) < FieldItems.Count - 1;
    }

    internal void OnMoveFieldDown()
    {
      MoveFieldDownAsync();
    }

    internal async Task MoveFieldDownAsync()
    {
      if (!CanMoveFieldDown())
        return;

      var currentIndex = FieldItems.IndexOf(SelectedFieldItem);
      FieldItems.Move(currentIndex, currentIndex + 1);

      await CommitFields();
    }

    public ObservableCollection<FeatureGuideFieldItem> AvailableFields
    {
      get
      {
        // Rebuilt on every read, so each caller gets a fresh list that reflects the current
        // FieldItems and LayerFields.
        var availableFields = new ObservableCollection<FeatureGuideFieldItem>();
        if (LayerFields == null || LayerFields?.Count == 0)
          return availableFields;

        // The auto-calculate pseudo field is offered only while no item in FieldItems already uses
        // it, so at most one can be added from here.
        if (!FieldItems.Any(item => item.IsAutoGenerateGridRef))
        {
          // Add the Auto Calculate Grid Reference item to the list
          availableFields.Add(new FeatureGuideFieldItem("<Auto Calculate Grid Reference>",
                                     Topographic.LocalResources.TopographicRes.StreetIndexGridReferenceDisplayName,
                                     this, eFeatureGuideFieldType.GridReferenceField, -1, true));
        }

        foreach (var @field in LayerFields)
        {
          // Layer fields already listed, matched by exact name, are left out; new entries start
          // untyped with field order -1.
          if (!FieldItems.Any(item => item.Name == @field.Name))
            availableFields.Add(new FeatureGuideFieldItem(@field.Name, @field.AliasName, this, eFeatureGuideFieldType.None, -1));
        }

        return availableFields;
      }
    }

    public bool PopupOpen
    {
      get => _popupOpen;
      set
      {
        _popupOpen = value;
        // Opening the popup raises a change for AvailableFields, so the list is rebuilt against
        // the current FieldItems.
        if (_popupOpen)
          NotifyPropertyChanged(() => AvailableFields);
        NotifyPropertyChanged(() => PopupOpen);
      }
    }

    public ICommand AddFieldCommand => _addFieldCommand;

    /// <summary>
    /// Builds AvailableFields anew on each read; false when nothing is left to add or the
    /// topographic license check fails.
    /// </summary>
    public bool CanAddField => (AvailableFields?.Count > 0 && IsLicensed);

    internal async Task AddFieldAsync(AddFieldArgs addFieldArgs)
    {
      if (addFieldArgs == null)
        return;

      // The new item is appended and selected before committing, so CommitFields treats it as the
      // selection and resets any other item of the same type to None.
      FieldItems.Add(addFieldArgs.FieldItem);
      SelectedFieldItem = addFieldArgs.FieldItem;
      await CommitFields();
      // Set focus to the last item entered
      SymbolizerUtils.SymbolizerDataGridSetFocus(addFieldArgs.DataGridContext, FieldItems.Count - 1, 0, false);
    }

    public bool HasAutoCalculateGridReference => FieldItems.Any(item => item.IsAutoGenerateGridRef);

    public ObservableDictionary<string, eFeatureGuideFieldType> FieldTypes
    {
      get => _fieldTypes;
      set
        => SetProperty(ref _fieldTypes, value, () => FieldTypes);
    }

    /// <summary>
    /// InitFields edits this collection in place rather than through the setter, then raises the
    /// FieldItems change itself.
    /// </summary>
    public ObservableCollection<FeatureGuideFieldItem> _fieldItems = new ObservableCollection<FeatureGuideFieldItem>();

    /// <summary>
    /// Gets the field collection.
    /// </summary>
    public ObservableCollection<FeatureGuideFieldItem> FieldItems
    {
      get => _fieldItems;
      set => SetProperty(ref _fieldItems, value, () => FieldItems);
    }

    public FeatureGuideFieldItem SelectedFieldItem
    {
      get => _selectedFieldItem;
      set
        => SetProperty(ref _selectedFieldItem, value, () => SelectedFieldItem);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Entry positions in the stored array carry the field type. The entry at index
    /// (int)GridReferenceField becomes the grid reference item, and likewise for the ID number and
    /// name types, while any other index gives an untyped item. Null entries, hidden entries and
    /// entries with a negative FieldOrder are dropped, and the rest are sorted by FieldOrder.
    /// </summary>
    private ObservableCollection<FeatureGuideFieldItem> GetVisibleFields(CIMTableField[] fields)
    {
      var visibleFields = new ObservableCollection<FeatureGuideFieldItem>();

      int fieldTypeCount = Enum.GetValues(typeof(eFeatureGuideFieldType)).Length - 1;
      // An array shorter than the number of typed slots cannot hold every slot, so an empty list
      // is returned.
      if (fields != null && fields.Length < fieldTypeCount)
        return visibleFields;

      foreach (var cimField in fields.WithIndex())
      {
        var tableField = cimField.item;
        var fieldTypeVal = cimField.index;
        if ((tableField != null) && tableField.IsVisible && (tableField.FieldOrder >= 0))
        {
          // Only the pseudo field name, compared without case, marks a grid reference or ID number
          // item as auto-calculated; name and untyped items are never marked.
          var isAutoCalc = string.Compare(tableField.Name, "<Auto Calculate Grid Reference>", ignoreCase: true) == 0;
          if (fieldTypeVal == (int)eFeatureGuideFieldType.GridReferenceField)
            visibleFields.Add(new FeatureGuideFieldItem(tableField.Name, tableField.DisplayName, this, eFeatureGuideFieldType.GridReferenceField, tableField.FieldOrder, isAutoCalc));
          else if (fieldTypeVal == (int)eFeatureGuideFieldType.IDNumberField)
            visibleFields.Add(new FeatureGuideFieldItem(tableField.Name, tableField.DisplayName, this, eFeatureGuideFieldType.IDNumberField, tableField.FieldOrder, isAutoCalc));
          else if (fieldTypeVal == (int)eFeatureGuideFieldType.NameField)
            visibleFields.Add(new FeatureGuideFieldItem(tableField.Name, tableField.DisplayName, this, eFeatureGuideFieldType.NameField, tableField.FieldOrder));
          else
            visibleFields.Add(new FeatureGuideFieldItem(tableField.Name, tableField.DisplayName, this, eFeatureGuideFieldType.None, tableField.FieldOrder));
        }
      }

      // Example: visible entries with FieldOrder 2, 0 and 1 come back in the order 0, 1, 2, which
      // is the row order used for FieldItems.
      return new ObservableCollection<FeatureGuideFieldItem>(visibleFields.OrderBy(item => item.FieldOrder));
    }

    internal void InitFields()
    {
      var gr = InitialValue<CIMMapProductGridReference>(@"GridReference", null);
      var idFieldName = InitialValue(@"IDNumberFieldName", string.Empty);
      var visibleFieldArray = InitialValue<CIMTableField[]>(@"Fields", null);

      // With no layer the list empties; with a layer but a stored array that is null or has fewer
      // than four entries, the current items are kept as they are.
      if (!IsLayerSelected)
      {
        _fieldItems.Clear();
      }
      else if (IsLayerSelected && visibleFieldArray != null && visibleFieldArray != null && visibleFieldArray.Length >= 4)
      {
        var visibleFields = GetVisibleFields(visibleFieldArray);
        // remove existing items if the count isn't the same
        if (_fieldItems.Count != visibleFields.Count)
        {
          //remove the old Items
          _fieldItems.Clear();
          //Add the Items using the new order
          foreach (var visField in visibleFields)
          {
            _fieldItems.Add(visField);
          }
        }
        else
        {
          // Just update the values otherwise to preserve the scroll bar position in the data grid
          foreach (var valtup in visibleFields.WithIndex())
          {
            var visFieldIndex = valtup.index;
            // Items are matched by position only; after a reorder, the item at each index takes
            // the values of the entry now sorted there.
            _fieldItems[visFieldIndex].SetValues(visibleFields[visFieldIndex]);
          }
        }
      }

      NotifyPropertyChanged(() => FieldItems);

      // Set the selected field - happens when a field has been added/removed/ordered.
      var selectedItemName = SelectedFieldItem?.Name;
      // The selection is matched back by name, because the list may have been rebuilt with new
      // objects or had its values swapped between positions; no match gives null.
      if (!string.IsNullOrWhiteSpace(selectedItemName))
        SelectedFieldItem = FieldItems.Where(item => item.Name == selectedItemName).FirstOrDefault();

      NotifyPropertyChanged(() => HasAutoCalculateGridReference);
    }

    /// <summary>
    /// Treats FieldItems as the source of truth, rewrites the stored Fields and GridReference
    /// values from it and then commits; does nothing while Query is loading.
    /// </summary>
    internal async Task CommitFields(string updateFieldName = @"")
    {
      if (_querying)
        return;

      // only 1 field of each type except noneShow fields
      if ((SelectedFieldItem != null) && ((int)SelectedFieldItem.FieldType > -1))
      {
        // Example: if the selected item is made the name field while another item already is, that
        // other item becomes None, so each typed slot is claimed by one item.
        FieldItems.Where(item => (item.Name != SelectedFieldItem.Name) && (item.FieldType == SelectedFieldItem.FieldType))
              .ToList()
              .ForEach(item => { item.FieldType = eFeatureGuideFieldType.None; });
      }
      NotifyPropertyChanged(() => FieldItems);
      NotifyPropertyChanged(() => HasAutoCalculateGridReference);
      CIMMapProductGridReference gr = null;

      var visibleFields = InitialValue<CIMTableField[]>(@"Fields", null);

      var updatedVisibleList = new List<CIMTableField>();

      // First re-create all the list and set them to ">-1"
      var fieldTypeCount = Enum.GetValues(typeof(eFeatureGuideFieldType)).Length - 1;
      // The first fieldTypeCount stored entries are the typed slots; each is hidden first, so a
      // type that no item claims is written back invisible. This step expects the stored array to
      // hold at least that many entries.
      for (var enumVal = 0; enumVal < fieldTypeCount; enumVal++)
      {
        var vField = visibleFields[enumVal];
        vField.IsVisible = false;

        updatedVisibleList.Add(vField);
      }

      CIMTableField tableField = null;

      // Each item's position becomes its FieldOrder. Example: items [Street (None), Id
      // (IDNumberField)] put Street into a new appended entry with order 0, and fill the slot at
      // index (int)IDNumberField with Id and order 1.
      foreach (var (fieldItem, curIndex) in _fieldItems.WithIndex())
      {
        var fieldTypeVal = (int)fieldItem.FieldType;
        if (fieldTypeVal > -1)
        {
          // A typed item overwrites the name, display name and order of its slot entry; a grid
          // reference item also names its field in a new grid reference definition.
          tableField = updatedVisibleList[fieldTypeVal];
          tableField.Name = fieldItem.Name;
          tableField.DisplayName = fieldItem.DisplayName;
          tableField.FieldOrder = curIndex;
          tableField.IsVisible = true;

          if (fieldItem.FieldType == eFeatureGuideFieldType.GridReferenceField)
          {
            gr = new CIMMapProductGridReference();
            gr.GridReferenceFieldName = fieldItem.Name;
          }
        }
        else
        {
          tableField = new CIMTableFrameField();
          tableField.Name = fieldItem.Name;
          tableField.DisplayName = fieldItem.DisplayName;
          tableField.FieldOrder = curIndex;
          tableField.IsVisible = true;
          // Sort settings carry over from a stored entry with the same name, so reordering or
          // retyping keeps a column's sort.
          var vField = visibleFields.Where(item => item.Name == fieldItem.Name).FirstOrDefault();
          if (vField != null)
          {
            tableField.SortInfo = vField.SortInfo;
            tableField.SortOrder = vField.SortOrder;
          }

          updatedVisibleList.Add(tableField);
        }
      }

      // With no grid reference item, a default definition with 1x1 km MGRS precision and an empty
      // field name is written instead.
      if (gr == null)
      {
        gr = new CIMMapProductGridReference();
        gr.PrecisionLevel = GridReferencePrecisionLevel.MGRS_1x1km;
        gr.GridReferenceFieldName = "";
      }

      // Both values are written before the single commit call below.
      WriteValue(@"GridReference", gr);
      WriteValue(@"Fields", updatedVisibleList?.ToArray());
      await CommitAsync(Properties.Resources.OperationUpdateGridStreetIndex);
    }
    #endregion
  }

  /// <summary>
  /// Provides indexed enumeration for an IEnumerable
  /// </summary>
  /// <remarks>
  /// To use, call the WithIndex() extension method on any IEnumerable to get an enumeration of a Tuples
  /// ((tuple1.item1, tuple1.index1) , (tuple2.item2, tuple2.index2), ...)
  /// </remarks>
  /// <example>
  /// var list = new []
  /// {
  ///     "Larry",
  ///     "Moe", 
  ///     "Curly"        
  /// };
  ///
  /// var formatString = "My name is {0} and I am at index {1}!";
  /// foreach (var itemToPrint in list.WithIndex())
  /// {
  ///     var iResult = String.Format(formatString, 
  ///                                         itemToPrint.item,
  ///                                         itemToPrint.index);
  ///     Console.WriteLine(iResult);
  /// }            
  /// /* Yields:
  /// My name is Larry and I am at index 0!
  /// My name is Moe and I am at index 1!
  /// My name is Curly and I am at index 2!
  /// */
  /// </example>
  public static class ListExtension
  {
    /// <summary>
    /// Enumerate an IEnumerable with an index
    /// </summary>
    public static IEnumerable<(T item, int index)> WithIndex<T>(this IEnumerable<T> self)
        => self.Select((item, index) => (item, index));

    #region Move Item Extension Functions
    /// <summary>
    /// Moves the item at index to position 0 and shifts the items before it one place right,
    /// keeping their order. Example: [a, b, c, d] with index 2 becomes [c, a, b, d]; index 0 leaves
    /// the list unchanged.
    /// </summary>
    public static void MoveItemAtIndexToFront<T>(this List<T> list, int index)
    {
      var temp = list[index];

      for (int i = index; i > 0; i--)
        list[i] = list[i - 1];

      list[0] = temp;
    }

    #endregion
  }
}
