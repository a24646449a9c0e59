/*
 * Defines the argument types and four aggregator events through which territory design changes and
 * engine operations are announced. Each event class is a thin wrapper over
 * FrameworkApplication.EventAggregator: Subscribe registers an action, Unsubscribe removes it, and
 * the internal Publish broadcasts to every registered action. Each event is fetched by its own
 * class type, so subscribing to one never delivers another, even where two share an argument type.
 * TDOperationEventArgs is built once when an operation starts and again when it finishes, and
 * OperationID is what ties the two together.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.TerritoryDesign.Events
{
  /// <summary>The solution whose levels or territories changed.</summary>
  public class TDSolutionChangedEventArgs : EventArgs
  {
    public TDSolutionChangedEventArgs(TerritoryDesignSolution solution)
    {
      Solution = solution;
    }

    public TerritoryDesignSolution Solution { get; }
  }

  /// <summary>The territories (by OID, on a level) that a reassignment moved to the destination territory.</summary>
  public class TDTerritoriesReassignedEventArgs : TDSolutionChangedEventArgs
  {
    /// <summary>
    /// DestinationTerritoryID is typed object, so a subscriber comparing it with == compares
    /// references of boxed values; Equals is needed to match an ID by value.
    /// </summary>
    public TDTerritoriesReassignedEventArgs(TerritoryDesignSolution solution, IReadOnlyList<int> territoryOIDs, int territoryLevelID, object destinationTerritoryID)
      : base(solution)
    {
      TerritoryOIDs = territoryOIDs;
      TerritoryLevelID = territoryLevelID;
      DestinationTerritoryID = destinationTerritoryID;
    }

    public IReadOnlyList<int> TerritoryOIDs { get; }

    public int TerritoryLevelID { get; }

    public object DestinationTerritoryID { get; }
  }

  /// <summary>An engine operation that starts (with its name, solution, level and parameters) or finishes (with its outcome and result).</summary>
  public class TDOperationEventArgs : EventArgs
  {
    public enum OperationEvent
    {
      Starting,
      Finished
    }

    /// <summary>
    /// This is the Starting form: it carries the name, solution path, level and parameter JSON,
    /// while IsSucceeded and IsCanceled stay false and ResultJSON stays null.
    /// </summary>
    public TDOperationEventArgs(int operationID, string operation, string solutionPath, int territoryLevelID, OperationEvent operationEvent, string operationJSON)
    {
      OperationID = operationID;
      Operation = operation;
      SolutionPath = solutionPath;
      TerritoryLevelID = territoryLevelID;
      Event = operationEvent;
      OperationJSON = operationJSON;
    }

    /// <summary>
    /// This is the Finished form: Operation, SolutionPath and OperationJSON stay null, so a
    /// subscriber must remember the Starting event with the same OperationID to know what finished.
    /// </summary>
    public TDOperationEventArgs(int operationID, OperationEvent operationEvent, bool isSucceeded, bool isCanceled, string resultJSON)
    {
      OperationID = operationID;
      // A level index of 0 is a real level, so -1 is used here to mean that no level is carried.
      TerritoryLevelID = -1;
      Event = operationEvent;
      IsSucceeded = isSucceeded;
      IsCanceled = isCanceled;
      ResultJSON = resultJSON;
    }

    public int OperationID { get; }

    public string Operation { get; }

    public string SolutionPath { get; }

    public int TerritoryLevelID { get; }

    public OperationEvent Event { get; }

    public string OperationJSON { get; }

    public bool IsSucceeded { get; }

    public bool IsCanceled { get; }

    public string ResultJSON { get; }
  }

  /// <summary>Raised when a solution's levels are read again.</summary>
  public sealed class TDSolutionChangedEvent : CompositePresentationEvent<TDSolutionChangedEventArgs>
  {
    /// <summary>
    /// Every Subscribe passes keepSubscriberAlive through unchanged, with false as the default.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<TDSolutionChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<TDSolutionChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Removal is by delegate, so the same delegate instance given to Subscribe must be passed
    /// here; a newly written lambda may not match it.
    /// </summary>
    public static void Unsubscribe(Action<TDSolutionChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<TDSolutionChangedEvent>().Unregister(action);
    }

    /// <summary>
    /// Publish is internal, so only this assembly raises the event, and outside code can only
    /// listen.
    /// </summary>
    internal static void Publish(TDSolutionChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<TDSolutionChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when territories are created in a solution.</summary>
  public sealed class TerritoryCreatedEvent : CompositePresentationEvent<TDSolutionChangedEventArgs>
  {
    /// <summary>
    /// This event uses the same argument type as TDSolutionChangedEvent, but it is a separate
    /// event, so a handler must subscribe to each one it wants.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<TDSolutionChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<TerritoryCreatedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<TDSolutionChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<TerritoryCreatedEvent>().Unregister(action);
    }

    internal static void Publish(TDSolutionChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<TerritoryCreatedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised after territories are reassigned to another territory.</summary>
  public sealed class TerritoriesReassignedEvent : CompositePresentationEvent<TDTerritoriesReassignedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<TDTerritoriesReassignedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<TerritoriesReassignedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<TDTerritoriesReassignedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<TerritoriesReassignedEvent>().Unregister(action);
    }

    /// <summary>
    /// Subscribers receive the moved OIDs, their level ID and the destination in one argument
    /// object.
    /// </summary>
    internal static void Publish(TDTerritoriesReassignedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<TerritoriesReassignedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when the engine starts or finishes a territory design operation.</summary>
  public sealed class TDOperationEvent : CompositePresentationEvent<TDOperationEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<TDOperationEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<TDOperationEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<TDOperationEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<TDOperationEvent>().Unregister(action);
    }

    internal static void Publish(TDOperationEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<TDOperationEvent>().Broadcast(args);
    }
  }
}
