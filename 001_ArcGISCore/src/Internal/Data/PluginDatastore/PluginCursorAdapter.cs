/*
 * Exposes a managed plugin cursor to its native caller through IPluginCursorAdapter. MoveNext
 * advances the wrapped cursor. GetCurrentRow copies the current row's values into an array and,
 * when a shape field index was given, also hands over a native handle for the geometry in that
 * field. Every exception is written to the trace and rethrown with its stack intact.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry;
using ComponentModel = System.ComponentModel;
using CoreData = ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.Data.PluginDatastore
{
	/// <summary>
	/// Wrapper to  implement IPluginCursorAdapter and wrap PluginCursorTemplate instance.
	/// </summary>
	[ComponentModel::EditorBrowsable(ComponentModel::EditorBrowsableState.Never)]
	public sealed class PluginCursorAdapter : IPluginCursorAdapter
	{
		#region Member vars

		[ComponentModel::EditorBrowsable(ComponentModel::EditorBrowsableState.Never)]
		private readonly CoreData.PluginDatastore.PluginCursorTemplate _pluginCursor;
		/// <summary>
		/// Position of the geometry in each row's Values; -1 means the rows carry no shape and no
		/// handle is produced.
		/// </summary>
		[ComponentModel::EditorBrowsable(ComponentModel::EditorBrowsableState.Never)]
		private readonly int _shapeFieldIndex;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an adapter to wrap pluginCursor.
		/// </summary>
		/// <param name="pluginCursor">Instance of PluginCursorTemplate</param>
		/// <param name="shapeFieldIndex">Shape field index. -1 if no shape field.</param>
		public PluginCursorAdapter(CoreData.PluginDatastore.PluginCursorTemplate pluginCursor, int shapeFieldIndex = -1)
		{
			_pluginCursor = pluginCursor;
			_shapeFieldIndex = shapeFieldIndex;
		}

		#endregion

		#region IPluginCursorAdapter implementation

		Boolean IPluginCursorAdapter.MoveNext()
		{
			try
			{
				return _pluginCursor.MoveNext();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
				throw; //rethrow
			}
		}

		void IPluginCursorAdapter.GetCurrentRow(out Object[] arrayOfValues, out HandleRef geometryHandle)
		{
			try
			{
				// Both outputs are set before anything else, so a missing row or missing values
				// returns a null array and an empty HandleRef.
				arrayOfValues = null;
				geometryHandle = new HandleRef();

				var pluginRow = _pluginCursor.GetCurrentRow();
				if (pluginRow == null || pluginRow.Values == null)
					return;

				geometryHandle = ConvertShapeFromManagedToNativeTypeIfNecessary(pluginRow);
				arrayOfValues = pluginRow.Values.ToArray();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
				throw; //rethrow
			}
		}

		#endregion

		#region Utils

		private HandleRef ConvertShapeFromManagedToNativeTypeIfNecessary(CoreData.PluginDatastore.PluginRow row)
		{
			if (_shapeFieldIndex == -1)
				return new HandleRef();

			// A null or non-geometry value at the shape index also yields an empty handle.
			var shapeValue = row.Values[_shapeFieldIndex] as ArcGIS.Core.Geometry.Geometry;
			if (shapeValue == null)
				return new HandleRef();

			var coreObject = shapeValue.ToCoreObjectsBase();
			// HandleRef pairs the handle with its managed owner, so the owner is not collected
			// while native code uses the handle.
			return new HandleRef(coreObject, coreObject.Handle);
		}

		#endregion
	}
}
