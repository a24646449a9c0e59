/*
 * Event types with which an investigation view and its search panel announce readiness and
 * selection changes, ask for a search, a query, or opening and resetting the search, and report
 * query definition and search mode changes. Every event class wraps the one instance
 * FrameworkApplication.EventAggregator holds for its type in static Subscribe, Unsubscribe and
 * Publish methods. All but SPM_SearchModeChangingEvent take plain Action subscribers and return
 * nothing from Publish. That one broadcasts in order to async subscribers and returns a Task, so a
 * caller can await every subscriber. The argument classes are filled in their constructors and
 * have no setters.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.KnowledgeGraph;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The investigation view that became ready or whose selection changed.
  /// </summary>
  public class InvestigationChangedEventArgs : EventArgs
  {
    /// <summary>
    /// The view is stored as given, with no null check; subscribers receive whatever was passed.
    /// </summary>
    public InvestigationChangedEventArgs(KnowledgeGraphViewVM investigation)
    {
      Investigation = investigation;
    }

    public KnowledgeGraphViewVM Investigation { get; }
  }

  /// <summary>
  /// An investigation view has run its first query and is ready.
  /// </summary>
  public class InvestigationReadyEvent : CompositePresentationEvent<InvestigationChangedEventArgs>
  {
    /// <summary>
    /// keepSubscriberAlive goes straight to Register, which also supplies the returned token.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<InvestigationChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<InvestigationReadyEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unregister matches by the delegate and not by the token Subscribe returned, so the caller
    /// keeps the delegate it subscribed.
    /// </summary>
    public static void Unsubscribe(Action<InvestigationChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<InvestigationReadyEvent>().Unregister(action);
    }

    /// <summary>
    /// Publish returns nothing to await and reports no result from the subscribers.
    /// </summary>
    public static void Publish(InvestigationChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<InvestigationReadyEvent>().Broadcast(args);
    }
  }

  /// <summary>
  /// The selection of an investigation view changed.
  /// </summary>
  public class InvestigationSelectionChangedEvent : CompositePresentationEvent<InvestigationChangedEventArgs>
  {
    /// <summary>
    /// Shares InvestigationChangedEventArgs with the ready event, so a subscriber tells the two
    /// apart only by the event type it subscribed to.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<InvestigationChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<InvestigationSelectionChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<InvestigationChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<InvestigationSelectionChangedEvent>().Unregister(action);
    }

    public static void Publish(InvestigationChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<InvestigationSelectionChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>
  /// An investigation view is asked to run a search.
  /// </summary>
  public class InvestigationExecuteSearchRequestArgs : EventArgs
  {
    /// <summary>
    /// Both arguments are stored as given; the search definition reaches subscribers as the same
    /// object.
    /// </summary>
    public InvestigationExecuteSearchRequestArgs(KnowledgeGraphViewVM investigation, CIMKnowledgeGraphSearchDefinition searchDef)
    {
      Investigation = investigation;
      SearchDef = searchDef;
    }

    public KnowledgeGraphViewVM Investigation { get; }

    public CIMKnowledgeGraphSearchDefinition SearchDef { get; }
  }

  public class InvestigationExecuteSearchRequest : CompositePresentationEvent<InvestigationExecuteSearchRequestArgs>
  {
    public static SubscriptionToken Subscribe(Action<InvestigationExecuteSearchRequestArgs> action, bool keepSubscriberAlive = false)
    {
      // GetEvent with this type returns the aggregator's instance for it, so every Subscribe,
      // Unsubscribe and Publish of this class meet on one object.
      return FrameworkApplication.EventAggregator.GetEvent<InvestigationExecuteSearchRequest>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<InvestigationExecuteSearchRequestArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<InvestigationExecuteSearchRequest>().Unregister(action);
    }

    public static void Publish(InvestigationExecuteSearchRequestArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<InvestigationExecuteSearchRequest>().Broadcast(args);
    }
  }

  /// <summary>
  /// An investigation view is asked to run a query, from where the request came.
  /// </summary>
  public class InvestigationExecuteQueryRequestArgs : EventArgs
  {
    /// <summary>
    /// The query definition, the view and where the request came from are stored as given, with no
    /// checks.
    /// </summary>
    public InvestigationExecuteQueryRequestArgs(KnowledgeGraphViewVM investigation, CIMKnowledgeGraphQueryDefinition queryDef, ExecuteQuerySource executeQuerySource)
    {
      Investigation = investigation;
      QueryDef = queryDef;
      ExecuteQuerySource = executeQuerySource;
    }

    public KnowledgeGraphViewVM Investigation { get; }

    public CIMKnowledgeGraphQueryDefinition QueryDef { get; }

    public ExecuteQuerySource ExecuteQuerySource { get; }
  }

  /// <summary>
  /// Subscribers receive the args object itself, so they share its query definition object with the
  /// caller.
  /// </summary>
  public class InvestigationExecuteQueryRequest : CompositePresentationEvent<InvestigationExecuteQueryRequestArgs>
  {
    public static SubscriptionToken Subscribe(Action<InvestigationExecuteQueryRequestArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<InvestigationExecuteQueryRequest>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<InvestigationExecuteQueryRequestArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<InvestigationExecuteQueryRequest>().Unregister(action);
    }

    public static void Publish(InvestigationExecuteQueryRequestArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<InvestigationExecuteQueryRequest>().Broadcast(args);
    }
  }

  /// <summary>
  /// The search panel of an investigation view changed, reset or is resetting its query
  /// definition.
  /// </summary>
  public class SPM_QueryDefinitionEventArgs : EventArgs
  {
    /// <summary>
    /// One args class serves the changed, reset and resetting events below.
    /// </summary>
    public SPM_QueryDefinitionEventArgs(KnowledgeGraphViewVM investigation)
    {
      Investigation = investigation;
    }

    public KnowledgeGraphViewVM Investigation { get; }

    /// <summary>The investigation view whose search panel raised the event.</summary>
    public KnowledgeGraphViewVM PaneSource => Investigation;
  }

  /// <summary>
  /// Changed, reset and resetting are separate event types with the same args, so a subscriber to
  /// one never receives the others.
  /// </summary>
  public class SPM_QueryDefinitionChangedEvent : CompositePresentationEvent<SPM_QueryDefinitionEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<SPM_QueryDefinitionEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SPM_QueryDefinitionChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<SPM_QueryDefinitionEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<SPM_QueryDefinitionChangedEvent>().Unregister(action);
    }

    public static void Publish(SPM_QueryDefinitionEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<SPM_QueryDefinitionChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>
  /// Same pattern as the changed event; only the event type tells a reset apart.
  /// </summary>
  public class SPM_QueryDefinitionResetEvent : CompositePresentationEvent<SPM_QueryDefinitionEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<SPM_QueryDefinitionEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SPM_QueryDefinitionResetEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<SPM_QueryDefinitionEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<SPM_QueryDefinitionResetEvent>().Unregister(action);
    }

    public static void Publish(SPM_QueryDefinitionEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<SPM_QueryDefinitionResetEvent>().Broadcast(args);
    }
  }

  /// <summary>
  /// Same pattern again; the args carry only the view whose search panel raised it.
  /// </summary>
  public class SPM_QueryDefinitionResettingEvent : CompositePresentationEvent<SPM_QueryDefinitionEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<SPM_QueryDefinitionEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SPM_QueryDefinitionResettingEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<SPM_QueryDefinitionEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<SPM_QueryDefinitionResettingEvent>().Unregister(action);
    }

    public static void Publish(SPM_QueryDefinitionEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<SPM_QueryDefinitionResettingEvent>().Broadcast(args);
    }
  }

  /// <summary>
  /// The search panel of an investigation view changes (or changed) from one search mode to
  /// another.
  /// </summary>
  public class SPM_SearchModeChangeEventArgs : EventArgs
  {
    /// <summary>
    /// One args type serves both the changing and the changed event; it carries the mode left and
    /// the mode entered.
    /// </summary>
    public SPM_SearchModeChangeEventArgs(KnowledgeGraphViewVM investigation, InvestigationSearchMode fromMode, InvestigationSearchMode toMode)
    {
      Investigation = investigation;
      FromMode = fromMode;
      ToMode = toMode;
    }

    public KnowledgeGraphViewVM Investigation { get; }

    public InvestigationSearchMode FromMode { get; }

    public InvestigationSearchMode ToMode { get; }

    /// <summary>The investigation view whose search panel raised the event.</summary>
    public KnowledgeGraphViewVM PaneSource => Investigation;
  }

  /// <summary>
  /// Before the search mode changes; the subscribers are awaited one after the other.
  /// </summary>
  public class SPM_SearchModeChangingEvent : SequentialAsyncPresentationEvent<SPM_SearchModeChangeEventArgs>
  {
    /// <summary>
    /// Subscribers return a Task; one that does synchronous work returns a completed Task.
    /// </summary>
    public static SubscriptionToken Subscribe(Func<SPM_SearchModeChangeEventArgs, Task> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SPM_SearchModeChangingEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Func<SPM_SearchModeChangeEventArgs, Task> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<SPM_SearchModeChangingEvent>().Unregister(action);
    }

    /// <summary>
    /// Returns the Task of BroadcastSequentialAsync; awaiting it waits for all subscribers, while a
    /// caller that does not await moves on before they finish.
    /// </summary>
    public static Task Publish(SPM_SearchModeChangeEventArgs args)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SPM_SearchModeChangingEvent>().BroadcastSequentialAsync(args);
    }
  }

  /// <summary>
  /// The changed event is synchronous: plain Action subscribers and a Publish that returns nothing.
  /// </summary>
  public class SPM_SearchModeChangedEvent : CompositePresentationEvent<SPM_SearchModeChangeEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<SPM_SearchModeChangeEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SPM_SearchModeChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unregister takes the same Action that was subscribed.
    /// </summary>
    public static void Unsubscribe(Action<SPM_SearchModeChangeEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<SPM_SearchModeChangedEvent>().Unregister(action);
    }

    public static void Publish(SPM_SearchModeChangeEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<SPM_SearchModeChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>
  /// The value of the show-domains setting that an investigation view changed, with the view.
  /// </summary>
  public class ShowDomainsUpdatedEventValueDataHolder
  {
    /// <summary>
    /// The setting and the view are stored together, so a subscriber can tell which view's setting
    /// changed.
    /// </summary>
    public ShowDomainsUpdatedEventValueDataHolder(bool showDomainCodeDescription, KnowledgeGraphViewVM associatedInvestigationView)
    {
      ShowDomainCodeDescription = showDomainCodeDescription;
      AssociatedInvestigationView = associatedInvestigationView;
    }

    public bool ShowDomainCodeDescription { get; }

    public KnowledgeGraphViewVM AssociatedInvestigationView { get; }
  }
  /// <summary>
  /// The search of the active investigation view is asked to open (the module publishes it, the views open their search).
  /// </summary>
  public class OpenSearchRequestedEvent : CompositePresentationEvent<EventArgs>
  {
    /// <summary>
    /// The args are plain EventArgs with nothing beyond the base type; the event type itself is the
    /// message.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<OpenSearchRequestedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<EventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<OpenSearchRequestedEvent>().Unregister(action);
    }

    /// <summary>
    /// Any EventArgs instance may be passed; EventArgs.Empty holds everything the base type holds.
    /// </summary>
    public static void Publish(EventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<OpenSearchRequestedEvent>().Broadcast(args);
    }
  }

  /// <summary>
  /// The investigation view's contents were refreshed and the search panels are asked to reset
  /// their search (the view publishes it, the search panels reset).
  /// </summary>
  public class ResetSearchRequestedEvent : CompositePresentationEvent<EventArgs>
  {
    /// <summary>
    /// Like the open request, only the event type carries meaning; the args hold nothing of their
    /// own.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ResetSearchRequestedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<EventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ResetSearchRequestedEvent>().Unregister(action);
    }

    public static void Publish(EventArgs args)
    {
      // Broadcast returns nothing, so the caller gets no sign of whether any search panel reset.
      FrameworkApplication.EventAggregator.GetEvent<ResetSearchRequestedEvent>().Broadcast(args);
    }
  }
}
