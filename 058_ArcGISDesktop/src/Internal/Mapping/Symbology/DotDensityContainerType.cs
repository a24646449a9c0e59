/*
 * Lists the three kinds of dot density container: default, empty and exclusion.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	internal enum DotDensityContainerType
	{
		DefaultContainer,
		EmptyContainer,
		ExclusionContainer
	}
}
