/*
 * Computes and compares "missing" flag sets that record which traffic settings of a network
 * dataset schema are still undefined, covering historical profiles, the streets-to-profile join,
 * and the TMC and OpenLR live traffic standards. A TrafficData model is scanned field by field:
 * each blank or non-positive setting adds its atomic flag, and an absent table adds its whole
 * category instead of the flags beneath it. The Query...Modified... methods run that scan on two
 * models, start from the full category and clear each atomic flag whose values match, so the bits
 * left set mark changed components. CanUseAtomicFlag decides whether a flag's prerequisite table
 * or field is present, and the description helpers turn atomic flags into localized,
 * delimiter-joined display text. Instances only carry an immutable units domain and missing-flag
 * set, read back by IsUsingAnyTrafficFeed and DeriveUsedLiveTrafficStandards.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Encapsulates the mutable traffic flags context for the network dataset schema.
    /// </summary>
    public sealed class TrafficFlagsContext
    {
        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        internal TrafficFlagsContext()
        {
            // The parameterless form starts with no units domain and marks every flag in
            // AllCategory as missing, so a fresh context reports nothing as configured until
            // values are derived.
            UnitsDomain = UnitsDomain.Undefined;// Unknown Units Domain
            MissingFlags = TrafficSchemaTypeEnumFlag.AllCategory; //None flagged
        }

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        internal TrafficFlagsContext(UnitsDomain unitsDomain, TrafficSchemaTypeEnumFlag missingFlags)
        {
            // Both values are stored as given and never changed afterwards, because the properties
            // are get-only; a caller must build a new context to reflect edited settings.
            UnitsDomain = unitsDomain;
            MissingFlags = missingFlags;
        }

        /// <summary>
        /// Units domain
        /// </summary>
        public UnitsDomain UnitsDomain { get; }

        /// <summary>
        /// Missing defined traffic component flags
        /// </summary>
        public TrafficSchemaTypeEnumFlag MissingFlags { get; }

        /// <summary>
        /// Whether there are some live traffic feeds flags unset
        /// </summary>
        /// <returns></returns>
        internal bool IsUsingAnyTrafficFeed()
        {
            // Propagate missing flags check states to subordinate category traffic feed atomic flags
            TrafficSchemaTypeEnumFlag[] atomicFlagsToCheck = [
                   TrafficSchemaTypeEnumFlag.LiveOpenLRTrafficFeed,
                   TrafficSchemaTypeEnumFlag.LiveTMCTrafficFeed
            ];
            // CanUseAtomicFlags returns a bool array parallel to atomicFlagsToCheck, so index i in
            // both arrays refers to the same feed flag.
            bool[] canUseAtomicFlags = CanUseAtomicFlags(MissingFlags, atomicFlagsToCheck);
            bool isUsingAnyTrafficFeed = false;
            for(int i = 0; i < atomicFlagsToCheck.Length; i++)
            {
                TrafficSchemaTypeEnumFlag atomicFlag = atomicFlagsToCheck[i];
                bool canUseAtomicFlag = canUseAtomicFlags[i];
                // A feed flag whose prerequisites are missing is ignored even if its own bit is
                // clear; for example a TMC feed is skipped while the TMC table or TMC field name
                // is still missing.
                if (!canUseAtomicFlag) continue;
                // A feed counts as in use only when its bit is absent from MissingFlags; the first
                // such usable feed ends the loop and the result is true, otherwise it stays false.
                if ((MissingFlags & atomicFlag) == atomicFlag) continue; 
                isUsingAnyTrafficFeed = true;
                break;
            }
            return isUsingAnyTrafficFeed;
        }

        /// <summary>
        /// Resolve which live traffic standard's atomic flags have been marked non-missing
        /// </summary>
        /// <returns></returns>
        internal static HashSet<LiveTrafficStandard> DeriveUsedLiveTrafficStandards()
        {
            // The result holds at most two entries, one per live traffic standard, and is read
            // from the shared schema properties held by
            // NetworkDatasetSchemaPropertiesUpdateManager rather than from this instance.
            HashSet<LiveTrafficStandard> result = new HashSet<LiveTrafficStandard>();

            NetworkDatasetSchemaProps currNDSSchemaProps = NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps;
            // OpenLR is counted as used whenever an OpenLRTraffic object exists on the current
            // schema properties, without looking at any missing flags.
            OpenLRTraffic openLRTraffic = currNDSSchemaProps?.OpenLRTraffic;
            if (openLRTraffic != null)
            {
                result.Add(LiveTrafficStandard.OpenLR);
            }

            // When the schema properties or their context are null, the missing flags fall back to
            // AllCategory.
            TrafficSchemaTypeEnumFlag missingFlags = currNDSSchemaProps?.TrafficFlagsContext?.MissingFlags
            ?? TrafficSchemaTypeEnumFlag.AllCategory;
            TrafficSchemaTypeEnumFlag liveTMCMask = TrafficSchemaTypeEnumFlag.LiveTMCTrafficTableName |
                TrafficSchemaTypeEnumFlag.LiveTMCTrafficTMCFieldName |
                TrafficSchemaTypeEnumFlag.LiveTMCTrafficFeed;
            // Clearing the missing bits from the TMC mask and then forcing the feed bit back on
            // means only the table name and the TMC field name decide the result; for example with
            // only LiveTMCTrafficFeed missing, mask & ~missing gives table|field, OR-ing the feed
            // gives the full mask, so TMC is added, while a missing field name leaves that bit out
            // and the comparison fails.
            bool useLiveTMCTraffic = ((liveTMCMask & ~missingFlags) | TrafficSchemaTypeEnumFlag.LiveTMCTrafficFeed) == liveTMCMask;
            if (useLiveTMCTraffic)
            {
                result.Add(LiveTrafficStandard.TMC);
            }

            return result;
        }

        /// <summary>
        /// Query the Live Traffic Category TrafficSchemaTypeEnumFlag corresponding to a specified <see cref="LiveTrafficStandard"/> value
        /// </summary>
        internal static TrafficSchemaTypeEnumFlag GetLiveTrafficCategory(LiveTrafficStandard liveTrafficStandard)
        {
            // Unrecognized standards map to None, so callers can OR the result into a flag set
            // without effect.
            switch (liveTrafficStandard)
            {
                case LiveTrafficStandard.OpenLR:
                    return TrafficSchemaTypeEnumFlag.LiveOpenLRCategory;
                case LiveTrafficStandard.TMC:
                    return TrafficSchemaTypeEnumFlag.LiveTMCCategory;
                default:
                    return TrafficSchemaTypeEnumFlag.None;
            }
        }

        /// <summary>
        /// Query the flag corresponding to "live traffic feed field ready" for the specified Live Traffic Standard
        /// </summary>
        /// <param name="liveTrafficStandard">Live Traffic Standard</param>
        /// <returns>The enum flag of the value</returns>
        internal static TrafficSchemaTypeEnumFlag GetFeedTrafficSchemaType(LiveTrafficStandard liveTrafficStandard
        )
        {
            // Mirrors GetLiveTrafficCategory but yields the single feed flag of each standard; any
            // other standard returns None.
            switch (liveTrafficStandard)
            {
                case LiveTrafficStandard.OpenLR:
                    return TrafficSchemaTypeEnumFlag.LiveOpenLRTrafficFeed;
                case LiveTrafficStandard.TMC:
                    return TrafficSchemaTypeEnumFlag.LiveTMCTrafficFeed;
                default:
                    return TrafficSchemaTypeEnumFlag.None;
            }
        }

        /// <summary>
        /// Query the appropriate units domain for traffic profile data (of a provided TrafficData instance) based on its join table field name values
        /// </summary>
        /// <param name="trafficDataModel">TrafficData model instance</param>
        /// <param name="fallbackToSpeedUnitsDomain">Whether the speed units domain is used when no field name decides it (otherwise time)</param>
        /// <returns>The appropriate traffic profile data units domain</returns>
        internal static UnitsDomain QueryTrafficProfileDataUnitsDomain(TrafficData trafficDataModel, bool fallbackToSpeedUnitsDomain = false)
        {
            // The fallback applies both to a null model and to a model whose speed and travel time
            // field names are both blank.
            var unitsDomain = fallbackToSpeedUnitsDomain ? UnitsDomain.Speed : UnitsDomain.Time;
            if (trafficDataModel == null)
            {
                return unitsDomain;
            }
            // A speed field name takes priority: when both the speed and travel time field names
            // are set, the result is Speed.
            if (!String.IsNullOrWhiteSpace(trafficDataModel.JoinTableBaseSpeedFieldName))
            {
                unitsDomain = UnitsDomain.Speed;
            }
            else if (!String.IsNullOrWhiteSpace(trafficDataModel.JoinTableBaseTravelTimeFieldName))
            {
                unitsDomain = UnitsDomain.Time;
            }
            return unitsDomain;
        }

        /// <summary>
        /// Only derive what historical flags/data should actually be applied based on the indicated used live traffic standard(s).
        /// </summary>
        /// <param name="usedLiveTrafficStandards">The live traffic standard(s) to use.</param>
        /// <param name="trafficDataModel">Traffic data model instance to parse.</param>
        /// <param name="trafficProfileDataUnitsDomain">Traffic profile data units domain.</param>
        /// <param name="openLRTrafficModel">OpenLR traffic model instance to parse.</param>
        /// <returns>Missing flags.</returns>
        internal static TrafficSchemaTypeEnumFlag QueryUpdatedMissingFlags(
            HashSet<LiveTrafficStandard> usedLiveTrafficStandards,
            TrafficData trafficDataModel,
            UnitsDomain trafficProfileDataUnitsDomain,
            OpenLRTraffic openLRTrafficModel)
        {
            // A null model returns AllCategory at once, before any live standard is examined.
            if (trafficDataModel == null)
            {
                return TrafficSchemaTypeEnumFlag.AllCategory;
            }
            // The historical scan can blank the unused freeflow field name on trafficDataModel, so
            // the model is changed as a side effect of this call.
            TrafficSchemaTypeEnumFlag missingFlags = QueryHistoricalMissingFlags(trafficDataModel,
                trafficProfileDataUnitsDomain);

            // With no live standard chosen, the whole live category is marked missing in one step.
            if (usedLiveTrafficStandards == null || usedLiveTrafficStandards.Count == 0)
            {
                missingFlags |= TrafficSchemaTypeEnumFlag.LiveCategory;
            }
            else
            {
                // Each chosen standard contributes its own detailed missing flags, while an
                // unchosen one has its whole category marked missing so its settings never look
                // defined.
                if (usedLiveTrafficStandards.Contains(LiveTrafficStandard.OpenLR))
                {
                    missingFlags |= OpenLRTraffic.QueryMissingOpenLRLiveTrafficFlags(openLRTrafficModel);
                }
                else
                {
                    // Marking the OpenLR category here keeps OpenLR-specific flags set even when
                    // the OpenLR model itself holds values.
                    missingFlags |= TrafficSchemaTypeEnumFlag.LiveOpenLRCategory;
                }

                if (usedLiveTrafficStandards.Contains(LiveTrafficStandard.TMC))
                {
                    // The TMC details are read from the same TrafficData model used for the
                    // historical scan.
                    missingFlags |= QueryMissingTMCLiveTrafficFlags(trafficDataModel);
                }
                else
                {
                    // As with OpenLR, an unused TMC standard reports its entire category missing.
                    missingFlags |= TrafficSchemaTypeEnumFlag.LiveTMCCategory;
                }
            }

            return missingFlags;
        }

        /// <summary>
        /// Derive the value for the Missing Traffic Schema Type Flags from the traffic data model for <see cref="NetworkDatasetSchemaProps"/>.
        /// </summary>
        /// <remarks>
        /// The TrafficData model supplied should indicate the desired active traffic feed so the missing flags catches any live traffic standards unique flags.
        /// </remarks>
        internal static TrafficSchemaTypeEnumFlag DeriveMissingFlags(
            TrafficData trafficDataModel,
            UnitsDomain trafficProfileDataUnitsDomain,
            OpenLRTraffic openLRTraffic)
        {
           // Historical Traffic Missing Flags
           TrafficSchemaTypeEnumFlag missingFlagsHistorical = QueryHistoricalMissingFlags(trafficDataModel,
                trafficProfileDataUnitsDomain);

            // OpenLR Live Traffic Missing Flags
            TrafficSchemaTypeEnumFlag missingFlagsLiveOpenLR = OpenLRTraffic.QueryMissingOpenLRLiveTrafficFlags(openLRTraffic);

            // TMC Live Traffic Missing Flags
            TrafficSchemaTypeEnumFlag missingFlagsLiveTMC = QueryMissingTMCLiveTrafficFlags(trafficDataModel);

            // Combine Missing Flags (OpenLR OR TMC)
            TrafficSchemaTypeEnumFlag missingFlagsLive = missingFlagsLiveOpenLR | missingFlagsLiveTMC;
            // Combine Missing Flags (Live OR Historical)
            TrafficSchemaTypeEnumFlag missingFlags = missingFlagsHistorical | missingFlagsLive;

            // Unlike QueryUpdatedMissingFlags, both live standards are always evaluated and OR-ed
            // together with the historical flags, so the result depends on which feed the supplied
            // model indicates rather than on a chosen set of standards; the historical and TMC
            // scans each return AllCategory for a null model, and the historical scan also blanks
            // the unused freeflow field name on the model.
            return missingFlags;
        }

        /// <summary>
        /// Derive the missing historical traffic flags for the indicated data values
        /// </summary>
        /// <param name="trafficDataModel"></param>
        /// <param name="trafficProfileDataUnitsDomain"></param>
        /// <returns></returns>
        internal static TrafficSchemaTypeEnumFlag QueryHistoricalMissingFlags(
            TrafficData trafficDataModel,
            UnitsDomain trafficProfileDataUnitsDomain)
        {
            // A null model reports every flag in AllCategory as missing, which callers such as the
            // Modified comparisons rely on when one side is absent.
            if (trafficDataModel == null)
            {
                return TrafficSchemaTypeEnumFlag.AllCategory;
            }
            // Flags start empty and each check below only adds bits, so the result is the union of
            // every missing item found.
            TrafficSchemaTypeEnumFlag missingFlags = TrafficSchemaTypeEnumFlag.None;
            // Traffic profiles
            if (!String.IsNullOrWhiteSpace(trafficDataModel.ProfilesTableName))
            {
                // Time slice fields are checked only when a profiles table is named; without one
                // the whole profiles category is flagged instead of the individual fields.
                if (String.IsNullOrWhiteSpace(trafficDataModel.FirstTimeSliceFieldName))
                {
                    missingFlags |= TrafficSchemaTypeEnumFlag.FirstTimeSliceFieldName;
                }
                if (String.IsNullOrWhiteSpace(trafficDataModel.LastTimeSliceFieldName))
                {
                    missingFlags |= TrafficSchemaTypeEnumFlag.LastTimeSliceFieldName;
                }
                // A duration of zero or less counts as undefined, so for example 0 or -15 minutes
                // both flag TimeSliceDurationInMinutes.
                if (trafficDataModel.TimeSliceDurationInMinutes <= 0)
                {
                    missingFlags |= TrafficSchemaTypeEnumFlag.TimeSliceDurationInMinutes;
                }
            }
            else
            {
                // Flagging the category rather than separate fields lets CanUseAtomicFlag and the
                // comparisons treat every profiles setting as unavailable.
                missingFlags |= TrafficSchemaTypeEnumFlag.TrafficProfilesCategory;
            }

            // Traffic profile to street joins
            if (!String.IsNullOrWhiteSpace(trafficDataModel.JoinTableName))
            {
                // fieldName stays empty when the units domain is neither Time nor Speed, so the
                // freeflow field is then reported missing.
                string fieldName = string.Empty;
                // The units domain picks which freeflow field is relevant and blanks the other one
                // on the model, so the model keeps at most one freeflow field name after this
                // call.
                switch (trafficProfileDataUnitsDomain)
                {
                    case UnitsDomain.Time:
                        fieldName = trafficDataModel.JoinTableBaseTravelTimeFieldName;
                        trafficDataModel.JoinTableBaseSpeedFieldName = string.Empty;
                        break;
                    case UnitsDomain.Speed:
                        fieldName = trafficDataModel.JoinTableBaseSpeedFieldName;
                        trafficDataModel.JoinTableBaseTravelTimeFieldName = string.Empty;
                        break;
                    // With an undefined domain both freeflow field names are cleared, and the
                    // empty fieldName then flags JoinTableFreeflowFieldName.
                    default:
                        trafficDataModel.JoinTableBaseTravelTimeFieldName = string.Empty;
                        trafficDataModel.JoinTableBaseSpeedFieldName = string.Empty;
                        break;
                }
                // Whitespace-only names count as missing, the same as null or empty.
                if (String.IsNullOrWhiteSpace(fieldName))
                {
                    missingFlags |= TrafficSchemaTypeEnumFlag.JoinTableFreeflowFieldName;
                }
                // Enum.GetValues returns the days sorted by value, Sunday through Saturday, so
                // each array index lines up with the day of the same position.
                DayOfWeek[] daysOfWeek = Enum.GetValues<DayOfWeek>();
                string?[] joinTableProfileIdFieldNames = trafficDataModel.JoinTableProfileIDFieldNames;
                // Zip stops at the shorter sequence, so an array with fewer than seven names
                // leaves the trailing days unflagged; for example names ["A", " ", "B"] pair
                // Sunday, Monday and Tuesday only, and just Monday is reported missing.
                IEnumerable<(DayOfWeek DayOfWeek, string? FieldName)> daysOfWeekProfileFieldNamePairs =
                    daysOfWeek.Zip(
                            joinTableProfileIdFieldNames,
                            (dow, fn) => (DayOfWeek: dow, FieldName: fn))
                        .Where(ngc => String.IsNullOrWhiteSpace(ngc.FieldName));
                foreach ((DayOfWeek DayOfWeek, string? FieldName) emptyProfileIdFieldName in daysOfWeekProfileFieldNamePairs)
                {
                    // The flag for each day with a blank name comes from the view model's
                    // day-to-flag mapping and is OR-ed into the result.
                    TrafficSchemaTypeEnumFlag trafficSchemaTypeEnumFlag = TrafficStreetsProfileIDFieldAssignmentViewModel.QueryTrafficSchemaTypeEnumFlag(emptyProfileIdFieldName.DayOfWeek);
                    missingFlags |= trafficSchemaTypeEnumFlag;
                }
            }
            else
            {
                // Without a join table the whole profile assignment category is flagged, covering
                // the freeflow field and every day's profile ID field.
                missingFlags |= TrafficSchemaTypeEnumFlag.ProfileAssignmentCategory;
            }
            return missingFlags;
        }

        /// <summary>
        /// Derive the missing TMC live traffic flags for the indicated traffic data
        /// </summary>
        /// <param name="trafficDataModel"></param>
        /// <returns></returns>
        internal static TrafficSchemaTypeEnumFlag QueryMissingTMCLiveTrafficFlags(TrafficData trafficDataModel)
        {
            // A null model returns AllCategory, matching the historical scan so comparisons can
            // treat a missing side uniformly.
            if (trafficDataModel == null)
            {
                return TrafficSchemaTypeEnumFlag.AllCategory;
            }
            TrafficSchemaTypeEnumFlag missingFlags = TrafficSchemaTypeEnumFlag.None;
            // The TMC field name is checked only when the live traffic table is named.
            if (!String.IsNullOrWhiteSpace(trafficDataModel.DynamicTrafficTableName))
            {
                if (String.IsNullOrWhiteSpace(trafficDataModel.DynamicTrafficTMCFieldName))
                {
                    missingFlags |= TrafficSchemaTypeEnumFlag.LiveTMCTrafficTMCFieldName;
                }
            }
            else
            {
                // With no table, both the table and its TMC field name are flagged, since the
                // field cannot be defined without the table.
                missingFlags |= TrafficSchemaTypeEnumFlag.LiveTMCTrafficTableName | TrafficSchemaTypeEnumFlag.LiveTMCTrafficTMCFieldName;
            }

            // The feed is checked independently of the table: a null feed location from the feed
            // manager flags LiveTMCTrafficFeed even when the table and field are set.
            if (TMCLiveTrafficFeedManager.QueryTMCFeedLocationToApply(trafficDataModel, true) is null)
            {
                missingFlags |= TrafficSchemaTypeEnumFlag.LiveTMCTrafficFeed;
            }

            return missingFlags;
        }

        /// <summary>
        /// Historical Traffic Category
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="trafficProfileDataUnitsDomain"></param>
        /// <returns></returns>
        internal static TrafficSchemaTypeEnumFlag QueryModifiedHistoricalTrafficComponentFlags(
            TrafficData a, TrafficData b, UnitsDomain trafficProfileDataUnitsDomain)
        {
            // Two null models are treated as unchanged, so no flags are returned.
            if (a == null && b == null)
            {
                return TrafficSchemaTypeEnumFlag.None;
            }
            // The result starts as the whole historical category; each atomic flag whose values
            // match on both sides is cleared, and the set bits that remain mark modified settings.
            TrafficSchemaTypeEnumFlag category = TrafficSchemaTypeEnumFlag.HistoricalCategory;
            // QueryHistoricalMissingFlags accepts nulls
            TrafficSchemaTypeEnumFlag aMissingFlags = QueryHistoricalMissingFlags(a, trafficProfileDataUnitsDomain);
            // These scans can blank the unused freeflow field name on both a and b, which also
            // affects the units domain resolved for each model further down.
            TrafficSchemaTypeEnumFlag bMissingFlags = QueryHistoricalMissingFlags(b, trafficProfileDataUnitsDomain);

            // atomic and isSame are reused by every block below, and each block resets isSame
            // before comparing.
            TrafficSchemaTypeEnumFlag atomic = TrafficSchemaTypeEnumFlag.None;
            bool isSame = false;

            //----------
            // Profiles
            //----------
            atomic = TrafficSchemaTypeEnumFlag.ProfilesTableName;
            isSame = false;
            // A flag missing on one side and present on the other stays set as modified; only
            // matching states reach the value comparison.
            if (aMissingFlags.HasFlag(atomic) == bMissingFlags.HasFlag(atomic))
            {
                // They're both either not defined
                if (aMissingFlags.HasFlag(atomic))
                {
                    // Missing on both sides counts as unchanged, since there is no value to
                    // compare.
                    isSame = true;
                }
                else
                {
                    // Table names compare ordinal and case-insensitively, so "Profiles" and
                    // "PROFILES" count as the same.
                    isSame = String.Equals(a.ProfilesTableName, b.ProfilesTableName, StringComparison.OrdinalIgnoreCase);
                }
                if (isSame)
                {
                    category &= ~atomic;
                }
            }

            // Here isSame still holds the table name result; when the tables differ or neither
            // defines one, the time slice flags are never cleared and stay reported as modified.
            if (isSame && !aMissingFlags.HasFlag(atomic))
            {
                //only compare additional properties if the table names are the same and defined

                atomic = TrafficSchemaTypeEnumFlag.FirstTimeSliceFieldName;
                isSame = false;
                if (aMissingFlags.HasFlag(atomic) == bMissingFlags.HasFlag(atomic))
                {
                    // They're both either not defined
                    if (aMissingFlags.HasFlag(atomic))
                    {
                        isSame = true;
                    }
                    else
                    {
                        isSame = String.Equals(a.FirstTimeSliceFieldName, b.FirstTimeSliceFieldName, StringComparison.OrdinalIgnoreCase);
                    }
                    if (isSame)
                    {
                        category &= ~atomic;
                    }
                }

                atomic = TrafficSchemaTypeEnumFlag.LastTimeSliceFieldName;
                isSame = false;
                if (aMissingFlags.HasFlag(atomic) == bMissingFlags.HasFlag(atomic))
                {
                    // They're both either not defined
                    if (aMissingFlags.HasFlag(atomic))
                    {
                        isSame = true;
                    }
                    else
                    {
                        isSame = String.Equals(a.LastTimeSliceFieldName, b.LastTimeSliceFieldName, StringComparison.OrdinalIgnoreCase);
                    }
                    if (isSame)
                    {
                        category &= ~atomic;
                    }
                }

                atomic = TrafficSchemaTypeEnumFlag.TimeSliceDurationInMinutes;
                isSame = false;
                if (aMissingFlags.HasFlag(atomic) == bMissingFlags.HasFlag(atomic))
                {
                    // They're both either not defined
                    if (aMissingFlags.HasFlag(atomic))
                    {
                        isSame = true;
                    }
                    else
                    {
                        // Durations compare as plain numbers, so a value of 0 on both sides counts
                        // as the same even though the missing scan would report it.
                        isSame = a.TimeSliceDurationInMinutes == b.TimeSliceDurationInMinutes;
                    }
                    if (isSame)
                    {
                        category &= ~atomic;
                    }
                }

                atomic = TrafficSchemaTypeEnumFlag.FirstTimeSliceStartTime;
                isSame = false;
                if (aMissingFlags.HasFlag(atomic) == bMissingFlags.HasFlag(atomic))
                {
                    // They're both either not defined
                    if (aMissingFlags.HasFlag(atomic))
                    {
                        isSame = true;
                    }
                    else
                    {
                        // The start time is compared only when both sides agree on its missing
                        // state; the historical scan itself never sets this flag.
                        isSame = a.FirstTimeSliceStartTime == b.FirstTimeSliceStartTime;
                    }
                    if (isSame)
                    {
                        category &= ~atomic;
                    }
                }
            }

            //----------
            // Join Table
            //----------
            atomic = TrafficSchemaTypeEnumFlag.JoinTableName;
            // The join table block repeats the same pattern independently of the profiles block,
            // so a change in one does not hide the result of the other.
            isSame = false;
            if (aMissingFlags.HasFlag(atomic) == bMissingFlags.HasFlag(atomic))
            {
                // They're both either not defined
                if (aMissingFlags.HasFlag(atomic))
                {
                    isSame = true;
                }
                else
                {
                    isSame = String.Equals(a.JoinTableName, b.JoinTableName, StringComparison.OrdinalIgnoreCase);
                }
                if (isSame)
                {
                    category &= ~atomic;
                }
            }

            // Freeflow, units and day-of-week profile ID flags are compared only when both join
            // table names are defined and equal.
            if (isSame && !aMissingFlags.HasFlag(atomic))
            {
                //only compare additional properties if the table names are the same and defined

                UnitsDomain aTrafficProfileUnitsDomain = TrafficFlagsContext.QueryTrafficProfileDataUnitsDomain(a);
                // Called without a fallback, so a model whose relevant freeflow field is blank
                // resolves to Time; after the earlier scans blanked the unused field, the domain
                // follows the field that remains.
                UnitsDomain bTrafficProfileUnitsDomain = TrafficFlagsContext.QueryTrafficProfileDataUnitsDomain(b);

                atomic = TrafficSchemaTypeEnumFlag.JoinTableFreeflowFieldName;
                isSame = false;
                // When the two models resolve to different units domains, isSame stays false and
                // the freeflow flag is kept as modified.
                if (aMissingFlags.HasFlag(atomic) == bMissingFlags.HasFlag(atomic))
                {
                    // They're both either not defined
                    if (aMissingFlags.HasFlag(atomic))
                    {
                        isSame = true;
                    }
                    else if (aTrafficProfileUnitsDomain == bTrafficProfileUnitsDomain)
                    {
                        // These defaults stay empty for an undefined domain, so the two names then
                        // compare as equal.
                        string aFreeflowFieldName = String.Empty;
                        string bFreeflowFieldName = String.Empty;
                        switch (aTrafficProfileUnitsDomain)
                        {
                            case UnitsDomain.Time:
                                aFreeflowFieldName = a.JoinTableBaseTravelTimeFieldName;
                                bFreeflowFieldName = b.JoinTableBaseTravelTimeFieldName;
                                break;
                            case UnitsDomain.Speed:
                                aFreeflowFieldName = a.JoinTableBaseSpeedFieldName;
                                bFreeflowFieldName = b.JoinTableBaseSpeedFieldName;
                                break;
                            default:
                                break;
                        }
                        // Freeflow field names compare ordinal and case-insensitively, like the
                        // table names.
                        isSame = String.Equals(aFreeflowFieldName, bFreeflowFieldName, StringComparison.OrdinalIgnoreCase);
                    }
                    if (isSame)
                    {
                        category &= ~atomic;
                    }
                }

                atomic = TrafficSchemaTypeEnumFlag.JoinTableUnits;
                isSame = false;
                if (aMissingFlags.HasFlag(atomic) == bMissingFlags.HasFlag(atomic))
                {
                    // They're both either not defined
                    if (aMissingFlags.HasFlag(atomic))
                    {
                        isSame = true;
                    }
                    else if (aTrafficProfileUnitsDomain == bTrafficProfileUnitsDomain)
                    {
                        // For an undefined domain unitsSame stays false, so the units flag remains
                        // set as modified.
                        bool unitsSame = false;
                        switch (aTrafficProfileUnitsDomain)
                        {
                            case UnitsDomain.Time:
                                unitsSame = a.JoinTableBaseTravelTimeUnits == b.JoinTableBaseTravelTimeUnits;
                                break;
                            case UnitsDomain.Speed:
                                unitsSame = a.JoinTableBaseSpeedUnits == b.JoinTableBaseSpeedUnits;
                                break;
                            default:
                                break;
                        }
                        // Units are compared with ==, so two unit values count as the same only
                        // when they are equal under that operator.
                        isSame = unitsSame;
                    }
                    if (isSame)
                    {
                        category &= ~atomic;
                    }
                }

                // Only compare differences as much as possible based on LHS - in all cases consider sizes, as non-null but empty values could tax this check
                string?[] aJoinTableProfileIDFieldNames = a.JoinTableProfileIDFieldNames;
                string?[] bJoinTableProfileIDFieldNames = b.JoinTableProfileIDFieldNames;
                // A null profile ID array is treated as length zero, so no day's names can be
                // compared from it.
                int maxA = aJoinTableProfileIDFieldNames?.Length ?? 0;
                int maxB = bJoinTableProfileIDFieldNames?.Length ?? 0;
                // The array order Sunday to Saturday matches the index order of
                // JoinTableProfileIDFieldNames, so flag i pairs with name i.
                var dowAtomicFlags = new[]
                {
                    TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Sunday
                    , TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Monday
                    , TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Tuesday
                    , TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Wednesday
                    , TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Thursday
                    , TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Friday
                    , TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Saturday
                };
                // Each day is judged on its own, so one changed day leaves only that day's flag
                // set.
                for (int i = 0; i < dowAtomicFlags.Length; i++)
                {
                    atomic = dowAtomicFlags[i];
                    isSame = false;
                    if (aMissingFlags.HasFlag(atomic) == bMissingFlags.HasFlag(atomic))
                    {
                        // They're both either not defined
                        if (aMissingFlags.HasFlag(atomic))
                        {
                            isSame = true;
                        }
                        else if(maxA > i && maxB > i)
                        {
                            // This comparison runs only when both arrays reach index i; if either
                            // array is shorter, isSame stays false and that day is kept as
                            // modified.
                            isSame = String.Equals(aJoinTableProfileIDFieldNames[i], bJoinTableProfileIDFieldNames[i], StringComparison.OrdinalIgnoreCase);
                        }
                        if (isSame)
                        {
                            category &= ~atomic;
                        }
                    }
                }
            }
            // The result is a subset of HistoricalCategory; for example, if only the Monday
            // profile ID name differs, just JoinTableProfileIDFieldName_Monday remains set.
            return category;
        }

        /// <summary>
        /// Live Traffic Category
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        internal static TrafficSchemaTypeEnumFlag QueryModifiedTMCLiveTrafficComponentFlags(TrafficData a, TrafficData b
        )
        {
            // Mirrors the historical comparison: two null models mean no change, and the result
            // starts from the full TMC category with matching flags cleared.
            if (a == null && b == null)
            {
                return TrafficSchemaTypeEnumFlag.None;
            }
            // Bits of the TMC category that are never checked below, if any, are never cleared and
            // always come back as modified.
            TrafficSchemaTypeEnumFlag category = TrafficSchemaTypeEnumFlag.LiveTMCCategory;
            // QueryMissingTMCLiveTrafficFlags accepts nulls
            TrafficSchemaTypeEnumFlag aMissingFlags = QueryMissingTMCLiveTrafficFlags(a);
            // The scan resolves the feed location for each model through the feed manager, the
            // same lookup used again for the feed comparison.
            TrafficSchemaTypeEnumFlag bMissingFlags = QueryMissingTMCLiveTrafficFlags(b);

            TrafficSchemaTypeEnumFlag atomic = TrafficSchemaTypeEnumFlag.None;
            bool isSame = false;

            //----------
            // Live Traffic Table
            //----------
            atomic = TrafficSchemaTypeEnumFlag.LiveTMCTrafficTableName;
            isSame = false;
            // A table defined on one side only keeps LiveTMCTrafficTableName set as modified.
            if (aMissingFlags.HasFlag(atomic) == bMissingFlags.HasFlag(atomic))
            {
                // They're both either not defined
                if (aMissingFlags.HasFlag(atomic))
                {
                    isSame = true;
                }
                else
                {
                    isSame = String.Equals(a.DynamicTrafficTableName, b.DynamicTrafficTableName, StringComparison.OrdinalIgnoreCase);
                }
                if (isSame)
                {
                    category &= ~atomic;
                }
            }

            // The TMC field name is compared only when both sides define the same table; otherwise
            // that flag stays set.
            if (isSame && !aMissingFlags.HasFlag(atomic))
            {
                //only compare additional properties if the table names are the same and defined

                atomic = TrafficSchemaTypeEnumFlag.LiveTMCTrafficTMCFieldName;
                isSame = false;
                if (aMissingFlags.HasFlag(atomic) == bMissingFlags.HasFlag(atomic))
                {
                    // They're both either not defined
                    if (aMissingFlags.HasFlag(atomic))
                    {
                        isSame = true;
                    }
                    else
                    {
                        isSame = String.Equals(a.DynamicTrafficTMCFieldName, b.DynamicTrafficTMCFieldName, StringComparison.OrdinalIgnoreCase);
                    }
                    if (isSame)
                    {
                        category &= ~atomic;
                    }
                }
            }

            atomic = TrafficSchemaTypeEnumFlag.LiveTMCTrafficFeed;
            isSame = false;
            // The feed is compared whatever the table and field results are, because the missing
            // scan checks it separately.
            if (aMissingFlags.HasFlag(atomic) == bMissingFlags.HasFlag(atomic))
            {
                // They're both either not defined
                if (aMissingFlags.HasFlag(atomic))
                {
                    isSame = true;
                }
                else
                {
                    // Both locations come from the same lookup used in the missing scan, so they
                    // are non-null whenever the feed flag is absent on both sides.
                    TrafficFeedLocation aTrafficFeedLocation = TMCLiveTrafficFeedManager.QueryTMCFeedLocationToApply(a, true);
                    TrafficFeedLocation bTrafficFeedLocation = TMCLiveTrafficFeedManager.QueryTMCFeedLocationToApply(b, true);

                    // The two feed locations are compared by their serialized text,
                    // case-insensitively, rather than by object identity, so two separately built
                    // but equal locations count as the same.
                    string aTrafficFeedSerialized = ArcGIS.Core.Internal.CIM.CartoXSerializer.SerializeObject(aTrafficFeedLocation);
                    string bTrafficFeedSerialized = ArcGIS.Core.Internal.CIM.CartoXSerializer.SerializeObject(bTrafficFeedLocation);
                    isSame = String.Equals(aTrafficFeedSerialized, bTrafficFeedSerialized, StringComparison.OrdinalIgnoreCase);
                }
                if (isSame)
                {
                    category &= ~atomic;
                }
            }

            // A result of None means the TMC settings of both models are equivalent.
            return category;
        }

        /// <summary>
        /// Maps an atomic flag to the category it belongs to; flags that are not atomic, and atomic
        /// flags not listed below, yield None.
        /// </summary>
        internal static TrafficSchemaTypeEnumFlag GetParentCategoryOfAtomicFlag(TrafficSchemaTypeEnumFlag atomicFlag)
        {
            // The atomic check runs first, so only flags that are single set bits and defined enum
            // values reach the switch.
            if (!IsAtomicTrafficSchemaTypeEnumFlag(atomicFlag))
            {
                return TrafficSchemaTypeEnumFlag.None;
            }

            TrafficSchemaTypeEnumFlag category;
            // Atomic flags such as TimeSliceDurationInMinutes, FirstTimeSliceStartTime,
            // JoinTableFreeflowFieldName and JoinTableUnits are not listed and fall to None.
            switch (atomicFlag)
            {
                // Has Traffic Profile(s) Historical Category
                case TrafficSchemaTypeEnumFlag.ProfilesTableName:
                case TrafficSchemaTypeEnumFlag.FirstTimeSliceFieldName:
                case TrafficSchemaTypeEnumFlag.LastTimeSliceFieldName:
                    category = TrafficSchemaTypeEnumFlag.TrafficProfilesCategory;
                    break;
                // Has Street Profiles Historical Category
                case TrafficSchemaTypeEnumFlag.JoinTableName:
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Sunday:
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Monday:
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Tuesday:
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Wednesday:
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Thursday:
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Friday:
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Saturday:
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldNameCategory:
                    category = TrafficSchemaTypeEnumFlag.ProfileAssignmentCategory;
                    break;
                // Historical
                case TrafficSchemaTypeEnumFlag.TrafficProfilesCategory:
                case TrafficSchemaTypeEnumFlag.ProfileAssignmentCategory:
                    category = TrafficSchemaTypeEnumFlag.HistoricalCategory;
                    break;
                // TMC Live Traffic
                case TrafficSchemaTypeEnumFlag.LiveTMCTrafficTableName:
                case TrafficSchemaTypeEnumFlag.LiveTMCTrafficTMCFieldName:
                case TrafficSchemaTypeEnumFlag.LiveTMCTrafficFeed:
                    category = TrafficSchemaTypeEnumFlag.LiveTMCCategory;
                    break;
                // OpenLR Live Traffic
                case TrafficSchemaTypeEnumFlag.LiveOpenLRTrafficAttributeAssignments:
                case TrafficSchemaTypeEnumFlag.LiveOpenLRTrafficFeed:
                    category = TrafficSchemaTypeEnumFlag.LiveOpenLRCategory;
                    break;
                default:
                    category = TrafficSchemaTypeEnumFlag.None;
                    break;
            }
            return category;
        }

        /// <summary>
        /// Decides whether an atomic flag's prerequisites are satisfied in missingFlags; it answers
        /// false for flags whose parent category is None, including non-atomic flags.
        /// </summary>
        internal static bool CanUseAtomicFlag(TrafficSchemaTypeEnumFlag missingFlags, TrafficSchemaTypeEnumFlag atomicFlag)
        {
            bool canUse = false;
            // The parent category selects the dependency rule; within each category the table flag
            // itself is always usable and the fields beneath it need that table.
            switch (GetParentCategoryOfAtomicFlag(atomicFlag))
            {
                case TrafficSchemaTypeEnumFlag.TrafficProfilesCategory:
                    // Profiles Table Name complete can use any of the 3 Traffic Profiles atomic flags
                    if (atomicFlag == TrafficSchemaTypeEnumFlag.ProfilesTableName)
                    {
                        canUse = true;
                    }
                    // First & Last Time Slice Field Name : must have Profiles Table Name set
                    else
                    {
                        // A bitwise test of zero means ProfilesTableName is not missing, so the
                        // time slice fields become usable once the table is defined.
                        canUse = (missingFlags & TrafficSchemaTypeEnumFlag.ProfilesTableName) == 0;
                    }
                    break;
                case TrafficSchemaTypeEnumFlag.ProfileAssignmentCategory:
                    if (atomicFlag == TrafficSchemaTypeEnumFlag.JoinTableName)
                    {
                        canUse = true;
                    }
                    else
                    {
                        canUse = (missingFlags & TrafficSchemaTypeEnumFlag.JoinTableName) == 0;
                    }
                    break;
                case TrafficSchemaTypeEnumFlag.HistoricalCategory:
                    // Flags whose parent is the historical category have no further prerequisites
                    // and are always usable.
                    canUse = true;
                    break;
                case TrafficSchemaTypeEnumFlag.LiveOpenLRCategory:
                    if (atomicFlag == TrafficSchemaTypeEnumFlag.LiveOpenLRTrafficAttributeAssignments)
                    {
                        canUse = true;
                    }
                    else if (atomicFlag == TrafficSchemaTypeEnumFlag.LiveOpenLRTrafficFeed)
                    {
                        canUse = true;
                    }
                    break;
                case TrafficSchemaTypeEnumFlag.LiveTMCCategory:
                    if (atomicFlag == TrafficSchemaTypeEnumFlag.LiveTMCTrafficTableName)
                    {
                        canUse = true;
                    }
                    else
                    {
                        // Can only use [Dynamic Traffic TMC Field Name] or [Live Traffic Feed] if [Dynamic Traffic Table] is supplied
                        canUse = (missingFlags & TrafficSchemaTypeEnumFlag.LiveTMCTrafficTableName) == 0;
                        // The chain is table, then TMC field, then feed: for example with only
                        // LiveTMCTrafficTMCFieldName missing, the field name is usable but the
                        // feed is not.
                        if (canUse)
                        {
                            // Can only use [Live Traffic Feed] if [Dynamic Traffic TMC Field Name] is supplied
                            if(atomicFlag == TrafficSchemaTypeEnumFlag.LiveTMCTrafficFeed)
                            {
                                // This extra check applies only to the feed; the TMC field name
                                // needs just the table.
                                canUse = (missingFlags & TrafficSchemaTypeEnumFlag.LiveTMCTrafficTMCFieldName) == 0;
                            }
                        }
                    }
                    break;
                default:
                    // Unmapped categories leave canUse false.
                    break;
            }
            return canUse;
        }

        /// <summary>
        /// Evaluates CanUseAtomicFlag for each flag against the same missing set and returns the
        /// answers in input order.
        /// </summary>
        internal static bool[] CanUseAtomicFlags(TrafficSchemaTypeEnumFlag missingFlags, TrafficSchemaTypeEnumFlag[] atomicFlags)
        {
            // A null or empty input yields an empty array, so callers indexing the result by their
            // own array length must pass the same array.
            if(atomicFlags == null || atomicFlags.Length == 0)
            {
                return Array.Empty<bool>();
            }
            // Each result is computed independently, with no ordering dependence between flags.
            return atomicFlags.Select(f => CanUseAtomicFlag(missingFlags, f)).ToArray();
        }

        /// <summary>
        /// Retrieve the descriptive display names for the indicated **atomic** traffic flags
        /// </summary>
        /// <param name="subsetSchemaTypeEnumFlags">An 'or'-ed combination of TrafficSchemaTypeEnumFlag atomic flag values</param>
        /// <param name="trafficProfileDataUnitsDomain">Traffic profile data units domain</param>
        /// <returns>A comma-deliniated string of the descriptions of the atomic flags.</returns>
        internal static string QueryAtomicTrafficSchemaTypeEnumFlagDescriptions(
            TrafficSchemaTypeEnumFlag subsetSchemaTypeEnumFlags,
            UnitsDomain trafficProfileDataUnitsDomain)
        {
            // Descriptions are collected in enum value order, not in the order the flags were
            // combined.
            List<string> descriptions = new List<string>();
            // Only defined single-bit values are considered, so category values in the enum are
            // never described directly.
            var singleFlags = Enum.GetValues<TrafficSchemaTypeEnumFlag>().Where(IsAtomicTrafficSchemaTypeEnumFlag);
            foreach (var singleFlag in singleFlags)
            {
                // A flag is included only when all of its bits are present in the subset; being a
                // single bit, this is a plain membership test.
                if ((subsetSchemaTypeEnumFlags & singleFlag) != singleFlag)
                {
                    continue;
                }
                string description = QueryAtomicTrafficSchemaTypeEnumFlagDescription(singleFlag, trafficProfileDataUnitsDomain);
                if (!String.IsNullOrWhiteSpace(description))
                {
                    descriptions.Add(description);
                }
            }
            // Blank descriptions were skipped, so the joined string has no empty entries; an input
            // with no described flags gives an empty string.
            return String.Join(StringUtility.DefaultListDelimiter(true, true), descriptions);
        }

        /// <summary>
        /// Returns the localized header text for one atomic flag, or an empty string for flags
        /// without a description.
        /// </summary>
        private static string QueryAtomicTrafficSchemaTypeEnumFlagDescription(
            TrafficSchemaTypeEnumFlag singleSchemaTypeEnumFlag,
            UnitsDomain trafficProfileDataUnitsDomain)
        {
            string desc = String.Empty;
            // The sentinel stays below Sunday unless a day-of-week flag sets it, which is what the
            // later day-name check relies on.
            DayOfWeek dayOfWeekValue = (DayOfWeek)(-1); // -1 to not clash with an actual day of week value
            switch (singleSchemaTypeEnumFlag)
            {
                // Traffic Profiles Category
                case TrafficSchemaTypeEnumFlag.ProfilesTableName:
                    desc = TrafficSettingsPropertyPageViewRes.Historical_ProfilesTableHeader;
                    break;
                case TrafficSchemaTypeEnumFlag.FirstTimeSliceFieldName:
                    desc = TrafficSettingsPropertyPageViewRes.Historical_FirstTimeSliceFieldHeader;
                    break;
                case TrafficSchemaTypeEnumFlag.LastTimeSliceFieldName:
                    desc = TrafficSettingsPropertyPageViewRes.Historical_LastTimeSliceFieldHeader;
                    break;

                // Traffic Profile Assignment Category
                case TrafficSchemaTypeEnumFlag.JoinTableName:
                    desc = TrafficSettingsPropertyPageViewRes.Historical_StreetsProfilesJoinTableHeader;
                    break;
                case TrafficSchemaTypeEnumFlag.JoinTableFreeflowFieldName:
                    // With an undefined units domain the freeflow flag gets no description and is
                    // dropped by the caller.
                    switch (trafficProfileDataUnitsDomain)
                    {
                        case UnitsDomain.Time:
                            desc = TrafficSettingsPropertyPageViewRes.Historical_TrafficProfilesFreeflowTimeFieldHeader;
                            break;
                        case UnitsDomain.Speed:
                            desc = TrafficSettingsPropertyPageViewRes.Historical_TrafficProfilesFreeflowSpeedFieldHeader;
                            break;
                        default:
                            break;
                    }
                    break;
                // Day flags set only the day here; their text is built after the switch from the
                // localized day name.
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Sunday:
                    dayOfWeekValue = DayOfWeek.Sunday;
                    break;
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Monday:
                    dayOfWeekValue = DayOfWeek.Monday;
                    break;
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Tuesday:
                    dayOfWeekValue = DayOfWeek.Tuesday;
                    break;
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Wednesday:
                    dayOfWeekValue = DayOfWeek.Wednesday;
                    break;
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Thursday:
                    dayOfWeekValue = DayOfWeek.Thursday;
                    break;
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Friday:
                    dayOfWeekValue = DayOfWeek.Friday;
                    break;
                case TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Saturday:
                    dayOfWeekValue = DayOfWeek.Saturday;
                    break;
                
                // Live TMC Traffic Category
                case TrafficSchemaTypeEnumFlag.LiveTMCTrafficTableName:
                    desc = TrafficSettingsPropertyPageViewRes.Live_TMC_TrafficTableHeader;
                    break;
                case TrafficSchemaTypeEnumFlag.LiveTMCTrafficTMCFieldName:
                    desc = TrafficSettingsPropertyPageViewRes.Live_TMC_TrafficFieldHeader;
                    break;
                case TrafficSchemaTypeEnumFlag.LiveTMCTrafficFeed:
                    desc = TrafficSettingsPropertyPageViewRes.Live_TMC_TrafficFeed_Type_Header;
                    break;
                default:
                    // no description
                    desc = string.Empty;
                    break;
            }

            // The current culture is used for both the day name conversion and the resulting text.
            CultureInfo currCulture = CultureInfo.CurrentCulture;
            // The day branch runs only when no header text was chosen and a real day was set, that
            // is when the day value is Sunday or later.
            if (String.IsNullOrWhiteSpace(desc) && dayOfWeekValue >= DayOfWeek.Sunday)
            {
                // Special case for dayOfWeek traffic profile ID field assignment, descriptions are localized dayofweek value names
                DayOfWeekEnumValueToLocalizedNameConverter converter = new DayOfWeekEnumValueToLocalizedNameConverter();
                // The converter returns object, so the as cast yields null if it returns something
                // other than a string.
                string dayOfWeekName = converter.Convert(dayOfWeekValue, typeof(string), null, currCulture) as string;
                
                // The localized day name is inserted into a one-argument format string to form the
                // profile ID field description.
                desc = string.Format(TrafficSettingsPropertyPageViewRes.Historical_TrafficProfileAssignmentDayOfWeekProfileIDFieldsNameFormat1Arg, dayOfWeekName);
            }

            // Remove underscore characters (hide mnemonic)
            desc = desc.Replace("_", string.Empty);
            // Underscores are removed so access-key markers in the headers do not show in the
            // joined list.
            return desc;
        }

        /// <summary>
        /// Treats a flag as atomic when it is exactly one set bit and a defined enum member.
        /// </summary>
        private static bool IsAtomicTrafficSchemaTypeEnumFlag(TrafficSchemaTypeEnumFlag schemaTypeEnumFlag)
        {
            // The unsigned cast lets the bit test below run on the raw flag value.
            uint uSchemaTypeEnumFlag = (uint)schemaTypeEnumFlag;
            // x & (x - 1) clears the lowest set bit, so it is zero only for a single bit: 8 & 7
            // gives 0 and counts as atomic, while 12 & 11 gives 8 and is rejected, and zero is
            // excluded by the first test.
            bool isAtomic = 
                uSchemaTypeEnumFlag > 0
                && (uSchemaTypeEnumFlag & (uSchemaTypeEnumFlag - 1)) == 0
                && Enum.IsDefined(typeof(TrafficSchemaTypeEnumFlag), schemaTypeEnumFlag);
            return isAtomic;
        }

    }
}
