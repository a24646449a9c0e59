using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Events;
using System.Windows.Documents;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Event raised when the Bookmarks on MapView are changed
  /// This needs be internal until Map.Bookmarks API is made public
  /// </summary>
  internal sealed class BookmarksChangedEvents : CompositePresentationEvent<BookmarkEventArgs>
  {
    /// <summary>
    /// Subscribes an action to this event.
    /// </summary>
    /// <param name="action">The delegate to invoke when the event is published.</param>
    /// <remarks>This method executes on the UI thread.</remarks>
    public static SubscriptionToken Subscribe(System.Action<BookmarkEventArgs> action, bool keepSubscriberAlive = false)
    {
      // All subscribe, unsubscribe and publish calls go through the same single event instance
      // from the application's event aggregator, so a token from here only works with the
      // Unsubscribe overload on this class.
      return FrameworkApplication.EventAggregator.GetEvent<BookmarksChangedEvents>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes an action from this event.
    /// </summary>
    /// <param name="action">The delegate that should no longer be invoked when the event is published.</param>
    public static void Unsubscribe(System.Action<BookmarkEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<BookmarksChangedEvents>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribes a subscriber from this event with a corresponding 'Subscribe' token.
    /// </summary>
    /// <param name="token">The token to use.</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<BookmarksChangedEvents>().Unregister(token);
    }

    /// <summary>
    /// Publishes a event with the specified arguments.
    /// </summary>
    /// <param name="bookmarkEventArgs">The event argument that is passed to the method of each subscriber.</param>
    internal static void Publish(BookmarkEventArgs bookmarkEventArgs)
    {
      // Broadcast hands these args to every current subscriber; because the setters are internal,
      // a subscriber outside this assembly cannot change them before others see them.
      FrameworkApplication.EventAggregator.GetEvent<BookmarksChangedEvents>().Broadcast(bookmarkEventArgs);
    }
  }

  /// <summary>
  /// Event args containing information about the change 
  /// </summary>
  internal class BookmarkEventArgs : System.EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="BookmarkEventArgs" /> class.
    /// </summary>
    /// <param name="bookmark">The bookmark.</param>
    /// <param name="bookmarkEvent">The event.</param>
    public BookmarkEventArgs(Bookmark bookmark, BookmarkEvent bookmarkEvent)
    {
      this.Bookmark = bookmark;
      this.Event = bookmarkEvent;
      // -1 marks an add or remove event that carries no position, so handlers must check for it
      // before indexing into the bookmark list.
      this.OldIndex = -1;
      // ScrollOffset keeps its NaN initializer here, so handlers should treat NaN as "no scroll
      // position to restore".
      this.NewIndex = -1;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BookmarkEventArgs" /> class.
    /// </summary>
    /// <param name="bookmark">The bookmark.</param>
    /// <param name="bookmarkEvent">The event.</param>
    /// <param name="oldIndex">The old list index</param>
    /// <param name="newIndex">The new list index</param>
    public BookmarkEventArgs(Bookmark bookmark, BookmarkEvent bookmarkEvent,
                             int oldIndex, int newIndex, double scrollOffset = double.NaN)
    {
      this.Bookmark = bookmark;
      this.Event = bookmarkEvent;
      this.OldIndex = oldIndex;
      this.NewIndex = newIndex;
      // NaN is the default when the caller has no scroll position; a real offset such as 120.0
      // lets the list return to where it was after the update finishes.
      this.ScrollOffset = scrollOffset;
    }

    /// <summary>
    /// The bookmark.
    /// </summary>
    public Bookmark Bookmark { get; internal set; }

    /// <summary>
    /// The event type
    /// </summary>
    public BookmarkEvent Event { get; internal set; }

    /// <summary>
    /// The list bookmark old list index (used in
    /// bookmark order index change).This is the 
    /// index in the inner list i.e.the actual index.
    /// It is the index in the List<Bookmark> not 
    /// the order based index. In order to get the order
    /// based index call Map.BookmarkManager.GetBookmarkIndex().
    /// It will return -1 if not associated with an index event
    /// </summary>
    public int OldIndex { get; internal set; }

    /// <summary>
    /// The list bookmark new list index (used in
    /// bookmark order index change).This is the 
    /// index in the inner list i.e.the actual index.
    /// It is the index in the List<Bookmark> not 
    /// the order based index. In order to get the order
    /// based index call Map.BookmarkManager.GetBookmarkIndex().
    /// It will return -1 if not associated with an index event
    /// </summary>
    public int NewIndex { get; internal set; }

    /// <summary>
    /// The ListView ScrollVerticalOffset for the PropertyPage because when it updates finished,
    /// the list need to be scrolled to the previous position
    /// </summary>
    public double ScrollOffset { get; internal set; } = double.NaN;

    /// <summary>
    /// The path of the map whose bookmarks changed (set where the event has no bookmark, such as a map series update).
    /// </summary>
    public string MapPath { get; internal set; }

    /// <summary>
    /// The bookmark's name before a rename; null otherwise.
    /// </summary>
    public string OldName { get; internal set; }
  }
}
