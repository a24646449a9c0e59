/*
 * Keeps an observable list of BookmarkViewModels in step with the HelpModel's bookmarks. The list
 * is built from HelpModel.Bookmarks at construction and rebuilt from scratch whenever the model
 * raises BookmarksChanged. Users can reorder entries by drag and drop, delete one after a Yes/No
 * confirmation, or open one. A reorder moves the list entry, passes the model both the moved
 * bookmark and the one that held the target slot, and then calls HelpModel.Save.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows.Input;

namespace ArcGIS.Pro.Help
{
  internal class BookmarksViewModel : PropertyChangedBase, IDragSource, IDropTarget
  {
    private HelpModel _helpModel;
    private ObservableCollection<BookmarkViewModel> _bookmarks = new ObservableCollection<BookmarkViewModel>();
    private BookmarkViewModel _selectedBookmark;
    /// <summary>
    /// Insert position remembered from the last drag over a bookmark row; drags over empty space
    /// reuse it, and OnDrop moves the item to it.
    /// </summary>
    private int _dropTargetIndex;

    public BookmarksViewModel(HelpModel helpModel)
    {
      _helpModel = helpModel;
      _helpModel.BookmarksChanged += _helpModel_BookmarksChanged;
      Initialize();
    }

    public ObservableCollection<BookmarkViewModel> Bookmarks
    {
      get
      {
        return _bookmarks;
      }
    }

    private void _helpModel_BookmarksChanged(object sender, EventArgs e)
    {
      _bookmarks.Clear();
      Initialize(); 
    }

    private void Initialize()
    {
      foreach (Bookmark b in _helpModel.Bookmarks)
      {
        // A bookmark with no resolved topic gets a DisconnectedTopic built from its stored path
        // and title attributes. If that path does not start with App.Local.HelpPath, the bookmark
        // is left out of the list.
        if (b.Topic == null)
        {
          string path = b.ReadAttribute("path");
          if (!path.StartsWith(App.Local.HelpPath))
            continue;
          string title = b.ReadAttribute("title");
          DisconnectedTopic tp = new DisconnectedTopic(path);
          b.Topic = tp;
          tp.Title = title;
          tp.Bookmark = b;
        }
        var bvm = new BookmarkViewModel(b, this);
        _bookmarks.Add(bvm);
      }
    }
    internal void DeleteBookmark(BookmarkViewModel bookmarkVM)
    {
      if (ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ArcGIS.Pro.Help.Properties.Resources.DeleteBookmarkConfirmation, ArcGIS.Pro.Help.Properties.Resources.DeleteBookmark,
          MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
        return;
      // Reached only after a Yes answer: the model entry is deleted through the bookmark's topic,
      // then the row is removed from the list.
      _helpModel.DeleteBookmark(bookmarkVM.Bookmark.Topic, false);
      _bookmarks.Remove(bookmarkVM);
    }

    public BookmarkViewModel SelectedItem
    {
      get { return _selectedBookmark; }
      set { _selectedBookmark = value; }
    }

    #region IDragSource Members

    public void StartDrag(DragInfo dragInfo)
    {
      dragInfo.Effects = DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move; 
      dragInfo.Data = _selectedBookmark;
    }

    #endregion

    #region IDropTarget Members

    public void OnDragOver(DropInfo dropInfo)
    {
      dropInfo.Effects = DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move;
      if (dropInfo.TargetItem is BookmarkViewModel)
      {
        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
        _dropTargetIndex = dropInfo.InsertIndex;
      }
      else
      {
        dropInfo.InsertIndex = _dropTargetIndex;
        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
      }
    }
    
    public void OnDrop(DropInfo dropInfo)
    {
      var bookmarkVM = dropInfo.Data as BookmarkViewModel;
      MoveBookmark(bookmarkVM, _dropTargetIndex);
    }

    #endregion

    private void MoveBookmark(BookmarkViewModel bookmarkVM, int targetIndex)
    {
      int sourceIndex = _bookmarks.IndexOf(bookmarkVM);
      // InsertIndex counts positions with the dragged item still in place, so a downward move
      // shifts the target by one. With A B C D, dragging A before D gives 3, which is adjusted to
      // 2, and Move produces B C A D.
      if (targetIndex > sourceIndex)
        targetIndex--;
      if (sourceIndex == targetIndex)
        return;

      var bvm = _bookmarks[targetIndex];
      _bookmarks.Move(sourceIndex, targetIndex);
      _helpModel.MoveBookmark(bvm.Bookmark, bookmarkVM.Bookmark);
      HelpModel.Save();
    }

    public ICommand DeleteCmd
    {
      get
      {
        return new RelayCommand(param => { Delete(); });
      }
    }

    private void Delete()
    {
      BookmarkViewModel bookmarkVM = GetCurrentBookmarkVM();
      if (bookmarkVM == null)
        return;
      DeleteBookmark(bookmarkVM);
    }

    public ICommand NavigateCmd
    {
      get
      {
        return new RelayCommand(param => { Navigate(); });
      }
    }

    internal void Navigate()
    {
      MainViewModel.Current.SelectedIndex = 0;

      BookmarkViewModel bookmarkVM = GetCurrentBookmarkVM();
      if (bookmarkVM != null)
        bookmarkVM.Navigate();
    }

    /// <summary>
    /// With nothing selected, the commands act on the first bookmark; an empty list yields null, so
    /// Delete does nothing and Navigate only switches the tab.
    /// </summary>
    private BookmarkViewModel GetCurrentBookmarkVM()
    {
      BookmarkViewModel bookmarkVM = this.SelectedItem;
      if (bookmarkVM == null && _bookmarks.Count > 0)
        bookmarkVM = _bookmarks[0];
      return bookmarkVM;
    }
  }
}
