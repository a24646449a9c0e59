/*
 * Builds an index, keyed by network attribute name, of which travel modes use each attribute and
 * in what role. The roles are impedance, time cost, distance cost, restriction or hierarchy.
 * QueryAttributeAssignmentsOfTravelModes walks every travel mode view model, and each mode is
 * passed through the cost, restriction and hierarchy collectors in that order. Each collector
 * appends records to a shared dictionary through a get-or-create list lookup.
 * QueryAttributeAssignmentOfTravelModeAndAttribute runs a single collector into a fresh dictionary
 * to answer a lookup for one mode and one attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset

{
	internal sealed class TravelModeAttributeAssignment
	{
        /// <summary>
        /// A null sequence yields an empty dictionary. The dictionary uses the default string
        /// comparer, so attribute names that differ only in case get separate keys.
        /// </summary>
        internal static Dictionary<string, List<TravelModeAttributeAssignment>> QueryAttributeAssignmentsOfTravelModes(IEnumerable<TravelModeViewModel> travelModes)
        {
            var tmAttributeAssignmentsByAttributeName = new Dictionary<string, List<TravelModeAttributeAssignment>>();
            if (travelModes != null)
            {
                foreach (TravelModeViewModel travelMode in travelModes)
                {
                    TravelModeAttributeAssignment.QueryAttributeAssignmentsOfTravelMode(travelMode, ref tmAttributeAssignmentsByAttributeName);
                }
            }

            return tmAttributeAssignmentsByAttributeName;
        }

        /// <summary>
        /// The caller's dictionary is filled in place and is never replaced. A null travel mode, a
        /// blank name or a name for which IsCustomName is true adds nothing.
        /// </summary>
        internal static void QueryAttributeAssignmentsOfTravelMode(TravelModeViewModel tmvm, ref Dictionary<string, List<TravelModeAttributeAssignment>> tmAttributeAssignmentsByAttributeName)
        {
            if (tmAttributeAssignmentsByAttributeName == null) { return; }

            var tmName = tmvm?.Name;
            if (string.IsNullOrWhiteSpace(tmName)) { return; }
            if (TravelModeViewModel.IsCustomName(tmName)) { return; }

            TravelModeAttributeAssignment.QueryCostAttributeAssignments(tmvm, ref tmAttributeAssignmentsByAttributeName);
            TravelModeAttributeAssignment.QueryRestrictionAttributeAssignments(tmvm, ref tmAttributeAssignmentsByAttributeName);
            TravelModeAttributeAssignment.QueryHierarchyAttributeAssignments(tmvm, ref tmAttributeAssignmentsByAttributeName);
        }

        /// <summary>
        /// Only the collector for the given usage type runs, so assignments of other kinds are
        /// ignored. An unlisted usage type leaves the dictionary empty and returns null. The key
        /// lookup is case-sensitive, so attributeName must match the stored name exactly.
        /// </summary>
        internal static TravelModeAttributeAssignment QueryAttributeAssignmentOfTravelModeAndAttribute(TravelModeViewModel tmvm, string attributeName, esriNetworkAttributeUsageType usageType)
        {
            var tmName = tmvm?.Name;
            if (string.IsNullOrWhiteSpace(tmName)) { return null; }
            if (TravelModeViewModel.IsCustomName(tmName)) { return null; }

            if (string.IsNullOrWhiteSpace(attributeName)) { return null; }

            var existingAssignments = new Dictionary<string, List<TravelModeAttributeAssignment>>();

            switch (usageType)
            {
                case esriNetworkAttributeUsageType.esriNAUTCost:
                    TravelModeAttributeAssignment.QueryCostAttributeAssignments(tmvm, ref existingAssignments);
                    break;
                case esriNetworkAttributeUsageType.esriNAUTRestriction:
                    TravelModeAttributeAssignment.QueryRestrictionAttributeAssignments(tmvm, ref existingAssignments);
                    break;
                case esriNetworkAttributeUsageType.esriNAUTHierarchy:
                    TravelModeAttributeAssignment.QueryHierarchyAttributeAssignments(tmvm, ref existingAssignments);
                    break;
            }

            if (!existingAssignments.ContainsKey(attributeName)) { return null; }

            // Each collector records a given attribute at most once per travel mode, so this list
            // holds at most one entry here. For cost, that entry carries the first matching role
            // in the order Impedance, TimeCost, DistanceCost.
            return existingAssignments[attributeName].FirstOrDefault();
        }

        /// <summary>
        /// Here, unlike the other two collectors, a null tmvm does not return early. Its three
        /// slots then map to null names and are skipped.
        /// </summary>
        private static void QueryCostAttributeAssignments(TravelModeViewModel tmvm, ref Dictionary<string, List<TravelModeAttributeAssignment>> tmAttributeAssignmentsByAttributeName)
        {
            var tmName = tmvm?.Name;
            var tmCostPanelMapping = new Dictionary<TravelModeAttributeAssignmentType, string>();
            tmCostPanelMapping[TravelModeAttributeAssignmentType.Impedance] = tmvm?.Impedance?.Name;
            tmCostPanelMapping[TravelModeAttributeAssignmentType.TimeCost] = tmvm?.TimeCost?.Name;
            tmCostPanelMapping[TravelModeAttributeAssignmentType.DistanceCost] = tmvm?.DistanceCost?.Name;

            // The order sets which role wins when one attribute fills several slots. For example,
            // if Impedance and TimeCost both name "Minutes", only an Impedance record is added for
            // "Minutes", and the TimeCost role is not recorded.
            var costList = new[]
            {
                TravelModeAttributeAssignmentType.Impedance,
                TravelModeAttributeAssignmentType.TimeCost,
                TravelModeAttributeAssignmentType.DistanceCost,
            };

            var visitedAttributeNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);// 为每个属性去重

            foreach (var t in costList)
            {
                // Names are compared case-insensitively within one travel mode, so "Minutes" and
                // "minutes" count as the same attribute here.
                var attrName = tmCostPanelMapping[t];
                if (string.IsNullOrWhiteSpace(attrName)) continue;
                if (visitedAttributeNames.Contains(attrName)) continue;

                visitedAttributeNames.Add(attrName);

                var attributeAssignments = TravelModeAttributeAssignment.QueryTMAttributeAssignmentsOfAttributeList(attrName, ref tmAttributeAssignmentsByAttributeName);

                var tma = new TravelModeAttributeAssignment
                {
                    TravelModeName = tmName,
                    AttributeAssignmentType = t
                };

                attributeAssignments.Add(tma);
            }
        }

        private static void QueryRestrictionAttributeAssignments(TravelModeViewModel tmvm, ref Dictionary<string, List<TravelModeAttributeAssignment>> tmAttributeAssignmentsByAttributeName)
        {
            var tmName = tmvm?.Name;
            var visitedAttributeNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);// 为每个属性去重

            // A null view model or a null attribute collection is treated as empty. ToArray takes
            // a snapshot before the loop runs.
            var existingTMAttrVMs = tmvm?.TravelModeAttributes?.ToArray() ?? Array.Empty<TravelModeNetworkAttributeViewModel>() ;
            foreach (var tmAttrVM in existingTMAttrVMs)
            {
                //如果当前的“基于网络模型的 Travel Mode 网络属性”是激活（即在 UI 上 已经被勾选）的且“用法（UsageType）”是限制（Restriction）的
                //那么就为该属性 创建与 TravelMode 相关的“参数分配（Parameter Assignment）记录”
                if (tmAttrVM.IsActive && tmAttrVM.UsageType == esriNetworkAttributeUsageType.esriNAUTRestriction)
                {
                    var attrName = tmAttrVM.Name;
                    if (string.IsNullOrWhiteSpace(attrName)) continue;
                    if (visitedAttributeNames.Contains(attrName)) continue;

                    visitedAttributeNames.Add(attrName);

                    var attributeAssignments = TravelModeAttributeAssignment.QueryTMAttributeAssignmentsOfAttributeList(attrName, ref tmAttributeAssignmentsByAttributeName);

                    var tma = new TravelModeAttributeAssignment
                    {
                        TravelModeName = tmName,
                        AttributeAssignmentType = TravelModeAttributeAssignmentType.Restriction
                    };

                    attributeAssignments.Add(tma);
                }
            }
        }

        private static void QueryHierarchyAttributeAssignments(TravelModeViewModel tmvm, ref Dictionary<string, List<TravelModeAttributeAssignment>> tmAttributeAssignmentsByAttributeName)
        {
            // This returns when tmvm is null or UseHierarchy is false or null. Hierarchy
            // attributes are recorded only when the mode uses hierarchy, even if one is active.
            if (tmvm?.UseHierarchy != true) { return; }

            var tmName = tmvm.Name;
            var visitedAttributeNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);// 为层次等级属性去重，一个网络数据集只可能存在一个层次等级网络属性

            var existingTMAttrVMs = tmvm.TravelModeAttributes?.ToArray() ?? new TravelModeNetworkAttributeViewModel[0];
            foreach (var tmAttrVM in existingTMAttrVMs)
            {
                //如果当前的“基于网络模型的 Travel Mode 网络属性”是激活（即在 UI 上 已经被勾选）的且“用法（UsageType）”是层次等级（Hierarchy）的
                //那么就为该属性 创建与 TravelMode 相关的“参数分配（Parameter Assignment）记录”
                if (tmAttrVM.IsActive && tmAttrVM.UsageType == esriNetworkAttributeUsageType.esriNAUTHierarchy)
                {
                    var attrName = tmAttrVM.Name;
                    if (string.IsNullOrWhiteSpace(attrName)) continue;
                    // Because this checks for any visited name rather than this one, only the
                    // first active hierarchy attribute with a non-blank name is recorded, and
                    // later ones are skipped.
                    if (visitedAttributeNames.Any()) continue;//一个网络数据集只可能存在一个层次等级网络属性

                    visitedAttributeNames.Add(attrName);

                    var attributeAssignments = TravelModeAttributeAssignment.QueryTMAttributeAssignmentsOfAttributeList(attrName, ref tmAttributeAssignmentsByAttributeName);

                    var tma = new TravelModeAttributeAssignment
                    {
                        TravelModeName = tmName,
                        AttributeAssignmentType = TravelModeAttributeAssignmentType.Hierarchy
                    };

                    attributeAssignments.Add(tma);
                }
            }
        }

        /// <summary>
        /// The list is get-or-create: an existing list is returned as is, or an empty one is stored
        /// under attributeName before being returned. Callers add to the returned list, so the
        /// change shows up in the dictionary. The dictionary must not be null, since ContainsKey is
        /// called on it directly.
        /// </summary>
        private static List<TravelModeAttributeAssignment> QueryTMAttributeAssignmentsOfAttributeList(string attributeName, ref Dictionary<string, List<TravelModeAttributeAssignment>> tmAttributeAssignmentsByAttributeName)
        {
            List<TravelModeAttributeAssignment> attributeAssignments = null;
            if (tmAttributeAssignmentsByAttributeName.ContainsKey(attributeName))
            {
                attributeAssignments = tmAttributeAssignmentsByAttributeName[attributeName];
            }
            else
            {
                attributeAssignments = new List<TravelModeAttributeAssignment>();
                tmAttributeAssignmentsByAttributeName[attributeName] = attributeAssignments;
            }

            return attributeAssignments;
        }

		/// <summary>
		/// The null! initializer only silences nullable warnings. The collectors copy tmvm.Name
		/// into this, and that value has been checked as non-blank before any record is built.
		/// </summary>
		internal string TravelModeName { get; set; } = null!;
		/// <summary>
		/// This holds the role the attribute plays in the travel mode. For restriction and
		/// hierarchy records it is fixed by the collector, and for cost records it comes from the
		/// slot that first named the attribute.
		/// </summary>
		internal TravelModeAttributeAssignmentType AttributeAssignmentType { get; set; }
	}
}
