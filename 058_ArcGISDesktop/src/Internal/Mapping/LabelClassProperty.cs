/*
 * Names label class properties; the first eighteen are numbered by position and the rest are
 * written out.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum LabelClassProperty
{
	Name,
	MinimumScale,
	MaximumScale,
	Visibility,
	Expression,
	UseCodedValue,
	ExpressionEngine,
	WhereClause,
	TextSymbol,
	MaplexPlacementProperties,
	StandardPlacementProperties,
	LabelClass,
	Collection,
	FontFamilyName,
	FontHeight,
	FontType,
	FontStyle,
	FontStrikethrough,
	/// <summary>
	/// The explicit values from here continue the positional run, since FontStrikethrough is 17, so
	/// 0 through 26 stay contiguous.
	/// </summary>
	FontUnderLine = 18,
	FontColor = 19,
	MaplexFeatureWeight = 20,
	MaplexPolygonBoundaryWeight = 21,
	StandardFeatureWeight = 22,
	StandardLabelWeight = 23,
	Priority = 24,
	FontVariationSettings = 25,
	ExpressionTitle = 26
}
