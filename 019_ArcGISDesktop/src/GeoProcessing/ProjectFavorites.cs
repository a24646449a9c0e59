/*
 * Builds one grouped, observable list of tools from user favorites, project favorites, recent
 * history and model suggestions. It also handles drag and drop reordering of favorites. History
 * events and RefreshItems set a dirty flag, and the bound view's getter then schedules a
 * diff-based rebuild on the dispatcher, which can re-request suggestions. Suggestion results
 * arrive through an event and are merged at the top of the list. Sampling parameters and
 * previously suggested IDs are static, so every instance shares them.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;
using static ArcGIS.Desktop.Internal.GeoProcessing.suggestions;
using LocalResources = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// Owns the merged list (_source) behind the grouped view. Entries are identified by the key
  /// "Group:ItemID".
  /// </summary>
  class ProjectFavoritesItems : SubItemBase
  {
    internal static ToolInfo[] OldSuggestions
    {
      get { return _oldSuggestions; }
    }

    static void reset_suggestions_state()
    {
      _last_temperature = 0.3f;
      _last_topp = 0.9f;
      _old_state_suggestions = new HashSet<string>();
    }

    /// <summary>
    /// A user click makes the next request more varied: temperature rises by 0.3 and top-p falls by
    /// 0.3. Each wraps when it reaches its clamp. From 0.3/0.9 the clicks give about 0.6/0.6, then
    /// 0.9/0.3, then top-p clamps to 0.1 and resets to 0.9. Temperature wraps to 0.3 after it
    /// clamps at 2.0. A non-user call resets both values and the accumulated ID set.
    /// </summary>
    internal static void Refresh_Suggestions(bool user_click)
    {
      if (user_click)
      {
        _last_temperature = Math.Min(_last_temperature + 0.3f, 2.0f);
        _last_topp = Math.Max(_last_topp - 0.3f, 0.1f);
        if (_last_topp == 0.1f) _last_topp = 0.9f;
        if (_last_temperature == 2.0f) _last_temperature = 0.3f;
        // Logging failures are swallowed. This includes the case where no suggestions have arrived
        // yet and _oldSuggestions is still null.
        try
        {
          string replace = string.Join(',', _oldSuggestions.Select(it => it.ItemID));
          UserExperienceImprovementLog.Log(UserExperienceEventType.InvokeTool, "ESRI_GEOPROCESSING_REFRESH_SUGGESTIONS", $"REPLACE={replace}");
        }
        catch { }
      }
      else
        reset_suggestions_state();

      post_refresh_suggestions(_last_temperature, _last_topp, _old_state_suggestions);
    }

    ICollectionView _favoriteGroupedView;
    ObservableCollection<FavoritesToolInfoViewModel> _source;
    private static readonly string menu_recent = "esri_geoprocessing_RecentItemMenu";
    private static readonly string menu_recent_fav = "esri_geoprocessing_RecentUserFavItemMenu";
    private static readonly string menu_project_fav = "esri_geoprocessing_FavoritesItemMenu";
    /// <summary>
    /// The context menus are created on first use and shared by all instances.
    /// </summary>
    static Lazy<System.Windows.Controls.ContextMenu> _menu_recent = new Lazy<System.Windows.Controls.ContextMenu>(() => ArcGIS.Desktop.Framework.FrameworkApplication.CreateContextMenu(menu_recent));
    static Lazy<System.Windows.Controls.ContextMenu> _menu_recent_fav = new Lazy<System.Windows.Controls.ContextMenu>(() => ArcGIS.Desktop.Framework.FrameworkApplication.CreateContextMenu(menu_recent_fav));
    static Lazy<System.Windows.Controls.ContextMenu> _menu_project_fav = new Lazy<System.Windows.Controls.ContextMenu>(() => ArcGIS.Desktop.Framework.FrameworkApplication.CreateContextMenu(menu_project_fav));
    static ToolInfo[] _oldSuggestions;

    /// <summary>
    /// Set by the refresh command and cleared in OnToolsSuggestionsChanged. It blocks overlapping
    /// user refreshes and keeps the busy indicator on until results arrive.
    /// </summary>
    bool _post_busy = false;

    const float last_temperature = 0.3f;
    const float last_topp = 0.9f;
    const float mesh = 0.3f;
    static float _last_temperature = last_temperature;
    static float _last_topp = 0.1f;
    /// <summary>
    /// Collects the IDs of suggested tools and their related entries until the next reset. It is
    /// sent with every suggestion request.
    /// </summary>
    static HashSet<string> _old_state_suggestions = new HashSet<string>();

    /// <summary>
    /// Dirty flag. RefreshItems sets it, and it is cleared only after a rebuild succeeds.
    /// </summary>
    bool _refresh = true;
    internal ProjectFavoritesItems()
    {
      commonEvent<GPHistoryChangedEvent, EventArgs>.Subscribe(OnHistoryChanged);
      // The suggestions event is only subscribed when an AI model is present.
      if (GPDocPaneViewModel.IsAIModelPresent)
      commonEvent<ToolsSuggestionsChangedEvent, ToolsSuggestionsChangedEvent.ToolsSuggestionsChangedEventArgs>.Subscribe(OnToolsSuggestionsChanged);
      _favoritesDropHandler = new FavoritesDropHandler(this);
      _source = new ObservableCollection<FavoritesToolInfoViewModel>();
    }
    ~ProjectFavoritesItems()
    {
      commonEvent<GPHistoryChangedEvent, EventArgs>.Unsubscribe(OnHistoryChanged);
      commonEvent<ToolsSuggestionsChangedEvent, ToolsSuggestionsChangedEvent.ToolsSuggestionsChangedEventArgs>.Unsubscribe(OnToolsSuggestionsChanged);
    }

    internal void OnHistoryChanged(System.EventArgs a)
    {
      RefreshItems();
    }

    public override string Title => LocalResources.GpResources.Project_Tools;

    public ICollectionView FavoriteGroupedView
    {
      get
      {
        // The view is created once over _source and grouped by each item's Group property.
        if (_favoriteGroupedView == null)
        {
          //get the default view for the source collection
          _favoriteGroupedView = CollectionViewSource.GetDefaultView(_source);

          //create a group description to group based on the item group
          PropertyGroupDescription groupDescription = new PropertyGroupDescription("Group");

          //add a group description to the default item view
          _favoriteGroupedView.GroupDescriptions.Add(groupDescription);
        }
        // Each read while the flag is set starts an asynchronous rebuild. The caller can get the
        // view before the rebuild has changed _source.
        if (_refresh)
          Refresh_CollectionView();
        return _favoriteGroupedView;
      }
    }
    /// <summary>
    /// Raising the change makes bindings read the getter again, and that read starts the rebuild.
    /// </summary>
    internal void RefreshItems()
    {
      _refresh = true;
      NotifyPropertyChanged("FavoriteGroupedView");
    }
    /// <summary>
    /// Runs the rebuild at ContextIdle priority. If it fails, one retry is queued as a low-priority
    /// idle action, and the retry runs only if the view is still dirty. _refresh is passed as
    /// bSuggestions, so suggestions are re-requested only while the view is marked dirty.
    /// </summary>
    private async void Refresh_CollectionView()
    {
      await Application.Current.Dispatcher.InvokeAsync(async () =>
      {
        if (await updateGroupedCollection(_source, _refresh))
        {
          _refresh = false;
          return;
        }
        ArcGIS.Desktop.Internal.Framework.FrameworkApplication.QueueIdleAction(async () =>
        {
          if (_refresh)
          {
            if (await updateGroupedCollection(_source, _refresh))
              _refresh = false;
          }
        }, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.IdleActionPriority.Low);
      }, System.Windows.Threading.DispatcherPriority.ContextIdle);
    }

    /// <summary>
    /// Reorders one kind of favorite so it matches the module's list, starting at the index of the
    /// first such item in source. Example: the module order is [B, A] and source holds A at 2 and B
    /// at 3. B moves to 2, and A then sits at 3. If a listed item is missing from source, IndexOf
    /// gives -1 and the exception ends the reorder.
    /// </summary>
    private static void sync_order(ObservableCollection<FavoritesToolInfoViewModel> source, bool isMyFavorite)
    {
      try
      {
        var vItems = source.Where(it => (isMyFavorite) ? it.IsMyFavorite : it.IsFavorite).ToList();
        if (vItems.Count > 0)
        {
          int placeholder = source.IndexOf(vItems[0]);
          int index = 0;
          foreach (var fit in ((isMyFavorite) ? GeoprocessingModule.UserFavorites.Items.Cast<FavoritesToolInfoViewModel>() : GeoprocessingModule.ProjectFavorites.Items.Cast<FavoritesToolInfoViewModel>()))
          {
            int item_index = source.IndexOf(fit);
            int offset = placeholder + index;
            if (offset != item_index)
            {
              source.Move(item_index, offset);
            }
            index++;
          }
        }
      }
      catch { }
    }

    /// <summary>
    /// Merges by difference. old holds the keys of every current entry. Each desired item either
    /// adds itself or removes its key from old, and whatever is left in old is then removed from
    /// source. Example: Recent holds a and b, and the stats list has a and c. Then c is added and b
    /// is removed. The method returns false on any exception, and the busy indicator is cleared in
    /// every case.
    /// </summary>
    async Task<bool> updateGroupedCollection(ObservableCollection<FavoritesToolInfoViewModel> source, bool bSuggestions = true)
    {
      //remove any old content
      try
      {
        try
        {
          _busy(true);
          var old = new HashSet<string>(source.Select(it => it.Group + ":" + it.ItemID));
          bool is_source_empty = source.Count() == 0;

          //new items
          foreach (FavoritesToolInfoViewModel fit in GeoprocessingModule.UserFavorites.Items.Cast<FavoritesToolInfoViewModel>())
          {
            string key = fit.Group + ":" + fit.ItemID;
            if (!old.Contains(key))
            {
              source.Add(fit);
            }
            else old.Remove(key);
          }

          foreach (FavoritesToolInfoViewModel fit in GeoprocessingModule.ProjectFavorites.Items.Cast<FavoritesToolInfoViewModel>())
          {
            string key = fit.Group + ":" + fit.ItemID;
            if (!old.Contains(key))
            {
              source.Add(fit);
            }
            else old.Remove(key);
          }

          //new items
          foreach (var it in (await GeoprocessingModule.GetToolStatsList()).Where(it => it.Node != null))
          {
            // Recent entries are keyed under the localized Recent group name. Only stats that have
            // a Node take part.
            string key = LocalResources.GpResources.gp_Recent + ":" + it.ItemID;
            if (!old.Contains(key))
            {
              FavoritesToolInfoViewModel newit = FavoritesToolInfoViewModel.newHistoryRecentVM(it.Node, _menu_recent);
              source.Add(newit);
            }
            else
              old.Remove(key);
          }

          //update stats
          var vec_recent = source.Where(it => it.Group == LocalResources.GpResources.gp_Recent).Cast<ToolInfo>().ToList();
          if (vec_recent.Count > 0)
            ToolInfoViewHelper.update_history(vec_recent);

          bool has_history = GeoprocessingModule.GetHistoryContainer(false) != null;
          // When a history container exists, existing suggestion entries are kept. Otherwise their
          // keys stay in old and they are removed.
          if (has_history)
          {
            string suggested_group = LocalResources.GpResources.Project_SuggestionsGroup;
            old.RemoveWhere(it => it.StartsWith(suggested_group + ":"));
          }

          source.RemoveAll(it => old.Contains(it.Group + ":" + it.ItemID));
          // The order is synced only when source held items before the call; a fresh fill is
          // appended in the module lists' own order.
          if (!is_source_empty)
          {
            sync_order(source, true);
            sync_order(source, false);
          }
          // Re-requests suggestions with the reset parameters. This does not count as a user
          // click.
          if (bSuggestions)
            Refresh_Suggestions(false);
          return true;
        }
        catch { return false; }
      }
      finally
      {
        _busy(false);
      }
    }

    public ICommand OnPredRefresh
    {
      get
      {
        // A new command is created on each read. The guard ignores clicks until the suggestion
        // result clears _post_busy.
        return new RelayCommand(() =>
        {
          if (_post_busy)
            return;
          _post_busy = true;
          _busy(true);
          Refresh_Suggestions(true);
        }, () => true, true, true);
      }
    }

    /// <summary>
    /// Stores the result, extends the ID set sent with later requests, and merges the suggestions
    /// into the Suggestions group.
    /// </summary>
    private void OnToolsSuggestionsChanged(ToolsSuggestionsChangedEvent.ToolsSuggestionsChangedEventArgs arg)
    {
      try
      {
        _oldSuggestions = arg.suggestions.OfType<ToolInfo>().ToArray();

        foreach (var it in arg.suggestions)
        {
          string sugg_itemID = it.ItemID;
          string sugg_low = sugg_itemID.ToLower();
          // An ID is added only when name2token returns a positive value for its lower-cased form.
          if (name2token(sugg_low) > 0)
            _old_state_suggestions.Add(sugg_itemID);
          // If the suggested ID is an elevated-tool key, the related full tool's ID is added.
          // Otherwise the other table is scanned for an entry whose value starts, before its first
          // comma, with this ID, and that entry's key is added.
          if (_elevated_tools.Value.TryGetValue(sugg_low, out string elevated_sugg_full_name))
          {
            ToolInfo elevated_suggested_item;

            if (_lowname2ti.TryGetValue(elevated_sugg_full_name, out elevated_suggested_item))
            {
              string elevated_suggest_itemID = elevated_suggested_item.ItemID;
              if (name2token(elevated_suggest_itemID) > 0)
                _old_state_suggestions.Add(elevated_suggest_itemID);
            }
          }
          else
          {
            try
            {
              foreach (var pair in ToolDialogPageViewModel._elevated_tools.Value)
              {
                if (pair.Value.Split(',')[0].ToLower() == sugg_low)
                {
                  _old_state_suggestions.Add(pair.Key);
                  break;
                }
              }
            }
            catch { }
          }
        }
        string suggested_group = LocalResources.GpResources.Project_SuggestionsGroup;
        // Only existing suggestion entries can be removed below. Favorites and recent entries are
        // left untouched.
        var old = new HashSet<string>(_source.Where(it => it.Group == suggested_group).Select(it => it.Group + ":" + it.ItemID));

        // Example: source IDs s1 and s2 with the suggestion t1 give "[s1,s2][t1]". The string is
        // attached to each newly added suggestion.
        string payload = "[" + string.Join(',', arg.source.Select(it => it.ItemID)) + "]";
        payload += "[" + string.Join(',', arg.suggestions.Select(it => it.ItemID)) + "]";

        // The loop goes in reverse and inserts at index 0, so new suggestions end up at the top in
        // their original order. Example: [A,B,C] inserts C, then B, then A, giving A, B, C.
        // Entries that already exist keep their position.
        foreach (var it in Enumerable.Reverse(arg.suggestions).OfType<ToolInfo>())
        {
          string key = suggested_group + ":" + it.ItemID;
          if (!old.Contains(key))
          {
            FavoritesToolInfoViewModel newit = FavoritesToolInfoViewModel.newSuggestedVM(it.Node, _menu_recent);
            newit.payload = payload;
            _source.Insert(0, newit);
          }
          else
            old.Remove(key);
        }

        _source.RemoveAll(it => old.Contains(it.Group + ":" + it.ItemID));
      }
      catch { }

      // Runs even when the merge threw, so the busy indicator set by the refresh command is always
      // cleared here.
      if (_post_busy)
      {
        _post_busy = false;
        _busy(false);
      }
    }
    public static ICommand OnDelete
    {
      get
      {
        // The parameter is the list of selected items. Entries in the project favorites group are
        // removed from project favorites, and every other entry is removed from user favorites.
        return new RelayCommand((o) =>
        {
          var items = (o as System.Collections.IList).Cast<ToolInfo>().ToList();
          foreach (var e in items)
          {
            if ((e as FavoritesToolInfoViewModel).Group == LocalResources.GpResources.gp_ProjectFavorites)
              GeoprocessingModule.ProjectFavorites.removeItem(e);
            else
              GeoprocessingModule.UserFavorites.removeItem(e);
          }

        }, () => true, false, false);
      }
    }
    private FavoritesDropHandler _favoritesDropHandler;

    public FavoritesDropHandler FavoritesDropHandler
    {
      get { return _favoritesDropHandler; }
    }
  }

  partial class FavoritesDropHandler : DropHandlerBase, IDragSource
  {
    private ProjectFavoritesItems _vm;

    public FavoritesDropHandler(ProjectFavoritesItems viewModel)
    {
      _vm = viewModel;
    }

    public override void OnDragOver(DropInfo dropInfo)
    {
      // Copy, Move and Scroll effects with an insert adorner are offered only over an accepted
      // target. Otherwise the drop is refused.
      if (CanAcceptData(dropInfo))
      {
        dropInfo.Effects = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
      }
      else
        dropInfo.Effects = DragDropEffects.None;
    }

    /// <summary>
    /// The target must be a project or user favorite. The data must be an internal drag item or a
    /// DataObject list whose first entry carries "gp_toolinfo". Any exception means the drop is
    /// refused.
    /// </summary>
    private bool CanAcceptData(DropInfo dropInfo)
    {
      try
      {
        if (dropInfo?.TargetItem is FavoritesToolInfoViewModel target)
        {
          if (target.IsFavorite || target.IsMyFavorite)
          {
            if ( dropInfo.DragInfo?.SourceItem is FavoritesToolInfoViewModel )
              return true;

            var v = dropInfo.Data as List<DataObject>;
            if (v != null && v.Count > 0)
            {
              if (v[0].GetData("gp_toolinfo") is FavoritesToolInfoViewModel)
              {
                return true;
              }
            }
          }
        }
      }
      catch { }
      return false;
    }

    // return true if the favorite content was modified
    private static bool drop_item(in FavoritesBase favorites_group, in FavoritesToolInfoViewModel target, FavoritesToolInfoViewModel drop)
    {
      // If the dropped tool is not in this group yet, it is added from its Node, and the new item
      // replaces drop. It is then moved to the target's index. The method returns false when the
      // indexes already match or on an exception.
      try
      {
        if (!favorites_group.isIn(drop))
          drop = favorites_group.addItem(drop.Node) as FavoritesToolInfoViewModel;
        int drop_index = favorites_group.Items.IndexOf(drop);
        int target_index = favorites_group.Items.IndexOf(target);
        if (drop_index != target_index)
        {
          favorites_group.Move(drop_index, target_index);
          return true;
        }
      }
      catch { }
      return false;
    }
    public override void OnDrop(DropInfo dropData)
    {
      // Only the first dragged item is used, read from the "gp_toolinfo" entry that StartDrag
      // sets.
      FavoritesToolInfoViewModel drop = (dropData.Items[0].Data as DataObject)?.GetData("gp_toolinfo") as FavoritesToolInfoViewModel;

      if (drop != null)
      {
        if (dropData?.TargetItem is FavoritesToolInfoViewModel target)
        {
          bool history_suspended = GPHistoryChangedEvent.suspended;
          // History events are suspended during the change, so it does not trigger a rebuild per
          // step. The earlier value is restored before each return.
          GPHistoryChangedEvent.suspended = true;
          try
          {
            var listView = dropData.TargetCollection as System.Windows.Data.ListCollectionView;
            if (listView != null)
            {
              int from_old = listView.IndexOf(drop); // source index
              if (from_old == dropData.InsertIndex)
              {
                GPHistoryChangedEvent.suspended = history_suspended;
                return;
              }
              // InsertIndex counts the dragged item still in place. When moving downward, its
              // removal shifts later items up by one. Example: an item at 2 dropped at 5 targets
              // view index 4. An item dropped at 3 becomes 2, which is its own position, so
              // nothing changes.
              if (from_old < dropData.InsertIndex)
              {
                dropData.InsertIndex -= 1;
                if (from_old == dropData.InsertIndex)
                {
                  GPHistoryChangedEvent.suspended = history_suspended;
                  return; // same item - do not apply changes.
                }
              }
              target = listView.GetItemAt(dropData.InsertIndex) as FavoritesToolInfoViewModel;
            }
          }
          catch { }

          // Only the user favorites group is saved to XML here, and only when drop_item reports
          // that the order changed.
          if (target.IsMyFavorite)
          {
            var fav = GeoprocessingModule.UserFavorites;
            if (drop_item(in fav, in target, drop))
              GeoprocessingModule.UserFavorites.SaveXml();
          }
          else if (target.IsFavorite)
          {
            var fav = GeoprocessingModule.ProjectFavorites;
            drop_item(in fav, in target, drop);
          }

          GPHistoryChangedEvent.suspended = history_suspended;
          // Rebuilds the merged list so it shows the new favorites order.
          _vm.RefreshItems();
        }
      }
    }

    public void StartDrag(DragInfo dragInfo)
    {
      List<DataObject> dataObjects = new List<DataObject>();
      // Each dragged item gets its own DataObject carrying the view model and its path.
      foreach (FavoritesToolInfoViewModel item in dragInfo.SourceItems)
      {
        DataObject data = new DataObject();
        data.SetData("gp_toolinfo", item);
        data.SetData("gp_tool_path", item.GetPath());
        dataObjects.Add(data);
      }

      dragInfo.Data = dataObjects;
      dragInfo.Effects = DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll;
    }
  }
}
