using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Data
{
	/// <summary>
	/// Provides access to attribute values (stored in the buffer) using index or name.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A Row
	/// object represents a row in an attribute Table.
	/// </para>
	/// <para>
	/// The Row class allows you to update any editable field in source data, as long as the data is editable.
	/// For field types not explicitly listed in the Types allowed section, use Value.
	/// </para>
	/// <para>
	/// A RowBuffer object is obtained in a number of ways:
	/// </para>
	/// <para>
	/// 1.) in the Data Manipulation Language (DML) section of the ArcGIS GeoDatabase API by opening a RowCursor Class
	/// against a <see cref="Table"/> or <see cref="FeatureClass"/> Class.
	/// </para>
	/// <para>
	/// 2.) by instantiating a <see cref="Table.CreateRowBuffer">RowBuffer</see> object directly, prior to an insert operation.
	/// </para>
	/// <para>
	/// 3.) in the Data Definition Language (DDL) section of the ArcGIS GeoDatabase API by using the CreateRows through an Attribute Value List.
	/// </para>
	/// <remarks>
	/// For an example of how to open an existing feature class and iterate over the records in a feature class, display their unique ID and print the field names
	/// for that table, see Editing workflows
	/// in the ArcGIS Pro SDK Tutorial.
	/// </remarks>
	/// </remarks>
	public sealed class RowBuffer : CoreObjectsBase
	{
		#region Member vars
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly RowInfo _rowInfo;
		#endregion Member vars

		#region CoreObjectsBase
		/// <summary>
		/// Gets a GUID unique to each persistent RowBuffer class instantiation
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Guid GetCLSID()
		{
			return Guid.Empty;
			// There's no singleton to instantiate anyway!
		}
		#endregion CoreObjectsBase

		/// <summary>
		/// Initializes a new instance of the <see cref="RowBuffer"/> class.
		/// </summary>
		/// <param name="rowBufferhandle"></param>
		/// <param name="rowInfo"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RowBuffer(IntPtr rowBufferhandle, RowInfo rowInfo)
		{
			// A zero handle is rejected before Attach.
			if (rowBufferhandle == IntPtr.Zero)
			{
				throw new ArgumentNullException("rowBufferhandle");
			}

			Attach(rowBufferhandle);

			// ensure that we can attribute each object in this cursor back to this cursor
			GeodatabaseUtil.ThrowIfArgumentIsNull(rowInfo, "rowInfo");

			_rowInfo = rowInfo;
		}

		/// <summary>
		/// Gets a list of <see cref="ArcGIS.Core.Data.Field" /> objects of this row.
		/// </summary>
		public IReadOnlyList<Field> GetFields()
		{
			ValidateCall();
			try
			{
				// Fields come from the cached rowInfo rather than from a native call.
				return _rowInfo.Fields;
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Get and set values of attribute fields by field index.
		/// </summary>
		/// <remarks>
		/// To Update the Shape field of the row, do the following
		/// 1. Define the value of the shape field by index - defineValue(shapeFieldIndex, geometry);
		/// 2. Call store method - store();
		/// Note: The table the row is created from must be open in edit mode for any changes to be allowed.
		/// Example:
		/// <code lang="C#">
		/// // To get a field value from a row/feature by index:
		/// var value = rowbufferObject[2];
		/// 
		/// // To set a field value for a row/feature by index:
		/// rowbufferObject[2] = 123;
		/// </code>
		/// </remarks>
		public object this[int index]
		{
			get
			{
				ValidateCall();
				try
				{
					// The shape field is checked first, so geometry never goes through the generic
					// conversion.
					if (_rowInfo.ShapeFieldIndex == index)
					{
						IntPtr ptr = Internal.Interop.RowBuffer.RowBuffer_GetGeometry(Handle);
						return (ptr == IntPtr.Zero) ? null : Internal.Interop.CreateGeometryWrapperOnHandle(ptr, false);
					}
					if (_rowInfo.Fields[index].FieldType == FieldType.TimestampOffset)
					{
						DateTimeOffset date;
						// The offset is read as a string. A string that does not parse gives null.
						return DateTimeOffset.TryParse(Internal.Interop.RowBuffer.RowBuffer_GetTimestampOffset(Handle, index), out date) ? date : null;
					}		
					return GeodatabaseUtil.GetObjectByFieldType(Internal.Interop.RowBuffer.RowBuffer_GetValue(Handle, index),
						_rowInfo.Fields[index].FieldType);
				}
				catch (System.Runtime.InteropServices.COMException ex)
				{
					throw GeodatabaseExceptionUtil.TranslateException(ex);
				}
			}
			set
			{
				ValidateCall();
				try
				{
					object valueToPut = value;
					if (valueToPut == null)
					{
						// Null is written as DBNull, which sets the field to database null.
						Internal.Interop.RowBuffer.RowBuffer_PutValue(Handle, index, DBNull.Value);
					}
					// cases all feature wrappers (MapPoint, MapMultipoint, Polyline, Polygon and Envelope)
					else if (valueToPut is Geometry.Geometry)
					{
						// The temporary core object is disposed as soon as the put returns.
						using (var co = ((Geometry.Geometry)valueToPut).ToCoreObjectsBase())
						{
							Internal.Interop.RowBuffer.RowBuffer_PutGeometry(Handle, index, co.Handle);
						}
					}
					else if (valueToPut is MemoryStream)
					{
						// ToArray copies the whole stream content regardless of the stream's
						// Position.
						Internal.Interop.RowBuffer.RowBuffer_PutValue(Handle, index, ((MemoryStream) valueToPut).ToArray());
					}
					else if (valueToPut is DateOnly || valueToPut is TimeOnly)
					{
						// DateOnly and TimeOnly are converted to a date-time value before storing.
						Internal.Interop.RowBuffer.RowBuffer_PutValue(Handle, index, GeodatabaseUtil.GetDateTime(valueToPut));
					}
					else if (valueToPut is DateTimeOffset)
					{
						var offset = (DateTimeOffset)valueToPut;
						// The invariant culture is used so the stored string does not depend on
						// the thread's culture.
						Internal.Interop.RowBuffer.RowBuffer_PutTimestampOffset(Handle, index, offset.ToString("o", CultureInfo.InvariantCulture));
					}
					else
					{
						Internal.Interop.RowBuffer.RowBuffer_PutValue(Handle, index, valueToPut);
					}
				}
				catch (System.Runtime.InteropServices.COMException ex)
				{
					throw GeodatabaseExceptionUtil.TranslateException(ex);
				}
			}
		}

		/// <summary>
		/// Gets or sets the attribute field value by field name.
		/// </summary>
		/// <remarks>
		/// To Update the Shape field of the Row object, do the following:
		/// <para>1. Define the value of the shape field by field name - defineValue(shapeFieldName, geometry)</para>
		/// <para>2. Call store method - store()</para>
		/// <para>Note: The table the row is created from must be open in edit mode for any changes to be allowed.</para> 
		/// <example language="C#">
		/// // Geting a field value for a row/feature by name:
		/// var value = rowObject["myFieldName"];
		/// 
		/// // Setting a field value for a row/feature by name:
		/// rowObject["myFieldName"] = 123;
		/// </example>
		/// </remarks>
		public object this[string fieldName]
		{
			get
			{
				// An unknown name gives -1, and that -1 is passed to the index accessor unchanged.
				return this[FindField(fieldName)];
			}
			set
			{
				this[FindField(fieldName)] = value;
			}
		}

		/// <summary>
		/// Searches for a given field by name.
		/// </summary>
		/// <remarks>To get the table name from a table definition, use the getName method.</remarks>
		/// <param name="fieldName">The name of a table or feature class field for which to search the row.</param>
		/// <returns>The index value. Returns -1 if no match is found.</returns>
		public int FindField(string fieldName)
		{
			ValidateCall();
			try
			{
				// The name is trimmed, for example " NAME " becomes "NAME". Null becomes an empty
				// string.
				string name = 
					(fieldName != null)
					  ? fieldName.Trim()
					  : string.Empty;

				return Internal.Interop.Row.Row_FindField(this.Handle, name);
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}
	}
}
