/*
 * Two events about the contents of an investigation view, each reached through the single instance
 * FrameworkApplication.EventAggregator holds for its type, by static Subscribe, Unsubscribe and
 * Publish. A selection change carries the selected items with the view's instance ID; a clear
 * carries the ID alone. Both take plain Action subscribers, and Publish returns nothing to await.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The items selected in an investigation view's contents changed: the selected items with the view's instance ID.
  /// </summary>
  public class InvestigationViewTocSelectionChangedEvent : CompositePresentationEvent<Tuple<List<KnowledgeGraphTreeBaseViewModel>, uint>>
  {
    /// <summary>
    /// keepSubscriberAlive goes straight to Register, which also supplies the returned token.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<Tuple<List<KnowledgeGraphTreeBaseViewModel>, uint>> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<InvestigationViewTocSelectionChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<Tuple<List<KnowledgeGraphTreeBaseViewModel>, uint>> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<InvestigationViewTocSelectionChangedEvent>().Unregister(action);
    }

    public static void Publish(List<KnowledgeGraphTreeBaseViewModel> selectedItems, uint instanceID)
    {
      // The items and the ID travel as one tuple: subscribers read the list as Item1 and the ID as
      // Item2.
      FrameworkApplication.EventAggregator.GetEvent<InvestigationViewTocSelectionChangedEvent>().Broadcast(Tuple.Create(selectedItems, instanceID));
    }
  }

  /// <summary>
  /// The selection in an investigation view's contents was cleared: the view's instance ID.
  /// </summary>
  public class InvestigationTocSelectionClearedEvent : CompositePresentationEvent<uint>
  {
    public static SubscriptionToken Subscribe(Action<uint> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<InvestigationTocSelectionClearedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<uint> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<InvestigationTocSelectionClearedEvent>().Unregister(action);
    }

    /// <summary>
    /// Only the ID is sent, so a subscriber can tell which view's selection was cleared.
    /// </summary>
    public static void Publish(uint instanceID)
    {
      FrameworkApplication.EventAggregator.GetEvent<InvestigationTocSelectionClearedEvent>().Broadcast(instanceID);
    }
  }
}
