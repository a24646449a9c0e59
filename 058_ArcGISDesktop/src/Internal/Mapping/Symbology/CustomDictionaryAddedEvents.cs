using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Carries the internal name and the display name of the added dictionary.
  /// </summary>
  public class CustomDictionaryAddedEventArgs : System.EventArgs
  {
    public CustomDictionaryAddedEventArgs(string name, string displayName)
    {
      Name = name;
      DisplayName = displayName;
    }

    public string Name { get; private set; }
    public string DisplayName { get; private set; }
  }

  /// <summary>
  /// Class for the Broadcast event when a custom dictionary is added.
  /// </summary>
  public sealed class CustomDictionaryAddedEvents : CompositePresentationEvent<CustomDictionaryAddedEventArgs>
  {
    /// <summary>
    /// Register a subscriber with an action that takes the EventArgs.
    /// </summary>
    /// <param name="action"></param>
    /// <param name="keepSubscriberAlive"></param>
    /// <returns></returns>
    public static SubscriptionToken Subscribe(Action<CustomDictionaryAddedEventArgs> action, bool keepSubscriberAlive = false)
    {
      // keepSubscriberAlive is false by default, so the subscriber is not kept alive unless the
      // caller asks for it.
      return FrameworkApplication.EventAggregator.GetEvent<CustomDictionaryAddedEvents>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unregister a subscriber with an action that takes the EventArgs.
    /// </summary>
    /// <param name="action"></param>
    public static void Unsubscribe(Action<CustomDictionaryAddedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<CustomDictionaryAddedEvents>().Unregister(action);
    }

    /// <summary>
    /// Unregister a subscriber via the subscription token.
    /// </summary>
    /// <param name="token"></param>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<CustomDictionaryAddedEvents>().Unregister(token);
    }

    // IEvent fires based on 1 argument so just use EventArgs
    internal static void Publish(CustomDictionaryAddedEventArgs CustomDictionaryAddedEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<CustomDictionaryAddedEvents>().Broadcast(CustomDictionaryAddedEventArgs);
    }
  }
}
