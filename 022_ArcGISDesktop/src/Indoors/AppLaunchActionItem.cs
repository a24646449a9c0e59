/*
 * Holds one launch action as a bindable model whose property setters raise change notifications,
 * plus the categories it belongs to. DeserializeJSON fills an item from a single JSON object and
 * needs actionId, label and description. The two layer URLs are optional and fall back to empty
 * strings. DeepCopy builds an item with new lists and new category objects, so changing the copy
 * leaves the source untouched. RemoveItemCommand hands the item's id to the AppLaunchActionManager
 * singleton, which performs the removal as an undoable operation.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace ArcGIS.Desktop.Indoors
{
  #region Data models

  internal class AppLaunchActionItem : PropertyChangedBase, IDisposable
  {
    private string _launchActionDescription = string.Empty;
    private string _launchActionLabel = string.Empty;
    /// <summary>
    /// Starts as Guid.Empty until JSON or a copy sets it; removal identifies the item only by this
    /// value's string form.
    /// </summary>
    private Guid _launchActionId = Guid.Empty;
    private bool _isWebUrlEnabled = true;
    private bool _isMobileUrlEnabled = false;
    private string _webLayerUrl = string.Empty;
    private string _mobileLayerUrl = string.Empty;
    private List<LaunchActionCategory> _launchActionCategories = new List<LaunchActionCategory>();
    private List<string> _layerUris = new List<string>();
    private RelayCommand _removeItemCommand = null;

    public string LaunchActionDescription
    {
      get { return _launchActionDescription; }
      set { SetProperty(ref _launchActionDescription, value, () => LaunchActionDescription); }
    }
    public string LaunchActionLabel
    {
      get { return _launchActionLabel; }
      set { SetProperty(ref _launchActionLabel, value, () => LaunchActionLabel); }
    }
    public Guid LaunchActionId
    {
      get { return _launchActionId; }
      // The change notice carries the property name, so bindings listening for
      // LaunchActionId are notified.
      set { SetProperty(ref _launchActionId, value, () => LaunchActionId); }
    }
    public bool IsWebUrlEnabled
    {
      get { return _isWebUrlEnabled; }
      set { SetProperty(ref _isWebUrlEnabled, value, () => IsWebUrlEnabled); }
    }
    public bool IsMobileUrlEnabled
    {
      get { return _isMobileUrlEnabled; }
      set { SetProperty(ref _isMobileUrlEnabled, value, () => IsMobileUrlEnabled); }
    }
    public string WebLayerUrl
    {
      get { return _webLayerUrl; }
      set { SetProperty(ref _webLayerUrl, value, () => WebLayerUrl); }
    }
    public string MobileLayerUrl
    {
      get { return _mobileLayerUrl; }
      set { SetProperty(ref _mobileLayerUrl, value, () => MobileLayerUrl); }
    }
    public List<LaunchActionCategory> LaunchActionCategories
    {
      get { return _launchActionCategories; }
      set { SetProperty(ref _launchActionCategories, value, () => LaunchActionCategories); }
    }
    public List<string> LayerUris
    {
      get { return _layerUris; }
      set { SetProperty(ref _layerUris, value, () => LayerUris); }
    }
    public ICommand RemoveItemCommand
    {
      get { return _removeItemCommand; }
    }

    /// <summary>
    /// The command is created enabled, with true as its second argument, and only forwards to
    /// RemoveActionItemView.
    /// </summary>
    public AppLaunchActionItem()
    {
      _removeItemCommand = new RelayCommand(() =>
      {
        RemoveActionItemView();
      }, true);
    }


    public void Dispose()
    {
    }

    /// <summary>
    /// Scalar and string properties are assigned directly, while both lists are rebuilt item by
    /// item. The ref parameter is only read, never reassigned.
    /// </summary>
    public static AppLaunchActionItem DeepCopy(ref AppLaunchActionItem original)
    {
      AppLaunchActionItem deepCopy = new AppLaunchActionItem();
      deepCopy.LaunchActionId = original.LaunchActionId;
      deepCopy.LaunchActionLabel = original.LaunchActionLabel;
      deepCopy.LaunchActionDescription = original.LaunchActionDescription;
      deepCopy.IsWebUrlEnabled = original.IsWebUrlEnabled;
      deepCopy.WebLayerUrl = original.WebLayerUrl;
      deepCopy.IsMobileUrlEnabled = original.IsMobileUrlEnabled;
      deepCopy.MobileLayerUrl = original.MobileLayerUrl;
      // A new list is always assigned, so a null or empty source list gives the copy an empty list
      // rather than a shared or null one.
      deepCopy.LayerUris = new List<string>();
      if ((original.LayerUris != null) && (original.LayerUris.Count > 0))
      {
        foreach (string uri in original.LayerUris)
        {
          deepCopy.LayerUris.Add(string.Copy(uri));
        }
      }

      deepCopy.LaunchActionCategories = new List<LaunchActionCategory>();
      if ((original.LaunchActionCategories != null) && (original.LaunchActionCategories.Count > 0))
      {
        foreach (LaunchActionCategory? category in original.LaunchActionCategories)
        {
          // Null categories are skipped, so the copy can hold fewer entries than the original; for
          // example, three entries with one null give two copies.
          if (category != null)
          {
            LaunchActionCategory newCat = (LaunchActionCategory)category!;
            deepCopy.LaunchActionCategories.Add(LaunchActionCategory.DeepCopy(ref newCat));
          }
        }
      }
      return deepCopy;
    }

    /// <summary>
    /// Returns false when a required key is missing and returns true otherwise. Invalid JSON makes
    /// JObject.Parse throw, and the exception reaches the caller.
    /// </summary>
    public bool DeserializeJSON(string launchActionJson)
    {
      // Clear runs first, so a false result still leaves the item changed. For example, an object
      // with actionId and label but no description returns false with the id and label already
      // set.
      this.Clear();
      JObject parsedLaunchActionItem = JObject.Parse(launchActionJson);

      JToken? actionJsonToken = null;

      if (parsedLaunchActionItem.TryGetValue("actionId", out actionJsonToken))
      {
        // ToObject<Guid> throws when the value cannot be read as a GUID, and that exception is not
        // caught here.
        this.LaunchActionId = actionJsonToken.ToObject<Guid>();
      }
      else
      {
        // Keys are looked up by exact name, so "ActionId" does not count as "actionId".
        return false;
      }

      // read the action label
      if (parsedLaunchActionItem.TryGetValue("label", out actionJsonToken))
      {
        // For a plain string token, ToString gives the text without quotes. For an object or array
        // token it gives JSON text.
        this.LaunchActionLabel = actionJsonToken.ToString();
      }
      else
      {
        return false;
      }

      // read the action description
      if (parsedLaunchActionItem.TryGetValue("description", out actionJsonToken))
      {
        this.LaunchActionDescription = actionJsonToken.ToString();
      }
      else
      {
        return false;
      }

      // read the web Layer Url
      if (parsedLaunchActionItem.TryGetValue("webLayerUrl", out actionJsonToken))
      {
        this.WebLayerUrl = actionJsonToken.ToString();
      }
      else
      {
        // A missing URL is not an error and resets the property to empty, so the earlier Clear
        // value is kept either way.
        this.WebLayerUrl = string.Empty;
      }

      // read the mobile Layer Url
      if (parsedLaunchActionItem.TryGetValue("mobileLayerUrl", out actionJsonToken))
      {
        this.MobileLayerUrl = actionJsonToken.ToString();
      }
      else
      {
        this.MobileLayerUrl = string.Empty;
      }
      return true;
    }

    /// <summary>
    /// Resets only the text fields and empties the two lists in place. LaunchActionId and both
    /// enabled flags keep their current values.
    /// </summary>
    private void Clear()
    {
      this.LaunchActionLabel = string.Empty;
      this.LaunchActionDescription = string.Empty;
      this.LaunchActionCategories.Clear();
      this.LayerUris.Clear();
      this.WebLayerUrl = string.Empty;
      this.MobileLayerUrl = string.Empty;
    }

    /// <summary>
    /// The task returned by RemoveAppLaunchActionItemAsync is not awaited, so the command returns
    /// before removal finishes, and a failure does not surface here.
    /// </summary>
    private void RemoveActionItemView()
    {
      AppLaunchActionManager appLaunchActionManager = AppLaunchActionManager.GetAppLaunchActionManager();
      appLaunchActionManager.RemoveAppLaunchActionItemAsync(this.LaunchActionId.ToString());
    }
  }

  /// <summary>
  /// A category a launch action can belong to; IsGroup marks whether the entry is a group.
  /// </summary>
  internal class LaunchActionCategory : PropertyChangedBase, IDisposable
  {
    private bool isGroup = false;
    /// <summary>
    /// Each new category gets a fresh random id. The three-argument constructor and DeepCopy then
    /// overwrite it with a given id.
    /// </summary>
    private Guid _id = Guid.NewGuid();
    private string _name = string.Empty;

    internal LaunchActionCategory() { }

    internal LaunchActionCategory(Guid id, string categoryName, bool isGroup = false)
    {
      this.Id = id;
      this.Name = categoryName;
      this.IsGroup = isGroup;
    }

    public Guid Id
    {
      get { return _id; }
      set { SetProperty(ref _id, value, () => Id); }
    }
    public string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, value, () => Name); }
    }

    public bool IsGroup
    {
      get { return this.isGroup; }
      set { SetProperty(ref this.isGroup, value, () => IsGroup); }
    }

    public static LaunchActionCategory DeepCopy(ref LaunchActionCategory original)
    {
      LaunchActionCategory deepCopy = new LaunchActionCategory();
      deepCopy.Id = original.Id;
      deepCopy.Name = original.Name;
      deepCopy.IsGroup = original.IsGroup;
      return deepCopy;
    }

    public void Dispose()
    {
    }
  }
  #endregion
}
