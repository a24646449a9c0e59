/*
 * View models for the explore panel. A shared base gives groups and categories change-notifying
 * identity, icon and flag properties. A category/group item keeps a reference to its
 * ExploreCategoriesViewModel parent, and a row model serves the feature and field lists. Renaming,
 * name checks, context menus and selection counts all read from or delegate to that parent, so
 * those paths need a non-null parent. The narrator properties build screen-reader text from
 * localized resource strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  internal abstract class ExploreItemViewModel : ViewModelBase
  {
    private ImageSource _largeIcon = null;
    private ImageSource _mediumIcon = null;
    private bool _hasChildren = false;
    private bool _isCategory = false;

    /// <summary>
    /// Id must hold a GUID string, because the view passes it to Guid.Parse for renames and
    /// repairs.
    /// </summary>
    private string _Id = string.Empty;
    private string _groupId = string.Empty;
    private string _name = string.Empty;

    /// <summary>
    /// Sets only Id, Name and LargeIcon; GroupId, MediumIcon and the flags keep their empty or
    /// false defaults until they are set.
    /// </summary>
    protected ExploreItemViewModel(string name, string id, ImageSource icon)
    {
      Id = id;
      Name = name;
      LargeIcon = icon;
    }

    /// <summary>
    /// The item identifier
    /// </summary>
    public string Id
    {
      get { return _Id; }
      set { SetProperty(ref _Id, value, () => Id); }
    }

    /// <summary>
    /// The parent identifier
    /// </summary>
    public string GroupId
    {
      get { return _groupId; }
      set { SetProperty(ref _groupId, value, () => GroupId); }
    }

    /// <summary>
    /// The ExploreGroup Name
    /// </summary>
    public string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, value, () => Name); }
    }

    /// <summary>
    /// Large Icon for display in list items
    /// </summary>
    public ImageSource LargeIcon
    {
      get { return _largeIcon; }
      set { SetProperty(ref _largeIcon, value, () => LargeIcon); }
    }

    /// <summary>
    /// Medium Icon for display in info panel
    /// </summary>
    public ImageSource MediumIcon
    {
      get { return _mediumIcon; }
      set { SetProperty(ref _mediumIcon, value, () => MediumIcon); }
    }

    /// <summary>
    /// Indicates if the item has one or more children
    /// </summary>
    public bool HasChildren
    {
      get { return _hasChildren; }
      set { SetProperty(ref _hasChildren, value, () => HasChildren); }
    }

    /// <summary>
    /// Indicates if the item is a category or a group
    /// </summary>
    public bool IsCategory
    {
      get { return _isCategory; }
      set { SetProperty(ref _isCategory, value, () => IsCategory); }
    }

    public virtual string NarratorText
    {
      get
      {
        // Gives "Category: name" or "Group: name" from the localized labels, chosen by IsCategory.
        string tipText = (IsCategory) ? ConfigureCategoriesRes.Category + ": " + _name : ConfigureCategoriesRes.Group + ": " + _name;
        return tipText;
      }
    }
  }

  internal class ExploreCategoryViewModel : ExploreItemViewModel
  {
    private ExploreCategoriesViewModel _parent = null;
    private string _layerUri = string.Empty;
    private bool isDisconnected = false;
    private string _queryFilter = string.Empty;
    private string _subtitleFieldName = string.Empty;
    private bool isSelected = false;
    private bool inEditMode = false;
    /// <summary>
    /// The drop handler uses ChildCount as the insert index for items dropped into this group, so
    /// it must equal the group's current child count for them to land at the end.
    /// </summary>
    private int _childCount = 0;

    /// <summary>
    /// Used for groups: IsCategory stays false and the category-only fields stay empty.
    /// </summary>
    public ExploreCategoryViewModel(string name, string id, ImageSource icon, ExploreCategoriesViewModel parent)
      : base(name, id, icon)
    {
      _parent = parent;
    }

    /// <summary>
    /// Copies a category's layer, filter, field and icon settings, marks the item as a category and
    /// places it under the given parent group id.
    /// </summary>
    public ExploreCategoryViewModel(IndoorsCategory category, string parentGroupId, ExploreCategoriesViewModel parent)
      : base(category.Name, category.Id.ToString(), category.LargeIcon)
    {
      IsCategory = true;
      IsDisconnected = category.Disconnected;
      LayerUri = category.LayerUri;
      QueryFilter = category.FilterExpression;
      SubtitleFieldName = category.SubtitleFieldName;
      DisplayFieldName = category.DisplayFieldName;
      MediumIcon = category.MediumIcon;
      GroupId = parentGroupId;
      _parent = parent;
    }

    #region Public Properties

    /// <summary>
    /// The URI of the category's layer
    /// </summary>
    public string LayerUri
    {
      get { return _layerUri; }
      set { SetProperty(ref _layerUri, value, () => LayerUri); }
    }

    /// <summary>
    /// Indiciates if the category's layer is disconnected
    /// </summary>
    public bool IsDisconnected
    {
      get { return isDisconnected; }
      set { SetProperty(ref isDisconnected, value, () => IsDisconnected); }
    }

    /// <summary>
    /// The SQL SELECT where clause statement
    /// </summary>
    public string QueryFilter
    {
      get { return _queryFilter; }
      set { SetProperty(ref _queryFilter, value, () => QueryFilter); }
    }

    /// <summary>
    /// The subtitle field name
    /// </summary>
    public string SubtitleFieldName
    {
      get { return _subtitleFieldName; }
      set { SetProperty(ref _subtitleFieldName, value, () => SubtitleFieldName); }
    }

    /// <summary>The category's display field name (empty: the layer's own)</summary>
    public string DisplayFieldName { get; set; }

    /// <summary>
    /// Indicates if the item is selected in teh ExploreCategories listview
    /// </summary>
    public bool IsSelected
    {
      get { return isSelected; }
      set { SetProperty(ref isSelected, value, () => IsSelected); }
    }

    /// <summary>
    /// Indicates if item is in edit mode
    /// </summary>
    public bool InEditMode
    {
      get { return inEditMode; }
      set { SetProperty(ref inEditMode, value, () => InEditMode); }
    }

    /// <summary>
    /// The number of the selected items child items
    /// </summary>
    public int ChildCount
    {
      get { return _childCount; }
      set { SetProperty(ref _childCount, value, () => ChildCount); }
    }
    #endregion

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
    }

    public void OnRenameGroupCmd()
    {
      if (!CanRenameGroupCmd())
        return;

      InEditMode = true;
    }

    /// <summary>
    /// Renaming is refused only when more than one item is selected in the parent, so an empty
    /// selection still allows it.
    /// </summary>
    public bool CanRenameGroupCmd()
    {
      if (_parent.SelectedItems.Count > 1)
        return false;

      return true;
    }

    /// <summary>
    /// First compares text with the item's own current name ignoring case, so a change of case
    /// alone is not a clash. Then any entry in the flat name list that equals text ignoring case
    /// counts as taken. Example: with entries Doors and Rooms, renaming Doors to "ROOMS" returns
    /// true, and renaming it to "doors" returns false.
    /// </summary>
    internal bool NameExists(Guid id, string text)
    {
      // name hasn't changed
      if (_parent.CategoriesFlatList[id].Equals(text, StringComparison.CurrentCultureIgnoreCase))
        return false;

      foreach (KeyValuePair<Guid, string> keyValue in _parent.CategoriesFlatList)
      {
        if (keyValue.Value.Equals(text, StringComparison.CurrentCultureIgnoreCase))
          return true;
      }
      return false;
    }

    internal async Task RenameItem(string text, string id, string oldName, bool isCategory)
    {
      // Passes the new text, id, old name and kind unchanged to the parent.
      await _parent.RenameItem(text, id, oldName, isCategory);
    }

    #region Override Properties

    public override string NarratorText
    {
      get
      {
        string narratorText = (IsCategory) ? ConfigureCategoriesRes.Category + ": " + Name : ConfigureCategoriesRes.Group + ": " + Name;
        // Example: a disconnected category named Doors reads "Category: Doors, " followed by the
        // disconnected label; groups never get this suffix.
        if (IsCategory && IsDisconnected)
        {
          narratorText += ", ";
          narratorText += ConfigureCategoriesRes.CategoryIsDisconnected;
        }
        return narratorText;
      }
    }

    /// <summary>
    /// The dynamically generated ContextMenu for this ExploreItem
    /// </summary>
    public ContextMenu ContextMenu
    {
      get
      {
        // Returns the parent's category menu or group menu and points its DataContext at the
        // parent, so menu bindings resolve against the parent rather than this item. Without a
        // parent it returns null.
        ContextMenu context = (IsCategory) ? _parent?.CategoryContextMenu : _parent?.GroupContextMenu;
        if (context != null)
          context.DataContext = _parent;

        return context;
      }
    }
    #endregion Override Properties

    /// <summary>
    /// Exceptions from the category manager are written to the trace and swallowed, so the awaiting
    /// click handler always completes normally.
    /// </summary>
    internal async Task RepairDisconnectedCategories(Guid categoryId, string originalLayerUri)
    {
      try
      {
        await CategoryManager.GetCategoryManager().RepairDisconnectedCategories(categoryId, originalLayerUri);
      }
      catch (COMException comex)
      {
        System.Diagnostics.Trace.WriteLine(comex.ToString());
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(ex.ToString());
      }
    }
  }

  /// <summary>
  /// Rows of the feature list. IsFeature false marks a feature row, which can open feature info;
  /// IsFeature true marks a field/value row, whose Subtitle holds the value.
  /// </summary>
  internal class LayerItemViewModel : ViewModelBase
  {
    private ImageSource _icon = null;
    private bool isFeature = false;

    private string _subtitle = string.Empty;
    private string _name = string.Empty;
    /// <summary>
    /// Stays -1 until the constructor assigns the feature id.
    /// </summary>
    private int _featureId = -1;

    internal LayerItemViewModel(string name, string subtitle, int featureId, ImageSource icon)
    {
      Name = name;
      Subtitle = subtitle;
      FeatureId = featureId;
      Icon = icon;
    }

    public string Subtitle
    {
      get { return _subtitle; }
      set { SetProperty(ref _subtitle, value, () => Subtitle); }
    }

    public string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, value, () => Name); }
    }

    public int FeatureId
    {
      get { return _featureId; }
      set { SetProperty(ref _featureId, value, () => FeatureId); }
    }

    public ImageSource Icon
    {
      get { return _icon; }
      set { SetProperty(ref _icon, value, () => Icon); }
    }

    public bool IsFeature
    {
      get { return isFeature; }
      set { SetProperty(ref isFeature, value, () => IsFeature); }
    }

    /// <summary>
    /// Field rows read "Field: name, Value: subtitle", using the null label when the subtitle is
    /// empty. Feature rows read "Feature: name", with ", subtitle" added only when there is one.
    /// Example: a feature named Room 101 with subtitle Office gives "Feature: Room 101, Office".
    /// </summary>
    public string NarratorText
    {
      get
      {
        string narratorText = string.Empty;
        if (IsFeature)
        {
          narratorText = ConfigureCategoriesRes.Field;
          narratorText += ": ";
          narratorText += Name;
          narratorText += ", ";
          narratorText += ConfigureCategoriesRes.Value;
          narratorText += ": ";
          if (!string.IsNullOrEmpty(Subtitle))
            narratorText += Subtitle;
          else
            narratorText += ConfigureCategoriesRes.IsNull;
        }
        else
        {
          narratorText = ConfigureCategoriesRes.Feature;
          narratorText += ": ";
          narratorText += Name;
          if (!string.IsNullOrEmpty(Subtitle))
          {
            narratorText += ", ";
            narratorText += Subtitle;
          }
        }
        return narratorText;
      }
    }
  }
}
