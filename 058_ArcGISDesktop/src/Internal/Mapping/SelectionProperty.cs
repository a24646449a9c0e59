namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// The values are implicit and follow declaration order, so add new properties at the end only.
/// </summary>
public enum SelectionProperty
{
	SelectionMethod,
	CombinationMethod,
	AutoSelectRelatedRecords,
	SaveSelectionWithMaps,
	ShowInteractiveSelectionGraphic,
	ShowSelectionChip,
	ScaleSelectionSymbols,
	ClearInvisibleFeaturesOnNewSelection,
	InteractivePixelTolerance,
	DefaultSelectionColor,
	LeftToRightMouseOption,
	RightToLeftMouseOption,
	SelectFeatureGeometry,
	DefaultSelectionFillColor,
	DefaultSelectionFillHatched,
	DefaultHighlightColor,
	EnableClickTolerance,
	UseFeatureGeometryForSelection,
	/// <summary>The geometries drawn for the selection candidates changed.</summary>
	SelectionCandidateGeometries,
	/// <summary>The geometries drawn for the selection set changed.</summary>
	SelectionSetGeometries,
	/// <summary>The lollipop points drawn between a link chart's nodes and their map locations changed.</summary>
	LollipopPoints,
	/// <summary>The options that set how selected features draw changed (the link chart's community pane redraws). No file numbers it.</summary>
	FeatureRenderingOptions = 2208,
	/// <summary>The selection option that the timeline's summary chart follows. No file numbers it.</summary>
	SelectionOption = 3000
}
