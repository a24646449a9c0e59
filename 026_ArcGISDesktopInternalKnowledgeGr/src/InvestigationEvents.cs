using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// What happened to an investigation (or what its subscribers are asked to do).
  /// </summary>
  public enum InvestigationEventAction
  {
    Adding,
    Added,
    Opened,
    Removing,
    Removed,
    Rename,
    Refresh,
    ForcedRefresh,
    ForcedRefresh_Relay,
    SetDataSource,
    SetDataSource_Relay,
    SetDataSourceCompleteProjectItem,
    LoadTableProcessCompleted,
    UpdateSymbology,
    SymbologyUpdated,
    UpdateDisplayExpression,
    DisplayExpressionUpdated,
    UpdatePropertyInfos,
    PropertyInfosUpdated,
    ShowDomainsUpdated,
    Updated = 4020
  }

  /// <summary>
  /// An investigation (by its CIM path), the action and the value the action goes with.
  /// </summary>
  public class InvestigationEventArgs : EventArgs
  {
    public InvestigationEventArgs(string investigationPath, object eventValue, InvestigationEventAction investigationEventAction)
    {
      InvestigationPath = investigationPath;
      EventValue = eventValue;
      InvestigationEventAction = investigationEventAction;
    }

    public string InvestigationPath { get; }

    public object EventValue { get; }

    public InvestigationEventAction InvestigationEventAction { get; }

    /// <summary>The investigation the event is about, for the handlers that read it as a map (its URI) or a target (its CIM path).</summary>
    public InvestigationEventTarget Map => new InvestigationEventTarget(InvestigationPath);

    public InvestigationEventTarget Target => Map;
  }

  /// <summary>An investigation named by its path: URI and CimPath are both that path.</summary>
  public sealed class InvestigationEventTarget
  {
    public InvestigationEventTarget(string path) => URI = path;

    public string URI { get; }

    public string CimPath => URI;
  }

  /// <summary>
  /// Investigation events; subscribers are awaited one after the other.
  /// </summary>
  public class InvestigationEvent : SequentialAsyncPresentationEvent<InvestigationEventArgs>
  {
    public static SubscriptionToken Subscribe(Func<InvestigationEventArgs, Task> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<InvestigationEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Func<InvestigationEventArgs, Task> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<InvestigationEvent>().Unregister(action);
    }

    public static Task PublishAsync(InvestigationEventArgs args)
    {
      return FrameworkApplication.EventAggregator.GetEvent<InvestigationEvent>().BroadcastSequentialAsync(args);
    }
  }

  /// <summary>
  /// Query definitions of an investigation were added, updated, renamed or deleted.
  /// </summary>
  public class QueryDefinitionChangedEventArgs : EventArgs
  {
    public QueryDefinitionChangedEventArgs(string source, CRUDOperation operation, params CIMKnowledgeGraphQueryDefinition[] targettedItems)
    {
      Source = source;
      Operation = operation;
      TargettedItems = targettedItems;
    }

    public string Source { get; }

    public CRUDOperation Operation { get; }

    public CIMKnowledgeGraphQueryDefinition[] TargettedItems { get; }
  }

  /// <summary>
  /// Query definition changes; the subscribers are awaited one after the other.
  /// </summary>
  public class QueryDefinitionChangedEvent : SequentialAsyncPresentationEvent<QueryDefinitionChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Func<QueryDefinitionChangedEventArgs, Task> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<QueryDefinitionChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// A subscriber that does its work at once; it stays subscribed for the application's life.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<QueryDefinitionChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return Subscribe(args =>
      {
        action(args);
        return Task.CompletedTask;
      }, true);
    }

    public static void Unsubscribe(Func<QueryDefinitionChangedEventArgs, Task> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<QueryDefinitionChangedEvent>().Unregister(action);
    }

    public static Task Publish(QueryDefinitionChangedEventArgs args)
    {
      return FrameworkApplication.EventAggregator.GetEvent<QueryDefinitionChangedEvent>().BroadcastSequentialAsync(args);
    }
  }

  /// <summary>
  /// Filtered find paths configurations of an investigation were added, updated or deleted.
  /// </summary>
  public class FilteredFindPathsConfigurationChangedEventArgs : EventArgs
  {
    public FilteredFindPathsConfigurationChangedEventArgs(string source, CRUDOperation operation, params string[] targetItems)
    {
      Source = source;
      Operation = operation;
      TargetItems = targetItems;
    }

    public string Source { get; }

    public CRUDOperation Operation { get; }

    public string[] TargetItems { get; }
  }

  public class FilteredFindPathsConfigurationChangedEvent : CompositePresentationEvent<FilteredFindPathsConfigurationChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<FilteredFindPathsConfigurationChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<FilteredFindPathsConfigurationChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<FilteredFindPathsConfigurationChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<FilteredFindPathsConfigurationChangedEvent>().Unregister(action);
    }

    public static void Publish(FilteredFindPathsConfigurationChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<FilteredFindPathsConfigurationChangedEvent>().Broadcast(args);
    }
  }
}
