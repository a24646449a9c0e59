/*
 * Comparison operators; the Between forms take two bounds, and their IncludeBounds or
 * ExcludeBounds suffix says whether a value equal to a bound matches.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum ReviewerOperator
{
	Equal,
	NotEqual,
	LessThan,
	LessThanOrEqual,
	GreaterThan,
	GreaterThanOrEqual,
	InBetweenIncludeBounds,
	InBetweenExcludeBounds,
	NotBetweenIncludeBounds,
	NotBetweenExcludeBounds
}
