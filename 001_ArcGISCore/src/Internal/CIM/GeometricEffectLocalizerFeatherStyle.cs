/*
 * Three feather styles, valued 0 to 2 in declaration order.
 */
namespace ArcGIS.Core.Internal.CIM
{
	public enum GeometricEffectLocalizerFeatherStyle
	{
		Complete,
		TopHalf,
		BottomHalf
	}
}
