using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// The dialog that customizes a ribbon gallery (found by its id): its items, of which the selected one is removed,
  /// and, when searching is allowed, a search box whose text is raised as SearchGalleryItem (the text is the event's
  /// OriginalSource); the handler hands its finds back through SearchSuggestionSource, and the chosen find is added.
  /// </summary>
  public class GalleryCustomizationDialog : ProWindow
  {
    public static readonly RoutedEvent SearchGalleryItemEvent = EventManager.RegisterRoutedEvent(
      nameof(SearchGalleryItem), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GalleryCustomizationDialog));

    private readonly Gallery _gallery;
    private readonly ListBox _suggestions = new ListBox { Height = 150 };
    private readonly ListBox _items = new ListBox { Height = 200 };
    private ObservableCollection<IGalleryItem> _searchSuggestionSource;

    public GalleryCustomizationDialog(string galleryID, string title, bool allowSearch)
    {
      Title = title;
      Width = 420;
      SizeToContent = SizeToContent.Height;
      _gallery = FrameworkApplication.GetPlugInWrapper(galleryID) as Gallery;
      _items.ItemsSource = _gallery?.ItemCollection;

      var panel = new StackPanel { Margin = new Thickness(8) };
      if (allowSearch)
      {
        var search = new TextBox();
        search.TextChanged += (s, e) => RaiseEvent(new RoutedEventArgs(SearchGalleryItemEvent, search.Text));
        var add = new System.Windows.Controls.Button { Content = "Add" };
        add.Click += (s, e) => AddItem(_suggestions.SelectedItem as IGalleryItem);
        panel.Children.Add(search);
        panel.Children.Add(_suggestions);
        panel.Children.Add(add);
      }
      var remove = new System.Windows.Controls.Button { Content = "Remove" };
      remove.Click += (s, e) => RemoveItem(_items.SelectedItem);
      var ok = new System.Windows.Controls.Button { Content = "OK", IsDefault = true };
      ok.Click += (s, e) => DialogResult = true;
      panel.Children.Add(_items);
      panel.Children.Add(remove);
      panel.Children.Add(ok);
      Content = panel;
    }

    /// <summary>Raised with the search text as OriginalSource each time the search text changes.</summary>
    public event RoutedEventHandler SearchGalleryItem
    {
      add => AddHandler(SearchGalleryItemEvent, value);
      remove => RemoveHandler(SearchGalleryItemEvent, value);
    }

    /// <summary>The items that the search found, offered to be added to the gallery.</summary>
    public ObservableCollection<IGalleryItem> SearchSuggestionSource
    {
      get => _searchSuggestionSource;
      set
      {
        _searchSuggestionSource = value;
        _suggestions.ItemsSource = value;
      }
    }

    /// <summary>Adds the item to the gallery unless it already holds it.</summary>
    internal void AddItem(IGalleryItem item)
    {
      if (_gallery == null || item == null || _gallery.ItemCollection.Contains(item))
        return;
      _gallery.Add(item);
      _gallery.NotifyItemsCustomized();
    }

    internal void RemoveItem(object item)
    {
      if (_gallery == null || item == null || !_gallery.ItemCollection.Remove(item))
        return;
      _gallery.NotifyItemsCustomized();
    }
  }
}
