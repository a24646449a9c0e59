/*
 * Fills the new-rules gallery with one item per rule type. The constructor subscribes to
 * GalleryItemsChangedEvent before publishing the module's ten predefined gallery items for the
 * active rules pane. This instance's own OnChanged therefore receives those items and adds them.
 * Uninitialize removes the subscription, and clicking an item runs its command.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.DataReviewer;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class GalleryItemsViewModel : Gallery
  {
    public GalleryItemsViewModel()
    {
      // Subscribing first matters, because the publishes below reach only handlers that are
      // already registered.
      GalleryItemsChangedEvent.Subscribe(OnChanged);

      ReviewerRulesPaneViewModel currentPane = ReviewerRulesUtilities.GetCurrentActiveRulesPane();
      
      // Without an active rules pane nothing is published, and no items are added here.
      if (currentPane != null)
      {
        GalleryItemsChangedEvent.Publish(DataReviewerModule.CurrentModule.NewCutbacksRuleGI, currentPane);
        GalleryItemsChangedEvent.Publish(DataReviewerModule.CurrentModule.NewDomainRuleGI, currentPane);
        GalleryItemsChangedEvent.Publish(DataReviewerModule.CurrentModule.NewDuplicateFeatureRuleGI, currentPane);
        GalleryItemsChangedEvent.Publish(DataReviewerModule.CurrentModule.NewEventOnEventRuleGI, currentPane);
        GalleryItemsChangedEvent.Publish(DataReviewerModule.CurrentModule.NewFeatureOnFeatureRuleGI, currentPane);
        GalleryItemsChangedEvent.Publish(DataReviewerModule.CurrentModule.NewInvalidEventRuleGI, currentPane);
        GalleryItemsChangedEvent.Publish(DataReviewerModule.CurrentModule.NewInvalidGeometryRuleGI, currentPane);
        GalleryItemsChangedEvent.Publish(DataReviewerModule.CurrentModule.NewMonotonicityRuleGI, currentPane);
        GalleryItemsChangedEvent.Publish(DataReviewerModule.CurrentModule.NewQueryAttributesRuleGI, currentPane);
        GalleryItemsChangedEvent.Publish(DataReviewerModule.CurrentModule.NewSubtypeRuleGI, currentPane);
      }

      AlwaysFireOnClick = true;
    }

    private void OnChanged(GalleryItemsChangedEvent.Args arg)
    {
      if (arg.GalleryItem == null)
        return;

      // Only the gallery with this ID accepts items. An item is skipped when one with the same
      // RevRuleType is already present, so publishing the same set again adds no duplicates.
      if (this.ID == "esri_dataReviewer_newRulesGallery")
      {
        var rulesPaneVm = arg.RulesPaneVM;

        if (!this.ItemCollection.Any(p => (p as GalleryItem).RevRuleType == arg.GalleryItem.RevRuleType))
          this.Add(arg.GalleryItem);
      }
    }

    protected override void Uninitialize()
    {
      base.Uninitialize();
      GalleryItemsChangedEvent.Unsubscribe(OnChanged);
    }

    protected override void OnClick(object o)
    {
      if ((o as GalleryItem) != null && (o as GalleryItem).RuleCommand != null)
      {
        GalleryItem gItemSelected = o as GalleryItem;
        if (gItemSelected == null)
          return;
        var command = gItemSelected.RuleCommand;

        if (command == null)
          return;

        // The command runs with a null parameter, and only when CanExecute(null) allows it.
        if (command.CanExecute(null))
          command.Execute(null);
      }
    }
  }
}
