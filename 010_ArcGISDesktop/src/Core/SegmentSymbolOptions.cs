using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Provides line symbol options for representing a temporary segment between vertices.
	/// </summary>
	/// <remarks>
	/// To use this object, get it from the static EditingOptions.Segment application property.
	/// </remarks>
	public class SegmentSymbolOptions
	{
		/// <summary>
		/// Gets or sets a CIM color used as the primary color for the temporary row of segments. 
		/// </summary>
		public CIMColor PrimaryColor { get; set; } = SettingsHelper.EditingSettings.DefaultSegmentPrimaryColor;

		/// <summary>
		/// Gets or sets whether a secondary color is used for the temporary row of segments.
		/// </summary>
		public bool HasSecondaryColor { get; set; } = true;

		/// <summary>
		/// Gets or sets a CIM color used as the secondary color for a dashed line representation of the temporary segments.
		/// <para>Note: No effect if not using a row of line segments.</para>
		/// </summary>
		public CIMColor SecondaryColor { get; set; } = SettingsHelper.EditingSettings.DefaultSegmentSecondaryColor;

		/// <summary>
		/// Gets or sets a value (in points) of the segment line symbol width.
		/// </summary>
		public double Width { get; set; } = SettingsHelper.EditingSettings.DefaultSegmentWidth;
	}

}
