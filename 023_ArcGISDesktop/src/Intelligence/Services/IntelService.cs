/*
 * Reads geometries for a set of object IDs from a visible feature layer and applies elevation
 * values from the map's surface to them. Each result replaces the matching entry in the caller's
 * dictionary, so the caller seeds the dictionary with the wanted IDs as keys before the call.
 * Smaller helpers map link dash styles to line styles, uncheck a framework tool by its ID, and tie
 * a graphic overlay's removal to disposal.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Models;
using SimpleLineStyle = ArcGIS.Desktop.Mapping.SimpleLineStyle;

namespace ArcGIS.Desktop.Intelligence.Services
{
    internal static partial class IntelService
    {
        internal static void GetFeatureGeometry(MapView mapView, IFeatureLayer targetFeatureLayer, Dictionary<long, Geometry> linkGeometryDictionary)
        {
            // Fails fast when called from the wrong thread, before any layer or data access
            // happens.
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            // Hidden layers, and layers not drawn at the current view, leave the dictionary
            // unchanged.
            if (targetFeatureLayer == null || !targetFeatureLayer.IsVisibleInView(mapView) || !targetFeatureLayer.IsVisible)
                return;

            using var featureClass = targetFeatureLayer.GetFeatureClass();
            using var featureClassDefinition = featureClass?.GetDefinition();
            var objectIdField = featureClassDefinition?.GetObjectIDField();
            // Without an object ID field the ID filter cannot be built, so nothing is read.
            if (objectIdField == null)
                return;

            var geometryFieldName = featureClassDefinition.GetShapeField();

            // Only the ID and shape fields are fetched, and rows are limited to the dictionary's
            // keys. For example, keys 4 and 9 give an IN list of "4,9" against the layer's OID
            // field.
            QueryFilter queryFilter = new()
            {
                SubFields = $"{objectIdField},{geometryFieldName}",
                WhereClause = $"{objectIdField} IN ({String.Join(",", linkGeometryDictionary.Keys)})"
            };
            var definitionQuery = targetFeatureLayer.DefinitionQuery;
            if (!String.IsNullOrWhiteSpace(definitionQuery))
            {
                // The layer's own definition query is ANDed in, and the parentheses keep an OR
                // inside it from widening the ID filter.
                queryFilter.WhereClause += $" AND ({definitionQuery})";
            }

            try
            {
                using (var cursor = targetFeatureLayer.Search(queryFilter))
                {
                    while (cursor.MoveNext())
                    {
                        using (Row row = cursor.Current)
                        {
                            var id = row.GetObjectID();
                            // A row whose shape is null or not a geometry keeps whatever value the
                            // dictionary already held.
                            if (row[geometryFieldName] is not Geometry geometry)
                                continue;
                            // The geometry with surface Z values is stored when the surface
                            // returns one. Otherwise the geometry as read is stored.
                            var result = targetFeatureLayer.MapMember.Map.GetZsFromSurface(geometry);
                            linkGeometryDictionary[id] = result.Geometry ?? geometry;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A query or surface failure is logged and swallowed. Entries updated before the
                // failure keep their new geometry, and the rest keep their old values.
                ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
            }
        }

        /// <summary>
        /// Null drawing info and any dash style not listed here both fall back to a solid line.
        /// </summary>
        private static SimpleLineStyle GetLinkLineStyle(LinkChartLinkDrawingInfo drawingInfo)
        {
            if (drawingInfo == null)
            {
                return SimpleLineStyle.Solid;
            }

            return drawingInfo.LinkDashStyle switch
            {
                LinkChartLinkDashStyle.Solid => SimpleLineStyle.Solid,
                LinkChartLinkDashStyle.Dot => SimpleLineStyle.Dot,
                LinkChartLinkDashStyle.Dash => SimpleLineStyle.Dash,
                LinkChartLinkDashStyle.DashDot => SimpleLineStyle.DashDot,
                LinkChartLinkDashStyle.DashDotDot => SimpleLineStyle.DashDotDot,
                _ => SimpleLineStyle.Solid
            };
        }

        /// <summary>
        /// Clears the checked state of the plug-in found for the ID. When no wrapper is returned,
        /// nothing happens.
        /// </summary>
        internal static void UnCheckToolWithDamlId(string toolId)
        {
            var pluginWrapper = FrameworkApplication.GetPlugInWrapper(toolId, true);
            if (pluginWrapper != null)
                pluginWrapper.Checked = false;
        }

        #region GraphicOverlay
        /// <summary>
        /// Lets a using block own an overlay: disposing removes the overlay with the stored ID from
        /// the stored map view.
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
                EditingModuleInternal.RemoveOverlay(_mapView, _id);
            }

            internal MapView MapView => _mapView;

            internal int OverlayID => _id;
        }
        #endregion
    }
}
