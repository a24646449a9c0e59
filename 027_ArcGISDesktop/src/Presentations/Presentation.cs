/*
 * Keeps one presentation's CIM definition and its ordered page list in memory, loaded from the
 * presentation service by Open or Reload and guarded by PageAccessLock. Open must finish and set
 * Initialized before LoadPageGraphics can attach the page graphics map, and IsValid needs both
 * before most edits run. Public edits run on the worker thread and pass operations to an operation
 * manager. Service callbacks through OnPresentationChanged then update the definition, rebuild the
 * page list and per-page graphics layers in SyncPageList, and publish events. Thumbnails load
 * after the page graphics and are written back when the project saves.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Xml;
using static ArcGIS.Desktop.Internal.Presentations.PresentationUtils;
using PresentationUtils = ArcGIS.Desktop.Internal.Presentations.PresentationUtils;
using InternalPresentationEvent = ArcGIS.Desktop.Internal.Presentations.InternalPresentationEvent;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;
using ServiceManager = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager;

namespace ArcGIS.Desktop.Presentations
{
	public partial class Presentation : ViewModelBase, ServiceContracts.IPresentationCallback, ILayout
	{
		//The shortest side of page size.
		internal double ShortSide { get; private set; } = 5.625;

		//The data extent of the overlay elements.
		internal ArcGIS.Core.Geometry.Envelope OverlayExtent { get; private set; }
		internal bool OnlyShowOpenViews { get; set; } = false;
		/// <summary>
		/// Assigned by LoadPageGraphics and reset to null by the first Open. While it is null,
		/// IsValid is false and the page insert, delete and copy paths return early.
		/// </summary>
		internal ArcGIS.Desktop.Mapping.Map PageGraphicsMap { get; private set; } = null;
		/// <summary>
		/// Rebuilt lazily: when the cache is null or reports IsValid false, the getter calls
		/// CreateAspectRatio and stores the result. Setting null, as OnPageSettingsUpdated does,
		/// therefore forces a fresh value on the next read.
		/// </summary>
		internal ArcGIS.Desktop.Internal.Presentations.AspectRatio AspectRatio
		{
			get
			{
				if (!(_aspectRatio?.IsValid == true))
					_aspectRatio = CreateAspectRatio();

				return _aspectRatio;
			}
			set => _aspectRatio = value;
		}
		internal PageCoordinateSystem CoordinateSystem => _pageCoordinateSystem;
		internal CIMPage PageSettings => Definition?.PageSettings;
		internal Internal.Mapping.WKSEnvelope LocalExtent => CoordinateSystem.LocalExtent;
		internal Internal.Mapping.WKSEnvelope PageExtent => CoordinateSystem.PageExtent;
		/// <summary>
		/// Same box as PageExtent with every coordinate multiplied by the coordinate system's
		/// UnitScaling; for example XMax 10 with a scaling of 2.54 gives 25.4.
		/// </summary>
		internal Internal.Mapping.WKSEnvelope VirtualPageExtent
		{
			get
			{
				var pe = PageExtent;
				var scaling = CoordinateSystem.UnitScaling;
				return new Internal.Mapping.WKSEnvelope
				{
					XMin = pe.XMin * scaling,
					XMax = pe.XMax * scaling,
					YMin = pe.YMin * scaling,
					YMax = pe.YMax * scaling
				};
			}
		}
		/// <summary>
		/// Falls back to factory code 109008 when the definition, its page settings or their units
		/// are missing; ILayout.DisplayUnit applies the same fallback.
		/// </summary>
		internal int PageUnitID => PageSettings?.Units?.FactoryCode ?? 109008;
		internal ColorModel ColorModel => Definition?.ColorModel ?? default(ColorModel);
		internal string RGBColorProfile => Definition?.RGBColorProfile ?? string.Empty;
		internal string CMYKColorProfile => Definition?.CMYKColorProfile ?? string.Empty;
		/// <summary>
		/// Both flags scan a fresh snapshot from GetAllPages on every read, so each read copies the
		/// page list once.
		/// </summary>
		internal bool HasBrokenSources => this.GetAllPages().Where(page => page.IsBrokenDataSource).Any();
		internal bool HasVisiblePages => this.GetAllPages().Where(page => page?.Definition?.Visibility == true).Any();
		internal bool Initialized { get; private set; } = false;
		internal CIMPresentation Definition { get; private set; }
		/// <summary>
		/// Gate used by most public members: the definition is loaded, Open has completed, a URI is
		/// set, the page graphics map exists with an operation manager, and a project is open. If
		/// any of these is missing, the getters return null and the setters return without doing
		/// anything.
		/// </summary>
		internal bool IsValid => (Definition != null && Initialized && !String.IsNullOrEmpty(URI) &&
			PageGraphicsMap?.OperationManager != null && ArcGIS.Desktop.Core.Project.Current != null);

		/// <summary>
		/// The URI of the presentation.
		/// </summary>
		public string URI { get; private set; } = String.Empty;
		public string Name => (Definition as CIMDefinition)?.Name;
		public ArcGIS.Desktop.Framework.OperationManager OperationManager => PageGraphicsMap?.OperationManager;
		public int ProjectID => _projectID;
		public int PageCount
		{
			get
			{
				// Read under PageAccessLock so the count reflects a consistent list while
				// SyncPageList clears and refills it.
				lock (PageAccessLock)
				{
					return _pages.Count;
				}
			}
		}
		/// <summary>
		/// Page order here is presentation order, and the indices used by GetPage, GetPages and
		/// InsertPage refer to it. SyncPageList replaces its whole contents.
		/// </summary>
		private List<PresentationPage> _pages = new List<PresentationPage>();
		private int _projectID = -1;

		private object PageAccessLock { get; set; } = new object();

		/// <summary>
		/// URIs of the graphics layers that hold page elements. LoadPageGraphics fills it from the
		/// service's reply, SyncPageList rebuilds it from each page's ElementContainer, and
		/// IsContainer answers lookups against it.
		/// </summary>
		private HashSet<string> _pageContainerURIs = new HashSet<string>();

		#region IPresentation / IPresentationPane

		/// <summary>
		/// Gets the pages of the presentation.
		/// </summary>
		/// <returns>the collection of pages.</returns>
		public IEnumerable<PresentationPage> GetAllPages()
		{
			// This returns a copy taken under the lock, so callers can enumerate it while
			// SyncPageList replaces the contents.
			lock (PageAccessLock)
			{
				return _pages.ToList();
			}
		}

		/// <summary>
		/// Gets the page from the specified index.
		/// </summary>
		/// <param name="pageIndex">the page index.</param>
		/// <returns>The page instance if succeeded.
		/// Returns null if failed with error.</returns>
		public PresentationPage GetPage(int pageIndex)
		{
			// Out-of-range indices give null instead of throwing: with three pages, -1 and 3 both
			// return null, while 2 returns the last page.
			if (pageIndex < 0)
				return null;

			lock (PageAccessLock)
			{
				if (pageIndex > (_pages.Count - 1))
					return null;
				else
					return _pages[pageIndex];
			}
		}

		/// <summary>
		/// Sets the specified name to the presentation.
		/// </summary>
		/// <param name="name">The name.</param>
		public void SetName(string name)
		{
			// Renaming runs on the core module's operation manager rather than the page graphics
			// map's, and unlike the other edits it does not require IsValid.
			EnsureWorkerThread();

			string oldName = Name;
			string operationName = string.Format(PresentationRes.Rename, name);

			try
			{
				var operation = new RenamePresentationOperation(operationName, URI, oldName, name);
				PresentationsModule.InternalCoreModule.OperationManager.Do(operation);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Gets the presentation definition.
		/// </summary>
		/// <returns>the presentation definition, or null if failed with error.</returns>
		public CIMPresentation GetDefinition()
		{
			// Queries the stored CIM object by URI on each call rather than handing out the cached
			// Definition; a result that is not a CIMPresentation gives null.
			if (!IsValid)
				return null;

			return QueryCIMObject(URI) as CIMPresentation;
		}

		/// <summary>
		/// Sets the specified presentation definition.
		/// </summary>
		/// <param name="cimPresentation">the presentation definition</param>
		public void SetDefinition(CIMPresentation cimPresentation)
		{
			if (cimPresentation == null || !IsValid)
				return;

			EnsureWorkerThread();
			try
			{
				string operationName = string.Format(PresentationRes.PresentationOpFmt, PresentationRes.Update, Name);
				// The current and the requested definitions are both serialized, so the operation
				// carries the before and after states. It runs on the page graphics map's
				// operation manager.
				string oldPresentationXml = XmlUtil.ToXml(Definition);
				string newPresentationXml = XmlUtil.ToXml(cimPresentation);

				var operation = new SetDefinitionOperation(operationName, URI, PageGraphicsMap.URI, oldPresentationXml, newPresentationXml);
				OperationManager.Do(operation);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Gets the settings of the document that contains the presentation.
		/// </summary>
		/// <returns>the settings of the document that contains the presentation, or null if failed with error</returns>
		public CIMPage GetPageSettings()
		{
			if (!IsValid)
				return null;

			return GetDefinition()?.PageSettings;
		}

		/// <summary>
		/// Sets the settings of the document that contains the presentation.
		/// </summary>
		/// <param name="pageSettings">the settings of the document</param>
		public void SetPageSettings(CIMPage pageSettings)
		{
			if (pageSettings == null || !IsValid)
				return;

			EnsureWorkerThread();
			try
			{
				string opName = PresentationRes.UpdatePageSettings;
				string graphicsMapURI = PageGraphicsMap.URI;
				// The old value comes from the cached Definition rather than from GetPageSettings,
				// and both values are serialized with SerializeCartoXObject rather than ToXml.
				string oldPageSettingsXml = XmlUtil.SerializeCartoXObject(PageSettings);
				string newPageSettingsXml = XmlUtil.SerializeCartoXObject(pageSettings);
				string oldAspectRatioXml = XmlUtil.SerializeCartoXObject(Definition.AspectRatio);
				string newAspectRatioXml = XmlUtil.SerializeCartoXObject(Definition.AspectRatio);

				var operation = new ChangePageSettingsOperation(opName, URI, graphicsMapURI, oldPageSettingsXml, newPageSettingsXml,
					oldAspectRatioXml, newAspectRatioXml, double.NaN);
				OperationManager.Do(operation);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Opens PRESENTATION_PROPERTIES dialog.
		/// </summary>
		public void ShowProperties()
		{
			// Opens the presentation property sheet on its general page, passing this presentation
			// to PropertySheet.ShowDialog.
			ShowProperties("esri_presentations_propertySheet", "esri_presentations_presentationGeneralPage");
		}

		/// <summary>
		/// Saves the presentation to .prsx file at the specified path.
		/// </summary>
		/// <param name="fullPathToPrsxFile">the full path of .prsx file</param>
		/// <param name="overwrite">the boolean value indicating whether or not to overwrite existing
		/// file when saving the presentation</param>
		public void SaveAsFile(string fullPathToPrsxFile, bool overwrite)
		{
			// An empty path throws even when the presentation is not valid, because this check
			// comes before IsValid.
			if (string.IsNullOrEmpty(fullPathToPrsxFile))
				throw new ArgumentNullException("fullPathToPrsxFile");

			if (!IsValid)
				return;

			EnsureWorkerThread();

			// The existence test forces a .prsx extension, so a request for deck.xml checks
			// whether deck.prsx exists. If that file exists and overwrite is false, the method
			// returns without saving and without reporting it.
			if (File.Exists(Path.ChangeExtension(fullPathToPrsxFile, ".prsx"))
				&& !overwrite)
				return;

			try
			{
				PresentationHelper.SaveAsFile(URI, fullPathToPrsxFile);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Sets the aspect ratio from the specified width and height of page.
		/// </summary>
		/// <param name="width">the width of page.</param>
		/// <param name="height">the height of page.</param>
		public void SetAspectRatio(int width, int height)
		{
			if (width <= 0 || height <= 0)
				return;

			if (!IsValid)
				return;

			EnsureWorkerThread();

			try
			{
				// The new ratio is built as a preset item from the given integers. The operation
				// also receives the current AspectRatio, which the getter may rebuild, and
				// ShortSide.
				var newRatio = new AspectRatio(AspectRatio.AspectRatioItemType.PresetValue)
				{
					Height = height,
					Width = width,
				};

				var opName = PresentationRes.UpdateAspectRatio;

				var operation = new ChangeAspectRatioOperation(opName, URI, PageGraphicsMap.URI, AspectRatio, newRatio, ShortSide);
				OperationManager.Do(operation);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Gets the aspect ratio.
		/// </summary>
		/// <returns>the width and the height of the aspect ratio.</returns>
		public (int width, int height) GetAspectRatio()
		{
			// Width and height are cast to int, which drops any fraction; a stored 14.9 is
			// reported as 14.
			return ((int)AspectRatio.Width, (int)AspectRatio.Height);
		}

		/// <summary>
		/// Adds a blank page.
		/// </summary>
		/// <param name="templateType">the template type for new page</param>
		/// <param name="insertIndex">the zero-based index at for the page to add</param>
		public PresentationPage AddBlankPage(BlankPageTemplateType templateType, int insertIndex)
		{
			EnsureWorkerThread();

			// A template action is created only for templates other than None; InsertPage passes
			// it into the insert operation.
			var onPagesInserted = templateType == BlankPageTemplateType.None ?
				null : PresentationUtils.SetBlankPageTemplateAction(templateType);

			var def = new CIMPresentationPage();
			return InsertPage(def, insertIndex, onPagesInserted);
		}

		/// <summary>
		/// Adds an image page.
		/// </summary>
		public ImagePresentationPage AddImagePage(string imageURI, int insertIndex)
		{
			EnsureWorkerThread();

			if (string.IsNullOrEmpty(imageURI) || !File.Exists(imageURI))
				return null;

			// Check if the image can be loaded and decoded.
			(string compressedPath, bool compressed) =
				PresentationUtils.CompressLocalImage(imageURI, double.MaxValue);
			// An empty or missing compressed path means the image could not be processed, so no
			// page is added. InsertPage repeats this compression and stores the compressed file as
			// the page's ImageURI.
			if (string.IsNullOrEmpty(compressedPath) || !File.Exists(compressedPath))
				return null;

			var def = new CIMImagePresentationPage();
			def.SourceURL = imageURI;

			return InsertPage(def, insertIndex) as ImagePresentationPage;
		}

		/// <summary>
		/// Adds a video page.
		/// </summary>
		public VideoPresentationPage AddVideoPage(string videoURI, int insertIndex)
		{
			EnsureWorkerThread();

			if (string.IsNullOrEmpty(videoURI) || !File.Exists(videoURI))
				return null;

			// CIM video presentation page.
			var def = new CIMVideoPresentationPage();
			def.VideoSource = new CIMVideoDataConnection();
			def.VideoSource.URI = videoURI;

			return InsertPage(def, insertIndex) as VideoPresentationPage;
		}

		/// <summary>
		/// Adds a map page created from the map of a map view.
		/// </summary>
		public MapPresentationPage AddMapPage(ArcGIS.Desktop.Mapping.MapView mapView, int insertIndex)
		{
			EnsureWorkerThread();

			if (mapView?.Map == null)
				return null;

			// The internal map view goes into the map item together with the map's project item; a
			// map that has no project item yields null and no page.
			var mapViewInternal = Internal.Mapping.PresentationUtils.FromMapView(mapView);
			var mapPrj = PresentationsModule.Mapping.GetProjectItemForMap(mapView.Map);
			if (mapPrj == null)
				return null;

			var mapItem = new PresentationMapItem(mapPrj, mapViewInternal);
			mapItem.Map = mapView.Map;

			var def = PresentationUtils.CreateMapPage(this, mapItem);
			if (def == null)
				return null;

			return InsertPage(def, insertIndex) as MapPresentationPage;
		}

		/// <summary>
		/// Adds a map page created from the specified map.
		/// </summary>
		public MapPresentationPage AddMapPage(ArcGIS.Desktop.Mapping.Map map, int insertIndex)
		{
			EnsureWorkerThread();

			if (map == null)
				return null;

			var mapPrj = PresentationsModule.Mapping.GetProjectItemForMap(map);
			if (mapPrj == null)
				return null;

			// The cast on null selects the constructor overload that takes an internal map view,
			// here with no view.
			var mapItem = new PresentationMapItem(mapPrj, (MapViewInternal)null);
			mapItem.Map = map;

			var def = PresentationUtils.CreateMapPage(this, mapItem);
			if (def == null)
				return null;

			return InsertPage(def, insertIndex) as MapPresentationPage;
		}

		/// <summary>
		/// Adds a map page created from the map of the specified bookmark.
		/// </summary>
		public MapPresentationPage AddMapPage(Bookmark bookmark, int insertIndex)
		{
			EnsureWorkerThread();

			// A null bookmark or one without a map URI yields null, because the null-conditional
			// access makes the whole test empty.
			if (string.IsNullOrEmpty(bookmark?.MapURI))
				return null;

			var mapItem = new PresentationMapItem(bookmark);
			var def = PresentationUtils.CreateMapPage(this, mapItem);
			if (def == null)
				return null;

			return InsertPage(def, insertIndex) as MapPresentationPage;
		}

		/// <summary>
		/// Deletes the page at the specified index.
		/// </summary>
		/// <param name="pageIndex">the zero-based index of the page to delete.</param>
		public void DeletePage(int pageIndex) => DeletePages(new int[] { pageIndex });

		/// <summary>
		/// Deletes the specified page.
		/// </summary>
		/// <param name="page">the page to delete.</param>
		public void DeletePage(PresentationPage page)
		{
			DeletePages(new PresentationPage[] { page });
		}

		/// <summary>
		/// Deletes the pages at the specified indices.
		/// </summary>
		/// <param name="pageIndices">the collection of zero-based indices.</param>
		public void DeletePages(IEnumerable<int> pageIndices)
		{
			// Returns early when nothing is requested or no graphics map is loaded. GetPages drops
			// out-of-range indices, so with three pages the indices 0 and 7 delete only the first
			// page.
			if (!pageIndices.Any() || PageGraphicsMap?.OperationManager == null)
				return;

			var pages = GetPages(pageIndices);
			if (!pages.Any())
				return;

			DeletePages(pages);
		}

		/// <summary>
		/// Deletes the specified pages.
		/// </summary>
		/// <param name="pages">the collection of pages to delete.</param>
		public void DeletePages(IEnumerable<PresentationPage> pages)
		{
			EnsureWorkerThread();

			// Pages are matched to this presentation by URI, and those not in it are dropped. The
			// count in the operation name is taken after this filter, so two found out of three
			// requested gives a count of 2.
			pages = ContainsPages(pages);
			if (!pages.Any() || PageGraphicsMap?.OperationManager == null)
				return;

			var opName = (string.Format(PresentationRes.RemovePagesFmt, pages.Count()));
			var operation = PresentationOperationFactory.CreateRemovePagesOperation(URI, PageGraphicsMap, opName, pages);

			PageGraphicsMap.OperationManager.Do(operation);
		}

		/// <summary>
		/// Copies the pages at the specified indices to the position at specified page index.
		/// </summary>
		/// <param name="pageIndices">the collection of zero-based indices.</param>
		/// <param name="insertIndex">the zero-based index at which the copied pages are pasted.</param>
		public void CopyPages(IEnumerable<int> pageIndices, int insertIndex)
		{
			// Uses the same early exits and index filtering as DeletePages; if filtering leaves
			// nothing, nothing is copied.
			if (!pageIndices.Any() || PageGraphicsMap?.OperationManager == null)
				return;

			var pages = GetPages(pageIndices);
			if (!pages.Any())
				return;

			CopyPages(pages, insertIndex);
		}

		/// <summary>
		/// Copies the pages to the position at specified page index.
		/// </summary>
		/// <param name="pages">the collection of pages to copy.</param>
		/// <param name="insertIndex">the zero-based index at which the copied pages are pasted.</param>
		public void CopyPages(IEnumerable<PresentationPage> pages, int insertIndex)
		{
			EnsureWorkerThread();

			if (!pages.Any() || PageGraphicsMap?.OperationManager == null)
				return;

			string presURI = URI;
			// -1 marks that no project is open; this, or an empty URI, stops the copy before any
			// operation is created.
			int projID = Project.Current?.GetID() ?? -1;
			if (projID < 0 || String.IsNullOrEmpty(presURI))
				return;

			var defs = pages.Select(item => item.Definition).ToArray();
			if (!defs.Any())
				return;

			var operation = PresentationOperationFactory.CreateInsertPagesOperation(
				projID, this, PresentationRes.PastePages, defs, insertIndex);

			PageGraphicsMap.OperationManager.Do(operation);
		}
		#endregion

		#region IPresentationExport
		/// <summary>
		/// Exports to the specified format.
		/// </summary>
		/// <param name="exportFormat">the export format.</param>
		/// <param name="options">the advanced options.</param>
		public void Export(ExportFormat exportFormat, PresentationExportOptions options)
		{
			// The checks run in a fixed order: worker thread, IsValid, then the output path, which
			// throws a plain Exception when invalid. A missing project returns silently.
			EnsureWorkerThread();

			if (!IsValid)
				return;

			if (!exportFormat.ValidateOutputFilePath())
				throw new Exception("Invalid File Path");

			var projID = ArcGIS.Desktop.Core.Project.Current?.GetID() ?? -1;
			if (projID < 0)
				return;

			var exportInput = CreateExportParams(exportFormat, URI);
			var oldExportParam = exportInput.PresentationExportParams;
			// FrameRange and the raw value -1 are both treated as all pages. The caller's options
			// object is changed in place, so it reads AllPages after the call.
			if (options.PageRangeOption == ExportPageOptions.FrameRange ||
				(int)options.PageRangeOption == -1)
				options.PageRangeOption = ExportPageOptions.AllPages;
			oldExportParam.PageRangeOption = options.PageRangeOption;
			oldExportParam.SelectedPageRanges = options.CustomPages;
			exportInput.PresentationExportParams = oldExportParam;

			var service = PresentationsModule.PresentationService;
			var export = exportInput.ExportParameters;
			var param = exportInput.PresentationExportParams;
			// The feedback starts as failed and is set to success only after ExportPages returns.
			// On an exception, the exception is recorded on it and rethrown to the caller.
			exportInput.ExportFeedback = new ServiceContracts.PresentationExportFeedback();
			exportInput.ExportFeedback.Success = false;
			try
			{
				ulong exportSession = service.CreateExportSessionID();
				service.ExportPages(projID, ref export, ref param, null, exportSession);

				exportInput.ExportFeedback.Success = true;
			}
			catch (Exception ex)
			{
				exportInput.ExportFeedback.Exception = ex;
				throw;
			}
		}
		#endregion

		#region IItemInfo
		/// <summary>
		/// Gets the XML string of metadata associated with the presentation.
		/// </summary>
		/// <returns>the metadata with xml format.</returns>
		public string GetMetadata()
		{
			EnsureWorkerThread();

			// Metadata is keyed by the project ID, this URI and the item type string
			// cim_presentation. SetMetadata and GetCanEditMetadata use the same type string and
			// URI.
			string itemType = "cim_presentation";

			return ServiceManager.Find<ArcGIS.Desktop.Internal.DesktopService.IItemInfoService>()
				.GetMetadata(ArcGIS.Desktop.Internal.Core.InternalProjectExtensions.GetID(Project.Current), URI, itemType).xml;
		}

		/// <summary>
		/// Sets the metadata to the presentation.
		/// </summary>
		/// <param name="metadataXml">the metadata with xml format.</param>
		public void SetMetadata(string metadataXml)
		{
			// GetCanEditMetadata calls EnsureWorkerThread, so this method also has to run on the
			// worker thread. A non-editable item throws InvalidOperationException.
			if (!GetCanEditMetadata())
				throw new InvalidOperationException("Metadata cannot be edited");

			// Parsing first makes malformed XML throw an XmlException before anything is written.
			// The raw string, not the parsed document, is what gets stored.
			var xDocument = new XmlDocument();
			xDocument.LoadXml(metadataXml);

			string itemType = "cim_presentation";

			ServiceManager.Find<ArcGIS.Desktop.Internal.DesktopService.IItemInfoService>()
				.PutMetadata(ArcGIS.Desktop.Internal.Core.InternalProjectExtensions.GetID(Project.Current),
				URI, itemType, string.Empty, metadataXml);
		}

		/// <summary>
		/// Gets the flag indicating whether or not the metadata of the presentation could be edited.
		/// </summary>
		/// <returns>True if the metadata of the presentation could be edited, otherwise False.</returns>
		public bool GetCanEditMetadata()
		{
			EnsureWorkerThread();

			string itemType = "cim_presentation";

			return ItemInfoHelper.GetCanEditMetadata(new ESRI.ArcGIS.ItemIndex.ItemInfoValue()
			{
				typeID = itemType,
				catalogPath = URI
			});
		}
		#endregion

		#region ILayout
		string ILayout.RGBColorProfile => RGBColorProfile;
		string ILayout.CMYKColorProfile => CMYKColorProfile;
		ColorModel ILayout.ColorModel => ColorModel;
		CIMPage ILayout.Page => PageSettings;
		ArcGIS.Desktop.Core.DisplayUnit ILayout.DisplayUnit => DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(
			PageSettings?.Units?.FactoryCode ?? 109008, Internal.Core.DisplayUnitType.Page);

		/// <summary>
		/// A null page returns a completed task. The active operation manager and the graphics map
		/// URI are read on the calling thread; serializing the old and new settings and running the
		/// operation happen inside QueuedTask.Run.
		/// </summary>
		Task ILayout.SetPageAsync(CIMPage page, ServiceContracts.PageUpdateHint hint,
			bool resizeElements, Progressor progressor)
		{
			if (page == null)
				return Task.CompletedTask;

			var opManger = PresentationsModule.ActiveOperationManager;
			string graphicsMapURI = PageGraphicsMap.URI;

			return QueuedTask.Run(() =>
			{
				var newPageSettings = page;

				string oldPageSettingsXml = XmlUtil.SerializeCartoXObject(PageSettings);
				string newPageSettingsXml = XmlUtil.SerializeCartoXObject(newPageSettings);
				string oldAspectRatioXml = XmlUtil.SerializeCartoXObject(Definition.AspectRatio);
				string newAspectRatioXml = XmlUtil.SerializeCartoXObject(Definition.AspectRatio);

				var opName = PresentationRes.UpdatePageSettings;
				var operation = new ChangePageSettingsOperation(opName, URI, graphicsMapURI, oldPageSettingsXml,
					newPageSettingsXml, oldAspectRatioXml, newAspectRatioXml, double.NaN);

				return opManger.DoAsync(operation);
			});
		}
		#endregion

		/// <summary>
		/// A new instance has no URI, no definition and Initialized set to false until Open runs.
		/// </summary>
		internal Presentation()
		{
		}


		private ArcGIS.Desktop.Internal.Presentations.AspectRatio _aspectRatio;
		/// <summary>
		/// Assigned only by OnPageSettingsUpdated; CoordinateSystem, LocalExtent, PageExtent and
		/// the page size used for ShortSide all read from it.
		/// </summary>
		private PageCoordinateSystem _pageCoordinateSystem;

		internal Task SetColorManagementPropertiesAsync(ColorModel colorModel,
			string rgbColorProfile, string cmkyColorProfile)
		{
			if (ColorModel == colorModel &&
				RGBColorProfile == rgbColorProfile &&
				CMYKColorProfile == cmkyColorProfile)
				return Task.FromResult(0);

			var opName = PresentationRes.UpdateColorManagement;

			// The new values are passed first and the current values second, so the operation
			// holds both states.
			var operation = new UpdateColorManagementOperation(opName, URI,
				 colorModel, rgbColorProfile, cmkyColorProfile, ColorModel, RGBColorProfile, CMYKColorProfile);

			return PresentationsModule.ActiveOperationManager.DoAsync(operation);
		}

		/// <summary>
		/// Runs at most once per loaded presentation: it returns when no project is open, when Open
		/// has not completed, or when a graphics map is already set.
		/// </summary>
		internal void LoadPageGraphics()
		{
			EnsureWorkerThread();
			if (Project.Current == null || PageGraphicsMap != null || !Initialized)
				return;

			try
			{
				var projID = Project.Current.GetID();
				var prjDirty = Project.Current.IsDirty;
				var svc = PresentationsModule.PresentationService;
				
				// The reply holds the graphics map URI at index 0 and the page container URIs
				// after it; for example [m, c1, c2] sets map m and the containers {c1, c2}.
				var results = svc.CreatePageGraphicsMap(projID, URI);
				string mapURI = results[0];
				_pageContainerURIs.Clear();
				for (int i = 1; i < results.Length; i++)
				{
					_pageContainerURIs.Add(results[i]);
				}

				// The map is looked up by the URI from the reply, and GetErrorMessage then
				// supplies text for its presentation limit error codes.
				PageGraphicsMap = PresentationsModule.Mapping.GetMap(mapURI);
				// Add handling of error message. 
				(PageGraphicsMap as IInternalMap).CustomErrorMessageProvider = GetErrorMessage;

				var presPages = GetAllPages().ToArray();
				if (null != presPages && presPages.Any())
				{
					foreach (var presPage in presPages)
					{
						// Pages without element storage get a new storage URI before their
						// graphics layers are built.
						if (string.IsNullOrEmpty(presPage.Definition.ElementStorageURI))
							presPage.Definition.ElementStorageURI = svc.CreateElementStorageURI(projID);
					}

					// ensure the graphics layer structure.
					SyncPageList(URI, presPages, presPages.Select(page => page.URI).ToArray(),
						fireEvent: false);

					// The SyncPageList call above passes the current pages with their own URIs, so
					// it adds and removes nothing. It only builds or matches each page's graphics
					// layer, and it publishes no reset event. Thumbnails then load in the
					// background.
					LoadThumbnails();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// A map page is broken when the project has no maps, its map URI is empty, or no project
		/// map has that path. A video page is broken when its path is empty or the file is missing.
		/// All other page types are marked not broken.
		/// </summary>
		internal void CheckBrokenDataSources()
		{
			if (ArcGIS.Desktop.Core.Project.Current == null)
				return;

			var pages = GetAllPages().ToList();
			if (!pages.Any())
				return;

			var maps = Project.Current.GetMaps()?.ToList() ?? new List<MapProjectItem>();

			var mapURIs = maps.Select(item => item.Path).ToHashSet();

			var fdPages = new List<PresentationPage>();
			foreach (var page in pages)
			{
				var mapPage = page as MapPresentationPage;
				var videoPage = page as VideoPresentationPage;

				bool broken = false;

				if (mapPage != null)
				{
					if (!maps.Any() || string.IsNullOrEmpty(mapPage.MapURI) ||
					     !mapURIs.Contains(mapPage.MapURI))
					    broken = true;
				}
				if (videoPage != null)
				{
					if (string.IsNullOrEmpty(videoPage.VideoURI) || !File.Exists(videoPage.VideoURI))
						broken = true;
				}

				// Only pages whose flag changed go into the event, but the event is published even
				// when that list is empty. For example, a map page whose map was added back flips
				// from broken to not broken and is listed.
				if (page.IsBrokenDataSource != broken)
					fdPages.Add(page);

				page.IsBrokenDataSource = broken;
			}

			// Inform UI.
			InternalPresentationEvent.Publish(new PresentationBrokenSourcesEventArgs()
			{
				URI = URI,
				Pages = fdPages.ToArray()
			});
		}

		/// <summary>
		/// Returns the live settings when present. Otherwise it returns a new CIMPage sized from
		/// the coordinate system, which is not stored in the definition.
		/// </summary>
		internal CIMPage GetOrCreatePageSettings()
		{
			if (PageSettings != null)
				return PageSettings;

			var cimPage = new CIMPage();
			cimPage.Width = CoordinateSystem.PageWidth;
			cimPage.Height = CoordinateSystem.PageHeight;
			return cimPage;
		}

		/// <summary>
		/// Re-reads the definition and every page from the service and replaces all page objects
		/// with new ones.
		/// </summary>
		internal void Reload(bool clearOperations = true)
		{
			EnsureWorkerThread();
			if (ArcGIS.Desktop.Core.Project.Current == null || !Initialized ||
				String.IsNullOrEmpty(URI))
				return;

			var opManager = PageGraphicsMap?.OperationManager;
			// With clearOperations true, every undo and redo entry of the page graphics map is
			// removed. The DefinitionUpdated callback passes false to keep that history.
			if (clearOperations && opManager != null)
			{
				var undoOps = opManager.FindUndoOperations(op => op != null);
				var redoOps = opManager.FindRedoOperations(op => op != null);
				undoOps.ForEach(op => opManager.RemoveUndoOperation(op));
				redoOps.ForEach(op => opManager.RemoveRedoOperation(op));
			}

			int prjID = ArcGIS.Desktop.Core.Project.Current.GetID();
			var svc = PresentationsModule.PresentationService;
			try
			{
				// All current pages are disposed before the reload, and new page objects are
				// created from the reply instead of reusing them.
				GetAllPages().ToList().ForEach(p => p?.Dispose());

				var results = svc.OpenPresentation(ArcGIS.Desktop.Core.Project.Current.GetID(), URI);
				string pres = results[0] as string;
				Definition = XmlUtil.DeserializeCIMObject(pres) as CIMPresentation;
				OnPageSettingsUpdated();
				// ShortSide becomes the smaller page side; a 10 x 5.625 page gives 5.625.
				ShortSide = Double.Min(CoordinateSystem.PageWidth, CoordinateSystem.PageHeight);

				// Page Pages.
				var pagePages = new List<PresentationPage>();
				// The reply uses parallel arrays: index 1 holds the page URIs and index 2 their
				// page XML at the same positions. A page whose XML is not a page definition is
				// skipped, and its URI is left out as well.
				if (results.Length > 2 && (results[1] is string[]) && (results[2] is string[]))
				{
					var uris = results[1] as string[];
					var xmls = results[2] as string[];
					for (int i = 0; i < uris.Length; i++)
					{
						var uri = uris[i];
						var pageXml = xmls[i];
						var pageDef = XmlUtil.DeserializeCIMObject(pageXml) as CIMPresentationPage;
						if (null == pageDef)
							continue;

						var page = PresentationPage.Create(this, uri, pageDef);
						pagePages.Add(page);
					}
				}

				// Generate folder for page graphic data.
				foreach (var page in pagePages)
				{
					if (string.IsNullOrEmpty(page.Definition.ElementStorageURI))
						page.Definition.ElementStorageURI = PresentationsModule.PresentationService.CreateElementStorageURI(prjID);
				}

				// Every new page's URI is in the lookup, so nothing is fetched from the service.
				// The call replaces _pages and rebuilds the graphics layers without a reset event.
				SyncPageList(URI, pagePages, pagePages.Select(item => item.URI).ToArray(), fireEvent: false);

				CheckBrokenDataSources();
				LoadThumbnails();

				// Updates the property sheet.
				InternalPresentationEvent.Publish(new PresentationPaneReloadEventArgs()
				{
					URI = URI
				});
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Keyed by page URI; if two pages share a URI, the later one wins.
		/// </summary>
		internal Dictionary<string, PresentationPage> GetPageLookup()
		{
			var pages = GetAllPages();
			Dictionary<string, PresentationPage> pageDict = new Dictionary<string, PresentationPage>();
			foreach (var page in pages)
			{
				pageDict[page.URI] = page;
			}
			return pageDict;
		}

		/// <summary>
		/// Membership is by URI rather than by object identity, and the input order and any
		/// duplicates are kept. An empty input returns an empty list without reading the pages.
		/// </summary>
		internal List<PresentationPage> ContainsPages(IEnumerable<PresentationPage> pages)
		{
			if (!pages.Any())
				return new List<PresentationPage>();

			var lookup = GetPageLookup();

			return pages.Where(item => lookup.ContainsKey(item.URI)).ToList();
		}

		internal void Open(string uri)
		{
			EnsureWorkerThread();

			if (Project.Current == null)
				return;

			// The project ID is recorded before the already-open check, so it is updated even when
			// Open returns early.
			_projectID = Project.Current.GetID();
			lock (PageAccessLock)
			{
				// A second Open returns once a URI is set or loading has finished. Otherwise the
				// state is reset under the lock before loading.
				if (Initialized || !String.IsNullOrEmpty(URI))
					return;

				URI = uri;
				_pages.Clear();
				PageGraphicsMap = null;
				Definition = null;
			}

			var pages = new List<PresentationPage>();
			var svc = PresentationsModule.PresentationService;
			try
			{
				var prjDirty = Project.Current.IsDirty;

				var results = svc.OpenPresentation(Project.Current.GetID(), uri);
				string pres = results[0] as string;
				Definition = PresentationUtils.DeserializeCIMObject(pres) as CIMPresentation;
				// Page settings are processed while Initialized is still false, so no aspect-ratio
				// event is published during the first load.
				OnPageSettingsUpdated();
				ShortSide = Double.Min(CoordinateSystem.PageWidth, CoordinateSystem.PageHeight);

				// Page Pages.
				if (results.Length > 2 && (results[1] is string[]) && (results[2] is string[]))
				{
					var uris = results[1] as string[];
					var xmls = results[2] as string[];
					for (int i = 0; i < uris.Length; i++)
					{
						var uri0 = uris[i];
						var pageXml = xmls[i];
						var pageDef = PresentationUtils.DeserializeCIMObject(pageXml) as CIMPresentationPage;
						if (null == pageDef)
							continue;

						var page = PresentationPage.Create(this, uri0, pageDef);
						pages.Add(page);
					}
					// Pages are added only when the reply has both arrays; otherwise the
					// presentation opens with no pages.
					_pages.AddRange(pages);
				}

				// Initialized becomes true only after the definition and pages have loaded, and
				// the broken-source check runs after that.
				Initialized = true;
				CheckBrokenDataSources();

				// Subscribes the events raised by the plugin.
				PortalProjectUpdateEvent.Subscribe(PortalProjectUpdate, false);

				ProjectSavingEvent.Subscribe(OnProjectSaving, false);

				ProjectItemDeletedEvent.Subscribe(OnProjectItemDeleted, false);
			}
			catch (Exception)
			{
				// A failure before Initialized is set clears the URI and pages, so Open can be
				// called again. A failure after that point keeps the loaded state.
				if (!Initialized)
				{
					lock (PageAccessLock)
					{
						URI = String.Empty;
						_pages.Clear();
					}
				}
			}
		}

		internal PresentationPage GetPage(string uri)
		{
			if (string.IsNullOrEmpty(uri))
				return null;

			lock (PageAccessLock)
			{
				foreach (var page in _pages)
				{
					if (uri == page.URI)
						return page;
				}
				return null;
			}
		}

		internal int GetPageCount()
		{
			lock (PageAccessLock)
			{
				return _pages.Count;
			}
		}

		internal int GetPageIndex(PresentationPage page)
		{
			if (null == page)
				return -1;

			lock (PageAccessLock)
			{
				return _pages.IndexOf(page);
			}
		}

		internal PresentationPage InsertPage(CIMPresentationPage pageDef, int insertIndex,
			Action<Presentation, string[]> onPagesInserted = null)
		{
			EnsureWorkerThread();
			// Needs a URI, a loaded graphics map and an open project; otherwise it returns null
			// and inserts nothing.
			if (String.IsNullOrEmpty(URI) || PageGraphicsMap?.OperationManager == null)
				return null;

			int projID = Project.Current?.GetID() ?? -1;
			if (projID < 0)
				return null;

			// For image pages, SourceURL is tried first and ImageURI second. The path that
			// compresses becomes SourceURL and the compressed file becomes ImageURI. If neither
			// path works, no page is inserted.
			if (pageDef is CIMImagePresentationPage imagePage)
			{
				var sourceURL = imagePage.SourceURL;
				// Filter out bad image file.
				(string compressedFilepath, bool compressed) =
					PresentationUtils.CompressLocalImage(sourceURL, double.MaxValue);
				if (string.IsNullOrEmpty(compressedFilepath) ||
				    !File.Exists(compressedFilepath))
				{
					// Bad image file.
					sourceURL = imagePage.ImageURI;
					(compressedFilepath, compressed) =
						PresentationUtils.CompressLocalImage(sourceURL, double.MaxValue);
					if (string.IsNullOrEmpty(compressedFilepath) ||
						!File.Exists(compressedFilepath))
						return null;
				}
				imagePage.SourceURL = sourceURL;
				imagePage.ImageURI = compressedFilepath;
			}

			var pageType = PresentationUtils.GetPageType(pageDef);
			var opName = string.Format(PresentationRes.InsertPageFmt, pageType.ToString());
			var operation = PresentationOperationFactory.CreateInsertPagesOperation(projID,
				this, opName, new[] { pageDef }, insertIndex, onPagesInserted);

			try
			{
				// The new page is returned only when the operation grows the list by exactly one;
				// any other change, or an exception, gives null. The project is marked dirty after
				// the operation runs.
				int preCount = PageCount;
				PageGraphicsMap.OperationManager.Do(operation);
				Project.Current.SetDirty(true);

				if ((PageCount - preCount) != 1)
					return null;

				// A negative or past-the-end index returns the last page: with four pages after
				// the insert, an index of 9 returns the page at index 3.
				if (insertIndex < 0 || insertIndex >= PageCount)
					insertIndex = PageCount - 1;

				lock (PageAccessLock)
				{
					return _pages[insertIndex];
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		internal void ShowProperties(string propSheet, string startPage)
		{
			PropertySheet.ShowDialog(propSheet, startPage, this);
		}

		/// <summary>
		/// Reads one snapshot, then keeps the order and duplicates of the indices and drops those
		/// out of range; [2, 0, 2] with three pages gives pages 2, 0 and 2.
		/// </summary>
		internal List<PresentationPage> GetPages(IEnumerable<int> pageIndices)
		{
			List<PresentationPage> pages = new List<PresentationPage>();
			if (!pageIndices.Any())
				return pages;

			var allPages = GetAllPages().ToList();
			foreach (var pageIndex in pageIndices)
			{
				if (pageIndex >= 0 && pageIndex <= allPages.Count - 1)
					pages.Add(allPages[pageIndex]);
			}
			return pages;
		}

		internal bool IsContainer(string containerPath)
		{
			lock (PageAccessLock)
			{
				return _pageContainerURIs.Contains(containerPath);
			}
		}

		/// <summary>
		/// Matches each page to a layer whose name equals the page URI, asks the service for layer
		/// definitions for unmatched pages, inserts them, and then assigns each page its
		/// ElementContainer. ToDictionary throws if two layers share a name.
		/// </summary>
		private static void SynGraphicsLayers(ArcGIS.Desktop.Mapping.Map map, PresentationPage[] pages,
			ArcGIS.Desktop.Mapping.GraphicsLayer[] graphicsLayers,
			PropertyInfo pageLayerProperty)
		{
			if (ArcGIS.Desktop.Core.Project.Current == null)
				return;
			int projID = ArcGIS.Desktop.Core.Project.Current.GetID();
			if (null == pages || pages.Length == 0)
				return;

			var svc = PresentationsModule.PresentationService;
			// The dirty flag is captured here and restored at the end, so the project's dirty
			// state after the call is the same as before.
			var prjDirty = ArcGIS.Desktop.Core.Project.Current.IsDirty;
			var layerDict = map.GetLayersAsFlattenedList().ToDictionary(item => item.Name);
			List<int> noneDefinedIndices = new List<int>();
			List<string> noneDefinedPageURIs = new List<string>();
			List<string> noneDefinedElementStorageURIs = new List<string>();

			for (int i = 0; i < pages.Length; i++)
			{
				Layer layer = null;
				if (layerDict.TryGetValue(pages[i].URI, out layer))
					graphicsLayers[i] = layer as ArcGIS.Desktop.Mapping.GraphicsLayer;
				else
				{
					// Create an empty graph layer.
					string elementStorageURI = pages[i].Definition.ElementStorageURI;
					// A page without element storage gets storage created from its URI, and the
					// new URI is written back to its definition.
					if (string.IsNullOrEmpty(elementStorageURI))
					{
						elementStorageURI = svc.CreatePageElementStorageURI(projID, pages[i].URI);
						pages[i].Definition.ElementStorageURI = elementStorageURI;
					}

					noneDefinedPageURIs.Add(pages[i].URI);
					noneDefinedElementStorageURIs.Add(elementStorageURI);
					noneDefinedIndices.Add(0);
				}
			}

			string[] strs = null;
			if (noneDefinedPageURIs.Any())
			{
				strs = svc.CreatePageGraphicsLayerDefinitions(projID, noneDefinedPageURIs.ToArray(),
					noneDefinedElementStorageURIs.ToArray()
				);
			}

			if (null != strs && strs.Length > 0)
			{
				PresentationsModule.Mapping.InsertLayers(map, strs, noneDefinedIndices.ToArray());
				// The lookup is rebuilt after insertion so the second pass can find the new
				// layers.
				layerDict = map.GetLayersAsFlattenedList().ToDictionary(item => item.Name);
			}

			// Assert all page layers are found.
			for (int i = 0; i < pages.Length; i++)
			{
				Layer layer = null;
				// A page whose layer is still missing keeps the entry already in graphicsLayers,
				// which the caller fills with the page's current container.
				if (!layerDict.TryGetValue(pages[i].URI, out layer))
					continue;

				// The as-cast gives null for a layer that has the right name but is not a graphics
				// layer.
				graphicsLayers[i] = layer as ArcGIS.Desktop.Mapping.GraphicsLayer;
			}

			for (int i = 0; i < pages.Length; i++)
			{
				pages[i].ElementContainer = graphicsLayers[i];
			}

			ArcGIS.Desktop.Core.Project.Current.SetDirty(prjDirty);
		}

		/// <summary>
		/// Rebuilds _pages in the order of newPageURIs, reusing current pages by URI and loading
		/// the rest from the service, then brings the graphics layers and container URIs in line.
		/// For example, current [A, B, C] and new [C, A, D] keep C and A, load D, report B as
		/// removed, and give [C, A, D].
		/// </summary>
		private PresentationPage[] SyncPageList(string presentationURI, IEnumerable<PresentationPage> currentPages,
			string[] newPageURIs, bool fireEvent)
		{
			if (ArcGIS.Desktop.Core.Project.Current == null)
				return null;

			// A null list is treated as empty, so every current page is reported as removed.
			if (null == newPageURIs)
				newPageURIs = new string[0];

			var projID = ArcGIS.Desktop.Core.Project.Current.GetID();
			List<PresentationPage> removePages = new List<PresentationPage>();
			List<PresentationPage> addPages = new List<PresentationPage>();
			List<string> noneDefinedPageURIs = new List<string>();
			List<int> noneDefinedIndices = new List<int>();

			// Its slots follow the order of newPageURIs. A slot stays null if its definition fails
			// to deserialize, and such slots are dropped before the list is replaced.
			PresentationPage[] arrPages = new PresentationPage[newPageURIs.Length];

			// ToDictionary throws if two current pages share a URI. This happens before the try
			// block, so the exception reaches the caller.
			var lookup = currentPages.ToDictionary(p => p.URI);
			HashSet<string> newPageURIHash = newPageURIs.ToHashSet();

			// The dirty flag is restored at the end, including when the layer sync inside the try
			// block fails.
			var prjDirty = ArcGIS.Desktop.Core.Project.Current.IsDirty;
			for (int i = 0; i < newPageURIs.Length; ++i)
			{
				PresentationPage page = null;
				if (!lookup.TryGetValue(newPageURIs[i], out page) || null == page)
				{
					noneDefinedPageURIs.Add(newPageURIs[i]);
					noneDefinedIndices.Add(i);
				}
				else
					arrPages[i] = page;
			}
			// examining what's gone
			foreach (var item in lookup)
			{
				if (!newPageURIHash.Contains(item.Key))
				{
					removePages.Add(item.Value);
				}
			}

			// for those that need fetching from server
			string[] noneDefinedPages = new string[0];
			if (noneDefinedPageURIs.Count > 0)
			{
				try
				{
					// A failed load returns null before _pages is touched, so the current list
					// stays as it was.
					noneDefinedPages = PresentationsModule.PresentationService.LoadPageDefinitions(projID,
						noneDefinedPageURIs.ToArray());
				}
				catch (Exception)
				{
					return null;
				}
			}
			for (int i = 0; i < noneDefinedPageURIs.Count; ++i)
			{
				// The loaded definitions are read as parallel to noneDefinedPageURIs, and each
				// goes to the slot recorded in noneDefinedIndices.
				var def = PresentationUtils.DeserializeCIMObject(noneDefinedPages[i]) as CIMPresentationPage;
				if (def == null)
					continue;

				var page = PresentationPage.Create(this, noneDefinedPageURIs[i], def);
				arrPages[noneDefinedIndices[i]] = page;
				addPages.Add(page);
			}

			arrPages = arrPages.Where(p => p != null).ToArray();

			lock (PageAccessLock)
			{
				// The container set is cleared together with the list and rebuilt only after the
				// layers are synced, so IsContainer returns false in between.
				_pages.Clear();
				_pages.AddRange(arrPages);
				_pageContainerURIs.Clear();
			}

			try
			{
				// Sync the folder structure in the engine.
				Map pgMap = PageGraphicsMap;
				// Each page's current container is passed in, so an existing layer is kept when no
				// layer named after the page's URI is found.
				var uris = new GraphicsLayer[arrPages.Length];
				for (var i = 0; i < arrPages.Length; ++i)
					uris[i] = arrPages[i].ElementContainer;

				var cleaner = new OperationStackCleaner(pgMap.OperationManager);
				cleaner.PushUndoOperations();

				SynGraphicsLayers(pgMap, arrPages, uris, typeof(PresentationPage).GetProperty("ElementContainer"));

				cleaner.PopUndoOperations();

				lock (PageAccessLock)
				{
					_pageContainerURIs.Clear();
					foreach (var page in arrPages)
					{
						if (!String.IsNullOrEmpty(page.ElementContainer?.URI))
							_pageContainerURIs.Add(page.ElementContainer.URI);
					}
				}

				// Notify the UI to update the page list.
				if (fireEvent)
				{
					// The reset event carries the final list plus the pages that were added and
					// removed, for example added [D] and removed [B] in the case above.
					InternalPresentationEvent.Publish(new PresentationPagesResetEventArgs()
					{
						URI = presentationURI,
						Pages = arrPages,
						AddedPages = addPages.ToArray(),
						RemovedPages = removePages.ToArray(),
					});
				}

				// The service's graphics map sync runs after the event. Any failure in this block
				// is swallowed, and the new list stays in place.
				PresentationsModule.PresentationService.SyncPageGraphicsMap(projID, presentationURI,
					PageGraphicsMap.URI);
			}
			catch (Exception)
			{
			}
			Project.Current.SetDirty(prjDirty);

			return arrPages;
		}

		/// <summary>
		/// Works in three stages: pages with a thumbnail URI are gathered on the calling thread,
		/// their bytes are loaded on the worker thread, and the bitmaps are decoded on the UI
		/// thread. As an async void method, its callers cannot wait for it.
		/// </summary>
		private async void LoadThumbnails()
		{
			if (ArcGIS.Desktop.Core.Project.Current == null)
				return;

			var pages = GetAllPages().Where(p => !string.IsNullOrWhiteSpace(p.Definition.ThumbnailURI)).ToList();
			if (pages.Count < 1)
				return;

			var service = PresentationsModule.PresentationService;
			var projectId = ArcGIS.Desktop.Core.Project.Current.GetID();
			var thumbnailURIs = new string[pages.Count];
			for (int i = 0; i < pages.Count; ++i)
				thumbnailURIs[i] = pages[i].Definition.ThumbnailURI;

			object[] thumbnailBytesArr = null;
			await QueuedTask.Run(() =>
			{
				if (ArcGIS.Desktop.Core.Project.Current == null)
					return;
				try
				{
					thumbnailBytesArr = service.LoadBinaryReferences(projectId, thumbnailURIs);
				}
				catch (Exception)
				{
				}
			});

			// A missing reply or a count that differs from the page count discards every
			// thumbnail, because the results are matched to pages by position.
			if (thumbnailBytesArr == null || thumbnailBytesArr.Length != pages.Count)
				return;

			await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
			{
				for (int i = 0; i < pages.Count; ++i)
				{
					if (thumbnailBytesArr[i] != null)
					{
						var thumbnailBytes = thumbnailBytesArr[i] as byte[];
						// Entries that are not byte arrays or hold fewer than two bytes are
						// skipped, and a thumbnail that fails to decode is skipped without
						// stopping the rest.
						if (thumbnailBytes != null && thumbnailBytes.Length >= 2)
						{
							// load the bitmap.
							try
							{
								var image = new BitmapImage();
								image.BeginInit();
								image.StreamSource = new MemoryStream(thumbnailBytes);
								image.EndInit();
								// Freezing makes the bitmap read-only, so it can be used from
								// threads other than the UI thread that created it.
								image.Freeze();
								pages[i].OnThumbnailUpdated(image, false);
							}
							catch (Exception)
							{
								continue;
							}
						}
					}
				}
			});
		}

		/// <summary>
		/// Encodes changed thumbnails to PNG on the calling thread, then saves the bytes and the
		/// updated page definitions on the worker thread. Returns a completed task when no project
		/// is open, when updates are disabled, or when nothing changed.
		/// </summary>
		private Task SaveThumbnails()
		{
			if (ArcGIS.Desktop.Core.Project.Current == null || IsThumbnailUpdateDisabled)
				return Task.CompletedTask;

			var pages = GetAllPages().Where(p => p.IsThumbnailUpdated && (p.Thumbnail as BitmapSource != null)).ToList();
			if (pages.Count < 1)
				return Task.CompletedTask;

			var service = PresentationsModule.PresentationService;
			var projectId = ArcGIS.Desktop.Core.Project.Current.GetID();

			object[] thumbnailBytesArr = new object[pages.Count];
			for (int i = 0; i < pages.Count; ++i)
			{
				if (pages[i].Thumbnail != null && pages[i].IsThumbnailUpdated)
				{
					var imgSource = pages[i].Thumbnail as BitmapSource;
					if (imgSource != null)
					{
						using (var memoryStream = new MemoryStream())
						{
							BitmapEncoder bitmapEncoder = new PngBitmapEncoder();
							bitmapEncoder.Frames.Add(BitmapFrame.Create(imgSource as BitmapSource));
							bitmapEncoder.Save(memoryStream);

							memoryStream.Seek(0, SeekOrigin.Begin);
							var bytes = new byte[memoryStream.Length];
							memoryStream.Read(bytes, 0, (int)bytes.Length);
							thumbnailBytesArr[i] = bytes;
						}
					}
				}
			}

			return QueuedTask.Run(() =>
			{
				if (ArcGIS.Desktop.Core.Project.Current == null)
					return;

				try
				{
					// The returned URIs are matched to pages by position, so a count mismatch
					// abandons the whole save.
					var uris = service.SaveBinaryReferences(projectId, "Thumbnails", thumbnailBytesArr);
					if (null == uris || uris.Length != pages.Count) {
						return;
					}

					var pageDefs = new List<string>();
					var pageURIs = new List<string>();
					for (int i = 0; i < uris.Length; i++)
					{
						// Pages that got no URI, or whose definition does not serialize, are left
						// out of the page update.
						if (!string.IsNullOrEmpty(uris[i]))
						{
							pages[i].Definition.ThumbnailURI = uris[i];
							var pageDefXml = XmlUtil.SerializeCartoXObject(pages[i].Definition);
							if (!string.IsNullOrEmpty(pageDefXml))
							{
								pageDefs.Add(pageDefXml);
								pageURIs.Add(pages[i].URI);
							}
						}
					}

					// graphics do not need to be saved. Should be done at insertion time.
					service.UpdatePresentationPages(projectId, URI, pageURIs.ToArray(),
						pageDefs.ToArray(), new int[] { (int)ServiceContracts.PageUpdateHint.Thumbnail },
						false);
				}
				catch (Exception)
				{
				}
			});
		}

		/// <summary>
		/// Returning the save task lets project saving wait for the thumbnails to be stored.
		/// </summary>
		private Task OnProjectSaving(ProjectEventArgs args)
		{
			return SaveThumbnails();
		}

		/// <summary>
		/// Rebuilds the coordinate system and aspect ratio from the definition. Without page
		/// settings, the ratio comes from the stored aspect ratio or a default preset, the service
		/// supplies a page size for it, and new settings in inches are written into the definition.
		/// With settings, the size is taken from them and the ratio from CreateAspectRatio.
		/// </summary>
		private void OnPageSettingsUpdated()
		{
			// Reading the property first may rebuild it, so the old value is a valid ratio;
			// setting null then clears the cache.
			var oldRatio = AspectRatio;
			AspectRatio = null;
			AspectRatio newRatio = null;
			if (Definition.PageSettings == null)
			{
				CIMPage pageSettings = new CIMPage();
				if (Definition.AspectRatio != null)
					newRatio = new AspectRatio(Definition.AspectRatio.Width, Definition.AspectRatio.Height, AspectRatio.AspectRatioItemType.PresetValue);
				else
					newRatio = new AspectRatio(AspectRatio.AspectRatioItemType.PresetValue);

				_pageCoordinateSystem = new PageCoordinateSystem(PresentationsModule.PresentationService.GetPageSize(string.Empty, newRatio.Ratio));
				pageSettings.Width = _pageCoordinateSystem.PageWidth;
				pageSettings.Height = _pageCoordinateSystem.PageHeight;
				pageSettings.Units = LinearUnit.Inches;
				Definition.PageSettings = pageSettings;
			}
			else
			{
				_pageCoordinateSystem = new PageCoordinateSystem(PresentationsModule.PresentationService.GetPageSize(XmlUtil.SerializeCartoXObject(Definition.PageSettings), 1D));
				newRatio = CreateAspectRatio();
			}
			AspectRatio = newRatio;
			
			// The change event fires only after Open has completed, so the first load publishes
			// nothing.
			if (Initialized)
			{
				InternalPresentationEvent.Publish(new PresentationAspectRatioChangedEventArgs()
				{
					URI = URI,
					OldAspectRatio = oldRatio,
					NewAspectRatio = AspectRatio,
				});
			}
		}

		/// <summary>
		/// Maps three presentation limit codes to resource messages; any other code returns null.
		/// </summary>
		private static string GetErrorMessage(ArcGIS.Desktop.Internal.DesktopService.MappingErrorCodes errorCode, object customParam)
		{
			if (errorCode == ArcGIS.Desktop.Internal.DesktopService.MappingErrorCodes.PresentationVariableReachMaximum)
				return PresentationRes.ElementCountReached;
			if (errorCode == ArcGIS.Desktop.Internal.DesktopService.MappingErrorCodes.PresentationVariableReachSizeLimit)
				return PresentationRes.ElementStorageReached;
			if (errorCode == ArcGIS.Desktop.Internal.DesktopService.MappingErrorCodes.PresentationPictureSizeExceeded)
				return PresentationRes.PictureSizeLimitReached;
			return null;
		}

		private void OnProjectItemDeleted(ProjectItemDeletedEventArgs e)
		{
			CheckBrokenDataSources();
		}

		/// <summary>
		/// A ratio is usable only when both sides are finite and positive, so 16 by 0 or NaN by 9
		/// fail.
		/// </summary>
		private static bool IsValidAspectRatio(CIMAspectRatio aspectRatio)
		{
			if (aspectRatio == null)
				return false;

			if (double.IsNaN(aspectRatio.Width) || double.IsInfinity(aspectRatio.Width) || aspectRatio.Width <= 0D)
				return false;

			if (double.IsNaN(aspectRatio.Height) || double.IsInfinity(aspectRatio.Height) || aspectRatio.Height <= 0D)
				return false;

			return true;
		}

		/// <summary>
		/// Without a definition, the monitor's ratio is used. Otherwise a valid stored ratio is
		/// taken, and the page settings override it when their width-to-height ratio differs. The
		/// result is matched against the presets before a new item is built.
		/// </summary>
		private AspectRatio CreateAspectRatio()
		{
			if (Definition == null)
				return PresentationUtils.GetMonitorAspectRatio();

			double width = 1D;
			double height = 1D;
			double ratio = 1D;
			bool hasRatio = false;
			if (IsValidAspectRatio(Definition.AspectRatio))
			{
				width = Definition.AspectRatio.Width;
				height = Definition.AspectRatio.Height;
				ratio = Definition.AspectRatio.Width / Definition.AspectRatio.Height;
				hasRatio = true;
			}

			if (Definition.PageSettings != null)
			{
				double pageWidth = Definition.PageSettings.Width;
				double pageHeight = Definition.PageSettings.Height;
				// The page size is compared as float so that tiny double noise in stored sizes
				// does not count as a new ratio. Sizes are rounded to tenths of a unit before
				// reducing.
				if (!hasRatio || (float)(pageWidth / pageHeight) != (float)ratio)
				{
					ratio = pageWidth / pageHeight;
					// Multiplying by 10 and rounding keeps the sizes in tenths of a unit. For
					// example 8.5 gives 85.
					int roundedWidth = Math.Max(1, (int)Math.Round(pageWidth * 10D));
					int roundedHeight = Math.Max(1, (int)Math.Round(pageHeight * 10D));
					// Both rounded sizes are at least 1 here, so the divisor and the divisions
					// below are safe.
					int divisor = PresentationUtils.GreatestCommonDivisor(roundedWidth, roundedHeight);
					int reducedWidth = roundedWidth / divisor;
					roundedHeight /= divisor;
					width = reducedWidth;
					height = roundedHeight;
				}
				hasRatio = true;
			}

			if (!hasRatio)
				return PresentationUtils.GetMonitorAspectRatio();

			// Presets are matched by exact equality with the computed ratio. The first match is
			// cloned, so the shared preset instance is not handed out.
			foreach (var preset in PresentationUtils.AspectRatioPresets)
			{
				if (ratio == preset.Ratio)
					return preset.Clone();
			}

			return new AspectRatio(width, height, AspectRatio.AspectRatioItemType.PresetValue);
		}

		/// <summary>
		/// Acts only when a portal update starts for an opened presentation. The pages are then
		/// disposed, and they are not reloaded here.
		/// </summary>
		private void PortalProjectUpdate(PortalProjectUpdateEventArgs args)
		{
			if (!args.IsUpdating || !Initialized)
				return;

			GetAllPages().ToList().ForEach(p => p?.Dispose());
		}

		#region ServiceContracts.IPresentationCallback
		/// <summary>
		/// Callback from the presentation service. Calls for other presentations are ignored, and
		/// the hint decides how attributes is read. As an async void method, its caller cannot
		/// await it.
		/// </summary>
		async void ServiceContracts.IPresentationCallback.OnPresentationChanged(string path,
			ServiceContracts.PresentationChangedHints hint, object[] attributes)
		{
			if (path != URI)
				return;

			switch (hint)
			{
				case ServiceContracts.PresentationChangedHints.PagesUpdated:
					{
						// Attributes hold the page URIs at index 1, the page XML at index 2 in the
						// same positions, and optional hints at index 3.
						if (attributes?.Length >= 2 &&
							(attributes[1] as string[])?.Length == (attributes[2] as string[])?.Length)
						{
							// Some pages were updated.
							string[] pageURIs = attributes[1] as string[];
							string[] pageDefinitions = attributes[2] as string[];
							var hints = new List<ServiceContracts.PresentationPageUpdateHints>();
							if (attributes.Length > 3)
							{
								if (attributes[3] is ServiceContracts.PresentationPageUpdateHints[] hintArr)
								{
									foreach (var hnt in hintArr)
									{
										hints.Add(hnt);
									}
								}
							}

							var definitions = new Dictionary<string, CIMPresentationPage>();
							for (int i = 0; i < pageURIs.Length; i++)
							{
								// Entries that do not deserialize to a page definition, or that
								// lack a URI, are dropped.
								if (XmlUtil.DeserializeCIMObject(pageDefinitions[i]) is CIMPresentationPage def &&
									!string.IsNullOrEmpty(pageURIs[i]))
									definitions.Add(pageURIs[i], def);
							}
							if (definitions.Count < 1)
								break;

							var updatedPages = new List<PresentationPage>();
							var eventArgs = new PresentationPagesUpdatedEventArgs();
							eventArgs.URI = URI;
							eventArgs.Hints = hints.ToArray();
							var pageDefinitionList = new List<(PresentationPage, CIMPresentationPage)>();
							// Matching pages are collected under the lock, and their definitions
							// are applied after the lock is released.
							lock (PageAccessLock)
							{
								foreach (var page in _pages)
								{
									if (definitions.ContainsKey(page.URI))
									{
										pageDefinitionList.Add((page, definitions[page.URI]));
										updatedPages.Add(page);
									}
								}
							}
							if (pageDefinitionList.Count < 1)
								break;

							var perPageHints = new List<ServiceContracts.PresentationPageUpdateHints[]>();
							foreach (var (page, def) in pageDefinitionList)
							{
								// Each page starts from its own copy of the shared hints, which
								// OnDefinitionUpdated may change. The per-page lists are published
								// alongside the pages.
								List<ServiceContracts.PresentationPageUpdateHints> perHints = eventArgs.Hints.ToList();
								page.OnDefinitionUpdated(def, ref perHints);
								perPageHints.Add(perHints.ToArray());
							}
							eventArgs.Pages = pageDefinitionList.Select(item => item.Item1).ToArray();
							eventArgs.PerPageHints = perPageHints;

							InternalPresentationEvent.Publish(eventArgs);

							CheckBrokenDataSources();
						}
					}
					break;
				case ServiceContracts.PresentationChangedHints.DefinitionUpdated:
					{
						// The reload runs on the worker thread and keeps the undo history, then
						// the public PropertyChanged event is published; the task is not awaited.
						ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(
						QueuedTask.Run(() =>
						{
							Reload(false);
							PresentationEvent.Publish(new PresentationEventArgs()
							{
								Presentation = this,
								Hint = PresentationEventHint.PropertyChanged,
							});
						}), callerName: "OnPresentationChanged");
					}
					break;
				case ServiceContracts.PresentationChangedHints.PresentationRenamed:
					{
						// Attributes 1 and 2 are the old and new names. The event is published
						// before the cached name changes, so handlers still read the old Name.
						InternalPresentationEvent.Publish(new Internal.Presentations.PresentationRenamedEventArgs()
						{
							URI = path,
							OldName = attributes[1] as string,
							NewName = attributes[2] as string,
						});

						(Definition as CIMDefinition).Name = attributes[2] as string;
						NotifyPropertyChanged("Name");
					}
					break;
				case ServiceContracts.PresentationChangedHints.PageSettingsChanged:
					{
						// Attributes hold the old and new page settings at 0 and 1, the aspect
						// ratio XML at 3 (empty gives null), and the three change flags at 4 to 6.
						var oldPageSettings = XmlUtil.DeserializeCIMObject(attributes[0] as string) as CIMPage;
						var newPageSettings = XmlUtil.DeserializeCIMObject(attributes[1] as string) as CIMPage;
						CIMAspectRatio cimAspectRatio = null;
						if (!string.IsNullOrEmpty(attributes[3] as string))
							cimAspectRatio = XmlUtil.DeserializeCIMObject(attributes[3] as string) as CIMAspectRatio;

						if (Definition != null)
						{
							Definition.PageSettings = newPageSettings;
							Definition.AspectRatio = cimAspectRatio;
						}

						// Runs after the definition is updated, so the coordinate system and the
						// ratio use the new settings.
						OnPageSettingsUpdated();

						bool isAspectRatioChanged = (bool)attributes[4];
						bool isPageSizeChanged = (bool)attributes[5];
						bool isPageUnitsChanged = (bool)attributes[6];
						// ShortSide follows only a size change without a ratio change; for
						// example, new settings of 11 by 8.5 give 8.5 when the ratio flag is
						// false.
						if (!isAspectRatioChanged && isPageSizeChanged)
						{
							ShortSide = Double.Min(newPageSettings.Width, newPageSettings.Height);
						}

						InternalPresentationEvent.Publish(new Internal.Presentations.PresentationPageSettingsChangedEventArgs()
						{
							URI = path,
							OldPageSettings = oldPageSettings,
							NewPageSettings = newPageSettings,
							IsAspectRatioChanged = isAspectRatioChanged,
							IsPageSizeChanged = isPageSizeChanged,
							IsPageUnitsChanged = isPageUnitsChanged
						});
					}
					break;
				case ServiceContracts.PresentationChangedHints.ColorManagementChanged:
					{
						// Attributes 1 to 3 are the new model and profiles and 4 to 6 the old
						// ones; the model arrives as an int and is cast to the enum.
						Definition.ColorModel = (ColorModel)(int)attributes[1];
						Definition.RGBColorProfile = attributes[2] as string;
						Definition.CMYKColorProfile = attributes[3] as string;

						var oldColorModel = (ColorModel)(int)attributes[4];
						var oldRGBProfile = (string)attributes[5];
						var oldCMYKProfile = (string)attributes[6];

						NotifyPropertyChanged(() => ColorModel);

						InternalPresentationEvent.Publish(new Internal.Presentations.PresentationColorManagementChangedEventArgs()
						{
							URI = path,
							ColorModel = Definition.ColorModel,
							RGBProfile = Definition.RGBColorProfile,
							CMYKProfile = Definition.CMYKColorProfile,
							OldColorModel = oldColorModel,
							OldRGBProfile = oldRGBProfile,
							OldCMYKProfile = oldCMYKProfile,
						});
					}
					break;
				case ServiceContracts.PresentationChangedHints.PagesInserted:
				case ServiceContracts.PresentationChangedHints.PagesRemoved:
				case ServiceContracts.PresentationChangedHints.PagesReordered:
					{
						// the page list will be updated now.
						string[] newPageURIs = new string[0];
						// Attribute 1 is the complete new order of page URIs, copied into the
						// definition before the list is synced.
						if (attributes.Length > 1)
							newPageURIs = attributes[1] as string[];

						Definition.Pages = newPageURIs;

						// Async pages list sync.
						string uri = URI;
						// The current pages are snapshotted here. The sync then runs on the worker
						// thread with fireEvent set to true, and broken sources are checked again
						// after it finishes.
						var currPages = GetAllPages();
						var pages = await QueuedTask.Run(() => SyncPageList(uri, currPages, newPageURIs, true));

						CheckBrokenDataSources();
					}
					break;
				default:
					break;
			}
		}
		#endregion
	}
}
