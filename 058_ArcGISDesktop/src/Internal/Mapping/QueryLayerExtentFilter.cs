/*
 * Which features a layer query covers: all, selected or visible, with AllFeatures as the zero
 * default.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum QueryLayerExtentFilter
{
	AllFeatures,
	SelectedFeatures,
	VisibleFeatures
}
