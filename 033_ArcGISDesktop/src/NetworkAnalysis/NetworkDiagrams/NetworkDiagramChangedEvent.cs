/*
 * Carries diagram change notices through the application's event aggregator. The public Publish
 * overloads turn no diagram, one identifier, one diagram or several diagrams into a sequence of
 * identifiers. The private overload wraps that sequence in Args and broadcasts it to the actions
 * registered by Subscribe, which Unsubscribe removes by token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  /// <summary>
  /// Raised when diagrams change (a layout completed, their consistency updated) or when their
  /// consistency is to be read again; the arguments name the diagrams by identifier.
  /// </summary>
  internal sealed class NetworkDiagramChangedEvent : CompositePresentationEvent<NetworkDiagramChangedEvent.Args>
  {
    internal sealed class Args : EventArgs
    {
      internal Args(IEnumerable<string> diagramIdentifiers, DiagramEvent diagramEvent)
      {
        // A null sequence becomes an empty array, so the list is never null. ToArray also runs a
        // lazy Select once, here, rather than in each subscriber.
        DiagramIdentifiers = diagramIdentifiers?.ToArray() ?? Array.Empty<string>();
        DiagramEvent = diagramEvent;
      }

      internal IReadOnlyList<string> DiagramIdentifiers { get; }

      /// <summary>The first diagram named, null when none is.</summary>
      internal string DiagramIdentifier => DiagramIdentifiers.FirstOrDefault();

      internal DiagramEvent DiagramEvent { get; }
    }

    /// <summary>
    /// The returned token is the handle Unsubscribe needs to remove this action.
    /// </summary>
    internal static SubscriptionToken Subscribe(Action<Args> action, bool keepSubscriberAlive = false)
      => FrameworkApplication.EventAggregator.GetEvent<NetworkDiagramChangedEvent>().Register(action, keepSubscriberAlive);

    internal static void Unsubscribe(SubscriptionToken token)
      => FrameworkApplication.EventAggregator.GetEvent<NetworkDiagramChangedEvent>().Unregister(token);

    /// <summary>
    /// The cast selects the private sequence overload, so subscribers get an empty list and a null
    /// DiagramIdentifier.
    /// </summary>
    internal static void Publish(DiagramEvent diagramEvent) => Publish((IEnumerable<string>)null, diagramEvent);

    internal static void Publish(string diagramIdentifier, DiagramEvent diagramEvent) => Publish(new[] { diagramIdentifier }, diagramEvent);

    /// <summary>
    /// A null diagram passes a null identifier on, which gives a list of one null entry: the count
    /// is 1 and DiagramIdentifier is null.
    /// </summary>
    internal static void Publish(Diagram diagram, DiagramEvent diagramEvent) => Publish(diagram?.DiagramIdentifier, diagramEvent);

    internal static void Publish(IEnumerable<Diagram> diagrams, DiagramEvent diagramEvent)
      => Publish(diagrams?.Select(diagram => diagram.DiagramIdentifier), diagramEvent);

    private static void Publish(IEnumerable<string> diagramIdentifiers, DiagramEvent diagramEvent)
      => FrameworkApplication.EventAggregator.GetEvent<NetworkDiagramChangedEvent>().Broadcast(new Args(diagramIdentifiers, diagramEvent));
  }
}
