/*
 * Issue and status values for reviewing labels, each numbered explicitly from zero.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.Review
{
    internal enum esriReviewLabelsIssue
    {
        None = 0,
        WrongLabel = 1,
        PoorShape = 2
    }

    internal enum esriReviewLabelsStatus
    {
        Pending = 0,
        Approved = 1,
        Rejected = 2
    }
}
