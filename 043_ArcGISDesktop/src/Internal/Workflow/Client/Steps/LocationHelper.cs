/*
 * Manages a job's location on a map. The job's stored geometry JSON is turned into a geometry
 * projected to the map, written to a feature class through the geoprocessing helper, and shown as
 * a styled layer that is reused if it is already in the map. The same class creates and removes a
 * bookmark that zooms to the location. It can also clear the location layer's features through an
 * edit operation. CreateJobGeometry is the shared parser for AddLocationToMap, GetLocationGeometry
 * and CreateLocationBookmark. The layer and the bookmark are both named from
 * Resources.JobLocationTitle and the job name, which is how later calls find them again.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ILocationHelper = ArcGIS.Desktop.Workflow.Client.Steps.ILocationHelper;
using MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
	internal class LocationHelper : ILocationHelper
	{
		/// <summary>
		/// Backing field; stays null until the property is first read or assigned.
		/// </summary>
		private ArcGIS.Desktop.Workflow.Client.Models.SupportClasses.IGeoprocessingHelper? geoprocessingHelper;

		/// <summary>
		/// Creates a default GeoprocessingHelper on first read. Assigning another implementation
		/// only affects feature class creation if it happens before AddLocationToMap reads this
		/// property.
		/// </summary>
		internal ArcGIS.Desktop.Workflow.Client.Models.SupportClasses.IGeoprocessingHelper GeoprocessingHelper
		{
			get
			{
				if (this.geoprocessingHelper == null)
				{
					this.geoprocessingHelper = new ArcGIS.Desktop.Workflow.Client.Models.SupportClasses.GeoprocessingHelper();
				}

				return this.geoprocessingHelper;
			}
			set
			{
				this.geoprocessingHelper = value;
			}
		}

		/// <summary>
		/// A null map returns at once. Otherwise the server status is checked first, and the
		/// bookmark and layer are removed only if that check does not stop the call.
		/// </summary>
		public async Task RemoveLocationAndBookmark(string jobId, string locationURI, Map map, string bookmarkName)
		{
			if (map == null)
			{
				return;
			}

			try
			{
				// The status check runs on a background task, and a false result ends the method
				// silently with nothing removed.
				bool result = await WorkflowBackgroundTask.Run(() =>
															   {
																   return WorkflowClientModule.ConfigurationManager.CheckStatus();
															   });

				if (!result)
				{
					return;
				}
			}
			catch (WorkflowManagerConnectionException)
			{
				// On a connection failure the user sees a dialog, the pane is flagged with a
				// server error and the job's step execution mode is reset; nothing is removed.
				string message = Resources.WorkflowServerDisconnectedMessage;
				DialogHelper.ShowDialog(Resources.FailedToFinishStep, message, MessageType.OK);
				WorkflowClientModule.WorkflowPane.HandleServerError(true);
				WorkflowClientModule.WorkflowPane.HandleStepExecutionMode(jobId);
				return;
			}
			catch (SchemaUpgradeRequiredException)
			{
				// A schema upgrade failure shows the same message but routes to the pane's upgrade
				// handler instead of the server error handler.
				string message = Resources.WorkflowServerDisconnectedMessage;
				DialogHelper.ShowDialog(Resources.FailedToFinishStep, message, MessageType.OK);
				WorkflowClientModule.WorkflowPane.HandleUpgradeError();
				WorkflowClientModule.WorkflowPane.HandleStepExecutionMode(jobId);
				return;
			}
			catch (Exception ex)
			{
				Logger.Log(() => $@"Unable to remove location from job: {ex}", ArcGIS.Core.Diagnostics.Category.Exception);
			}

			// Removal goes ahead when the status check threw an unexpected exception, because that
			// catch block falls through; a false status result or a connection or upgrade failure stops it.
			ReadOnlyObservableCollection<Bookmark>? bookmarks = await QueuedTask.Run(() => map.GetBookmarks());
			// The bookmark is matched by exact name, and only the first match is removed.
			Bookmark? bookmark = bookmarks.FirstOrDefault(b => b.Name == bookmarkName);
			// The layer is looked up by the URI that AddLayerToMap returned earlier; the result is
			// null if the user already removed it.
			Layer? layer = map.FindLayer(locationURI);

			// Both removals share one try block, so an exception while removing the bookmark also
			// skips the layer removal.
			await QueuedTask.Run(() =>
								   {
									   try
									   {
										   if (bookmark != null)
										   {
											   map.RemoveBookmark(bookmark);
										   }

										   if (layer != null)
										   {
											   map.RemoveLayer(layer);
										   }
									   }
									   catch (Exception ex)
									   {
										   Logger.Log(() => $@"Unable to remove layer from job: {ex}", ArcGIS.Core.Diagnostics.Category.Exception);
									   }
								   });
		}

		/// <summary>
		/// Finds or adds the layer for the feature class at fcPath, restyles and renames it, and
		/// returns its URI, or null when no layer could be found or added.
		/// </summary>
		private async Task<string> AddLayerToMap(Job job, Map map, string fcPath, GeometryType geomType, bool editable)
		{
			string wksPath = Path.GetDirectoryName(fcPath);
			string layerName = Path.GetFileName(fcPath);
			string aoiName = string.Format(Resources.JobLocationTitle, job.JobName);

			// The first lookup uses the feature class name and workspace directory. The second
			// uses the friendly title, because an earlier call may already have renamed the layer.
			Layer? layer = map.Layers.FirstOrDefault(l => l.Name == layerName && wksPath == (l as IInternalMapMember)?.WorkspaceName);

			if (layer == null)
			{
				layer = map.Layers.FirstOrDefault(l => l.Name == aoiName && wksPath == (l as IInternalMapMember)?.WorkspaceName);
			}

			if (layer == null)
			{
				////The layer is not in the map, so add it (maybe they removed it).
				ItemInfoValue layerInfo = default;
				layerInfo.catalogPath = fcPath;
				layerInfo.title = aoiName;
				layerInfo.name = layerName;
				// The type ID follows the geometry type: every type other than Multipoint or
				// Polygon, including Point, is described as a polyline feature class.
				layerInfo.type = "File Geodatabase Feature Class";
				if (geomType == GeometryType.Multipoint)
				{
					layerInfo.typeID = "fgdb_fc_multipoint";
				}
				else if (geomType == GeometryType.Polygon)
				{
					layerInfo.typeID = "fgdb_fc_polygon";
				}
				else
				{
					layerInfo.typeID = "fgdb_fc_polyline";
				}

				await ((IInternalMap)map).AddItemInfosAsync([layerInfo], -1, -1, SceneLayerType.Feature);
				// The newly added layer is found again by its feature class name alone, without
				// the workspace check used above.
				layer = map.Layers.FirstOrDefault(l => l.Name == layerName);
			}

			if (layer != null)
			{
				////Exclude the circle, ellipse, freehand and stream sketch tools from the layer's editing templates.
				if (!ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode)
				{
					// Skipped in test mode. Otherwise every editing template gets the same list of
					// excluded sketch tools.
					IList<EditingTemplate>? templates = layer.GetTemplates();
					List<CIMEditingTemplate> cimLayerTemplates = new();

					foreach (EditingTemplate? template in templates)
					{
						CIMEditingTemplate? cimTemplate = template.GetDefinition();
						List<string> excludedTools = new() { "esri_editing_SketchCirclePolygonTool", "esri_editing_SketchPolygonThreePointCircleTool", "esri_editing_SketchFreehandPolygonTool",
					"esri_editing_SketchFreehandLineTool", "esri_editing_SketchAutoCompleteFreehandPolygonTool", "esri_editing_SketchEllipsePolygonTool",
					"esri_editing_SketchEllipseLineTool", "esri_editing_SketchStreamPolygonTool", "esri_editing_SketchStreamLineTool" };
						cimTemplate.SetExcludedToolIDs(excludedTools.ToArray());
						cimLayerTemplates.Add(cimTemplate);
					}

					CIMFeatureLayer? cimLayer = layer.GetDefinition() as CIMFeatureLayer;
					// Auto-generation is turned off so that the layer keeps the explicit template
					// list assigned on the next line.
					cimLayer.AutoGenerateFeatureTemplates = false;
					cimLayer.FeatureTemplates = cimLayerTemplates.ToArray();
					layer.SetDefinition(cimLayer);
				}

				////Give the layer a more friendly name.
				await ((IInternalMapMember)layer).RenameAsync(aoiName);

				// The renderer and editability are applied only when the layer is a FeatureLayer;
				// other layer kinds keep their existing drawing.
				if (layer as FeatureLayer is FeatureLayer fl)
				{
					CIMSimpleRenderer renderer = this.GetRenderer(geomType);
					fl.SetRenderer(renderer);
					fl.SetEditable(editable);
				}

				await QueuedTask.Run(() =>
				{
					layer.ClearDisplayCache();
				});

				// The URI is the key RemoveLocationAndBookmark later passes to FindLayer.
				return layer.URI;
			}

			return null;
		}

		/// <summary>
		/// Runs under a progressor, which test mode replaces with none. It loads the job and its
		/// location, may discard pending edits, builds the geometry, creates a feature class and
		/// adds it as a layer. It returns the layer URI, or null if any step fails.
		/// </summary>
		public async Task<string?> AddLocationToMap(string jobId, Map? map, GeometryType? geomType, bool readOnly)
		{
			using ProgressorSource progSource = new(Resources.AddingLocation, false);

			Progressor progressor = FrameworkApplication.TestMode ? Progressor.None : progSource.Progressor;

			return await QueuedTask.Run(async () =>
			{
				Job? job = WorkflowClientModule.JobsManagerInternal.GetJob(jobId, false, false);

				if (job == null)
				{
					Logger.Log(() => $@"Could not get job", ArcGIS.Core.Diagnostics.Category.Exception);
					return null;
				}

				JobLocation jobLocation = WorkflowClientModule.JobsManagerInternal.GetJobLocation(jobId);
				// A geometry string of "{}" means the job has no location. The method still
				// continues, because a read-only call can add an empty layer.
				bool shouldBuildGeometry = jobLocation.JobGeometryString != "{}";

				if (!shouldBuildGeometry)
				{
					Logger.Log(() => $@"Job {jobId} has no job location", ArcGIS.Core.Diagnostics.Category.Exception);
				}

				// A null map only logs an error when there was a location to show.
				if (map == null)
				{
					if (shouldBuildGeometry)
					{
						Logger.Log(() => $@"Cannot add location to null map", ArcGIS.Core.Diagnostics.Category.Exception);
					}
					return null;
				}

				// In read-only mode, every layer and standalone table gets a DiscardEdits update,
				// with one false value per member.
				if (readOnly)
				{
					List<MapMember> mapMembers = map.GetLayersAsFlattenedList().OfType<Layer>().Cast<MapMember>().ToList();

					foreach (StandaloneTable? table in map.StandaloneTables)
					{
						mapMembers.Add(table);
					}

					if (mapMembers.Count > 0)
					{
						await ((IInternalMap)map).UpdateMapMemberAsync(mapMembers.ToArray(),
																	   MapMemberEventHint.DiscardEdits,
																	   mapMembers.Select(x => (object)false).ToArray());
					}
				}

				Geometry? geometry = null;
				//Get job geometry for json
				geometry = await this.CreateJobGeometry(jobLocation, map.SpatialReference);

				// The non-short-circuit operator evaluates both sides, which is harmless here. The
				// call proceeds when a geometry was built or the call is read-only.
				if (geometry != null |
					readOnly)
				{
					// The caller's type wins when there is no geometry or when the types differ,
					// and the feature class is then created empty. For example, a Polygon location
					// with geomType Polyline gives an empty Polyline class. This path reads
					// geomType.Value, so geomType must have a value whenever geometry is null.
					bool shouldUseDefaultGeomType = geometry == null || (geomType.HasValue && geomType.Value != geometry.GeometryType);
					GeometryType gt = shouldUseDefaultGeomType ? geomType.Value : geometry.GeometryType;

					string? layerPath = await this.GeoprocessingHelper.CreateFeatureClass(gt, shouldUseDefaultGeomType ? null : geometry, map.SpatialReference);

					return await this.AddLayerToMap(job, map, layerPath, gt, readOnly);
				}

				Logger.Log(() => $@"Could not add location to the map", ArcGIS.Core.Diagnostics.Category.Exception);
				return null;
			}, progressor);
		}

		/// <summary>
		/// A null, empty or "{}" string returns an already completed null task without queuing any
		/// work. Otherwise the JSON is parsed according to JobGeometryType and projected to sp. Any
		/// exception is logged and gives null.
		/// </summary>
		internal Task<Geometry> CreateJobGeometry(JobLocation location, SpatialReference sp)
		{
			string? locationString = location?.JobGeometryString;
			if (string.IsNullOrEmpty(locationString) || locationString == "{}")
			{
				Task<Geometry> task = Task.FromResult<Geometry>(null);
				return task;
			}

			return QueuedTask.Run(() =>
			{
				Geometry geometry;
				try
				{
					if (location.JobGeometryType is GeometryType geometryType)
					{
						switch (geometryType)
						{
							case GeometryType.Polyline:
								geometry = ArcGIS.Core.Geometry.PolylineBuilder.FromJson(locationString);
								break;

							// Multipoint JSON that fails to parse is retried as a single point, so
							// the result can be a MapPoint even though the declared type is
							// Multipoint.
							case GeometryType.Multipoint:
								try
								{
									geometry = ArcGIS.Core.Geometry.MultipointBuilder.FromJson(locationString);
								}
								catch (Exception)
								{
									geometry = ArcGIS.Core.Geometry.MapPointBuilder.FromJson(locationString);
								}

								break;

							case GeometryType.Polygon:
								geometry = ArcGIS.Core.Geometry.PolygonBuilder.FromJson(locationString);
								break;

							default:
								// Geometry types other than polyline, multipoint and polygon are
								// rejected with a log entry.
								Logger.Log(() => $@"Job Location geometry type was not accepted: {location.JobGeometryType.ToString()}", ArcGIS.Core.Diagnostics.Category.Exception);
								return null;
						}
					}
					else
					{
						Logger.Log(() => $@"Job Location geometry type was not accepted: {location.JobGeometryType.ToString()}", ArcGIS.Core.Diagnostics.Category.Exception);
						return null;
					}

					////Project to the map's spatial reference.
					return GeometryEngine.Instance.Project(geometry, sp);
				}
				catch (Exception)
				{
					Logger.Log(() => $@"Could not build a geometry from {locationString}", ArcGIS.Core.Diagnostics.Category.Exception);
					return null;
				}
			});
		}

		/// <summary>
		/// Builds a red single-symbol renderer. Polygons get the 2-point outline plus a hatch fill.
		/// Points and multipoints get a 10-point circle marker. Polylines get the outline alone.
		/// Any other type leaves the symbol null.
		/// </summary>
		private CIMSimpleRenderer GetRenderer(GeometryType geomType)
		{
			CIMRGBColor red = new() { R = 199, G = 85, B = 46 }; //red
			CIMRGBColor transparentRed = new() { R = 199, G = 85, B = 46, Alpha = 50 };
			CIMFill fillLayer = new CIMSolidFill { Enable = true, ColorLocked = false, Color = transparentRed };
			CIMStroke outline = new CIMSolidStroke { Enable = true, ColorLocked = false, Color = red, Width = 2 };
			CIMFill hatch = SymbolUtil.DefaultHatchFill(transparentRed);
			CIMSymbol? symbol = null;

			if (geomType == GeometryType.Polygon)
			{
				symbol = new CIMPolygonSymbol { SymbolLayers = new CIMSymbolLayer[2] { outline, hatch } };
			}

			// This is a separate if rather than part of the polygon branch; only one of the two
			// branches can match a given type.
			if (geomType == GeometryType.Point || geomType == GeometryType.Multipoint)
			{
				symbol = SymbolFactory.Instance.ConstructPointSymbol(red, 10.0, SimpleMarkerStyle.Circle);
			}
			else if (geomType == GeometryType.Polyline)
			{
				symbol = new CIMLineSymbol(){ SymbolLayers = new CIMSymbolLayer[] { outline } };
			}

			CIMSymbolReference symbolRef = new()
			{
				Symbol = symbol
			};

			return new CIMSimpleRenderer { Symbol = symbolRef };
		}

		/// <summary>
		/// A null location or a "{}" string logs a message and returns null, and any exception is
		/// logged and also returns null. The finally block logs completion on every path.
		/// </summary>
		public async Task<Geometry?> GetLocationGeometry(string jobId, JobLocation location, Map map)
		{
			return await QueuedTask.Run(async () =>
			{
				try
				{
					if (location == null || location.JobGeometryString == "{}")
					{
						Logger.Log(() => $@"Job {jobId} has no job location", ArcGIS.Core.Diagnostics.Category.Exception);
						return null;
					}

					//Get job geometry for json
					Geometry? result = await this.CreateJobGeometry(location, map.SpatialReference);

					return result;
				}
				catch (Exception ex)
				{
					Logger.Log(() => $@"Failed to get geometry for job " + jobId + ": " + ex.Message, ArcGIS.Core.Diagnostics.Category.Exception);
					return null;
				}
				finally
				{
					Logger.Log(() => $@"Done getting geometry for job " + jobId, ArcGIS.Core.Diagnostics.Category.Exception);
				}
			});
		}

		/// <summary>
		/// If a bookmark with the job's title already exists, its name is returned without
		/// rebuilding it. Otherwise a bookmark is created over the location's extent, and the
		/// method returns its name, or null on failure.
		/// </summary>
		public async Task<string?> CreateLocationBookmark(string jobId, Map? map)
		{
			return await QueuedTask.Run(async () =>
			{
				Logger.Log(() => $@"Creating bookmark for job " + jobId, ArcGIS.Core.Diagnostics.Category.Exception);
				Job? job = WorkflowClientModule.JobsManagerInternal.GetJob(jobId, false, false);

				if (job == null)
				{
					return null;
				}

				string bookmarkName = string.Format(Resources.JobLocationTitle, job.JobName);
				ReadOnlyObservableCollection<Bookmark>? bookmarks = await QueuedTask.Run(() => map.GetBookmarks());

				if (bookmarks != null &&
					bookmarks.Where(b => b.Name == bookmarkName).Count() > 0)
				{
					return bookmarkName;
				}

				try
				{
					JobLocation location = WorkflowClientModule.JobsManagerInternal.GetJobLocation(jobId);

					if (location.JobGeometryString == "{}")
					{
						Logger.Log(() => $@"Job {jobId} has no job location", ArcGIS.Core.Diagnostics.Category.Exception);
						return null;
					}

					Geometry geometry = await this.CreateJobGeometry(location, map.SpatialReference);

					// With ratio set to true, the extent grows 1.5 times around its center, so a
					// 100 by 40 extent becomes 150 by 60. A null geometry throws here, and the
					// catch block returns null.
					Envelope? envelope = geometry.Extent.Expand(1.5, 1.5, true);
					CIMBookmark newBookmark = new();
					newBookmark.Location = envelope;
					newBookmark.Name = bookmarkName;

					map.AddBookmark(newBookmark);
					return bookmarkName;
				}
				catch (Exception)
				{
					Logger.Log(() => $@"Failed to Build the Bookmark", ArcGIS.Core.Diagnostics.Category.Exception);
					return null;
				}
				finally
				{
					Logger.Log(() => $@"Done creating bookmark for job " + jobId, ArcGIS.Core.Diagnostics.Category.Exception);
				}
			});
		}

		/// <summary>
		/// Returns false when there is no map, no location lock descriptor or no location layer;
		/// otherwise the result of deleting every feature in the location layer.
		/// </summary>
		public async Task<bool> ClearLocation(Map? map)
		{
			// The location layer is found through the map's lock descriptor, and only a
			// LocationMapLockDescriptor carries its URI.
			ArcGIS.Desktop.Workflow.Client.Models.SupportClasses.IMapLocker mltm = WorkflowClientModule.MapLocker;

			if (map != null)
			{
				if (mltm.GetMapLockDescriptor(map.URI) is ArcGIS.Desktop.Workflow.Client.Models.SupportClasses.LocationMapLockDescriptor ltd)
				{
					BasicFeatureLayer? layer = map.FindLayer(ltd.LocationLayerURI, true) as BasicFeatureLayer;

					if (layer == null)
					{
						return false;
					}

					List<long> delFeatures = [];

					// A null filter reads every row, and recycling is enabled because only the
					// object ID is kept from each row before it is disposed.
					using (RowCursor? rows = layer.GetTable().Search(null, true))
					{
						while (rows.MoveNext())
						{
							using Row? r = rows.Current;

							if (r == null)
							{
								continue;
							}

							delFeatures.Add(r.GetObjectID());
						}
					}

					// An empty ID list is still passed on, so the result then depends on the edit
					// operation alone.
					return await this.DeleteFeatures(layer, delFeatures);
				}
			}

			return false;
		}

		/// <summary>
		/// In test mode no edit is made and the method reports true. Otherwise it returns the
		/// result of executing a single delete operation.
		/// </summary>
		internal async Task<bool> DeleteFeatures(BasicFeatureLayer layer, List<long> delFeatures)
		{
			if (!FrameworkApplication.TestMode)
			{
				EditOperation op = new();
				op.Delete(layer, delFeatures);
				return await op.ExecuteAsync();
			}

			return true;
		}
	}
}
