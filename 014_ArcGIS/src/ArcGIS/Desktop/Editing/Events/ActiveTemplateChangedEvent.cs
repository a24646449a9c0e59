/*
 * Carries the template that became current and the one it replaced, and routes that change through
 * the framework's event aggregator. Any caller may subscribe or unsubscribe, but only this
 * assembly publishes.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Editing.Templates;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Editing.Events
{
  /// <summary>The template that became current and the one that was.</summary>
  public sealed class ActiveTemplateChangedEventArgs : EventArgs
  {
    public ActiveTemplateChangedEventArgs(EditingTemplate incomingTemplate, EditingTemplate outgoingTemplate)
    {
      IncomingTemplate = incomingTemplate;
      OutgoingTemplate = outgoingTemplate;
    }

    public EditingTemplate IncomingTemplate { get; }

    public EditingTemplate OutgoingTemplate { get; }
  }

  /// <summary>Raised when another template becomes the current one.</summary>
  public sealed class ActiveTemplateChangedEvent : CompositePresentationEvent<ActiveTemplateChangedEventArgs>
  {
    /// <summary>
    /// The flag is passed on to the aggregator's registration. The returned token is what
    /// Unsubscribe takes to end the subscription.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<ActiveTemplateChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return Model.EventAggregator.GetEvent<ActiveTemplateChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<ActiveTemplateChangedEvent>().Unregister(token);
    }

    /// <summary>
    /// Give the new current template as incoming and the previous one as outgoing.
    /// </summary>
    internal static void Publish(ActiveTemplateChangedEventArgs args)
    {
      Model.EventAggregator.GetEvent<ActiveTemplateChangedEvent>().Broadcast(args);
    }
  }
}
