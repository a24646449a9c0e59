/*
 * Translates a CLSID into its mapped type, or a type into its array CLSID, using the class's two
 * lookup tables; a miss yields null or Guid.Empty.
 */
using System;

namespace ArcGIS.Core.Internal.CIM
{
	internal static partial class CIMTypeMapper
	{
		public static Type GetType(Guid clsid)
		{
			Type result = null;
			try
			{
				CIMTypeMapper._CLSIDsToTypes.TryGetValue(clsid, out result);
			}
			catch (ArgumentException)
			{
			}
			return result;
		}

		public static Guid GetArrayOfCLSID(Type type)
		{
			Guid result = Guid.Empty;
			try
			{
				CIMTypeMapper._ArrayOfTypesToCLSIDs.TryGetValue(type, out result);
			}
			catch (ArgumentException)
			{
			}
			// Guid.Empty is returned both when the type has no entry and when the lookup throws
			// ArgumentException.
			return result;
		}
	}
}
