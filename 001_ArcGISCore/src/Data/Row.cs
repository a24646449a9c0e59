using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data
{
	/// <summary>
	/// Provides access to attribute values using index or name.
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
	/// A Row object is obtained in a number of ways:
	/// </para>
	/// <para>
	/// 1. in the Data Manipulation Language (DML) section of the ArcGIS GeoDatabase API by opening a RowCursor Class
	/// against a Table Class.
	/// </para>
	/// <para>
	/// 2. by instantiating a Row object directly, prior to an insert operation.
	/// </para>
	/// <para>
	/// 3. in the Data Definition Language (DDL) section of the ArcGIS GeoDatabase API by using the CreateRows through an Attribute Value List.
	/// </para>
	/// <remarks>
	/// For an example of how to open an existing feature class and iterate over the records in a feature class, display their unique ID and print the field names
	/// for that table, see Editing workflows
	/// in the ArcGIS Pro SDK Tutorial.
	/// </remarks>
	/// </remarks>
	public class Row : CoreObjectsBase
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Row"/> class.
		/// </summary>
		/// <param name="rowHandle"></param>
		/// <param name="tableDefinition"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Row(IntPtr rowHandle, TableDefinition tableDefinition)
		{
			// A zero handle is rejected before Attach, so this wrapper never holds a null native
			// pointer.
			if (rowHandle == IntPtr.Zero)
			{
				throw new ArgumentNullException("rowHandle");
			}

			Attach(rowHandle);
			// The definition may be null here. In that case the Definition getter loads it later
			// from the parent table.
			_tableDefinition = tableDefinition;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Row(IntPtr rowHandle, RowInfo rowInfo)
		{
			if (rowHandle == IntPtr.Zero)
			{
				throw new ArgumentNullException("rowHandle");
			}

			// Attach runs before the rowInfo null check. If rowInfo is null, the exception is
			// thrown after the handle has already been attached.
			Attach(rowHandle);

			// ensure that we can attribute each object in this cursor back to this cursor
			GeodatabaseUtil.ThrowIfArgumentIsNull(rowInfo, "rowInfo");

			// When rowInfo is set, field types and name lookups come from the cursor's shared info
			// instead of the table definition.
			_rowInfo = rowInfo;
		}

		/// <summary>
		/// The constructor is hidden so that instances of Row objects must be created by the external Factory class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Row() { }

		#endregion

		#region Member Variables

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _disposed;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private Table _table;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected TableDefinition _tableDefinition;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly RowInfo _rowInfo;

		#endregion Member variables

		#region	CoreObjectsBase
		/// <summary>
		/// Gets a GUID unique to each persistent Row class coclass
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Guid GetCLSID()
		{
			// Returning an empty GUID means no class id is registered for this wrapper.
			return Guid.Empty;
			// There's no singleton to instantiate anyway!
		}
		#endregion	CoreObjectsBase

		/// <summary>
		/// Gets the attribute ObjectID value of this row.
		/// </summary>
		public long GetObjectID()
		{
			ValidateCall();
			return GeodatabaseUtil.GetObjectID(Handle);
		}

		/// <summary>
		/// Gets the Global ID value of the row.
		/// </summary>
		/// <remarks>The row does not need to be inserted.</remarks>
		public Guid GetGlobalID()
		{
			ValidateCall();

			try
			{
				string globalIdString = Internal.Interop.Row.Row_GetGlobalID(Handle) as string;
				if (globalIdString == null)
					return Guid.Empty;

				Guid ret;
				// A missing or unparsable Global ID gives Guid.Empty rather than an exception, so
				// callers cannot tell the two cases apart.
				return Guid.TryParse(globalIdString, out ret) ? ret : Guid.Empty;
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}


		/// <summary>
		/// Gets a list of <see cref="ArcGIS.Core.Data.Field"/> objects of this row.
		/// </summary>
		public IReadOnlyList<Field> GetFields()
		{
			ValidateCall();
			return GeodatabaseUtil.GetFields(Handle);
		}

		/// <summary>
		/// Get or set values of attribute fields by field index.
		/// </summary>
		/// <remarks>
		/// To Update the Shape field of the Row object, do the following
		/// 1. Define the value of the shape field by index - defineValue(ShapeFieldIndex, geometry)
		/// 2. Call store method - store()
		/// Note: The table the row is created from must be open in edit mode for any changes to be allowed.
		/// Examples:
		/// <example>
		/// <code lang="C#">
		/// // Get the value of a field using an index
		/// var value = row[2];
		/// 
		/// // Set the value of a field using an index
		/// row[2] = 123;
		/// row.Store();
		/// </code>
		/// </example>
		/// <example>
		/// <code lang="C#">
		/// <![CDATA[
		/// // Get the value of a shape field using an index
		/// var geometry = row[row.FindField(row.GetTable().GetDefinition().GetShapeField())];
		/// 
		/// // Set the value of a shape field using an index
		/// row[row.FindField(row.GetTable().GetDefinition().GetShapeField())] = new MapPointBuilderEx(0, 0).ToGeometry();
		/// row.Store();
		/// ]]>
		/// </code>
		/// </example>
		/// </remarks>
		public virtual object this[int index]
		{
			get
			{
				ValidateCall();
				return GetRowValue(index);
			}
			set
			{
				ValidateCall();
				GeodatabaseUtil.SetRowValue(Handle, index, value);
			}
		}

		/// <summary>
		/// Returns the attribute field value at the specified index.
		/// </summary>
		/// <param name="index">Index of the attribute field in the row.</param>
		/// <returns>The filed value at the index position.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected object GetRowValue(int index)
		{
			// fieldType stays null if the lookup fails. Every failure in the try block is
			// swallowed, and the value then falls through to the untyped read at the end.
			FieldType? fieldType = null;

			try
			{
				// The row could have been cached - in this case we try to retreive the field type
				// by using the row info.
				if (_rowInfo!= null)
				{					
					// An out-of-range index throws here and is swallowed below. The final untyped
					// read then receives that same index.
					fieldType = _rowInfo.Fields[index].FieldType;
				}
				else if (Definition != null)
				{
					// The row has been obtained directly
					IReadOnlyList<ArcGIS.Core.Data.Field> fieldList = Definition.GetFieldsInternal();
					fieldType = fieldList[index].FieldType;
				}
			}
			catch { }
			if (fieldType.HasValue)
			{
				if (fieldType == FieldType.Blob)
				{
					// A blob is returned as a MemoryStream over the returned bytes. A null blob
					// stays null rather than becoming an empty stream.
					byte[] value = GeodatabaseUtil.GetRowValue(Handle, index, FieldType.Blob) as byte[];
					return value == null ? null : new MemoryStream(value);
				}

				if (fieldType.Value == FieldType.Raster)
				{
					var ptr = Internal.Interop.Row.Row_GetRasterValue(Handle, index);
					// A zero pointer means no raster value and is returned as null.
					return (ptr == IntPtr.Zero) ? null : new RasterValue(ptr);
				}

				if (fieldType.Value == FieldType.DateOnly || fieldType.Value == FieldType.TimeOnly)
				{
					// DateOnly and TimeOnly are converted by field type, so callers receive those
					// types rather than the stored form.
					return GeodatabaseUtil.GetObjectByFieldType(GeodatabaseUtil.GetRowValue(Handle, index), fieldType.Value);
				}

				if (fieldType.Value == FieldType.TimestampOffset)
				{
					return GeodatabaseUtil.GetRowValue(Handle, index, FieldType.TimestampOffset);
				}
			}
			// For all other fields, directly retrieve the value - no conversion needs to be made.
			return GeodatabaseUtil.GetRowValue(Handle, index);
		}

		/// <summary>
		/// Any failure returns false, which sends GetOriginalValue to its unconverted branch.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsFieldAtIndexOfType(int index, FieldType type)
		{
			try
			{
				if (_rowInfo != null)
				{
					return type == _rowInfo.Fields[index].FieldType;
				}
				else if (Definition != null)
				{
					// The row has been obtained directly
					IReadOnlyList<ArcGIS.Core.Data.Field> fieldList = Definition.GetFieldsInternal();
					return type == fieldList[index].FieldType;
				}
			}
			catch (Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// Get or set the value of an attribute field by field name.
		/// </summary>
		/// <param name="fieldName">The name of the field of the row.</param>
		/// <remarks>
		/// To Update the Shape field of the Row object, do the following:
		/// 1.Define the value of the shape field by field name - defineValue(ShapeFieldName, geometry)
		/// 2.Call store method - store()
		/// <para>Note: The table the row is created from must be open in edit mode for any changes to be allowed.</para>
		/// <example language="C#">
		/// // Get a value of an attribute field using its field name
		/// var value = row["MyFieldName"];
		/// 
		/// // Set a value of an attribute field using its field name
		/// row["MyFieldName"] = 123;
		/// row.Store();
		///
		/// // Get a value of an shape field using its field name
		/// var geometry = row["myShapeFIeldName"];
		///
		/// // Set a value of an shape field using its field name
		/// row["myShapeFieldName"] = MapPointBuilderEx.ToGeometry(0,0);
		/// row.Store();
		///
		/// </example>
		/// </remarks>
		public object this[string fieldName]
		{
			get
			{
				// FindField returns -1 for an unknown name. That -1 is passed on unchanged, so the
				// error surfaces from the index-based accessor.
				return this[FindField(fieldName)];
			}
			set
			{
				this[FindField(fieldName)] = value;
			}
		}

		/// <summary>
		/// Determines whether or not the value of the field in the row has changed.
		/// </summary>
		/// <param name="index">Index of the attribute field in the row.</param>
		/// <returns>True if the value of the field in the row has changed.</returns>
		public bool HasValueChanged(int index)
		{
			ValidateCall();
			try
			{
				return Internal.Interop.Row.Row_HasValueChanged(Handle, index);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Returns the original value of the attribute field of the row.
		/// </summary>
		/// <param name="index">Index of the attribute field in the row.</param>
		/// <returns>The original value of the specified field.</returns>
		public virtual object GetOriginalValue(int index)
		{
			ValidateCall();
			try
			{
				// object to return
				object value = null;

				// Each type test may look up the definition, so up to two lookups happen before
				// the general branch.
				if (IsFieldAtIndexOfType(index, FieldType.Blob))
				{
					// Blobs conversion
					byte[] bytes = Internal.Interop.Row.Row_GetConvertedOriginalValue(Handle, index, FieldType.Blob) as byte[];
					value = (bytes == null) ? null : new MemoryStream(bytes);
				}
				else if (IsFieldAtIndexOfType(index, FieldType.Raster))
				{
					// Raster conversion
					var ptr = Internal.Interop.Row.Row_GetRasterValue(Handle, index);
					value = (ptr == IntPtr.Zero) ? null : new RasterValue(ptr);
				}
				else
				{
					// for all other field types, there is no conversion
					value = Internal.Interop.Row.Row_GetOriginalValue(Handle, index);

					// map database null to .NET null
					if (value == System.DBNull.Value)
						value = null;
				}

				// DBNull is mapped to null only in the general branch. The blob and raster
				// branches return their own null forms.
				return value;
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Deletes the feature from the underlying table.
		/// </summary>
		public void Delete()
		{
			ValidateCall();
			try
			{
#pragma warning disable 618, 612
				Internal.Interop.Row.Row_Delete(Handle);
#pragma warning restore 618, 612
			}
			catch (NotImplementedException)
			{
				// A NotImplementedException from the native layer is reported as
				// NotSupportedException.
				throw new NotSupportedException("This row/feature does not support this operation.");
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Validates any changes so far on the row and stores the row in the underlying table, if there are no errors.
		/// </summary>
		/// <remarks>
		/// <para>Source data must support the creation of a Row object through the <see cref="Table.CreateRowBuffer">Table.CreateRowBuffer</see> method.
		/// Refer to the <see cref="Row"/> class topic for a full description of which sources support this
		/// method and more information about how to use it.</para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Store", Justification = "Store is used instead of Save (need geodatabase naming convention).")]
		public void Store()
		{
			ValidateCall();
			GeodatabaseUtil.Store(Handle);
		}

		/// <summary>
		/// Returns the index of a field in a row given its name.
		/// </summary>
		/// <param name="fieldName">The name of a table or feature class field for which to search the row.</param>
		/// <returns>The index value. Returns -1 if no match is found.</returns>
		public int FindField(string fieldName)
		{
			ValidateCall();
			return FindFieldInternal(fieldName);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int FindFieldInternal(string fieldName)
		{
			// A null or empty name returns -1 without any native call.
			if (string.IsNullOrEmpty(fieldName))
				return -1;

			// try getting the field locally
			int ret = FindFieldIndexFromCache(fieldName);

			// if not found on this instance, defer the lookup to Interop
			if (ret == int.MinValue)
			{
				ret = GeodatabaseUtil.FindField(Handle, fieldName);

				// cache locally
				CacheFieldIndex(fieldName, ret);
			}
			return ret;
		}

		/// <summary>
		/// Finds the lookup table evaluates the cached Row Info, 
		/// that is either the local Definition or from cached shallow row metadata (in case we are "shallow-iterating").
		/// It returns the index value the type. Returns <see cref="Int32.MinValue"/> if no match is found.
		/// </summary>
		/// <param name="fieldName">The name of a table or feature class field for which to search the row.</param>
		/// <returns>The index value. Returns <see cref="Int32.MinValue"/> if no match is found.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int FindFieldIndexFromCache(string fieldName)
		{
			if (_rowInfo != null)
			{
				// try to get the field from the row's cached info - this might get called a lot
				int fieldIndex;
				// For cursor rows, a miss in rowInfo goes straight to the native lookup. The table
				// definition is not consulted.
				if (_rowInfo.FieldNameToIndexLookupTable.TryGetValue(fieldName, out fieldIndex))
					return fieldIndex;
			}
			// Else: The row is a stand alone object or has been materialized:
			// -Uses local TableDefinition, no shallow info evaluation necessary
			// -The Definition getter requires a call to Query_GetFields if the table Definition is null
			// -This requires one COM call only
			else if (Definition != null && Definition.FieldNameToIndexLookupTable.TryGetValue(fieldName, out int fieldIndex))
				return fieldIndex;

			// Field not found.
			return int.MinValue;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CacheFieldIndex(string fieldName, int fieldIndex)
		{
			// -1 is never cached, so a name that is not found repeats the native lookup on every
			// call.
			if (fieldIndex == -1)
				return;

			if (_rowInfo != null)
			{
				// This writes into the rowInfo shared with the cursor, so other rows from the same
				// cursor reuse this index.
				_rowInfo.FieldNameToIndexLookupTable[fieldName] = fieldIndex;
			}
			else if (Definition != null)
			{
				Definition.FieldNameToIndexLookupTable[fieldName] = fieldIndex;
			}
		}

		/// <summary>
		/// Adds the specified attachment to the row.
		/// </summary>
		/// <param name="attachment">The <see cref="T:ArcGIS.Core.Data.Attachment" /> to add.</param>
		/// <returns>Attachment ID</returns>
		/// <exception cref="T:System.ArgumentNullException">If attachment is null</exception>
		/// <exception cref="T:System.ArgumentException">If any of the required properties of the attachment are not specified</exception>
		/// <exception cref="T:ArcGIS.Core.Data.Exceptions.GeodatabaseAttachmentNotEnabledException">If attachments are not enabled on the Row's Table</exception>
		/// Refer to the <see cref="T:ArcGIS.Core.Data.Row" /> class topic for a full description of which sources support this method and more information about how to use it.
		public long AddAttachment(Attachment attachment)
		{
			ValidateCall();
			if (attachment == null)
			{
				throw new ArgumentNullException("attachment");
			}

			// The checks run in order: null, then content, then attachments enabled. An attachment
			// with no data fails with ArgumentException even when attachments are disabled.
			if (attachment.GetData() == null || String.IsNullOrEmpty(attachment.GetName()) || String.IsNullOrEmpty(attachment.GetContentType()))
			{
				throw new ArgumentException("An attachment object's Data, Name or ContentType properties cannot be null or empty.");
			}

			if (!IsAttachmentEnabled)
			{
				throw new GeodatabaseAttachmentNotEnabledException();
			}

			try
			{
#pragma warning disable 618, 612
				// The attachment is tied to this row's ObjectID.
				return Internal.Interop.Table.Table_AddAttachment(Table.Handle, GeodatabaseUtil.GetObjectID(Handle), attachment.Handle);
#pragma warning restore 618, 612
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Updates the specified attachment.
		/// </summary>
		/// <param name="updatedAttachment">The <see cref="T:ArcGIS.Core.Data.Attachment" /> with the updated information</param>
		/// <exception cref="T:System.ArgumentNullException">If updatedAttachment is null</exception>
		/// <exception cref="T:System.ArgumentException">If the attachment ID specified in the update attachment does not exist</exception>
		/// <exception cref="T:ArcGIS.Core.Data.Exceptions.GeodatabaseAttachmentNotEnabledException">If attachments are not enabled on the Row's Table</exception>
		/// <remarks>Refer to the <see cref="T:ArcGIS.Core.Data.Row"/> class topic for a full description of which sources support this method and more information about how to use it.</remarks>
		public void UpdateAttachment(Attachment updatedAttachment)
		{
			ValidateCall();
			if (updatedAttachment == null)
			{
				throw new ArgumentNullException("updatedAttachment");
			}

			if (!IsAttachmentEnabled)
			{
				throw new GeodatabaseAttachmentNotEnabledException();
			}

			try
			{
#pragma warning disable 618, 612
				Internal.Interop.Table.Table_UpdateAttachment(Table.Handle, updatedAttachment.Handle);
#pragma warning restore 618, 612
			}
			catch (ArgumentException)
			{
				// The native ArgumentException is replaced with one whose message carries the
				// attachment ID.
				throw new ArgumentException("The attachment ID '" + updatedAttachment.GetAttachmentID().ToString() + "' is invalid.");
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Return the attachments for the row according to the specified parameters
		/// </summary>
		/// <param name="attachmentIDs">Collection of attachment IDs to retrieve.  If not specified, all attachments for the row are returned</param>
		/// <param name="infoOnly">If true, the Attachments will have metadata but not contain any attachment data (name, content type, etc). The Attachment Data and GlobalID will also be empty.</param>
		/// <returns>List of attachment objects specified by the criteria.  The Attachment object could potentially be empty.</returns>
		/// <exception cref="T:ArcGIS.Core.Data.Exceptions.GeodatabaseAttachmentNotEnabledException">If attachments are not enabled on the Row's Table</exception>
		/// <remarks>Refer to the <see cref="T:ArcGIS.Core.Data.Row"/> class topic for a full description of which sources support this method and more information about how to use it.</remarks>
		public IReadOnlyList<Attachment> GetAttachments(
			IEnumerable<long> attachmentIDs = null, bool infoOnly = false)
		{
			ValidateCall();
			if (!IsAttachmentEnabled)
			{
				throw new GeodatabaseAttachmentNotEnabledException();
			}

			try
			{
				IntPtr[] results = null;
#pragma warning disable 618, 612
				// Only a null collection means "all attachments of this row". An empty collection
				// goes to the ID query instead.
				if (attachmentIDs == null)
				{
					long[] parentIDs = new long[]
					{
                        // If no ids specified, simply query using this row's objectID
                        GeodatabaseUtil.GetObjectID(Handle)
					};
					results = Internal.Interop.Table.Table_GetAttachmentsByParentIDs(Table.Handle, parentIDs, infoOnly);
				}
				else
				{
					results = Internal.Interop.Table.Table_GetAttachmentsByAttachmentIDs(Table.Handle, attachmentIDs.ToArray<long>(), infoOnly);
				}
#pragma warning restore 618, 612

                if (results == null)
				{
					// A null native result becomes an empty read-only list.
					return (new List<Attachment>(0)).AsReadOnly();
				}

				List<Attachment> result = new List<Attachment>(results.Length);
				for (int ii = 0; ii < results.Length; ii++)
				{
					result.Add(new Attachment(results[ii]));
				}

				return result.AsReadOnly();
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Deletes the specified attachments for the Row.
		/// </summary>
		/// <param name="attachmentIDs">Collection of attachment IDs to retrieve.  If not specified, all attachments for the row are deleted</param>
		/// <exception cref="T:ArcGIS.Core.Data.Exceptions.GeodatabaseAttachmentNotEnabledException">If attachments are not enabled on the Row's Table</exception>
		/// <returns>Dictionary of attachment IDs to exceptions for each attachment that was not deleted.</returns>
		/// <remarks>Refer to the <see cref="T:ArcGIS.Core.Data.Row">Row</see> class topic for a full description of which sources support this method and more information about how to use it.</remarks>
		public IReadOnlyDictionary<long, Exception> DeleteAttachments(
			IEnumerable<long> attachmentIDs = null)
		{
			ValidateCall();
			if (!IsAttachmentEnabled)
			{
				throw new GeodatabaseAttachmentNotEnabledException();
			}

			IReadOnlyList<Attachment> attachments = null;
			try
			{
				long[] deleteAttachmentIDs;
				if (attachmentIDs == null)
				{
					// get all attachments
					attachments = GetAttachments();
					deleteAttachmentIDs = attachments.Select(
						attachment => attachment.GetAttachmentID()).ToArray();
				}
				else
				{
					// if attachmentIDs was specified, use it
					deleteAttachmentIDs = attachmentIDs.ToArray();
				}

				// perform the deletes, return any failures
				Dictionary<long, Exception> failures = new Dictionary<long, Exception>();
				// Each delete is independent. Failures are collected rather than thrown, and an
				// empty dictionary means every delete succeeded.
				for (int ii = 0; ii < deleteAttachmentIDs.Length; ii++)
				{
					try
					{
#pragma warning disable 618, 612
						Internal.Interop.Table.Table_DeleteAttachment(Table.Handle, this.Handle, deleteAttachmentIDs[ii]);
#pragma warning restore 618, 612
					}
					catch (COMException ex)
					{
						failures.Add(
							deleteAttachmentIDs[ii],
							GeodatabaseExceptionUtil.TranslateException(ex));
					}
				}

				return failures;
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
			finally
			{
				// attachments is populated only when no IDs were supplied.
				Internal.Interop.Dispose(attachments);
			}
		}
		/// <summary>
		/// Returns the parent table of the row.
		/// </summary>
		/// <returns>The <see cref="Table"/> that the row is from.  If it is a feature, then a <see cref="FeatureClass"/> will be returned</returns>
		/// <exception cref="T:System.NotSupportedException">If the row is stand alone and does not exist in the context of a <see cref="Geodatabase" />.</exception>
		public Table GetTable()
		{
			ValidateCall();
			return GetTableInternal();
		}

		/// <summary>
		/// Returns the parent table of the row.
		/// </summary>
		/// <returns>The <see cref="Table"/> that the row is from.  If it is a feature, then a <see cref="FeatureClass"/> will be returned</returns>
		/// <exception cref="T:System.NotSupportedException">If the row is stand alone and does not exist in the context of a <see cref="Geodatabase" />.</exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Table GetTableInternal()
		{
			try
			{
#pragma warning disable 612
                // Get native table pointer
                IntPtr tableHandle = Internal.Interop.Row.Row_GetTable(Handle, out bool isFeatureClass,
					out Guid classExtension, out bool isVersioned);

				// Wrap native table pointer with Table wrapper
				return GeodatabaseUtil.CreateTableWrapper(tableHandle, 
					isFeatureClass, classExtension, isVersioned,
					datastore: null, queryLayerInfo: null);
#pragma warning restore 612
			}
			catch (COMException ex)
			{
				// E_FAIL
				if (ex.HResult == unchecked((int)0x80004005))
				{
					// E_FAIL from Row_GetTable means this row has no parent table, so it is
					// reported as NotSupportedException.
					throw new NotSupportedException("This instance of Row/Feature does not have a parent Table/FeatureClass.");
				}
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsAttachmentEnabled
		{
			get
			{
				// When no table is found, this is false, so attachment calls throw
				// GeodatabaseAttachmentNotEnabledException.
				return Table != null && Table.IsAttachmentEnabled();
			}
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual Table Table
        {
            get
            {
                // The table is cached after the first success. On failure it stays null and is
                // retried on the next access.
                if (_table == null)
                {
                    try
                    {
                        _table = GetTableInternal();
                    }
                   catch(Exception) { }
                }
                return _table;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual TableDefinition Definition
        {
            get
            {
                // The definition is loaded once from the parent table. It remains null when there
                // is no table.
                if (_tableDefinition == null && Table !=null)
                {
                    try
                    {
						// The row has been obtained directly
						_tableDefinition =  Table.GetDefinition();
                    }
                    catch (Exception) { }
                }

                return _tableDefinition;
            }
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void Dispose(bool disposing)
		{
			// This guard stops a second Dispose from disposing the cached table again.
			if (_disposed)
				return;

			// Only the cached table is released, and only on an explicit Dispose, not from a
			// finalizer.
			if (disposing && _table != null)
				_table.Dispose();

			_disposed = true;

			base.Dispose(disposing);
		}
	}
}
