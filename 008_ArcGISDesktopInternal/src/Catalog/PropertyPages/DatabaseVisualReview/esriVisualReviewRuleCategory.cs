/*
 * Explicit codes 11 and 12; the enum's default zero names neither.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseVisualReview
{
    internal enum esriVisualReviewRuleCategory
    {
        esriVisualReviewBrowseFeatures = 11,
        esriVisualReviewFlagMissing = 12
    }
}
