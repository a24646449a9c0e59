/*
 * Builds a job step's location from the current map. SaveLocation goes through the feature layers
 * that have a selection and keeps the selected shapes of each layer whose geometry type matches
 * the descriptor's type. It then adds the location layer's features and merges everything gathered
 * into one JSON geometry for the response. A mismatched layer triggers one confirmation through
 * the callback and loses its selection. ActivateState and DeactivateState switch the
 * define-location UI state, and ActivateState also opens its tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Editing;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Design;
using ArcGIS.Core.Internal;

namespace ArcGIS.Desktop.Workflow.Client.Steps
{
    internal class DefineLocation : IDefineLocation
    {
        /// <summary>
        /// Integer codes that are translated into GeometryType values through
        /// FromMitaDorTypeLookupTable; codes 6 to 8 are not listed.
        /// </summary>
        private const int Unknown = 0;
        private const int Point = 1;
        private const int MultiPoint = 2;
        private const int Polyline = 3;
        private const int Polygon = 4;
        private const int Envelope = 5;
        private const int MultiPatch = 9;

        private static IReadOnlyDictionary<int, GeometryType> _fromMitaDorTypeLookupTable;

        internal static IReadOnlyDictionary<int, GeometryType> FromMitaDorTypeLookupTable
        {
            get
            {
                // The table is built on first access and reused by later calls.
                if (_fromMitaDorTypeLookupTable == null)
                {
                    _fromMitaDorTypeLookupTable = new Dictionary<int, GeometryType>
                    {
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
        /// A code missing from the table throws inside the indexer, and the catch maps it to
        /// Unknown; for example, 7 gives GeometryType.Unknown.
        /// </summary>
        private static GeometryType TranslateGeometryType(int mitaDorType)
        {
            try
            {
                return FromMitaDorTypeLookupTable[mitaDorType];
            }
            catch (Exception)
            {
                return FromMitaDorTypeLookupTable[Unknown];
            }
        }

        /// <summary>
        /// Types must match exactly, except that a Point layer also satisfies a Multipoint
        /// location; Polyline against Polygon gives false.
        /// </summary>
        private bool IsSameLocationGeometryType(GeometryType layerGeom, GeometryType desiredGeom)
        {
            return layerGeom == desiredGeom || (layerGeom == GeometryType.Point && desiredGeom == GeometryType.Multipoint);
        }

		public DefineLocationLocationResponse SaveLocation(Map map, LocationMapLockDescriptor descriptor, Func<GeometryType, bool> promptCallback)
		{
			Interop.ThrowOnWrongThread();
			string locationAsJson = null;
			bool userDisclaimerGiven = false;
			// Only layers with at least one selected feature are visited, and a null layer list
			// becomes an empty sequence.
			IEnumerable<BasicFeatureLayer> featureLayers = map.GetLayersAsFlattenedList()?.OfType<BasicFeatureLayer>()?.Where((l) => l.SelectionCount > 0) ?? new List<BasicFeatureLayer>();
			Logger.Log(() => $"{featureLayers.Count()} feature layer(s) have selected features");
			using (var bagBuilder = new GeometryBagBuilder(map.SpatialReference))
			{
                foreach (var currentFeatureLayer in featureLayers)
                {
                    bool isSameShapeType = IsSameLocationGeometryType(TranslateGeometryType((int)currentFeatureLayer.ShapeType), descriptor.GeometryType);

                    if (!isSameShapeType)
                    {
                        // The callback is asked at most once, and after consent later mismatched
                        // layers are skipped without asking. If it is declined, null is returned
                        // and the using block still disposes the builder.
                        if (userDisclaimerGiven || promptCallback(descriptor.GeometryType))
                            userDisclaimerGiven = true;
                        else
                            return null;

                        // The mismatched layer's selection is cleared without adding its shapes.
                        currentFeatureLayer.ClearSelection();
                        continue;
                    }
                    using (var selection = currentFeatureLayer.GetSelection())
                    using (var selectedFeaturesCursor = selection.Search(null, true))
                    {
                        do
                        {
                            using (Feature feature = selectedFeaturesCursor.Current as Feature)
                            {
                                if (feature != null)
                                {
                                    bagBuilder.AddGeometry(feature.GetShape());
                                }
                            }
                        } while (selectedFeaturesCursor.MoveNext());
                    }
					// The selection is cleared once its shapes are in the bag, so each layer's
					// selection is consumed by the save.
					currentFeatureLayer.ClearSelection();

                }
                // add the location layer to the selection
                var locationLayer = map.FindLayer(descriptor.LocationLayerURI, true) as BasicFeatureLayer;
				// A missing or non-feature location layer is logged and skipped, so the result
				// comes only from the selections.
				if (locationLayer != null)
					using (var locationFeaturesCursor = locationLayer.Search())
					{
						do
                        {
							try
							{
								using (Feature feature = locationFeaturesCursor?.Current as Feature)
								{
									if (feature != null)
									{
										bagBuilder.AddGeometry(feature.GetShape());
									}
								}
							}
							catch
							{
								// Inside a do-while, continue jumps to the loop condition, so
								// MoveNext still runs and a failing feature is just skipped.
								continue;
							}
						} while (locationFeaturesCursor?.MoveNext() == true);
					}
				else
					Logger.Log(() => $"Unable to find location layer {descriptor.LocationLayerURI}. Skipping");

				var geometries = bagBuilder.ToGeometry().Geometries;

				// With zero geometries, locationAsJson stays null and the response still returns
				// with a null Location. One geometry is serialized directly, and two or more are
				// unioned first.
				if (geometries.Count == 1)
				{
					Logger.Log(() => $"Converting single {Enum.GetName(typeof(GeometryType), descriptor.GeometryType)} to json");
					locationAsJson = geometries[0]?.ToJson();
				}
				else if (geometries.Count > 1)
				{
					Logger.Log(() => $"Unioning {geometries.Count} {Enum.GetName(typeof(GeometryType), descriptor.GeometryType)}s");
					var unionedPolygons = ArcGIS.Core.Geometry.GeometryEngine.Instance.Union(geometries);
					locationAsJson = unionedPolygons?.ToJson();
				}
			} // end bagBuilder

			Logger.Log(() => locationAsJson);
			// The job and step ids are copied from the descriptor so the response matches the
			// request.
			return new DefineLocationLocationResponse
			{
				JobId = descriptor.JobId,
				StepId = descriptor.StepId,
				Location = locationAsJson
			};

		}

		/// <summary>
		/// The state is activated on the calling thread, while the tab switch runs synchronously on
		/// the WPF dispatcher thread.
		/// </summary>
		public void ActivateState()
        {
            FrameworkApplication.State.Activate("esri_workflow_defineLocationState");
            Application.Current.Dispatcher.Invoke(() => FrameworkApplication.ActivateTab("esri_workflow_defineLocationTab"));
        }

        /// <summary>
        /// Only the state is deactivated, and the tab opened by ActivateState is left as it is.
        /// </summary>
        public void DeactivateState()
        {
            FrameworkApplication.State.Deactivate("esri_workflow_defineLocationState");
        }
    }
}
