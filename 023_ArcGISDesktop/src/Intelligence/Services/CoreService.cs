/*
 * Static helpers for the Intelligence extension: finding and activating dock panes, running or
 * unchecking plug-ins by DAML id, picking the dictionary renderer name to use, loading feature
 * geometry for a set of object ids, and reading a field value together with its coded domain name.
 * GetFeatureGeometry checks the calling thread first and fills the caller's dictionary in place,
 * replacing entries with geometry that has Z values from the map surface where available. Errors
 * there are logged through EventLogger and swallowed, while the field value helper logs and then
 * rethrows. A small disposable class removes a map view overlay when disposed.
 */
using System;
using System.IO;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping.Events;
using yWorks.Layout.Organic;
using yWorks.Layout.Tree;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using yWorks.Layout.Circular;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using Field = ArcGIS.Core.Data.Field;
using CodedValueDomain = ArcGIS.Core.Data.CodedValueDomain;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.Intelligence.Services
{
    internal static class CoreService
    {
        /// <summary>
        /// Read through the module instance on every access rather than cached, so it always
        /// reflects the module's current logger.
        /// </summary>
        internal static IEventLogger EventLogger => ICAPToolsModule.Instance.EventLogger;

        internal static DockPane GetDockPaneByDamlId(string damlId)
        {
            return FrameworkApplication.DockPaneManager.Find(damlId);
        }

        internal static void ActivateDockPaneByDamlId(string damlId)
        {
            // A missing pane is not an error: Find returning null leaves nothing to activate.
            var pane = GetDockPaneByDamlId(damlId);
            pane?.Activate();
        }

        internal static void ExecuteCommandByDamlId(string damlId)
        {
            // The wrapper is cast to ICommand; ids for plug-ins that are not commands, or unknown
            // ids, make this null and the call does nothing.
            var wrapper = FrameworkApplication.GetPlugInWrapper(damlId, true) as System.Windows.Input.ICommand;
            // CanExecute is checked first so a disabled command is silently skipped rather than
            // run.
            if (wrapper != null && wrapper.CanExecute(null))
            {
                wrapper.Execute(null);
            }
        }

        /// <summary>
        /// Returns an empty string for a null renderer or empty name, the stored name unchanged for
        /// anything other than mil2525c_b2, and for mil2525c_b2 either mil2525bc2 or mil2525c
        /// depending on the field map.
        /// </summary>
        internal static string GetDictionaryName(CIMDictionaryRenderer dictionaryRenderer)
        {
            if (dictionaryRenderer == null || string.IsNullOrEmpty(dictionaryRenderer.DictionaryName)) return string.Empty;
            if (!dictionaryRenderer.DictionaryName.Equals(IntelConstants.DictionaryRendererNames.Mil2525cb2, StringComparison.CurrentCultureIgnoreCase)) return dictionaryRenderer.DictionaryName;

            // Handle the Mil2525Cb2 mess in Pro:
            // We use its subdictionary in yFiles and need to treat the Cb2 and C options
            // equally which is painful as there are no constants to reference.
            // If there are no field map values, we can assume that the dictionary name
            // is "mil2525bc2".  If the input has legacy_standard pair is it , the
            // name is then "mil2525c".
            // Otherwise the name stays "mil2525bc2".
            var dictionaryName = IntelConstants.DictionaryRendererNames.Mil2525bc2;
            // With no field map at all the default mil2525bc2 is kept.
            if (dictionaryRenderer.FieldMap == null) return dictionaryName;

            // Only the first entry whose key is legacy_standard (compared ignoring case) is
            // examined; both branches below break, so later entries never count. Example: FieldMap
            // [{Key "LEGACY_STANDARD", Value "MIL2525C"}] returns "MIL2525C", keeping the value's
            // own casing, while Value "2525b" returns "mil2525bc2".
            for (var i = 0; i < dictionaryRenderer.FieldMap.Length; i++)
            {
                var fieldMap = dictionaryRenderer.FieldMap[i];
                if (fieldMap.Key == null || !fieldMap.Key.Equals(IntelConstants.DictionaryRendererNames.LegacyStandard, StringComparison.CurrentCultureIgnoreCase)) continue;

                if (fieldMap.Value != null && fieldMap.Value.Equals(IntelConstants.DictionaryRendererNames.Mil2525c, StringComparison.CurrentCultureIgnoreCase))
                {
                    dictionaryName = fieldMap.Value;
                    break;
                }

                break;
            }

            return dictionaryName;
        }

        /// <summary>
        /// Fills linkGeometryDictionary, keyed by object id, with each matching feature's geometry;
        /// ids with no matching row keep whatever value the caller put there.
        /// </summary>
        internal static async Task GetFeatureGeometry(MapView mapView, IFeatureLayer targetFeatureLayer, System.Collections.Generic.Dictionary<long, Geometry> linkGeometryDictionary)
        {
            // The thread check runs before any data access so a call from the wrong thread fails
            // at once.
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            if (targetFeatureLayer == null) return;

            //if the layer is not in the map the label layerview will be detached from the linkchart layer
            if (!targetFeatureLayer.IsVisibleInView(mapView)) return;
            // Both the per-view visibility and the layer's own visibility flag must hold,
            // otherwise nothing is queried and the dictionary is left as given.
            if (!targetFeatureLayer.IsVisible) return;

            // using declarations dispose the feature class and its definition when the method
            // ends; either may be null, in which case oidField is null and the method returns.
            using var featureClass = targetFeatureLayer.GetFeatureClass();
            using var featureClassDefinition = featureClass?.GetDefinition();
            var oidField = featureClassDefinition?.GetObjectIDField();
            if (oidField == null)
                return;

            var shapeField = featureClassDefinition.GetShapeField();
            // Only the object id and shape fields are fetched, restricted to the ids in the
            // dictionary. Example: keys 3 and 7 with id field OBJECTID give the clause OBJECTID IN
            // (3,7).
            var queryFilter = new QueryFilter
            {
                SubFields = oidField + "," + shapeField,
                WhereClause = oidField + " IN (" + string.Join(",", linkGeometryDictionary.Keys) + ")"
            };

            //apply the definition query on the query filter
            var definitionQuery = targetFeatureLayer.DefinitionQuery;
            // The layer's definition query is ANDed in with both sides parenthesized, so only
            // features the layer itself would show are returned.
            if (!string.IsNullOrWhiteSpace(definitionQuery))
                queryFilter.WhereClause = "(" + queryFilter.WhereClause + ") AND (" + definitionQuery + ")";

            
            try
            {
                using (var rowCursor = targetFeatureLayer.Search(queryFilter))
                {
                    
                    while (rowCursor.MoveNext())
                    {
                        using (var row = rowCursor.Current)
                        {
                            var oid = row.GetObjectID();
                            var geom = row[shapeField] as Geometry;
                            // Rows without a geometry are skipped, leaving the caller's entry for
                            // that id unchanged.
                            if (geom == null) continue;

                            // Each geometry is passed to GetZsFromSurfaceAsync one row at a time;
                            // when the result carries no geometry the original shape is stored
                            // instead.
                            var result = await targetFeatureLayer.Map.GetZsFromSurfaceAsync(geom);
                            linkGeometryDictionary[oid] = result.Geometry ?? geom;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Any failure during the search is logged and not rethrown, so the dictionary may
                // be partly updated when the task completes.
                EventLogger.EventLogException(ex, nameof(GetFeatureGeometry));
            }
        }

        /// <summary>
        /// Maps the link drawing info's dash style onto the matching simple line style; a null
        /// drawing info or an unlisted style gives Solid.
        /// </summary>
        private static SimpleLineStyle GetLinkLineStyle(LinkChartLinkDrawingInfo drawingInfo)
        {
            if (drawingInfo == null)
                return SimpleLineStyle.Solid;
            switch (drawingInfo.LinkDashStyle)
            {
                case LinkChartLinkDashStyle.Solid:
                    return SimpleLineStyle.Solid;
                case LinkChartLinkDashStyle.DashDot:
                    return SimpleLineStyle.DashDot;
                case LinkChartLinkDashStyle.Dash:
                    return SimpleLineStyle.Dash;
                case LinkChartLinkDashStyle.DashDotDot:
                    return SimpleLineStyle.DashDotDot;
                case LinkChartLinkDashStyle.Dot:
                    return SimpleLineStyle.Dot;

                default:
                    return SimpleLineStyle.Solid;
            }
        }

        /// <summary>
        /// Sets Checked to false on the plug-in found for the id; an unknown id leaves nothing to
        /// change.
        /// </summary>
        internal static void UnCheckToolWithDamlId(string toolId)
        {
            var wrapper = FrameworkApplication.GetPlugInWrapper(toolId, true);
            if (wrapper != null)
                (wrapper).Checked = false;
        }

        /// <summary>
        /// Returns the raw value, its Convert.ToString form and, when the field has a coded value
        /// domain, the domain name for that value; without such a domain the third item equals the
        /// second.
        /// </summary>
        internal static (object fieldValue, string fieldValueString, string domainCodedValueString)
            GetFieldValueAndCodedDomainValue(
                System.Collections.Generic.IReadOnlyList<Field> fields, int fieldIndex, Row row)
        {
            // A negative index, a null field list or a null value all give three nulls, so callers
            // can test the first item alone.
            if (fieldIndex < 0)
                return (null, null, null);

            if (fields == null)
                return (null, null, null);

            object fieldValue = null;
            try
            {
                fieldValue = row[fieldIndex];
                if (fieldValue == null)
                    return (null, null, null);

                var fieldValueString = Convert.ToString(fieldValue);

                var domainCodedValueString = fieldValueString;
                // The domain returned by GetDomain is disposed after use; only a CodedValueDomain
                // changes the display string.
                using (var domain = fields[fieldIndex].GetDomain())
                {
                    if (domain is CodedValueDomain codeValueDomain)
                        domainCodedValueString = codeValueDomain.GetName(fieldValue);
                }

                return (fieldValue, fieldValueString, domainCodedValueString);
            }
            catch (Exception ex)
            {
                // On failure the value already read is released: a MemoryStream is closed, any
                // IDisposable disposed and a COM object released, before the error is logged and
                // rethrown to the caller.
                if (fieldValue != null)
                {
                    if (fieldValue is MemoryStream memoryStream)
                        memoryStream.Close();

                    if (fieldValue is IDisposable disposable)
                        disposable.Dispose();

                    if (System.Runtime.InteropServices.Marshal.IsComObject(fieldValue))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(fieldValue);
                }

                ICAPToolsModule.Instance?.EventLogger?.EventLogWrite(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.ERROR,
                    $"Failed to retrieve values. msg: {ex.Message}", true, nameof(GetFieldValueAndCodedDomainValue));

                //can't throw in a catch-all collector so give it back up to the caller
                throw;
            }
        }

        /// <summary>
        /// Wraps a map view and overlay id so an overlay can be removed by disposing this object,
        /// for example at the end of a using block.
        /// </summary>
        private class DisposeRemoveOverlay : IDisposable
        {
            private MapView _mapView;
            private int _id;

            public DisposeRemoveOverlay(MapView mapView, int id)
            {
                _mapView = mapView;
                _id = id;
            }

            public void Dispose()
            {
                // Removes the overlay for the stored id from the stored map view each time Dispose
                // is called.
                EditingModuleInternal.RemoveOverlay(_mapView, _id);
            }

            internal MapView MapView { get => _mapView; }
            internal int OverlayID { get => _id; }
        }
    }


}
