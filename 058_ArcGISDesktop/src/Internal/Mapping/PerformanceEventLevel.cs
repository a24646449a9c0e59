/*
 * Event severities from Error at 1 up to InfoDetailed at 5, with Debug set apart at 100; zero
 * names no member.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum PerformanceEventLevel
{
	Error = 1,
	Warning,
	InfoSimple,
	InfoStandard,
	InfoDetailed,
	Debug = 100
}
