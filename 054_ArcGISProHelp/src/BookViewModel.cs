/*
 * Builds the view-model tree for one contents book. The constructor calls LoadChildren, which
 * reads the book's children, wraps nested books in new BookViewModels and other non-null topics in
 * TopicViewModels, and so recurses through the whole subtree eagerly. Selecting a book reports it
 * to RootViewModel.Current as the selected item. RootBookViewModel adds nothing to the tree item
 * base.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Pro.Help.Properties;

namespace ArcGIS.Pro.Help
{
  /// <summary>
  /// A node in the Contents tree
  /// </summary>
  internal class BookViewModel : TreeViewItemViewModel
  {
    private Book _book;
    private string _currentAddress;

    public BookViewModel(Book book, TreeViewItemViewModel parent)
      : base(parent, false)
    {
      _book = book;
      LoadChildren();
    }

    public override bool IsSelected
    {
      get
      {
        return base.IsSelected;
      }
      set
      {
        base.IsSelected = value;
        // Only a selection is pushed to the root; deselecting leaves the root's SelectedItem
        // unchanged.
        if (value == true)
          RootViewModel.Current.SelectedItem = this;
      }
    }

    public string Title
    {
      get { return _book.Title; }
    }

    public string Header
    {
      get
      {
        return Title;
      }
    }

    public ImageSource ImagePath
    {
      get { return Application.Current.Resources["HelpSystem_B_32"] as ImageSource; }
    }

    public bool IsTopic
    {
      get
      {
        return false;
      }
    }

    public string CurrentAddress
    {
      get { return (SelectedItem as TopicViewModel).Location; }
      set { SetProperty(ref _currentAddress, value, () => CurrentAddress); }
    }

    protected override void LoadChildren()
    {
      foreach (Topic topic in _book.Children)
      {
        // Each nested BookViewModel loads its own children in its constructor, so the full subtree
        // exists once the top book is built; null entries are skipped.
        if (topic is Book)
        {
          var parent = new BookViewModel(topic as Book, this);
          this.Children.Add(parent);
        }
        else if (topic != null)
        {
          var child = new TopicViewModel(topic, this);
          this.Children.Add(child);
        }
      }
    }
  }
  
  /// <summary>
  /// This is the hidden root Book that the contents treeview is bound to. You will never see it in the UI
  /// </summary>
  internal class RootBookViewModel : TreeViewItemViewModel
  {}
}
