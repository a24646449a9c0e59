using System;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Models;

namespace ArcGIS.Desktop.Internal.Intelligence.Events
{
  /// <summary>
  /// Inherited classes define their own constructors that take no parameters and call the base class constructor with the arguments you want.
  /// Every Inherited class is empty inside its body unless it adds functionality on top of what is defined here. This eventually simplifies the modularization
  /// </summary>
  /// <typeparam name="TDerivedClass"> CLR allows us to define class members in terms of an uninstantiated type parameter
  ///   that is specified when you use the inheriting class</typeparam>
  /// <typeparam name="TEventArgs">See the ArcGIS.Desktop sample for the use of this.</typeparam>
  public class GenericAsyncBaseEvent<TDerivedClass, TEventArgs> : AsyncPresentationEvent<TEventArgs>
    where TDerivedClass : GenericAsyncBaseEvent<TDerivedClass, TEventArgs> //Uninstantiated type parameter
    where TEventArgs : EventBase
  {
    /// <summary>
    /// Registers the <see langword="Subscribe" />'s specified function, which is called when the event is raised.
    /// </summary>
    /// <param name="action">The asynchronous function for handling the event.</param>
    /// <param name="keepSubscriberReferenceAlive"><see langword="true"/> to keep a strong reference to the subscriber; <see langword="false"/> to allow the subscriber to be reclaimed in garbage collection.</param>
    /// <returns>A <see cref="SubscriptionToken"/> that can be used to unsubscribe the delegate.</returns>
    public static SubscriptionToken Subscribe(Func<TEventArgs, Task> action, bool keepSubscriberReferenceAlive = false)
    {
      // Looks up the single event instance for the derived type, so each derived class gets its
      // own subscriber list.
      try
      {
        //Gets the type object that is specified by the generic type parameter 
        return FrameworkApplication.EventAggregator.GetEvent<TDerivedClass>().Register(action, keepSubscriberReferenceAlive);
      }
      catch (Exception e)
      {
        // Failures are logged, if a logger exists, then rethrown unchanged.
        ProDiagnosticsEventLogger.Instance?.EventLogException(e);
        throw; //re-raise for logging upstream
      }
    }

    /// <summary>
    /// Unregisters the subscriber's <see langword="Unsubscribe" /> delegate. This is the as the publisher/subscriber pattern ensures that the publisher does not have a reference to any subscriber.
    /// </summary>
    /// <param name="subscriber">The action method to unsubscribe.</param>
    public static void Unsubscribe(Func<TEventArgs, Task> subscriber)
    {
      try
      {
        FrameworkApplication.EventAggregator.GetEvent<TDerivedClass>().Unregister(subscriber);
      }
      catch (Exception e)
      {
        // Same log-and-rethrow handling as Subscribe.
        ProDiagnosticsEventLogger.Instance?.EventLogException(e);
        throw;
      }
    }

    /// <summary>
    /// Unregisters the subscriber's <see langword="Unsubscribe" /> delegate. This is the as the publisher/subscriber pattern ensures that the publisher does not have a reference to any subscriber.
    /// </summary>
    /// <param name="token">The subscriber token.</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
      try
      {
        FrameworkApplication.EventAggregator.GetEvent<TDerivedClass>().Unregister(token);
      }
      catch (Exception e)
      {
        // Same log-and-rethrow handling as Subscribe.
        ProDiagnosticsEventLogger.Instance?.EventLogException(e);
        throw;
      }
    }

    /// <summary>
    /// Asynchronously call to publish the event with the TDerivedClass.
    /// </summary>
    /// <param name="payload">The event arguments to be published.</param>
    /// <returns>A task that can be awaited for subscribers to be invoked</returns>
    internal static Task PublishAsync(TEventArgs payload)
    {
      try
      {
        // The catch only sees exceptions thrown while starting the broadcast; faults inside the
        // returned task reach whoever awaits it.
        return FrameworkApplication.EventAggregator.GetEvent<TDerivedClass>().BroadcastAsync(payload);
      }
      catch (Exception e)
      {
        ProDiagnosticsEventLogger.Instance?.EventLogException(e);
        throw;
      }
    }
  }
}
