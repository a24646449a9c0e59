/*
 * Runs the final page of a hosted imagery wizard: it reads the wizard choices, uploads source
 * files (or files staged from a prepared dynamic image collection) to a data store, and then
 * creates a tiled and/or dynamic imagery layer. OnWizardDataChanged decides which of the three
 * TaskInfo sections apply, the processing command drives OnCreateHostedImageryLayersAsync, and
 * UploadFilesAsync runs the transfer in the background with progress fed back into
 * DataUploadTaskInfo. OnCancel stops whichever sections are running. IsProcessing blocks a second
 * run while one is in progress, and IsValid is set only after every requested layer finishes
 * without failing or being canceled.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
	internal partial class HostedImagerySummaryViewModel : HostedImageryProviderBase, _IRasterTaskProgressorSync,
		IProgressSync, _IRasterDatasetInfoCallback
	{
		/// <summary>
		/// Starts with Applies and IsValid false, so the page stays inactive until
		/// OnWizardDataChanged evaluates the wizard data; Settings is a dynamic observable bag that
		/// the summary UI binds to.
		/// </summary>
		public HostedImagerySummaryViewModel(IWizard host) :
			base(host, "HostedImagerySummaryViewModel", HostedImageryResources.SummaryPageTitle)
		{
			// Setting default values
			this.Applies = false;
			this.IsValid = false;

			// Initializing the object holding the setting data and related UI
			this.Settings = new ObservableDynamicObject();

			// Initialize task info objects
			this.DataUploadTaskInfo =
				new TaskInfo("DU", HostedImageryResources.DataUploadSectionTitle);

			this.TILCreationTaskInfo =
				new TaskInfo("TIL", HostedImageryResources.TiledImageryLayer);

			this.DILCreationTaskInfo =
				new TaskInfo("DIL", HostedImageryResources.DynamicImageryLayer);

			this.Settings.SelOptionsSectionTitle = HostedImageryResources.SelectedOptionsSectionTitle;
			this.Settings.OutputLayersSectionTitle = HostedImageryResources.OutputLayersSectionTitle;

			this.Settings.TotalUploadFilesAndSize = null;
			this.Settings.RasterType = string.Empty;
			this.Settings.SourceImageryType = string.Empty;
			this.Settings.CollectionProcessingMode = string.Empty;
			this.Settings.IsInCollectionProcessingMode = false;

			this.Settings.DoesExtraProcessing = false;
			this.Settings.ExtraProcessingDetails = HostedImageryResources.BuildOverviews;
			// The cast on Link gives that anonymous-type property a string type, which a bare null
			// cannot supply.
			this.Settings.ExtraProcessingMsgInfoPopup =
				new
				{
					IsVisible = true,
					Title = HostedImageryResources.ExtraProcessing,
					Message = HostedImageryResources.HasStorageCostsAndFixMsg,
					Link = (string)null
				};
		}

		public dynamic Settings { get; private set; }

		public bool IsProcessing { get; private set; }

		public TaskInfo DataUploadTaskInfo { get; private set; }

		public TaskInfo TILCreationTaskInfo { get; private set; }

		public TaskInfo DILCreationTaskInfo { get; private set; }

		/// <summary>
		/// The run command can execute only while IsProcessing is false; the PropertyChanged
		/// subscription here is paired with the unsubscription in UninitializeAsync.
		/// </summary>
		public override Task InitializeAsync()
		{
			// Creating command for run buttons
			CreateProcessingCommand(() => OnCreateHostedImageryLayersAsync(),
				() => !IsProcessing);

			// listening to changes in the settings UI
			((INotifyPropertyChanged)this.Settings).PropertyChanged += OnSettingsChanged;

			TILCreationTaskInfo.SetOutputInfoRowMakerFunc(OnCreateOutputInfoTableRow);
			DILCreationTaskInfo.SetOutputInfoRowMakerFunc(OnCreateOutputInfoTableRow);

			return base.InitializeAsync();
		}

		public override Task UninitializeAsync()
		{
			// stop listening to changes in the settings UI
			((INotifyPropertyChanged)this.Settings).PropertyChanged -= OnSettingsChanged;

			return base.UninitializeAsync();
		}

		public override void OnWizardDataChanged()
		{
			// The page applies only when there is something to publish (source files or a prepared
			// collection) and at least one layer type is requested.
			Applies =
				((!string.IsNullOrEmpty(HIWizardData.SourceDataFilesToUpload)) ||
				(!string.IsNullOrEmpty(HIWizardData.PreparedDynamicImageCollection))) &&
				(HIWizardData.CreateTiledImageryLayer || HIWizardData.CreateDynamicImageryLayer);

			// An upload is needed for a prepared collection, or for any source type other than an
			// existing tiled imagery layer, whose URLs are used directly instead.
			DataUploadTaskInfo.Applies = (Applies &&
				((!string.IsNullOrEmpty(HIWizardData.PreparedDynamicImageCollection)) ||
				(HIWizardData.SelectedRasterType != "Tiled Imagery Layer")));

			TILCreationTaskInfo.Applies = HIWizardData.CreateTiledImageryLayer;
			DILCreationTaskInfo.Applies = HIWizardData.CreateDynamicImageryLayer;
			UpdateSummary();
		}


		/// <summary>
		/// Progress shows while any of the three sections is running.
		/// </summary>
		public override bool ShowProgress =>
			DataUploadTaskInfo.IsRunning || TILCreationTaskInfo.IsRunning || DILCreationTaskInfo.IsRunning ||
			base.ShowProgress;

		public override bool CanCancel => ShowProgress || base.CanCancel;

		public override void OnCancel()
		{
			base.OnCancel();

			// The "== false" comparison skips the cancel when there is no upload source or token,
			// and avoids cancelling twice.
			if (DataUploadTaskInfo.IsRunning && _bpsUpload?.CancellationTokenSource?.IsCancellationRequested == false)
			{
				_bpsUpload.CancellationTokenSource.Cancel();
				UpdateTaskInfo(DataUploadTaskInfo, isCanceling: true, message: HostedImageryResources.Canceling);
			}
			if (TILCreationTaskInfo.IsRunning)
			{
				TILCreationTaskInfo.Cancel();
			}
			if (DILCreationTaskInfo.IsRunning)
			{
				DILCreationTaskInfo.Cancel();
			}
		}

		private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
		{
			// Nothing.
		}

		private async Task OnCreateHostedImageryLayersAsync()
		{
			try
			{
				// Guards against re-entry; the finally block clears IsProcessing on every exit,
				// including the early returns below.
				if (IsProcessing)
				{
					return;
				}
				IsProcessing = true;

				_portalURL = DataSourcesRasterModule.ActivePortal.PortalURL;
				if (!_portalURL.EndsWith("/"))
				{
					_portalURL += "/";
				}

				HideNotification();
				// Clears the previous run's cancellation sources and resets all three sections to
				// Pending at zero progress before work begins.
				TILCreationTaskInfo.SetCancellationToken(null);
				DILCreationTaskInfo.SetCancellationToken(null);
				UpdateTaskInfo(DataUploadTaskInfo, isRunning: false, isCanceling: false, 0.0,
					HostedImageryResources.Pending, false);
				UpdateTaskInfo(TILCreationTaskInfo, isRunning: false, isCanceling: false, 0.0,
					HostedImageryResources.Pending, true);
				UpdateTaskInfo(DILCreationTaskInfo, isRunning: false, isCanceling: false, 0.0,
					HostedImageryResources.Pending, true);

				var fgdbPath = string.Empty;
				var pathOfPDIC = string.Empty;
				List<string> tilURIs = null;
				var srcImageryRootFolderURL = string.Empty;

				// if not an UI built TIL, upload the user provided data files
				if (DataUploadTaskInfo.Applies)
				{
					// preparing PDIC parameters from the PDIC raster dataset
					if (!string.IsNullOrWhiteSpace(HIWizardData.PreparedDynamicImageCollection))
					{
						var preparedCollectionInfo = await StagePreparedCollectionForPublishingAsync();
						// Staging must yield both the collection info and a file list; otherwise
						// the run stops with nothing created.
						if (string.IsNullOrEmpty(preparedCollectionInfo) || string.IsNullOrEmpty(_filesToUploadFromPDIC))
						{
							return;
						}

						// The staged info is "fgdbPath|name", so "C:\t\a.gdb|col" gives pathOfPDIC
						// "C:\t\a.gdb\col".
						var prePubParams = preparedCollectionInfo.Split('|');
						fgdbPath = prePubParams[0];
						_nameOfPDIC = prePubParams[1];
						pathOfPDIC = fgdbPath + "\\" + _nameOfPDIC;

						// overwriting the data paths of raster files with the
						// ones of raster files in the PDIC dataset
						HIWizardData.SourceDataFilesToUpload = _filesToUploadFromPDIC;
					}

					// getting the Data Store params
					var uploadInfo = await HostedImageryUtils.GetUploaderParamsAndResultURIsAsync(fgdbPath,
						HIWizardData.SourceDataFilesToUpload.Split('|').ToList());

					var dataStoreURI = uploadInfo.Item1;
					var dstRoot = uploadInfo.Item2;
					var accessKey = uploadInfo.Item3;
					var resultFileURIs = uploadInfo.Item4;

					// uploading the raster dataset items from the PDIC dataset to the Data Store
					var succeeded = await UploadFilesAsync(dataStoreURI, accessKey, pathOfPDIC);
					// The temporary geodatabase is deleted whether or not the upload succeeded,
					// and a failed delete is only logged so it cannot abort layer creation.
					if (!string.IsNullOrEmpty(fgdbPath))
					{
						try
						{
							// we no longer need the temp PDIC dataset
							Directory.Delete(fgdbPath, recursive: true);
						}
						catch (Exception ex)
						{
							DataSourcesRasterUtils.ProcessException(nameof(HostedImagerySummaryViewModel),
								$"{nameof(OnCreateHostedImageryLayersAsync)}@DeleteTempFGDB",
								ex);
						}
					}

					if (!succeeded)
					{
						return;
					}

					tilURIs = resultFileURIs;
					srcImageryRootFolderURL = dstRoot;
				}
				else
				{
					// using the TIL URLs from a Tiled Imagery Layer
					var tilURLs = HIWizardData.SourceDataFilesToUpload.Replace("|", ";");
					// Source entries are de-duplicated case-insensitively and each gets the active
					// portal token appended; "A|a|B" yields two URIs, "A?token=…" and "B?token=…".
					tilURIs = await Task.Run(() =>
					{
						var token = PortalUtils.GetActivePortalToken();
						var fileURIs = new List<string>();
						foreach (var tilURL in new HashSet<string>(tilURLs.Split(';'), StringComparer.OrdinalIgnoreCase))
						{
							fileURIs.Add(tilURL + "?token=" + token);
						}

						return fileURIs;
					});
				}

				// Both layer creations start at once and run concurrently; each gets its own
				// cancellation source, so TILCreationTaskInfo and DILCreationTaskInfo can be
				// canceled separately.
				var tasks = new List<Task<IGPResult>>();
				if (HIWizardData.CreateTiledImageryLayer)
				{
					var cancellationTokenSource = new CancellationTokenSource();
					TILCreationTaskInfo.SetCancellationToken(cancellationTokenSource);
					tasks.Add(CreateImageryLayerAsync(true, srcImageryRootFolderURL, tilURIs, cancellationTokenSource));
				}

				if (HIWizardData.CreateDynamicImageryLayer)
				{
					var cancellationTokenSource = new CancellationTokenSource();
					DILCreationTaskInfo.SetCancellationToken(cancellationTokenSource);
					tasks.Add(CreateImageryLayerAsync(false, srcImageryRootFolderURL, tilURIs, cancellationTokenSource));
				}

				await Task.WhenAll(tasks);

				var wasTILOutputValid = true;
				var wasDILOutputValid = true;
				if (HIWizardData.CreateTiledImageryLayer)
				{
					// A null result counts as invalid, because "null == false" is false.
					wasTILOutputValid = tasks[0].Result?.IsFailed == false && (tasks[0].Result?.IsCanceled == false);
				}

				if (HIWizardData.CreateDynamicImageryLayer)
				{
					// The dynamic layer task sits at index 1 when a tiled task was added first,
					// otherwise at index 0.
					wasDILOutputValid = tasks[(HIWizardData.CreateTiledImageryLayer) ? 1 : 0].Result?.IsFailed == false &&
					                    (tasks[(HIWizardData.CreateTiledImageryLayer) ? 1 : 0].Result?.IsCanceled == false);
				}

				// Assigns IsValid and tests it in one step; a layer type that was not requested
				// leaves its flag true.
				if (IsValid = wasTILOutputValid && wasDILOutputValid)
				{
					// Resetting the dirty state to make dismissing the page possible.
					IsDirty = false;
				}
			}
			catch (Exception ex)
			{
				DataSourcesRasterUtils.ProcessException(nameof(HostedImagerySummaryViewModel), nameof(OnCreateHostedImageryLayersAsync), ex);
			}
			finally
			{
				IsProcessing = false;
			}
		}

		/// <summary>
		/// Disposes any previous progressor source and creates a new one whose callback copies
		/// progress values into DataUploadTaskInfo, then runs TransferFiles on a background task,
		/// passing this object as the progress and dataset callback. The task returns true on
		/// success; on an exception it logs the error, reports Canceled or Failed depending on
		/// whether cancellation was requested, and returns false.
		/// </summary>
		private Task<bool> UploadFilesAsync(string srcFiles, string dstFolders, string containerPath = "")
		{
			_bpsUpload?.Dispose();
			UpdateTaskInfo(DataUploadTaskInfo, isRunning: false, isCanceling: false, 0.0, HostedImageryResources.Pending);
			_bpsUpload = new BackgroundProgressorSource(prog =>
			{
				if (prog != null)
				{
					UpdateTaskInfo(DataUploadTaskInfo, progress: prog.Value);
					Trace.WriteLine($"_bps.Callback: max=({prog.Max}), value=({prog.Value}), status=({prog.Status}), message=({prog.Message})");
				}
			});

			var task = BackgroundTask.Run(() =>
			{
				try
				{
					UpdateTaskInfo(DataUploadTaskInfo, isRunning: true, message: HostedImageryResources.Uploading);
					DataSourcesRasterModule.RasterService.TransferFiles(srcFiles, dstFolders, containerPath, this);
					UpdateTaskInfo(DataUploadTaskInfo, isRunning: false, message: HostedImageryResources.Uploaded);
					return true;
				}
				catch (Exception ex)
				{
					DataSourcesRasterUtils.ProcessException(nameof(HostedImagerySummaryViewModel), nameof(UploadFilesAsync), ex);
					UpdateTaskInfo(DataUploadTaskInfo, isRunning: false, message: _bpsUpload.CancellationTokenSource.IsCancellationRequested ? HostedImageryResources.Canceled : HostedImageryResources.Failed);
				}

				return false;
			}, _bpsUpload.Progressor);

			return task;
		}

		/// <summary>
		/// Paths are compared case-insensitively, so "A.tif" and "a.tif" count as one entry.
		/// </summary>
		private HashSet<string> _uniqueDataPathsInPDIC = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private int _totalItemsInPDIC = 0;
		private int _currentItemInPDIC = 0;
		private int _totalFilesToUploadFromPDIC = 0;
		private double _totalUploadSizeForPDIC = 0;
		private string _portalURL = string.Empty;
		private string _nameOfPDIC = string.Empty;
		/// <summary>
		/// Filled while staging a prepared collection; it replaces SourceDataFilesToUpload, and an
		/// empty value stops the run.
		/// </summary>
		private string _filesToUploadFromPDIC = string.Empty;
		/// <summary>
		/// Replaced for each upload; OnCancel cancels through its token, and the upload's failure
		/// branch reads that token to choose between Canceled and Failed.
		/// </summary>
		private BackgroundProgressorSource _bpsUpload;
	}
}
