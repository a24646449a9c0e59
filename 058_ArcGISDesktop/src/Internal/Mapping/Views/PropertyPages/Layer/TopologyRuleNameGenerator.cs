/*
 * Maps a rule type number, given as text, to its resource name string. A switch picks one string
 * per listed number, and any other input falls through to the text itself.
 */
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System.Globalization;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
	/// <summary>
	/// The display name of a topology rule from the rule type number that the topology's errors
	/// table holds (the numbers of the topology rule type enumeration).
	/// </summary>
	internal static class TopologyRuleNameGenerator
	{
		/// <summary>The rule's name; a number without a name of its own (or no number) is returned as given.</summary>
		internal static string RuleTypeToName(string ruleType)
		{
			// Parsing is culture-invariant with NumberStyles.Integer, so surrounding whitespace
			// and a leading sign are accepted: " 3 " and "+3" both map as 3, while "3.0", "1,000"
			// or null fail here and come back unchanged.
			if (!int.TryParse(ruleType, NumberStyles.Integer, CultureInfo.InvariantCulture, out int rule))
				return ruleType;
			// Only the numbers listed below have names. For example, "3" returns the
			// Area_MustNotOverlap resource, while "2", which is missing from the list, reaches the
			// default case and returns "2".
			switch (rule)
			{
				case 1: return TopologyLayerRes.Area_MustNotHaveGaps;
				case 3: return TopologyLayerRes.Area_MustNotOverlap;
				case 4: return TopologyLayerRes.AreaArea_MustBeCoveredByFeatureClassOf;
				case 5: return TopologyLayerRes.AreaArea_MustCoverEachOther;
				case 7: return TopologyLayerRes.AreaArea_MustBeCoveredBy;
				case 8: return TopologyLayerRes.AreaArea_MustNotOverlapWith;
				case 10: return TopologyLayerRes.LineArea_MustBeCoveredByBoundaryOf;
				case 11: return TopologyLayerRes.LineArea_MustBeInside;
				case 13: return TopologyLayerRes.PointArea_MustBeCoveredByBoundaryOf;
				case 15: return TopologyLayerRes.PointArea_MustBeProperlyInside;
				case 16: return TopologyLayerRes.AreaPoint_ContainsOnePoint;
				case 19: return TopologyLayerRes.Line_MustNotOverlap;
				case 20: return TopologyLayerRes.Line_MustNotIntersect;
				case 21: return TopologyLayerRes.Line_MustNotHaveDangles;
				case 22: return TopologyLayerRes.Line_MustNotHavePseudoNodes;
				case 26: return TopologyLayerRes.LineLine_MustBeCoveredByFeatureClassOf;
				case 28: return TopologyLayerRes.LineLine_MustNotOverlapWith;
				case 29: return TopologyLayerRes.PointLine_MustBeCoveredBy;
				case 31: return TopologyLayerRes.PointLine_MustBeCoveredByEndpointOf;
				case 34: return TopologyLayerRes.Point_MustBeDisjoint;
				case 35: return TopologyLayerRes.PointPoint_MustCoincideWith;
				case 37: return TopologyLayerRes.AreaLine_BoundaryMustBeCoveredBy;
				case 38: return TopologyLayerRes.AreaArea_BoundaryMustBeCoveredByBoundaryOf;
				case 39: return TopologyLayerRes.Line_MustNotSelfOverlap;
				case 40: return TopologyLayerRes.Line_MustNotSelfIntersect;
				case 41: return TopologyLayerRes.Line_MustNotIntersectOrTouchInterior;
				case 42: return TopologyLayerRes.LinePoint_EndpointMustBeCoveredBy;
				case 43: return TopologyLayerRes.AreaPoint_ContainsPoint;
				case 44: return TopologyLayerRes.Line_MustBeSinglePart;
				case 45: return TopologyLayerRes.LineLine_MustNotIntersectWith;
				case 46: return TopologyLayerRes.LineLine_MustNotIntersectOrTouchInteriorWith;
				// The default case also handles numbers that parse but are not listed, including
				// zero, negatives and out-of-range values.
				default: return ruleType;
			}
		}
	}
}
