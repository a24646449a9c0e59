/*
 * Holds the pop-up's elements as page view models laid out on a PopupGrid, tracks which of them
 * are selected, and carries out the layout edits the home page offers. The constructor turns each
 * media info into an element of its kind, and the grid places them by the pop-up's grid layout.
 * Every edit changes cell extents and column widths, asks the grid to rebuild, then goes through
 * CommitLayout, which writes the elements back into the media infos in PopupItems order before
 * committing with a message naming the edit. An element is taken out of the selection before it
 * leaves the grid, which TakeOut and PutInPlaceOf both do.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using Rectangle = System.Drawing.Rectangle;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
  /// <summary>
  /// The pop-up's home page: its elements on the layout grid, the selection of them, and the edits the page makes
  /// (add, insert, replace, swap, delete, edge moves), each written back into the pop-up info and committed.
  /// </summary>
  internal class HomePageViewModel : PageViewModel, IPopupPageEditor
  {
    /// <summary>
    /// Source and sink of the edits: its PopupInfo supplies the media infos and grid layout, and
    /// CommitPopupInfo stores the result.
    /// </summary>
    private readonly PopupData _popupData;
    /// <summary>
    /// Owns the element list and the row and column layout; the methods that change cell extents
    /// call UpdateGrid on it afterwards.
    /// </summary>
    private readonly PopupGrid<IPageItemViewModel> _grid = new PopupGrid<IPageItemViewModel>();
    /// <summary>
    /// In the order elements were added; each member has IsSelected set while it is in here.
    /// </summary>
    private readonly ObservableCollection<IPageItemViewModel> _selectedItems = new ObservableCollection<IPageItemViewModel>();
    private readonly ICommand _editPopupItemCmd;
    private PopupHierarchicalFieldMenuItem _fieldsMenu;
    private PopupHierarchicalFieldMenuItem _attachmentsFieldsMenu;
    private PopupHierarchicalFieldMenuItem _numericFieldsMenu;

    public HomePageViewModel(IPopupPageController pageController, PopupData popupData) : base(pageController)
    {
      _popupData = popupData;
      // Enabled only for editable elements, with the element as the command parameter.
      _editPopupItemCmd = new RelayCommand(item => EditPopupItem(item as IPageItemViewModel),
        item => (item as IPageItemViewModel)?.IsEditable == true);
      // The pop-up's elements, each on the page of its kind (the kinds without a page stay in the pop-up info as they are).
      var items = new ObservableCollection<IPageItemViewModel>();
      // Existing elements are made with isNewItem false, unlike those the page adds.
      foreach (var mediaInfo in popupData?.PopupInfo?.MediaInfos ?? Array.Empty<CIMMediaInfo>())
      {
        var element = CreateElement(ItemTypeOf(mediaInfo), mediaInfo, false);
        if (element != null)
          items.Add(element);
      }
      _grid.SetGrid(items, popupData?.PopupInfo?.GridLayout);
    }

    #region Grid

    public PopupGrid<IPageItemViewModel> Grid => _grid;
    public ObservableCollection<IPageItemViewModel> PopupItems => _grid.PopupItems;
    public ObservableCollection<IPageItemViewModel> GridElements => _grid.GridElements;
    public int Rows => _grid.Rows;
    public int Columns => _grid.Columns;
    public double[] ColumnWidths => _grid.ColumnWidths;

    public CIMColor SelectedBorderColor => _popupData?.PopupInfo?.GridLayout?.BorderColor;
    public double BorderWidth => _popupData?.PopupInfo?.GridLayout?.BorderWidth ?? 0;

    #endregion

    #region Selection

    public ObservableCollection<IPageItemViewModel> SelectedItems => _selectedItems;
    /// <summary>
    /// Null without a selection; after AddToSelection it is the element just added.
    /// </summary>
    public IPageItemViewModel SelectedItem => _selectedItems.LastOrDefault();
    public bool HasSelection => _selectedItems.Count > 0;

    /// <summary>The cells the selected elements cover together; empty without a selection.</summary>
    public Rectangle SelectedExtent =>
      _selectedItems.Count == 0 ? Rectangle.Empty : _selectedItems.Select(item => item.CellExtent).Aggregate(Rectangle.Union);

    /// <summary>
    /// Clears without notifying, so only the addition notifies; for a null element nothing is added
    /// and no notification is sent.
    /// </summary>
    public void Select(IPageItemViewModel element)
    {
      ClearSelectionInternal();
      AddToSelection(element);
    }

    public void AddToSelection(IPageItemViewModel element)
    {
      // Null and duplicates are ignored, so no element is ever listed twice.
      if (element == null || _selectedItems.Contains(element))
        return;
      element.IsSelected = true;
      _selectedItems.Add(element);
      NotifySelectionChanged();
    }

    public void RemoveFromSelection(IPageItemViewModel element)
    {
      // Remove gives false for an element not in the selection, and its IsSelected flag is then
      // left alone.
      if (element == null || !_selectedItems.Remove(element))
        return;
      element.IsSelected = false;
      NotifySelectionChanged();
    }

    public void ClearSelection()
    {
      ClearSelectionInternal();
      NotifySelectionChanged();
    }

    public void SelectAll()
    {
      ClearSelectionInternal();
      // Each addition notifies on its own; a page without elements raises no notification here.
      foreach (var item in PopupItems)
        AddToSelection(item);
    }

    /// <summary>Selects the elements that lie in the given cells.</summary>
    public void SelectRegion(Rectangle region)
    {
      ClearSelectionInternal();
      // Any overlap counts: an element at row 0 spanning three rows is picked by a region covering
      // only row 1.
      foreach (var item in PopupItems.Where(item => region.IntersectsWith(item.CellExtent)))
        AddToSelection(item);
    }

    private void ClearSelectionInternal()
    {
      foreach (var item in _selectedItems)
        item.IsSelected = false;
      _selectedItems.Clear();
    }

    private void NotifySelectionChanged()
    {
      NotifyPropertyChanged(nameof(SelectedItem));
      NotifyPropertyChanged(nameof(HasSelection));
    }

    #endregion

    #region Editing

    public ICommand EditPopupItemCmd => _editPopupItemCmd;

    /// <summary>Opens the element's own page.</summary>
    public void EditPopupItem(IPageItemViewModel element)
    {
      // An element that is not a PageViewModel is not opened, even if it is editable.
      if (element == null || !element.IsEditable || element is not PageViewModel page)
        return;
      _pageController?.NavigateForward(page);
    }

    public async Task<IPageItemViewModel> AddNewElement(PopupItemTypes itemType)
    {
      var element = CreateElement(itemType, null);
      if (element == null)
        return null;

      _grid.AppendRow(element);
      await CommitLayout(OperationsRes.AddPopupElement);
      return element;
    }

    public Task InsertNewElementAtRow(PopupItemTypes itemType, int row)
    {
      var element = CreateElement(itemType, null);
      if (element == null)
        return Task.CompletedTask;

      // The new element has no cells yet; InsertAtRow gives it a full-width row.
      InsertAtRow(element, row);
      return CommitLayout(OperationsRes.InsertNewPopupElement);
    }

    /// <summary>Moves an element of the page into a new full-width row that starts at the given row.</summary>
    public Task InsertElementAtRow(IPageItemViewModel element, int row)
    {
      if (element == null)
        return Task.CompletedTask;

      // Its neighbours take its old place; rows left without an edge of their own merge after the insert.
      if (PopupItems.Contains(element))
        TakeOut(element);

      // Rows emptied by the move are removed by the condense at the end of InsertAtRow.
      InsertAtRow(element, row);
      return CommitLayout(OperationsRes.MovePopupElements);
    }

    /// <summary>Puts a new element of the given type in the target's place.</summary>
    public Task ReplaceElement(IPageItemViewModel target, PopupItemTypes itemType)
    {
      if (target == null)
        return Task.CompletedTask;

      var element = CreateElement(itemType, null);
      if (element == null)
        return Task.CompletedTask;

      // The target must be one of PopupItems: PutInPlaceOf looks it up by index, and an index of
      // -1 makes the list's setter throw.
      PutInPlaceOf(target, element);
      return CommitLayout(OperationsRes.ModifyPopupElement);
    }

    /// <summary>The two elements trade places.</summary>
    public Task SwapElements(IPageItemViewModel source, IPageItemViewModel target)
    {
      if (source == null || target == null || source == target)
        return Task.CompletedTask;

      // Extent and width travel together, so each cell keeps the width it had and only its
      // occupant changes.
      var extent = source.CellExtent;
      var width = source.ColumnWidth;
      source.CellExtent = target.CellExtent;
      source.ColumnWidth = target.ColumnWidth;
      target.CellExtent = extent;
      target.ColumnWidth = width;

      _grid.UpdateGrid();
      return CommitLayout(OperationsRes.MovePopupElements);
    }

    public async Task MoveEdgeVertical(IPageItemViewModel element, EdgeType edgeType, int offset)
    {
      if (element == null || offset == 0)
        return;

      // False from the grid means the edge did not move, and nothing is committed.
      if (_grid.MoveEdgeVertical(element, edgeType, offset))
        await CommitLayout(OperationsRes.MovePopupElements);
    }

    /// <summary>
    /// A drop of an element of the page: it can't go into a new row where it already stands alone. The row returned is
    /// the target's.
    /// </summary>
    public int CanDropElement(IPageItemViewModel source, IPageItemViewModel target, ref DragDropState state)
    {
      if (target == null)
      {
        state = DragDropState.None;
        return -1;
      }

      // Only a full-width source dropped as an insert is checked; other drops keep the state the
      // caller set.
      if (source != null && state != DragDropState.Replace && source.ColumnSpan == Columns)
      {
        // Example: a source at row 2, one row high, has Top 2 and Bottom 3; inserting before a
        // target at row 3, or after a target whose Bottom is 2, lands on one of its own edges, so
        // the state becomes None.
        int row = state == DragDropState.InsertAfterRow ? target.CellExtent.Bottom : target.Row;
        if (row == source.CellExtent.Top || row == source.CellExtent.Bottom)
          state = DragDropState.None;
      }

      return target.Row;
    }

    public void DeleteSelectedItems()
    {
      if (_selectedItems.Count == 0)
        return;

      // Copied because ClearSelection empties the collection the loop would read.
      var items = _selectedItems.ToList();
      ClearSelection();
      foreach (var item in items)
      {
        TakeOut(item);
        // TakeOut only changes the grid; RemoveFromPopup and Dispose end the element itself. The
        // condense after the loop runs once for all removals.
        item.RemoveFromPopup();
        item.Dispose();
      }

      _grid.CondenseRowsAndColumns();
      // The commit is not awaited; the message is plural only when more than one element went.
      Util.NonAwaitCall(() => CommitLayout(items.Count > 1 ? OperationsRes.RemovePopupElements : OperationsRes.RemovePopupElement), "DeleteSelectedItems");
    }

    /// <summary>
    /// The data element's table is to be written as HTML: a text element with the table's fields in an HTML table takes
    /// its place.
    /// </summary>
    public void ConvertTableToTextElement(DataPageViewModel dataElement)
    {
      if (dataElement == null || !PopupItems.Contains(dataElement))
        return;

      // Each field gives a row of its name and its encoded value: fields NAME and AREA give
      // <table><tr><td>NAME</td><td>{NAME}</td></tr><tr><td>AREA</td><td>{AREA}</td></tr></table>;
      // a table without fields gives <table></table>.
      var html = new StringBuilder("<table>");
      foreach (var field in (dataElement.Data as CIMTableMediaInfo)?.Fields ?? Array.Empty<string>())
        html.Append("<tr><td>").Append(field).Append("</td><td>{").Append(field).Append("}</td></tr>");
      html.Append("</table>");

      // Made with isNewItem true; PutInPlaceOf hands it the data element's cells and width.
      var element = CreateElement(PopupItemTypes.Text, new CIMTextMediaInfo { Text = html.ToString() });
      PutInPlaceOf(dataElement, element);
      Util.NonAwaitCall(() => CommitLayout(OperationsRes.ModifyPopupElement), "ConvertTableToTextElement");
    }

    #endregion

    #region Fields menus

    public PopupData PopupData => _popupData;
    public PopupHierarchicalFieldMenuItem FieldsMenu => _fieldsMenu;
    public PopupHierarchicalFieldMenuItem AttachmentsFieldsMenu => _attachmentsFieldsMenu;
    public PopupHierarchicalFieldMenuItem NumericFieldsMenu => _numericFieldsMenu;

    public PopupHierarchicalFieldMenuItem GetFieldsMenu(Action<PopupHierarchicalFieldMenuItem> selectionCallback, bool addNoneItem = false, bool addRasterFields = false)
    {
      // Made once and kept; each call initializes its items again with the new callback and flags.
      _fieldsMenu ??= new PopupHierarchicalFieldMenuItem();
      _fieldsMenu.InitializeItems(_popupData, null, selectionCallback, false, addRasterFields, addNoneItem, false);
      return _fieldsMenu;
    }

    public PopupHierarchicalFieldMenuItem GetAttachmentsFieldsMenu(Action<PopupHierarchicalFieldMenuItem> selectionCallback)
    {
      _attachmentsFieldsMenu ??= new PopupHierarchicalFieldMenuItem();
      _attachmentsFieldsMenu.InitializeItems(_popupData, null, selectionCallback, false, false, false, true);
      return _attachmentsFieldsMenu;
    }

    public PopupHierarchicalFieldMenuItem GetNumericFieldsMenu(Action<PopupHierarchicalFieldMenuItem> selectionCallback, bool addNoneItem)
    {
      _numericFieldsMenu ??= new PopupHierarchicalFieldMenuItem();
      _numericFieldsMenu.InitializeItems(_popupData, null, selectionCallback, true, false, addNoneItem, false);
      return _numericFieldsMenu;
    }

    /// <summary>Builds the menus that stand again over the pop-up's current fields and expressions.</summary>
    public void RefreshFieldsMenu()
    {
      // Only menus already made are rebuilt, each with the callback it holds; the optional flags
      // are passed as false here rather than as the last Get call set them.
      _fieldsMenu?.InitializeItems(_popupData, null, _fieldsMenu.SelectionCallback, false, false, false, false);
      _attachmentsFieldsMenu?.InitializeItems(_popupData, null, _attachmentsFieldsMenu.SelectionCallback, false, false, false, true);
      _numericFieldsMenu?.InitializeItems(_popupData, null, _numericFieldsMenu.SelectionCallback, true, false, false, false);
    }

    #endregion

    #region Pop-up info

    /// <summary>Writes the elements, in grid order, as the pop-up's media infos.</summary>
    public void SyncMediaArray()
    {
      if (_popupData?.PopupInfo == null)
        return;
      // The page's elements come first, in PopupItems order, then the media infos without a page
      // kind that were already there: infos [generic G, text T] become [T, G].
      var paged = PopupItems.Select(item => item.Data).OfType<CIMMediaInfo>().ToList();
      var mediaInfos = paged.Concat((_popupData.PopupInfo.MediaInfos ?? Array.Empty<CIMMediaInfo>())
        .Where(info => ItemTypeOf(info) == PopupItemTypes.Generic && !paged.Contains(info))).ToArray();
      // An empty result is stored as null, not as an empty array.
      _popupData.PopupInfo.MediaInfos = mediaInfos.Length > 0 ? mediaInfos : null;
    }

    protected override Task CommitInternal(string message = "") => _popupData.CommitPopupInfo(message);

    private Task CommitLayout(string message)
    {
      SyncMediaArray();
      // The page is marked changed before Commit, which gets the message naming the edit.
      IsDirtyInternal = true;
      return Commit(message);
    }

    #endregion

    #region Helpers

    /// <summary>A new element of a type that has a page; null for the types no page stands for.</summary>
    private IPageItemViewModel CreateElement(PopupItemTypes itemType, object data, bool isNewItem = true)
    {
      // Types without a case, Generic among them, give null, and callers then skip the element or
      // drop the edit.
      IPageItemViewModel element = itemType switch
      {
        PopupItemTypes.Text => new TextPageViewModel(_pageController, this),
        PopupItemTypes.Data => new DataPageViewModel(_pageController, this),
        PopupItemTypes.Chart => new ChartPageViewModel(_pageController, this),
        PopupItemTypes.RelatedRecords => new RelatedRecordsPageViewModel(_pageController, this),
        PopupItemTypes.TextExpression => new ExpressionMediaInfoPageViewModel(_pageController, this),
        _ => null
      };
      if (element == null)
        return null;

      // Data is null for an element made from a type alone.
      element.IsNewItem = isNewItem;
      element.Initialize(data);
      return element;
    }

    /// <summary>The kind of page of a pop-up element; Generic for the kinds that have none.</summary>
    private static PopupItemTypes ItemTypeOf(CIMMediaInfo mediaInfo) => mediaInfo switch
    {
      CIMTextMediaInfo => PopupItemTypes.Text,
      CIMTableMediaInfo => PopupItemTypes.Data,
      CIMChartMediaInfo => PopupItemTypes.Chart,
      CIMRelationshipMediaInfo => PopupItemTypes.RelatedRecords,
      CIMExpressionMediaInfo => PopupItemTypes.TextExpression,
      _ => PopupItemTypes.Generic
    };

    private void InsertAtRow(IPageItemViewModel element, int row)
    {
      // At least one column, so an empty page still gives the new element a width of one column.
      int columns = Math.Max(Columns, 1);
      foreach (var item in PopupItems)
      {
        // Example for an insert at row 2: elements at row 2 or below move down one; an element at
        // row 1 spanning two rows (Bottom 3) grows to three rows, so it still covers both rows it
        // held, which are now rows 1 and 3; elements ending at or above row 2 stay.
        if (item.Row >= row)
          item.Row += 1;
        else if (item.CellExtent.Bottom > row)
          item.RowSpan += 1;
      }

      // Full width and one row high at the freed row; the condense that follows removes rows and
      // columns left empty.
      element.CellExtent = new Rectangle(0, row, columns, 1);
      element.ColumnWidth = 100;
      if (!PopupItems.Contains(element))
        PopupItems.Add(element);
      _grid.UpdateGrid();
      _grid.CondenseRowsAndColumns();
    }

    private void PutInPlaceOf(IPageItemViewModel target, IPageItemViewModel element)
    {
      element.CellExtent = target.CellExtent;
      element.ColumnWidth = target.ColumnWidth;
      RemoveFromSelection(target);
      // Same index, so the new element keeps the target's place in PopupItems and so in the media
      // infos.
      PopupItems[PopupItems.IndexOf(target)] = element;
      target.RemoveFromPopup();
      target.Dispose();
      _grid.UpdateGrid();
    }

    /// <summary>Takes the element off the grid; the neighbours that fit its place grow over it.</summary>
    private void TakeOut(IPageItemViewModel element)
    {
      RemoveFromSelection(element);
      var extent = element.CellExtent;
      // Neighbours are found while the element is still on the grid, and its extent was read
      // before removal for the same reason.
      var fill = _grid.FindFill(element);
      PopupItems.Remove(element);

      if (fill != null)
      {
        foreach (var item in fill)
        {
          var cells = item.CellExtent;
          // A neighbour sharing a vertical edge widens over the element's columns and takes its
          // width: one at column 0 with ColumnWidth 40 beside an element at column 1 with
          // ColumnWidth 60 covers columns 0 to 1 with ColumnWidth 100; any other neighbour grows
          // over the element's rows instead.
          if (cells.Right == extent.Left || cells.Left == extent.Right)
          {
            item.CellExtent = Rectangle.Union(cells, new Rectangle(extent.X, cells.Y, extent.Width, cells.Height));
            item.ColumnWidth += element.ColumnWidth;
          }
          else
            item.CellExtent = Rectangle.Union(cells, new Rectangle(cells.X, extent.Y, cells.Width, extent.Height));
        }
      }

      _grid.UpdateGrid();
    }

    #endregion
  }
}
