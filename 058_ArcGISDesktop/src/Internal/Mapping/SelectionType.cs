/*
 * Kinds of selection, with FeatureSelection as the zero default.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum SelectionType
{
	FeatureSelection,
	ElementSelection,
	Pick,
	Rectangle,
	Rubberband,
	Standard
}
