/*
 * Wraps one Bookmark for the bookmarks list and exposes its topic's title and commands to open or
 * delete it. Navigate switches the main view to its first tab, gets a TopicViewModel for the
 * bookmarked topic, asks the root to navigate there and then selects and expands it. Delete hands
 * the wrapper back to the owning BookmarksViewModel.
 */
using System.Windows.Input;

namespace ArcGIS.Pro.Help
{
  internal class BookmarkViewModel : PropertyChangedBase
  {
    private Bookmark _bookmark;
    private BookmarksViewModel _bookmarksVM;

    public BookmarkViewModel(Bookmark bookmark, BookmarksViewModel bookmarksVM)
    {
      _bookmark = bookmark;
      _bookmarksVM = bookmarksVM;
    }

    public Bookmark Bookmark
    {
      get
      {
        return _bookmark;
      }
    }

    public string Title
    {
      get { return _bookmark.Topic.Title; }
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
      // The current topic is captured before navigating so it can be deselected if the target
      // turns out to be a DisconnectedTopic.
      TreeViewItemViewModel prevItem = RootViewModel.CurrentTopic;

      MainViewModel.Current.SelectedIndex = 0;      
      TopicViewModel vm = TopicViewModel.GetTopicViewModel(_bookmark.Topic, true);
      RootViewModel.Current.Navigate(vm, true);

      vm.ShouldNavigate = false; //already navigting
      vm.IsSelected = true;
      vm.ShouldNavigate = true;

      // in the case that we ar opening up an orphaned topic, remove the last selected 
      if ((null != vm.Topic as DisconnectedTopic) && null !=prevItem)
        prevItem.IsSelected = false;

      vm.IsExpanded = true;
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
      _bookmarksVM.DeleteBookmark(this);
    }
  }
}
