/*
 * Holds one network source's connectivity policy value and group positions, both as defaults and,
 * optionally, per subtype index, with positions bounded to the range 1 to 1000. The constructor
 * delegates to Reset, which only keeps the subtype arrays when the subtype data is usable. The
 * max-used helpers scan the default and subtype sets and clamp the result to the range. The
 * validation helpers repair sets in place, and subtype sets fall back to the default set, so the
 * default must be validated first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// A class for storing NetworkSource-specific subtype group information
    /// </summary>
    public sealed class GroupConnectivityNetworkSource
    {
        internal GroupConnectivityNetworkSource(
            Int16 policyDefaultEnumValue = 0,
            HashSet<int> defaultGroupPosSet = null,
            bool usesSubtypes = false,
            Int16[] arrayOfPolicyEnumValueBySubtypeIndex = null,
            HashSet<int>[] arrayOfGroupPosSetBySubtypeIndex = null)
        {
            Reset(
                policyDefaultEnumValue,
                defaultGroupPosSet,
                usesSubtypes,
                arrayOfPolicyEnumValueBySubtypeIndex,
                arrayOfGroupPosSetBySubtypeIndex);
        }

        internal Int16 PolicyDefaultEnumValue { get; set; }
        internal HashSet<int> DefaultGroupPosSet { get; set; }

        internal bool UsesSubtypes { get; set; } = false;
        internal Int16[] ArrayOfPolicyEnumValueBySubtypeIndex { get; set; } = null;
        internal HashSet<int>[] ArrayOfGroupPosSetBySubtypeIndex { get; set; } = null;
        
        internal static int GroupPosSystemLowerBound => (int)1;
        internal static int GroupPosSystemUpperBound => (int)1000;

        internal static Int16 DefaultEdgePolicy => (Int16)1;
        internal static Int16 DefaultJunctionPolicy => (Int16)0;

        /// <summary>
        /// Subtype mode survives only if both arrays are non-null and non-empty; otherwise
        /// UsesSubtypes becomes false and both arrays are stored as null. For example, usesSubtypes
        /// true with an empty group array leaves no subtype data at all. The two arrays are not
        /// checked for equal length.
        /// </summary>
        internal void Reset(
            Int16 policyDefaultEnumValue = 0,
            HashSet<int> defaultGroupPosSet = null,
            bool usesSubtypes = false,
            Int16[] arrayOfPolicyEnumValueBySubtypeIndex = null,
            HashSet<int>[] arrayOfGroupPosSetBySubtypeIndex = null)
        {
            if (usesSubtypes)
            {
                if (arrayOfPolicyEnumValueBySubtypeIndex == null ||
                    !arrayOfPolicyEnumValueBySubtypeIndex.Any() ||
                    arrayOfGroupPosSetBySubtypeIndex == null ||
                    !arrayOfGroupPosSetBySubtypeIndex.Any())
                {
                    usesSubtypes = false;
                }
            }

            PolicyDefaultEnumValue = policyDefaultEnumValue;
            // A missing default set becomes {1}, the lowest allowed position, so
            // DefaultGroupPosSet is never null after Reset.
            DefaultGroupPosSet = defaultGroupPosSet ?? new HashSet<int> { GroupPosSystemLowerBound };
            UsesSubtypes = usesSubtypes;
            ArrayOfPolicyEnumValueBySubtypeIndex = usesSubtypes ? arrayOfPolicyEnumValueBySubtypeIndex : null;
            ArrayOfGroupPosSetBySubtypeIndex = usesSubtypes ? arrayOfGroupPosSetBySubtypeIndex : null;
        }

        /// <summary>
        /// Clamps into [1, 1000]: 0 gives 1, 1500 gives 1000, 42 stays 42.
        /// </summary>
        internal static int ValidateGroupPos(int initialGroupPos)
        {
            return Math.Min(Math.Max(initialGroupPos, GroupPosSystemLowerBound), GroupPosSystemUpperBound);
        }

        /// <summary>
        /// Null or empty sets count as 0, so a source with no positions reports 1 after clamping.
        /// Example: default {3} with subtype sets {7, 2} and null gives 7.
        /// </summary>
        internal int GetSourceMaxUsedGroupPos()
        {
            int maxUsedGroupPosID = DefaultGroupPosSet?.Any() == true ? DefaultGroupPosSet.Max() : 0;

            if (ArrayOfGroupPosSetBySubtypeIndex?.Any() == true)
            {
                foreach (HashSet<int> groupPosSet in ArrayOfGroupPosSetBySubtypeIndex)
                {
                    int maxInSubset = groupPosSet?.Any() == true ? groupPosSet.Max() : 0;
                    if (maxInSubset > maxUsedGroupPosID)
                        maxUsedGroupPosID = maxInSubset;
                }
            }

            if (maxUsedGroupPosID <= 0)
                maxUsedGroupPosID = GroupPosSystemLowerBound;
            else if (maxUsedGroupPosID > GroupPosSystemUpperBound)
                maxUsedGroupPosID = GroupPosSystemUpperBound;

            return maxUsedGroupPosID;
        }

        /// <summary>
        /// Each source already returns at least 1, so the final clamp only changes the result for
        /// an empty sequence, which yields 1.
        /// </summary>
        internal static int GetSourcesMaxUsedGroupPos(IEnumerable<GroupConnectivityNetworkSource> groupConnectivitySourceArray)
        {
            int maxUsedGroupPosID = 0;
            foreach (var groupSource in groupConnectivitySourceArray)
            {
                int currentMax = groupSource.GetSourceMaxUsedGroupPos();
                if (currentMax > maxUsedGroupPosID)
                    maxUsedGroupPosID = currentMax;
            }

            if (maxUsedGroupPosID <= 0)
                maxUsedGroupPosID = GroupPosSystemLowerBound;
            else if (maxUsedGroupPosID > GroupPosSystemUpperBound)
                maxUsedGroupPosID = GroupPosSystemUpperBound;

            return maxUsedGroupPosID;
        }

        /// <summary>
        /// A set is valid when it is non-empty, and for edge connectivity when it holds exactly one
        /// position; the values themselves are not range-checked here.
        /// </summary>
        internal static bool IsValidGroupPosSet(HashSet<int> groupPosSet, bool isEdgeConnectivity)
        {
            if ((groupPosSet == null) || !(groupPosSet.Any()))
            {
                return false;
            }

            if (isEdgeConnectivity && (groupPosSet.Count > 1))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Repairs the caller's set in place rather than returning a new one, which is why a null
        /// set is simply left as it is.
        /// </summary>
        internal static void ValidateGroupPosSet(
            HashSet<int> groupPosSet,
            bool isEdgeConnectivity,
            HashSet<int> fallbackGroupPosSet = null)
        {
            if (groupPosSet == null) return;
            if (IsValidGroupPosSet(groupPosSet, isEdgeConnectivity)) return;

            groupPosSet.Clear();
            // The fallback's contents are copied as they are, without checking them against
            // isEdgeConnectivity.
            if (fallbackGroupPosSet != null)
            {
                groupPosSet.UnionWith(fallbackGroupPosSet);
            }
            else
            {
                groupPosSet.Add(GroupPosSystemLowerBound);
            }
        }

        internal void ValidateGroupPosSets(bool isEdgeConnectivity)
        {
            // The default is repaired first because it then serves as the fallback for every
            // invalid subtype set.
            ValidateGroupPosSet(DefaultGroupPosSet, isEdgeConnectivity);

            if (ArrayOfGroupPosSetBySubtypeIndex == null) return;
            // Iterates a copy of the array, but the sets are the same objects, so the in-place
            // repairs still reach the stored sets; null entries are skipped by
            // ValidateGroupPosSet.
            foreach (HashSet<int> groupPosSet in new List<HashSet<int>>(ArrayOfGroupPosSetBySubtypeIndex))
            {
                ValidateGroupPosSet(groupPosSet, isEdgeConnectivity, DefaultGroupPosSet);
            }
        }
    }
}
