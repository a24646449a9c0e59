/*
 * Turns arbitrary values into the text form used for geoprocessing parameters. The public ToString
 * returns null for null input and for the literal "#". It converts primitives with
 * Convert.ToString and routes arrays through the list overload. Every other value reaches a
 * private to_string overload picked by its runtime type. Geometries and geometry builders become
 * "^" followed by a native handle, and the object behind that handle comes back through oref, so
 * the caller can keep it reachable while the text is in use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using THISITEM = ArcGIS.Desktop.Core.Item;

namespace ArcGIS.Desktop.GeoProcessing
{
	internal static class ObjectToValueConverter {
		/// <summary>
		/// Returns the member's URI as the interop layer reports it, with service sub-members taken
		/// into account.
		/// </summary>
		static private string to_string(MapMember /*?*/ m, out object /*?*/ oref) { oref = null; return ((IInternalMapMember)m).MemberURIHonoringServiceSubMember; }
		/// <summary>
		/// Uses the general "G" pattern (short date plus long time) in the current UI culture, so
		/// the text depends on the user's UI language.
		/// </summary>
		static private string to_string(DateTime dt, out object /*?*/ oref) { oref = null; return dt.ToString("G", System.Globalization.CultureInfo.CurrentUICulture); }
		static private string to_string(SelectionCombinationMethod e, out object /*?*/ oref) {
			oref = null;
			// Add, Remove and And have their own keywords; any other value, including New, falls
			// through to NEW_SELECTION.
			return e switch {
				SelectionCombinationMethod.Add      => "ADD_TO_SELECTION",
				SelectionCombinationMethod.Remove   => "REMOVE_FROM_SELECTION",
				SelectionCombinationMethod.And      => "SUBSET_SELECTION",
					_                               => "NEW_SELECTION"
			};
		}
		static private string to_string(Field fld, out object /*?*/ oref) { oref = null; return fld.Name; }
		/// <summary>
		/// Builds "folder\name", taking the folder from a file or enterprise geodatabase connector.
		/// For any other datastore the folder stays empty, giving "\name".
		/// </summary>
		static private string to_string(Dataset dataset, out object /*?*/ oref) {
			oref = null;
            Datastore ds = null;
			try {
				string folder = string.Empty;
				ds = dataset.GetDatastore();
				var gdb = ds as Geodatabase;
				if (gdb != null) {
					var cnn = gdb.GetConnector();
					if (cnn is FileGeodatabaseConnectionPath f_cp) {
						folder = f_cp.Path.LocalPath;
					}
					else if (cnn is DatabaseConnectionFile f_sde) {
						folder = f_sde.Path.LocalPath;
					}
				}
				return $"{folder}\\{dataset.GetName()}";
			} finally {
				// Disposes the datastore in the finally block, so it is released even when GetName
				// or the connector lookup throws.
				ds?.Dispose();
			}
		}
		/// <summary>
		/// A positive WKID becomes the text only when there is no vertical coordinate system. For
		/// example, Wkid 4326 without a VCS gives "4326", but the same WKID with a VCS falls back
		/// to the WKT.
		/// </summary>
		static private string to_string(SpatialReference sr, out object /*?*/ oref) { oref = null; return (sr.Wkid > 0 && !sr.HasVcs) ? sr.Wkid.ToString() : sr.Wkt; }
		static private string to_string(GeographicTransformation gt, out object /*?*/ oref) { oref = null; return (gt.Wkid > 0) ? gt.Wkid.ToString() : gt.Wkt; }
		/// <summary>
		/// Space-separated in the order XMin YMin XMax YMax.
		/// </summary>
		static private string to_string(Envelope ext, out object /*?*/ oref) { oref = null; return $"{ext.XMin} {ext.YMin} {ext.XMax} {ext.YMax}"; }
		static private string to_string(Geometry g, out object /*?*/ oref) {
			try {
				var b = Interop.CreateCoreObjectsBaseFromGeometry(g);
				oref = b;
				if (b != null) {
					// Returns a handle to the converted native object, which stays alive through
					// oref. A conversion that yields null produces "^0".
					var handle = Interop.GetHandle(b); 
					return $"^{handle.ToString()}";
				}
				else {
					return $"^0";
				}
			} catch( Exception ) { throw; }
		}
		static private string to_string(CoreObjectsBase b, out object /*?*/ oref) {
			try {
				// Accepts only objects whose direct base type is a construction of
				// GeometryBuilder<T>; anything else throws InvalidOperationException.
				var t = b.GetType().BaseType; if (t.IsGenericType == false) { throw new InvalidOperationException("convert unsupported type"); }
				if (!typeof(GeometryBuilder<>).Equals(t.GetGenericTypeDefinition())) { throw new InvalidOperationException("convert unsupported type"); }
				oref = b; // save a reference to the builder until we are done with it
				var handle = Interop.GetHandle(b);
				return $"^{handle.ToString()}";
			} catch( Exception ) { throw; }

		}
		static private string to_string(ArcGIS.Core.Internal.CIM.Field @field, out object /*?*/ oref) { oref = null; return @field.Name; }
		static private string to_string(ArcGIS.Core.Internal.CIM.Fields fields, out object /*?*/ oref) { oref = null; return string.Join(";", fields.FieldArray.Select(it => it.Name)); }
		static private string to_string(ArcGIS.Core.Internal.CIM.SpatialReference sr, out object /*?*/ oref) { oref = null; return (sr.WKID > 0) ? sr.WKID.ToString() : sr.WKT; }
		static private string to_string(IEnumerable<object> list, out object /*?*/ oref) {
			List<object> refs = new List<object>();
			// Select is lazy, so refs fills only while string.Join enumerates itemTexts. The Join
			// must therefore run before refs.Count is read. Each item goes back through ToString,
			// so nested arrays and lists are handled recursively.
			var itemTexts = list.Select(it => {
				string str = ToString(it, out object/*?*/ oref);
				if (oref != null) { refs.Add(oref); }
				return str;
			});
			var str = string.Join(";", itemTexts);
			// Returns the collected references as one list, or null when no item produced any.
			oref = (refs.Count > 0) ? refs : null;
			return str;
		}
		/// <summary>
		/// A null item yields a null path.
		/// </summary>
		static private string to_string(THISITEM/*?*/ item, out object /*?*/ oref) { oref = null; return item?.Path; }
		static public string/*?*/ ToString(object o, out object/*?*/ oref ) {
			oref = null;
			if (o == null) { return null; }
			if (o is string) {
				return ((string)o != "#") ? (string)o : null;
			}
			try {
				if (o.GetType().IsPrimitive) {
                    return Convert.ToString(o);
				}
				else if (o.GetType().IsArray ) {
					return to_string(((Array) o).Cast<object>(), out oref);
				}
				// The dynamic call binds to the to_string overload matching the runtime type. A
				// type with no matching overload throws from the runtime binder.
				return to_string((dynamic) o, out oref);
			} catch {
				throw;
			}
		}
	}
}
