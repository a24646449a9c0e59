/*
 * Whether a network attribute parameter is general (0) or for a restriction (1).
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum NetworkAttributeParameterInteropUsageType
{
	General,
	Restriction
}
