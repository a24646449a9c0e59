/*
 * Acts as the view model for one node in a tree of a knowledge graph data model: the graph, its
 * entity and relationship type groups, each type, and the type's properties, indexes and
 * endpoints. A node wraps an optional DataItem and prefers that item's name, field type, geometry
 * type and creation states over its own fields. It listens to the item's property and collection
 * changes to add, remove or re-path child nodes. Sorting and filtering go through a
 * ListCollectionView over Children, and filters start at an EntityTypes or RelationshipTypes node
 * and recurse downward. While IsEditing is true, a renamed caption lives in a temporary string, is
 * validated through IDataErrorInfo against names gathered when editing began, and is written to
 * the data item when editing ends.
 */
using ArcGIS.Core.Internal.CIM;

using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Mapping;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class TocTreeViewItemInfo : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, ISupportSelection, ISupportSubSelection, ISupportExpansion, ISupportEditing, System.ComponentModel.IDataErrorInfo
  {
    #region Fields...

    private bool _isNew;
    private bool _isSelected;
    private bool _isDeleted;
    private bool _isModified;
    private bool _isExpanded;
    private bool _isEditing;
    private bool _showSubSelection;
    private int _subSelectionCount;
    private DataModelItemType _itemType;
    private SupportedEsriFieldType _fieldType;
    private SupportedMitaDorType _geometryType;
    /// <summary>
    /// Caption used only when DataItem has no name info; Key also reads this field directly.
    /// </summary>
    private string _caption = string.Empty;
    /// <summary>
    /// Name being typed while IsEditing is true, so the data item keeps its old name until editing
    /// ends.
    /// </summary>
    private string _tempCaption = string.Empty;
    /// <summary>
    /// Set through Parent, whose setter also reruns the nearest types filter.
    /// </summary>
    private TocTreeViewItemInfo _parent;
    private object _dataItem;
    /// <summary>
    /// View over _children that carries the sort descriptions and filter predicate used by
    /// SortChildren, FilterChildren and GetVisibleChildren.
    /// </summary>
    private ListCollectionView _childrenView;
    /// <summary>
    /// Entries from the root down to this node as (item type, name, data item); the last entry sets
    /// ItemType and Caption.
    /// </summary>
    private List<ValueTuple<DataModelItemType, string, object>> _path = new List<ValueTuple<DataModelItemType, string, object>>();
    private ObservableCollection<TocTreeViewItemInfo> _children = new ObservableCollection<TocTreeViewItemInfo>();
    /// <summary>
    /// Selectable items counted by EvaluateSubSelection; null means no sub-selection indicator is
    /// shown.
    /// </summary>
    private List<ISupportSelection> _subElements;
    private bool _showItemColorCoded;
    /// <summary>
    /// The filter fields below are stored by FilterChildren and read back by ApplyFilter and
    /// ReapplyFilter.
    /// </summary>
    private DataModelFilterType _filterType;
    private string _filterText;
    private object _filterFieldType;
    private bool _isFiltering;
    /// <summary>
    /// Total of selectable sub-elements, compared with the selected count to decide on a
    /// partial-selection indicator.
    /// </summary>
    private int _itemsCount;
    /// <summary>
    /// Names that a new Caption must not match (ignoring case), filled by PrepareExistingNames when
    /// editing begins.
    /// </summary>
    private List<string> _existingNames = new List<string>();
    /// <summary>
    /// Last message from the IDataErrorInfo indexer, returned by Error.
    /// </summary>
    private string _error = string.Empty;

    #endregion

    #region Ctor...

    /// <summary>
    /// Builds the view once over the children collection; Children is never replaced, so the view
    /// stays valid for the node's lifetime.
    /// </summary>
    public TocTreeViewItemInfo()
    {
      _childrenView = System.Windows.Data.CollectionViewSource.GetDefaultView(_children) as System.Windows.Data.ListCollectionView;
    }

    #endregion Ctor...

    #region Members...

    /// <summary>
    /// Returns the stored _caption field, not Caption, so nodes backed by a named data item report
    /// the caption they held before the item was set.
    /// </summary>
    public object Key
    {
      get { return _caption; }
    }

    public bool IsNew
    {
      // A DataItem implementing ISupportCreationStates wins; the local flag only counts for nodes
      // without such an item. IsDeleted and IsModified follow the same rule.
      get
      {
        return (_dataItem is ISupportCreationStates dataItem) ? dataItem.IsNew : _isNew;
      }

      // Writes only the local flag, which the getter ignores when DataItem reports its own states.
      set
      {
        _isNew = value;
        NotifyPropertyChanged("IsNew");
      }
    }

    public bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        _isSelected = value;
        NotifyPropertyChanged("IsSelected");
      }
    }

    public bool IsDeleted
    {
      get
      {
        return (_dataItem is ISupportCreationStates dataItem) ? dataItem.IsDeleted : _isDeleted;
      }
      set
      {
        _isDeleted = value;
        NotifyPropertyChanged("IsDeleted");
      }
    }

    public bool IsModified
    {
      get
      {
        return (_dataItem is ISupportCreationStates dataItem) ? dataItem.IsModified : _isModified;
      }
      set
      {
        _isModified = value;
        NotifyPropertyChanged("IsModified");
      }
    }

    public bool IsExpanded
    {
      get
      {
        return _isExpanded;
      }
      set
      {
        _isExpanded = value;
        NotifyPropertyChanged("IsExpanded");
      }
    }

    public bool IsEditing
    {
      get
      {
        return _isEditing;
      }
      // Starting an edit gathers the names to check against and copies the current name into the
      // temporary caption; ending it writes the temporary caption back to the data item, so
      // canceling requires resetting Caption before turning editing off.
      set
      {
        _isEditing = value;
        NotifyPropertyChanged("IsEditing");

        if (_isEditing)
        {
          // Runs after _isEditing is already true, so Caption read inside it returns the temporary
          // caption as it was before this edit.
          PrepareExistingNames();

          if (_dataItem is ISupportNameInfo typeBase)
            _tempCaption = typeBase.Name;
        }
        else
        {
          if (_dataItem is ISupportNameInfo typeBase)
            typeBase.Name = _tempCaption;
        }
      }
    }

    public bool CanEdit
    {
      // Only nodes marked new can be renamed, and only entity types, relationship types,
      // properties and indexes.
      get
      {
        return ((IsNew) && (ItemType == DataModelItemType.EntityType || ItemType == DataModelItemType.RelationshipType || ItemType == DataModelItemType.Property || ItemType == DataModelItemType.Index));
      }
    }

    public bool ShowSubSelection
    {
      get
      {
        return _showSubSelection;
      }

      set
      {
        _showSubSelection = value;
        NotifyPropertyChanged("ShowSubSelection");
      }
    }

    public int SubSelectionCount
    {
      get
      {
        return _subSelectionCount;
      }

      set
      {
        _subSelectionCount = value;
        NotifyPropertyChanged("SubSelectionCount");
      }
    }

    public DataModelItemType ItemType
    {
      get
      {
        return _itemType;
      }
      set
      {
        _itemType = value;
        NotifyPropertyChanged("ItemType");
      }
    }

    public string Caption
    {
      // With a named data item the name is read from the item, except during editing when the
      // pending temporary caption is shown.
      get
      {
        var caption = _caption;
        if (_dataItem is ISupportNameInfo typeBase)
        {
          if (_isEditing)
            caption = _tempCaption;
          else
            caption = typeBase.Name;
        }

        return caption;
      }

      // Mirrors the getter: while editing only the temporary caption changes; otherwise a named
      // data item is renamed directly, which raises its own PropertyChanged back into
      // DataItem_PropertyChanged.
      set
      {
        if (_dataItem is ISupportNameInfo typeBase)
        {
          if (_isEditing)
            _tempCaption = value;
          else
            typeBase.Name = value;
        }
        else
        {
          _caption = value;
        }

        // CaptionFormatted and Description are both derived from the name, so they are raised
        // together with Caption.
        NotifyPropertyChanged("Caption");
        NotifyPropertyChanged("CaptionFormatted");
        NotifyPropertyChanged("Description");
      }
    }

    public string CaptionFormatted
    {
      get
      {
        return (_dataItem is ISupportNameInfo typeBase) ? typeBase.NameFormatted : _caption;
      }
    }

    public List<ValueTuple<DataModelItemType, string, object>> Path
    {
      get
      {
        return _path;
      }

      // Null or empty lists are ignored and leave the old path in place; otherwise the list is
      // copied, so later changes to the caller's list don't reach this node.
      set
      {
        if (value != null && value.Count > 0)
        {
          _path.Clear();
          _path.AddRange(value);

          // For example, a path ending in (Property, "Age", p) sets ItemType to Property and
          // Caption to "Age"; with DataItem already set, that Caption write also assigns "Age" to
          // p's Name.
          var nodeTuple = _path.Last();
          this.ItemType = nodeTuple.Item1;
          this.Caption = nodeTuple.Item2;
        }
      }
    }

    public TocTreeViewItemInfo Parent
    {
      get
      {
        return _parent;
      }

      set
      {
        // Reruns the filter of the enclosing types group, so a node moved into a filtered branch
        // gets hidden or shown at once.
        _parent = value;

        ReapplyFilter();
      }
    }

    public object DataItem
    {
      get
      {
        return _dataItem;
      }

      // Handlers are detached from the old item before the new one is stored so that events from a
      // replaced item never reach this node; setting null only detaches.
      set
      {
        if (_dataItem != null)
        {
          if (_dataItem is INotifyPropertyChanged dataItemNP)
            dataItemNP.PropertyChanged -= DataItem_PropertyChanged;

          if (_dataItem is ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling.ISupportTypeProperties supportTypeProperties)
            supportTypeProperties.Properties.CollectionChanged -= Properties_CollectionChanged;

          if (_dataItem is ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling.ISupportTypeIndexes supportTypeIndexes)
            supportTypeIndexes.Indexes.CollectionChanged -= Indexes_CollectionChanged;

          // For relationship type groups the Relationships collection holds the endpoints and
          // drives the Endpoints child node.
          if (_dataItem is RelationshipTypeGroupInfo typeGroupInfo)
            typeGroupInfo.Relationships.CollectionChanged -= Endpoints_CollectionChanged;

        }

        _dataItem = value;

        if (_dataItem != null)
        {
          if (_dataItem is INotifyPropertyChanged dataItemNP)
            dataItemNP.PropertyChanged += DataItem_PropertyChanged;

          if (_dataItem is ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling.ISupportTypeProperties supportTypeProperties)
            supportTypeProperties.Properties.CollectionChanged += Properties_CollectionChanged;

          if (_dataItem is ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling.ISupportTypeIndexes supportTypeIndexes)
            supportTypeIndexes.Indexes.CollectionChanged += Indexes_CollectionChanged;

          if (_dataItem is RelationshipTypeGroupInfo typeGroupInfo)
            typeGroupInfo.Relationships.CollectionChanged += Endpoints_CollectionChanged;

          // State and caption bindings now read from the new item, so they are refreshed right
          // away.
          NotifyPropertyChanged("IsNew");
          NotifyPropertyChanged("IsDeleted");
          NotifyPropertyChanged("Caption");
          NotifyPropertyChanged("CaptionFormatted");
        }
      }
    }

    public ObservableCollection<TocTreeViewItemInfo> Children
    {
      get
      {
        return _children;
      }
    }

    public List<ISupportSelection> SubElements
    {
      get
      {
        return _subElements;
      }

      set
      {
        _subElements = value;
      }
    }

    public SupportedEsriFieldType FieldType
    {
      // As with the creation states, the data item's field type wins over the local one;
      // GeometryType works the same way.
      get
      {
        return (_dataItem is ISupportFieldTypeInfo fieldTypeInfo) ? fieldTypeInfo.FieldType : _fieldType;
      }
      // Image and Description both depend on the field type for property nodes, so they are raised
      // here as well.
      set
      {
        _fieldType = value;
        NotifyPropertyChanged("FieldType");
        NotifyPropertyChanged("Image");
        NotifyPropertyChanged("Description");
      }
    }

    public SupportedMitaDorType GeometryType
    {
      get
      {
        return (_dataItem is ISupportGeometryTypeInfo geometryTypeInfo) ? geometryTypeInfo.GeometryType : _geometryType;
      }
      set
      {

        _geometryType = value;
        NotifyPropertyChanged("GeometryType");
        NotifyPropertyChanged("Image");
        NotifyPropertyChanged("Description");
      }
    }

    public ImageSource Image
    {
      get
      {
        ImageSource result = null;
        // Picks a 16-pixel icon by item type; unlisted item types fall back to the graph icon.
        switch (_itemType)
        {
          case DataModelItemType.Graph:
            result = Utilities.GetImage("KnowledgeGraph16");
            break;
          case DataModelItemType.FileKnowledgeGraph:
            result = Utilities.GetImage("KnowledgeGraphFileDataSource16");
            break;
          case DataModelItemType.EntityTypes:
            result = Utilities.GetImage("KnowledgeGraphEntity16");
            break;
          case DataModelItemType.EntityType:
            result = Utilities.GetImage("PyWindowGeneric16");
            break;
          case DataModelItemType.RelationshipTypes:
            result = Utilities.GetImage("KnowledgeGraphRelationship16");
            break;
          case DataModelItemType.RelationshipType:
            result = Utilities.GetImage("AviationRightArrowBlue16");
            break;
          case DataModelItemType.Indexes:
          case DataModelItemType.Index:
          case DataModelItemType.SearchIndexes:
          case DataModelItemType.SearchIndex:
            result = Utilities.GetImage("AttributesWindow16");
            break;
          case DataModelItemType.Properties:
            result = Utilities.GetImage("GenericProperties16");
            break;
          case DataModelItemType.Property:
            // A property with any geometry type other than Null gets its geometry icon; otherwise
            // the field type decides the icon.
            result = (GeometryType != SupportedMitaDorType.Null) ?
                                      Utilities.GetImageFromMitaDorType((mitaDor.mitaDorType)GeometryType) :
                                      Utilities.GetImageFromEsriFieldType((quaraRel.esriFieldType)FieldType);
            break;

          default:
            result = Utilities.GetImage("KnowledgeGraph16");
            break;
        }

        return result;
      }
    }

    public string Description
    {
      get
      {
        // Only property nodes get a type suffix, for example "Age (<field type name>)" or "Shape
        // (<geometry type name>)"; all other nodes show CaptionFormatted alone.
        var description = CaptionFormatted;
        if (_itemType == DataModelItemType.Property)
        {
          if (GeometryType != SupportedMitaDorType.Null)
          {
            var geometryTypeName = Utilities.GetNameFromMitaDorType((mitaDor.mitaDorType)GeometryType);
            description = CaptionFormatted + " (" + geometryTypeName + ")";
          }
          else
          {
            var fieldTypeName = Utilities.GetNameFromEsriFieldType((quaraRel.esriFieldType)FieldType);
            description = CaptionFormatted + " (" + fieldTypeName + ")";
          }
        }

        return description;
      }
    }

    public bool HasItems
    {
      get
      {
        return _itemsCount > 0;
      }
    }

    public int ItemsCount
    {
      get
      {
        return _itemsCount;
      }
      // HasItems is derived from the count, so both are raised together.
      set
      {
        _itemsCount = value;
        NotifyPropertyChanged("ItemsCount");
        NotifyPropertyChanged("HasItems");
      }
    }

    public bool ShowItemColorCoded
    {
      get
      {
        return _showItemColorCoded;
      }
      // The value is pushed to every descendant through their setters, and a change on either type
      // group under a graph root raises ShowItemColorCodedChanged with both groups' before and
      // after states.
      set
      {
        _showItemColorCoded = value;
        NotifyPropertyChanged("ShowItemColorCoded");

        foreach (var child in _children)
          child.ShowItemColorCoded = _showItemColorCoded;

        switch (_itemType)
        {
          case DataModelItemType.EntityTypes:
          case DataModelItemType.RelationshipTypes:
            {
              if (_parent != null && (_parent.ItemType == DataModelItemType.Graph || _parent.ItemType == DataModelItemType.FileKnowledgeGraph))
              {
                var entityTypesNode = _parent.Children.FirstOrDefault(child => child.ItemType == DataModelItemType.EntityTypes);
                var relationshipTypesNode = _parent.Children.FirstOrDefault(child => child.ItemType == DataModelItemType.RelationshipTypes);

                if (entityTypesNode != null && relationshipTypesNode != null)
                {
                  // This node's former value is taken as the opposite of the new one; the
                  // sibling's value is unchanged, so it is both its former and new value. For
                  // example, turning entity coloring on while relationships are off yields (false,
                  // false, true, false).
                  var formerEntityColorCoding = (entityTypesNode == this) ? !_showItemColorCoded : entityTypesNode.ShowItemColorCoded;
                  var formerRelationshipColorCoding = (relationshipTypesNode == this) ? !_showItemColorCoded : relationshipTypesNode.ShowItemColorCoded;

                  var newEntityColorCoding = (entityTypesNode == this) ? _showItemColorCoded : entityTypesNode.ShowItemColorCoded;
                  var newRelationshipColorCoding = (relationshipTypesNode == this) ? _showItemColorCoded : relationshipTypesNode.ShowItemColorCoded;

                  OnShowItemColorCodedChanged(formerEntityColorCoding, formerRelationshipColorCoding, newEntityColorCoding, newRelationshipColorCoding);
                }
              }

              break;
            }
        }
      }
    }

    public string FilterText
    {
      get
      {
        return _filterText;
      }
    }

    public object FilterFieldType
    {
      get
      {
        return _filterFieldType;
      }
    }

    public DataModelFilterType FilterType
    {
      get
      {
        return _filterType;
      }
    }

    public bool IsFiltering
    {
      get
      {
        return _isFiltering;
      }
    }

    #endregion

    #region Events...

    /// <summary>
    /// Arguments are former entity, former relationship, new entity and new relationship color
    /// coding.
    /// </summary>
    public event Action<bool, bool, bool, bool> ShowItemColorCodedChanged;

    #endregion

    #region Public methods...

    /// <summary>
    /// Existing sort descriptions are always cleared, so any sort value other than the two
    /// alphabetical ones restores the children's insertion order.
    /// </summary>
    public void SortChildren(TocSortType sort)
    {
      _childrenView.SortDescriptions.Clear();

      switch (sort)
      {
        case TocSortType.AlphaAscending:

          _childrenView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Caption", ListSortDirection.Ascending));
          break;

        case TocSortType.AlphaDescending:

          _childrenView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Caption", ListSortDirection.Descending));
          break;
      }

      // Refresh reapplies the sort (and any current filter) to the view immediately.
      _childrenView.Refresh();
    }

    /// <summary>
    /// Shows a partial-selection indicator when this node or a selected descendant is selected and
    /// some but not all items are selected; for example 2 of 5 selected shows it, while 0 or 5 hide
    /// it. With processParent the check walks up every ancestor.
    /// </summary>
    public void EvaluateSubSelection(bool ignoreSubSelection, bool processParent, bool? childSelectionState)
    {
      if (_subElements != null && !ignoreSubSelection)
      {
        if (_isSelected || (childSelectionState != null && (bool)childSelectionState))
        {
          SubSelectionCount = _subElements.Count(se =>
            se.IsSelected);
          ShowSubSelection = _subSelectionCount > 0 && _subSelectionCount < _itemsCount;
        }
        else
        {
          ShowSubSelection = false;
        }
      }
      else
      {
        ShowSubSelection = false;
      }

      if (_parent != null && processParent)
      {
        // Passes to the parent whether this node or one below it is selected, so an ancestor
        // counts as selected for sub-selection purposes even if it isn't itself.
        var wasSelected = (childSelectionState != null && (bool)childSelectionState) || _isSelected;
        _parent.EvaluateSubSelection(ignoreSubSelection, true, wasSelected);
      }
    }

    /// <summary>
    /// With raiseColorCodingChangedEvent false only this node's flag is set and announced; children
    /// are left as they are and no event is raised.
    /// </summary>
    public void SetColorCoding(bool showColorCoded, bool raiseColorCodingChangedEvent)
    {
      if (raiseColorCodingChangedEvent)
      {
        ShowItemColorCoded = showColorCoded;
      }
      else
      {
        _showItemColorCoded = showColorCoded;
        NotifyPropertyChanged("ShowItemColorCoded");
      }
    }

    /// <summary>
    /// Stores the filter on this node, then, if it is non-empty or enforced, filters every
    /// descendant first and installs the predicate on this node's view last; type nodes test their
    /// Properties child's visible children, so they need those inner filters in place first.
    /// </summary>
    public void FilterChildren(DataModelFilterType filterType, object filter, bool enforceFiltering)
    {
      var moveOn = false;
      _filterType = filterType;

      switch (filterType)
      {
        case DataModelFilterType.FullTexts:
        case DataModelFilterType.Properties:
          {
            // Text filters expect a string; a null filter gives an empty text and leaves the view
            // untouched unless enforced.
            _filterText = (string)filter;
            _filterFieldType = null;
            moveOn = !string.IsNullOrEmpty(_filterText);

            break;
          }

        case DataModelFilterType.FieldTypes:
          {
            _filterText = string.Empty;
            _filterFieldType = filter;
            // A string value counts as no field type filter; only a non-string value such as a
            // field type enum enables filtering.
            moveOn = _filterFieldType != null && !(_filterFieldType is string);

            break;
          }
      }

      if (moveOn || enforceFiltering)
      {
        _isFiltering = true;
        _children.ForEach(child => child.FilterChildren(filterType, filter, enforceFiltering));

        // Assigning Filter makes the view re-evaluate every child against ApplyFilter.
        _childrenView.Filter = new Predicate<object>(ApplyFilter);
        _isFiltering = false;
      }
    }

    /// <summary>
    /// Returns children in collection order, not view order, keeping only those that the view's
    /// current filter accepts.
    /// </summary>
    public List<TocTreeViewItemInfo> GetVisibleChildren()
    {
      var visibleChildren = new List<TocTreeViewItemInfo>();
      _children.ForEach(child =>
      {
        if (_childrenView.PassesFilter(child))
          visibleChildren.Add(child);
      });

      return visibleChildren;
    }

    #endregion

    #region Helper...

    /// <summary>
    /// Only EntityTypes, RelationshipTypes and Properties group nodes filter their children; every
    /// other node keeps all children visible.
    /// </summary>
    private bool ApplyFilter(object obj)
    {
      var result = true;

      switch (_itemType)
      {
        case DataModelItemType.EntityTypes:
        case DataModelItemType.RelationshipTypes:
        case DataModelItemType.Properties:
          {
            var moveOnObj = (TocTreeViewItemInfo)obj;

            {
              if (!string.IsNullOrEmpty(_filterText))
              {
                // Type names are matched for full-text filters and property names for property
                // filters, with a case-insensitive substring test; for example "name" matches
                // "PersonName".
                if ((moveOnObj.ItemType == DataModelItemType.EntityType || moveOnObj.ItemType == DataModelItemType.RelationshipType) && _filterType == DataModelFilterType.FullTexts ||
                    moveOnObj.ItemType == DataModelItemType.Property && _filterType == DataModelFilterType.Properties)
                {
                  result = moveOnObj.Caption.Contains(_filterText, System.StringComparison.CurrentCultureIgnoreCase);
                }
                else if ((moveOnObj.ItemType == DataModelItemType.EntityType || moveOnObj.ItemType == DataModelItemType.RelationshipType) &&
                         (_filterType == DataModelFilterType.Properties || _filterType == DataModelFilterType.FieldTypes))
                {
                  var propertiesNode = moveOnObj.Children.FirstOrDefault(c => c.ItemType == DataModelItemType.Properties);
                  if (propertiesNode != null)
                  {
                    result = propertiesNode.GetVisibleChildren().Count > 0;
                  }
                }

                // A matching property expands its Properties node and the type above it so the
                // match is on screen.
                if (result && _itemType == DataModelItemType.Properties)
                {
                  if (_parent != null)
                    _parent.IsExpanded = true;

                  IsExpanded = true;
                }
              }
              else if (_filterFieldType != null && !(_filterFieldType is string))
              {
                if (moveOnObj.ItemType == DataModelItemType.Property && _filterType == DataModelFilterType.FieldTypes)
                {
                  switch (_filterFieldType)
                  {
                    // A field type enum filter keeps properties with exactly that field type.
                    case SupportedEsriFieldType fieldType:
                      {
                        result = moveOnObj.FieldType == fieldType;
                        break;
                      }

                    // Of the esriFieldType values only the geometry value filters, keeping
                    // properties that have a geometry type; any other value leaves every property
                    // visible.
                    case quaraRel.esriFieldType esriFieldType:
                      {
                        if ((quaraRel.esriFieldType)_filterFieldType == quaraRel.esriFieldType.esriFieldTypeGeometry)
                          result = (uint)moveOnObj.GeometryType != (uint)SupportedMitaDorType.Null;
                        break;
                      }
                  }
                }
                else if ((moveOnObj.ItemType == DataModelItemType.EntityType || moveOnObj.ItemType == DataModelItemType.RelationshipType) &&
                         (_filterType == DataModelFilterType.Properties || _filterType == DataModelFilterType.FieldTypes))
                {
                  var propertiesNode = moveOnObj.Children.FirstOrDefault(c => c.ItemType == DataModelItemType.Properties);
                  if (propertiesNode != null)
                  {
                    result = propertiesNode.GetVisibleChildren().Count > 0;
                  }
                }

                if (result && _itemType == DataModelItemType.Properties)
                {
                  if (_parent != null)
                    _parent.IsExpanded = true;

                  IsExpanded = true;
                }
              }
            }

            break;
          }
      }

      return result;
    }

    /// <summary>
    /// Entity and relationship types collect the captions of every type under both groups of the
    /// graph, so the two share one name space; properties and indexes collect only their siblings.
    /// A name matching this node's Caption ignoring case is left out, and exact duplicates are
    /// added once.
    /// </summary>
    private void PrepareExistingNames()
    {
      _existingNames.Clear();
      if (_itemType == DataModelItemType.EntityType || _itemType == DataModelItemType.RelationshipType)
      {
        // Needs both the group node and the graph node above it; a type without that chain gets an
        // empty list, so only the empty-name check can fail.
        if (_parent != null && _parent.Parent != null)
        {
          foreach (var groupNode in _parent.Parent.Children)
          {
            foreach (var existingName in groupNode.Children.Select(toc => toc.Caption))
            {
              if (!_existingNames.Contains(existingName) && !string.Equals(Caption, existingName, System.StringComparison.CurrentCultureIgnoreCase))
              {
                _existingNames.Add(existingName);
              }
            }
          }
        }
      }
      else if (_itemType == DataModelItemType.Property)
      {
        if (_parent != null)
        {
          foreach (var existingName in _parent.Children.Select(toc => toc.Caption))
          {
            if (!_existingNames.Contains(existingName) && !string.Equals(Caption, existingName, StringComparison.CurrentCultureIgnoreCase))
            {
              _existingNames.Add(existingName);
            }
          }
        }
      }
      else if (_itemType == DataModelItemType.Index)
      {
        if (_parent != null)
        {
          foreach (var existingName in _parent.Children.Select(toc => toc.Caption))
          {
            if (!_existingNames.Contains(existingName) && !string.Equals(Caption, existingName, StringComparison.CurrentCultureIgnoreCase))
            {
              _existingNames.Add(existingName);
            }
          }
        }
      }
    }

    private void OnShowItemColorCodedChanged(bool formerEntityColorCoding, bool formerRelationshipColorCoding, bool newEntityColorCoding, bool newRelationshipColorCoding)
    {
      if (ShowItemColorCodedChanged != null)
      {
        ShowItemColorCodedChanged(formerEntityColorCoding, formerRelationshipColorCoding, newEntityColorCoding, newRelationshipColorCoding);
      }
    }

    /// <summary>
    /// Any change on the data item refreshes the state and caption bindings; specific property
    /// names then trigger count, type or path updates.
    /// </summary>
    private void DataItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      NotifyPropertyChanged("IsNew");
      NotifyPropertyChanged("IsDeleted");
      NotifyPropertyChanged("IsModified");
      NotifyPropertyChanged("Caption");
      NotifyPropertyChanged("CaptionFormatted");
      NotifyPropertyChanged("Description");

      // A relationship group's count change reloads its selectable relationships and clears the
      // sub-selection indicator without touching parents.
      if (e.PropertyName == "ItemsCount")
      {
        if (sender is RelationshipTypeGroupInfo typesGroup)
        {
          ItemsCount = typesGroup.ItemsCount;
          SubElements = typesGroup.Relationships.OfType<ISupportSelection>().ToList();
          EvaluateSubSelection(true, false, null);
        }
      }

      // Field type and geometry type changes feed the field type filter, so the filter of the
      // enclosing group is rerun.
      if (e.PropertyName == "FieldType")
      {
        if (sender is TypePropertyInfo propertyInfo)
        {
          FieldType = propertyInfo.FieldType;
          ReapplyFilter();
        }
      }

      if (e.PropertyName == "GeometryType")
      {
        if (sender is TypePropertyInfo propertyInfo)
        {
          GeometryType = propertyInfo.GeometryType;
          ReapplyFilter();
        }
      }

      if (e.PropertyName == "Name")
      {
        if (sender is TypePropertyInfo propertyInfo)
        {
          // Paths are not rewritten while a property or index name is still being edited, only
          // once editing has finished.
          if (!propertyInfo.IsNameEditing)
          {
            // Each node keeps its own copy of the path, so the new name has to be written into
            // this node and every descendant.
            CorrectSelectionPath(this, DataModelItemType.Property, propertyInfo.Name, propertyInfo);
            ReapplyFilter();
          }
        }
      }

      if (e.PropertyName == "Name")
      {
        if (sender is TypeIndexInfo indexInfo)
        {
          if (!indexInfo.IsNameEditing)
          {
            CorrectSelectionPath(this, DataModelItemType.Index, indexInfo.Name, indexInfo);
            ReapplyFilter();
          }
        }
      }

      if (e.PropertyName == "Name")
      {
        if (sender is EntityTypeInfo entityInfo)
        {
          CorrectSelectionPath(this, DataModelItemType.EntityType, entityInfo.Name, entityInfo);
          ReapplyFilter();
        }
      }

      if (e.PropertyName == "Name")
      {
        if (sender is RelationshipTypeGroupInfo typesGroup)
        {
          CorrectSelectionPath(this, DataModelItemType.RelationshipType, typesGroup.Name, typesGroup);
          ReapplyFilter();
        }
      }

      if (e.PropertyName == "IsOrphaned")
      {
        // This handler is only attached to this node's own data item, so the node found and
        // removed is normally this one.
        if (sender is RelationshipTypeInfo endpoint)
        {
          if (endpoint.IsOrphaned)
          {
            if (_parent != null) // it's the Endpoints node in which the endpoint node is to be removed
            {
              var endpointNode = _parent.Children.FirstOrDefault(child => child.DataItem == endpoint);
              if (endpointNode != null)
              {
                _parent.Children.Remove(endpointNode);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Reruns the stored filter of the nearest EntityTypes or RelationshipTypes node at or above
    /// this one without enforcing it; a node outside such a group does nothing.
    /// </summary>
    private void ReapplyFilter()
    {
      var typesNode = GetTypesHost(this);
      if (typesNode == null)
        return;

      switch (typesNode.FilterType)
      {
        case DataModelFilterType.FullTexts:
        case DataModelFilterType.Properties:
          {
            typesNode.FilterChildren(typesNode.FilterType, typesNode.FilterText, false);
            break;
          }

        case DataModelFilterType.FieldTypes:
          {
            typesNode.FilterChildren(typesNode.FilterType, typesNode.FilterFieldType, false);
            break;
          }
      }
    }

    /// <summary>
    /// Walks up through Parent until it reaches a type group node, returning null when the root is
    /// passed without one.
    /// </summary>
    private TocTreeViewItemInfo GetTypesHost(TocTreeViewItemInfo child)
    {
      TocTreeViewItemInfo typesNode = null;
      if (child != null && (child.ItemType == DataModelItemType.EntityTypes || child.ItemType == DataModelItemType.RelationshipTypes))
      {
        typesNode = child;
      }
      else if (child != null && child.Parent != null)
      {
        typesNode = GetTypesHost(child.Parent);
      }

      return typesNode;
    }

    /// <summary>
    /// Replaces only the first path entry of the given item type with the new name and data item,
    /// then repeats for each descendant. When no entry has that type, FirstOrDefault yields a
    /// default tuple that IndexOf is expected to miss, so nothing is replaced.
    /// </summary>
    private void CorrectSelectionPath(TocTreeViewItemInfo currentNode, DataModelItemType targetItemType, string name, object dataItem)
    {
      var targetNode = currentNode.Path.FirstOrDefault(path => path.Item1 == targetItemType);
      var index = currentNode.Path.IndexOf(targetNode);
      if (index != -1)
      {
        currentNode.Path[index] = (targetItemType, name, dataItem);
      }

      foreach (var child in currentNode.Children)
      {
        CorrectSelectionPath(child, targetItemType, name, dataItem);
      }
    }

    /// <summary>
    /// Only Add and Remove are handled; Replace, Move and Reset leave the property nodes as they
    /// are.
    /// </summary>
    private void Properties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        if (e.NewItems is IList newItems)
        {
          foreach (var newItem in newItems.OfType<TypePropertyInfo>())
          {
            CreatePropertyNode(newItem);
          }

          ReapplyFilter();
        }
      }
      else if (e.Action == NotifyCollectionChangedAction.Remove)
      {
        if (e.OldItems is IList oldItems)
        {
          var propertiesNode = _children.FirstOrDefault(child => child.ItemType == DataModelItemType.Properties);
          if (propertiesNode != null)
          {
            foreach (var oldItem in oldItems)
            {
              // Nodes are matched to removed items by data item reference, not by name, so renamed
              // properties are still found.
              var propertyNode = propertiesNode.Children.FirstOrDefault(child => child.DataItem == oldItem);
              if (propertyNode != null)
              {
                propertiesNode.Children.Remove(propertyNode);
              }
            }
          }

          ReapplyFilter();
        }
      }
    }

    /// <summary>
    /// Keeps the Indexes child in step with the data item's indexes the same way properties are
    /// handled, including the filter rerun.
    /// </summary>
    private void Indexes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        if (e.NewItems is IList newItems)
        {
          foreach (var newItem in newItems.OfType<TypeIndexInfo>())
          {
            CreateIndexNode(newItem);
          }

          ReapplyFilter();
        }
      }
      else if (e.Action == NotifyCollectionChangedAction.Remove)
      {
        if (e.OldItems is IList oldItems)
        {
          var indexesNode = _children.FirstOrDefault(child => child.ItemType == DataModelItemType.Indexes);
          if (indexesNode != null)
          {
            foreach (var oldItem in oldItems)
            {
              var propertyNode = indexesNode.Children.FirstOrDefault(child => child.DataItem == oldItem);
              if (propertyNode != null)
              {
                indexesNode.Children.Remove(propertyNode);
              }
            }
          }

          ReapplyFilter();
        }
      }
    }

    /// <summary>
    /// Same Add and Remove handling for endpoints under the Endpoints child; endpoint lists are not
    /// filtered, so no filter rerun follows.
    /// </summary>
    private void Endpoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        if (e.NewItems is IList newItems)
        {
          foreach (var newItem in newItems.OfType<RelationshipTypeInfo>())
          {
            CreateEndpointNode(newItem);
          }
        }
      }
      else if (e.Action == NotifyCollectionChangedAction.Remove)
      {
        if (e.OldItems is IList oldItems)
        {
          var endpointsNode = _children.FirstOrDefault(child => child.ItemType == DataModelItemType.Endpoints);
          if (endpointsNode != null)
          {
            foreach (var oldItem in oldItems)
            {
              var endpointNode = endpointsNode.Children.FirstOrDefault(child => child.DataItem == oldItem);
              if (endpointNode != null)
              {
                endpointsNode.Children.Remove(endpointNode);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// FieldType and DataItem are set before Path, so the Caption written by the Path setter goes
    /// through the data item's name.
    /// </summary>
    internal void CreatePropertyNode(TypePropertyInfo property)
    {
      var propertyNode = new TocTreeViewItemInfo
      {
        FieldType = property.FieldType,
        DataItem = property
      };

      // Does nothing unless this node has a Properties child, which becomes the new node's parent.
      var parentNode = _children.FirstOrDefault(child => child.ItemType == DataModelItemType.Properties);
      if (parentNode != null)
      {
        // The parent's path is copied and extended, so the new node's path is independent of its
        // parent's list.
        var path = parentNode.Path.ToList();
        path.Add((DataModelItemType.Property, property.Name, property));
        propertyNode.Path = path;

        // Skips a property whose field type and caption (ignoring case) match an existing sibling,
        // but always adds unnamed ones; for example an existing "Age" would block a new "age" of
        // the same field type but not one of another type.
        if (parentNode.Children.FirstOrDefault(node => node.FieldType == propertyNode.FieldType &&
                                                      string.Equals(node.Caption, propertyNode.Caption, StringComparison.CurrentCultureIgnoreCase)) == null ||
            string.IsNullOrEmpty(propertyNode.Caption))

        {
          // Parent is set before the node joins Children, and the Properties node is expanded so
          // the new node is visible.
          propertyNode.Parent = parentNode;
          parentNode.Children.Add(propertyNode);
          parentNode.IsExpanded = true;
        }
      }
    }

    internal void CreateIndexNode(TypeIndexInfo index)
    {
      var indexNode = new TocTreeViewItemInfo
      {
        DataItem = index
      };

      var parentNode = _children.FirstOrDefault(child => child.ItemType == DataModelItemType.Indexes);
      if (parentNode != null)
      {
        var path = parentNode.Path.ToList();
        path.Add((DataModelItemType.Index, index.Name, index));
        indexNode.Path = path;

        // Indexes are deduplicated by caption alone, ignoring case, with unnamed indexes always
        // added.
        if (parentNode.Children.FirstOrDefault(node => string.Equals(node.Caption, indexNode.Caption, StringComparison.CurrentCultureIgnoreCase)) == null ||
            string.IsNullOrEmpty(indexNode.Caption))
        {
          indexNode.Parent = parentNode;
          parentNode.Children.Add(indexNode);
          parentNode.IsExpanded = true;
        }
      }
    }

    internal void CreateEndpointNode(RelationshipTypeInfo endpoint)
    {
      var endpointNode = new TocTreeViewItemInfo
      {
        DataItem = endpoint
      };

      var parentNode = _children.FirstOrDefault(child => child.ItemType == DataModelItemType.Endpoints);
      if (parentNode != null)
      {
        var path = parentNode.Path.ToList();
        path.Add((DataModelItemType.Endpoint, endpoint.Name, endpoint));
        endpointNode.Path = path;

        // Endpoints are deduplicated by data item reference, so two endpoints with the same name
        // can both appear.
        if (parentNode.Children.FirstOrDefault(node => node.DataItem == endpoint) == null)
        {
          endpointNode.Parent = parentNode;
          parentNode.Children.Add(endpointNode);
          parentNode.IsExpanded = true;
        }
      }
    }

    #endregion

    #region IDataErrorInfo Members

    public string Error
    {
      get
      {
        return _error;
      }
    }

    /// <summary>
    /// Only Caption is validated: an empty name or one already in the gathered names (ignoring
    /// case) yields a message for entity types, relationship types, properties and indexes, while
    /// other item types and other property names yield an empty string.
    /// </summary>
    public string this[string propertyName]
    {
      get
      {
        // Cleared on every call, so Error only reflects the most recent validation.
        _error = string.Empty;
        if (propertyName == "Caption")
        {
          var newName = Caption;
          if (string.IsNullOrEmpty(newName))
          {
            if (_itemType == DataModelItemType.EntityType || _itemType == DataModelItemType.RelationshipType)
            {
              _error = Properties.Resources.DataModel_TypeNameEmptyError;
            }
            else if (_itemType == DataModelItemType.Property)
            {
              _error = Properties.Resources.DataModel_PropertyNameEmptyErrorMessage;
            }
            else if (_itemType == DataModelItemType.Index)
            {
              _error = Properties.Resources.DataModel_IndexNameEmptyErrorMessage;
            }
          }
          else if (_existingNames.Contains(newName, StringComparer.CurrentCultureIgnoreCase))
          {
            if (_itemType == DataModelItemType.EntityType || _itemType == DataModelItemType.RelationshipType)
            {
              _error = Properties.Resources.DataModel_TypeNameExistsError;
            }
            else if (_itemType == DataModelItemType.Property)
            {
              _error = Properties.Resources.DataModel_PropertyNameAlreadyExistsErrorMessage;
            }
            else if (_itemType == DataModelItemType.Index)
            {
              _error = Properties.Resources.DataModel_IndexNameAlreadyExistsErrorMessage;
            }
          }
        }

        return _error;
      }
    }

    #endregion
  }
}
