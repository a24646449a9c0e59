/*
 * Implements drag and drop for the project panes, acting both as the drag source and as the drop
 * target. StartDrag packages the current selection as an XML string of clipboard items, or as a
 * knowledge graph helper for certain portal types. OnDragOver deserializes that string once per
 * drag into m_cachedClipboardItems and marks each item as a move or a copy. It then runs
 * favorites, pane-root and container checks to set the effects, adorner and tooltip. OnDrop reads
 * the same cached list, and any dropped files, to reorder or add favorites, add project items or
 * paste, and clears the cache at the end; ExpandNode uses _dropInfo, _currentTarget and _cts to
 * expand a hovered node after a delay.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.DragDrop;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using FavoritesManager = ArcGIS.Desktop.Core.FavoritesManager;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Associated with IProjectWindow (implements ICopyPaste), and a drag drag implementation.
  /// </summary>
  internal class ProjectPaneDropHandler : ArcGIS.Desktop.Framework.Contracts.DropHandlerBase, IDragSource
  {
		#region Private Private

		/// <summary>
		/// The pane this handler serves. Every public entry point returns early when it is null,
		/// and its concrete type (ProjectDockPaneVM, ProjectPaneVM or ProjectPaneVM.ProjectTOCVM)
		/// decides which branches of OnDragOver and OnDrop run.
		/// </summary>
		private IProjectWindowCopyPaste _projectWindow;
    /// <summary>
    /// Copied from the dragged item's InEditMode in StartDrag. While it is true, OnDragOver returns
    /// before touching the drop state. It is updated only when StartDrag gets past its first
    /// guards, so otherwise it keeps the value from the last drag.
    /// </summary>
    private bool _editMode;
		/// <summary>
		/// Fetched once in the constructor and used by CanAddToFavorites. DropFavoriteItems fetches
		/// it again if it is null.
		/// </summary>
		private FavoritesManager _favsMgr;
		/// <summary>
		/// Used only by CanAddToSystemFavorites.
		/// </summary>
		private SystemFavoritesManager _systemFavoritesManager;
    /// <summary>
    /// The most recent DropInfo seen by OnDragOver. After its delay, ExpandNode reads it to confirm
    /// that the pointer is still over the node it scheduled.
    /// </summary>
    private DropInfo _dropInfo;
		/// <summary>
		/// The node last scheduled for expansion. It is only replaced, never cleared, so repeated
		/// drag-over events on the same node do not restart the timer, and a node is scheduled
		/// again only after another node has been targeted.
		/// </summary>
		private ItemBaseVM _currentTarget;
		/// <summary>
		/// The dragged items, deserialized once per drag from the XML string. Null means there is
		/// no item payload yet, or the drag is external (for example files). OnDragOver rewrites
		/// each item's Data and Operation in place, so OnDrop acts on the choices made during the
		/// last drag-over. OnDragLeave and the end of OnDrop reset it to null.
		/// </summary>
		private List<ClipboardItem> m_cachedClipboardItems = null;
		/// <summary>
		/// Cancels a pending delayed expansion. CancelAndReset replaces it before each new
		/// expansion and at the start of every drop.
		/// </summary>
		private CancellationTokenSource _cts;
		#endregion Private

		#region Constructor

		/// <summary>
		/// Takes the pane whose selection, copy-paste helper and paste target the handler uses
		/// throughout a drag.
		/// </summary>
		public ProjectPaneDropHandler(IProjectWindowCopyPaste projectWindow)
    {
      _projectWindow = projectWindow;
			// Both managers come from the core module through an internal interface; the cast
			// throws InvalidCastException if the current module does not implement it.
			_favsMgr = ((IInternalCoreModule)CoreModule.Current).GetFavoritesManager();
			_systemFavoritesManager = ((IInternalCoreModule)CoreModule.Current).GetSystemFavoritesManager();
		}
    #endregion Constructor

    /// <summary>
    /// Set true by StartDrag once the selection has been serialized, and set false at the start of
    /// every OnDragOver. In between, StartDrag refuses to begin another drag.
    /// </summary>
    internal bool IsDragging { get; set; }

    #region IDragSource Members

    /// <summary>
    /// Because this is async void, the caller regains control at the first await, so Data and
    /// Effects are assigned only when the awaited preparation or copy finishes. Any guard that
    /// fails leaves dragInfo unchanged, which means no drag data.
    /// </summary>
    public async void StartDrag(DragInfo dragInfo)
    {
      if (_projectWindow == null)
        return;

			// No drag starts while the application reports itself busy.
			if (FrameworkApplication.IsBusy)
        return;

      // Blocks a second drag while the previous payload has not yet been seen by OnDragOver.
      if (IsDragging == true)
        return;

      ItemBaseVM itemVM = dragInfo.SourceItem as ItemBaseVM;
      // Only source items backed by a cached project item can be dragged.
      if (itemVM != null && itemVM.GraphItem != null && itemVM.GraphItem.CacheItem != null)
      {
        _editMode = itemVM.InEditMode;
        if (_editMode)
          return;

        // A container item itself is never dragged.
        if (itemVM.GraphItem.CacheItem is IProjectItemContainer)
          return;

        // The whole selection is packaged, not just the item under the pointer.
        List<GraphItem> selGraphItems = _projectWindow.GetSelectedGraphItems();
        if (selGraphItems == null)
          return;

        // Type IDs that contain "portal_knowledge" take the helper path unless they also contain
        // one of the listed knowledge graph subtypes. For example, an ID containing
        // "portal_knowledge_graph_layer" falls to the clipboard path below.
        if (itemVM.ItemTypeID.Contains("portal_knowledge") && !itemVM.ItemTypeID.Contains("portal_knowledge_graph_investigation") && !itemVM.ItemTypeID.Contains("portal_knowledge_graph_service")
          && !itemVM.ItemTypeID.Contains("portal_knowledge_graph_dataloading") && !itemVM.ItemTypeID.Contains("portal_knowledge_graph_queryDefinition")
          && !itemVM.ItemTypeID.Contains("portal_knowledge_graph_filteredfindpaths_configuration") && !itemVM.ItemTypeID.Contains("portal_knowledge_graph_datamodelvisualization")
          && !itemVM.ItemTypeID.Contains("portal_knowledge_graph_collections_folder") && !itemVM.ItemTypeID.Contains("portal_knowledge_graph_layer"))
        {
          List<IInternalKnowledgeGraphMapHelper> knowledgeGraphMapHelpers = new List<IInternalKnowledgeGraphMapHelper>();
          foreach (GraphItem item in selGraphItems)
          {
            // Items whose cache item is not a helper add a null entry. Only the first entry is
            // checked before use.
            knowledgeGraphMapHelpers.Add(item.CacheItem as IInternalKnowledgeGraphMapHelper);
          }

          if (knowledgeGraphMapHelpers.Count > 0 && knowledgeGraphMapHelpers[0] != null)
          {
            // The first helper prepares its types list from all the helpers and then becomes the
            // drag data itself. This path does not set IsDragging.
            await knowledgeGraphMapHelpers[0].PrepareTypesList(knowledgeGraphMapHelpers);
            dragInfo.Data = knowledgeGraphMapHelpers[0];
            dragInfo.Effects = DragDropEffects.All;
          }
        }
        else
        {
          // Copy mode needs Control with no other modifier, because the comparison is an equality;
          // Ctrl+Shift counts as a move.
          bool isCopying = Keyboard.Modifiers == ModifierKeys.Control; //ctrl copy
          // The as cast gives null when the helper's task is not a Task<List<ClipboardItem>>, and
          // the drag then quietly does nothing.
          Task<List<ClipboardItem>> ret = _projectWindow.CopyPasterHelper.CopyAsync(selGraphItems, isCopying) as Task<List<ClipboardItem>>;
          if (ret == null)
            return;
          List<ClipboardItem> clipboardItems = await ret;
          if (clipboardItems == null)
            return;

          // The payload is an XML string; OnDragOver turns it back into ClipboardItem objects.
          string strDataInfo = ProxyClipboard.XmlSerializeClipboardItemList(clipboardItems);
          dragInfo.Data = strDataInfo;
          dragInfo.Effects = DragDropEffects.All;
          // Marks the drag as started so that StartDrag ignores further calls until the first
          // drag-over.
          this.IsDragging = true;
        }
      }
    }

		/// <summary>
		/// Decides drops while the favorites list is shown. It starts with no effect and no
		/// adorner, so every early false leaves the drop disabled. True means the caller should
		/// stop and keep whatever this method set; false means reject, or let the caller continue.
		/// isReordering turns false only when an item would land on its own position.
		/// </summary>
		private bool OnDragOverFavorites(DropInfo dropInfo, DragDropTooltip dragTooltip, out bool isReordering)
		{
			dropInfo.Effects = DragDropEffects.None;
			dropInfo.DropTargetAdorner = null;
			isReordering = true;

			ItemBaseVM item = dropInfo.DragInfo?.SourceItem as ItemBaseVM;
			bool isFavoritesDrag = false;

			// A drag with no view model source is rejected outright.
			if (item == null)
				return false;
			// if item is within the favorites (during a move action)
			if (item.Parent is FavoritesVM)
			{
				// The source is already a favorite because its parent is the favorites root.
				isFavoritesDrag = true;
			}
			//if item is a favorite item that is reorderable
			Item prjItem = item.GraphItem?.CacheItem;
			// The source also counts as a favorite when the favorites manager lists its project
			// item, even if it is shown elsewhere.
			if (prjItem != null && FavoritesManager.Current.IsFavoriteItem(prjItem, false))
			{
				isFavoritesDrag = true;
			}
			ItemBaseVM targetItem = dropInfo.TargetItem as ItemBaseVM;
			ClipboardItem clipboardItem = null;
			if (m_cachedClipboardItems != null)
			{
				// Rejects when there is no target, or the target is a favorite and the source is
				// not one, and no cached item can be favorited.
				if ((targetItem == null || (targetItem.Parent is FavoritesVM && !isFavoritesDrag)) && (this.m_cachedClipboardItems == null || !CanAddToFavorites(this.m_cachedClipboardItems)))
				{
					return false; //no valid items to drop into favorites.
				}
				if (m_cachedClipboardItems != null)
					clipboardItem = m_cachedClipboardItems.FirstOrDefault<ClipboardItem>();
			}

			// Without internal drag data the drop is treated as external. Files get Copy with an
			// insert line. The method returns true even when there are no files, so the caller
			// stops with the effect still None.
			if (dropInfo.Data == null || dropInfo.DragInfo == null)
			{
				string[] files = (string[])dropInfo.DragEventArgs?.Data?.GetData(DataFormats.FileDrop, false);
				if (files?.Count() > 0)
				{
					dropInfo.Effects = DragDropEffects.Copy;
					dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
				}
				return true;
			}

			//remove invalid drop targets from matrix.
			if (isFavoritesDrag) //we're moving favorites items around
			{
				//dragging to blank favorites space below the root container
				if (dropInfo.TargetItem == null)
					return true;

				// Counts positions in the source collection. An insert index equal to the source's
				// own index, or one past it, would leave the item in place. For example, with the
				// source at index 2, insert index 2 or 3 is rejected.
				int targetIndex = 0;
				//we're not permitting drops in certain locations within the favorites. (above or below the item that we are moving)
				foreach (var src in dropInfo.DragInfo.SourceCollection)
				{
					// if checking a favorites root, and the source is the selected root
					if (src == dropInfo.DragInfo.SourceItem)
					{
						//disallow drops above and below the source item. (these locations do nothing)
						if (dropInfo.InsertIndex == targetIndex || dropInfo.InsertIndex == targetIndex + 1)
							return false;
					}
					targetIndex++;
				}
			}
			// Over the favorites root itself the whole root is highlighted and the first item's
			// tooltip is removed.
			if (dropInfo.TargetItem is FavoritesVM) // we're dragging to the root of favorites (top space)
			{
				dropInfo.Effects = DragDropEffects.Copy;
				dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;

				//we can't drag directly onto favorites
				if (clipboardItem != null)
					clipboardItem.DragToolTip = null;
			}
			// If we're dragging to root space just below the root favorites (if having grabbed an item which is already favorited)
			else if (dropInfo.TargetItem == null)
			{
				// Blank space below the favorites gets an insert line and a custom tooltip built
				// from the favorites resource text.
				dropInfo.Effects = DragDropEffects.Copy;
				dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;

				if (clipboardItem != null)
				{
					DragDropTooltip tt = new DragDropTooltip();
					tt.Action = Resources.DragFavoritesTooltip;
					tt.Type = DragDropType.Custom;
					clipboardItem.DragToolTip = tt;
				}
			}
			// we are dragging to a root item within the favorites (with currently having grabbed an item which is already favorited.)
			else
			{
				// The target's own index among its siblings. If that index equals the insert index
				// and is not 0 (target at 3, insert at 3), the drop is a no-op and is rejected
				// with isReordering false. The same case at index 0 is allowed.
				int? targetCurrentIndex = targetItem?.Parent?.Children?.IndexOf(targetItem);
				//check for item not moving from it's current position to the same position on the last.
				if (targetCurrentIndex.HasValue && targetCurrentIndex.Value == dropInfo.InsertIndex && targetCurrentIndex.Value != 0)
				{
					isReordering = false;
					return false;
				}
				//we're reordering
				if (targetItem != null &&
				    targetItem.Parent is FavoritesVM)
				{
					// A target directly under the favorites root is a reorder, shown with an
					// insert line and no tooltip.
					dropInfo.Effects = DragDropEffects.Copy;
					dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;

					//we can't drag directly onto favorites
					if (clipboardItem != null)
						clipboardItem.DragToolTip = null;
				}
			}
			// Schedules the hovered node to expand after a delay; a null target is ignored there.
			ExpandNode(targetItem);
			return true;
		}

		/// <summary>
		/// The same flow for system favorites, except the item list is read from dropInfo.Data as a
		/// List&lt;ClipboardItem&gt; rather than from the cache. Moves of system favorites, the
		/// system favorites root and empty space all return true without changing the effect from
		/// None.
		/// </summary>
		private bool OnDragOverSystemFavorites(DropInfo dropInfo, DragDropTooltip dragTooltip, out bool isReordering)
		{
			dropInfo.Effects = DragDropEffects.None;
			dropInfo.DropTargetAdorner = null;
			isReordering = true;

			ItemBaseVM item = dropInfo.DragInfo?.SourceItem as ItemBaseVM;
			bool isFavoritesDrag = false;

			if (item == null)
				return false;
			// if item is within the favorites (during a move action)
			if (item.Parent is SystemFavoritesVM)
			{
				isFavoritesDrag = true;
			}
			//if item is a favorite item that is reorderable
			Item prjItem = item.GraphItem?.CacheItem;
			// The source counts as a system favorite when the system favorites manager lists its
			// project item.
			if (prjItem != null && SystemFavoritesManager.Current.IsSystemFavoriteItem(prjItem))
			{
				isFavoritesDrag = true;
			}
			ItemBaseVM targetItem = dropInfo.TargetItem as ItemBaseVM;
			List<ClipboardItem> clipboardItems = null;
			if (dropInfo.Data is List<ClipboardItem>)
			{
				clipboardItems = dropInfo.Data as List<ClipboardItem>;
				// Rejects when there is no target, or the target is a system favorite and the
				// source is not one, and no item can be a system favorite.
				if ((targetItem == null || (targetItem.Parent is SystemFavoritesVM && !isFavoritesDrag)) && (clipboardItems == null || !CanAddToSystemFavorites(clipboardItems)))
				{
					return false; //no valid items to drop into favorites.
				}
			}

			// An external drop: files get Copy with an insert line, and the method returns true
			// with or without files.
			if (dropInfo.Data == null || dropInfo.DragInfo == null)
			{
				string[] files = (string[])dropInfo.DragEventArgs?.Data?.GetData(DataFormats.FileDrop, false);
				if (files?.Count() > 0)
				{
					dropInfo.Effects = DragDropEffects.Copy;
					dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
				}
				return true;
			}

			//remove invalid drop targets from matrix.
			if (isFavoritesDrag) //we're moving favorites items around
			{
				return true;
			}
			if (dropInfo.TargetItem is SystemFavoritesVM) // we're dragging to the root of system favorites (top space)
			{
				return true;
			}
			else if (dropInfo.TargetItem == null)
			{
				return true;
			}
			else
			{
				// Unlike the favorites version there is no exception for index 0. A target at 0
				// with insert index 0 is also rejected.
				int? targetCurrentIndex = targetItem?.Parent?.Children?.IndexOf(targetItem);
				//check for item not moving from it's current position to the same position on the last.
				if (targetCurrentIndex.HasValue && targetCurrentIndex.Value == dropInfo.InsertIndex)
				{
					isReordering = false;
					return false;
				}
			}
			// Schedules the hovered node for delayed expansion.
			ExpandNode(targetItem);
			return true;
		}

		/// <summary>
		/// Runs repeatedly while the pointer moves over the pane. It caches the deserialized items,
		/// sets each item's move or copy mode from Ctrl, and then tries favorites, pane-root and
		/// container targets in turn. The first branch that decides returns. Paths that return
		/// without setting Effects keep whatever the DropInfo already holds.
		/// </summary>
		public override void OnDragOver(DropInfo dropInfo)
    {
      if (_projectWindow == null)
        return;
      if (_editMode)
        return;
			// Clearing the flag here means IsDragging blocks StartDrag only between packaging the
			// data and the first drag-over.
			IsDragging = false;
	    // Stored so that ExpandNode can check the current target once its delay ends.
	    _dropInfo = dropInfo;
			DragDropTooltip tooltip = new DragDropTooltip();

	    // Deserializes only once per drag. Later calls reuse the same list, including the Data and
	    // Operation values written on earlier passes.
	    if (m_cachedClipboardItems == null)
      {
        m_cachedClipboardItems = ProxyClipboard.DeserializeClipboardItemListFromXml(dropInfo.Data as string);
      }

      bool isCtrl = (Keyboard.Modifiers == ModifierKeys.Control);
      // No item list means the drag is not an internal item drag, so only dropped files are
      // checked.
      if (m_cachedClipboardItems == null)
      {
        CheckForFiles(dropInfo);
        return;
      }


      // With Shift held over a container target, the method returns before any validation, and the
      // effect is left as it is.
      if (Keyboard.Modifiers == ModifierKeys.Shift) //[shift] drag/drop ... bypass validation
      {
        if ((dropInfo.TargetItem as ItemBaseVM)?.GraphItem?.CacheItem is IProjectItemContainer) //especially geodatabases (which can have a lot of items...)
          return;
      }

      Item targetItem = null;
      bool isAddToProject = false;

      Item sourcePrjItem = null;
      bool allowMove = true;
      ItemBaseVM sourceItem = dropInfo?.DragInfo?.SourceItem as ItemBaseVM;

      // Each item is visited, but sourcePrjItem and allowMove end up holding the values from the
      // last non-null item.
      foreach (var clipboardItem in m_cachedClipboardItems)
      {
        if (clipboardItem != null)
        {
          // allowMove is true only for items serialized by a different process. An item packaged
          // by this process has the same ProcessID, which gives false.
          allowMove = (clipboardItem.ProcessID != Process.GetCurrentProcess().Id);

          sourcePrjItem = ItemCacheFactory.Current.CreateCachedProjectItem(clipboardItem.ItemInfoValue, false);

          //default toolbox can be dragged outside only for a copy action but not moved
          bool isDefaultToolbox = false;
          // The default-toolbox test looks at the drag source's cache item, not at the clipboard
          // item.
          if (sourceItem != null)
          {
            if ((sourceItem.GraphItem?.CacheItem != null) && (sourceItem.GraphItem.CacheItem.IsDefault == true))
              isDefaultToolbox = true;
          }

          // Without Ctrl, a non-default item whose Data is empty or "IsCopy" becomes "IsMove".
          // With Ctrl, empty, "IsMove" or "IsCopy" becomes "" with Copy. Because Ctrl leaves Data
          // empty, releasing Ctrl on the next pass turns the item back into a move. A default item
          // without Ctrl keeps its current values.
          if ((string.IsNullOrEmpty(clipboardItem.Data) || (clipboardItem.Data == "IsCopy")) && ((isCtrl == false) && (isDefaultToolbox == false)))
          {
            clipboardItem.Data = "IsMove";
            clipboardItem.Operation = OperationMode.Move;
            continue;
          }
          else if ((string.IsNullOrEmpty(clipboardItem.Data) || (clipboardItem.Data == "IsMove") || (clipboardItem.Data == "IsCopy")) && (isCtrl == true))
          {
            //only allow copy for default toolbox item, drag action defaults to move operation for the ctrl modifier.
            clipboardItem.Data = "";
            clipboardItem.Operation = OperationMode.Copy;
          }
        }
      }

      // Set only when a visible container or folder is targeted; it chooses the highlight adorner
      // and, for the TOC and dock pane, delayed expansion.
      bool canAddToProject = false;
      // The container type of the first dragged item that has one, or "" when none does.
      string targetContainerType = GetContainerKey(m_cachedClipboardItems);
      GraphItem graphItem = null;
      // Also yields the container's graph item, which later decides whether a hidden container
      // stands in for the pane root.
      bool isContainerVisible = IsContainerVisible(targetContainerType, ref graphItem);
      IProjectItemContainer targetContainer = ItemCacheFactory.Current.GetProjectItemContainer(targetContainerType);
      bool isReordering = false;
      // True when the dragged item's parent is the favorites root; the name refers to the target,
      // but the test is on the source.
      bool isTargetingFavItem = sourceItem?.Parent is FavoritesVM;

      // The dock pane may show favorites, system favorites or the project tree.
      if (_projectWindow is ProjectDockPaneVM)
      {
				ProjectDockPaneVM prjDockVM = _projectWindow as ProjectDockPaneVM;
        bool canAddToFavs = CanAddToFavorites(m_cachedClipboardItems);
				bool canAddToSysFavs = CanAddToSystemFavorites(m_cachedClipboardItems);

				// The favorites rules apply only when at least one item can be favorited, the root
				// is favorites and the favorites tree is displayed. If OnDragOverFavorites returns
				// false, checking continues below.
				if (canAddToFavs && prjDockVM.CurrentRoot is FavoritesVM && (_projectWindow as ProjectDockPaneVM).DockPaneViewContent == DockPaneViewContentType.FavoritesTreeView)
				{
					if (OnDragOverFavorites(dropInfo, tooltip, out isReordering))
					{
						// allow the insertion adorner to appear at the last visible favorite, instead of only the favorite title item.
						if (isTargetingFavItem && dropInfo.TargetItem == null)
						{
							if (dropInfo.VisualTarget is TreeView tv)
							{
								var mousePosition = dropInfo.DragEventArgs.GetPosition(tv);
								// ContainerFromIndex returns null for a container that has not
								// been generated, for example one virtualized out of view, and the
								// effect is then left unchanged.
								var lastVisibleItem = tv.ItemContainerGenerator.ContainerFromIndex(tv.Items.Count - 1) as TreeViewItem;
								if (lastVisibleItem != null)
								{
									var nestedItemPosition = lastVisibleItem.TranslatePoint(new Point(0, lastVisibleItem.ActualHeight), tv);
									if (mousePosition.Y > nestedItemPosition.Y)
									{
										dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
										dropInfo.Effects = DragDropEffects.Copy;
									}
								}
							}
						}
						// Any favorites answer, accept or reject, ends drag-over handling here.
						return;
					}
				}
				// The system favorites rules apply only when the items qualify and the dock pane's
				// root is system favorites.
				if(canAddToSysFavs && prjDockVM.CurrentRoot is SystemFavoritesVM)
				{
					if (OnDragOverSystemFavorites(dropInfo, tooltip, out isReordering))
					{
						return;
					}
				}

				// When the copy-paste helper reports that the source lies within a folder
				// connection, dock pane handling stops with the effect unchanged.
				if (_projectWindow.CopyPasterHelper.IsWithinFolderConnection(sourceItem?.GraphItem, false, true))
					return;
      }

      // The TOC variant resolves to its owning ProjectPaneVM, which supplies the current root and
      // the paste checks.
      if (_projectWindow is ProjectPaneVM || _projectWindow is ProjectPaneVM.ProjectTOCVM)
      {
        ProjectPaneVM projectPaneVM = null;
        if (_projectWindow is ProjectPaneVM)
        {
          projectPaneVM = _projectWindow as ProjectPaneVM;
        }
        else if (_projectWindow is ProjectPaneVM.ProjectTOCVM)
        {
          projectPaneVM = (_projectWindow as ProjectPaneVM.ProjectTOCVM).projectPaneVM;
        }

        if (projectPaneVM == null) return;

        // Favorites rules apply when the main pane's root is favorites, for the pane itself and
        // not the TOC, or when the pointer is over the favorites root.
        if ((projectPaneVM.CurrentRoot is FavoritesVM && _projectWindow is ProjectPaneVM)
				|| dropInfo.TargetItem is FavoritesVM)
        {
	        if (OnDragOverFavorites(dropInfo, tooltip, out isReordering))
	        {
		        // allow the insertion adorner to appear at the last visible favorite, instead of only the favorite title item.
		        if (isTargetingFavItem && dropInfo.TargetItem == null)
		        {
			        // A list view uses the same "below the last item" test as the tree view, and
			        // returns immediately once the insert line is set.
			        if (dropInfo.VisualTarget is CatalogListView cv)
			        {
				        var mousePosition = dropInfo.DragEventArgs.GetPosition(cv);
				        var lastVisibleItem = cv.ItemContainerGenerator.ContainerFromIndex(cv.Items.Count - 1) as ListViewItem;
				        if (lastVisibleItem != null)
				        {
					        var nestedItemPosition = lastVisibleItem.TranslatePoint(new Point(0, lastVisibleItem.ActualHeight), cv);
					        if (mousePosition.Y > nestedItemPosition.Y)
					        {
						        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
						        dropInfo.Effects = DragDropEffects.Copy;
						        return;
					        }
				        }
			        }
					else
					if (dropInfo.VisualTarget is ListBox lv)
					{
						// A list box may wrap items in a grid, so the insert line also appears to
						// the right of the last item on its own row. For example, if the last item
						// spans X 0–100 and Y 300–340, a pointer at (150, 320) qualifies.
						var mousePosition = dropInfo.DragEventArgs.GetPosition(lv);
						var lastVisibleItem = lv.ItemContainerGenerator.ContainerFromIndex(lv.Items.Count - 1) as ListBoxItem;
						if (lastVisibleItem != null)
						{
							var lastItemTopPosition = lastVisibleItem.TranslatePoint(new Point(0, 0), lv);
							var lastItemBottomPosition = lastVisibleItem.TranslatePoint(new Point(lastVisibleItem.ActualWidth, lastVisibleItem.ActualHeight), lv);
							if (mousePosition.Y > lastItemBottomPosition.Y || (mousePosition.Y > lastItemTopPosition.Y && mousePosition.X > lastItemBottomPosition.X))
							{
								dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
								dropInfo.Effects = DragDropEffects.Copy;
							}
						}
					}
				}
		        // Reached whenever OnDragOverFavorites accepted, whether or not the insert line
		        // was set.
		        return;
	        }
        }
        else
        {
	        //drag from catalog root, to toc pane root drag/drop
		        if (_projectWindow.CopyPasterHelper.IsWithinFolderConnection(sourceItem?.GraphItem, false, true)) 
			        return;
			}

		// Only the main pane, not the TOC, can accept drops onto its own root.
		if (_projectWindow is ProjectPaneVM)
        {
			bool canProcess = false;
			// CanPasteFromDrag also fills the tooltip, whose Type later decides whether moves
			// become copies.
			if (projectPaneVM.CanPasteFromDrag(m_cachedClipboardItems, tooltip))
			{
				// A null target means the pointer is over the pane background, so the pane's
				// current root becomes the target.
				if (dropInfo.TargetItem == null) // dragging onto the element pane
				{
					canProcess = true;
					targetItem = (_projectWindow as ProjectPaneVM).CurrentRoot?.GraphItem?.CacheItem;
					isAddToProject = IsAddToProject(dropInfo, m_cachedClipboardItems, targetItem, targetContainer, sourcePrjItem);

					// Rejects when the drop would add to the project, the container holds any
					// item, and the source's ContainerPath equals the folder that contains its
					// Path.
					if (isAddToProject && sourcePrjItem != null && targetContainer != null && targetContainer.Any(containerItem => (ConvertItemHelper.IsPathEqual(sourcePrjItem.ContainerPath, Directory.GetParent(sourcePrjItem.Path)?.FullName))))
						return;

					// Allow item order to be changed in a container
					foreach (ClipboardItem cItem in m_cachedClipboardItems)
					{
						// Items with no mode yet, or marked as moves while the tooltip shows Copy,
						// become copies into the pane root.
						if ((string.IsNullOrEmpty(cItem.Data)) || (cItem.Data == "IsMove" && tooltip.Type == DragDropType.Copy))
						{
							cItem.Data = "IsCopy"; //copy files into the root of the file system pane.
							cItem.Operation = OperationMode.Copy;
						}
					}
				}
			}
			else if (isContainerVisible == false) // target item is not visible (DB level, Folder level) so we will treat it as dropping directly on the root
			{
				//only enable for dropping files into the root catalog TOC
				if (projectPaneVM.CurrentRoot is ProjectVM)
				{
					// With the project as root, a hidden container (database or folder level)
					// becomes the target, and its CanPaste decides the drop.
					targetItem = (targetContainer as Item);
					isAddToProject = IsAddToProject(dropInfo, m_cachedClipboardItems, targetItem, targetContainer, sourcePrjItem);
					canProcess = targetContainer.CanPaste(m_cachedClipboardItems, targetItem, tooltip);
				}
				else if (graphItem != projectPaneVM.CurrentRoot?.GraphItem)// if not the root folder
				{
					// With another root, the drop is refused unless the hidden container's graph
					// item is the current root.
					return;
				}				
			}

			// canProcess is true only after a paste check has passed.
			if (canProcess)
			{
				// If not default
				if (targetItem == null)
					targetItem = (_projectWindow as ProjectPaneVM).CurrentRoot?.GraphItem?.CacheItem;

				// These four catalog paths identify map, layout, report and task targets.
				bool isMapFile = (targetItem.ItemInfoValue.catalogPath == "Map" || targetItem.ItemInfoValue.catalogPath == "Layout" || targetItem.ItemInfoValue.catalogPath == "Report" || targetItem.ItemInfoValue.catalogPath == "Task");

				// without add to project or ctrl, reject the project container (unless a map file from another process) and favorites
				if (!isAddToProject && !isCtrl)
				{
					// Without add-to-project or Ctrl, a project-container target is refused unless
					// it is one of those four and the items come from another process. A drag
					// whose source is a favorite is always refused.
					if ((targetItem.TypeID == "esri_project_container" && !(isMapFile && allowMove)) || isTargetingFavItem)
						return;
				}
				SetDragDropTooltip(isAddToProject, m_cachedClipboardItems, targetItem, tooltip);

				// The effect is always Move; copying versus moving is carried in each item's Data
				// and Operation.
				dropInfo.Effects = DragDropEffects.Move;
				return;
			}
        }

      }

			//we're not dragging favorites from favorites - we're dragging into TOC, catalog, or favorites containers
	    bool isFolder = (dropInfo.TargetItem as ItemBaseVM)?.ItemTypeID == "folder_general";

			//exit for database containers in the treeview (for catalog pane items)
			if (isContainerVisible == true && dropInfo.TargetItem == null)
				return;

			// A visible container or a general folder under the pointer becomes the drop
			// container.
			if (isContainerVisible == true || isFolder == true)
			{
				GraphItem gi = (dropInfo.TargetItem as ItemBaseVM)?.GraphItem;
				if (gi == null)
					return;

				// If no container can be resolved for the target's graph item, the drop is
				// refused.
				targetContainer = _projectWindow.CopyPasterHelper.GetContainer(gi, true);

				if (targetContainer == null)
					return;
				targetItem = gi.CacheItem;
				// Dropping into a folder or geodatabase is an add, which the highlight adorner
				// shows.
				canAddToProject = true; //we are targeting a valid container, which means we want to add
														//to the folder, or geodatabase.
			}
			else if (string.IsNullOrEmpty(targetContainerType) == false)
				targetItem = targetContainer as Item;

			//only allow for OLE style containers.
			if (targetContainer == null || targetItem == null)
				return;

			// Recomputed against the container finally chosen.
			isAddToProject = IsAddToProject(dropInfo, m_cachedClipboardItems, targetItem, targetContainer, sourcePrjItem);
			if (isAddToProject)
			{
				// The same refusal as on the pane root: add-to-project with the source's
				// ContainerPath equal to its parent folder, when the container holds any item.
				if (sourcePrjItem != null && targetContainer.Any(containerItem => (ConvertItemHelper.IsPathEqual(sourcePrjItem.ContainerPath, Directory.GetParent(sourcePrjItem.Path)?.FullName))))
						return;
			}
			
			bool isMapFileIn = (targetItem.ItemInfoValue.catalogPath == "Map" || targetItem.ItemInfoValue.catalogPath == "Layout" || targetItem.ItemInfoValue.catalogPath == "Report" || targetItem.ItemInfoValue.catalogPath == "Task");
			// True when the target is a project container; it is used below only to refuse drops.
			bool canProcessDrop = (targetItem.TypeID == "esri_project_container");

			// without add to project or ctrl, reject the project container (unless a map file from another process) and favorites
			if (!isAddToProject && !isCtrl)
			{
				// The same rejection rule as for the pane root, using the target chosen here.
				if ((canProcessDrop && !(isMapFileIn && allowMove)) || isTargetingFavItem)
					return;
			}

			// CanPaste decides the drop and fills the tooltip.
			if (targetContainer.CanPaste(m_cachedClipboardItems, targetItem, tooltip))
			{
				//we're in favorites, and we're using a move/add to project
				if (sourceItem?.Parent is FavoritesVM)
				{
					// Moving an item out of favorites by this route is refused; only the first
					// item's mode is checked.
					ClipboardItem cb = m_cachedClipboardItems?.FirstOrDefault<ClipboardItem>();
					if (cb?.Data == "IsMove")
					{
						return;
					}
				}
				SetDragDropTooltip(isAddToProject, m_cachedClipboardItems, targetItem, tooltip);

				// When the items start as moves but the tooltip shows Copy, every moving item is
				// switched to a copy, for example from the catalog into the TOC.
				if (m_cachedClipboardItems?.FirstOrDefault<ClipboardItem>()?.Data == "IsMove" &&
				    (tooltip.Type == DragDropType.Copy))
				{
					//copy from catalog to toc
					foreach (var source in m_cachedClipboardItems)
					{
						if (source.Data == "IsMove" || source.Operation == OperationMode.Move)
						{
							source.Data = "IsCopy";
							source.Operation = OperationMode.Copy;
						}
					}
				}

				dropInfo.Effects = DragDropEffects.Move;

				if (canAddToProject)
				{
					// Containers are highlighted. In the TOC and dock pane the hovered node is
					// also scheduled to expand.
					dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;

					if (this._projectWindow is ProjectPaneVM.ProjectTOCVM || this._projectWindow is ProjectDockPaneVM)
					{
						ItemBaseVM itemBase = dropInfo.TargetItem as ItemBaseVM;
						ExpandNode(itemBase);

						return;
					}
				}
			}

			else if (isCtrl && _projectWindow is ProjectPaneVM)
      {
        // Ctrl in the main pane falls back to pasting into the current root when the container
        // refused.
        if ((this._projectWindow as ProjectPaneVM).CanPasteFromDrag(m_cachedClipboardItems, null))
        {
          Item currentContainer = (_projectWindow as ProjectPaneVM).CurrentRoot?.GraphItem?.CacheItem;
          // Decided against the current root without container or source checks, so the
          // project-container rules apply only if that root is one.
          isAddToProject = IsAddToProject(dropInfo, m_cachedClipboardItems, currentContainer);

					if (isAddToProject && sourcePrjItem != null && targetContainer != null && targetContainer.Any(containerItem => (ConvertItemHelper.IsPathEqual(sourcePrjItem.ContainerPath, Directory.GetParent(sourcePrjItem.Path)?.FullName))))
						return;

					SetDragDropTooltip(isAddToProject, m_cachedClipboardItems, currentContainer, tooltip);
          dropInfo.Effects = DragDropEffects.Move;

          // Under Ctrl every item that has no mode yet or is moving is switched to a copy.
          foreach (ClipboardItem cItem in m_cachedClipboardItems)
          {
            if ((string.IsNullOrEmpty(cItem.Data)) || cItem.Data == "IsMove")
            {
              cItem.Data = "IsCopy";
              cItem.Operation = OperationMode.Copy;
            }
          }

        }
      }
      return;
    }

    /// <summary>
    /// Cancels any pending expansion, disposes the old source and creates a new one. A source that
    /// has already been disposed is tolerated on cancel.
    /// </summary>
    private void CancelAndReset()
    {
      if (_cts != null)
      {
	      try
	      {
		      _cts.Cancel();
	      }
	      catch (ObjectDisposedException)
	      {
	      }

	      _cts.Dispose();
      }
      _cts = new CancellationTokenSource();
    }

	/// <summary>
	/// Async void: it waits 1.5 seconds and expands the node only if the latest drag-over still
	/// targets it. Scheduling another node cancels the earlier wait, and a drop does the same
	/// through CancelAndReset.
	/// </summary>
	private async void ExpandNode(ItemBaseVM targetVM)
	{
		if (targetVM == null) return;
		// The same node keeps its running timer instead of restarting it.
		if (_currentTarget == targetVM) return;
		_currentTarget = targetVM;
			
		try
		{
				CancelAndReset();

				var token = _cts.Token;

				// A cancelled delay throws TaskCanceledException, which the catch ends quietly.
				await Task.Delay(1500, token);
				// A reference comparison against the latest DropInfo, so moving away and back
				// within the delay still expands the node.
				if (_dropInfo.TargetItem == targetVM)
					targetVM.IsExpanded = true;
			}
		catch (TaskCanceledException)
		{

		}
	}

	/// <summary>
	/// Forgets the cached items so that the next drag-over deserializes them again.
	/// </summary>
	public override void OnDragLeave()
    {
      if (m_cachedClipboardItems != null)
        m_cachedClipboardItems = null;
    }

    /// <summary>
    /// Shows every cached item through the given template inside a border. Returns null when
    /// nothing is cached, for example before the first drag-over.
    /// </summary>
    public override UIElement CreateDragAdorner(DataTemplate template)
    {
      UIElement retVal = null;

      if ((this.m_cachedClipboardItems != null) && (this.m_cachedClipboardItems.Count > 0))
      {
        ItemsControl itemsControl = new ItemsControl();
        itemsControl.ItemsSource = this.m_cachedClipboardItems;
        itemsControl.ItemTemplate = template;
        Border border = new Border() { Child = itemsControl };
        retVal = border;
      }

      return retVal;
    }

    /// <summary>
    /// True only for the listed type IDs; a null item gives false.
    /// </summary>
    private bool CanBeDroppedToFolder(Item prjItem)
    {
      if (prjItem == null)
        return false;

      return prjItem.TypeID == "map_mxd" || prjItem.TypeID == "map_mapx" || prjItem.TypeID == "map_mpkx" ||
      prjItem.TypeID == "map_mpk" || prjItem.TypeID == "file_esriTask" || prjItem.TypeID == "locator_gcpk" ||
      prjItem.TypeID == "map_mmpk" || prjItem.TypeID == "map_mspk" || prjItem.TypeID == "map_3dd" ||
      prjItem.TypeID == "map_sxd" || prjItem.TypeID == "file_vtpk" || prjItem.TypeID == "file_spk" ||
      prjItem.TypeID == "database_mgdb" || prjItem.TypeID == "file_bigdata" || prjItem.TypeID == "map_pagx" ||
      prjItem.TypeID == "map_rptx" || prjItem.TypeID == "map_prsx" || prjItem.TypeID == "file_ipynb" || prjItem.TypeID == "serverConnection_ags" ||
      prjItem.TypeID == "serverConnection_wcs" || prjItem.TypeID == "serverConnection_wfs" || prjItem.TypeID == "serverConnection_wms"
      || prjItem.TypeID == "serverConnection_ags"
      || prjItem.TypeID == "serverConnection_wmts" || prjItem.TypeID == "serverConnection_ogcapi" || prjItem.TypeID == "cloudStorageConnection_acs";
    }

    /// <summary>
    /// Sets the action text and target name on the tooltip and attaches it to the first dragged
    /// item only.
    /// </summary>
    private void SetDragDropTooltip(bool isAddToProject, List<ClipboardItem> clipboardItems, Item targetItem, DragDropTooltip dragTooltip)
    {
      if (dragTooltip == null)
        return;

      // Nothing happens for an empty list.
      ClipboardItem item = clipboardItems.FirstOrDefault<ClipboardItem>();
      if (item == null)
        return;

      // Not allowed to drag onto a map or layout or report file.
      if (targetItem.ItemInfoValue.catalogPath == "Map" || targetItem.ItemInfoValue.catalogPath == "Layout" || targetItem.ItemInfoValue.catalogPath == "Report" )
        isAddToProject = false;

      //implements ProjectVM
      if (dragTooltip.Type == DragDropType.Custom)
      {
        // Keep tooltip as it is.
        dragTooltip.Action = dragTooltip.Action;
        dragTooltip.Tooltip = dragTooltip.Tooltip;
      }
      else if (isAddToProject || dragTooltip.Type == DragDropType.AddToProject )
        dragTooltip.Action = Resources.DragToolTip_AddToProject;
      else if (dragTooltip.Type == DragDropType.Copy)
      {
        // Copy and move tooltips name the target item.
        dragTooltip.Action = Resources.DragToolTip_Copy;
        dragTooltip.Tooltip = targetItem?.Name;
      }
      else if (dragTooltip.Type == DragDropType.MoveTo)
      {
        dragTooltip.Action = Resources.DragToolTip_Move;
        dragTooltip.Tooltip = targetItem?.Name;
      }
      else if (dragTooltip.Type == DragDropType.AddAndOpen)
        dragTooltip.Action = Resources.DragToolTip_AddAndOpen;
      else if (dragTooltip.Type == DragDropType.ImportAndOpen)
        dragTooltip.Action = Resources.DragToolTip_ImportAndOpen;
      else if (dragTooltip.Type == DragDropType.None)
        dragTooltip = null;

      // A None tooltip type clears the first item's tooltip.
      item.DragToolTip = dragTooltip;
    }

    /// <summary>
    /// Returns true only for targets whose type ID is the project container. Ordinary containers
    /// add unless Ctrl is held (folder connections excepted) or the source is already in the
    /// container. Map, layout, report and task targets add when the drag source lies within a
    /// folder, or, with no view model source, when any item is a move.
    /// </summary>
    private bool IsAddToProject(DropInfo dropInfo, List<ClipboardItem> clipboardItems, Item targetItem, IProjectItemContainer targetItemContainer = null, Item sourcePrjItem = null)
    {
      if (targetItem == null || dropInfo == null)
        return false;

      bool isAddToProject = false;
      if (targetItem.ItemInfoValue.typeID == "esri_project_container")
      {
        //enter drop state
        if (targetItem.ItemInfoValue.catalogPath != "Map" && targetItem.ItemInfoValue.catalogPath != "Layout" && targetItem.ItemInfoValue.catalogPath != "Report" && targetItem.ItemInfoValue.catalogPath != "Task")
        {
          // Ctrl forces a copy except for folder connections, which still add.
          if (Keyboard.Modifiers == ModifierKeys.Control && targetItem.ItemInfoValue.catalogPath != "FolderConnection")
          {
            // Force Copy # 3805
            isAddToProject = false;
          }
          else if (targetItemContainer != null && targetItemContainer.Any(containerItem => (containerItem == sourcePrjItem)))
          {
            // NIM070187 - make sure item is not already added to container ... (not moving from a map to itself)
            isAddToProject = false;
          }
          else
          {
            // For example, dragging a file-system item without Ctrl onto a project folder
            // container ends here.
            isAddToProject = true;
          }
        }
        // Default webmap
        else if (dropInfo.DragInfo?.SourceItem is ItemBaseVM sourceItem)
        {
          // Map, layout, report and task targets: the copy-paste helper decides from the source's
          // location.
          GraphItem gi = sourceItem.GraphItem;
          if (_projectWindow.CopyPasterHelper.IsWithinFolder(gi))
            isAddToProject = true;
        }
        else if (clipboardItems != null)
        {
          // Without a view model source, a single moving item is enough to treat the drop as an
          // add.
          var copyItem = clipboardItems.FirstOrDefault<ClipboardItem>(x => x.Data == "IsMove" || x.Operation == OperationMode.Move);// check if some items are move or copy, if some is move we use that as deciding factor for add to project.
          if (copyItem != null)
            isAddToProject = true;
        }
      }
      return isAddToProject;
    }

    /// <summary>
    /// Returns the container type of the first item that maps to one. Both a null list and a list
    /// with no match give "".
    /// </summary>
    private string GetContainerKey(List<ClipboardItem> clipboardItems)
    {
      if (clipboardItems == null)
        return "";

      string targetContainerType = "";
      foreach (ClipboardItem cItem in clipboardItems)
      {
        targetContainerType = ItemCacheFactory.Current.GetContainerType(cItem?.ItemInfoValue.typeID);
        if (!string.IsNullOrEmpty(targetContainerType))
          break;
      }
      return targetContainerType;
    }

    /// <summary>
    /// An empty type counts as visible. Otherwise the root project's children are searched for a
    /// matching type ID. A match gives its IsVisible and graph item. No match leaves the result
    /// false and takes the graph item from the factory's container. When no children are available
    /// at all, the result is true.
    /// </summary>
    private bool IsContainerVisible(string targetContainerType, ref GraphItem graphItem)
    {
      bool isVisible = false;

      if (string.IsNullOrEmpty(targetContainerType))
      {
        //rules for dataframe prj items
        isVisible = true;
      }
      else
      {
        ObservableCollection<TreeViewItemViewModel> projectVMItems = null;
        // The TOC reaches the root project through its own content view model.
        if (_projectWindow is ProjectPaneVM.ProjectTOCVM)
        {
          ItemBaseVM itemVM = (_projectWindow as ProjectPaneVM.ProjectTOCVM).ContentVM;
          if (itemVM is ContentRootVM)
          {
            projectVMItems = (itemVM as ContentRootVM).RootProjectVM?.Children;
          }
        }
        else if (_projectWindow is IProjectVM)
        {
          ContentRootVM contentRootVM = null;
          if (_projectWindow is ProjectDockPaneVM)
          {
            contentRootVM = (_projectWindow as ProjectDockPaneVM).ContentVM as ContentRootVM;

          }
          else if (_projectWindow is ProjectPaneVM projectPaneVM)
          {
            contentRootVM = projectPaneVM.ContentVM as ContentRootVM;
          }
          
          projectVMItems = contentRootVM?.RootProjectVM?.Children;
        }
        if (projectVMItems != null)
        {
          foreach (var item in projectVMItems)
          {
            if ((item != null) && ((item as ItemBaseVM).ItemTypeID == targetContainerType))
            {
              isVisible = (item as ItemBaseVM).IsVisible;
              graphItem = (item as ItemBaseVM).GraphItem;
              break;
            }
          }
          if (graphItem == null)
          {
            // The fallback is taken only when no child matched; a match that is hidden keeps its
            // own graph item.
            IProjectItemContainer container = ItemCacheFactory.Current.GetProjectItemContainer(targetContainerType);
            graphItem = container as GraphItem;
          }
        }
        else
        {
          //if there is no ui getting loaded for a certain container, it is visible.
          isVisible = true;
        }
      }

      return isVisible;
    }

    /// <summary>
    /// Sets Copy when at least one dropped file becomes an item that may be added to the project.
    /// Files that fail or throw are skipped, and the effect is left unchanged when none qualifies.
    /// </summary>
    private void CheckForFiles(DropInfo dropInfo)
    {
      IDataObject iDataObject = dropInfo.Data as IDataObject;
      if (iDataObject == null)
        return;

      // Only the standard file-drop format is read.
      string[] files = (string[])iDataObject.GetData(DataFormats.FileDrop, false);
      if (files != null && files.Count() > 0)
      {
        foreach (string file in files)
        {
          try
          {
            ItemInfoValue? itemInfoValue = ItemInfoHelper.GetItemInfoValue(file, string.Empty);
            if (!itemInfoValue.HasValue)
            {
              continue;
            }

            Item item = ItemCacheFactory.Current.CreateCachedProjectItem(itemInfoValue ?? itemInfoValue.Value, false);

            if (item != null && item is IProjectItem && ItemUtil.AllowDragDropAddToProject(item))
            {
              dropInfo.Effects = DragDropEffects.Copy;
              break;
            }
          }
          catch (Exception)
          {
          }
        }
      }
    }

		/// <summary>
		/// Handles three cases: items dragged in from outside favorites are added at the insert
		/// index; dropped files are parsed and added as favorites, with failures listed in a
		/// warning; and favorites already in the list are moved. Async void, so its caller has
		/// already returned when files are processed.
		/// </summary>
		private async void OnDropFavorites(DropInfo dropInfo)
		{
			if (dropInfo.Data == null)
				return;
			int targetIndex = dropInfo.InsertIndex;
			ItemBaseVM target = dropInfo.DragInfo?.SourceItem as ItemBaseVM;
			// Items from another part of the app are added as favorites at the insert position.
			if (target != null && !(target.Parent is FavoritesVM) && m_cachedClipboardItems != null)
			{
				//we are dragging and dropping currently using system managed clipboard.
				DropFavoriteItems(m_cachedClipboardItems, targetIndex);
				return;
			}

			//we are dropping files, add them as new favorites
			if (m_cachedClipboardItems == null)
			{
				string[] files = (string[])dropInfo.DragEventArgs?.Data?.GetData(DataFormats.FileDrop, false);
				List<Item> itemsToAdd = new List<Item>();
				List<string> badFiles = new List<string>();
				if (files?.Count() > 0)
				{
					// Files are parsed on the queued worker; the two lists filled inside the
					// lambda are read only after the await.
					await QueuedTask.Run(() =>
					{
						FavoritesManager manager = ((IInternalCoreModule)CoreModule.Current).GetFavoritesManager();

						foreach (string file in files)
						{
							ItemInfoValue? itemInfoValue = ItemInfoHelper.GetItemInfoValue(file, string.Empty);
							if (!itemInfoValue.HasValue)
							{
								badFiles.Add(file);
								continue;
							}
							//avoid strange errors by checking this right away here.
							if (manager.CanAddAsFavoriteItem(itemInfoValue.Value) == false)
							{
								badFiles.Add(file);
								continue;
							}

							Item item = ItemCacheFactory.Current.CreateCachedProjectItem(itemInfoValue.Value, false);
							if (item != null && item != null)
								itemsToAdd.Add(item);
							else
								badFiles.Add(file);
						}
					});


					if (itemsToAdd.Count() > 0)
					{
						foreach (Item item in itemsToAdd)
						{
							// Items whose type traits forbid favoriting are skipped without being
							// reported.
							if (ItemTraits.GetTraits(item.TypeID).Capabilities.CanAddAsFavorite == false)
								continue;

							AddFavoritesItemOperation newOp = new AddFavoritesItemOperation(item, false, -1);
							await CoreModule.OperationManager.DoAsync(newOp);
						}
					}

					// Failed paths are joined one per line for a single warning.
					string badFilesToReport = string.Empty;
					foreach (string badFile in badFiles)
					{
						if (!string.IsNullOrEmpty(badFilesToReport))
							badFilesToReport += "\n";
						badFilesToReport += badFile;
					}
					if (badFiles?.Count() > 0)
					{
						DialogManager.ShowMessageBox(badFilesToReport, Resources.AddToFavoritesByDropError, MessageBoxButton.OK, MessageBoxImage.Warning);
					}
				}

				return;
			}

			//we are moving existing favorites items - our implementation assumes that we only are dragging and dropping favorites to and from the favorites container only.
			try
			{
				// A single favorite is moved by the live project item taken from the source view
				// model, not rebuilt from serialized data.
				if (m_cachedClipboardItems.Count == 1)
				{
					//workaround, we cannot use the serialized data to process favorites, because we need to call FavoritesManager.Current.MoveFavoriteImpl(Item, ...);
					ItemBaseVM itemVM = dropInfo?.DragInfo?.SourceItem as ItemBaseVM;
					Item item = itemVM?.ProjectItem;
					if (item != null)
					{
						int oldIndex = -1;
						FavoritesManager.Current.MoveFavoriteImpl(item, targetIndex, ref oldIndex);
						return;
					}
				}
				// Items are processed from last to first, each moved to the same target index. If
				// each move inserts at that index, this keeps the original order; for example B
				// then A inserted at 2 gives A, B.
				for (int i = m_cachedClipboardItems.Count - 1; i >= 0; i--)
				{
					// Restore the data from the clipboardItem.
					ClipboardItem cbItem = m_cachedClipboardItems[i];
					Item prjItem = ItemCacheFactory.Current.CreateCachedProjectItem(cbItem.ItemInfoValue, false);

					int oldIndex = -1;
					FavoritesManager.Current.MoveFavoriteImpl(prjItem, targetIndex, ref oldIndex);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns true when the drop was handled as favorites, which means the item is not on its
		/// own position, at least one item can be favorited, and the target is empty, a favorite or
		/// the favorites root. With no cached items it returns false and leaves the ref value
		/// unchanged.
		/// </summary>
		private bool ProcessFavorites(DropInfo dropInfo, ref bool canAddToFavorites)
		{
			if (m_cachedClipboardItems != null)
			{
				ItemBaseVM targetItem = dropInfo.TargetItem as ItemBaseVM;
				int? targetCurrentIndex = targetItem?.Parent?.Children?.IndexOf(targetItem);
				//dropping an item onto its own position does nothing
				if (targetCurrentIndex.HasValue && targetCurrentIndex.Value == dropInfo.InsertIndex && targetCurrentIndex.Value != 0)
					return false;

				canAddToFavorites = CanAddToFavorites(m_cachedClipboardItems);
				if (canAddToFavorites)
				{
					if (targetItem == null || targetItem.Parent is FavoritesVM || targetItem is FavoritesVM)
					{
						// The drop itself continues asynchronously while this returns.
						OnDropFavorites(dropInfo);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The drop handler
		/// </summary>
		/// <param name="dropInfo"></param>
		public override async void OnDrop(DropInfo dropInfo)
    {
      if (dropInfo == null)
        return;

      if (_projectWindow == null)
        return;

      // Every exit path clears the cached items in finally. A new drop also cancels any pending
      // node expansion.
      try
      {
        #region we just don't know what this drop is for... yet
        // we just don't know what this drop is for.. yet!!!!
        // Handle the possibility of an add to favorites action ...
        CancelAndReset();
        //must set to false.

        bool isDroppingToFavorites = false;
        bool canAddToFavorites = false;
        if (_projectWindow is ProjectDockPaneVM)
        {
          ProjectDockPaneVM prjPane = _projectWindow as ProjectDockPaneVM;

          // If drop pane is favorites
          if (prjPane.DockPaneViewContent == DockPaneViewContentType.FavoritesTreeView)
          {
            // Assumed true. ProcessFavorites leaves it unchanged when there are no cached items,
            // which marks a file drop from outside into favorites.
            canAddToFavorites = true; // possibly

            if (ProcessFavorites(dropInfo, ref canAddToFavorites))
            {
              return;
            }
            if (m_cachedClipboardItems == null && canAddToFavorites) //for using drag and drop from file explorer.
            {
              isDroppingToFavorites = true;
            }
          }
        }
        else if (_projectWindow is ProjectPaneVM)
        {
          ProjectPaneVM projectPaneVM = _projectWindow as ProjectPaneVM;

          // In the main pane the favorites path applies only when favorites is the root or the
          // pointer is over the favorites root.
          if (projectPaneVM.CurrentRoot is FavoritesVM || dropInfo.TargetItem is FavoritesVM)
          {
            if (ProcessFavorites(dropInfo, ref canAddToFavorites))
            {
              return;
            }
          }
        }
        #endregion

        //make sure there is data there.
        string[] files = (string[])dropInfo.DragEventArgs?.Data?.GetData(DataFormats.FileDrop, false);
        List<Item> itemsToAdd = new List<Item>();
        List<string> badFiles = new List<string>();

        // Gets the target project item.
        GraphItem targetGraphItem = null;
        // The graph item under the pointer, if any.
        if (dropInfo.TargetItem is ItemBaseVM)
          targetGraphItem = (dropInfo.TargetItem as ItemBaseVM).GraphItem;

        //default to visible container (catalog and toc)
        //check if the copynaste data was marked as a copy
        if ((targetGraphItem == null) ||
        m_cachedClipboardItems?.FirstOrDefault<ClipboardItem>(x => x.Data == "IsCopy") != null)
        {
          // With no target, or when any item is marked "IsCopy", the main pane's current root
          // becomes the target.
          if (_projectWindow is ProjectPaneVM)
          {
            targetGraphItem = (_projectWindow as ProjectPaneVM).CurrentRoot?.GraphItem;
          }
        }

        // The same container lookup OnDragOver used, repeated for the drop.
        string containerType = GetContainerKey(m_cachedClipboardItems);
        GraphItem containerGraphItem = null;
        bool isVisible = IsContainerVisible(containerType, ref containerGraphItem);
        IProjectItemContainer targetContainer = ItemCacheFactory.Current.GetProjectItemContainer(containerType);
        Item sourcePrjItem = null;
        if (m_cachedClipboardItems != null)
        {
          foreach (var clipboardItem in m_cachedClipboardItems)
          {
            if (clipboardItem != null)
            {
              // The first non-null item serves as the source for add-to-project checks.
              sourcePrjItem = ItemCacheFactory.Current.CreateCachedProjectItem(clipboardItem.ItemInfoValue, false);
              break;
            }
          }
        }
        // A hidden container becomes the drop target, unless dropping onto a folder
        if ((dropInfo.TargetItem as ItemBaseVM)?.ItemTypeID != "folder_general" && isVisible == false)
        {
          targetGraphItem = containerGraphItem;
        }

        bool isAddToProject = false;
        if (targetGraphItem != null)
        {
          Item targetProjectItem = targetGraphItem.CacheItem;
          // If drop item is not null and it's in Favorites
          if (targetProjectItem != null)
          {
            // A target of the favorites place type turns the drop into an add to favorites.
            if (targetGraphItem.CacheItem.ItemInfoValue.typeID == "esri_browsePlaces_Favorites")
            {
              isDroppingToFavorites = true;
            }
            else
            {
              isAddToProject = IsAddToProject(dropInfo, m_cachedClipboardItems, targetGraphItem.CacheItem, targetContainer, sourcePrjItem);
            }
          }
        }

        // Dropped files take priority over cached items.
        if (files?.Count() > 0)
        {
					await QueuedTask.Run(() =>
					{

						FavoritesManager manager = ((IInternalCoreModule) CoreModule.Current).GetFavoritesManager();

						foreach (string file in files)
						{
							try
							{
								ItemInfoValue? itemInfoValue = ItemInfoHelper.GetItemInfoValue(file, string.Empty);
								if (!itemInfoValue.HasValue)
								{
									badFiles.Add(file);
									continue;
								}

								// Only favorites drops apply the favorites manager check; files it
								// rejects are reported instead of added.
								if (isDroppingToFavorites)
								{
									if (manager != null && manager.CanAddAsFavoriteItem(itemInfoValue.Value) == false)
									{
										badFiles.Add(file);
										continue;
									}
								}

								Item item =
										ItemCacheFactory.Current.CreateCachedProjectItem(itemInfoValue ?? itemInfoValue.Value, false);
								// Only project items are added; anything else, or any exception,
								// lands in the warning list.
								if (item != null && item is IProjectItem)
									itemsToAdd.Add(item);
								else
									badFiles.Add(file);
							}
							catch (Exception)
							{
								badFiles.Add(file);
							}
						}
					});
					if (itemsToAdd.Count() > 0)
          {
						// For project adds the location check may cancel the whole batch, and no
						// warning is shown then.
						if (!isDroppingToFavorites && !LocationOptionsManager.CheckLocation(itemsToAdd))
							return;

						foreach (Item item in itemsToAdd)
						{
							Operation newOp = null;
							// An item that cannot be a favorite is added to the project instead,
							// even during a favorites drop.
							if (isDroppingToFavorites && ItemTraits.GetTraits(item.TypeID).Capabilities.CanAddAsFavorite == true)
							{
								newOp = new AddFavoritesItemOperation(item, false, -1);
								await CoreModule.OperationManager.DoAsync(newOp);
							}
							else 
							{
								newOp = new AddProjectItemOperation(item);
								await CoreModule.OperationManager.DoAsync(newOp);
							}
						}
          }

          string badFilesToReport = string.Empty;
          foreach (string badFile in badFiles)
          {
            if (!string.IsNullOrEmpty(badFilesToReport))
              badFilesToReport += "\n";
            badFilesToReport += badFile;
          }
          if (badFiles?.Count() > 0)
          {
            DialogManager.ShowMessageBox(badFilesToReport, Resources.AddToProjectByDropError, MessageBoxButton.OK, MessageBoxImage.Warning);
          }
        }
        else if (this.m_cachedClipboardItems != null && targetGraphItem != null)
        {
          // Cached items go to favorites, to the project, or through a paste into the target.
          if (isDroppingToFavorites)
          {
            DropFavoriteItems(m_cachedClipboardItems);
          }
          else if (isAddToProject)
          {
            // Adds all cached items in one call.
            CoreModule.Current.AddProjectItem(m_cachedClipboardItems);
          }
          else
          {
            // Update current project item to the table of contents.
            _projectWindow.CopyPasterHelper.UpdatePasteTarget(targetGraphItem);
            // The paste target must be set first so that the paste lands in the chosen graph item.
            await this._projectWindow.PasteAsync(this.m_cachedClipboardItems);
          }
        }
      }
      finally
      {
	      // Clearing and nulling the list makes the next drag deserialize fresh data.
	      if (m_cachedClipboardItems != null)
	      {
		      m_cachedClipboardItems.Clear();
		      m_cachedClipboardItems = null;
	      }
      }
    }

    #endregion

    #region FavoritesHandling


    /// <summary>
    /// True when at least one item can be favorited. When a target is given, it must be the
    /// favorites place, or the answer is false.
    /// </summary>
    internal bool CanAddToFavorites(List<ClipboardItem> clipboardItems, GraphItem targetGraphItem = null)
    {
      if (clipboardItems == null)
        return false;
      if (targetGraphItem != null)
      {
        if (targetGraphItem.CacheItem?.ItemInfoValue.typeID != "esri_browsePlaces_Favorites")
          return false;
      }

      foreach (ClipboardItem item in clipboardItems)
      {
        if (_favsMgr.CanAddAsFavoriteItem(item.ItemInfoValue))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// The same rule against the system favorites manager and the system favorites place.
    /// </summary>
    internal bool CanAddToSystemFavorites(List<ClipboardItem> clipboardItems, GraphItem targetGraphItem = null)
    {
      if (clipboardItems == null)
        return false;
      if (targetGraphItem != null)
      {
        if (targetGraphItem.CacheItem?.ItemInfoValue.typeID != "esri_browsePlaces_SystemFavorites")
          return false;
      }

      foreach (ClipboardItem item in clipboardItems)
      {
        if (_systemFavoritesManager.CanAddAsSystemFavoriteItem(item.ItemInfoValue))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Rebuilds project items from the serialized data and adds them as favorites at the given
    /// index; -1 is the default.
    /// </summary>
    internal void DropFavoriteItems(List<ClipboardItem> clipboardItems, int index = -1)
    {
      // Avoid dropping favorites when you are on the Catalog or TOC panes
      // (or anywhere other than the favorite viewer.)
      if (_favsMgr == null)
        _favsMgr = ((IInternalCoreModule)CoreModule.Current).GetFavoritesManager();

      if (_favsMgr == null) 
				return;
      List<Item> itemsToAdd = new List<Item>();
      // Items are collected from last to first, so the list passed on is in reverse drag order.
      for (int i = clipboardItems.Count - 1; i >= 0; i--)
      {
        ClipboardItem cbItem = clipboardItems[i];
        Item prjItem = ItemCacheFactory.Current.CreateCachedProjectItem(cbItem.ItemInfoValue, false);
        itemsToAdd.Add(prjItem);
      }
      CoreModule.Current.AddFavorite(itemsToAdd, false, index);
    }

    #endregion
  }
}
