using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Intelligence.Properties;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums
{
	/// <summary>
	/// How to handle the multiple layer aspect of the Timeline.
	/// </summary>
	public enum TimelineLaneOption
	{
		/// <summary>
		/// Add the features for each layer to one lane.
		/// </summary>
		[LocalizableDescription("EnumTimelineLaneOptionCollapsed", typeof(Resource))]
		Collapsed,
		/// <summary>
		/// Provide a lane for each individual layer
		/// </summary>
		[LocalizableDescription("EnumTimelineLaneOptionPerLayer", typeof(Resource))]
		PerLayer
	}
}
