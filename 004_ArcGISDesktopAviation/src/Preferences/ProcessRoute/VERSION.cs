/*
 * Three version values, v0 through v2, numbered 0, 1 and 2.
 */
namespace ArcGIS.Desktop.Aviation.Preferences.ProcessRoute
{
	internal enum VERSION
	{
		v0 = 0,
		v1,
		v2
	}
}
