/*
 * Converts values in both directions between managed code and the native knowledge graph layer,
 * and builds empty OID lists per type. TranslateValueForStore reduces a managed value to either a
 * plain value or a native handle, plus a type tag. TranslateValue reads with such a tag; for
 * geometry, blob, timestamp-offset and graph values it fetches the value again from the native
 * side instead of using the one given. TranslateGraphValue picks the wrapper class for a nested
 * graph value.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.Data.Knowledge
{
	/// <summary>
	/// Utility methods for converting between Core Data and Knowledge Graph Pro SDK data types and values.
	/// </summary>
	public static class KGDataUtilities
	{
		/// <summary>
		/// The handle, handle type, array index, key and row index locate the value on the native
		/// side. They are read only for the tags that refetch natively; every other tag works on
		/// val alone.
		/// </summary>
		internal static Object TranslateValue(IntPtr handle, GraphHandleType handleType, Object val, GraphVarTypeStatus value_type, SpatialReference spatialReference, UInt64 arrayIndex = 0, String key = "", Int32 rowIndex = -1)
		{
			switch (value_type)
			{
				// DateOnly values are stored as a DateTime (see TranslateValueForStore), so val
				// must be a DateTime here or the cast throws InvalidCastException. The time part
				// is dropped, and the TimeOnly case likewise keeps only the time of day.
				case GraphVarTypeStatus.PrimitiveDateOnly:
					return DateOnly.FromDateTime((DateTime)val);
				case GraphVarTypeStatus.PrimitiveTimeOnly:
					return TimeOnly.FromDateTime((DateTime)val);
				case GraphVarTypeStatus.PrimitiveUnknownGeometry:
					{
						// The native geometry is wrapped first, and the fetched handle's reference
						// is decremented in finally whether or not wrapping throws; a zero handle
						// is skipped.
						IntPtr geomHandle = Interop.KnowledgeGraphValue.KnowledgeGraphValue_GetGeometryValue(handle, handleType, arrayIndex, key, rowIndex);
						try
						{
							return Interop.CreateGeometryWrapperOnHandle(geomHandle, spatialReference);
						}
						finally
						{
							if (geomHandle != IntPtr.Zero)
								Interop.DecrementReference(geomHandle);
						}
					}
				case GraphVarTypeStatus.PrimitiveUnknownBlob:
					return GetBlobValue(handle, handleType, arrayIndex, key, rowIndex);
				// Offsets are written as ISO round-trip strings ("o" format), so parsing the
				// native string restores the DateTimeOffset together with its offset.
				case GraphVarTypeStatus.PrimitiveUnknownTimestampOffset:
					return DateTimeOffset.Parse(Interop.KnowledgeGraphValue.KnowledgeGraphValue_GetTimestampOffsetISOString(handle, handleType, arrayIndex, key, rowIndex));
				case GraphVarTypeStatus.AnyUnknownValue:
					return TranslateGraphValue(Interop.KnowledgeGraphValue.KnowledgeGraphValue_GetGraphValue(handle, handleType, arrayIndex, key, rowIndex), spatialReference);
				default:
					// Standard primitives pass through unchanged, except that DBNull becomes null
					// for callers.
					return (val == DBNull.Value) ? null : val;
			}
		}

		private static MemoryStream GetBlobValue(IntPtr handle, GraphHandleType handleType, UInt64 arrayIndex = 0, String key = "", Int32 rowIndex = -1)
		{
			// The native result is cast with as, so anything other than a byte array becomes null
			// and the MemoryStream constructor then throws ArgumentNullException.
			return new MemoryStream(Interop.KnowledgeGraphValue.KnowledgeGraphValue_GetBlobValue(handle, handleType, arrayIndex, key, rowIndex) as byte[]);
		}

		private static Object TranslateGraphValue(IntPtr graphval_handle, SpatialReference spatialReference)
		{
			int value_type = Interop.KnowledgeGraphValue.KnowledgeGraphValue_GetValueType(graphval_handle);
			switch ((KnowledgeGraphValueType)value_type)
			{
				case KnowledgeGraphValueType.Primitive:
					return new KnowledgeGraphPrimitiveValue(graphval_handle, spatialReference);
				case KnowledgeGraphValueType.Path:
					return new KnowledgeGraphPathValue(graphval_handle, spatialReference);
				case KnowledgeGraphValueType.Array:
					return new KnowledgeGraphArrayValue(graphval_handle, spatialReference);
				case KnowledgeGraphValueType.Object:
					return new KnowledgeGraphObjectValue(graphval_handle, spatialReference);
				case KnowledgeGraphValueType.Entity:
					return new KnowledgeGraphEntityValue(graphval_handle, spatialReference);
				case KnowledgeGraphValueType.Relationship:
					return new KnowledgeGraphRelationshipValue(graphval_handle, spatialReference);
				default:
					throw new InvalidOperationException($"Invalid KnowledgeGraphValueType: {value_type}");
			}
		}

		/// <summary>
		/// Returns either a plain value with a zero handle or a null value with a native handle,
		/// plus the tag that TranslateValue later uses to read it back. The checks run in order, so
		/// string must be tested before the IsClass rejection. Value types that match no case, such
		/// as int or double, reach the final return as standard primitives.
		/// </summary>
		internal static (object validated_value, IntPtr value_handle, GraphVarTypeStatus value_type) TranslateValueForStore(object value)
		{
			if (value == null || value is DBNull)
			{
				return (DBNull.Value, IntPtr.Zero, GraphVarTypeStatus.PrimitiveStandard);
			}
			else if (value is Guid value_as_guid)
			{
				// A Guid is stored as text: the default hyphenated form, uppercased and wrapped in
				// braces.
				return ("{" + value_as_guid.ToString().ToUpper() + "}", IntPtr.Zero, GraphVarTypeStatus.PrimitiveStandard);
			}
			else if (value is string value_as_string)
			{
				return (value_as_string, IntPtr.Zero, GraphVarTypeStatus.PrimitiveStandard);
			}
			else if (value is MemoryStream value_as_blob)
			{
				// ToArray copies the whole stream content regardless of its current Position.
				IntPtr variant_ptr = Interop.KnowledgeGraphValue.KnowledgeGraphValue_VariantToBlobHandle(value_as_blob.ToArray() as object);
				return (null, variant_ptr, GraphVarTypeStatus.PrimitiveUnknownBlob);
			}
			else if (value is DateTime value_as_datetime)
			{
				return (value_as_datetime, IntPtr.Zero, GraphVarTypeStatus.PrimitiveStandard);
			}
			else if (value is DateOnly value_as_dateonly)
			{
				// DateOnly and TimeOnly are widened to DateTime, with a tag that lets
				// TranslateValue narrow them again.
				return (GeodatabaseUtil.GetDateTime(value_as_dateonly) as Object, IntPtr.Zero, GraphVarTypeStatus.PrimitiveDateOnly);
			}
			else if (value is TimeOnly value_as_timeonly)
			{
				return (GeodatabaseUtil.GetDateTime(value_as_timeonly) as Object, IntPtr.Zero, GraphVarTypeStatus.PrimitiveTimeOnly);
			}
			else if (value is DateTimeOffset value_as_datetimeoffset)
			{
				// The offset is passed as an ISO round-trip string and parsed by the native side.
				IntPtr timeOffset = Interop.KnowledgeGraphValue.KnowledgeGraphValue_VariantToTimeOffsetHandle(value_as_datetimeoffset.ToString("o"));
				return (null, timeOffset, GraphVarTypeStatus.PrimitiveUnknownTimestampOffset);
			}
			else if (value is KnowledgeGraphValue value_as_knowledge_graph_value)
			{
				// Knowledge graph values and geometries pass their existing handle instead of a
				// newly created one.
				return (null, value_as_knowledge_graph_value.Handle, GraphVarTypeStatus.AnyUnknownValue);
			}
			else if (value is ArcGIS.Core.Geometry.Geometry value_as_geometry)
			{
				return (null, value_as_geometry.Handle, GraphVarTypeStatus.PrimitiveUnknownGeometry);
			}
			else if (value is IList)
			{
				// Lists are rejected before the general class check so that the message points
				// callers to KnowledgeGraphArrayValue.
				throw new ArgumentException("Invalid value type: collection. Convert to KnowledgeGraphArrayValue");
			}
			else if (value.GetType().IsClass)
			{
				throw new ArgumentException("Invalid value type: " + value.GetType().ToString());
			}

			return (value, IntPtr.Zero, GraphVarTypeStatus.PrimitiveStandard);
		}

		/// <summary>
		/// Builds an empty OID list for each type the filter covers. AllEntities means entity types
		/// only, AllRelationships means relationship types only, and AllNamedObjects means both.
		/// </summary>
		public static Dictionary<string, List<long>> GetOidsByTypeForFilter(KnowledgeGraph knowledgeGraph, KnowledgeGraphFilterMethod filterMethod)
		{
			// An empty dictionary is returned when knowledgeGraph or its data model is null, or
			// when the filter is none of the three handled values.
			var type_lists = new Dictionary<string, List<long>>();
			KnowledgeGraphDataModel data_model = knowledgeGraph?.GetDataModel();
			if (data_model == null)
			{
				return type_lists;
			}

			if (filterMethod == KnowledgeGraphFilterMethod.AllEntities ||
				filterMethod == KnowledgeGraphFilterMethod.AllNamedObjects)
			{
				foreach (string name in data_model.GetEntityTypes().Keys.Safe())
				{
					type_lists.Add(name, new List<long>());
				}
			}

			if (filterMethod == KnowledgeGraphFilterMethod.AllRelationships ||
				filterMethod == KnowledgeGraphFilterMethod.AllNamedObjects)
			{
				foreach (string name in data_model.GetRelationshipTypes().Keys.Safe())
				{
					// Dictionary.Add throws ArgumentException under AllNamedObjects if a
					// relationship type name equals an entity type name already added.
					type_lists.Add(name, new List<long>());
				}
			}

			return type_lists;
		}
	}
}
