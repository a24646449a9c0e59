/*
 * Wraps native layer services for NetCDF data, object-3D rendering filters, parcel layers, query
 * tables and raster layers so that managed callers get Tasks back. Most async members run a single
 * service call inside QueuedTask.Run, often with a progressor. Some turn a COMException into a
 * plain Exception with a fixed message, and some parcel and raster queries turn failures into a
 * default result instead. Service handles are fetched lazily from ServiceManager the first time
 * their property is read, and the module advises itself on each one. The two rendering-filter
 * callbacks check the repository ID, look up the layer, publish events on the UI thread and mark
 * the project dirty. Static wrappers forward to the same-named Internal instance methods on
 * Current.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading.Tasks;


namespace ArcGIS.Desktop.Mapping
{
	internal sealed partial class MappingModule : Module, IDesignViewItem, IInternalDesignView, ILinkChartSync, _ILabelingServiceCallback,
		_IAnalyst3DLayerServiceCallback, _IMapAuthoringServiceCallback, _IRendererServiceCallback, IInternalMappingItemInfo,
		IInternalMappingModule, ArcGIS.Desktop.Internal.Core.Metadata.IArcGISModuleMetadata, IDataSourcesContentProvider,
		IMappingSettingsInternal, IPreplannedMapAreasHelper, _IObject3DRenderingFilterServiceCallback, IOrientedImagerySync,
		IPointCloudLayerSync, ITimelineSync, IVoxelLayerSync
	{
		#region NetCDFService
		/// <summary>
		/// Runs the NetCDF check on QueuedTask with the caller's progressor. A COMException is
		/// replaced by an Exception that carries only the fixed message, not the COM error. Any
		/// other exception propagates unchanged and faults the returned task.
		/// </summary>
		internal Task<bool> QueryIsDateFieldOrDimensionAsync(string workspacePath, string dim, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return NetCDFService.QueryIsDateFieldOrDimension(workspacePath, dim);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to check for field/dimension type");
				}
			}, progressor);
		}

		/// <summary>
		/// Same shape as QueryIsDateFieldOrDimensionAsync, but returns the esriFieldType that the
		/// service reports for the named field or dimension.
		/// </summary>
		internal Task<esriFieldType> QueryFieldTypeFieldOrDimensionAsync(string workspacePath, string dim, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return NetCDFService.QueryFieldTypeFieldOrDimension(workspacePath, dim);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to check for field/dimension type");
				}
			}, progressor);
		}

		/// <summary>
		/// Takes a numeric value for the variable and returns its date as a string;
		/// GetDateToValueAsync below takes the string form and returns a double.
		/// </summary>
		internal Task<string> GetValueToDateAsync(string workspacePath, string var, double value, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return NetCDFService.GetValueToDate(workspacePath, var, value);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to convert value to date");
				}
			}, progressor);
		}

		/// <summary>
		/// Takes the date string for the variable and returns the numeric value from the service,
		/// wrapped in a Task.
		/// </summary>
		internal Task<double> GetDateToValueAsync(string workspacePath, string var, string date, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return NetCDFService.GetDateToValue(workspacePath, var, date);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to convert date to value");
				}
			}, progressor);
		}

		/// <summary>
		/// Unlike its neighbours, this uses the TaskCreationOptions.None overload and takes no
		/// progressor. The explicit (int) cast is applied to the service result inside the try
		/// block. If that cast throws, the exception is not a COMException, so it escapes
		/// unwrapped.
		/// </summary>
		internal Task<int> GetIndexFromValueAsync(string workspacePath, string var, object vValue)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return (int)NetCDFService.GetIndexFromValue(workspacePath, var, vValue);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to get index from value");
				}
			}, TaskCreationOptions.None);
		}

		/// <summary>
		/// Returns the service's object array as is, so its element types and any null come
		/// straight from NetCDFService.
		/// </summary>
		internal Task<object[]> GetAttributeValuesAsync(string workspacePath, string variable, string attribute, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return NetCDFService.GetAttributeValues(workspacePath, variable, attribute);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to get attribute values for specified variable and attribute");
				}
			}, progressor);
		}

		internal Task<string> GetUnitsLabelAsync(string workspacePath, string variable, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return NetCDFService.GetUnitsLabel(workspacePath, variable);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to get the units label for a specified variable");
				}
			}, progressor);
		}

		/// <summary>
		/// Runs with neither a progressor nor creation options. The layer or table to update is
		/// named by repository ID, map path, layer path and layer name, with dimNames and dimValues
		/// forwarded unchanged. It returns a plain Task, so callers only see completion or failure.
		/// </summary>
		internal Task UpdateLayerOrTableByDimensionValuesAsync(int repositoryID, string mapPath, string layerPath, string layerName, string[] dimNames, object[] dimValues)
		{
			return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				try
				{
					NetCDFService.UpdateLayerOrTableByDimensionValues(repositoryID, mapPath, layerPath, layerName, dimNames, dimValues);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to update layer or standalone table based on dimension value(s)");
				}
			});
		}
		#endregion NetCDFService

		#region Object3DRenderingFilterService
		/// <summary>
		/// Callback from the rendering-filter service, made possible by the Advise call in
		/// InitializeObject3DRenderingFilterService.
		/// </summary>
		void _IObject3DRenderingFilterServiceCallback.OnFiltersChanged(int repositoryID, int layerid, string layerpath, ICIMPayload updatedFilters)
		{
			// Notifications for any repository other than the current project's are ignored.
			if (repositoryID != InternalProjectExtensions.GetID(Project.Current))
				return;

			if (updatedFilters == null)
				return;

			// If no layer has this id, or the layer does not support rendering filters, the
			// pattern match below fails and nothing happens, including no dirty flag.
			Layer layer = ((IInternalMappingModule)this).GetLayer(layerid);

			if (layer is IInternalObject3DRenderingFilter renderingLayer)
			{
				// The payload holds an array of filters. A null result from deserialization stops
				// processing before any event or dirty flag.
				var updatedObject3DRenderingFilters = InternalCoreModule.CIMPayloadUtil.DeserializeArray<CIMObject3DRenderingFilter>(updatedFilters);

				if (updatedObject3DRenderingFilters == null)
					return;

				// Event publication and the layer update are marshalled to the UI thread, so
				// subscribers and the layer are notified there.
				ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
				{
					var args = new Events.BuildingRenderingFiltersChangedEventsArgs(layer, updatedObject3DRenderingFilters);
					Events.BuildingRenderingFiltersChangedEvents.Publish(args);
					// The hint array has one element holding the default MapMemberEventHint value,
					// and the member list holds only this layer.
					Events.MapMemberPropertiesChangedEvent.Publish(new Events.MapMemberPropertiesChangedEventArgs(new Events.MapMemberEventHint[1], new List<MapMember>() { layer }));

					// The layer is told of the change after both events have been published,
					// inside the same UI-thread delegate.
					renderingLayer.LayerObject3DRenderingFiltersChanged(args);
				});

				// This runs outside the UI-thread delegate, on the callback's own thread, right
				// after RunOnUIThread returns.
				Project.Current.SetDirty(true);
			}
		}

		/// <summary>
		/// Callback for a change of active filter. It uses the same repository and layer guards as
		/// OnFiltersChanged but has no payload to check.
		/// </summary>
		void _IObject3DRenderingFilterServiceCallback.OnActiveFilterChanged(int repositoryID, int layerid, string layerpath, string filterID, bool updateViaGUI)
		{
			if (repositoryID != InternalProjectExtensions.GetID(Project.Current))
				return;

			Layer layer = ((IInternalMappingModule)this).GetLayer(layerid);

			if (layer is IInternalObject3DRenderingFilter renderingLayer)
			{
				ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
				{
					var args = new ArcGIS.Desktop.Internal.Mapping.LayerObject3DRenderingModeActiveFilterChangedEventsArgs(layer, filterID);
					ArcGIS.Desktop.Internal.Mapping.LayerObject3DRenderingModeActiveFilterChangedEvents.Publish(args);
					renderingLayer.LayerObject3DRenderingModeActiveFilterChanged(args);

					// The filter event is published only when updateViaGUI is false. The
					// Where/FirstOrDefault lookup yields null when no filter has filterID, and
					// that null is passed into the event args.
					if (!updateViaGUI)
						ArcGIS.Desktop.Internal.Mapping.Events.BuildingSceneLayerFilterChangedEvent.Publish(new ArcGIS.Desktop.Internal.Mapping.Events.BuildingSceneLayerFilterChangedEventArgs(renderingLayer.GetFilters().Where(x => x.ID == filterID).FirstOrDefault()));
				});

				Project.Current.SetDirty(true);
			}
		}

		/// <summary>
		/// Idempotent: once the field is set it returns at once. If ServiceManager.Find returns
		/// null, the field stays null and every later call tries again.
		/// </summary>
		private void InitializeObject3DRenderingFilterService()
		{
			if (_object3DRenderingFilterService != null)
				return;

			// The null-conditional call skips registration when the service does not implement
			// IDesktopServiceRegisterSync. Without registration, the callbacks above are never
			// delivered to this module.
			_object3DRenderingFilterService = ServiceManager.Find<IObject3DRenderingFilterService>();
			(_object3DRenderingFilterService as IDesktopServiceRegisterSync)?.Advise(this);
		}

		/// <summary>
		/// Every read runs the initializer, so callers never need to initialize the service first.
		/// </summary>
		internal IObject3DRenderingFilterService Object3DRenderingFilterService
		{
			get
			{
				InitializeObject3DRenderingFilterService();
				return _object3DRenderingFilterService;
			}
		}
		#endregion

		#region ParcelLayerService
		/// <summary>
		/// The first read finds the service, caches it and advises this module. Later reads return
		/// the cached instance without calling Advise again.
		/// </summary>
		internal IParcelLayerService ParcelLayerService
		{
			get
			{
				if (_parcelLayerService == null)
				{
					_parcelLayerService = ServiceManager.Find<IParcelLayerService>();
					(_parcelLayerService as IDesktopServiceRegisterSync).Advise(this);
				}
				return _parcelLayerService;
			}
		}

		/// <summary>
		/// Static entry point that forwards to InternalGetParcelFeatureLayersPropertiesAsync on the
		/// Current module instance.
		/// </summary>
		internal static Task<INativePropertySet> GetParcelFeatureLayersPropertiesAsync(int repositoryID, string mapPath, string layerPath)
		{
			return Current.InternalGetParcelFeatureLayersPropertiesAsync(repositoryID, mapPath, layerPath);
		}

		internal Task<INativePropertySet> InternalGetParcelFeatureLayersPropertiesAsync(int repositoryID, string mapPath, string layerPath)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return ParcelLayerService.GetParcelFeatureLayersProperties(repositoryID, mapPath, layerPath);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Unable to get feature layer properties of the parcel layer.");
				}
			});
		}

		internal static Task<int> GetParcelSchemaVersionAsync(int repositoryID, string mapPath, string layerPath)
		{
			return Current.InternalGetParcelSchemaVersionAsync(repositoryID, mapPath, layerPath);
		}

		/// <summary>
		/// Any exception, COM or otherwise, yields 0. A failed lookup therefore cannot be told
		/// apart from a schema version the service reports as 0.
		/// </summary>
		internal Task<int> InternalGetParcelSchemaVersionAsync(int repositoryID, string mapPath, string layerPath)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return ParcelLayerService.GetParcelSchemaVersion(repositoryID, mapPath, layerPath);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					return 0;
				}
				catch (Exception)
				{
					return 0;
				}
			});
		}

		internal static Task<Tuple<bool, string, string> > CheckParcelDatasetSupportedByCurrentProClientAsync(int repositoryID, string mapPath, string layerPath, string dataConnectionXML)
		{
			return Current.InternalCheckParcelDatasetSupportedByCurrentProClientAsync(repositoryID, mapPath, layerPath, dataConnectionXML);
		}

		/// <summary>
		/// The service's three out values are packed into a tuple in this order: isSupported,
		/// highestSupportedEdition, highestProLimitedEdition.
		/// </summary>
		internal Task<Tuple<bool, string, string>> InternalCheckParcelDatasetSupportedByCurrentProClientAsync(int repositoryID, string mapPath, string layerPath, string dataConnectionXML)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					bool isSupported;
					string highestSupportedEdition;
					string highestProLimitedEdition;
					ParcelLayerService.CheckParcelDatasetSupportedByCurrentProClient(repositoryID, mapPath, layerPath, dataConnectionXML, out isSupported, out highestSupportedEdition, out highestProLimitedEdition);
					return Tuple.Create(isSupported, highestSupportedEdition, highestProLimitedEdition);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					// On any failure the caller gets (false, "", ""), so an empty edition string
					// can mean the check itself did not complete.
					return Tuple.Create(false, "", "");
				}
				catch (Exception)
				{
					return Tuple.Create(false, "", "");
				}
			});
		}

		internal static Task<Tuple<bool, bool, string, string>> CheckParcelDatasetAgainstCurrentProClientAsync(int repositoryID, string mapPath, string layerPath, string dataConnectionXML)
		{
			return Current.InternalCheckParcelDatasetAgainstCurrentProClientAsync(repositoryID, mapPath, layerPath, dataConnectionXML);
		}

		/// <summary>
		/// The tuple order is isUpToDate, hasNewerSchema, parcelEditionRequired,
		/// proEditionRequired. Any exception yields (false, false, "", "") instead of faulting the
		/// task.
		/// </summary>
		internal Task<Tuple<bool, bool, string, string> > InternalCheckParcelDatasetAgainstCurrentProClientAsync(int repositoryID, string mapPath, string layerPath, string dataConnectionXML)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					bool isUpToDate, hasNewerSchema;
					string parcelEditionRequired;
					string proEditionRequired;
					ParcelLayerService.CheckParcelDatasetAgainstCurrentProClient(repositoryID, mapPath, layerPath, dataConnectionXML, out isUpToDate, out hasNewerSchema, out parcelEditionRequired, out proEditionRequired);
					return Tuple.Create(isUpToDate, hasNewerSchema, parcelEditionRequired, proEditionRequired);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					return Tuple.Create(false, false, "", "");
				}
				catch (Exception)
				{
					return Tuple.Create(false, false, "", "");
				}
			});
		}

		internal static Task<Tuple<bool, bool, string, string>> CheckParcelDatasetIIVAgainstCurrentProClientAsync(ItemInfoValue itemInfoValue)
		{
			return Current.InternalCheckParcelDatasetIIVAgainstCurrentProClientAsync(itemInfoValue);
		}

		/// <summary>
		/// Same check and same tuple order as
		/// InternalCheckParcelDatasetAgainstCurrentProClientAsync, but the dataset is named by an
		/// ItemInfoValue instead of repository, map and layer paths with connection XML.
		/// </summary>
		internal Task<Tuple<bool, bool, string, string>> InternalCheckParcelDatasetIIVAgainstCurrentProClientAsync(ItemInfoValue itemInfoValue)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					bool isUpToDate, hasNewerSchema;
					string parcelEditionRequired;
					string proEditionRequired;
					ParcelLayerService.CheckParcelDatasetIIVAgainstCurrentProClient(itemInfoValue, out isUpToDate, out hasNewerSchema, out parcelEditionRequired, out proEditionRequired);
					return Tuple.Create(isUpToDate, hasNewerSchema, parcelEditionRequired, proEditionRequired);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					return Tuple.Create(false, false, "", "");
				}
				catch (Exception)
				{
					return Tuple.Create(false, false, "", "");
				}
			});
		}
		#endregion

		#region QueryTableService
		/// <summary>
		/// Lazy like ParcelLayerService: the first read finds and advises the service, and later
		/// reads reuse the cached field.
		/// </summary>
		internal IQueryTableService QueryTableService
		{
			get
			{
				if (_queryTableService == null)
				{
					_queryTableService = ServiceManager.Find<IQueryTableService>();
					(_queryTableService as IDesktopServiceRegisterSync).Advise(this);
				}
				return _queryTableService;
			}
		}
		#endregion

		#region RasterLayerService
		/// <summary>
		/// Lazy getter that every raster method in this region goes through, so the first raster
		/// call also registers this module with the service.
		/// </summary>
		internal IRasterLayerService RasterLayerService
		{
			get
			{
				if (_rasterLayerService == null)
				{
					_rasterLayerService = ServiceManager.Find<IRasterLayerService>();
					(_rasterLayerService as IDesktopServiceRegisterSync).Advise(this);
				}
				return _rasterLayerService;
			}
		}

		/// <summary>
		/// Reading RasterLayerService forces the lazy lookup and Advise. The result is true only
		/// when ServiceManager found the service.
		/// </summary>
		bool IInternalMappingModule.EnsureRasterLayerServiceIsReady()
		{
			return RasterLayerService != null;
		}

		/// <summary>
		/// The scale factor comes from QueryZoomScaleAsync on Current, so both return the same
		/// value for the same arguments.
		/// </summary>
		Task<double> IInternalMappingModule.QueryRasterSourceResolutionScaleFactorAsync(int repositoryID, string mapPath, string layerPath, int viewerID, Progressor progressor)
		{
			return Current.QueryZoomScaleAsync(repositoryID, mapPath, layerPath, viewerID, progressor);
		}

		internal static Task CreateLayerColorizerAsync(int repositoryID, string mapPath, string layerPath, RasterColorizerType type, Progressor progressor)
		{
			return Current.InternalCreateLayerColorizerAsync(repositoryID, mapPath, layerPath, type, progressor);
		}

		internal Task InternalCreateLayerColorizerAsync(int repositoryID, string mapPath, string layerPath, RasterColorizerType type, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					// The colorizer type selects what the service creates on the layer. The
					// service's own message is appended to the exception text after a newline.
					RasterLayerService.CreateLayerColorizer(repositoryID, mapPath, layerPath, type);
				}
				catch (System.Runtime.InteropServices.COMException e)
				{
					throw new Exception("Failed to create layer colorizer\n" + e.Message);
				}
			}, progressor);
		}

		internal static Task<CIMRasterColorizer> CreateColorizerAsync(int repositoryID, string mapPath, string layerPath, INativePropertySet colorizerOptions, Progressor progressor)
		{
			return Current.InternalCreateColorizerAsync(repositoryID, mapPath, layerPath, colorizerOptions, progressor);
		}

		internal Task<CIMRasterColorizer> InternalCreateColorizerAsync(int repositoryID, string mapPath, string layerPath, INativePropertySet colorizerOptions, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				return InternalCreateColorizer(repositoryID, mapPath, layerPath, colorizerOptions);
			}, progressor);
		}

		/// <summary>
		/// Synchronous core of InternalCreateColorizerAsync, which runs it on QueuedTask. A null
		/// payload from the service gives null instead of throwing, and otherwise the payload is
		/// deserialized into a CIMRasterColorizer.
		/// </summary>
		internal CIMRasterColorizer InternalCreateColorizer(int repositoryID, string mapPath, string layerPath, INativePropertySet colorizerOptions)
		{
			try
			{
				var payload = RasterLayerService.CreateRasterColorizer(repositoryID, mapPath, layerPath, colorizerOptions);
				if (payload == null)
					return null;

				return InternalCoreModule.CIMPayloadUtil.Deserialize<CIMRasterColorizer>(payload);
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				throw new Exception("Failed to CreateColorizer.");
			}
		}

		/// <summary>
		/// redrawMode defaults to 2 and is passed to the service unchanged.
		/// </summary>
		internal Task UpdateLayerColorizerAsync(int repositoryID, string mapPath, string layerPath, ICIMPayload colorizerPayload, Progressor progressor, int redrawMode = 2)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					RasterLayerService.UpdateLayerColorizer(repositoryID, mapPath, layerPath, colorizerPayload, redrawMode);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to update layer colorizer");
				}
			}, progressor);
		}

		/// <summary>
		/// Any exception, not only a COMException, turns into false. A service failure therefore
		/// reads the same as "cannot render with this colorizer type".
		/// </summary>
		internal Task<bool> CanRenderAsync(int repositoryID, string mapPath, string layerPath, RasterColorizerType type, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return RasterLayerService.CanRender(repositoryID, mapPath, layerPath, type);
				}
				catch (Exception)
				{
					return false;
				}
			}, progressor);
		}

		internal Task<EnvelopeN> QueryRasterResolutionExtentAsync(int repositoryID, string mapPath, string layerPath, int viewerID, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					// The service returns XML that is deserialized into an EnvelopeN. A
					// deserialization error that is not a COMException propagates unwrapped.
					return ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<EnvelopeN>(RasterLayerService.QueryRasterResolutionExtent(repositoryID, mapPath, layerPath, viewerID), false);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to query raster layer resolution");
				}
			}, progressor);
		}

		/// <summary>
		/// Explicit interface implementation, so it can only be called through
		/// IInternalMappingModule. The same gamma is applied to every layer path in the array in
		/// one service call.
		/// </summary>
		Task IInternalMappingModule.SetRasterLayersGammaAsync(int repositoryID, string mapPath, string[] layerPaths, double gamma, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					RasterLayerService.SetRasterLayersGamma(repositoryID, mapPath, layerPaths, gamma);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to set layers gamma");
				}
			}, progressor);
		}

		/// <summary>
		/// value and bContrast are passed straight to the service along with every layer path in
		/// one call.
		/// </summary>
		Task IInternalMappingModule.SetRasterLayersContrastBrightnessAsync(int repositoryID, string mapPath, string[] layerPaths, int value, bool bContrast, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					RasterLayerService.SetRasterLayersContrastBrightness(repositoryID, mapPath, layerPaths, value, bContrast);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to set layers brightness/contrast");
				}
			}, progressor);
		}

		internal Task SetRasterLayersBandCombinationAsync(int repositoryID, string mapPath, string[] layerPaths, int blue, int green, int red, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					// The band indexes are passed in blue, green, red order, matching this
					// method's parameter order. Callers that think in red, green, blue must
					// reorder them.
					RasterLayerService.SetRasterLayersBandCombination(repositoryID, mapPath, layerPaths, blue, green, red);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to set layers band combination");
				}
			}, progressor);
		}

		internal Task SetRasterLayersResampleAsync(int repositoryID, string mapPath, string[] layerPaths, int resampleType, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					// The integer resampleType is passed through without validation, so checking
					// its range is left to the service.
					RasterLayerService.SetRasterLayersResample(repositoryID, mapPath, layerPaths, resampleType);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to set layers resampling type");
				}
			}, progressor);
		}

		internal Task SetRasterLayersStretchTypeAsync(int repositoryID, string mapPath, string[] layerPaths, int stretchType, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					RasterLayerService.SetRasterLayersStretchType(repositoryID, mapPath, layerPaths, stretchType);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to set layers stretch type");
				}
			}, progressor);
		}

		internal Task SyncRasterLayerLegendAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					// The final argument is always false here, so callers cannot choose that
					// option through this wrapper.
					RasterLayerService.SyncRasterLayerLegend(repositoryID, mapPath, layerPath, false);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to update raster layer legend.");
				}
			}, progressor);
		}

		internal Task<double> QueryZoomScaleAsync(int repositoryID, string mapPath, string layerPath, int viewerID, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					// The viewerID ties the zoom scale to a particular view.
					// QueryRasterSourceResolutionScaleFactorAsync reuses this method.
					return RasterLayerService.QueryZoomScale(repositoryID, mapPath, layerPath, viewerID);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to query zoom scale");
				}
			}, progressor);
		}

		internal Task SetRasterLayerBCGAsync(int repositoryID, string mapPath, string layerPath, int brightness, int contrast, double gamma, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					// Brightness, contrast and gamma for a single layer are set in one service
					// call, unlike the multi-layer setters above.
					RasterLayerService.SetRasterLayerBCG(repositoryID, mapPath, layerPath, brightness, contrast, gamma);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Failed to set layer brightness/contrast/gamma");
				}
			}, progressor);
		}

		/// <summary>
		/// Returns the task from CanInteractiveStrechAsync unchanged. The name lacks the Async
		/// suffix even though it returns a Task.
		/// </summary>
		internal Task<bool> CanInteractiveStretch(int repositoryID, string mapPath, string layerPath, Progressor progressor)
		{
			return CanInteractiveStrechAsync(repositoryID, mapPath, layerPath, progressor);
		}
		#endregion
	}
}
