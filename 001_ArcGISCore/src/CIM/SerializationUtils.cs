/*
 * Resolves serialized type names to .NET types for the CIM geometry-transformation classes, and
 * reads a version number from the end of a namespace string. GetTypeFromTypename handles a few
 * "typens:"-prefixed transformation names itself and hands every other name to the shared JSON
 * type lookup.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.Xml.Serialization;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	internal static class SerializationUtils
	{
		public const string _defaultCIMNamespace = "ArcGIS.Core.CIM";

		public const string _internalCIMNamespace = "ArcGIS.Core.Internal.CIM";

		public const string _cimNamespacePrefix = "ArcGIS.Core.CIM.";

		public const string _cimInternalNamespacePrefix = "ArcGIS.Core.Internal.CIM.";

		public static Type GetTypeFromTypename(this string typeName)
		{
			if (string.IsNullOrEmpty(typeName))
			{
				return null;
			}
			// "ArrayOf" is removed wherever it occurs, so "typens:ArrayOfGeoTransformation"
			// resolves to the same element type as "typens:GeoTransformation".
			if (typeName.Contains("ArrayOf"))
			{
				typeName = typeName.Replace("ArrayOf", "");
			}

			if ((typeName == "typens:GeoTransformation"))
			{
				return typeof(Core.Internal.CIM.GeoTransformation);
			}
	
			if ((typeName == "typens:CompositeGeoTransformation"))
			{
				return typeof(Core.Internal.CIM.CompositeGeoTransformation);
			}

			if ((typeName == "typens:TransformationItem"))
			{
				return typeof(Core.Internal.CIM.TransformationItem); 
			}
			
			// The HV datum item name resolves to the same class as a plain transformation item.
			if ((typeName == "typens:HVDatumTransformationItem"))
			{
				return typeof(Core.Internal.CIM.TransformationItem);
			}
		
			if ((typeName == "typens:HVCompositeDatumTransformation"))
			{
				return typeof(CompositeHVDatumTransformation);
			}

			return ArcGIS.Shared.Internal.CIM.JsonUtils.GetTypeFromTypename(typeName);
		}

		internal static Version GetSemanticVersionFromNamespace(string namespaceStr)
		{
			// The version is the text after the last '/', so "schemas/2.1.0" gives 2.1.0; with no
			// '/', LastIndexOf returns -1 and the whole string is parsed.
			return new Version(namespaceStr.Substring(namespaceStr.LastIndexOf('/') + 1));
		}
	}
}
