using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Layouts
{
	/// <summary>
	/// Receives export callbacks for one layout, identified by URI. It shows progress, gathers
	/// advanced options and runs map series exports page by page or as one PDF.
	/// </summary>
	class OutputFeedbackHandler : IExportEventsCallback
	{
		private ProgressDialog _dlg;

		//Note: This string identifies the layout being printed or exported.
		private string _layoutURI = string.Empty;

		//Note: This delegate is supplied by the caller and is executed when the progress dialog is canceled,
		// so that the cancel action runs in the same context as where the direct print or export was commenced.
		private System.Action _cancelAction;

		//Note: This boolean is used for bPrint_Export. It combines under the same flag Export and Direct Print.
		private bool _bPrint_Export;

		//Note: This Layout is used for direct print, Export, DDP.
		private Layout _layout;

		//Note: This boolean is used for DDP.
		private bool _mapSeriesTOC;

		//Note: This variable is used for direct print, Export, DDP.
		private CancelableProgressor _progressor;

		/// <summary>
		/// Constructor of OutputFeedbackHandler
		/// </summary>
		public OutputFeedbackHandler(System.Action cancelAction, bool bPrint_Export, string layoutURI, bool mapSeriesTOC = false)
		{
			_cancelAction = cancelAction;
			_bPrint_Export = bPrint_Export;
			_layoutURI = layoutURI;
			// The layout is resolved once, here. Later callbacks use it unless an active layout
			// view shows this same layout.
			_layout = LayoutsModule.Current.GetLayout(_layoutURI);
			_mapSeriesTOC = mapSeriesTOC;
		}

		#region IExportEventsCallback Members

		/// <summary>
		/// Callback for rendering started
		/// </summary>
		void IExportEventsCallback.OnExportStarted()
		{
			if (_bPrint_Export)
			{
				_dlg = new ProgressDialog(Resources.PrintProgress, Resources.PrintCanceling, false);
			}
			else
			{
				_dlg = new ProgressDialog(Resources.ExportProgress, Resources.ExportCanceling, false);
			}

			// The token belongs to this dialog's progressor, so pressing Cancel in the dialog runs
			// the caller's action in the caller's context.
			new CancelableProgressorSource(_dlg).Progressor.CancellationToken.Register(_cancelAction);

			_dlg.Show();

			// tell layout service that printing or exporting started
			QueuedTask.Run(() =>
			{
				// This runs on the worker thread. The flag tells the layout service whether the
				// output is a print or an export.
				LayoutsModule.LayoutService.ApplyTimeStamp(Project.Current.GetID(), _layoutURI, _bPrint_Export);
			});

			// Refresh dynamic text on UI thread per BUG-000113407
			Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
			{
				QueuedTask.Run(() =>
				{
					LayoutsModule.LayoutService.RefreshDynamicText(Project.Current.GetID(), _layoutURI);
				});
			}));
		}

		/// <summary>
		/// Callback for rendering completed.
		/// </summary>
		void IExportEventsCallback.OnExportCompleted(int hrCompletion)
		{
			// The dialog exists only if OnExportStarted ran. The completion code is not inspected.
			if (_dlg != null)
			{
				_dlg.Hide();
			}
		}

		/// <summary>
		/// Callback for obtaining additional advanced export parameters.
		/// </summary>
		/// <param name="advancedExportParams">Advanced Export Params</param>
		/// <param name="bLayoutMode">Layout View flag</param>
		void IExportEventsCallback.OnAdvancedExportParams(ref AdvancedExportParams advancedExportParams, bool bLayoutMode)
		{
			var layoutView = LayoutsModule.ActiveLayoutView;
			if (layoutView != null && _layout != null && layoutView.Layout?.URI != _layout.URI)
				layoutView = null;
			// An active view of the layout captured in the constructor is used when present.
			var layout = layoutView == null ? _layout : layoutView.Layout;
			var ddpInfo = new DDPInfo();
			var exportPageSettings = LayoutsModule.Current.ExportPageSettings;

			#region SetupDDPInfo
			// Page options are filled in only for an enabled map series. Otherwise the dialog
			// receives a default DDPInfo.
			if (layout.MapSeries != null && layout.MapSeries.Enabled)
			{
				ddpInfo.MapSeriesEnabled = true;

				//set the ExportFileOptions, Page Options, ShowSelectionSybology, and PageRange from Export Pane if it is open
				if (exportPageSettings.ContainsKey(layout.URI))
				{
					var settings = exportPageSettings[layout.URI];
					ddpInfo.ExportPageOptions = settings.PageOptions;
					ddpInfo.ShowSelectionSymbology = settings.ShowSelectionSymbology;
					ddpInfo.PageRangeStr = settings.PageRange;
					ddpInfo.ExportFileOptions = settings.FileOptions;
					//set the cached advanced options
					advancedExportParams.imageCompression = settings.ImageCompression;
					advancedExportParams.layersAndAttributes = settings.LayersAndAttributes;
					advancedExportParams.bIncludeGeoInfo = settings.IncludeGeoInfo;
					advancedExportParams.bCompressDocContent = settings.CompressDocContent;
				}
				ddpInfo.NumPages = layout.MapSeriesPageIDs.Count();
				// MapSeriesPageIDs, MapSeriesPageNumbers and MapSeriesPageNames are parallel
				// arrays. The same index refers to the same page.
				for (int i = 0; i < layout.MapSeriesPageIDs.Count(); i++)
				{
					if (layout.MapSeriesPageIDs[i] == layout.MapSeries.CurrentPageID)
					{
						ddpInfo.NumCurrentPage = layout.MapSeriesPageNumbers[i];
					}
				}

				var featureClassName = layout.MapSeries.MapFrameName;
				var layer = layout.FindElement(featureClassName) as MapFrame;
				var ddpMap = layer.Map;
				var indexLayerUri = (layout.MapSeries as CIMSpatialMapSeries).IndexLayerURI;
				var indexLayer = ddpMap.FindLayer(indexLayerUri, true) as FeatureLayer;
				var numSelectedPages = indexLayer.SelectionCount;
				// Selection symbology is forced off here, even when a cached value was read above.
				ddpInfo.IsSelectedIndexFeaturesEnabled = false;
				ddpInfo.NumSelectedIndexFeatures = 0;
				ddpInfo.ShowSelectionSymbology = false;
				// A selection on the index layer overrides any cached page option and preselects
				// "selected index features".
				if (numSelectedPages > 0)
				{
					ddpInfo.IsSelectedIndexFeaturesEnabled = true;
					ddpInfo.NumSelectedIndexFeatures = numSelectedPages;
					ddpInfo.ShowSelectionSymbology = false;
					ddpInfo.ExportPageOptions = ExportPageOptions.SelectedIndexFeatures;
				}

				//validate page range step 3 of the DAR
				if (!ValidatePageNumbers(ddpInfo.PageRangeStr, layout))
				{
					ddpInfo.PageRangeStr = string.Empty;
				}
				if (string.IsNullOrEmpty(ddpInfo.PageRangeStr))
				{
					for (int i = 0; i < layout.MapSeriesPageIDs.Count(); i++)
					{
						if (layout.MapSeriesPageIDs[i] == layout.MapSeries.CurrentPageID)
						{
							ddpInfo.PageRangeStr = layout.MapSeriesPageNumbers[i];
							break;
						}
					}
				}

				//Check to see if the check boxes are enabled so that the user can check them to export the TOC Pages
				ddpInfo.IsSelectedTOCPagesEnabled = false;
				ddpInfo.NumSelectedTOCPages = 0;
				if (layoutView != null)
				{
					// Selected pages in the Contents pane enable the "selected TOC pages" choice.
					var mapSeriesData = (((layoutView.Contents.ContentsViewModel as TOCControlViewModel).LayoutItemVM) as TOCMapSeriesViewModel);
					List<TOCMapSeriesPageViewModel> list = null;
					if (mapSeriesData != null)
					{
						list = mapSeriesData.FlatChildren.Where(c => c.IsSelected).ToList();
						if (list.Count() > 0)
						{
							ddpInfo.IsSelectedTOCPagesEnabled = true;
							ddpInfo.NumSelectedTOCPages = list.Count();
							// That choice becomes the default only when the export was started
							// from the map series contents.
							if (_mapSeriesTOC)
							{
								ddpInfo.ExportPageOptions = ExportPageOptions.SelectedTOCPages;
							}
						}
					}
				}

				// The dialog gets page numbers as text, not page IDs.
				ddpInfo.PageRange = layout.MapSeriesPageNumbers.ToList();
			}
			#endregion

			// The dialog edits ddpInfo and advancedExportParams in place. The values it returns
			// are cached below.
			ExportDialogHelper.ShowDialog(ref advancedExportParams, bLayoutMode, ddpInfo, false);

			//cache the export options chosen in the dialog
			DDPSettings settings1 = new DDPSettings();
			// An existing cache entry is updated in place. A new entry is added only once, so
			// there is never a duplicate key.
			if (exportPageSettings.ContainsKey(layout.URI))
			{
				settings1 = exportPageSettings[layout.URI];
			}
			settings1.PageOptions = ddpInfo.ExportPageOptions;
			settings1.ShowSelectionSymbology = ddpInfo.ShowSelectionSymbology;
			settings1.PageRange = ddpInfo.PageRangeStr;
			settings1.FileOptions = ddpInfo.ExportFileOptions;
			settings1.ImageCompression = advancedExportParams.imageCompression;
			settings1.LayersAndAttributes = advancedExportParams.layersAndAttributes;
			settings1.IncludeGeoInfo = advancedExportParams.bIncludeGeoInfo;
			settings1.CompressDocContent = advancedExportParams.bCompressDocContent;
			if (!exportPageSettings.ContainsKey(layout.URI))
			{
				exportPageSettings.Add(layout.URI, settings1);
			}

			// The cached options are per-project state, so the project is marked as changed.
			Project.Current.SetDirty(true);
		}

		/// <summary>
		/// Function to determine whether to do a DDP or not
		/// </summary>
		bool IExportEventsCallback.IsMapSeriesExport()
		{
			// This uses only the layout captured in the constructor, not the active view.
			if (_layout == null || _layout.MapSeries == null)
				return false;

			if (_layout.MapSeries.Enabled)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Callback for printing or exporting the map series pages
		/// </summary>
		/// <param name="absFileName">The file path name</param>
		/// <param name="exportParams">Advanced export parameters</param>
		/// <param name="mapSeriesParams">Advanced map series parameters</param>
		async void IExportEventsCallback.OnMapSeriesExport(string absFileName, AdvancedExportParams exportParams, AdvancedMapSeriesParams mapSeriesParams)
		{
			// Each part of the path is required. Output files are named as directory + base name +
			// optional suffix + extension.
			if (string.IsNullOrEmpty(absFileName))
				return;

			var layoutView = LayoutsModule.ActiveLayoutView;
			if (layoutView != null && _layout != null && layoutView.Layout?.URI != _layout.URI)
				layoutView = null;
			var layout = layoutView == null ? _layout : layoutView.Layout;
			if (layout == null)
				return;

			var baseDir = Path.GetDirectoryName(absFileName);
			if (string.IsNullOrEmpty(baseDir))
				return;

			var fileName = Path.GetFileNameWithoutExtension(absFileName);
			var extention = Path.GetExtension(absFileName);
			if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(extention))
				return;

			//Call the API to determine which pages to export
			DDPInfo ddpInfo = new DDPInfo();
			var exportPageSettings = LayoutsModule.Current.ExportPageSettings;
			// Without a cache entry, page and file options keep DDPInfo's defaults.
			if (exportPageSettings.ContainsKey(layout.URI))
			{
				var settings = exportPageSettings[layout.URI];
				//set the ExportFileOptions, Page Options, ShowSelectionSybology, and PageRange from Export Pane if it is open
				ddpInfo.ExportPageOptions = settings.PageOptions;
				ddpInfo.ShowSelectionSymbology = settings.ShowSelectionSymbology;
				ddpInfo.PageRangeStr = settings.PageRange;
				ddpInfo.ExportFileOptions = settings.FileOptions;
			}

			//1. Determine the pages to export
			int[] pages = new int[0];
			switch (ddpInfo.ExportPageOptions)
			{
				case ExportPageOptions.AllPages:
					pages = layout.MapSeriesPageIDs;
					break;
				case ExportPageOptions.CurrentPage:
					pages = new int[1];
					pages[0] = layout.MapSeries.CurrentPageID;
					break;
				case ExportPageOptions.SelectedIndexFeatures:
					//Find those pages that are selected
					var featureClassName = layout.MapSeries.MapFrameName;
					var layer = layout.FindElement(featureClassName) as MapFrame;
					var ddpMap = layer.Map;
					var indexLayerUri = (layout.MapSeries as CIMSpatialMapSeries).IndexLayerURI;
					var indexLayer = ddpMap.FindLayer(indexLayerUri, true) as FeatureLayer;
					IReadOnlyList<long> objectIds = null;
					// The selection is read on the worker thread and disposed there once its
					// object IDs are copied.
					await QueuedTask.Run(() =>
					{
						var selection = indexLayer.GetSelection();
						if (selection != null)
						{
							objectIds = selection.GetObjectIDs();
							selection.Dispose();
						}

						return;
					});
					if (objectIds != null)
					{
						var selectedPageIDs = new List<int>();
						// An index feature's object ID is matched directly against the map series
						// page IDs.
						foreach (var objectID in objectIds)
						{
							int i;
							for (i = 0; i < layout.MapSeriesPageIDs.Count(); i++)
							{
								if (layout.MapSeriesPageIDs[i] == objectID)
								{
									break;
								}
							}
							if (i < layout.MapSeriesPageIDs.Count())
								selectedPageIDs.Add(layout.MapSeriesPageIDs[i]);
						}
						pages = selectedPageIDs.ToArray();
					}
					break;
				case ExportPageOptions.SelectedTOCPages:
					List<int> list = new List<int>();
					if (layoutView != null)
					{
						var mapSeriesData = (((layoutView.Contents.ContentsViewModel as TOCControlViewModel).LayoutItemVM) as TOCMapSeriesViewModel);
						List<TOCMapSeriesPageViewModel> tocMapSeriesPageSelections = null;
						if (mapSeriesData != null)
						{
							tocMapSeriesPageSelections = mapSeriesData.FlatChildren.Where(c => c.IsSelected).ToList();
							if (tocMapSeriesPageSelections.Count() > 0)
							{
								foreach (TOCMapSeriesPageViewModel tocMapSeriesPageSelection in tocMapSeriesPageSelections)
								{
									list.Add(tocMapSeriesPageSelection.ID);
								}
							}
						}
						pages = list.ToArray();
					}
					break;
				case ExportPageOptions.PageRange:
					var pageRangeIds = new List<int>();
					// Entries are separated by commas and trimmed. For example, "1-3, 5" selects
					// the pages numbered 1, 2, 3 and 5.
					foreach (string strPageRange in ddpInfo.PageRangeStr.Split(','))
					{
						string pageRange = strPageRange.Trim();
						if (pageRange.Contains('-'))
						{
							string[] strSplits = pageRange.Split('-');
							int min, max;
							// Range ends must be integers. Only pages whose page number parses as
							// an integer can fall inside a range.
							if (Int32.TryParse(strSplits[0], out min) && Int32.TryParse(strSplits[1], out max))
							{
								if (min <= max)
								{
									for (int i = min; i <= max; i++)
									{
										for (int j = 0; j < layout.MapSeriesPageNumbers.Count(); j++)
										{
											int pageNumber;
											if (Int32.TryParse(layout.MapSeriesPageNumbers[j], out pageNumber) && i == pageNumber)
											{
												pageRangeIds.Add(layout.MapSeriesPageIDs[j]);
											}
										}
									}
								}
								// A reversed range keeps its order. "5-3" exports pages 5, 4, 3.
								if (min > max)
								{
									for (int i = min; i >= max; i--)
									{
										for (int j = 0; j < layout.MapSeriesPageNumbers.Count(); j++)
										{
											int pageNumber;
											if (Int32.TryParse(layout.MapSeriesPageNumbers[j], out pageNumber) && i == pageNumber)
											{
												pageRangeIds.Add(layout.MapSeriesPageIDs[j]);
											}
										}
									}
								}
							}
						}
						else
						{
							// A single entry is compared as text, so non-numeric page numbers are
							// allowed. Only the first matching page is added.
							for (int j = 0; j < layout.MapSeriesPageNumbers.Count(); j++)
							{
								if (pageRange == layout.MapSeriesPageNumbers[j])
								{
									pageRangeIds.Add(layout.MapSeriesPageIDs[j]);
									break;
								}
							}
						}

					}
					pages = pageRangeIds.ToArray();
					break;
				default:
					pages = layout.MapSeriesPageIDs;
					break;
			}

			// When nothing is selected, the method returns before any dialog or export starts.
			if(pages.Count() == 0)
				return;

			//2. Per the export options or advanced options, get the suffixes of the pages to export
			//Get the suffix for the file names
			var fileNames = GetSuffixes(pages, layout, ddpInfo);

			//Create progress dialog
			var dlg = new ProgressDialog(Resources.ExportProgress, Resources.ExportCanceling, false);
			var cps = new CancelableProgressorSource(dlg);
			cps.Progressor.CancellationToken.Register(_cancelAction);
			// The progressor is stored because UpdateProgressorStatus reads it during ExportPages.
			// It must be set before the export begins.
			_progressor = cps.Progressor;

			//Call Layout.Export on a background thread.
			QueuedTask.Run(() =>
			{
				IReadOnlyList<long> layerIDs = null;
				Map map = null;
				FeatureLayer indexLayer = null;
				// With selection symbology off, the index selection is saved and cleared while
				// exporting. It is restored after the export finishes.
				if (!ddpInfo.ShowSelectionSymbology)
				{
					//Store the selected pages. It's easier to clear selection while exporting and
					//restore selection in the end than to modify the selection symbol.
					var featureClassName = layout.MapSeries.MapFrameName;
					var layer = layout.FindElement(featureClassName) as MapFrame;
					map = layer.Map;
					var indexLayerUri = (layout.MapSeries as CIMSpatialMapSeries).IndexLayerURI;
					indexLayer = map.FindLayer(indexLayerUri, true) as FeatureLayer;
					var selection = indexLayer.GetSelection();
					if (selection.GetCount() > 0)
					{
						layerIDs = selection.GetObjectIDs();
						indexLayer.ClearSelection();
					}
					selection.Dispose();
				}

				// The current page is saved so the layout returns to it after the pages have been
				// shown one by one.
				var currPage = layout.MapSeries.CurrentPageID;
				PrintPages(layout, ddpInfo, baseDir, fileName, extention, exportParams, mapSeriesParams, pages, fileNames, _progressor);
				LayoutsModule.LayoutService.ShowMapSeriesPage(Project.Current.GetID(), layout.URI, currPage);

				//Restore map selection
				if (layerIDs == null)
					return;

				Dictionary<MapMember, List<long>> mapDictionary = new Dictionary<MapMember, List<long>>();
				mapDictionary.Add(indexLayer, layerIDs.ToList());
				map.SetSelection(mapDictionary);
			}, _progressor).ContinueWith(t =>
			{
				_dlg.Hide();
			}, QueuedTask.UIScheduler);
		}

		/// <summary>
		/// Callback for exporting an animation frame.
		/// </summary>
		void IExportEventsCallback.OnAnimationExportFrame(double frameIndex)
		{
		}

		/// <summary>
		/// Update progress bar
		/// </summary>
		/// <param name="pageNum">Page number</param>
		/// <param name="numPages">Number of pages total</param>
		/// <returns>true if the export was canceled</returns>
		bool IExportEventsCallback.UpdateProgressorStatus(int pageNum, int numPages)
		{
			// Returning true stops the export that is in progress.
			if (_progressor.CancellationToken.IsCancellationRequested)
			{
				_progressor.Message = Resources.ExportCanceling;
				_progressor.Status = string.Empty;
				return true;
			}

			var stringPage = numPages == 1 ? Resources.Page : Resources.Pages;
			// pageNum is zero-based. Page 0 of 5 reads "1 of 5 Pages".
			_progressor.Status = string.Join(" ", (pageNum + 1), Resources.Of, numPages, stringPage);
			return false;
		}
		#endregion

		/// <summary>
		/// validate that the pages agree with the list given in the string and that the string is valid per step 3 of the DAR
		/// </summary>
		/// <param name="pageRange">string representing the PageRange in the format: page#(Name),..., page#(Name) where # are the MapSeries PageNumbers</param>
		/// <param name="layout">The layout</param>
		private bool ValidatePageRange(string pageRange, Layout layout)
		{
			if (String.IsNullOrEmpty(pageRange))
			{
				return false;
			}
			int page;
			List<int> pageNumbers = layout.MapSeriesPageIDs.ToList();
			foreach (string startStop in pageRange.Split(','))
			{
				if (startStop.Contains('-'))
				{
					string[] pages = startStop.Split('-');
					foreach (string pg in pages)
					{
						if (!Int32.TryParse(pg, out page))
						{
							return false;
						}
						if (pageNumbers.Exists(pageNum => pageNum == page) == false)
							return false;
					}
				}
				else
				{
					if (!Int32.TryParse(startStop, out page))
					{
						return false;
					}
					if (pageNumbers.Exists(pageNum => pageNum == page) == false)
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// validate that the pages agree with the list given in the string and that the string is valid per step 3 of the DAR
		/// </summary>
		/// <param name="pageNumbers">string representing the PageRange in the format: page#(Name),..., page#(Name) where # are the MapSeries PageNumbers</param>
		/// <param name="layout">The layout</param>
		private bool ValidatePageNumbers(string pageNumbers, Layout layout)
		{
			if (String.IsNullOrEmpty(pageNumbers))
			{
				return false;
			}
			List<string> layoutPageNumbers = layout.MapSeriesPageNumbers.ToList();
			foreach (string startStop in pageNumbers.Split(','))
			{
				string value = startStop.Trim();
				if (value.Contains('-'))
				{
					string[] pages = value.Split('-');
					foreach (string page in pages)
					{
						if (layoutPageNumbers.Exists(pageNum => pageNum == page) == false)
							return false;
					}
				}
				else
				{
					if (layoutPageNumbers.Exists(pageNum => pageNum == value) == false)
						return false;
				}
			}
			return true;
		}

		//Print pages
		internal void PrintPages(Layout layout, DDPInfo ddpInfo, string baseDir, string fileName, string extension,
			AdvancedExportParams exportParams, AdvancedMapSeriesParams mapSeriesParams, int[] pages, List<string> fileNames,
			CancelableProgressor progressor)
		{
			var format = new PDFFormat();
			//advanced export options params
			format.DoCompressVectorGraphics = exportParams.bCompressDocContent;
			format.ImageCompression = exportParams.imageCompression;
			format.LayersAndAttributes = exportParams.layersAndAttributes;
			format.HasGeoRefInfo = exportParams.bIncludeGeoInfo;
			if (!string.IsNullOrEmpty(exportParams.strPassword))
			{
				format.Password = exportParams.strPassword;
			}

			// The raster downsample ratio is used directly as the ImageQuality value.
			format.ImageQuality = (ImageQuality)(int)(exportParams.sRasterDownsampleRatio);

			format.Resolution = mapSeriesParams.resolution;
			format.DoClipToGraphicExtent = mapSeriesParams.clipToGraphicsExtent;
			format.DoEmbedFonts = mapSeriesParams.embedFonts;

			// A single file holds every page. Any other file option produces one file per page.
			if (ddpInfo.ExportFileOptions == ExportFileOptions.SingleFile)
			{
				// The base name is made unique before the extension is added.
				fileName = LayoutUtil.GetUniqueFileName(fileName);
				var newFileName = string.Join("", fileName, extension);
				try
				{
					format.OutputFileName = Path.Combine(baseDir, newFileName);
					// If the path is invalid, the method returns silently and nothing is exported.
					format.ValidateOutputFilePath();
				}
				catch (Exception)
				{
					return;
				}

				var stringPage = pages.Count() == 1 ? Resources.Page : Resources.Pages;
				progressor.Message = string.Join(" ", Resources.ExportingMapSeries, newFileName);
				progressor.Status = string.Join(" ", 1, Resources.Of, pages.Count(), stringPage);

				Tuple<ExportParameters, AdvancedExportFormat> formatOut = ArcGIS.Desktop.Internal.Mapping.Utilities.PopulateExportParameters(format);

				// tell layout that printing or exporting started
				layout.IsExporting = true;

				LayoutsModule.LayoutService.ExportPages(Project.Current.GetID(), layout.URI, pages,
					formatOut.Item2, formatOut.Item1, this);

				// tell layout that printing or exporting ended
				layout.IsExporting = false;

				LayoutsModule.LayoutService.ShowMapSeriesPage(Project.Current.GetID(), layout.URI,
					layout.MapSeries.CurrentPageID);
			}
			else
			{
				//ExportFileOptions.SeparateFile
				var hashSet = new HashSet<string>();
				for (int i = 0; i < pages.Count(); i++)
				{
					// Cancellation is checked before each page. Files already written are kept.
					if (progressor.CancellationToken.IsCancellationRequested)
					{
						progressor.Message = Resources.ExportCanceling;
						progressor.Status = string.Empty;
						return;
					}
					//Start the page and export the page
					LayoutsModule.LayoutService.ShowMapSeriesPage(Project.Current.GetID(), layout.URI, pages[i]);
					// fileNames must match pages index for index. For base "Atlas" and suffix "3",
					// the result is "Atlas_3" plus the extension.
					var newFileName = string.Join("", fileName, "_", fileNames[i]);
					newFileName = LayoutUtil.GetUniqueFileName(newFileName, hashSet);
					newFileName = string.Join("", newFileName, extension);

					try
					{
						format.OutputFileName = Path.Combine(baseDir, newFileName);
						format.ValidateOutputFilePath();
					}
					catch (Exception)
					{
						// An invalid path stops the loop. Earlier pages stay exported.
						break;
					}

					var stringPage = pages.Count() == 1 ? Resources.Page : Resources.Pages;
					progressor.Message = string.Join(" ", Resources.ExportingMapSeries, newFileName);
					progressor.Status = string.Join(" ", i + 1, Resources.Of, pages.Count(), stringPage);

					layout.Export(format);
				}
			}
		}

		/// <summary>
		/// Single-file output yields one empty suffix. Otherwise there is one page name or page
		/// number per page ID, and unknown IDs are skipped.
		/// </summary>
		internal List<string> GetSuffixes(int[] pages, Layout layout, DDPInfo ddpInfo)
		{
			List<string> suffixList = new List<string>();
			switch (ddpInfo.ExportFileOptions)
			{
				case ExportFileOptions.SingleFile:
					suffixList.Add(string.Empty);
					break;
				case ExportFileOptions.SeparateFileIncludeName:
					foreach (int pageID in pages)
					{
						int i = -1;
						for (int j = 0; j < layout.MapSeriesPageIDs.Count(); j++)
						{
							if (layout.MapSeriesPageIDs[j] == pageID)
							{
								i = j;
								break;
							}
						}
						if (i != -1)
						{
							suffixList.Add(layout.MapSeriesPageNames[i]);
						}
					}
					break;
				case ExportFileOptions.SeparateFile:
					//Iterate through the pages to deteremine file suffixes
					foreach (int pageID in pages)
					{
						int i = -1;
						for (int j = 0; j < layout.MapSeriesPageIDs.Count(); j++)
						{
							if (layout.MapSeriesPageIDs[j] == pageID)
							{
								i = j;
								break;
							}
						}
						if (i != -1)
						{
							suffixList.Add(layout.MapSeriesPageNumbers[i]);
						}
					}
					break;
			}
			return suffixList;
		}
	}
}
