/*
 * Exercises strong and weak subscriptions to a CompositePresentationEvent subclass that counts
 * OnLastUnregister calls. It also covers an AsyncPresentationEvent whose broadcast awaits
 * asynchronous handlers, and an AutoReleaseMutex wrapped around a mutex abandoned by an exited
 * thread.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.Threading;
using Xunit;

namespace Tests.ArcGISCore
{
  // Events hand each broadcast payload to their subscribers until they unsubscribe; a weak
  // subscription ends when its subscriber is collected.
  public class EventTests
  {
    private sealed class TextEvent : CompositePresentationEvent<string>
    {
      /// <summary>
      /// Incremented each time the event reports that its last subscriber is gone.
      /// </summary>
      internal int LastUnregisterCount;
      protected override void OnLastUnregister() => LastUnregisterCount++;
    }

    private sealed class NumberEvent : AsyncPresentationEvent<int>
    {
    }

    private sealed class Subscriber
    {
      /// <summary>
      /// Static, so the count can be read after the receiving instance has been collected.
      /// </summary>
      internal static int Received;
      internal void OnText(string text) => Received++;
    }

    [Fact]
    public void SubscriberReceivesBroadcastsUntilItUnsubscribes()
    {
      var textEvent = new TextEvent();
      string received = null;
      // keepSubscriberAlive keeps the lambda referenced by the event, so a collection cannot end
      // this subscription.
      SubscriptionToken token = textEvent.Register(text => received = text, keepSubscriberAlive: true);

      textEvent.Broadcast("first");
      Assert.Equal("first", received);
      Assert.True(textEvent.Contains(token));

      textEvent.Unregister(token);
      textEvent.Broadcast("second");
      Assert.Equal("first", received);
      Assert.False(textEvent.ContainsAny());
      Assert.Equal(1, textEvent.LastUnregisterCount);
    }

    /// <summary>
    /// Not inlined, so no live reference to the new Subscriber remains in the calling test when the
    /// collector runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void RegisterCollectableSubscriber(TextEvent textEvent)
    {
      textEvent.Register(new Subscriber().OnText);
    }

    [Fact]
    public void WeakSubscriptionEndsWhenItsSubscriberIsCollected()
    {
      var textEvent = new TextEvent();
      RegisterCollectableSubscriber(textEvent);
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();

      Subscriber.Received = 0;
      textEvent.Broadcast("after collection");

      Assert.Equal(0, Subscriber.Received);
      Assert.False(textEvent.ContainsAny());
      // Dropping the collected subscriber also counts as the last unregister.
      Assert.Equal(1, textEvent.LastUnregisterCount);
    }

    [Fact]
    public async Task AsyncBroadcastWaitsForEachSubscriber()
    {
      var numberEvent = new NumberEvent();
      int total = 0;
      // Task.Yield makes the handler finish only after it first returns, so total is 5 only if
      // BroadcastAsync awaits the handler's task.
      numberEvent.Register(async n => { await Task.Yield(); total += n; }, keepSubscriberAlive: true);

      await numberEvent.BroadcastAsync(5);

      Assert.Equal(5, total);
    }

    [Fact]
    public void MutexTakenOverFromAnExitedOwnerIsReleasedOnDispose()
    {
      var mutex = new Mutex();
      var owner = new Thread(() => mutex.WaitOne());
      owner.Start();
      owner.Join();

      using (var wrapper = new AutoReleaseMutex(mutex))
        Assert.Throws<AbandonedMutexException>(() => wrapper.WaitOne());

      bool taken = false;
      var next = new Thread(() => { taken = mutex.WaitOne(0); if (taken) mutex.ReleaseMutex(); });
      next.Start();
      next.Join();
      // Another thread can take the mutex with a zero timeout only if the dispose released it.
      Assert.True(taken);
    }
  }
}
