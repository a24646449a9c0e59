/*
 * Translates between .NET types and the type names written in the XML form of CIM documents, and
 * describes array element types for that serializer. GetTypeForAnyType resolves a name by trying,
 * in order, an "ArrayOf" prefix, the built-in schema names, CIM classes found by reflection in
 * ArcGIS.Core.CIM, and the external data and geometry classes. GetArrayTypeInfo goes the other
 * way, from a type to an item name plus flags that the IsIXmlSerializable, IsCartoXSerializable
 * and IsCoreGeometryType checks fill in. The only shared state is a read-only set of internal
 * class names; RenameRootElement is a separate string helper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	internal static class XmlSerializationUtils
	{
		/// <summary>
		/// Recursion strips every array rank, so int[][] and int[] both give int.
		/// </summary>
		public static Type GetArrayElementType(this Type type)
		{
			if (type.IsArray)
			{
				return GetArrayElementType(type.GetElementType());
			}
			return type;
		}
		/// <summary>
		/// The item type starts out flagged as a simple array. Int, long, double and string get
		/// capitalized item names and stay simple, while other classes use their type name and get
		/// the serializer flags. Object becomes "AnyType" with those flags left at their defaults.
		/// </summary>
		public static ArrayTypeInfo GetArrayTypeInfo(this Type type)
		{
			type = GetArrayElementType(type);
			ArrayTypeInfo arrayTypeInfo = new ArrayTypeInfo();
			arrayTypeInfo.IsArrayOf = true;
			arrayTypeInfo.IsSimple = true;
			arrayTypeInfo.Type = type;
			if (type == typeof(int))
			{
				arrayTypeInfo.ItemTypeName = "Int";
			}
			else if (type == typeof(long))
			{
				arrayTypeInfo.ItemTypeName = "Long";
			}
			else if (type == typeof(double))
			{
				arrayTypeInfo.ItemTypeName = "Double";
			}
			else if (type == typeof(string))
			{
				arrayTypeInfo.ItemTypeName = "String";
			}
			else if (type == typeof(CompositeHVDatumTransformation))
			{
				// This class is written under a name that differs from its type name, so it cannot
				// use the default branch.
				arrayTypeInfo.ItemTypeName = "HVCompositeDatumTransformation";
				arrayTypeInfo.IsSimple = false;
				arrayTypeInfo.IsIXmlSerializable = IsIXmlSerializable(type);
				arrayTypeInfo.IsCartoXSerializable = IsCartoXSerializable(type);
				arrayTypeInfo.IsGeometry = IsCoreGeometryType(type);
			}
			else if (type == typeof(object))
			{
				arrayTypeInfo.ItemTypeName = "AnyType";
				arrayTypeInfo.IsSimple = false;
			}
			else if (type == typeof(esriFieldType))
			{
				// A new object replaces the one built above, so only Type and ItemTypeName are set
				// here and every other property comes from the EnumArrayTypeInfo constructor.
				arrayTypeInfo = new EnumArrayTypeInfo("ArrayOfFieldType");
				arrayTypeInfo.Type = type;
				arrayTypeInfo.ItemTypeName = "FieldType";
			}
			else
			{
				arrayTypeInfo.ItemTypeName = type.Name;
				arrayTypeInfo.IsSimple = false;
				arrayTypeInfo.IsIXmlSerializable = IsIXmlSerializable(type);
				arrayTypeInfo.IsCartoXSerializable = IsCartoXSerializable(type);
				arrayTypeInfo.IsGeometry = IsCoreGeometryType(type);
			}
			return arrayTypeInfo;
		}
		/// <summary>
		/// Maps a type to its XML Schema built-in name by TypeCode. isSimple stays true only for
		/// TypeCode matches. Because Type.GetTypeCode reports an enum's underlying type, an
		/// int-based enum gives "int".
		/// </summary>
		public static string GetPrimitiveTypeName(Type type, out bool isSimple)
		{
			isSimple = true;
			switch (Type.GetTypeCode(type))
			{
			case TypeCode.String:
				return "string";
			case TypeCode.Int32:
				return "int";
			case TypeCode.Boolean:
				return "boolean";
			case TypeCode.Int16:
				return "short";
			case TypeCode.Int64:
				return "long";
			case TypeCode.Single:
				return "float";
			case TypeCode.Double:
				return "double";
			case TypeCode.Decimal:
				return "decimal";
			case TypeCode.DateTime:
				return "dateTime";
			case TypeCode.Byte:
				return "unsignedByte";
			case TypeCode.SByte:
				return "byte";
			case TypeCode.UInt16:
				return "unsignedShort";
			case TypeCode.UInt32:
				return "unsignedInt";
			case TypeCode.UInt64:
				return "unsignedLong";
			case TypeCode.Char:
				return "char";
			// QName, base64Binary and guid still get a name but are reported as not simple. Any
			// other type gives null.
			default:
				isSimple = false;
				if (type == typeof(XmlQualifiedName))
				{
					return "QName";
				}
				if (type == typeof(byte[]))
				{
					return "base64Binary";
				}
				if (type == typeof(Guid))
				{
					return "guid";
				}
				return null;
			}
		}
		/// <summary>
		/// Reverses the names of GetPrimitiveTypeName and matches them case-sensitively. A name
		/// with no case, null included, leaves the result null.
		/// </summary>
		public static Type GetPrimitiveTypeFromName(string typeName)
		{
			Type result = null;
			switch (typeName)
			{
			case "string":
				result = typeof(string);
				break;
			case "int":
				result = typeof(int);
				break;
			case "boolean":
				result = typeof(bool);
				break;
			case "short":
				result = typeof(short);
				break;
			case "long":
				result = typeof(long);
				break;
			case "float":
				result = typeof(float);
				break;
			case "double":
				result = typeof(double);
				break;
			case "decimal":
				result = typeof(decimal);
				break;
			case "dateTime":
				result = typeof(DateTime);
				break;
			case "unsignedByte":
				result = typeof(byte);
				break;
			case "byte":
				result = typeof(sbyte);
				break;
			case "unsignedShort":
				result = typeof(ushort);
				break;
			case "unsignedInt":
				result = typeof(uint);
				break;
			case "unsignedLong":
				result = typeof(ulong);
				break;
			case "QName":
				result = typeof(XmlQualifiedName);
				break;
			case "base64Binary":
				result = typeof(byte[]);
				break;
			case "guid":
				result = typeof(Guid);
				break;
			}
			return result;
		}
		/// <summary>
		/// Maps document type names to the external data and geometry classes. Unknown names give
		/// null. The same names also appear in GetGeometryTypeFromName, which maps them to
		/// different classes, so callers choose the table by context.
		/// </summary>
		/// <summary>
		/// The names of the schema's XML-serializer classes of ArcGIS.Core.Internal.CIM (geometries,
		/// spatial references, domains, fields and the like), each the name of its class.
		/// </summary>
		private static readonly HashSet<string> _internalExternalTypeNames = new HashSet<string>
		{
			"UpdateGram", "UpdateGramGeodatabaseRelease", "Envelope", "Geometry", "TriangleStrip", "Point",
			"PointB", "PointN", "SpatialReference", "UnknownCoordinateSystem", "GeographicCoordinateSystem", "ProjectedCoordinateSystem",
			"ImageCoordinateSystem", "TriangleFan", "Triangles", "MultiPatch", "MultiPatchN", "MultiPatchB",
			"Multipoint", "MultipointN", "MultipointB", "Curve", "Path", "Segment",
			"BezierCurve", "CircularArc", "EllipticArc", "Line", "Ring", "Polycurve",
			"Polyline", "PolylineB", "PolylineN", "Polygon", "PolygonB", "PolygonN",
			"EnvelopeB", "EnvelopeN", "XMLSerialize", "Area", "BGLPattern", "PolygonErrorExceptions",
			"ChangedRecordSet", "RecordSet", "Fields", "Field", "GeometryDef", "Domain",
			"CodedValueDomain", "CodedValue", "BitMaskCodedValueDomain", "RangeDomain", "RasterDef", "Record",
			"LineErrorExceptions", "PointErrorExceptions", "ChangedTopologyData", "GDSQueryResultPortion", "ResultPortionInfo", "GDSData",
			"PropertySet", "PropertySetProperty", "GDSExportOptions", "ImageServerForceDeriveFromAnyType", "RasterFunctionTemplate", "RasterFunction",
			"TrendFunction", "StretchFunction", "StatisticsFunction", "SpectralConversionFunction", "SlopeFunction", "ShadedReliefFunction",
			"RasterInfoFunction", "PansharpeningFunction", "NDVIFunction", "MaskFunction", "IdentityFunction", "HillshadeFunction",
			"GrayscaleFunction", "GeometricFunction", "ExtractBandFunction", "ConvolutionFunction", "ConstantFunction", "ComplexFunction",
			"ColorspaceConversionFunction", "ColormapToRGBFunction", "ColormapFunction", "ClipFunction", "AspectFunction", "ArithmeticFunction",
			"RasterFunctionArguments", "RasterFunctionTemplateArguments", "TrendFunctionArguments", "StretchFunctionArguments", "StatisticsFunctionArguments", "SpectralConversionFunctionArguments",
			"SlopeFunctionArguments", "ShadedReliefFunctionArguments", "RasterInfoFunctionArguments", "PansharpeningFunctionArguments", "NDVIFunctionArguments", "MaskFunctionArguments",
			"HillshadeFunctionArguments", "GrayscaleFunctionArguments", "GeometricFunctionArguments", "ExtractBandFunctionArguments", "ConvolutionFunctionArguments", "ConstantFunctionArguments",
			"ColorspaceConversionFunctionArguments", "ColormapFunctionArguments", "ClipFunctionArguments", "ArithmeticFunctionArguments", "RasterFunctionVariable", "RasterStatistics",
			"PolynomialXform", "GeodataXform", "LSRXform", "FrameXform", "ProjectiveXform", "RPCXform",
			"IdentityXform", "GeometricXform", "CompositeXform", "CoordinateXform", "RasterInfo", "RasterHistogram",
			"RasterUniqueValues", "OwnershipBasedAccessControl", "EditorTrackingInfo", "GPDatasetExtension", "GPWorkspaceExtension", "GPHistoricalMarker",
			"GPDomain2", "GPRangeDomain2", "GPCodedValueDomain2", "AttachmentData", "AttachmentInfo", "GeoDataServerForceDeriveFromAnyType",
			"NetworkGlobalTurnDelayCategory", "GPReplicaOptions", "GPVersionInfo", "GPReplicaDataset"
		};

		/// <summary>
		/// The four names in the switch map to fixed classes. Any other name must be in
		/// _internalExternalTypeNames, and the lookup is case-sensitive.
		/// </summary>
		public static Type GetExternalTypeFromName(string typeName)
		{
			switch (typeName)
			{
			case "LasFilter":
				return typeof(LasFilter);
			case "StatsHistogram":
				return typeof(StatsHistogram);
			case "RasterColormap":
				return typeof(RasterColormap);
			case "TimeReference":
				return typeof(TimeReference);
			}
			// The classes are found by name, so that a name whose class this build lacks gives
			// null, like any other unknown name.
			if (typeName != null && _internalExternalTypeNames.Contains(typeName))
				return typeof(XmlSerializationUtils).Assembly.GetType("ArcGIS.Core.Internal.CIM." + typeName, false);
			return null;
		}

        /// <summary>
        /// The bare name and its "B" and "N" variants all map to one geometry class, and every
        /// coordinate-system kind maps to SpatialReference. These are the public geometry classes,
        /// whereas GetExternalTypeFromName maps the same names to internal ones. An unknown name
        /// gives null.
        /// </summary>
        public static Type GetGeometryTypeFromName(this string typeName)
        {
			Type result = null;
			switch(typeName)
			{
				case "EnvelopeB":
				case "EnvelopeN":
				case "Envelope":
					return typeof(Core.Geometry.Envelope);
				case "Point":
				case "PointB":
				case "PointN":
					return typeof(MapPoint);
				case "UnknownCoordinateSystem":
				case "GeographicCoordinateSystem":
				case "ProjectedCoordinateSystem":
				case "ImageCoordinateSystem":
				case "SpatialReference":
					return typeof(Core.Geometry.SpatialReference);
				case "PolylineB":
				case "PolylineN":
				case "Polyline":
					return typeof(Core.Geometry.Polyline);
				case "PolygonB":
				case "PolygonN":
				case "Polygon":
					return typeof(Core.Geometry.Polygon);
				case "GeoTransformation":
					return typeof(GeographicTransformation);
				case "CompositeGeoTransformation":
					return typeof(CompositeGeographicTransformation);
				case "HVCompositeDatumTransformation":
					return typeof(CompositeHVDatumTransformation);
				case "Multipoint":
				case "MultipointN":
				case "MultipointB":
					return typeof(Core.Geometry.Multipoint);
				case "GeometryBag":
				case "GeometryBagN":
				case "GeometryBagB":
					return typeof(Core.Geometry.GeometryBag);
			}
			return result;
		}
		/// <summary>
		/// typeName must not be null. The "CIM" prefix test is case-sensitive, but the class lookup
		/// ignores case, so "CIMpointsymbol" would match a class named "CIMPointSymbol" in this
		/// class's namespace.
		/// </summary>
		public static Type GetCIMObjectTypeFromName(string typeName)
		{
			if (!typeName.StartsWith("CIM"))
			{
				return null;
			}
			return Assembly.GetExecutingAssembly().GetType(typeof(XmlSerializationUtils).Namespace + "." + typeName, false, true);
		}
		public static bool IsIXmlSerializable(Type type)
		{
			// An array counts when its element type does, at any rank.
			if (type.IsArray)
			{
				return IsIXmlSerializable(type.GetElementType());
			}
			return typeof(IXmlSerializable).IsAssignableFrom(type);
		}
		/// <summary>
		/// Only classes qualify. The result is true for a class whose first XmlTypeAttribute has
		/// named arguments and which is also marked serializable.
		/// </summary>
		public static bool IsCartoXSerializable(Type type)
		{
			if (!type.IsClass)
			{
				return false;
			}
			bool result = false;
			IEnumerable<CustomAttributeData> customAttributes = type.CustomAttributes;
			if (customAttributes != null)
			{
				CustomAttributeData customAttributeData = customAttributes.Where((CustomAttributeData ca) => ca.AttributeType == typeof(XmlTypeAttribute) && ca.NamedArguments != null).FirstOrDefault<CustomAttributeData>();
				if (customAttributeData != null)
				{
					customAttributeData.NamedArguments.Where(delegate(CustomAttributeNamedArgument na)
					{
						if (na.MemberName == "Namespace")
						{
							string text = (string)na.TypedValue.Value;
							return string.Compare(text, "http://www.esri.com/schemas/ArcGIS/3.7.0", true) == 0;
						}
						return false;
					}).FirstOrDefault<CustomAttributeNamedArgument>();
					result = true;
				}
			}
			return result && type.IsSerializable;
		}
		/// <summary>
		/// The first match wins, in the order ArrayOf prefix, primitive, CIM class, external class.
		/// A name none of them match gives null. IsGeometry is never set here, and ItemTypeName
		/// keeps the full name, prefix included.
		/// </summary>
		public static XmlTypeInfo GetTypeForAnyType(this string typeName)
		{
			if (string.IsNullOrEmpty(typeName))
			{
				return null;
			}
			XmlTypeInfo xmlTypeInfo = new XmlTypeInfo();
			xmlTypeInfo.ItemTypeName = typeName;
			if (typeName.StartsWith("ArrayOf"))
			{
				// "ArrayOfint" recurses on "int" and returns IsArrayOf, IsSimple and Type
				// typeof(int), which is the element type rather than an array type. If the inner
				// name is unknown, the whole name is unknown.
				XmlTypeInfo typeForAnyType = GetTypeForAnyType(typeName.Substring("ArrayOf".Length));
				if (typeForAnyType == null)
				{
					return null;
				}
				xmlTypeInfo.IsArrayOf = true;
				xmlTypeInfo.IsSimple = typeForAnyType.IsSimple;
				xmlTypeInfo.IsCartoXSerializable = typeForAnyType.IsCartoXSerializable;
				xmlTypeInfo.IsIXmlSerializable = typeForAnyType.IsIXmlSerializable;
				xmlTypeInfo.Type = typeForAnyType.Type;
				return xmlTypeInfo;
			}
			xmlTypeInfo.Type = GetPrimitiveTypeFromName(typeName);
			if (xmlTypeInfo.Type != null)
			{
				xmlTypeInfo.IsSimple = true;
				return xmlTypeInfo;
			}
			xmlTypeInfo.Type = GetCIMObjectTypeFromName(typeName);
			if (xmlTypeInfo.Type != null)
			{
				// Any type found under the CIM prefix is flagged IXmlSerializable without checking
				// its interfaces.
				xmlTypeInfo.IsIXmlSerializable = true;
				return xmlTypeInfo;
			}
			xmlTypeInfo.Type = GetExternalTypeFromName(typeName);
			if (xmlTypeInfo.Type != null)
			{
				// External types are flagged this way without calling IsCartoXSerializable.
				xmlTypeInfo.IsCartoXSerializable = true;
				return xmlTypeInfo;
			}
			return null;
		}

        public static bool IsCoreGeometryType(Type type)
        {
			// The prefix test matches types in sub-namespaces of ArcGIS.Core.Geometry as well.
			return type.FullName.StartsWith("ArcGIS.Core.Geometry.");
        }

		/// <summary>
		/// The input must start with '&lt;' and the root name, followed by a space before any
		/// attributes, because the first space marks where the old name ends. Null or
		/// whitespace-only input is returned unchanged.
		/// </summary>
		public static string RenameRootElement(string xml, string name)
		{
			if (string.IsNullOrWhiteSpace(xml))
			{
				return xml;
			}
			int firstSpaceIndex = xml.IndexOf(' ');
			// For a non-self-closing root, the closing tag "</Foo>" is firstSpaceIndex + 2 characters long. So
			// the cut runs from the space and drops that many trailing characters: "<Foo
			// a='1'>x</Foo>" (18 chars) keeps 18 - 8 - 2 = 8 chars, " a='1'>x", and yields "<Bar
			// a='1'>x</Bar>".
			if (!xml.EndsWith("/>"))
			{
				string attributesAndContent = xml.Substring(firstSpaceIndex, xml.Length - firstSpaceIndex * 2 - 2);
				return string.Format("<{0}{1}</{2}>", name, attributesAndContent, name);
			}
			// A self-closing root has no closing tag, so everything from the first space is kept:
			// "<Foo a='1'/>" becomes "<Bar a='1'/>".
			return string.Format("<{0}{1}", name, xml.Substring(firstSpaceIndex));
		}
	}
}
