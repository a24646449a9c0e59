using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Linq;
using System.Windows.Media;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core.Events;
using System.Diagnostics;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Media3D;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.IO.Compression;
using System.Text.Json;
using System.Reflection;
using System.ComponentModel;
using Microsoft.Win32;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization.Formatters.Binary;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using MenuItem = System.Windows.Controls.MenuItem;
using Rectangle = System.Drawing.Rectangle;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using Map = ArcGIS.Desktop.Mapping.Map;
using ArcGIS.Desktop.Core.Sharing;
using System.Drawing;
using ArcGIS.Desktop.Internal.Framework;
using Size = System.Windows.Size;
using ArcGIS.Desktop.Framework.Threading;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using FontFamily = System.Windows.Media.FontFamily;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using Point = System.Windows.Point;
using Polygon = ArcGIS.Core.Geometry.Polygon;
using Polyline = ArcGIS.Core.Geometry.Polyline;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Raster;
using MosaicLayer = ArcGIS.Desktop.Mapping.MosaicLayer;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Networks;
using DockPane = ArcGIS.Desktop.Framework.Contracts.DockPane;
using ArcGIS.Desktop.Framework.Events;

namespace ArcGIS.Desktop.Mapping 
{
	/// <summary>
	/// Thread safe, core singleton for the module
	/// </summary>
	internal sealed partial class MappingModule : ArcGIS.Desktop.Framework.Contracts.Module, IDesignViewItem, IInternalDesignView,
		_ILabelingServiceCallback, _IObject3DRenderingFilterServiceCallback,
		_IAnalyst3DLayerServiceCallback, _IMapAuthoringServiceCallback,
		_IRendererServiceCallback,
		ILinkChartSync,
		IOrientedImagerySync,
		IPointCloudLayerSync,
		IVoxelLayerSync,
		ITimelineSync,
		IInternalMappingItemInfo, 
		IInternalMappingModule, IArcGISModuleMetadata, IDataSourcesContentProvider, IMappingSettingsInternal, IPreplannedMapAreasHelper
	{
		/// <summary>
		/// Resolves the attribute table that catalogs the images behind a mosaic or image service
		/// layer, or null when the layer has none.
		/// </summary>
		public static async Task<Table> GetImageCatalogAsync(Layer layer)
		{
			// A null layer yields null instead of throwing.
			if (layer == null)
				return null;
			// An image sublayer inside a mosaic layer is swapped for that mosaic's footprint
			// layer, so its catalog comes from the footprint feature class. If the container is
			// not a mosaic layer, the layer is tested unchanged.
			if (layer is ImageMosaicSubLayer subLayer && subLayer.Container is MosaicLayer mosaicLayer)
				layer = mosaicLayer.GetFootprintLayer();
			// A footprint sublayer answers directly with its feature class. An image service layer
			// needs an asynchronous catalog fetch.
			if (layer is FeatureMosaicSubLayer featureSubLayer)
				return featureSubLayer.GetFeatureClass();
			else if (layer is IInternalImageServiceLayer imageServiceLayer)
				return await imageServiceLayer.GetCatalogAsync();

			// Any other layer type has no catalog here and yields null rather than an exception.
			return null;
		}

		Task<Table> IInternalMappingModule.GetImageCatalogAsync(Layer layer)
		{
			return GetImageCatalogAsync(layer);
		}

		/// <summary>
		/// A null view or map definition completes the task without doing anything. A view with no
		/// layer definitions makes First() throw, which is then rewrapped below.
		/// </summary>
		Task IInternalMappingModule.FocusOnImageAsync(int repositoryID, ArcGIS.Desktop.Internal.Mapping.Controls.MapControlView view)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					if (view == null)
						return;

					if (view.MapDefinition == null)
						return;

					//Pass in the first layer
					RasterLayerService.SetLayerAsFocusImageLayer(repositoryID,
						view.MapDefinition.URI,
						view.LayerDefinitions.First().URI, 
						true, false);
				}
				catch (Exception ex)
				{
					// Only the inner message is carried over, as in "Failed to focus on layer\n"
					// followed by that message. The original exception type and stack trace are
					// not attached.
					throw new Exception("Failed to focus on layer\n" + ex.Message);
				}
			});
		}

		Task<double[]> IInternalMappingModule.QueryImageCoordsFromMapAsync(int repositoryID, string mapPath, string layerPath, double mapx, double mapy, bool icsOnly)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return RasterLayerService.QueryImageCoordsFromMap(repositoryID, mapPath, layerPath, mapx, mapy, icsOnly);
				}
				catch (Exception ex)
				{
					// Same wrapping rule: the caller gets a plain Exception whose text is this
					// prefix plus the service message.
					throw new Exception("Failed to query image coordinates from map\n" + ex.Message);
				}
			});
		}

		Task<double> IInternalMappingModule.QueryAngleAsync(int repositoryID, string mapPath, string layerPath, int viewerId, string angleName, Progressor progressor)
		{
			return QueryAngleAsync(repositoryID, mapPath, layerPath, viewerId, angleName, progressor);
		}

		internal static Task<double> QueryAngleAsync(int repositoryID, string mapPath, string layerPath, int viewerId, string angleName, Progressor progressor)
		{
			// Static entry points forward to the module singleton, so Current must exist before
			// any of these are called.
			return Current.InternalQueryAngleAsync(repositoryID, mapPath, layerPath, viewerId, angleName, progressor);
		}

		internal Task<double> InternalQueryAngleAsync(int repositoryID, string mapPath, string layerPath, int viewerId, string angleName, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return RasterLayerService.QueryAngle(repositoryID, mapPath, layerPath, viewerId, angleName);
				}
				catch (Exception ex)
				{
					// Same wrapping rule as the other image queries; the progressor given to Run
					// reports while the query is queued or running.
					throw new Exception("Failed to query angle\n" + ex.Message);
				}
			}, progressor);
		}


		/// <summary>
		/// Gets Stereo cursor Z sensitivity defaults  
		/// </summary> 
		(bool UseDefaultStereoCursorZDelta, 
			double StereoCursorZDelta, int StereoCursorZDeltaUnitsPECode, 
			double StereoCursorZAccelerationFactor, double StereoCursorZDecelerationFactor, 
			bool StereoCursorZScaleSync) IInternalMappingModule.GetStereoCursorZSensitivityDefaults()
		{
			// Every setting is read inside the try, so one bad value fails the whole read rather
			// than returning a partial set.
			try
			{
				var useDefaultStereoCursorZDelta = Desktop.Internal.Mapping.Properties.Settings.Default.UseDefaultStereoCursorZDelta;
				var stereoCursorZDelta = Desktop.Internal.Mapping.Properties.Settings.Default.StereoCursorZDelta;
				var stereoCursorZDeltaUnitsPECode = Desktop.Internal.Mapping.Properties.Settings.Default.StereoCursorZDeltaUnitsPECode;
				var stereoCursorZAccelerationFactor = Desktop.Internal.Mapping.Properties.Settings.Default.StereoCursorZAccelerationFactor;
				var stereoCursorZDecelerationFactor = Desktop.Internal.Mapping.Properties.Settings.Default.StereoCursorZDecelerationFactor;
				var stereoCursorZScaleSync = Desktop.Internal.Mapping.Properties.Settings.Default.StereoCursorZScaleSync;
				return (useDefaultStereoCursorZDelta, stereoCursorZDelta, stereoCursorZDeltaUnitsPECode,
					stereoCursorZAccelerationFactor, stereoCursorZDecelerationFactor,
					stereoCursorZScaleSync);
			}
			catch (Exception ex)
			{
				// A failed read is logged and answered with false and -1 in every numeric field
				// instead of an exception.
				ProcessException(nameof(MappingModule), nameof(IInternalMappingModule.GetStereoCursorZSensitivityDefaults), ex);
				return (false, -1, -1, -1, -1, false);
			}
		}

		/// <summary>
		/// Writes a bracketed trace block. For example, owner "MappingModule" and method
		/// "GetStereoCursorZSensitivityDefaults" give the banner name
		/// "MappingModule.GetStereoCursorZSensitivityDefaults(...)", followed by the message and
		/// stack trace. Output appears only where a trace listener is attached.
		/// </summary>
		private static void ProcessException(string owner, string method, Exception ex)
		{
			method = owner + "." + method + "(...)";
			Trace.WriteLine($"{Environment.NewLine}========== Begin: {method} ============");
			Trace.WriteLine(ex.Message);
			Trace.WriteLine(ex.StackTrace);
			Trace.WriteLine($"========== End:   {method} ============{Environment.NewLine}");
		}

		/// <summary>
		/// Gets the spatial reference service.
		/// </summary>
		/// <value>
		/// The spatial reference service.
		/// </value>
		internal ISpatialReferenceService SpatialReferenceService
		{
			get
			{
				// Only a non-null result is cached. If the service is not yet registered, later
				// accesses repeat the lookup.
				if (_spatialReferenceService == null)
					_spatialReferenceService = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<ISpatialReferenceService>();

				return _spatialReferenceService;
			}
		}

		/// <summary>
		/// Queries the spatial reference from a specific factory code and wkt.
		/// </summary>
		/// <param name="factoryCode">The factory code.</param>
		/// <param name="wkt">The wkt.</param>
		/// <param name="vcsFactoryCode">The vcs factory code.</param>
		/// <param name="vcsWkt">The vcs wkt.</param>
		/// <param name="progressor">The progressor.</param>
		/// <returns></returns>
		internal static Task<string> QuerySpatialReferenceAsync(int factoryCode, string wkt, int vcsFactoryCode, string vcsWkt, Progressor progressor)
		{
			// Forwards to the singleton; the service call runs on the queued task thread.
			return Current.InternalQuerySpatialReferenceAsync(factoryCode, wkt, vcsFactoryCode, vcsWkt, progressor);
		}

		internal Task<string> InternalQuerySpatialReferenceAsync(int factoryCode, string wkt, int vcsFactoryCode, string vcsWkt, Progressor progressor)
		{
			// The service is reached only from inside the queued task, so the lazy lookup of the
			// service also happens on that thread.
			return QueuedTask.Run(() => { return SpatialReferenceService.QuerySpatialReference(factoryCode, wkt, vcsFactoryCode, vcsWkt); }, progressor);
		}

		/// <summary>
		/// Queries the coordinate system infos see <see cref="CoordinateSystemCategories"/>.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="viewingMode">The view mode.</param>
		/// <param name="progressor">The progressor.</param>
		/// <returns></returns>
		internal static Task<ICoordinateSystemInfoInterop[]> QueryCoordinateSystemInfosAsync(CoordinateSystemCategories type, MapViewingMode viewingMode, Progressor progressor)
		{
			return Current.InternalQueryCoordinateSystemInfosAsync(type, viewingMode, progressor);
		}

		internal Task<ICoordinateSystemInfoInterop[]> InternalQueryCoordinateSystemInfosAsync(CoordinateSystemCategories type, MapViewingMode viewingMode, Progressor progressor)
		{
			return QueuedTask.Run(() => { return SpatialReferenceService.QueryCoordinateSystemInfos(type, viewingMode); }, progressor);
		}


		internal static Task<INativePropertySet> QueryAllElevationSourceCoordinateSystemInfosAsync(int repositoryID, string mapPath, CoordSystemShowType showType, MapViewingMode viewingMode, Progressor progressor)
		{
			return Current.InternalQueryAllElevationSourceCoordinateSystemInfosAsync(repositoryID, mapPath, showType, viewingMode, progressor);
		}

		internal Task<INativePropertySet> InternalQueryAllElevationSourceCoordinateSystemInfosAsync(int repositoryID, string mapPath, CoordSystemShowType showType, MapViewingMode viewingMode, Progressor progressor)
		{
			// Elevation source systems are queried per map path within the given repository.
			return QueuedTask.Run(() => { return SpatialReferenceService.QueryAllElevationSourceCoordinateSystemInfosWithNames(repositoryID, mapPath, showType, viewingMode); }, progressor);
		}
		internal static Task<int> QueryLegacyFactoryCodeAsync(int factoryCode, bool returnOldCode, Progressor progressor)
		{
			return Current.InternalQueryLegacyFactoryCodeAsync(factoryCode, returnOldCode, progressor);
		}

		internal Task<int> InternalQueryLegacyFactoryCodeAsync(int factoryCode, bool returnOldCode, Progressor progressor)
		{
			// The returnOldCode flag chooses the direction of the legacy code mapping passed to
			// the service.
			return QueuedTask.Run(() => { return SpatialReferenceService.QueryLegacyFactoryCode(factoryCode, returnOldCode); }, progressor);
		}

		/// <summary>
		/// Queries the spatial reference from a specific factoryCode as a native wkt.
		/// </summary>
		/// <param name="factoryCode">The code.</param>
		/// <param name="progressor">The progressor.</param>
		/// <returns></returns>
		internal static Task<string> QuerySpatialReferenceFromFactoryCodeAsync(int factoryCode, string wkt, Progressor progressor)
		{
			return Current.InternalQuerySpatialReferenceFromFactoryCodeAsync(factoryCode, wkt ,progressor);
		}

		internal Task<string> InternalQuerySpatialReferenceFromFactoryCodeAsync(int factoryCode, string wkt, Progressor progressor)
		{
			return QueuedTask.Run(() => 
			{
				string sptStr = null;
				try
				{
					// A positive factory code wins and the WKT is ignored. Zero or a negative code
					// falls back to the WKT. Any failure leaves the result null.
					if (factoryCode > 0)
						sptStr = SpatialReferenceService.QuerySpatialReferenceFromFactoryCode(factoryCode);
					else
						sptStr = SpatialReferenceService.QuerySpatialReferenceFromWKT(wkt);
				}
				catch { }
				return sptStr;
			}, progressor);
		}
		Task<string> IInternalMappingModule.QueryNameFromFactoryCodeAsync(int factoryCode, string wkt, Progressor progressor)
		{
			return Current.InternalQueryNameFromFactoryCodeAsync(factoryCode, wkt, progressor);
		}

		internal Task<string> InternalQueryNameFromFactoryCodeAsync(int factoryCode, string wkt, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					// With neither a positive code nor any WKT there is nothing to look up, so
					// null is returned without calling the service.
					if (factoryCode <= 0 && string.IsNullOrEmpty(wkt))
						return null;
					// A positive code takes precedence over the WKT, matching the spatial
					// reference lookup above. Service errors are swallowed and give null.
					if (factoryCode > 0)
						return SpatialReferenceService.QueryNameFromFactoryCode(factoryCode);
					else
						return SpatialReferenceService.QueryNameFromWkt(wkt);
				}
				catch
				{
				}
				return null;
			}, progressor);
		}

		/// <summary>
		/// Queries the geographic coordinate system info see <see cref="IGeographicCoordinateSystemInterop"/>.
		/// </summary>
		/// <param name="factoryCode">The factory code.</param>
		/// <param name="wkt">The wkt.</param>
		/// <param name="progressor">The progressor.</param>
		/// <returns></returns>
		internal static Task<IGeographicCoordinateSystemInterop> QueryGeographicCoordinateSystemInfoAsync(int factoryCode, string wkt, Progressor progressor)
		{
			return Current.InternalQueryGeographicCoordinateSystemAsync(factoryCode, wkt, progressor);
		}

		internal Task<IGeographicCoordinateSystemInterop> InternalQueryGeographicCoordinateSystemAsync(int factoryCode, string wkt, Progressor progressor)
		{
			// Whether the code or the WKT is used is left to the service; nothing is chosen here.
			return QueuedTask.Run(() => { return SpatialReferenceService.QueryGeographicCoordinateSystemInfo(factoryCode, wkt); }, progressor);
		}

		/// <summary>
		/// Queries the projected coordinate system info see <see cref="IProjectedCoordinateSystemInterop"/>.
		/// </summary>
		/// <param name="factoryCode">The factory code.</param>
		/// <param name="wkt">The wkt.</param>
		/// <param name="progressor">The progressor.</param>
		/// <returns></returns>
		internal static Task<IProjectedCoordinateSystemInterop> QueryProjectedCoordinateSystemInfoAsync(int factoryCode, string wkt, Progressor progressor)
		{
			return Current.InternalQueryProjectedCoordinateSystemAsync(factoryCode, wkt, progressor);
		}

		internal Task<IProjectedCoordinateSystemInterop> InternalQueryProjectedCoordinateSystemAsync(int factoryCode, string wkt, Progressor progressor)
		{
			return QueuedTask.Run(() => { return SpatialReferenceService.QueryProjectedCoordinateSystemInfo(factoryCode, wkt); });
		}

		/// <summary>
		/// Queries the vertical coordinate system info see <see cref="IVerticalCoordinateSystemInterop"/>.
		/// </summary>
		/// <param name="factoryCode">The factory code.</param>
		/// <param name="wkt">The wkt.</param>
		/// <param name="progressor">The progressor.</param>
		/// <returns></returns>
		Task<IVerticalCoordinateSystemInterop> IInternalMappingModule.QueryVerticalCoordinateSystemInfoAsync(int factoryCode, string wkt, Progressor progressor)
		{
			return Current.InternalQueryVerticalCoordinateSystemInfoAsync(factoryCode, wkt, progressor);
		}

		internal Task<IVerticalCoordinateSystemInterop> InternalQueryVerticalCoordinateSystemInfoAsync(int factoryCode, string wkt, Progressor progressor)
		{
			return QueuedTask.Run(() => { return SpatialReferenceService.QueryVerticalCoordinateSystemInfo(factoryCode, wkt); });
		}

		/// <summary>
		/// Queries the vertical coordinateSystem linear unit factory code.
		/// </summary>
		/// <param name="factoryCode">The factory code.</param>
		/// <param name="wkt">The wkt.</param>
		/// <param name="progressor">The progressor.</param>
		/// <returns></returns>
		private Task<int> QueryVerticalCoordinateSystemLinearUnitFactoryCodeAsync(int factoryCode, string wkt, Progressor progressor)
		{
			return Current.InternalQueryVerticalCoordinateSystemLinearUnitFactoryCodeAsync(factoryCode, wkt, progressor);
		}

		internal Task<int> InternalQueryVerticalCoordinateSystemLinearUnitFactoryCodeAsync(int factoryCode, string wkt, Progressor progressor)
		{
			return QueuedTask.Run(() => { return SpatialReferenceService.QueryVerticalCoordinateSystemLinearUnitFactoryCode(factoryCode, wkt); });
		}

		/// <summary>
		/// Queries the coordinate system category see <see cref="CoordinateSystemCategories"/>.
		/// </summary>
		/// <param name="factoryCode">The factory code.</param>
		/// <param name="wkt">The wkt.</param>
		/// <param name="progressor">The progressor.</param>
		/// <returns></returns>
		internal static Task<CoordinateSystemCategories> QueryCoordinateSystemCategoryAsync(int factoryCode, string wkt, Progressor progressor)
		{
			return Current.InternalQueryCoordinateSystemCategoryAsync(factoryCode, wkt, progressor);
		}

		internal Task<CoordinateSystemCategories> InternalQueryCoordinateSystemCategoryAsync(int factoryCode, string wkt, Progressor progressor)
		{
			// The category returned here drives the branch taken in the combined spatial reference
			// lookup.
			return QueuedTask.Run(() => { return SpatialReferenceService.QueryCoordinateSystemCategory(factoryCode, wkt); }, progressor);
		}

		/// <summary>
		/// Queries the spatial reference from a wkid.
		/// </summary>
		/// <param name="wkid">The wkid.</param>
		/// <returns>An asynchronous task that when completed will contain the tuple containing the native property set and the vertical native property set.</returns>
		Task<Tuple<INativePropertySet, INativePropertySet>> IInternalMappingModule.QuerySpatialReferenceAsync(int wkid)
		{
			return Current.InternalQuerySpatialReferenceAsync(wkid);
		}
		/// <summary>
		/// Two queue hops. The first turns the wkid into WKT, and the second runs the full category
		/// lookup with both values. A failure in the first hop faults the returned task, unlike the
		/// second hop, which swallows errors and returns nulls.
		/// </summary>
		internal async Task<Tuple<INativePropertySet, INativePropertySet>> InternalQuerySpatialReferenceAsync(int wkid)
		{
			string wkt = await QueuedTask.Run(() => { return Current.SpatialReferenceService.QuerySpatialReferenceFromFactoryCode(wkid); });
			return await Current.InternalQuerySpatialReferenceAsync(wkid, wkt);
		}

		/// <summary>
		/// Queries the spatial reference from a wkid and wkt.
		/// </summary>
		/// <param name="wkid">The wkid.</param>
		/// <param name="wkt">The wkt.</param>
		/// <returns>An asynchronous task that when completed will contain the tuple containing the native property set and the vertical native property set.</returns>
		Task<Tuple<INativePropertySet, INativePropertySet>> IInternalMappingModule.QuerySpatialReferenceAsync(int wkid, string wkt)
		{
			return Current.InternalQuerySpatialReferenceAsync(wkid, wkt);
		}

		/// <summary>
		/// Queries the spatial reference from factory code value.
		/// </summary>
		/// <param name="wkid">The factory code.</param>
		/// <param name="wkt">The wkt.</param>
		/// <returns>An asynchronous task that when completed will contain the tuple containing the native property set and the vertical native property set.</returns>
		internal Task<Tuple<INativePropertySet, INativePropertySet>> InternalQuerySpatialReferenceAsync(int wkid, string wkt)
		{
			// The category decides which lookups run. Vertical fills only the second slot and
			// leaves the first null. Projected fills the second slot with the
			// projected system's properties and the first with its geographic system. Image fills
			// them from the image system's map system. Anything else gets a geographic lookup
			// only.
			return QueuedTask.Run(() =>
			{
				INativePropertySet result = null;
				INativePropertySet vertcsresult = null; //Vertical coordinate system

				// Starts empty rather than null, so the IsNullOrEmpty check below skips the JSON
				// key for every non-image category.
				string esrimetajsonStr = string.Empty;

				try
				{
					IGeographicCoordinateSystemInterop gcs = null;

					// The category is asked for with both the wkid and the WKT, so either may
					// identify the system.
					CoordinateSystemCategories category = Current.SpatialReferenceService.QueryCoordinateSystemCategory(wkid, wkt);
					if (category == CoordinateSystemCategories.Vertical)
					{
						IVerticalCoordinateSystemInterop vcs = Current.SpatialReferenceService.QueryVerticalCoordinateSystemInfo(wkid, wkt);
						if (vcs != null)
							vertcsresult = vcs.GetProperties();
					}
					else if (category == CoordinateSystemCategories.Projected)
					{
						IProjectedCoordinateSystemInterop pcs = Current.SpatialReferenceService.QueryProjectedCoordinateSystemInfo(wkid, wkt);
						if (pcs != null)
						{
							vertcsresult = pcs.GetProperties();
							gcs = pcs.GetGeographicCoordinateSystem();
						}
					}					
					else if (category == CoordinateSystemCategories.Image)
					{
						// Only the WKT is passed here; the wkid plays no part in the image branch.
						IImageCoordinateSystemInterop ics = Current.SpatialReferenceService.QueryImageCoordinateSystemInfo(wkt);
						if (ics != null)
						{
							esrimetajsonStr = ics.GetFormattedJsonString();

							var mcs = ics.GetMapCoordinateSystem();
							// If the map system is projected, its properties go into the second
							// slot and its geographic system feeds the first. If it is purely
							// geographic, only the first slot is filled.
							if (mcs is IProjectedCoordinateSystemInterop pcs)
							{
								vertcsresult = pcs.GetProperties();
								gcs = pcs.GetGeographicCoordinateSystem();
							}
							else if (mcs is IGeographicCoordinateSystemInterop)
								gcs = mcs as IGeographicCoordinateSystemInterop;
						}
					}
					else // Geographic
						gcs = Current.SpatialReferenceService.QueryGeographicCoordinateSystemInfo(wkid, wkt);

					if (gcs != null)
						result = gcs.GetProperties();

					// The formatted image JSON is attached only when a geographic system was
					// resolved. If the image's map system yields none, the JSON is dropped along
					// with the null first slot.
					if (!string.IsNullOrEmpty(esrimetajsonStr) && result != null)
						result.AddKeyValue("FormattedICSJsonStr", esrimetajsonStr);
				}
				catch
				{
				}

				// Any exception in the lookups is swallowed. Slots already filled before the
				// failure are still returned, so one slot can be set while the other is null.
				return new Tuple<INativePropertySet, INativePropertySet>(result, vertcsresult);
			}, progressor: null);
		}

		/// <summary>
		/// Queries all layer spatial reference of a map from a map path see <see cref="CoordSystemShowType"/>
		/// and <see cref="INativePropertySet"/>.
		/// </summary>
		/// <param name="projectId">The project identifier.</param>
		/// <param name="mapPath">The map path.</param>
		/// <param name="showType">Type of the show.</param>
		/// <param name="viewingMode">The view mode.</param>
		/// <param name="progressor">The progressor.</param>
		Task<INativePropertySet> IInternalMappingModule.QueryAllLayerSpatialReferenceAsync(int projectId, string mapPath, CoordSystemShowType showType, MapViewingMode viewingMode, Progressor progressor)
		{
			return Current.InternalQueryAllLayerSpatialReferenceAsync(projectId, mapPath, showType, viewingMode, progressor);
		}

		internal Task<INativePropertySet> InternalQueryAllLayerSpatialReferenceAsync(int projectId, string mapPath, CoordSystemShowType showType, MapViewingMode viewingMode, Progressor progressor)
		{
			// The catch sees only failures raised while queuing the work. An exception thrown by
			// the service inside the lambda faults the returned task as it is, without this
			// wrapping message.
			try
			{
				return QueuedTask.Run(() => { return SpatialReferenceService.QueryAllLayerSpatialReference(projectId, mapPath, showType, viewingMode); });
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to populate the spatial reference of layers", ex);
			}
		}

		/// <summary>
		/// Queries a layer's spatial reference in a map from a project, a map path or a layer name see <see cref="ICoordinateSystemInfoInterop"/>, 
		/// <see cref="CoordSystemShowType"/> and <see cref="String"/>.
		/// </summary>
		/// <param name="projectId">The project identifier.</param>
		/// <param name="mapPath">The map path.</param>
		/// <param name="layerName">Name of the layer.</param>
		/// <param name="showType">Type of the show.</param>
		/// <param name="progressor">The progressor.</param>
		Task<ICoordinateSystemInfoInterop> IInternalMappingModule.QueryLayerSpatialReferenceAsync(int projectId, string mapPath, string layerName, CoordSystemShowType showType, Progressor progressor)
		{
			return Current.InternalQueryLayerSpatialReferenceAsync(projectId, mapPath, layerName, showType, progressor);
		}

		internal Task<ICoordinateSystemInfoInterop> InternalQueryLayerSpatialReferenceAsync(int projectId, string mapPath, string layerName, CoordSystemShowType showType, Progressor progressor)
		{
			// As above, only failures raised while queuing reach this catch; service errors
			// surface unwrapped through the task.
			try
			{
				return QueuedTask.Run(() => { return SpatialReferenceService.QueryLayerSpatialReference(projectId, mapPath, layerName, showType); });
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to populate the spatial reference of layers", ex);
			}
		}

		/// <summary>
		/// Queries the layer spatial reference of a layer from a project and a layer uri.
		/// </summary>
		/// <param name="projectID">The project identifier.</param>
		/// <param name="layerURI">The layer URI.</param>
		internal static Task<IGeographicCoordinateSystemInterop> QueryLayerGCS(int projectID, string layerURI)
		{
			return Current.InternalQueryLayerGCS(projectID, layerURI);
		}

		internal Task<IGeographicCoordinateSystemInterop> InternalQueryLayerGCS(int projectID, string layerURI)
		{
			return QueuedTask.Run(() =>
			{
				IGeographicCoordinateSystemInterop res = null;
				// A failed lookup is traced with its stack and answered with null, so callers must
				// handle a null system.
				try { res = Current.SpatialReferenceService.QueryLayerGCS(projectID, layerURI); }
				catch (Exception ex)
				{
					Trace.WriteLine("--- SpatialReferenceService : MappingModule.Current.SpatialReferenceService.QueryLayerGCS failed---");
					Trace.WriteLine(ex.StackTrace);
				}
				return res;
			});
		}

		/// <summary>
		/// Queries the prjfile a spatial reference name a specific prj file see <see cref="ISpatialReferenceService.QueryPrjFile"/>.
		/// </summary>
		/// <param name="factoryCode">The factry code.</param>
		/// <param name="prjFilePaths">The prj file paths.</param>
		/// <param name="progressor">The progressor.</param>
		internal static Task<string> QueryPrjfileAsync(int factoryCode, string[] prjFilePaths, Progressor progressor)
		{
			return Current.InternalQueryPrjFileAsync(factoryCode, prjFilePaths, progressor);
		}

		internal Task<string> InternalQueryPrjFileAsync(int factoryCode, string[] prjFilePaths, Progressor progressor)
		{
			// The factory code and candidate file paths go straight to the service; no filtering
			// of the paths happens here.
			return QueuedTask.Run(() => { return SpatialReferenceService.QueryPrjFile(factoryCode, prjFilePaths); }, progressor);
		}

		/// <summary>
		/// Queries the factory codes and names of the spatial references held by many PRJ files
		/// see <see cref="ISpatialReferenceService.QueryFactoryCodesAndNamesFromPrjFiles"/> and<see cref="CoordSystemShowType"/>.
		/// </summary>
		/// <param name="prjFilePaths">The prj file paths.</param>
		/// <param name="showType">Type of the show.</param>
		/// <param name="viewingMode">The view mode.</param>
		/// <param name="progressor">The progressor.</param>
		/// <returns>the array of <see cref="ICoordinateSystemInfoInterop"/>.</returns>
		internal static Task<ICoordinateSystemInfoInterop[]> QueryFactoryCodesAndNamesFromPrjFilesAsync(string[] prjFilePaths, CoordSystemShowType showType, MapViewingMode viewingMode, Progressor progressor)
		{
			return Current.InternalQueryFactoryCodesAndNamesFromPrjFilesAsync(prjFilePaths, showType, viewingMode, progressor);
		}
	}
}
