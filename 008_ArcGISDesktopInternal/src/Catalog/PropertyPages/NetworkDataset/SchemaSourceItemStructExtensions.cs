/*
 * Supplies a default NDSchemaSource by delegating its creation to NDStructFactory.
 */
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	internal static class SchemaSourceItemStructExtensions
	{
		public static NDSchemaSource QueryDefault()
		{
			return NDStructFactory.NDSchemaSourceFactory();
		}
	}
}
