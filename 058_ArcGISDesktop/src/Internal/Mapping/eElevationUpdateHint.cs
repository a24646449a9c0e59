/*
 * Declares three elevation update hints, implicitly numbered 0, 1 and 2 in declaration order.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
	public enum eElevationUpdateHint
	{
		ElevationUpdateHintSurfaceVisibility,

		ElevationUpdateHintSourceVisibility,

		ElevationUpdateHintSurfaceOther
	}
}
