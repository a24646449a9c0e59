/*
 * Names integer codes for kinds of reviewer checks; UnknownCheck is zero, the default for an unset
 * value.
 */
namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    public enum ReviewerRuleType
    {
        UnknownCheck = 0,
        /// <summary>
        /// Later members count up from 1 in order, so reordering them changes their numbers.
        /// </summary>
        CutbacksCheck,
        DomainCheck,
        DuplicateFeatureCheck,
        QueryAttributesCheck,
        FeatureOnFeatureCheck,
        InvalidEventsCheck,
        MonotonicityCheck,
        SubtypeCheck,
        InvalidGeometryCheck,
        EventOnEventCheck
    }
}
