/*
 * Declares a COM interface that reads and writes a native query filter's where, prefix and postfix
 * clauses and its sub fields. It also handles the output spatial reference per shape field, the
 * offset and row count, the object ID list and the full-text filter, and it clones the filter.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("74730008-BAB2-426D-98AF-5778BAFB3919")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IQueryFilterIOP
	{
		string QueryFilter_GetWhereClause(IntPtr queryFilterHandle);
		void QueryFilter_SetWhereClause(IntPtr queryFilterHandle, string whereClause);
		string QueryFilter_GetPrefixClause(IntPtr queryFilterHandle);
		void QueryFilter_SetPrefixClause(IntPtr queryFilterHandle, string prefixClause);
		string QueryFilter_GetPostfixClause(IntPtr queryFilterHandle);
		void QueryFilter_SetPostfixClause(IntPtr queryFilterHandle, string postfixClause);
		string QueryFilter_GetSubFields(IntPtr queryFilterHandle);
		void QueryFilter_SetSubFields(IntPtr queryFilterHandle, string whereClause);
		/// <summary>
		/// The spatial reference is looked up by shape field name and returned as a native handle.
		/// </summary>
		IntPtr QueryFilter_GetOutputSpatialReference(IntPtr queryFilterHandle, string shapeFieldName);
		void QueryFilter_SetOutputSpatialReference(IntPtr queryFilterHandle, string shapeFieldName, IntPtr outputSpatialReferenceHandle);
		/// <summary>
		/// Offset and row count are read together through two outs, and the setter below writes
		/// them together.
		/// </summary>
		void QueryFilter_GetOffsetAndRowCount(IntPtr queryFilterHandle, out int offset, out int rowCount);
		void QueryFilter_SetOffsetAndRowCount(IntPtr queryFilterHandle, int offset, int rowCount);
		long[] QueryFilter_GetObjectIDs(IntPtr queryFilterHandle);
		/// <summary>
		/// Object IDs cross as a long array, marshaled as a SAFEARRAY.
		/// </summary>
		void QueryFilter_SetObjectIDs(IntPtr queryFilterHandle, long[] arrayOfObjectIDs);
		/// <summary>
		/// Takes five arrays: field lists, search terms, int codes for search types and operators,
		/// and where clauses. Nothing in the signature ties their lengths together.
		/// </summary>
		void QueryFilter_SetFullTextFilterDef(IntPtr queryFilterHandle, string[] commaSeparatedFields,
				string[] searchTerms, int[] searchTypes, int[] searchOperators, string[] searchWheres);
		/// <summary>
		/// Returns the copy as its own handle, separate from the input handle.
		/// </summary>
		IntPtr QueryFilter_Clone(IntPtr queryFilterHandle);
	}
}
