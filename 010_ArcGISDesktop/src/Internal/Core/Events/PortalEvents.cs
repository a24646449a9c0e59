/*
 * Defines seven portal notifications, each a pair of an immutable arguments class and a sealed
 * event class whose static Subscribe, Unsubscribe and Publish methods reach the framework's event
 * aggregator through FrameworkApplication.EventAggregator.GetEvent<T>(). The event classes cache
 * nothing: every call asks the aggregator for its event again, so subscribers and publishers meet
 * only there. Publish is internal, so code outside this assembly can listen but not raise. Six
 * events broadcast synchronously. The pre-sign-out event is asynchronous, takes Task-returning
 * handlers and lets subscribers veto through Cancel. The argument classes store what they are
 * given without checks, so any URL or SignOn may arrive null.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>The arguments of AGOLSignOnEvent.</summary>
  public class AGOLSignOnEventArgs : EventArgs
  {
    /// <summary>
    /// Stores the three values as given, so a null portalURL or signOn stays null; nothing can
    /// change them afterwards because the properties have no setters.
    /// </summary>
    public AGOLSignOnEventArgs(SignOn signOn, string portalURL, bool isSignedOn)
    {
      SignOn = signOn;
      PortalURL = portalURL;
      IsSignedOn = isSignedOn;
    }

    public SignOn SignOn { get; }

    /// <summary>
    /// This is a string, as in the availability, active-portal and alias arguments, while the
    /// connection add, remove and edit arguments carry a Uri; code moving between these events has
    /// to convert.
    /// </summary>
    public string PortalURL { get; }

    /// <summary>
    /// True for a sign-in and false for a sign-out; one event carries both directions, so a
    /// subscriber must branch on it.
    /// </summary>
    public bool IsSignedOn { get; }
  }

  /// <summary>Published when the user signs in to or out of a portal.</summary>
  public sealed class AGOLSignOnEvent : CompositePresentationEvent<AGOLSignOnEventArgs>
  {
    /// <summary>
    /// The private constructor keeps code outside the class from making instances; everything goes
    /// through the aggregator's GetEvent.
    /// </summary>
    private AGOLSignOnEvent() { }

    /// <summary>
    /// keepSubscriberAlive goes straight to Register and is false unless the caller asks for it;
    /// the returned token is what the token overload of Unsubscribe takes.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<AGOLSignOnEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<AGOLSignOnEvent>().Register(action, keepSubscriberAlive);

    /// <summary>
    /// There are two ways to leave: by the delegate that was registered, or by the token that
    /// Subscribe returned.
    /// </summary>
    public static void Unsubscribe(Action<AGOLSignOnEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<AGOLSignOnEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<AGOLSignOnEvent>().Unregister(token);

    /// <summary>
    /// Internal, so only code in this assembly can raise the event; Broadcast hands args to the
    /// registered subscribers.
    /// </summary>
    internal static void Publish(AGOLSignOnEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<AGOLSignOnEvent>().Broadcast(args);
  }

  /// <summary>The arguments of PortalAvailableStateEvent.</summary>
  public partial class PortalAvailableStateEventArgs : EventArgs
  {
    /// <summary>
    /// The partial part of this class adds Available as a second name for IsAvailable, so renaming
    /// or removing IsAvailable breaks that property too.
    /// </summary>
    public PortalAvailableStateEventArgs(SignOn signOn, string portalURL, bool isAvailable)
    {
      SignOn = signOn;
      PortalURL = portalURL;
      IsAvailable = isAvailable;
    }

    public SignOn SignOn { get; }

    public string PortalURL { get; }

    public bool IsAvailable { get; }
  }

  /// <summary>Published when a portal becomes reachable or unreachable.</summary>
  public sealed class PortalAvailableStateEvent : CompositePresentationEvent<PortalAvailableStateEventArgs>
  {
    private PortalAvailableStateEvent() { }

    /// <summary>
    /// This follows the same pattern as AGOLSignOnEvent: the handler and keepSubscriberAlive go to
    /// the aggregator's Register for this event type.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<PortalAvailableStateEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<PortalAvailableStateEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<PortalAvailableStateEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<PortalAvailableStateEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<PortalAvailableStateEvent>().Unregister(token);

    internal static void Publish(PortalAvailableStateEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<PortalAvailableStateEvent>().Broadcast(args);
  }

  /// <summary>The arguments of ActivePortalChangeEvent.</summary>
  public class ActivePortalChangeEventArgs : EventArgs
  {
    /// <summary>
    /// Here the URL is ActivePortalURL rather than PortalURL, so code written against the other
    /// arguments cannot read it by the same name.
    /// </summary>
    public ActivePortalChangeEventArgs(SignOn signOn, string activePortalURL, bool isSignedOn)
    {
      SignOn = signOn;
      ActivePortalURL = activePortalURL;
      IsSignedOn = isSignedOn;
    }

    public SignOn SignOn { get; }

    public string ActivePortalURL { get; }

    public bool IsSignedOn { get; }
  }

  /// <summary>Published when another portal becomes the active portal.</summary>
  public sealed class ActivePortalChangeEvent : CompositePresentationEvent<ActivePortalChangeEventArgs>
  {
    private ActivePortalChangeEvent() { }

    public static SubscriptionToken Subscribe(Action<ActivePortalChangeEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<ActivePortalChangeEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<ActivePortalChangeEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ActivePortalChangeEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ActivePortalChangeEvent>().Unregister(token);

    internal static void Publish(ActivePortalChangeEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ActivePortalChangeEvent>().Broadcast(args);
  }

  /// <summary>The arguments of PortalConnectionAddEvent.</summary>
  public class PortalConnectionAddEventArgs : EventArgs
  {
    /// <summary>
    /// Only the add arguments carry a SignOn together with a Uri; the remove and edit arguments
    /// carry no SignOn at all.
    /// </summary>
    public PortalConnectionAddEventArgs(SignOn signOn, Uri portalURL)
    {
      SignOn = signOn;
      PortalURL = portalURL;
    }

    public SignOn SignOn { get; }

    public Uri PortalURL { get; }
  }

  /// <summary>Published when a portal connection is added.</summary>
  public sealed class PortalConnectionAddEvent : CompositePresentationEvent<PortalConnectionAddEventArgs>
  {
    private PortalConnectionAddEvent() { }

    public static SubscriptionToken Subscribe(Action<PortalConnectionAddEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<PortalConnectionAddEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<PortalConnectionAddEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<PortalConnectionAddEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<PortalConnectionAddEvent>().Unregister(token);

    internal static void Publish(PortalConnectionAddEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<PortalConnectionAddEvent>().Broadcast(args);
  }

  /// <summary>The arguments of PortalConnectionRemoveEvent.</summary>
  public class PortalConnectionRemoveEventArgs : EventArgs
  {
    /// <summary>
    /// A removal carries only the Uri; a subscriber that keyed its state by SignOn has nothing else
    /// here to match on.
    /// </summary>
    public PortalConnectionRemoveEventArgs(Uri portalURL)
    {
      PortalURL = portalURL;
    }

    public Uri PortalURL { get; }
  }

  /// <summary>Published when a portal connection is removed.</summary>
  public sealed class PortalConnectionRemoveEvent : CompositePresentationEvent<PortalConnectionRemoveEventArgs>
  {
    private PortalConnectionRemoveEvent() { }

    public static SubscriptionToken Subscribe(Action<PortalConnectionRemoveEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<PortalConnectionRemoveEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<PortalConnectionRemoveEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<PortalConnectionRemoveEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<PortalConnectionRemoveEvent>().Unregister(token);

    internal static void Publish(PortalConnectionRemoveEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<PortalConnectionRemoveEvent>().Broadcast(args);
  }

  /// <summary>The arguments of PortalConnectionEditEvent.</summary>
  public class PortalConnectionEditEventArgs : EventArgs
  {
    /// <summary>
    /// Both the old and the new Uri are kept, so a subscriber can find its entry under the old
    /// address and move it to the new one.
    /// </summary>
    public PortalConnectionEditEventArgs(Uri oldPortalURL, Uri newPortalURL)
    {
      OldPortalURL = oldPortalURL;
      NewPortalURL = newPortalURL;
    }

    public Uri OldPortalURL { get; }

    public Uri NewPortalURL { get; }
  }

  /// <summary>Published when a portal connection's address is changed.</summary>
  public sealed class PortalConnectionEditEvent : CompositePresentationEvent<PortalConnectionEditEventArgs>
  {
    private PortalConnectionEditEvent() { }

    public static SubscriptionToken Subscribe(Action<PortalConnectionEditEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<PortalConnectionEditEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<PortalConnectionEditEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<PortalConnectionEditEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<PortalConnectionEditEvent>().Unregister(token);

    internal static void Publish(PortalConnectionEditEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<PortalConnectionEditEvent>().Broadcast(args);
  }

  /// <summary>The arguments of PortalAliasChangeEvent.</summary>
  public class PortalAliasChangeEventArgs : EventArgs
  {
    /// <summary>
    /// Alias holds the new name as passed; the constructor does not check it, so an empty or null
    /// alias reaches subscribers unchanged.
    /// </summary>
    public PortalAliasChangeEventArgs(SignOn signOn, string portalURL, string alias)
    {
      SignOn = signOn;
      PortalURL = portalURL;
      Alias = alias;
    }

    public SignOn SignOn { get; }

    public string PortalURL { get; }

    public string Alias { get; }
  }

  /// <summary>Published when a portal connection gets another alias.</summary>
  public sealed class PortalAliasChangeEvent : CompositePresentationEvent<PortalAliasChangeEventArgs>
  {
    private PortalAliasChangeEvent() { }

    public static SubscriptionToken Subscribe(Action<PortalAliasChangeEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<PortalAliasChangeEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<PortalAliasChangeEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<PortalAliasChangeEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<PortalAliasChangeEvent>().Unregister(token);

    internal static void Publish(PortalAliasChangeEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<PortalAliasChangeEvent>().Broadcast(args);
  }

  /// <summary>The arguments of PortalPreSignOutEvent: a subscriber that sets Cancel keeps the user signed in.</summary>
  public class PortalPreSignOutEventArgs : CancelEventArgs
  {
    /// <summary>
    /// Cancel starts false, as in CancelEventArgs; the constructor sets only SignOn and PortalURL.
    /// </summary>
    public PortalPreSignOutEventArgs(SignOn signOn, string portalURL)
    {
      SignOn = signOn;
      PortalURL = portalURL;
    }

    public SignOn SignOn { get; }

    public string PortalURL { get; }
  }

  /// <summary>Published before the user signs out of a portal; the subscribers run one after the other.</summary>
  public sealed class PortalPreSignOutEvent : AsyncPresentationEvent<PortalPreSignOutEventArgs>
  {
    private PortalPreSignOutEvent() { }

    /// <summary>
    /// Handlers return a Task, so a subscriber can do asynchronous work, such as asking the user,
    /// before it decides on Cancel.
    /// </summary>
    public static SubscriptionToken Subscribe(Func<PortalPreSignOutEventArgs, Task> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<PortalPreSignOutEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Func<PortalPreSignOutEventArgs, Task> action) => FrameworkApplication.EventAggregator.GetEvent<PortalPreSignOutEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<PortalPreSignOutEvent>().Unregister(token);

    /// <summary>
    /// Returns the task from BroadcastAsync without awaiting it; a publisher that reads Cancel on
    /// its args should do so after awaiting this task, because subscribers may still be running
    /// before then.
    /// </summary>
    internal static Task PublishAsync(PortalPreSignOutEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<PortalPreSignOutEvent>().BroadcastAsync(args);
  }
}
