/*
 * Subscription points for application, project, map, layer, standalone table, standalone video and
 * clipboard events. Each method registers a handler and returns a SubscriptionToken for that
 * subscription, which the caller keeps in order to unsubscribe later. The keep-alive flag defaults
 * to false on every method.
 */
using ArcGIS.Core.Events;

using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Containers
{
  internal interface IEventsContainer
  {
    SubscriptionToken SubscribeToActiveMapViewChangedEvent(Action<ActiveMapViewChangedEventArgs> action, bool keepSubscriberAlive = false);
    /// <summary>
    /// The application closing handler and the project closing and saving handlers return a Task,
    /// unlike the Action handlers for the other events; the CancelEventArgs passed here carries a
    /// Cancel flag.
    /// </summary>
    SubscriptionToken SubscribeToApplicationClosingEvent(Func<CancelEventArgs, Task> action, bool keepSubscriberAlive = false);
    SubscriptionToken SubscribeToArcGISMapClosingEvents(Action<ArcGISMapClosingEventArgs> action, bool keepSubscriberAlive = false);
    SubscriptionToken SubscribeToDataSourceChangedEvent(Action<DataSourceChangedEventArgs> action, bool keepSubscriberAlive = false);
    SubscriptionToken SubscribeToLayersAddedEvent(Action<LayerEventsArgs> action, bool keepSubscriberAlive = false);
    SubscriptionToken SubscribeToLayerFieldDescriptionChangedEvents(Action<LayerFieldDescriptionChangedEventsArgs> action, bool keepSubscriberAlive = false);
    SubscriptionToken SubscribeToLayersRemovedEvent(Action<LayerEventsArgs> action, bool keepSubscriberAlive = false);
    SubscriptionToken SubscribeToMapClosedEvent(Action<MapClosedEventArgs> action, bool keepSubscriberAlive = false);
    SubscriptionToken SubscribeToProjectClosingEvent(Func<ProjectClosingEventArgs, Task> action, bool keepSubscriberAlive = false);
    SubscriptionToken SubscribeToProjectSavingEvent(Func<ProjectEventArgs, Task> action, bool keepSubscriberAlive = false);
    SubscriptionToken SubscribeToStandaloneTablesAddedEvent(Action<StandaloneTableEventArgs> action, bool keepSubscriberAlive = false);
    SubscriptionToken SubscribeToStandaloneTableFieldDescriptionChangedEvents(Action<StandaloneTableFieldDescriptionChangedEventsArgs> action, bool keepSubscriberAlive = false);
    SubscriptionToken SubscribeToStandaloneTablesRemovedEvent(Action<StandaloneTableEventArgs> action, bool keepSubscriberAlive = false);
    /// <summary>
    /// The Mapping.Events qualifier makes the compiler resolve Mapping through the enclosing
    /// namespaces rather than take the type imported by the ArcGIS.Desktop.Mapping.Events using
    /// directive.
    /// </summary>
    SubscriptionToken SubscribeToStandaloneVideosAddedEvent(Action<Mapping.Events.StandaloneVideoEventArgs> action, bool keepSubscriberAlive = false);
    SubscriptionToken SubscribeToStandaloneVideosRemovedEvent(Action<Mapping.Events.StandaloneVideoEventArgs> action, bool keepSubscriberAlive = false);
    /// <summary>
    /// Here the parameter is named keepSubscribersAlive, in the plural, so callers passing it as a
    /// named argument must spell it this way, unlike on the other methods.
    /// </summary>
    SubscriptionToken SubscribeToClipboardChangedEvent(Action<EventArgs> action, bool keepSubscribersAlive = false);
  }
}
