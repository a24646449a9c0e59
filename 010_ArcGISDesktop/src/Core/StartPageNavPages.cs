/*
 * Start page navigation pages, numbered explicitly from 0 to 2.
 */
namespace ArcGIS.Desktop.Core
{
	internal enum StartPageNavPages
	{
		Home = 0,
		Resources = 1,
		Settings = 2,
    }
}
