/*
 * Holds the rule type, name, description, two image strings and geometry type for a topology rule
 * tooltip, with RuleType as a public field.
 */
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Catalog.GraphicTooltips.TopologyRule
{
	internal class TopologyRuleTooltip
	{
		public string RuleType;

		public string RuleName { get; set; }

		public string RuleDesc { get; set; }

		public string Image1 { get; set; }

		public string Image2 { get; set; }

		public GeometryType GeometryType { get; set; }
	}
}
