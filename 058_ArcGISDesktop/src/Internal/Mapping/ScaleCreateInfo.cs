/*
 * A scale value paired with an alias; a default instance has Value 0 and a null Alias.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public struct ScaleCreateInfo
{
	public double Value;
	public string Alias;
}
