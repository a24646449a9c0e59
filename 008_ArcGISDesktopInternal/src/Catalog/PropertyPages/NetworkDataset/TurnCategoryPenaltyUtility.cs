/*
 * Static helpers for turn-category penalties. They convert turns described relative to the driving
 * side into absolute left, right, straight-ahead or reverse categories, build delay category
 * records from them and pack turn and road classes into integer keys. They also produce azimuth
 * label text. The slice adorners fill QueryAzimuthDescriptionFormatString's format strings with
 * live azimuths, and the placeholder properties fill them with fixed sample angles.
 */
using System;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public static class TurnCategoryPenaltyUtility
    {
        /// <summary>
        /// Side turns depend on which side traffic drives on. With driveSideOnRight, a turn toward
        /// the drive side is Right and a turn away from it is Left; without it, the two swap. Any
        /// other value throws, so the -1 start value is never returned.
        /// </summary>
        internal static esriNetworkTurnAngleCategory QueryAbsoluteAngleCategory(RelativeTurnType rtt, bool driveSideOnRight)
        {
            var anglePeripheralCategory = (esriNetworkTurnAngleCategory)(-1);
            switch (rtt)
            {
                case RelativeTurnType.SideTurnInDirectionOfDriveSideOfRoad:
                    anglePeripheralCategory = driveSideOnRight ? esriNetworkTurnAngleCategory.Right : esriNetworkTurnAngleCategory.Left;
                    break;
                case RelativeTurnType.SideTurnInOppositeDirectionOfDriveSideOfRoad:
                    anglePeripheralCategory = driveSideOnRight ? esriNetworkTurnAngleCategory.Left : esriNetworkTurnAngleCategory.Right;
                    break;
                case RelativeTurnType.StraightAhead:
                    anglePeripheralCategory = esriNetworkTurnAngleCategory.StraightAhead;
                    break;
                case RelativeTurnType.Reverse:
                    anglePeripheralCategory = esriNetworkTurnAngleCategory.Reverse;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(rtt), rtt, null);
            }
            return anglePeripheralCategory;
        }

        /// <summary>
        /// Maps each angle category one to one onto the shape's TurnType; an unknown category
        /// throws.
        /// </summary>
        internal static TurnType QueryTurnType(esriNetworkTurnAngleCategory angleCategory)
        {
            TurnType retVal = (TurnType)(-1);
            switch (angleCategory)
            {
                case esriNetworkTurnAngleCategory.StraightAhead:
                    retVal = TurnType.StraightAhead;
                    break;
                case esriNetworkTurnAngleCategory.Reverse:
                    retVal = TurnType.Reverse;
                    break;
                case esriNetworkTurnAngleCategory.Right:
                    retVal = TurnType.Right;
                    break;
                case esriNetworkTurnAngleCategory.Left:
                    retVal = TurnType.Left;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(angleCategory), angleCategory, null);
            }
            return retVal;
        }

        /// <summary>
        /// Only the angle category needs driveSideOnRight. Road classes go through
        /// RoadClassificationConfiguration, and the delay is copied unchanged.
        /// </summary>
        internal static NetworkGlobalTurnDelayCategory CreateAbsoluteTurnCategory(RelativeTurnCategory rtc, bool driveSideOnRight)
        {
            return new NetworkGlobalTurnDelayCategory
            {
                AngleCategory = QueryAbsoluteAngleCategory(rtc.RelativeTurnType, driveSideOnRight),
                FromRoadCategory = RoadClassificationConfiguration.QueryRoadCategoryFromRoadClass(rtc.FromRoadClass),
                ToRoadCategory = RoadClassificationConfiguration.QueryRoadCategoryFromRoadClass(rtc.ToRoadClass),
                CrossRoadCategory = RoadClassificationConfiguration.QueryRoadCategoryFromRoadClass(rtc.AcrossRoadClass),
                Seconds = rtc.DelaySeconds
            };
        }

        internal static uint QueryRelativeComponentsKey(RelativeTurnType relativeTurnType, RoadClass fromRoadClass, RoadClass toRoadClass, RoadClass acrossRoadClass)
        {
            return QueryComponentsKey((uint)relativeTurnType, (uint)fromRoadClass, (uint)toRoadClass, (uint)acrossRoadClass);
        }

        internal static uint QueryAbsoluteComponentsKey(TurnType turnType, RoadClass fromRoadClass, RoadClass toRoadClass, RoadClass acrossRoadClass)
        {
            return QueryComponentsKey((uint)turnType, (uint)fromRoadClass, (uint)toRoadClass, (uint)acrossRoadClass);
        }

        /// <summary>
        /// Packs the four values into 4-bit fields: the turn type at bit 12 and up, then the from,
        /// to and across classes. Example: 2, 1, 3, 0 gives 0x2130 = 8496. Keys stay distinct only
        /// while each class is below 16. Relative and absolute keys share this layout, so equal
        /// numbers give equal keys whichever enum they came from.
        /// </summary>
        private static uint QueryComponentsKey(uint turnOrRelativeTurnType, uint fromRoadClass, uint toRoadClass, uint acrossRoadClass)
        {
            // NOTE we may save a bit of space here, but this is fast and easy
            return (turnOrRelativeTurnType << 12) | (fromRoadClass << 8) | (toRoadClass << 4) | (acrossRoadClass);
        }

        /// <summary>
        /// Joins the base and auxiliary resource texts with a blank line between them.
        /// </summary>
        public static string AzimuthRangeHeaderString
        {
            get
            {
                var baseDescriptionString = Res.TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_AzimuthRangeBaseDescription;
                var auxiliaryDescriptionString = Res.TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_AzimuthRangeAuxiliaryDescription;
                return baseDescriptionString + Environment.NewLine + Environment.NewLine + auxiliaryDescriptionString;
            }
        }

        public static String PlaceholderZeroAzimuthDescriptionString
        {
            get
            {
                // The bare zero label as the adorner formats it, laid out left to right.
                return string.Format(QueryAzimuthDescriptionFormatString(false, false, System.Windows.FlowDirection.LeftToRight), 0);
            }
        }

        public static String PlaceholderMinAzimuthDescriptionString
        {
            get
            {
                // Sample headed min label at 90, the top of the min azimuth range.
                return string.Format(QueryAzimuthDescriptionFormatString(true, true, System.Windows.FlowDirection.LeftToRight), 90);
            }
        }

        public static String PlaceholderMaxAzimuthDescriptionString
        {
            get
            {
                // Sample headed max label at 180, the top of the max azimuth range.
                return string.Format(QueryAzimuthDescriptionFormatString(true, false, System.Windows.FlowDirection.LeftToRight), 180);
            }
        }

        /// <summary>
        /// Builds a composite format string with one {0} slot for the degree value. With header
        /// text H it gives "H ({0}°)". A null or whitespace header resource falls back to the bare
        /// "{0}°", the same result as passing useHeader false.
        /// </summary>
        public static string QueryAzimuthDescriptionFormatString(bool useHeader, bool isMin, System.Windows.FlowDirection flowDirection)
        {
            var shortAzimuthString = String.Empty;
            if (useHeader)
            {
                shortAzimuthString = isMin ? Res.TravelAttributesPropertyPageViewRes.Min : Res.TravelAttributesPropertyPageViewRes.Max;
                useHeader = !string.IsNullOrWhiteSpace(shortAzimuthString);
            }
            var formatString = useHeader ? $"{shortAzimuthString + " ("}{"{0}°"}{")"}" : "{0}°";
            var ltrMarker = '\u200e';
            var rtlMarker = '\u200f';
            // Right-to-left flow adds invisible Unicode marks: a right-to-left mark after each
            // parenthesis for headed text, or left-to-right marks on both sides of the degree sign
            // for bare text. Left-to-right flow leaves the string unchanged.
            if (flowDirection == System.Windows.FlowDirection.RightToLeft)
            {
                if (useHeader)
                {
                    // these markers are unfortunately needed to ensure that text paranthesis are properly placed
                    formatString = formatString.Replace("(", $"({rtlMarker}");
                    formatString = formatString.Replace(")", $"){rtlMarker}");
                }
                else
                {
                    // this ensures that the degree sign is placed at the proper location
                    formatString = formatString.Replace("°", $"{ltrMarker}°{ltrMarker}");
                }
            }
            return formatString;
        }
    }
}
