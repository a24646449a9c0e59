/*
 * Lists the link directions a link chart analysis can follow; each value carries a resource key,
 * so its display text comes from the localized Resource class.
 */
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Intelligence.Properties;

namespace ArcGIS.Desktop.Intelligence.Enums
{
	/// <summary>
	/// Enumerator to represent the Neighborhood Options
	/// </summary>
	public enum LinkChartAnalysisDirection
	{
		[LocalizableDescription("EnumLinkChartAnalysisDirection_AllDirections", typeof(Resource))]
		AllDirections,
		[LocalizableDescription("EnumLinkChartAnalysisDirection_Incoming", typeof(Resource))]
		Incoming,
		[LocalizableDescription("EnumLinkChartAnalysisDirection_Outgoing", typeof(Resource))]
		Outgoing
	}
}
