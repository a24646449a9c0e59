/*
 * Declares the argument types and sealed events that parts of the application use to report
 * project notifications, deleted items, refreshed containers, clipboard changes, thumbnails,
 * search refreshes, the OneDrive opt-in, OAuth connection changes and closing viewers. Each event
 * is a static front over the shared FrameworkApplication.EventAggregator. Every Subscribe,
 * Unsubscribe and Publish first asks GetEvent<T>() for the aggregator's instance of that event
 * type, then calls Register, Unregister or Broadcast on it, so callers never hold an event object.
 * Subscribe returns a SubscriptionToken that the token overload of Unsubscribe accepts later. The
 * argument classes that carry data set it once in their constructors and expose it read-only.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>A notification of the project given as text (for example "Refresh find providers").</summary>
  public class ProjectNotificationTextEventArgs : ProjectNotificationEventArgs
  {
    /// <summary>
    /// Stores the text as given, null included; Text has no setter, so the value cannot change
    /// after construction.
    /// </summary>
    public ProjectNotificationTextEventArgs(string text) { Text = text; }

    public string Text { get; }
  }

  /// <summary>The arguments of OneDriveOptInUpdateEvent: the user's new choice, as another instance sends it ("True" or "False").</summary>
  public class OneDriveOptInUpdateEventArgs : EventArgs
  {
    /// <summary>
    /// bool.TryParse ignores case, so "True" or "true" gives true and "False" gives false. Null,
    /// empty or any other text, such as "yes", fails the parse, and the &amp;&amp; then yields
    /// false without reading optIn.
    /// </summary>
    public OneDriveOptInUpdateEventArgs(string optInOneDrive) { OptInOneDrive = bool.TryParse(optInOneDrive, out bool optIn) && optIn; }

    /// <summary>
    /// False covers two cases: the user opted out, or the sent text could not be parsed.
    /// </summary>
    public bool OptInOneDrive { get; }
  }

  /// <summary>The arguments of OAuthConnectionAddEvent: the added connection as its stored text.</summary>
  public class OAuthConnectionAddEventArgs : EventArgs
  {
    /// <summary>
    /// The connection text is kept exactly as received, with no parsing or validation; subscribers
    /// interpret it themselves.
    /// </summary>
    public OAuthConnectionAddEventArgs(string connectionInfo) { ConnectionInfo = connectionInfo; }

    public string ConnectionInfo { get; }
  }

  /// <summary>The arguments of OAuthConnectionEditEvent: the edited connection as its stored text.</summary>
  public class OAuthConnectionEditEventArgs : EventArgs
  {
    /// <summary>
    /// Holds the edited connection's text unchanged, in the same form as the add arguments.
    /// </summary>
    public OAuthConnectionEditEventArgs(string connectionInfo) { ConnectionInfo = connectionInfo; }

    public string ConnectionInfo { get; }
  }

  /// <summary>The arguments of OAuthConnectionRemoveEvent: the name of the removed connection.</summary>
  public class OAuthConnectionRemoveEventArgs : EventArgs
  {
    /// <summary>
    /// Only the connection's name is carried here, not its stored text as in the add and edit
    /// arguments.
    /// </summary>
    public OAuthConnectionRemoveEventArgs(string connectionName) { ConnectionName = connectionName; }

    public string ConnectionName { get; }
  }

  /// <summary>The arguments of CloseViewersEvent.</summary>
  public class CloseViewersEventArgs : EventArgs
  {
  }

  /// <summary>
  /// ProjectNotificationTextEventArgs derives from this event's argument type, so a text
  /// notification can travel through this event. A subscriber can tell it apart by testing for that
  /// subclass.
  /// </summary>
  public sealed class ProjectNotificationEvent : CompositePresentationEvent<ProjectNotificationEventArgs>
  {
    /// <summary>
    /// The private constructor keeps other code from creating instances, so all access goes through
    /// the static members below.
    /// </summary>
    private ProjectNotificationEvent() { }
    /// <summary>
    /// keepSubscriberAlive defaults to false and is passed unchanged to Register; the returned
    /// token identifies this subscription for the token overload of Unsubscribe.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<ProjectNotificationEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectNotificationEvent>().Register(action, keepSubscriberAlive);
    /// <summary>
    /// Removes the subscription made with this delegate, so the caller must pass the same delegate
    /// it subscribed with.
    /// </summary>
    public static void Unsubscribe(Action<ProjectNotificationEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectNotificationEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectNotificationEvent>().Unregister(token);
    /// <summary>
    /// args goes to Broadcast as is, with no null check at this level.
    /// </summary>
    public static void Publish(ProjectNotificationEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectNotificationEvent>().Broadcast(args);
  }

  /// <summary>
  /// Follows the same pattern as ProjectNotificationEvent, but each member looks the event up
  /// through GetEvent&lt;ProjectItemDeletedEvent&gt;().
  /// </summary>
  public sealed class ProjectItemDeletedEvent : CompositePresentationEvent<ProjectItemDeletedEventArgs>
  {
    private ProjectItemDeletedEvent() { }
    public static SubscriptionToken Subscribe(Action<ProjectItemDeletedEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectItemDeletedEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<ProjectItemDeletedEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectItemDeletedEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectItemDeletedEvent>().Unregister(token);
    public static void Publish(ProjectItemDeletedEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectItemDeletedEvent>().Broadcast(args);
  }

  /// <summary>Published when the items of a container (a folder or geodatabase) were refreshed, as after a package was unpacked into it.</summary>
  public sealed class ContainerItemRefreshedEvent : CompositePresentationEvent<ContainerItemRefreshedEventArgs>
  {
    private ContainerItemRefreshedEvent() { }
    public static SubscriptionToken Subscribe(Action<ContainerItemRefreshedEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ContainerItemRefreshedEvent>().Register(action, keepSubscriberAlive);
    /// <summary>
    /// This event has only a token overload of Unsubscribe, so a subscriber must keep the token
    /// that Subscribe returned in order to stop listening.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ContainerItemRefreshedEvent>().Unregister(token);
    public static void Publish(ContainerItemRefreshedEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ContainerItemRefreshedEvent>().Broadcast(args);
  }

  /// <summary>Published when catalog items were put on the clipboard.</summary>
  public sealed class ClipboardChangedEvent : CompositePresentationEvent<EventArgs>
  {
    /// <summary>
    /// Typed on plain EventArgs, so the event carries no data; the publish itself is the whole
    /// message.
    /// </summary>
    private ClipboardChangedEvent() { }
    public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ClipboardChangedEvent>().Register(action, keepSubscriberAlive);
    /// <summary>
    /// As with ContainerItemRefreshedEvent, unsubscribing works only by token.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ClipboardChangedEvent>().Unregister(token);
    /// <summary>
    /// Any EventArgs instance will do, for example EventArgs.Empty, because this class reads no
    /// member of it.
    /// </summary>
    public static void Publish(EventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ClipboardChangedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Carries ThumbnailUpdatedEventArgs and offers both delegate and token unsubscribing.
  /// </summary>
  public sealed class ThumbnailUpdatedEvent : CompositePresentationEvent<ThumbnailUpdatedEventArgs>
  {
    private ThumbnailUpdatedEvent() { }
    public static SubscriptionToken Subscribe(Action<ThumbnailUpdatedEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ThumbnailUpdatedEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<ThumbnailUpdatedEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ThumbnailUpdatedEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ThumbnailUpdatedEvent>().Unregister(token);
    public static void Publish(ThumbnailUpdatedEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ThumbnailUpdatedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Same pattern again, keyed on RefreshSearchResultsEvent.
  /// </summary>
  public sealed class RefreshSearchResultsEvent : CompositePresentationEvent<RefreshSearchResultsEventArgs>
  {
    private RefreshSearchResultsEvent() { }
    public static SubscriptionToken Subscribe(Action<RefreshSearchResultsEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<RefreshSearchResultsEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<RefreshSearchResultsEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<RefreshSearchResultsEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<RefreshSearchResultsEvent>().Unregister(token);
    public static void Publish(RefreshSearchResultsEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<RefreshSearchResultsEvent>().Broadcast(args);
  }

  /// <summary>
  /// By the time subscribers see the arguments, the constructor has already turned the sent text
  /// into a bool.
  /// </summary>
  public sealed class OneDriveOptInUpdateEvent : CompositePresentationEvent<OneDriveOptInUpdateEventArgs>
  {
    private OneDriveOptInUpdateEvent() { }
    public static SubscriptionToken Subscribe(Action<OneDriveOptInUpdateEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<OneDriveOptInUpdateEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<OneDriveOptInUpdateEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<OneDriveOptInUpdateEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<OneDriveOptInUpdateEvent>().Unregister(token);
    /// <summary>
    /// The publisher builds the arguments from text, so an unparsable value reaches subscribers as
    /// false.
    /// </summary>
    public static void Publish(OneDriveOptInUpdateEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<OneDriveOptInUpdateEvent>().Broadcast(args);
  }

  /// <summary>
  /// The add, edit and remove events each have their own argument type, so a subscriber registers
  /// separately for each kind of change it cares about.
  /// </summary>
  public sealed class OAuthConnectionAddEvent : CompositePresentationEvent<OAuthConnectionAddEventArgs>
  {
    private OAuthConnectionAddEvent() { }
    public static SubscriptionToken Subscribe(Action<OAuthConnectionAddEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<OAuthConnectionAddEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<OAuthConnectionAddEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<OAuthConnectionAddEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<OAuthConnectionAddEvent>().Unregister(token);
    /// <summary>
    /// Subscribers receive the raw connection text stored in ConnectionInfo.
    /// </summary>
    public static void Publish(OAuthConnectionAddEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<OAuthConnectionAddEvent>().Broadcast(args);
  }

  public sealed class OAuthConnectionEditEvent : CompositePresentationEvent<OAuthConnectionEditEventArgs>
  {
    private OAuthConnectionEditEvent() { }
    public static SubscriptionToken Subscribe(Action<OAuthConnectionEditEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<OAuthConnectionEditEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<OAuthConnectionEditEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<OAuthConnectionEditEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<OAuthConnectionEditEvent>().Unregister(token);
    public static void Publish(OAuthConnectionEditEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<OAuthConnectionEditEvent>().Broadcast(args);
  }

  /// <summary>
  /// Its arguments carry only the connection name.
  /// </summary>
  public sealed class OAuthConnectionRemoveEvent : CompositePresentationEvent<OAuthConnectionRemoveEventArgs>
  {
    private OAuthConnectionRemoveEvent() { }
    public static SubscriptionToken Subscribe(Action<OAuthConnectionRemoveEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<OAuthConnectionRemoveEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<OAuthConnectionRemoveEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<OAuthConnectionRemoveEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<OAuthConnectionRemoveEvent>().Unregister(token);
    public static void Publish(OAuthConnectionRemoveEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<OAuthConnectionRemoveEvent>().Broadcast(args);
  }

  /// <summary>
  /// CloseViewersEventArgs has no members, so the event conveys only that it was published.
  /// </summary>
  public sealed class CloseViewersEvent : CompositePresentationEvent<CloseViewersEventArgs>
  {
    private CloseViewersEvent() { }
    public static SubscriptionToken Subscribe(Action<CloseViewersEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<CloseViewersEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<CloseViewersEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<CloseViewersEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<CloseViewersEvent>().Unregister(token);
    /// <summary>
    /// A new CloseViewersEventArgs can be passed on each call because it holds no state.
    /// </summary>
    public static void Publish(CloseViewersEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<CloseViewersEvent>().Broadcast(args);
  }
}
