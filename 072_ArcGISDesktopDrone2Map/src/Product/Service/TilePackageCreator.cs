/*
 * Exports a project product as a map tile package and manages the dialog used to request it. The
 * outer CreateTilePackageAsync allows one run at a time, tracked by a cancellation source,
 * announces start and stop, and reports (success, wasCancelled). The inner overload builds a
 * temporary map holding the product's layer, copies the project's datum transformations onto it
 * and adds an abstract to its metadata. It then runs the CreateMapTilePackage geoprocessing tool
 * and always removes the temporary map. CleanupExtraFiles deletes side files next to a created
 * package, and the dialog is created once and reused while open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product.View;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.Product.Service
{
    using Map = ArcGIS.Desktop.Mapping.Map;
	internal class TilePackageCreator 
	{
		// the view/viewmodel pair for our tile package
		private Window _createTilePackageWindow;

		// Used in communicating cancelation to the view model that does the background processing.
		private CancellationTokenSource _createTilePackageCancellationTokenSource;

		/// <summary>
		/// True while a run owns the cancellation source; the run's finally block or
		/// CancelCreateTilePackage clears it.
		/// </summary>
		public bool IsCreatingTilePackage => _createTilePackageCancellationTokenSource != null;

		/// <summary>
		/// Without a project argument, the module's current project is asked to stop its
		/// geoprocessing. That request is made once, before the token is cancelled, and its
		/// failures are only logged.
		/// </summary>
		public void CancelCreateTilePackage(Project.IDroneProject project = null)
		{
			if (_createTilePackageCancellationTokenSource != null)
			{
				if (!_createTilePackageCancellationTokenSource.IsCancellationRequested)
				{
					try
					{
						project = project ?? Drone2MapModule.Instance.D2MService.CurrentD2MProject;
						(project as Project.LoggingAndGpSupport)?.TryCancelGpExecution();
					}
					catch (Exception ex)
					{
						Drone2MapLogger.Error(ex, nameof(Project.LoggingAndGpSupport), nameof(CancelCreateTilePackage), ServiceContracts.ApplicationLoggerType.Main);
					}
				}

				_createTilePackageCancellationTokenSource?.Cancel();
				// Clearing the field frees IsCreatingTilePackage at once; the running call's
				// finally block then sees a different source and leaves the field alone.
				_createTilePackageCancellationTokenSource = null;
			}
		}

		internal void CloseCreateTilePackageWindow()
		{
			if (_createTilePackageWindow != null)
			{
				// The close is run on the UI thread, which a WPF window requires.
				Drone2MapModule.RunOnUIThread(() =>
				{
					_createTilePackageWindow.Close();
				});
			}
		}

		/// <summary>
		/// Reuses one dialog. A new view model is created, shown and wired for close and cleanup
		/// only when no dialog exists. Otherwise the existing one is reinitialized with the given
		/// source, restored and focused.
		/// </summary>
		internal void ShowCreateTilePackageWindow(MapSupportDroneProject project, ITilePackageSource selectedTilePackageSource = null)
		{
			var vm = (_createTilePackageWindow?.DataContext as CreateTilePackageViewModel);
			if (_createTilePackageWindow?.DataContext == null)
			{
				vm = new CreateTilePackageViewModel();
				vm.Initialize(project, selectedTilePackageSource);
				_createTilePackageWindow = (Window)DialogManager.Show(vm, null);
				vm.CloseAction = () => { _createTilePackageWindow?.Close(); };
				_createTilePackageWindow.Closing += CreateTilePackageWindowClosing;
				return;
			}

			if (vm != null)
			{
				vm.Initialize(project, selectedTilePackageSource);
				if (_createTilePackageWindow.WindowState == WindowState.Minimized)
				{
					_createTilePackageWindow.WindowState = WindowState.Normal;
				}
				_createTilePackageWindow.Show();
				_createTilePackageWindow.Focus();
			}
		}

		/// <summary>
		/// Dropping the reference after disposing the view model makes the next show build a new
		/// dialog.
		/// </summary>
		private void CreateTilePackageWindowClosing(object sender, CancelEventArgs e)
		{
			(_createTilePackageWindow?.DataContext as IDisposable)?.Dispose();
			_createTilePackageWindow = null;
		}

		/// <summary>
		/// Fixed names of files removed from the package's folder after creation.
		/// </summary>
		private IReadOnlyList<string> _cleanupFileNames = new List<string> { "CookedResults.json", "FinalResults.json" };
		/// <summary>
		/// Removes the file beside the package that has its name with a .json extension, so
		/// out/site.tpkx gives out/site.json, plus CookedResults.json and FinalResults.json in the
		/// same folder. Each delete is tried on its own and its failure ignored. Nothing happens
		/// for a blank path or a missing folder.
		/// </summary>
		internal void CleanupExtraFiles(string tpkCreatedPath)
		{
			if (!string.IsNullOrWhiteSpace(tpkCreatedPath))
			{
				var folder = Path.GetDirectoryName(tpkCreatedPath);
				if (!string.IsNullOrWhiteSpace(folder) && Directory.Exists(folder))
				{
					// Clear out additional files
					var jsonFilePath = Path.ChangeExtension(tpkCreatedPath, ".json");
					try
					{
						if (File.Exists(jsonFilePath))
						{
							File.Delete(jsonFilePath);
						}
					}
					catch
					{
						//ignore
					}

					foreach (var fileName in _cleanupFileNames)
					{
						try
						{
							var file = Path.Combine(folder, fileName);
							if (File.Exists(file))
							{
								File.Delete(file);
							}
						}
						catch
						{
							//ignore
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns (success, wasCancelled); a null argument or a run already in progress gives
		/// (false, false) before any event is published.
		/// </summary>
		internal async Task<Tuple<bool, bool>> CreateTilePackageAsync(MapSupportDroneProject project, TilePackageCreationParameters parms)
		{
		   var success = false;

			// This should never happen but just in case.
			if (parms == null || project == null || _createTilePackageCancellationTokenSource != null)
			{
				return new Tuple<bool, bool>(success, false);
			}
		   
			TilePackageCreationResponse res = null;
			var cancellationTokenSource = new CancellationTokenSource();
			// The local copy lets the finally block clear the field only when it still belongs to
			// this run.
			_createTilePackageCancellationTokenSource = cancellationTokenSource;
			if (parms != null)
			{
				try
				{
					CreateTilePackageStartStopEvent.Publish(true);

					// An exception from the inner overload is logged and leaves success false and
					// res null, so the stop event reports no cancel.
					res = await CreateTilePackageAsync(project, parms, _createTilePackageCancellationTokenSource.Token);
					success = res?.IsSuccess ?? false;
				}
				catch (Exception ex)
				{
					Drone2MapLogger.Error(ex, nameof(TilePackageCreator), nameof(CreateTilePackageAsync), ServiceContracts.ApplicationLoggerType.Main);
				}
				finally
				{
					if (_createTilePackageCancellationTokenSource == cancellationTokenSource)
					{
						_createTilePackageCancellationTokenSource = null;
					}
				}
			}

			// The stop event is published on every path past the guard and carries whether the
			// tool reported a cancel.
			CreateTilePackageStartStopEvent.Publish(false, res?.WasCancelled ?? false);

			if (success)
			{
				DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(Strings.SuccessfullyCreatedTilePackage,
					MessagingIconTypeEnum.Tool, ProjectWorkflowCategory.Product, MessageType.Info, true));
				DroneProcessingProgressChangedEvent.Publish(100);
			}
			else
			{
				DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(Strings.FailedToCreateTilePackage,
					MessagingIconTypeEnum.Tool, ProjectWorkflowCategory.Product, MessageType.Info, true));
				DroneProcessingProgressChangedEvent.Publish(0);
			}
			// The close runs on the UI thread, and its failures are logged so they cannot fault
			// this task.
			if (_createTilePackageWindow != null)
			{
				Drone2MapModule.RunOnUIThread(() =>
				{
					try
					{
						_createTilePackageWindow?.Close();
					}
					catch (Exception ex)
					{
						Drone2MapLogger.Error(ex, nameof(TilePackageCreator), nameof(CreateTilePackageAsync), ServiceContracts.ApplicationLoggerType.Main);
					}
				});
			}

			return new Tuple<bool, bool>(success, res?.WasCancelled ?? false);
		}

		/// <summary>
		/// Must run on a worker thread. The temporary map named after the product is removed in the
		/// finally block on every path, including early returns and exceptions, which reach the
		/// caller.
		/// </summary>
		internal async Task<TilePackageCreationResponse> CreateTilePackageAsync(
			MapSupportDroneProject msdp, TilePackageCreationParameters tilePackageCreationParameters, CancellationToken token)
		{
			Drone2MapModule.EnsureWorkerThread();

			Map exportSource = null;

			var response = new TilePackageCreationResponse() { IsSuccess = false };
			if (msdp == null)
			{
				return response;
			}

			try
			{
				exportSource = MapFactory.Instance.CreateMap(tilePackageCreationParameters.OutputProduct.OutputName, MapType.Map, MapViewingMode.Map, Basemap.None);

				// The product's 2D layer is copied into the map. When there is none, a raster
				// layer is built from the output path with the colorizer the project gives for 2D.
				var layer = await msdp.GetLayerForOutputAsync(ProjectView.View2D, tilePackageCreationParameters.OutputProduct);
				if (layer != null)
				{
					LayerFactory.Instance.CopyLayer(layer, exportSource);
				}
				else // fallback create the layer
				{
					var colorizerDefinition = await msdp.GetRasterColorizerDefinitionAsync(ProjectView.View2D, tilePackageCreationParameters.OutputProduct);
					var rasterLayerCreationParams = new RasterLayerCreationParams(Item.CreateFromPath(tilePackageCreationParameters.OutputProduct.OutputPath))
					{
						Name = Drone2MapModule.Instance.WorkspaceEngineInterface.GetLayerNameForProduct(tilePackageCreationParameters.OutputProduct),
						ColorizerDefinition = colorizerDefinition
					};
					layer = LayerFactory.Instance.CreateLayer<Layer>(rasterLayerCreationParams, exportSource);
				}

				// Customize to better make this map server-friendly
				await CustomizeMapForTileShareAsync(msdp, exportSource);

				// Without a layer nothing is exported; the message set below makes the method
				// return with IsSuccess false.
				if (layer != null)
				{
					// This should help ensure that exportSource has been added to the project before trying to modify the metadata.
					await Task.Delay(50);

					// Add missing metadata elements
					var mapMan = new MapPropertiesManager(new List<Map>(1) { exportSource });
					await mapMan.InitializeAsync();

					// Adds a dataIdInfo element holding idAbs with the output name under the
					// /metadata root. If the root is absent, the unchanged document is still
					// committed. Metadata errors are logged without stopping the export.
					var md = mapMan.GetMetadataToModify(exportSource);
					try
					{
						XmlDocument xmlDoc = new XmlDocument();
						xmlDoc.LoadXml(md);

						XmlNode rootNode = xmlDoc.SelectSingleNode("/metadata");
						if (rootNode != null)
						{
							var dataIdInfoNode = xmlDoc.CreateNode(XmlNodeType.Element, "dataIdInfo", "");
							var idAbsNode = xmlDoc.CreateNode(XmlNodeType.Element, "idAbs", "");
							idAbsNode.InnerText = tilePackageCreationParameters.OutputProduct.OutputName;
							dataIdInfoNode.AppendChild(idAbsNode);
							rootNode.AppendChild(dataIdInfoNode);
						}

						mapMan.MetadataModified = true;
						mapMan.UpdateMetadataToModify(exportSource, xmlDoc.OuterXml);
						await mapMan.CommitAsync();
					}
					catch (Exception e)
					{
						Drone2MapLogger.Error(e, nameof(TilePackageCreator), nameof(CreateTilePackageAsync), ServiceContracts.ApplicationLoggerType.Main);
					}
				}
				else
				{
					response.Message = Properties.Sharing.CouldNotPrepareProductForTileExport;
				}


				if (!string.IsNullOrWhiteSpace(response.Message))
				{
					return response;
				}

				// A blank package path ends the run with a failure message and no tool call.
				if (exportSource == null || string.IsNullOrWhiteSpace(tilePackageCreationParameters.OutputTilePackagePath))
				{
					response.Message = Strings.CouldNotCreateTilePackage;
				}
				else
				{
					// Caching resolution and origin via LOD info file.
					var lodInfoXmlFile = string.Empty;
					// The level-of-detail file, written from the product's raster into an empty
					// temp folder, is made only when the item's spatial reference is to be used.
					// If it is missing afterwards, the tool gets ONLINE and '#', which leaves its
					// lod_info_file parameter unset.
					if (tilePackageCreationParameters.UseItemSpatialReferenceForService)
					{
						try
						{
							lodInfoXmlFile = Path.Combine(Drone2MapModule.Instance.GetEmptyTempDirectory(true), "lodInfo.xml");
							var productPath = tilePackageCreationParameters.OutputProduct.OutputPath;
							Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GetRasterLODInfos(productPath, ServiceContracts.D2MTileCacheFormat.PNG, lodInfoXmlFile);
						}
						catch (Exception e)
						{
							Drone2MapLogger.Error(e, nameof(TilePackageCreator), nameof(CreateTilePackageAsync), ServiceContracts.ApplicationLoggerType.Main);
						}
					}

					// Any ExportCacheType other than TILE_PACKAGE_TPKX gives a tpk package.
					var useTilePackageX = tilePackageCreationParameters.ExportCacheType == "TILE_PACKAGE_TPKX";
					// Values are positional and must follow the tool's parameter order given in
					// the inline comments.
					var args = Geoprocessing.MakeValueArray(
						exportSource.URI,  // in_map
						File.Exists(lodInfoXmlFile) ? "EXISTING" : "ONLINE",  // lod_info
						tilePackageCreationParameters.OutputTilePackagePath,  // output_file
						"PNG",  //format
						tilePackageCreationParameters.MaxTileLevel,//max_zoom_level
						File.Exists(lodInfoXmlFile) ? lodInfoXmlFile : "#",  // lod_info_file
						tilePackageCreationParameters.OutputProduct.OutputName,  // title
						"Drone2Map,D2M,Imagery",  // tags
						"DEFAULT",  // tile_width
						tilePackageCreationParameters.ExportQuality, // export_quality
						useTilePackageX ? "tpkx" : "tpk", // tile package type
						tilePackageCreationParameters.MinTileLevel //min_zoom_level;
					);

					var gp = new GPToolInfo(GeoprocessingLabels.PreparingTileCache,
					"management.CreateMapTilePackage", ProjectWorkflowCategory.Processing, args,
					GPExecuteToolFlags.AddToHistory, null);

					// Run the tool
					var result = await msdp.ExecuteGPToolAsync(gp);
					// Cancellation is read from the geoprocessing result; the package path is
					// recorded only on success.
					response.IsSuccess = result?.Success ?? false;
					if (result?.GpResult?.IsCanceled == true)
					{
						response.WasCancelled = true;
					}

					if (response.IsSuccess)
					{
						response.TilePackagePath = tilePackageCreationParameters.OutputTilePackagePath;
					}
				}
			}
			finally
			{
				// Removal errors are swallowed so they cannot replace the response or an exception
				// already in flight.
				if (exportSource != null)
				{
					try
					{
						await Drone2MapModule.MappingInternal.RemoveMapAsync(exportSource.URI);
					}
					catch
					{
					}
				}
			}

			return response;
		}
		/// <summary>
		/// Copies the project's 2D map datum transformations onto the export map. Each one is
		/// turned into a CIMDatumTransform by an XML round trip, and one that fails to convert is
		/// logged and skipped. Converted ones are appended after those the map already has, and the
		/// definition is written back only when at least one converted.
		/// </summary>
		private async Task CustomizeMapForTileShareAsync(MapSupportDroneProject msdp, Map map)
		{
			Drone2MapModule.EnsureWorkerThread();

			if (msdp == null || map == null)
			{
				return;
			}

			// Datum transformations 
			var mapTransforms = await msdp.GetMapDatumTransformationsAsync(ProjectView.View2D);
			IList<CIMDatumTransform> dataTransforms = new List<CIMDatumTransform>();
			foreach (var xfm in mapTransforms)
			{
				try
				{
					var cimXfm = XmlUtil.FromXml<CIMDatumTransform>(XmlUtil.ToXml(xfm));
					dataTransforms.Add(cimXfm);
				}
				catch (Exception e)
				{
					Drone2MapLogger.Error(e, nameof(TilePackageCreator), nameof(CustomizeMapForTileShareAsync), ServiceContracts.ApplicationLoggerType.Main);
				}
			}

			if (dataTransforms.Any())
			{
				var def = map.GetDefinition();
				if (def != null)
				{
					var di = (def.DatumTransforms ?? Enumerable.Empty<CIMDatumTransform>()).ToList();
					foreach (var xfm in dataTransforms)
					{
						di.Add(xfm);
					}
					def.DatumTransforms = di.ToArray();
				}

				map.SetDefinition(def);
			}
		}
	}
}
