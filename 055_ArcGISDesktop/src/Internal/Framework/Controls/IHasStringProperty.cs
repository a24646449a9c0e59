/*
 * Exposes a single read-only string through StringProperty.
 */
namespace ArcGIS.Desktop.Internal.Framework.Controls
{
	public interface IHasStringProperty
	{
		string StringProperty { get; }
	}
}
