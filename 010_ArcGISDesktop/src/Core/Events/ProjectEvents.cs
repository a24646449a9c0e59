/*
 * Declares the argument classes and the event classes for project, project item, pane and portal
 * notifications, all of them routed through FrameworkApplication.EventAggregator. Each event class
 * has a private constructor and static members: Subscribe returns a SubscriptionToken, Unsubscribe
 * takes either that token or the delegate first registered, and Publish or PublishAsync passes one
 * argument object to every handler. Events derived from CompositePresentationEvent take Action
 * handlers and publish with Broadcast, which returns nothing to wait on. Events derived from
 * AsyncPresentationEvent take handlers that return a Task and publish with BroadcastAsync, whose
 * task lets the publisher wait for the handlers. The three argument classes with a Cancel flag are
 * the ones carried by async events, so a handler can set the flag before the publisher's awaited
 * call returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core.Events
{
  /// <summary>The arguments of the project's open, save and close events.</summary>
  public class ProjectEventArgs : EventArgs
  {
    /// <summary>
    /// The path parameter is optional: when it is omitted or null, ProjectPath falls back to the
    /// project's URI. For example, ProjectEventArgs(p) gives ProjectPath equal to p.URI, while
    /// ProjectEventArgs(p, somePath) keeps somePath. isSavingBackup is false unless the caller asks
    /// for it.
    /// </summary>
    internal ProjectEventArgs(Project project, string projectPath = null, bool isSavingBackup = false)
    {
      Project = project;
      // The null-conditional lets the project itself be null; with a null project and no path,
      // ProjectPath ends up null rather than throwing.
      ProjectPath = projectPath ?? project?.URI;
      IsSavingBackup = isSavingBackup;
    }

    /// <summary>The project the event is about.</summary>
    public Project Project { get; }

    /// <summary>The path the project is opened from or saved to.</summary>
    public string ProjectPath { get; }

    /// <summary>The portal item address of a portal project; empty for a local one.</summary>
    public string ProjectUrl { get; internal set; }

    /// <summary>True while a backup copy of the project is written.</summary>
    public bool IsSavingBackup { get; }

    /// <summary>True when the project is saved under another name.</summary>
    public bool IsSaveAs { get; internal set; }

    /// <summary>False when handlers must not change the project while it is saved.</summary>
    public bool AllowProjectModification { get; internal set; } = true;

    /// <summary>How the opened project came to be: opened from its file or newly created.</summary>
    public ProjectOpenMode ProjectOpenMode { get; internal set; }
  }

  /// <summary>The arguments of ProjectClosingEvent; a handler sets Cancel to keep the project open.</summary>
  public class ProjectClosingEventArgs : System.ComponentModel.CancelEventArgs
  {
    /// <summary>
    /// Cancel comes from CancelEventArgs and starts out false, so the close goes ahead unless some
    /// handler sets it to true.
    /// </summary>
    internal ProjectClosingEventArgs(Project project) { Project = project; }

    /// <summary>
    /// Read-only and set once here; this is the project that is about to close, and a handler may
    /// look at it before deciding whether to cancel.
    /// </summary>
    public Project Project { get; }
  }

  /// <summary>The arguments of ProjectItemsChangedEvent: an item added to or removed from the project.</summary>
  public class ProjectItemsChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Constructor for a change involving one item: it sets ProjectItem and leaves
    /// ProjectItemsCollection null, so handlers have to check which of the two is filled.
    /// </summary>
    internal ProjectItemsChangedEventArgs(NotifyCollectionChangedAction action, Item projectItem, bool isNewItem = false)
    {
      Action = action;
      ProjectItem = projectItem;
      // isNewItem is optional and stays false unless the publisher passes true; no other member of
      // this class sets it.
      IsNewItem = isNewItem;
    }

    /// <summary>
    /// Constructor for a change involving several items: it sets ProjectItemsCollection and leaves
    /// ProjectItem null, the reverse of the single-item constructor.
    /// </summary>
    internal ProjectItemsChangedEventArgs(NotifyCollectionChangedAction action, IEnumerable<Item> projectItems, bool isNewItem = false)
    {
      Action = action;
      // Only the reference is stored and the sequence is not enumerated here, so a lazy sequence
      // is evaluated each time a handler enumerates it.
      ProjectItemsCollection = projectItems;
      IsNewItem = isNewItem;
    }

    /// <summary>
    /// The NotifyCollectionChangedAction value, for example Add or Remove, tells handlers which way
    /// the items went.
    /// </summary>
    public NotifyCollectionChangedAction Action { get; }

    public Item ProjectItem { get; }

    /// <summary>
    /// Null whenever the single-item constructor was used.
    /// </summary>
    public IEnumerable<Item> ProjectItemsCollection { get; }

    /// <summary>
    /// Internal, so subscribers outside this assembly cannot read it; it carries only the value
    /// passed to the constructor.
    /// </summary>
    internal bool IsNewItem { get; }
  }

  /// <summary>The arguments of ProjectItemRemovingEvent; a handler sets Cancel to keep the items.</summary>
  public class ProjectItemRemovingEventArgs : EventArgs
  {
    /// <summary>
    /// Stores the sequence without copying or enumerating it; handlers see the same object the
    /// publisher passed in.
    /// </summary>
    internal ProjectItemRemovingEventArgs(IEnumerable<IProjectItem> projectItems) { ProjectItems = projectItems; }

    /// <summary>
    /// Wraps one item in a one-element array when it implements IProjectItem. Any other item, or
    /// null, fails the pattern match and gives an empty array. For example, passing a folder item
    /// that is not an IProjectItem leaves handlers with zero items to check.
    /// </summary>
    internal ProjectItemRemovingEventArgs(Item projectItem) : this(projectItem is IProjectItem pi ? new[] { pi } : new IProjectItem[0]) { }

    /// <summary>
    /// Never null when built through either constructor shown, because the single-item path
    /// substitutes an empty array.
    /// </summary>
    public IEnumerable<IProjectItem> ProjectItems { get; }

    /// <summary>
    /// This class derives from plain EventArgs, so it declares its own Cancel. It starts false, and
    /// any handler that sets it true leaves it true for the rest, because nothing here resets it.
    /// </summary>
    public bool Cancel { get; set; }
  }

  /// <summary>The arguments of ProjectSaveFromUntitledEvent; a handler sets Cancel to stop the save.</summary>
  public class ProjectSaveFromUntitledEventArgs : EventArgs
  {
    /// <summary>
    /// Same pattern as ProjectItemRemovingEventArgs: declared here, false by default, and set by a
    /// handler to stop the first save of an untitled project.
    /// </summary>
    public bool Cancel { get; set; }
  }

  /// <summary>The arguments of ProjectHomeFolderChangedEvent.</summary>
  public class ProjectHomeFolderChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Both paths are stored as given, so a handler can compare the old home folder with the new
    /// one.
    /// </summary>
    internal ProjectHomeFolderChangedEventArgs(string oldHomeFolderPath, string newHomeFolderPath)
    {
      OldHomeFolderPath = oldHomeFolderPath;
      NewHomeFolderPath = newHomeFolderPath;
    }

    public string OldHomeFolderPath { get; }

    public string NewHomeFolderPath { get; }
  }

  /// <summary>The arguments of PortalProjectUpdateEvent.</summary>
  public class PortalProjectUpdateEventArgs : EventArgs
  {
    /// <summary>
    /// A single flag carries both phases of the update, so the same event and argument type serve
    /// the start and the end.
    /// </summary>
    internal PortalProjectUpdateEventArgs(bool isUpdating) { IsUpdating = isUpdating; }

    public bool IsUpdating { get; }
  }

  /// <summary>The arguments of ProProjectSavingStripCredentialsEvent.</summary>
  public class ProProjectStripCredentialsEventArgs : EventArgs
  {
    /// <summary>
    /// The project is identified by an integer id rather than a Project object, so handlers match
    /// it against the id of the project they hold.
    /// </summary>
    internal ProProjectStripCredentialsEventArgs(int projectID) { ProjectID = projectID; }

    public int ProjectID { get; }
  }

  /// <summary>The arguments of ProjectWindowSelectedItemsChangedEvent.</summary>
  public class ProjectWindowSelectedItemsChangedEventArgs : EventArgs
  {
    /// <summary>
    /// The property has the same name as its type; handlers read the window's selection from it.
    /// </summary>
    internal ProjectWindowSelectedItemsChangedEventArgs(IProjectWindow projectWindow) { IProjectWindow = projectWindow; }

    public IProjectWindow IProjectWindow { get; }
  }

  /// <summary>The arguments of ActivePaneInitializedEvent.</summary>
  public class ActivePaneInitializedEventArgs : EventArgs
  {
  }

  /// <summary>The arguments of PaneContentsReadyEvent: the pane whose contents are ready.</summary>
  public class PaneContentsReadyEventArgs : EventArgs
  {
    /// <summary>
    /// The constructor is public, unlike most argument classes here, which matches the public
    /// Publish of PaneContentsReadyEvent, so pane code outside this assembly can build and raise
    /// it.
    /// </summary>
    public PaneContentsReadyEventArgs(Pane pane) { Pane = pane; }

    public Pane Pane { get; }
  }

  /// <summary>The arguments of ActivePortalChangedEvent.</summary>
  public class ActivePortalChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Holds the portal that became active, as given by the publisher.
    /// </summary>
    internal ActivePortalChangedEventArgs(ArcGISPortal activePortal) { ActivePortal = activePortal; }

    public ArcGISPortal ActivePortal { get; }
  }

  /// <summary>The arguments of ArcGISPortalAddedEvent.</summary>
  public class ArcGISPortalAddedEventArgs : EventArgs
  {
    /// <summary>
    /// The newly added portal is passed as an ArcGISPortal object.
    /// </summary>
    internal ArcGISPortalAddedEventArgs(ArcGISPortal portal) { Portal = portal; }

    public ArcGISPortal Portal { get; }
  }

  /// <summary>The arguments of ArcGISPortalRemovedEvent.</summary>
  public class ArcGISPortalRemovedEventArgs : EventArgs
  {
    /// <summary>
    /// A removed portal is identified only by its Uri rather than by an ArcGISPortal object, so
    /// handlers match on the address.
    /// </summary>
    internal ArcGISPortalRemovedEventArgs(Uri portalUri) { PortalUri = portalUri; }

    public Uri PortalUri { get; }
  }

  /// <summary>The arguments of PortalSignOnChangedEvent.</summary>
  public class PortalSignOnChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Pairs the portal with the new sign-on state; IsSignedOn false means the user signed out of
    /// that portal.
    /// </summary>
    internal PortalSignOnChangedEventArgs(ArcGISPortal portal, bool isSignedOn)
    {
      Portal = portal;
      IsSignedOn = isSignedOn;
    }

    public ArcGISPortal Portal { get; }

    public bool IsSignedOn { get; }
  }

  /// <summary>Published when a project has been opened.</summary>
  public sealed class ProjectOpenedEvent : CompositePresentationEvent<ProjectEventArgs>
  {
    /// <summary>
    /// The private constructor stops other code from creating instances; every static member below
    /// reaches the instance that GetEvent returns from the aggregator.
    /// </summary>
    private ProjectOpenedEvent() { }
    /// <summary>
    /// keepSubscriberAlive defaults to false and is handed to Register unchanged; keep the returned
    /// token to unsubscribe later by token.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<ProjectEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectOpenedEvent>().Register(action, keepSubscriberAlive);
    /// <summary>
    /// Removes a handler by the same delegate that was registered; with a lambda this needs the
    /// same delegate instance that was subscribed.
    /// </summary>
    public static void Unsubscribe(Action<ProjectEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectOpenedEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectOpenedEvent>().Unregister(token);
    /// <summary>
    /// Internal, so only this assembly raises the event; Broadcast returns void, so the caller does
    /// not wait on any handler task.
    /// </summary>
    internal static void Publish(ProjectEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectOpenedEvent>().Broadcast(args);
  }

  /// <summary>Published when a project has been opened; the opening waits for the handlers.</summary>
  public sealed class ProjectOpenedAsyncEvent : AsyncPresentationEvent<ProjectEventArgs>
  {
    private ProjectOpenedAsyncEvent() { }
    /// <summary>
    /// Handlers return a Task, and BroadcastAsync collects them, so long-running work in a handler
    /// holds up the opening.
    /// </summary>
    public static SubscriptionToken Subscribe(Func<ProjectEventArgs, Task> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectOpenedAsyncEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Func<ProjectEventArgs, Task> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectOpenedAsyncEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectOpenedAsyncEvent>().Unregister(token);
    /// <summary>
    /// Returns the task from BroadcastAsync; a publisher that awaits it continues only after the
    /// handlers' tasks have run.
    /// </summary>
    internal static Task PublishAsync(ProjectEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectOpenedAsyncEvent>().BroadcastAsync(args);
  }

  /// <summary>Published before a project is saved; the save waits for the handlers.</summary>
  public sealed class ProjectSavingEvent : AsyncPresentationEvent<ProjectEventArgs>
  {
    private ProjectSavingEvent() { }
    /// <summary>
    /// Handlers of this event receive ProjectEventArgs, including IsSaveAs, IsSavingBackup and
    /// AllowProjectModification, which tell them what kind of save this is and whether they may
    /// change the project.
    /// </summary>
    public static SubscriptionToken Subscribe(Func<ProjectEventArgs, Task> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectSavingEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Func<ProjectEventArgs, Task> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectSavingEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectSavingEvent>().Unregister(token);
    /// <summary>
    /// The save can wait on this task, so handlers can finish their own work on the project before
    /// it is written.
    /// </summary>
    internal static Task PublishAsync(ProjectEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectSavingEvent>().BroadcastAsync(args);
  }

  /// <summary>Published after a project has been saved.</summary>
  public sealed class ProjectSavedEvent : CompositePresentationEvent<ProjectEventArgs>
  {
    private ProjectSavedEvent() { }
    /// <summary>
    /// Subscribers get the same ProjectEventArgs shape as the saving event, but they are called
    /// with Broadcast after the save, and nothing they return is waited on.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<ProjectEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectSavedEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<ProjectEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectSavedEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectSavedEvent>().Unregister(token);
    internal static void Publish(ProjectEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectSavedEvent>().Broadcast(args);
  }

  /// <summary>Published before a project closes; a handler may cancel the close.</summary>
  public sealed class ProjectClosingEvent : AsyncPresentationEvent<ProjectClosingEventArgs>
  {
    private ProjectClosingEvent() { }
    /// <summary>
    /// The handler is asynchronous so that it can, for example, ask the user before setting Cancel
    /// on the shared ProjectClosingEventArgs.
    /// </summary>
    public static SubscriptionToken Subscribe(Func<ProjectClosingEventArgs, Task> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectClosingEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Func<ProjectClosingEventArgs, Task> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectClosingEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectClosingEvent>().Unregister(token);
    /// <summary>
    /// After awaiting this task the publisher can read Cancel from args; all handlers receive the
    /// same argument object.
    /// </summary>
    internal static Task PublishAsync(ProjectClosingEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectClosingEvent>().BroadcastAsync(args);
  }

  /// <summary>Published after a project has closed.</summary>
  public sealed class ProjectClosedEvent : CompositePresentationEvent<ProjectEventArgs>
  {
    private ProjectClosedEvent() { }
    public static SubscriptionToken Subscribe(Action<ProjectEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectClosedEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<ProjectEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectClosedEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectClosedEvent>().Unregister(token);
    /// <summary>
    /// Broadcast after the project has closed, with ProjectEventArgs; nothing here stops the close
    /// at this point.
    /// </summary>
    internal static void Publish(ProjectEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectClosedEvent>().Broadcast(args);
  }

  /// <summary>Published when a handler of ProjectClosingEvent cancelled the close.</summary>
  public sealed class ProjectCloseCanceledEvent : CompositePresentationEvent<ProjectEventArgs>
  {
    private ProjectCloseCanceledEvent() { }
    public static SubscriptionToken Subscribe(Action<ProjectEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectCloseCanceledEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<ProjectEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectCloseCanceledEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectCloseCanceledEvent>().Unregister(token);
    /// <summary>
    /// Raised when a ProjectClosingEvent handler cancelled the close; it carries ProjectEventArgs
    /// rather than the closing arguments.
    /// </summary>
    internal static void Publish(ProjectEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectCloseCanceledEvent>().Broadcast(args);
  }

  /// <summary>Published when items are added to or removed from the project.</summary>
  public sealed class ProjectItemsChangedEvent : CompositePresentationEvent<ProjectItemsChangedEventArgs>
  {
    private ProjectItemsChangedEvent() { }
    /// <summary>
    /// Handlers receive ProjectItemsChangedEventArgs, where one item or a collection is set
    /// depending on the constructor the publisher used.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<ProjectItemsChangedEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectItemsChangedEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<ProjectItemsChangedEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectItemsChangedEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectItemsChangedEvent>().Unregister(token);
    /// <summary>
    /// Synchronous Broadcast; a handler cannot cancel the change through this event.
    /// </summary>
    internal static void Publish(ProjectItemsChangedEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectItemsChangedEvent>().Broadcast(args);
  }

  /// <summary>Published before items are removed from the project; a handler may cancel the removal.</summary>
  public sealed class ProjectItemRemovingEvent : AsyncPresentationEvent<ProjectItemRemovingEventArgs>
  {
    private ProjectItemRemovingEvent() { }
    /// <summary>
    /// Async handlers that can veto the removal by setting ProjectItemRemovingEventArgs.Cancel.
    /// </summary>
    public static SubscriptionToken Subscribe(Func<ProjectItemRemovingEventArgs, Task> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectItemRemovingEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Func<ProjectItemRemovingEventArgs, Task> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectItemRemovingEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectItemRemovingEvent>().Unregister(token);
    /// <summary>
    /// The returned task lets the removal wait for every handler before the Cancel flag is read.
    /// </summary>
    internal static Task PublishAsync(ProjectItemRemovingEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectItemRemovingEvent>().BroadcastAsync(args);
  }

  /// <summary>Published before an untitled project is saved for the first time; a handler may cancel the save.</summary>
  public sealed class ProjectSaveFromUntitledEvent : AsyncPresentationEvent<ProjectSaveFromUntitledEventArgs>
  {
    private ProjectSaveFromUntitledEvent() { }
    /// <summary>
    /// Handlers get ProjectSaveFromUntitledEventArgs, whose only member is the Cancel flag.
    /// </summary>
    public static SubscriptionToken Subscribe(Func<ProjectSaveFromUntitledEventArgs, Task> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectSaveFromUntitledEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Func<ProjectSaveFromUntitledEventArgs, Task> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectSaveFromUntitledEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectSaveFromUntitledEvent>().Unregister(token);
    /// <summary>Calls the subscribers one after the other and waits for them, so that one may cancel the save.</summary>
    internal static Task PublishAsync(ProjectSaveFromUntitledEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectSaveFromUntitledEvent>().BroadcastAsync(args);
  }

  /// <summary>Published when the project's home folder changes.</summary>
  public sealed class ProjectHomeFolderChangedEvent : CompositePresentationEvent<ProjectHomeFolderChangedEventArgs>
  {
    private ProjectHomeFolderChangedEvent() { }
    public static SubscriptionToken Subscribe(Action<ProjectHomeFolderChangedEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProjectHomeFolderChangedEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<ProjectHomeFolderChangedEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ProjectHomeFolderChangedEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProjectHomeFolderChangedEvent>().Unregister(token);
    /// <summary>
    /// Handlers receive the old and the new home folder path together in one argument object.
    /// </summary>
    internal static void Publish(ProjectHomeFolderChangedEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProjectHomeFolderChangedEvent>().Broadcast(args);
  }

  /// <summary>Published when a portal project starts or ends updating from the portal.</summary>
  public sealed class PortalProjectUpdateEvent : CompositePresentationEvent<PortalProjectUpdateEventArgs>
  {
    private PortalProjectUpdateEvent() { }
    public static SubscriptionToken Subscribe(Action<PortalProjectUpdateEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<PortalProjectUpdateEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<PortalProjectUpdateEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<PortalProjectUpdateEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<PortalProjectUpdateEvent>().Unregister(token);
    /// <summary>
    /// Published through Broadcast; the IsUpdating value in the arguments tells handlers which
    /// phase they are seeing.
    /// </summary>
    internal static void Publish(PortalProjectUpdateEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<PortalProjectUpdateEvent>().Broadcast(args);
  }

  /// <summary>Published while a project is saved, so that the parts strip the credentials they store in it.</summary>
  public sealed class ProProjectSavingStripCredentialsEvent : CompositePresentationEvent<ProProjectStripCredentialsEventArgs>
  {
    private ProProjectSavingStripCredentialsEvent() { }
    /// <summary>
    /// Subscribers receive only the project id in ProProjectStripCredentialsEventArgs.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<ProProjectStripCredentialsEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ProProjectSavingStripCredentialsEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<ProProjectStripCredentialsEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ProProjectSavingStripCredentialsEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ProProjectSavingStripCredentialsEvent>().Unregister(token);
    /// <summary>
    /// Broadcast is synchronous, so the handlers have run by the time this call returns.
    /// </summary>
    internal static void Publish(ProProjectStripCredentialsEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ProProjectSavingStripCredentialsEvent>().Broadcast(args);
  }

  /// <summary>Published by a pane when it has become active and set up its contents.</summary>
  public sealed class ActivePaneInitializedEvent : CompositePresentationEvent<ActivePaneInitializedEventArgs>
  {
    private ActivePaneInitializedEvent() { }
    public static SubscriptionToken Subscribe(Action<ActivePaneInitializedEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ActivePaneInitializedEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<ActivePaneInitializedEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ActivePaneInitializedEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ActivePaneInitializedEvent>().Unregister(token);
    /// <summary>
    /// Public, unlike most Publish methods in this file, so code in other assemblies can raise it;
    /// the argument type carries no data.
    /// </summary>
    public static void Publish(ActivePaneInitializedEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ActivePaneInitializedEvent>().Broadcast(args);
  }

  /// <summary>Published by a pane when its contents are ready to be shown in the contents pane.</summary>
  public sealed class PaneContentsReadyEvent : CompositePresentationEvent<PaneContentsReadyEventArgs>
  {
    private PaneContentsReadyEvent() { }
    public static SubscriptionToken Subscribe(Action<PaneContentsReadyEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<PaneContentsReadyEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<PaneContentsReadyEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<PaneContentsReadyEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<PaneContentsReadyEvent>().Unregister(token);
    /// <summary>
    /// Public like the pane-activation event; the PaneContentsReadyEventArgs names the pane whose
    /// contents are ready.
    /// </summary>
    public static void Publish(PaneContentsReadyEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<PaneContentsReadyEvent>().Broadcast(args);
  }

  /// <summary>Published when another portal becomes the active portal.</summary>
  public sealed class ActivePortalChangedEvent : CompositePresentationEvent<ActivePortalChangedEventArgs>
  {
    private ActivePortalChangedEvent() { }
    public static SubscriptionToken Subscribe(Action<ActivePortalChangedEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ActivePortalChangedEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<ActivePortalChangedEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ActivePortalChangedEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ActivePortalChangedEvent>().Unregister(token);
    /// <summary>
    /// Internal; the new active portal travels in ActivePortalChangedEventArgs.ActivePortal.
    /// </summary>
    internal static void Publish(ActivePortalChangedEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ActivePortalChangedEvent>().Broadcast(args);
  }

  /// <summary>Published when a portal is added to the portal connections.</summary>
  public sealed class ArcGISPortalAddedEvent : CompositePresentationEvent<ArcGISPortalAddedEventArgs>
  {
    private ArcGISPortalAddedEvent() { }
    public static SubscriptionToken Subscribe(Action<ArcGISPortalAddedEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ArcGISPortalAddedEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<ArcGISPortalAddedEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ArcGISPortalAddedEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ArcGISPortalAddedEvent>().Unregister(token);
    /// <summary>
    /// Internal; handlers receive the added ArcGISPortal.
    /// </summary>
    internal static void Publish(ArcGISPortalAddedEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ArcGISPortalAddedEvent>().Broadcast(args);
  }

  /// <summary>Published when a portal is removed from the portal connections.</summary>
  public sealed class ArcGISPortalRemovedEvent : CompositePresentationEvent<ArcGISPortalRemovedEventArgs>
  {
    private ArcGISPortalRemovedEvent() { }
    public static SubscriptionToken Subscribe(Action<ArcGISPortalRemovedEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<ArcGISPortalRemovedEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<ArcGISPortalRemovedEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<ArcGISPortalRemovedEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<ArcGISPortalRemovedEvent>().Unregister(token);
    /// <summary>
    /// Internal; handlers receive only the removed portal's Uri.
    /// </summary>
    internal static void Publish(ArcGISPortalRemovedEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<ArcGISPortalRemovedEvent>().Broadcast(args);
  }

  /// <summary>Published when the user signs in to or out of a portal.</summary>
  public sealed class PortalSignOnChangedEvent : CompositePresentationEvent<PortalSignOnChangedEventArgs>
  {
    private PortalSignOnChangedEvent() { }
    public static SubscriptionToken Subscribe(Action<PortalSignOnChangedEventArgs> action, bool keepSubscriberAlive = false) => FrameworkApplication.EventAggregator.GetEvent<PortalSignOnChangedEvent>().Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<PortalSignOnChangedEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<PortalSignOnChangedEvent>().Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<PortalSignOnChangedEvent>().Unregister(token);
    /// <summary>
    /// Internal; one publication covers both sign-in and sign-out, told apart by IsSignedOn.
    /// </summary>
    internal static void Publish(PortalSignOnChangedEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<PortalSignOnChangedEvent>().Broadcast(args);
  }
}
