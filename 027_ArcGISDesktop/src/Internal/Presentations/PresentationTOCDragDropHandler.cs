/*
 * Handles drag and drop in the presentation table of contents tree for two kinds of rows: elements
 * on a page, and the pages themselves. StartDrag turns the current selection into drag data,
 * trying elements first and then pages. OnDragOver checks the target and sets the adorner, the
 * effect and the page highlight flags. OnDrop turns the result into an operation run through the
 * presentation's OperationManager: a z-order move, a copy insertion of element definitions, or a
 * page reorder. OnDragOver caches a target and insert index for drops below the last row, and
 * OnDrop reads them; _drogInfo, stored when a page drag starts, tells ApplyDropHighlight which
 * sibling pages to mark.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal class PresentationTOCDragDropHandler : DropHandlerBase, IDragSource
  {
    #region Protected Members
    /// <summary>
    /// Supplies CanDragDrop, which gates StartDrag, and the page list and presentation view model
    /// used by page drops.
    /// </summary>
    protected PresentationTOCViewModel _tocVM;
    /// <summary>
    /// Target row found by the bottommost-drop adjustment; OnDrop uses it instead of
    /// dropInfo.TargetItem only while _cachedInsertIndex is above -1.
    /// </summary>
    protected object _cachedTargetItem = null;
    private const int c_defaultInsertIndex = -1; // this is the value used by the OnDragOver when not inserting between items
    protected int _cachedInsertIndex = c_defaultInsertIndex; // used when targeting bottommost item
    /// <summary>
    /// Assigned at the start of StartDragPage, before the source type is checked, so it holds the
    /// drag info of the latest drag whose source was not an element row.
    /// </summary>
    protected DragInfo _drogInfo = null;
    #endregion Protected Members

    #region Constructors

    public PresentationTOCDragDropHandler(PresentationTOCViewModel tocVM)
    {
      _tocVM = tocVM;
    }

    #endregion Constructors

    #region IDragSource Partial Overrides

    /// <summary>
    /// Set true by StartDrag once a start method claims the drag, and again on every OnDragOver;
    /// set false in OnDrop's finally block.
    /// </summary>
    public bool IsDragging
    { get; set; }

    #endregion
            
    #region Protected/Private Methods

    /// <summary>
    /// Resets the bottommost-drop cache so that a value from an earlier drag-over pass cannot
    /// redirect a later drop.
    /// </summary>
    protected void ClearCache()
    {
      _cachedTargetItem = null;
      _cachedInsertIndex = c_defaultInsertIndex;
    }

    /// <summary>
    /// Returns false only when the source row is not an element, which lets StartDrag try pages; in
    /// every other case it returns true, but it sets Effects and Data only when the whole selection
    /// is elements under one parent.
    /// </summary>
    private bool StartDragElement(DragInfo dragInfo)
    {
      PresentationTOCElementViewModel sourceItem = dragInfo.SourceItem as PresentationTOCElementViewModel;
      if (sourceItem == null)
      {
        return false;
      }

      // A source row in edit mode claims the drag but is given no data.
      if (sourceItem.InEditMode)
      {
        return true;
      }

      PresentationTOCViewModel tocVM = sourceItem.TOCViewModel;
      // The array is sized to the whole selection and filled in selection order, so one
      // non-element entry or a second parent leaves Data unset.
      PresentationTOCElementViewModel[] items = new PresentationTOCElementViewModel[tocVM.ItemSelection.SelectedItems.Count];
      Framework.Utilities.TreeViewItemViewModel parent = null;
      for (int index = 0; index < items.Length; index++)
      {
        PresentationTOCElementViewModel item = tocVM.ItemSelection.SelectedItems[index] as PresentationTOCElementViewModel;
        if (item == null)
        {
          return true;
        }

        if (parent == null)
        {
          parent = item.Parent;
        }
        else if (item.Parent != parent)
        {
          return true;
        }

        items[index] = item;
      }

      // For three selected elements on one page, Data becomes that three-item array and the effect
      // is Move.
      dragInfo.Effects = System.Windows.DragDropEffects.Move;
      dragInfo.Data = items;

      return true;
    }

    /// <summary>
    /// Works like StartDragElement, but for page rows, which share the tree root as their parent.
    /// </summary>
    private bool StartDragPage(DragInfo dragInfo)
    {
      _drogInfo = dragInfo;
      PresentationTOCPageViewModel sourceItem = dragInfo.SourceItem as PresentationTOCPageViewModel;
      if (sourceItem == null)
      {
        return false;
      }
      
      if (sourceItem.InEditMode)
      {
        return true;
      }

      PresentationTOCViewModel tocVM = sourceItem.TOCViewModel;
      PresentationTOCPageViewModel[] items = new PresentationTOCPageViewModel[tocVM.ItemSelection.SelectedItems.Count];
      Framework.Utilities.TreeViewItemViewModel parent = null;
      for (int index = 0; index < items.Length; index++)
      {
        PresentationTOCPageViewModel item = tocVM.ItemSelection.SelectedItems[index] as PresentationTOCPageViewModel;
        if (item == null)
        {
          return true;
        }

        if (parent == null)
        {
          parent = item.Parent;
        }
        else if (item.Parent != parent)
        {
          return true;
        }

        items[index] = item;
      }

      dragInfo.Effects = System.Windows.DragDropEffects.Move;
      dragInfo.Data = items;

      return true;
    }

    #endregion Protected/Private Methods

    #region Partial Overrides

    //*** Start Drag ***//
    public virtual void StartDrag(DragInfo dragInfo)
    {
      // When the TOC disallows drag and drop, nothing is claimed. The page handler runs only when
      // the element handler returns false, which happens only for non-element sources.
      if (!_tocVM.CanDragDrop)
      {
        return;
      }

      if (StartDragElement(dragInfo))
      {
        IsDragging = true;
        return;
      }

      if (StartDragPage(dragInfo))
      {
        IsDragging = true;
        return;
      }
    }

    /// <summary>
    /// Returns false when the drag data is not elements, the target is not an element row, or the
    /// first dragged element is on a different graphics layer than the target; OnDragOver then
    /// tries page handling. The rejected positions below return true without setting an adorner or
    /// effect, which ends OnDragOver.
    /// </summary>
    private bool OnDragOverElement(DropInfo dropInfo)
    {
      IEnumerable<PresentationTOCElementViewModel> draggedItems = LayoutUtil.FindDragItems(dropInfo) as IEnumerable<PresentationTOCElementViewModel>;
      PresentationTOCElementViewModel targetItem = dropInfo.TargetItem as PresentationTOCElementViewModel;

      if (draggedItems == null || targetItem == null)
      {
        return false;
      }

      if (draggedItems.FirstOrDefault()?.GraphicsLayer != targetItem.GraphicsLayer)
      {
        return false;
      }

      // Set from the first dragged item only; each item is then compared against the container of
      // the target row.
      IElementContainer targetParent = null;
      foreach (PresentationTOCElementViewModel item in draggedItems)
      {
        // only allow a drag to happen where the selection is from the same parent container
        if (targetParent == null)
        {
          // use the first element in the selection
          targetParent = GetElementContainer(item);
        }

        IElementContainer parent = GetElementContainer(targetItem);

        // if the source is the same as the target then return true when dropping exactly on self
        var elementIndex = item.Parent.Children.IndexOf(item);
        if (targetParent == parent)
        {
          if (dropInfo.InsertIndex == elementIndex || // before self
            dropInfo.InsertIndex == elementIndex + 1) // after self.
          {
            return true;
          }
        }

        // A dragged group is blocked when the target's container is that group itself, or when the
        // target's container group is found by name inside the dragged group.
        if (item is PresentationTOCGroupElementViewModel)
        {
          var group = item as PresentationTOCGroupElementViewModel;
          if (group.Element == parent)
          {
            // cant drop a group onto itself
            return true;
          }

          if (parent is GroupElement && (item.Element as IElementContainer).FindElement((parent as GroupElement).Name, true) != null)
          {
            return true;
          }
        }
      }

      // highlight the entire box when dropping onto an empty group element
      if (targetItem is PresentationTOCGroupElementViewModel && (targetItem as PresentationTOCGroupElementViewModel).Children.Count == 0)
      {
        dropInfo.Effects = System.Windows.DragDropEffects.Move;
        dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
        return true;
      }

      // Any other valid position shows an insert line between rows.
      dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
      dropInfo.Effects = System.Windows.DragDropEffects.Move;
      return true;
    }

    /// <summary>
    /// First clears DropBefore and DropAfter on every page sibling of the page being dragged, then
    /// marks the rows around insertIndex. With 5 pages and insertIndex 2, page 1 gets DropAfter and
    /// page 2 gets DropBefore. Index 0 marks only page 0, and an index above the count marks
    /// nothing.
    /// </summary>
    private void ApplyDropHighlight(int insertIndex)
    {
      PresentationTOCPageViewModel movingPage;
      if (_drogInfo != null) 
      { 
        movingPage = _drogInfo.SourceItem as PresentationTOCPageViewModel;
        if (movingPage == null) { return; }
      }
      else { return; }

      foreach (var item in movingPage.Parent.Children)
      {
        if (item is PresentationTOCPageViewModel)
        {
          var itemVM = item as PresentationTOCPageViewModel;
          itemVM.PageVM.DropBefore = false;
          itemVM.PageVM.DropAfter = false;
        }
      }

      // -1 or below only clears, which is how callers erase the highlight.
      if (insertIndex <= c_defaultInsertIndex)
      {
        return;
      }

      var count = movingPage.Parent.Children.Count;
      // Inserting past the last page is shown as DropAfter on the last page.
      if (insertIndex == count)
      {
        (movingPage.Parent.Children[count - 1] as PresentationTOCPageViewModel).PageVM.DropAfter = true;
        return;
      }

      // Only the iteration where i equals insertIndex sets anything.
      for (int i = 0; i < count; i++)
      {
        var item = movingPage.Parent.Children[i] as PresentationTOCPageViewModel;
        if (insertIndex - i == 0)
        {
          if (i - 1 >= 0)
          {
            (movingPage.Parent.Children[i - 1] as PresentationTOCPageViewModel).PageVM.DropAfter = true;
          }
          item.PageVM.DropBefore = true;
        } 
      }
    }

    /// <summary>
    /// Clears the highlights before any check, so a rejected or no-op position shows none.
    /// </summary>
    private bool OnDragOverPage(DropInfo dropInfo)
    {
      IEnumerable<PresentationTOCPageViewModel> draggedItems = LayoutUtil.FindDragItems(dropInfo) as IEnumerable<PresentationTOCPageViewModel>;
      PresentationTOCPageViewModel targetItem = dropInfo.TargetItem as PresentationTOCPageViewModel;

      // clear highlighted locations
      ApplyDropHighlight(-1);

      if (draggedItems == null || targetItem == null)
      {
        return false;
      }

      // Every dragged page is checked against its own index. Dragging pages 2 and 5 with
      // InsertIndex 6 is a no-op because 6 is directly after page 5, and it returns true without
      // highlights.
      foreach (PresentationTOCPageViewModel item in draggedItems)
      {
        var elementIndex = item.Parent.Children.IndexOf(item);
        if (dropInfo.InsertIndex == elementIndex || // before self
          dropInfo.InsertIndex == elementIndex + 1) // after self.
        {
          return true;
        }
      }

      // drop highlights
      ApplyDropHighlight(dropInfo.InsertIndex);

      dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
      dropInfo.Effects = System.Windows.DragDropEffects.Move;

      return true;
    }

    /// <summary>
    /// Depth-first search of depObj's descendants, not depObj itself. It returns the first T whose
    /// DataContext is the same object as dataContext, or the first T at all when dataContext is
    /// null. A T that does not match is still searched below, and null is returned when nothing
    /// matches.
    /// </summary>
    private static T FindVisualChild<T>(DependencyObject depObj, object dataContext)
      where T : DependencyObject
    {
      if (depObj != null)
      {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
        {
          DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
          if (child != null && child is T)
          {
            if (dataContext != null)
            {
              FrameworkElement element = child as FrameworkElement;
              if (element != null && element.DataContext == dataContext)
              {
                return (T)child;
              }
            }
            else
            {
              return (T)child;
            }
          }

          T childItem = FindVisualChild<T>(child, dataContext);
          if (childItem != null)
          {
            return childItem;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Used when the pointer is below the tree's rendered height: the drop is retargeted to the
    /// last visible row, found by starting at the last top-level row and stepping into the last
    /// child while the row is expanded and has children. It returns true only when the pointer is
    /// not left of that row's container. dropInfo is already changed when it returns false at that
    /// last check.
    /// </summary>
    private static bool AdjustDropInfoForBottommostDrops(DropInfo dropInfo, object rootViewModel)
    {
      TreeView treeView = Mapping.Utilities.FindVisualParent<System.Windows.Controls.TreeView>(dropInfo.VisualTarget);
      Point treeViewPosition = dropInfo.DragEventArgs.GetPosition(treeView);

      // A pointer within the tree's height is a normal drop, handled without adjustment.
      if (treeViewPosition.Y <= treeView.ActualHeight)
      {
        return false;
      }

      var itemCount = (treeView.Items as System.Windows.Data.CollectionView).Count;
      if (itemCount > 0)
      {
        // For example, if the last page is expanded with three elements and the third is a
        // collapsed group at index 2, the target becomes that group and InsertIndex becomes 3.
        var topLevelElement = (treeView.Items as System.Windows.Data.CollectionView).GetItemAt(itemCount - 1) as ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewItemViewModel;
        while (topLevelElement != null)
        {
          if (topLevelElement.IsExpanded && topLevelElement.Children.Count > 0)
          {
            topLevelElement = topLevelElement.Children[topLevelElement.Children.Count - 1];
          }
          else
          {
            break;
          }
        }

        if (topLevelElement == null)
        {
          return false;
        }

        TreeViewItem topLevelElementTVI = FindVisualChild<TreeViewItem>(dropInfo.VisualTarget, topLevelElement);
        if (topLevelElementTVI == null)
        {
          return false;
        }

        // update based on last toplevel element
        treeViewPosition = dropInfo.DragEventArgs.GetPosition(topLevelElementTVI);
        dropInfo.TargetItem = topLevelElement;
        dropInfo.VisualTargetItem = topLevelElementTVI;
        dropInfo.InsertIndex = topLevelElement.Parent.Children.IndexOf(topLevelElement) + 1;

        // not inserting between items
        if (treeViewPosition.X < 0)
        {
          return false;
        }
      }
      else
      {
        // dragging onto treeview with no children
        return false;
      }

      return true;
    }

    //*** Drag Over ***//
    public override void OnDragOver(DropInfo dropInfo)
    {
      // Must run on the GUI thread; with throwException set, a call from another thread throws.
      // Clearing the cache on every pass means OnDrop sees only an adjustment made in the latest
      // pass.
      LayoutUtil.EnsureGUIThread(throwException: true);

      IsDragging = true;
      ClearCache();

      // support inserting below the last item of the treeview
      if (dropInfo.VisualTarget != null && dropInfo.VisualTargetItem == null)
      {
        if (AdjustDropInfoForBottommostDrops(dropInfo, _tocVM))
        {
          _cachedTargetItem = dropInfo.TargetItem;
          _cachedInsertIndex = dropInfo.InsertIndex;
        }
      }

      // Page handling runs only when the element handler declines the drop.
      if (OnDragOverElement(dropInfo))
      {
        return;
      }

      OnDragOverPage(dropInfo);
    }

    private static CIMElement[] GetDefinitions(IElementContainer container, string[] elementNames)
    {
      try
      {
        List<CIMElement> elements = new List<CIMElement>();
        foreach (string elementName in elementNames)
        {
          Element element = container.FindElement(elementName, true) as Element;
          CIMElement element2 = null;
          if (element is IPresentationElement)
          {
            element2 = (element as IPresentationElement).GetDefinitionInternal();
          }
          else
          {
            element2 = element?.GetDefinition();
          }

          if (element2 != null)
          {
            elements.Add(element2);
          }
        }

        return elements.ToArray();
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Returns false, so that OnDrop tries pages, when no element rows were dropped, the target is
    /// not an element, or the target is one of the dragged rows. The z-order starts as the
    /// container's element count minus the row insert index: 5 elements and insertIndex 1 give 4.
    /// </summary>
    protected virtual async Task<bool> OnDropElementAsync(DropInfo dropInfo, object targetItem, int insertIndex)
    {
      // gather selected drag items
      List<PresentationTOCElementViewModel> draggedItems = new List<PresentationTOCElementViewModel>();
      foreach (DropDataItem item in dropInfo.Items)
      {
        if (item.Data is PresentationTOCElementViewModel)
        {
          draggedItems.Add(item.Data as PresentationTOCElementViewModel);
        }
      }

      var targetElementVM = targetItem as PresentationTOCElementViewModel;
      if (draggedItems.Count == 0 || targetElementVM == null || draggedItems.Contains(targetElementVM))
      {
        // empty selection or trying to drop selection on top of itself.
        return false;
      }

      IElementContainer sourceElementContainer = null;
      IElementContainer targetElementContainer = GetElementContainer(targetElementVM);
      if (targetElementContainer == null)
      {
        return false;
      }

      // if the insertIndex includes the "map frame" entry, offset the entries properly - this includes below logic
      if (targetElementVM.Parent.Children[0] is TOCMapViewModel)
      {
        // A map frame row at the top is not an element, so it must not be counted; insertIndex 2
        // over a map frame row becomes 1.
        insertIndex--;
      }

      var newZOrder = targetElementContainer.GetElements().Count() - insertIndex;

      List<string> elementNames = new();
      foreach (var draggedItem in draggedItems)
      {
        if (sourceElementContainer == null) // use the first element in the selection
        {
          // Only the first dragged item's container is used as the source for the whole selection.
          sourceElementContainer = GetElementContainer(draggedItem);
        }

        // the selection is in the same container we are inserting into and are moving elements upwards, need
        // to adjust the zorder to account for removal of the elements being moved upwards
        if (sourceElementContainer == targetElementContainer)
        {
          var elements = targetElementContainer.GetElements().ToArray();
          var draggedIndex = Array.FindIndex(elements, e => e == draggedItem.Element);

          // Each dragged element in the target container whose array index is below the new
          // z-order lowers it by one: with newZOrder 4, a dragged element at index 1 makes it 3.
          if (draggedIndex < newZOrder)
          {
            newZOrder--;
          }
        }

        elementNames.Add(draggedItem.Element.Name);
      }

      // get group element name from the parent container
      string groupElementName = targetElementContainer is GroupElement ? (targetElementContainer as Element).Name : string.Empty;

      if (targetItem is PresentationTOCGroupElementViewModel groupTargetItem)
      {
        // This overrides both the group name and the z-order computed above.
        if (groupTargetItem.Children == null || !groupTargetItem.Children.Any())
        {
          // when dropping onto an empty group - place into group at 0
          groupElementName = groupTargetItem.Name;
          newZOrder = 0;
        }
      }

      var presentationVM = targetElementVM.ViewModel;
      if (presentationVM == null)
      {
        // With no presentation view model, the drop is consumed without an operation, and page
        // handling is not tried.
        return true;
      }

      // move or copy - copy only supports copying to the same target container.
      if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
      {
        // A copy reads definitions from, and inserts them into, the target row's page container,
        // using groupElementName and newZOrder; if no definitions come back, no operation runs.
        var container = targetElementVM.PageVM?.Page?.ElementContainer;
        if (container == null)
        {
          return true;
        }
        
        var defs = await QueuedTask.Run(() =>
        {
          return Element.GetDefinitions(container, elementNames.ToArray());
        });
        if (defs != null && defs.Any())
        {
          var operation = new InsertElementsOperation(container, defs, groupElementName, Resources.CopyElements, newZOrder, true);
          await presentationVM.OperationManager?.DoAsync(operation);
        }
      }
      else
      {
        // A move without Ctrl changes z-order on the target's graphics layer, placing the named
        // elements at newZOrder in the named group, or at page level when the name is empty.
        await presentationVM.OperationManager?.DoAsync(new SetElementZOrderOperation(targetElementVM.GraphicsLayer, elementNames.ToArray(), groupElementName, newZOrder));
      }

      return true;
    }

    /// <summary>
    /// Clears the page highlights first, so they are gone even when the drop is rejected.
    /// </summary>
    protected virtual async Task<bool> OnDropPageAsync(DropInfo dropInfo, object targetItem, int insertIndex)
    {
      ApplyDropHighlight(-1);

      // gather selected drag items
      List<PresentationPageViewModel> dragPageItems = new List<PresentationPageViewModel>();
      foreach (DropDataItem item in dropInfo.Items)
      {
        var pageVM = item.Data as PresentationTOCPageViewModel;
        if (pageVM != null)
        {
          dragPageItems.Add(pageVM.PageVM);
        }
      }

      var targetElementVM = (targetItem as PresentationTOCPageViewModel)?.PageVM;
      // Returns false when no pages were dropped, or when the target is one of the dragged pages.
      if (dragPageItems.Count == 0 || targetElementVM == null || dragPageItems.Contains(targetElementVM))
      {
        return false;
      }

      var sourcePageItems = _tocVM.PageItems.ToList();

      List<PresentationPageViewModel> targetPageItems = sourcePageItems.ToList();
      HashSet<PresentationPageViewModel> dragPageItemsHash = dragPageItems.ToHashSet();
      // Dragged pages are nulled in place rather than removed, so that insertIndex still counts
      // positions in the original list.
      for (int ii = 0; ii < targetPageItems.Count; ii++)
      {
        if (dragPageItemsHash.Contains(targetPageItems[ii]))
        {
          // these cleared elements are removed below
          targetPageItems[ii] = null;
        }
      }

      // Pages A B C D with B dragged and insertIndex 3 become A, null, C, B, D, and then A C B D.
      // An index above the list count throws, and OnDrop's catch absorbs it.
      targetPageItems.InsertRange(insertIndex, dragPageItems);
      //remove nulled items
      targetPageItems = targetPageItems.Where(item => item != null).ToList();

      var presentationVM = _tocVM.ViewModel;

      string[] targetUris = targetPageItems.Select(item => item.Page.URI).ToArray();
      string[] sourceUris = sourcePageItems.Select(item => item.Page.URI).ToArray();

      // The operation receives the presentation URI, the new URI order and the original URI order.
      await presentationVM.OperationManager?.DoAsync(new ReorderPresentationPageOperation(PresentationRes.ReorderPages, presentationVM.Presentation.URI, targetUris, sourceUris));

      return true;
    }

    //*** Drop ***//
    public override async void OnDrop(DropInfo dropInfo)
    {
      // async void, so callers cannot await it; any exception from either drop handler is
      // absorbed, and IsDragging is reset only after the awaited work finishes.
      LayoutUtil.EnsureGUIThread(throwException: true);
      try
      {
        var insertIndex = dropInfo.InsertIndex;
        object targetItem = dropInfo.TargetItem;

        // select special handling for drop onto bottom of treeview
        if (_cachedInsertIndex > c_defaultInsertIndex)
        {
          insertIndex = _cachedInsertIndex;
          targetItem = _cachedTargetItem;
          ClearCache();
        }

        // Page handling runs only when the element handler returns false.
        if (await OnDropElementAsync(dropInfo, targetItem, insertIndex))
        {
          return;
        }

        if (await OnDropPageAsync(dropInfo, targetItem, insertIndex))
        {
          return;
        }
      }
      catch (Exception)
      { }
      finally
      {
        IsDragging = false;
      }
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Returns the container that holds the row's element: the page's element container when the
    /// parent row is a page, or the group when the parent is a group element that is a container.
    /// It returns null for any other parent, or when the page view model or page is null.
    /// </summary>
    protected IElementContainer GetElementContainer(PresentationTOCElementViewModel elementItem)
    {
      
      if (elementItem.Parent is PresentationTOCPageViewModel pageItem)
      {
        return pageItem.PageVM?.Page?.ElementContainer;
      }
      else if (elementItem.Parent is PresentationTOCGroupElementViewModel groupItem)
      {
        if (groupItem.Element is IElementContainer elementContainer)
        {
          return elementContainer;
        }
      }
      return null;
    }

    #endregion HelperMethods
  }
}
