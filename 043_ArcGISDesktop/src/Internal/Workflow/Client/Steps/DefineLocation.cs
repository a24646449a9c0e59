/*
 * Builds a job step's location from the map by collecting shapes into one geometry bag. It takes
 * the selected features of layers whose geometry type fits the step's required type, plus every
 * feature of the step's location layer. A single shape is converted to JSON directly, and several
 * are unioned first. Layers of the wrong type trigger one prompt through the caller's callback,
 * and declining it returns null. ActivateState and DeactivateState switch the UI state and tab
 * tied to this step.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    internal class DefineLocation : IDefineLocation
    {
        private const int Unknown = 0;
        private const int Point = 1;
        private const int MultiPoint = 2;
        private const int Polyline = 3;
        private const int Polygon = 4;
        private const int Envelope = 5;
        private const int MultiPatch = 9;
        private static IReadOnlyDictionary<int, GeometryType> _fromMitaDorTypeLookupTable = null;
        /// <summary>
        /// Built on first read and reused afterwards. Any int not among the seven keys makes the
        /// indexer throw, which TranslateGeometryType turns into Unknown.
        /// </summary>
        internal static IReadOnlyDictionary<int, GeometryType> FromMitaDorTypeLookupTable
        {
            get
            {
                if (_fromMitaDorTypeLookupTable == null)
                {
                    _fromMitaDorTypeLookupTable = new Dictionary<int, GeometryType>() {
                        { Unknown, GeometryType.Unknown },
                        { Point, GeometryType.Point },
                        { MultiPoint, GeometryType.Multipoint },
                        { Polyline, GeometryType.Polyline },
                        { Polygon, GeometryType.Polygon },
                        { Envelope, GeometryType.Envelope },
                        { MultiPatch, GeometryType.Multipatch }
                    };
                }
                return _fromMitaDorTypeLookupTable;
            }
        }

        /// <summary>
        /// Translates the esri geometry type.
        /// </summary>
        /// <param name="mitaDorType">Type of the esri geometry.</param>
        /// <returns></returns>
        private static GeometryType TranslateGeometryType(int mitaDorType)
        {
            try
            {
                // Example: a layer ShapeType with int value 3 gives Polyline, while an absent
                // value such as 6 throws KeyNotFoundException and the catch returns Unknown.
                return FromMitaDorTypeLookupTable[mitaDorType];
            }
            catch (System.Exception)
            {
                return FromMitaDorTypeLookupTable[Unknown];
            }

        }

        /// <summary>
        /// A Point layer is accepted when Multipoint is required, so single points can be gathered
        /// into a multipoint location; every other pairing must match exactly.
        /// </summary>
        private bool IsSameLocationGeometryType(GeometryType layerGeom, GeometryType desiredGeom)
        {
            return layerGeom == desiredGeom ||
                (layerGeom == GeometryType.Point && desiredGeom == GeometryType.Multipoint);
        }

        /// <summary>
        /// Saves the location.
        /// </summary>
        /// <param name="map">The map.</param>
        /// <param name="descriptor">The descriptor.</param>
        /// <param name="promptCallback">The prompt callback.</param>
        /// <returns></returns>
        public DefineLocationStepInfoResponseMessage SaveLocation(Map map, LocationMapLockDescriptor descriptor, Func<GeometryType, bool> promptCallback)
        {
            // Guards that the call runs on the expected thread; FinishStep calls this method from
            // inside WorkflowQueuedTask.Run.
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            string jsonGeom = null;
            // Limits the prompt to at most once per call: after the user agrees, later mismatched
            // layers are cleared without asking again.
            bool promptedUserToClearSelection = false;

            // Only layers with at least one selected feature are visited; a null layer list
            // becomes an empty one, so only location layer shapes are then collected.
            var featureLayers = map.GetLayersAsFlattenedList()?.OfType<BasicFeatureLayer>().Where(l => l.SelectionCount > 0) ?? new List<BasicFeatureLayer>();

            Utilities.Logger.Log(() => $"{featureLayers.Count()} feature layer(s) have selected features", Utilities.Logger.LogLevel.Debug, "SaveLocation");
            using (var builder = new GeometryBagBuilder(map.SpatialReference))
            {
                //add selected feature geoms to geom bag
                foreach (var layer in featureLayers)
                {
                    var esriGeomType = (int)layer.ShapeType;
                    var geomType = TranslateGeometryType(esriGeomType);
                    if (!IsSameLocationGeometryType(geomType, descriptor.GeometryType))
                    {
                        // Example: Polygon is required, and the layers are Polyline A, then Point
                        // B, then Polygon C. A prompts; if the callback returns true, A is cleared
                        // and skipped, B is cleared silently, and C's shapes are added. If it
                        // returns false, the method returns null at A. Short-circuiting keeps the
                        // callback from running again once the flag is set.
                        if (!promptedUserToClearSelection && !promptCallback(descriptor.GeometryType))
                        {//false = prompt user to clear selection
                            return null;
                        }
                        else
                        {
                            promptedUserToClearSelection = true;
                            layer.ClearSelection();
                            continue;
                        }
                    }
                    // Rows that are not Feature instances are skipped; each row is disposed after
                    // its shape is read.
                    using (var selection = layer.GetSelection())
                    using (var cursor = selection.Search())
                    {
                        while (cursor.MoveNext())
                        {
                            using (var feature = cursor.Current as Feature)
                            {
                                if (feature != null)
                                {
                                    var shape = feature.GetShape();
                                    builder.AddGeometry(shape);
                                }
                            }
                        }
                    }
                    // Because clearing happens layer by layer, a later null return still leaves
                    // earlier matching layers without their selection.
                    layer.ClearSelection();
                }

                //add location layer geoms to geom bag
                if (map.FindLayer(descriptor.LocationLayerURI, recursive: true) is BasicFeatureLayer locationLayer)
                {
                    using (var cursor = locationLayer.Search())
                    {
                        while (cursor?.MoveNext() == true)
                        {
                            try
                            {
                                using (var feature = cursor?.Current as Feature)
                                {
                                    if (feature != null)
                                    {
                                        var shape = feature.GetShape();
                                        builder.AddGeometry(shape);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A feature that fails to read is logged and skipped, so the rest
                                // are still collected.
                                Utilities.Logger.Log(() => $"Unable to read feature from location layer {descriptor.LocationLayerURI}: {ex.Message}",
                                    Utilities.Logger.LogLevel.Debug, "SaveLocation");
                            }
                        }
                    }
                }
                else
                {
                    Utilities.Logger.Log(() => $"Unable to find location layer {descriptor.LocationLayerURI}. Skipping",
                        Utilities.Logger.LogLevel.Debug, "SaveLocation");
                }
                
                // Zero collected shapes leave jsonGeom null, and the response then carries a null
                // Location.
                var geometry = builder.ToGeometry();
                var geometries = geometry.Geometries;

                if (geometries.Count == 1)
                {
                    Utilities.Logger.Log(() => $"Converting single {Enum.GetName(typeof(GeometryType), descriptor.GeometryType)} to json",
                        Utilities.Logger.LogLevel.Debug, "SaveLocation");
                    jsonGeom = geometries[0]?.ToJson(geomFieldWrapper: false);
                }
                else if (geometries.Count > 1)
                {
                    Utilities.Logger.Log(() =>
                        $"Unioning {geometries.Count} {Enum.GetName(typeof(GeometryType), descriptor.GeometryType)}s",
                        Utilities.Logger.LogLevel.Debug, "SaveLocation");
                    // Example: three selected polygons plus one location feature give four
                    // geometries, unioned into one before conversion.
                    var unioned = GeometryEngine.Instance.Union(geometries);
                    jsonGeom = unioned?.ToJson(geomFieldWrapper: false);
                }
            }

            Utilities.Logger.Log(() => jsonGeom, Utilities.Logger.LogLevel.Debug, "SaveLocation");
            return new DefineLocationStepInfoResponseMessage()
            {
                JobId = descriptor.JobId,
                StepId = descriptor.StepId,
                Location = jsonGeom
            };
        }

        public void ActivateState()
        {
            // The state condition is activated first, then the tab is switched on the WPF
            // dispatcher, which blocks until that call returns.
            FrameworkApplication.State.Activate("esri_workflow_defineLocationState");
            Application.Current.Dispatcher.Invoke(() =>
            {
                FrameworkApplication.ActivateTab("esri_workflow_defineLocationTab");
            });
        }

        /// <summary>
        /// Only the state condition is deactivated; the tab selected by ActivateState is left
        /// unchanged.
        /// </summary>
        public void DeactivateState()
        {
            FrameworkApplication.State.Deactivate("esri_workflow_defineLocationState");
        }
    }
}
