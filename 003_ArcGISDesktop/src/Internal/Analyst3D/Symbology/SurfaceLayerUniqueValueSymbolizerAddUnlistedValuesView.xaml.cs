/*
 * Empty code-behind class for a XAML resource dictionary; its constructor runs no initialization
 * of its own.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology;

internal partial class SurfaceLayerUniqueValueSymbolizerAddUnlistedValuesView : ResourceDictionary
{
	public SurfaceLayerUniqueValueSymbolizerAddUnlistedValuesView()
	{
	}
}
