/*
 * Static wrappers around the framework event aggregator that announce gallery items, together with
 * the rules pane they belong to, to subscribed galleries. Publish broadcasts an Args that pairs
 * the item with the pane view model. Subscribers register with a delegate and can unregister by
 * that delegate or by the returned token.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal sealed class GalleryItemsChangedEvent : CompositePresentationEvent<GalleryItemsChangedEvent.Args>
  {
    /// <summary>
    /// keepSubscriberAlive is passed straight to Register and defaults to false.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<Args> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<GalleryItemsChangedEvent>().Register(action, keepSubscriberAlive);
    }
    public static void Unsubscribe(Action<Args> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<GalleryItemsChangedEvent>().Unregister(action);
    }
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<GalleryItemsChangedEvent>().Unregister(token);
    }
    internal static void Publish(Args galleryItemsChangedEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<GalleryItemsChangedEvent>().Broadcast(galleryItemsChangedEventArgs);
    }
    public static void Publish(GalleryItem galleryItem, ReviewerRulesPaneViewModel rulesPaneVM)
    {
      Publish(new Args(galleryItem, rulesPaneVM));
    }

    /// <summary>
    /// Both properties have private setters, so an Args is fixed once it is constructed.
    /// </summary>
    internal sealed class Args : EventArgs
    {
      public Args(GalleryItem galleryItem, ReviewerRulesPaneViewModel rulePaneVM)
      {
        GalleryItem = galleryItem;
        RulesPaneVM = rulePaneVM;
      }
      public GalleryItem GalleryItem { get; private set; }
      public ReviewerRulesPaneViewModel RulesPaneVM { get; private set; }
    }
  }
}
