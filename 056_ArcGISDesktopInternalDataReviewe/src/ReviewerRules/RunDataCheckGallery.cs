/*
 * Builds a gallery of data-check choices and, when one is clicked, opens a reviewer rule for it.
 * The constructor fills the gallery once, in a fixed order, with thirty-seven single-check items
 * and one composite item. Each single-check item pairs a ReviewerRuleType with resource caption
 * and description strings, an image name, a category and a closing identifier string. A click can
 * arrive through either OnClick overload, and both end in the object overload. That overload
 * builds a RunDataCheckRule from the clicked item and hands it to
 * DataReviewerModule.OpenReviewerRule. No state is kept apart from the items added in the
 * constructor.
 */
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// Each item carries the rule type it opens, so the gallery holds no per-click state, and the
  /// item list does not change after construction.
  /// </summary>
  internal class RunDataCheckGallery : ArcGIS.Desktop.Framework.Contracts.Gallery
  {
    /// <summary>
    /// Items appear in the order of the Add calls, grouped by category: seven Attribute, four
    /// Event, six FeatureIntegrity, seven Polygon, six Polyline, four SpatialRelationship and three
    /// ZValue checks, with the Advanced composite item last. Putting a new check inside its
    /// category block keeps this grouping; adding it anywhere else splits a category across the
    /// list.
    /// </summary>
    public RunDataCheckGallery()
    {
      // Every single-check item takes its arguments in this order: rule type, caption, image name,
      // description, category and identifier string. The click handler reads only RevRuleType back
      // from the item, so changing the caption or image changes only what is shown.
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.DomainViolationCheck, ReviewerRulesRes.DomainCheckCaption, "ReviewerDomainCheck32", ReviewerRulesRes.DomainCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Attribute, "GalleryItem_Domain_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.CheckAttributeEquation, ReviewerRulesRes.QueryAttributesCheckCaption, "ReviewerAttributeCheck32", ReviewerRulesRes.QueryAttributesCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Attribute, "GalleryItem_QueryAttributes_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.CheckRegularExpression, ReviewerRulesRes.RegularExpressionCheckCaption, "ReviewerRegularExpressionCheck32", ReviewerRulesRes.RegularExpressionCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Attribute, "GalleryItem_RegularExpression_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.CheckRelationship, ReviewerRulesRes.RelationshipCheckCheckCaption, "ReviewerRelationshipCheck32", ReviewerRulesRes.RelationshipCheckCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Attribute, "GalleryItem_Relationship_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.SubtypeErrors, ReviewerRulesRes.SubtypeCheckCaption, "ReviewerSubtypeCheck32", ReviewerRulesRes.SubtypeCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Attribute, "GalleryItem_Subtype_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.TableCompareCheck, ReviewerRulesRes.TableToTableCheckCaption, "ReviewerTableToTableAttributeCheck32", ReviewerRulesRes.TableToTableCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Attribute, "GalleryItem_TableToTable_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.UniqueValueCheck, ReviewerRulesRes.UniqueFieldValueCheckCaption, "ReviewerUniqueFieldValueCheck32", ReviewerRulesRes.UniqueFieldValueCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Attribute, "GalleryItem_UniqueFieldValu_AID"));
      // The Event block begins here; these four items differ from the attribute block only in
      // category and rule type.
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.FindEventOrphanCheck, ReviewerRulesRes.FindEventOrphanCheckCaption, "ReviewerOrphanEventCheck32", ReviewerRulesRes.FindEventOrphanCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Event, "GalleryItem_FindEventOrphan_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.FindEventGapsCheck, ReviewerRulesRes.FindEventGapsCheckCaption, "ReviewerEventGapCheck32", ReviewerRulesRes.FindEventGapsCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Event, "GalleryItem_FindEventGaps_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.FindEventOverlapsCheck, ReviewerRulesRes.FindEventOverlapsCheckCaption, "ReviewerEventOverlapCheck32", ReviewerRulesRes.FindEventOverlapsCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Event, "GalleryItem_FindEventOverlaps_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.FindInvalidEventMeasuresCheck, ReviewerRulesRes.FindInvalidEventMeasuresCheckCaption, "ReviewerInvalidEventsCheck32", ReviewerRulesRes.FindInvalidEventMeasuresCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Event, "GalleryItem_FindInvalidEvent_AID"));
      // Enum names and caption keys are not always the same word: here CheckEmptyGeometry sits
      // under the InvalidGeometryCheck caption, and the enum value, not the caption, decides which
      // rule opens.
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.CheckEmptyGeometry, ReviewerRulesRes.InvalidGeometryCheckCaption, "ReviewerInvalidGeometryCheck32", ReviewerRulesRes.InvalidGeometryCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.FeatureIntegrity, "GalleryItem_InvalidGeometry_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.CheckCutbacks, ReviewerRulesRes.CutbacksCheckCaption, "ReviewerPolylineCheck32", ReviewerRulesRes.CutbacksCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.FeatureIntegrity, "GalleryItem_Cutbacks_AID"));
      // CoincidentPointsCheck is listed under the duplicate-vertex caption and image, so a search
      // by caption text will not find it by its enum name.
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.CoincidentPointsCheck, ReviewerRulesRes.DuplicateVertexCheckCaption, "ReviewerDuplicateVertex32", ReviewerRulesRes.DuplicateVertexCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.FeatureIntegrity, "GalleryItem_DuplicateVertex_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.EvaluatePartCount, ReviewerRulesRes.EvaluatePartCountCheckCaption, "ReviewerEvaluatePartCount32", ReviewerRulesRes.EvaluatePartCountCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.FeatureIntegrity, "GalleryItem_EvaluatePartCount_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.EvaluateVertexCountCheck, ReviewerRulesRes.EvaluateVertexCountCheckCaption, "ReviewerEvaluateVertexCount32", ReviewerRulesRes.EvaluateVertexCountCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.FeatureIntegrity, "GalleryItem_EvaluateVertexCount_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.NonLinearSegmentCheck, ReviewerRulesRes.NonLinearSegmentCheckCaption, "ReviewerNonlinearSegmentCheck32", ReviewerRulesRes.NonLinearSegmentCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.FeatureIntegrity, "GalleryItem_NonlinearSegment_AID"));
      // The Polygon block begins with Polygon_PAreaCheck, which is captioned from the EPPA_
      // resource keys.
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.Polygon_PAreaCheck, ReviewerRulesRes.EPPA_CheckCaption, "ReviewerEvaluatePolygonPerimeter32", ReviewerRulesRes.EPPA_CheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Polygon, "GalleryItem_EvaluatePolygonPerimeterArea_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.FindPolygonsWithHolesCheck, ReviewerRulesRes.FindPolygonsWithHolesCheckCaption, "ReviewerFindPolygonsWithHolesCheck32", ReviewerRulesRes.FindPolygonsWithHolesCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Polygon, "GalleryItem_FindPolygonsWithHoles_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.PolygonGapIsSliverCheck, ReviewerRulesRes.PolygonGapIsSliverCheckCaption, "ReviewerPolygonGapIsSliverCheck32", ReviewerRulesRes.PolygonGapIsSliverCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Polygon, "GalleryItem_PolygonGapIsSliver_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.PolygonOverlapIsSliverCheck, ReviewerRulesRes.PolygonOverlapIsSliverCheckCaption, "ReviewerPolygonOverlapIsSliverCheck32", ReviewerRulesRes.PolygonOverlapIsSliverCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Polygon, "GalleryItem_PolygonOverlapIsSliver_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.PolygonSliverCheck, ReviewerRulesRes.PolygonSliverCheckCaption, "ReviewerPolygonSliverCheck32", ReviewerRulesRes.PolygonSliverCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Polygon, "GalleryItem_PolygonSliver_AID"));
      // SelfClosingPolylineCheck is placed in the Polygon category under the unclosed-polygon
      // caption; the category shown comes from this argument, not from the enum name.
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.SelfClosingPolylineCheck, ReviewerRulesRes.UnclosedPolygonCheckCaption, "ReviewerUnclosedPolygonCheck32", ReviewerRulesRes.UnclosedPolygonCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Polygon, "GalleryItem_UnclosedPolygon_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.UnnecessaryPolygonBoundariesCheck, ReviewerRulesRes.UnnecessaryPolygonBoundariesCheckCaption, "ReviewerUnnecessaryPolygonBoundariesCheck32", ReviewerRulesRes.UnnecessaryPolygonBoundariesCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Polygon, "GalleryItem_UnnecessaryPolygonBoundaries_AID"));
      // The Polyline block starts here with CheckLength, which uses the EPL_ resource keys.
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.CheckLength, ReviewerRulesRes.EPL_CheckCaption, "ReviewerEvaluatePolylineLengths32", ReviewerRulesRes.EPL_CheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Polyline, "GalleryItem_EvaluatePolylineLength_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.FindDanglesCheck, ReviewerRulesRes.FindDanglesCheckCaption, "ReviewerFindDanglesCheck32", ReviewerRulesRes.FindDanglesCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Polyline, "GalleryItem_FindDangles_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.FindDisconnectedPolylinesCheck, ReviewerRulesRes.FindDisconnectedPolylinesCheckCaption, "ReviewerFindOrphansCheck32", ReviewerRulesRes.FindDisconnectedPolylinesCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Polyline, "GalleryItem_FindDisconnectedPolylines_AID"));
      // Line_KinksCheck is shown with the monotonicity caption and image, but clicking it opens a
      // rule of type Line_KinksCheck.
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.Line_KinksCheck, ReviewerRulesRes.MonotonicityCheckCaption, "ReviewerMonotonicityCheck32", ReviewerRulesRes.MonotonicityCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Polyline, "GalleryItem_Monotonicity_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.IsClosed, ReviewerRulesRes.PolylineOrPathClosesOnSelfCheckCaption, "ReviewerPolylineorPathClosesonSelf32", ReviewerRulesRes.PolylineOrPathClosesOnSelfCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Polyline, "GalleryItem_PolylineOrPathClosesOnSelf_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.UnnecessaryNodesCheck, ReviewerRulesRes.UnnecessaryNodesCheckCaption, "ReviewerUnnecessaryNodes32", ReviewerRulesRes.UnnecessaryNodesCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Polyline, "GalleryItem_UnnecessaryNodes_AID"));
      // The SpatialRelationship block starts here; CheckDuplicates is captioned as the
      // duplicate-geometry check.
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.CheckDuplicates, ReviewerRulesRes.DuplicateGeometryCheckCaption, "ReviewerDuplicateFeatureCheck32", ReviewerRulesRes.DuplicateGeometryCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.SpatialRelationship, "GalleryItem_DuplicateFeature_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.EvaluateIntersectionCountCheck, ReviewerRulesRes.EIC_CheckCaption, "ReviewerEvaluateIntersectionCountCheck32", ReviewerRulesRes.EIC_CheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.SpatialRelationship, "GalleryItem_EvaluateIntersectionCount_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.OverlapOnFeatureTypeCheck, ReviewerRulesRes.FeatureOnFeatureCheckCaption, "ReviewerFeatureOnFeatureCheck32", ReviewerRulesRes.FeatureonFeatureCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.SpatialRelationship, "GalleryItem_FeatureOnFeature_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.ValencyCheck, ReviewerRulesRes.ValencyCheckCaption, "ReviewerValencyCheck32", ReviewerRulesRes.ValencyCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.SpatialRelationship, "GalleryItem_Valency_AID"));
      // The ZValue block holds the last three single-check items.
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.AdjacentVertexElevationChangeCheck, ReviewerRulesRes.AdjacentVertexElevationChangeCheckCaption, "ReviewerAdjacentVertexElevationChange32", ReviewerRulesRes.AdjacentVertexElevationChangeCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.ZValue, "GalleryItem_AdjacentVertexElevationChange_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.DifferentZIntersectionCheck, ReviewerRulesRes.DifferentZIntersectionCheckCaption, "ReviewerDifferentZAtIntersectionCheck32", ReviewerRulesRes.DifferentZIntersectionCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.ZValue, "GalleryItem_DifferentZIntersection_AID"));
      this.Add((object) new RunDataCheckGalleryItem(ReviewerRuleType.EvaluateZValuesCheck, ReviewerRulesRes.EvaluateZValuesCheckCaption, "ReviewerEvaluateZValuesCheck32", ReviewerRulesRes.EvaluateZValuesCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.ZValue, "GalleryItem_EvaluateZValues_AID"));
      // The composite item takes no ReviewerRuleType, and its image name ends in 16 rather than
      // 32. Its rule type is supplied at click time as ReviewerRuleType.Composite.
      this.Add((object) new CompositeRunDataCheckGalleryItem(ReviewerRulesRes.CompositeCheckCaption, "ReviewerCompositeCheck16", ReviewerRulesRes.CompositeCheckDesc, ReviewerRulesUtilities.ReviewerRuleCategory.Advanced, "GalleryItem_Composite_AID"));
      // This is set after all items are added, so OnClick fires on every click, including a
      // repeated click on the item already selected. Without it, picking the same check a second
      // time would not open the rule again.
      this.AlwaysFireOnClick = true;
    }

    /// <summary>
    /// This is the framework callback for an item click. It casts the item to object and calls the
    /// other overload, so both entry points share one dispatch.
    /// </summary>
    protected override void OnClick(ArcGIS.Desktop.Framework.Contracts.GalleryItem item) => this.OnClick((object) item);

    /// <summary>
    /// Dispatch keys on the clicked item's runtime type. A single-check item opens its own rule
    /// type with false, the composite item opens ReviewerRuleType.Composite with true, and anything
    /// else, null included, does nothing.
    /// </summary>
    protected override void OnClick(object o)
    {
      // The as-cast yields null both for null input and for objects of another type, so one null
      // test covers both cases.
      RunDataCheckGalleryItem galleryItem = o as RunDataCheckGalleryItem;
      // This test runs first. If CompositeRunDataCheckGalleryItem were a subclass of
      // RunDataCheckGalleryItem, composite clicks would take this branch, so the order of the two
      // type tests matters.
      if (galleryItem != null)
      {
        // A new RunDataCheckRule is built on every click from the item's RevRuleType; for example,
        // clicking the valency item opens a rule of type ValencyCheck.
        DataReviewerModule.OpenReviewerRule(new RunDataCheckRule(galleryItem.RevRuleType), false);
      }
      else
      {
        // Any other object, such as an item type not added in the constructor, returns without
        // opening anything.
        if (!(o is CompositeRunDataCheckGalleryItem))
          return;
        // Only this path passes true as the second argument to OpenReviewerRule.
        DataReviewerModule.OpenReviewerRule(new RunDataCheckRule(ReviewerRuleType.Composite), true);
      }
    }
  }
}
