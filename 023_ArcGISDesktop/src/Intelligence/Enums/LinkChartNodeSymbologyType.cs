using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Intelligence.Properties;

namespace ArcGIS.Desktop.Intelligence.Enums
{
	/// <summary>
	/// Enumerator to represent the different options for SymbologyType.
	/// </summary>
	public enum LinkChartNodeSymbologyType
	{
		/// <summary>
		/// Represents a symbol based on the assigned map symbol.
		/// </summary>
		[LocalizableDescription("EnumLinkChartNodeSymbologyTypeMap", typeof(Resource))]
		MapSymbology = 1,
		/// <summary>
		/// Represents a symbol based on an assigned symbol using the legacy parameters.
		/// </summary>
		[LocalizableDescription("EnumLinkChartNodeSymbologyTypeSingle", typeof(Resource))]
		SingleSymbology = 2
	}
}
