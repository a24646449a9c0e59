/*
 * Converts values between the native knowledge graph layer and .NET types. TranslateValue turns a
 * value already read into its managed form: value_type decides whether val can be used as it is or
 * whether the real value must be fetched again from the native handle, located by arrayIndex, key
 * and rowIndex. TranslateValueForStore works the other way and returns a triple. That triple holds
 * either a plain value with IntPtr.Zero or null with a native handle, plus the status tag that
 * TranslateValue later uses to rebuild DateOnly, TimeOnly, DateTimeOffset, geometry, blob and
 * nested values.
 */
using System;
using ArcGIS.Core.Geometry;
using System.Collections.Generic;
using ArcGIS.Core.Internal;
using System.IO;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Data.Knowledge;

using System.Collections;
using Interop = ArcGIS.Core.Internal.Interop;

internal static class KGUtilities
{
	internal static object TranslateValue(IntPtr handle, GraphHandleType handleType, Object val, GraphVarTypeStatus value_type, SpatialReference spatialReference, UInt64 arrayIndex = 0, string key = "", int rowIndex = -1)
	{
		switch(value_type) {
		case GraphVarTypeStatus.PrimitiveDateOnly:
			// Only year, month and day are kept, and any time part of val is dropped.
			return new DateOnly(((DateTime)val).Year, ((DateTime)val).Month, ((DateTime)val).Day);
		case GraphVarTypeStatus.PrimitiveTimeOnly:
			// The date part is dropped, keeping only the time of day.
			return TimeOnly.FromDateTime((DateTime)val);
		case GraphVarTypeStatus.PrimitiveUnknownGeometry:
			var gval_geom = Interop.CreateGeometryWrapperOnHandle(Interop.KnowledgeGraphValue.KnowledgeGraphValue_GetGeometryValue(handle, handleType, arrayIndex, key, rowIndex), spatialReference);
			return gval_geom;
		case GraphVarTypeStatus.PrimitiveUnknownBlob:
			return GetBlobValue(handle, handleType, arrayIndex, key, rowIndex);
		case GraphVarTypeStatus.PrimitiveUnknownTimestampOffset:
			// The offset travels as an ISO string, matching the "o" format written by
			// TranslateValueForStore.
			return DateTimeOffset.Parse(Interop.KnowledgeGraphValue.KnowledgeGraphValue_GetTimestampOffsetISOString(handle, handleType, arrayIndex, key, rowIndex));
		case GraphVarTypeStatus.AnyUnknownValue:
			IntPtr graphval_handle = Interop.KnowledgeGraphValue.KnowledgeGraphValue_GetGraphValue(handle, handleType, arrayIndex, key, rowIndex);
			// A nested graph value is wrapped in the class that matches its native kind.
			return TranslateGraphValue(graphval_handle, spatialReference);
		default:
			// DBNull becomes null; every other primitive is returned unchanged.
			if(val == DBNull.Value)
				return null;
			return val;
		}
	}

	static MemoryStream GetBlobValue(IntPtr handle, GraphHandleType handleType, UInt64 arrayIndex = 0, string key = "",int rowIndex = -1)
	{
		var blobval = Interop.KnowledgeGraphValue.KnowledgeGraphValue_GetBlobValue(handle, handleType, arrayIndex, key, rowIndex) as byte[];
		// The stream wraps the blob bytes and starts at position zero.
		return new MemoryStream(blobval);
	}

	static object TranslateGraphValue(IntPtr graphval_handle, SpatialReference spatialReference)
	{
		int type = Interop.KnowledgeGraphValue.KnowledgeGraphValue_GetValueType(graphval_handle);
		// An unknown kind code throws InvalidOperationException naming the code.
		switch((KnowledgeGraphValueType)type) {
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
			throw new InvalidOperationException($"Invalid KnowledgeGraphValueType: {type}");
		}
	}

	internal static (object, IntPtr, GraphVarTypeStatus) TranslateValueForStore(object value)
	{
		// null and DBNull are stored the same way, as DBNull.
		if(value == null) {
			return (DBNull.Value, IntPtr.Zero, GraphVarTypeStatus.PrimitiveStandard);
		}
		switch(value) {
		case DBNull _:
			return (DBNull.Value, IntPtr.Zero, GraphVarTypeStatus.PrimitiveStandard);
		case Guid:
			Guid guid_val = (Guid) value;
			// Guids are stored as text in braced, upper-case form, like
			// {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}.
			string guid_text = guid_val.ToString("B").ToUpper();
			return (guid_text, IntPtr.Zero, GraphVarTypeStatus.PrimitiveStandard);
		case string:
			string text_val = (string) value;
			return (text_val, IntPtr.Zero, GraphVarTypeStatus.PrimitiveStandard);
		case MemoryStream:
			MemoryStream ms = value as MemoryStream;
			// ToArray copies the whole stream regardless of its current Position.
			IntPtr hdl = Interop.KnowledgeGraphValue.KnowledgeGraphValue_VariantToBlobHandle(ms.ToArray());
			return (null, hdl, GraphVarTypeStatus.PrimitiveUnknownBlob);
		case DateTime:
			return ((DateTime)value, IntPtr.Zero, GraphVarTypeStatus.PrimitiveStandard);
		case DateOnly:
		  var dateOnly = (DateOnly)value;
		  // DateOnly and TimeOnly are sent as DateTime but tagged, so TranslateValue can restore
		  // the original type.
		  return (GeodatabaseUtil.GetDateTime(dateOnly), IntPtr.Zero, GraphVarTypeStatus.PrimitiveDateOnly);
		case TimeOnly:
		  var timeOnly = (TimeOnly)value;
		  return (GeodatabaseUtil.GetDateTime(timeOnly), IntPtr.Zero, GraphVarTypeStatus.PrimitiveTimeOnly);
		case DateTimeOffset:
			var dto = (DateTimeOffset)value;
			// The round-trip "o" format with the invariant culture keeps the offset and full
			// precision.
			IntPtr dto_hdl = Interop.KnowledgeGraphValue.KnowledgeGraphValue_VariantToTimeOffsetHandle(dto.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
			return (null, dto_hdl, GraphVarTypeStatus.PrimitiveUnknownTimestampOffset);
		case KnowledgeGraphValue:
			var val = value as KnowledgeGraphValue;
			return (null, val.Handle, GraphVarTypeStatus.AnyUnknownValue);
		case ArcGIS.Core.Geometry.Geometry:
			var geom = value as ArcGIS.Core.Geometry.Geometry;
			return (null, geom.Handle, GraphVarTypeStatus.PrimitiveUnknownGeometry);
		// Cases are tested in order, so KnowledgeGraphValue and Geometry are matched before this
		// case rejects any other list.
		case IList:
			throw new ArgumentException("Invalid value type: collection. Convert to KnowledgeGraphArrayValue");
		default: // int, double, decimal, bool, long, short, byte and other value types
			// Reference types not matched above are rejected, while value types such as int,
			// double, bool or enums pass through unchanged.
			if(value.GetType().IsClass) {
				throw new ArgumentException("Invalid value type: " + value.GetType().ToString());
			}
			return (value, IntPtr.Zero, GraphVarTypeStatus.PrimitiveStandard);
		}
	}
}
