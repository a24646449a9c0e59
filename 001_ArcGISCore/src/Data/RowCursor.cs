using System;
using System.Collections.Generic;
using System.ComponentModel;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Core.Data
{
	/// <summary>
	/// Provides access to Row objects created from an open Table or FeatureClass.
	/// </summary>
	/// <remarks>
	/// <para>A RowCursor object contains all Row objects in the table or 
	/// qualified by the search filter.</para>
	/// <para>To return a Rowcursor object, use <see cref="Table.Search(QueryFilter, bool)"/> 
	/// where queryFilter can be null and/or recyling flag can be set (see below).</para>
	/// <para>Recycling: For non-persistent Row objects, the recycling flag can be helpful with performance 
	/// because one Row object will be created and reused for each 'row' internally. However if the recyling
	/// flag is set to false, then separate Row objects will be created for each "Next()" call.</para>
	/// <remarks>
	/// For an example of how to open an existing feature class and iterate over the records in a feature class, display their unique ID and print the field names
	/// for that table, see Editing workflows
	/// in the ArcGIS Pro SDK Tutorial.
	/// </remarks>
	/// </remarks>
	/// <example>
	/// <para>Example 1: Updating a Geodatabase using Data manipulation language.(DML)</para>
	/// <para>This code below updates a Geodatabase with fields from an external CSV file. It opens a CSV file and for
	/// each row inserts into a Geodatabase table.</para>
	/// <code language="C#">
	///	//CSV file to read from
	///	StreamReader file = new StreamReader("D:\\data\\cities.csv");
	///	//Geodatabase table to insert into
	///	NamedTableClassDefinition objectClassDef = myTable.GetDefinition();
	///	try
	///	{
	///		Row row;
	///		using (myTable.CreateRowBuffer())
	///		{
	///			String[] elements = file.ReadLine().Split(',');
	///			String[] fieldNames = file.ReadLine().Split(',');
	///			int[] indexMap = new int[fieldNames.Length];
	///			int k = 0;
	///			foreach (Field name in objectClassDef.getFields())
	///			{
	///				for (int i = 0; i < fieldNames.Length; i++)
	///				{
	///					if (name.Name.Contains(fieldNames[i]))
	///					{
	///						indexMap[k] = i;
	///						k++;
	///					}
	///				}
	///			}
	///			string readLine;
	///			while ((readLine = file.ReadLine()) != null)
	///			{
	///				String[] values = readLine.Split(',');
	///				//to save edits wrap operations in an edit operation
	///				EditOperation editOperation = new EditOperation();
	///				editOperation.Callback(context =>
	///				{
	///					using (RowBuffer buffer = myTable.CreateRowBuffer())
	///					{
	///						for (int index = 0; index < indexMap.Length; index++)
	///						{
	///							buffer[index + 1] = values[indexMap[index]];
	///						}
	///						row = myTable.CreateRow(buffer);
	///						context.Invalidate(row);
	///					}
	///				}, myTable);
	///			
	///				//execute the operation. Edits will not be saved until the owning project is saved
	///				bool result = editOperation.Execute();
	///			}
	///			file.Close();
	///		}
	///	}
	///	catch (Exception exc)
	///	{
	///	Console.WriteLine(exc.Message);
	///	}
	/// </code>
	/// </example>
	public sealed class RowCursor : CoreObjectsBase
	{
		#region Member Variables

		/// <summary>
		/// One rowInfo is passed to every row, so field indexes cached by one row serve all the
		/// rows of this cursor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly RowInfo _rowInfo;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private Row _currentRow;

		/// <summary>
		/// This is passed by ref to CreateRowWrapper, so a value set while wrapping one row carries
		/// over to later rows.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Guid? _featureClassExt;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SpatialReference _spatialReference;

		#endregion Member Variables

		#region CoreObjectsBase

		/// <summary>
		/// Gets a GUID unique to each persistent Row class coclass
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Guid GetCLSID()
		{
			return Guid.Empty;
			// There's no singleton to instantiate anyway!
		}

		#endregion CoreObjectsBase

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RowCursor"/> class.
		/// </summary>
		/// <param name="rowCursorHandle"></param>
		/// <param name="spatialReference"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RowCursor(IntPtr rowCursorHandle, SpatialReference spatialReference = null)
		{
			// A zero handle is rejected before Attach.
			if (rowCursorHandle == IntPtr.Zero)
			{
				throw new ArgumentNullException("rowCursorHandle");
			}


			// Attach must come first, because CreateRowInfo reads Handle.
			Attach(rowCursorHandle);

			// ensure that we can attribute each object in this cursor back to this cursor
			_rowInfo = GeodatabaseUtil.CreateRowInfo(Handle);

			// save off any spatial reference that may already exist.
			_spatialReference = spatialReference;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal RowCursor(IntPtr rowCursorHandle, IReadOnlyList<Field> listOfFields, SpatialReference spatialReference)
        {
            if (rowCursorHandle == IntPtr.Zero)
            {
                throw new ArgumentNullException("rowCursorHandle");
            }
            Attach(rowCursorHandle);

            GeodatabaseUtil.ThrowIfArgumentIsNull(listOfFields, "listOfFields");

            // Here rowInfo is built from the supplied field list rather than from the native
            // cursor.
            _rowInfo = GeodatabaseUtil.CreateRowInfo(listOfFields);

            // save off any spatial reference that may already exist.
            _spatialReference = spatialReference;
        }
        #endregion Constructors

        /// <summary>
        /// Gets a <see cref="ArcGIS.Core.Data.Field">Field</see> collection of this row cursor.
        /// </summary>
        public IReadOnlyList<Field> GetFields()
		{
			ValidateCall();
			try
			{
				// Fields are fetched natively on every call, unlike rows, which use the cached
				// rowInfo.
				return GeodatabaseUtil.WrapHandleInFieldObject(
					Internal.Interop.RowCursor.RowCursor_GetFields(Handle));
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Updates the row cursor to point to the next row.
		/// </summary>
		/// <returns>True if the new current row is available, false if there are no more rows.</returns>
		public bool MoveNext()
		{
			ValidateCall();
			try
			{
				System.IntPtr rowHandle = Internal.Interop.RowCursor.RowCursor_Next(Handle);
				// A zero handle from Next means no more rows.
				bool haveValidRow = (rowHandle != System.IntPtr.Zero);

				// The previous current row is replaced, not disposed here. At the end, Current
				// becomes null.
				_currentRow = haveValidRow ? GeodatabaseUtil.CreateRowWrapper(rowHandle, this._rowInfo, ref _featureClassExt, _spatialReference) : null;

				return haveValidRow;
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// The current Row property points to the Row object that the cursor currently contains.
		/// </summary>
		public Row Current
		{
			get
			{
				// This is null before the first MoveNext and after the last row.
				return _currentRow;
			}
		}

		/// <summary>
		/// Searches for a given field by name.
		/// </summary>
		/// <param name="fieldName">
		/// The name of a table or feature class field for which to search the row.
		/// Use the getName method to get the table name from a table definition.
		/// </param>
		/// <returns>
		/// The index value. Returns -1 if no match is found.
		/// </returns>
		public int FindField(string fieldName)
		{
			ValidateCall();
			try
			{
				// The name is trimmed, and null becomes an empty string, matching
				// RowBuffer.FindField.
				string name =
					(fieldName != null)
					  ? fieldName.Trim()
					  : string.Empty;

				return Internal.Interop.RowCursor.RowCursor_FindField(Handle, name);
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}
	}
}
