using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Controls;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Application = System.Windows.Application;
using Timer = System.Timers.Timer;
using PresentationUtils = ArcGIS.Desktop.Internal.Presentations.PresentationUtils;

namespace ArcGIS.Desktop.Presentations
{
    #region Presentations Module
    /// <summary>
    /// This class provides the main entry point for all Data Presentation functionality
    /// </summary>
    internal sealed partial class PresentationsModule : Module, IPresentationCallback
    {
        #region Internal constants

        /// <summary>
        /// Constants used across the presentations module
        /// </summary>
        internal static class Constants
        {
            /// <summary>
            /// Module ID
            /// </summary>
            internal const string ModuleID = "esri_presentations";

            /// <summary>
            ///  State ID to indicate presentations are supported
            /// </summary>
            internal const string SupportPresentationState = "esri_presentations_SupportPresentationState";

            /// <summary>
            /// Project item type
            /// </summary>
            internal const string ProjectItemType = "Presentation";

            /// <summary>
            /// Project item type id
            /// </summary>
            internal const string ProjectItemTypeID = "cim_presentation";

            /// <summary>
            /// Presentation project item context menu ID
            /// </summary>
            internal const string ProjectItemContextMenuID = "esri_presentations_itemContextMenu";

            /// <summary>
            /// Presentation folder context menu ID
            /// </summary>
            internal const string ProjectContainerContextMenuID = "esri_presentations_containerContextMenu";

            /// <summary>
            /// ViewPane ID
            /// </summary>
            internal const string ViewPaneID = "esri_presentations_viewPane";

            /// <summary>
            /// ViewPane State
            /// </summary>
            internal const string ViewPaneState = "esri_presentations_viewPane";

            /// <summary>
            /// Page property dockpane ID
            /// </summary>
            internal const string PagePropertyPaneID = "esri_presentations_pagePropertyDockPane";

            /// <summary>
            /// Background map and graphics layer name
            /// </summary>
            internal const string BackgroundGraphicsLayerName = @"BackgroundMapGraphicsLayer";

            /// <summary>
            /// Picture graphic layer name 
            /// </summary>
            internal const string BackgroundPictureGraphicName = @"BackgroundPicture";

            /// <summary>
            /// Border graphic layer name 
            /// </summary>
            internal const string BackgroundBorderGraphicName = "BackgroundBorder";

            /// <summary>
            /// Graphics editing disabled modal state ID
            /// </summary>
            internal const string GraphicsEditingDisabledStateID = "esri_presentations_graphicsEditingDisabledState";

            /// <summary>
            /// Graphics editing enabled modal state ID
            /// </summary>
            internal const string GraphicsEditingEnabledStateID = "esri_presentations_graphicsEditingEnabledState";

            internal static string PagesClipboardFormat
            {
                get { return @"PresentationPagesClipboard" + Process.GetCurrentProcess().Id.ToString(); }
            }

            /// <summary>
            /// Graphics editing tool ID
            /// </summary>
            internal const string ExploreToolID = "esri_presentations_exploreTool";

            /// <summary>
            /// Page navigation tool ID
            /// </summary>
            internal const string PageNavigationToolID = "esri_presentations_pageNavigaionTool";

            /// <summary>
            /// Page navigation context menu ID
            /// </summary>
            internal const string PageNavigationContextMenuID = "esri_presentations_pageNavigaionContextMenu";

            /// <summary>
            /// Map page navigation context menu ID
            /// </summary>
            internal const string MapPageNavigationContextMenuID = "esri_presentations_mapPageNavigaionContextMenu";

            /// <summary>
            /// Map navigation menu ID
            /// </summary>
            internal const string MapNavigationContextMenuID = "esri_presentations_mapNavigaionContextMenu";

            /// <summary>
            /// Map full screen navigation menu ID
            /// </summary>
            internal const string MapNavigationFullScreenContextMenuID = "esri_presentations_mapNavigaionFullScreenContextMenu";

            /// <summary>
            /// Map frame element context menu ID
            /// </summary>
            internal const string ElementContextMenuID = "esri_presentations_elementContextMenu";

            /// <summary>
            /// Has active page condition ID
            /// </summary>
            internal const string HasActivePageID = "esri_presentations_hasActivePage";

            /// <summary>
            /// Has pages condition ID
            /// </summary>
            internal const string HasPagesID = "esri_presentations_hasPages";

            /// <summary>
            /// Has a map in the project condition ID
            /// </summary>
            internal const string ProjectHasMapsID = "esri_projectHasMaps";

            /// <summary>
            /// Map frame activated state ID
            /// </summary>
            internal const string MapFrameActivatedID = "esri_presentations_mapFrameActivated";

            /// <summary>
            ///  Page locked condition ID
            /// </summary>
            internal const string IsPageLockedID = "esri_presentations_isPageLocked";

            /// <summary>
            /// Page hidden condition ID
            /// </summary>
            internal const string IsPageHiddenID = "esri_presentations_isPageHidden";

            /// <summary>
            /// Map page condition ID
            /// </summary>
            internal const string IsMapPageID = "esri_presentations_isMapPage";

            /// <summary>
            /// Binary data folder for thumbnail pictures
            /// </summary>
            internal const string ThumbnailBinaryFolder = @"Thumbnails";

            /// <summary>
            /// Max map frame graphics element storage size in bytes
            /// </summary>
            internal const double GraphicsElementStorageSizeLimit = 419430400.0;

            /// <summary>
            /// 20 MB picture size limit
            /// </summary>
            internal const double PictureSizeLimit = 20 * 1024 * 1024;

            /// <summary>
            /// Thumbnail width
            /// </summary>
            internal const int PageThumbnailWidth = 128;

            /// <summary>
            /// Text element context menu ID
            /// </summary>
            internal const string TextElementContextMenuID = "esri_presentations_textElementContextMenu";

            /// <summary>
            /// Layer with broken sources in the current presentation condition ID
            /// </summary>
            internal const string HasBrokenSourcesID = "esri_presentations_hasBrokenSources";

            /// <summary>
            /// Has visible pages condition ID
            /// </summary>
            internal const string HasVisiblePagesID = "esri_presentations_hasVisiblePages";

            /// <summary>
            /// Is presenting state
            /// </summary>
            internal const string IsPresentingID = "esri_presentations_isPresenting";

            /// <summary>
            /// Snapping tray page buttons
            /// </summary>
            internal const string SnappingTrayButtonsID = "esri_presentations_snappingTrayButtons";

            /// <summary>
            /// Guide snapping button ID
            /// </summary>
            internal const string GuideSnappingButtonID = "esri_presentations_guideSnappingButton";

            /// <summary>
            /// Element snapping button ID
            /// </summary>
            internal const string ElementSnappingButtonID = "esri_presentations_elementSnappingButton";

            /// <summary>
            /// Page snapping button ID
            /// </summary>
            internal const string PageSnappingButtonID = "esri_presentations_pageSnappingButton";

            /// <summary>
            /// Presentation properties sheet ID
            /// </summary>
            internal const string PresentationPropertySheetID = "esri_presentations_propertySheet";

            /// <summary>
            /// Presentation properties general page ID
            /// </summary>
            internal const string PresentationGeneralPageID = "esri_presentations_presentationGeneralPage";

            /// <summary>
            /// Presentation properties page setup page ID
            /// </summary>
            internal const string PresentationPageSetupPageID = "esri_presentations_presentationPageSetupPage";

            /// <summary>
            ///  Presentation properties color management page ID
            /// </summary>
            internal const string PresentationColorManagementPageID = "esri_presentations_presentationColorManagementPage";

            /// <summary>
            /// Presentation
            /// </summary>
            internal const string PresentationContextMenuID = "esri_presentations_presentationContextMenu";

            /// <summary>
            /// Presentation Page
            /// </summary>
            internal const string PresentationPageContextMenuID = "esri_presentations_presentationPageContextMenu";

            /// <summary>
            /// Presentation Map node
            /// </summary>
            internal const string PresentationMapNodeContextMenuID = "esri_presentations_presentationMapNodeContextMenu";

            /// <summary>
            /// Minimum zoom percentage
            /// </summary>
            internal const double MinZoomPercentage = 10;

            /// <summary>
            /// Maximum zoom percentage
            /// </summary>
            internal const double MaxZoomPercentage = 400;

            /// <summary>
            /// Allow page transition duration to be max 60 secs
            /// </summary>
            internal const double MaxTransitionDuration = 60;

            internal const double DefaultSpeakerNoteFontSize = 12;

            internal const double MaximumSpeakerNoteFontSize = 72;

            internal const double MinimumSpeakerNoteFontSize = 10;

            internal static System.Windows.Media.FontFamily DefaultSpeakerNoteFontFamily = new System.Windows.Media.FontFamily("Georgia");
        }

        internal static readonly double DefaultAspectRatio = 1.7777777777777777777777777777778;
        #endregion

        /// <summary>
        /// Singleton instance of the Presentation module
        /// </summary>
        private static PresentationsModule _instance = null;

        /// <summary>
        /// Opened presentations mapped by URI
        /// </summary>
        private static readonly ConcurrentDictionary<string, Presentation> _presentations = new ConcurrentDictionary<string, Presentation>();
        
        /// <summary>
        /// Presentation Service instance
        /// </summary>
        private static IPresentationService _presentationService = null;

        /// <summary>
        /// internal core module
        /// </summary>
        private static IInternalCoreModule _internalCoreModuleInstance = null;

        /// <summary>
        /// Indicates whether the project contains maps
        /// </summary>
        private static bool _projectHasMaps = false;

        /// <summary>
        /// Force presenting screen to use for new windows 
        /// </summary>
        internal static Monitor PresentingScreen { private get; set; } = null;

        #region Properties
        internal static ArcGIS.Desktop.Internal.Layouts.TOCExpanderState TOCExpanderState { get; private set; } = new ArcGIS.Desktop.Internal.Layouts.TOCExpanderState();
        #endregion

        internal static bool IsSelecting { get; private set; } = false;

        internal PresentationsModule()
        {
            _instance = this;

            View.ViewSketchUpdatedEvent.Subscribe(OnSketchUpdated, false);
            View.ViewSketchCompleteEvent.Subscribe(OnSketchCompleted, false);
        }
     
        private static bool IsActivePane
        {
            get
            {
                return FrameworkApplication.Panes.ActivePane == ActiveVM && ActiveTOC != null;
            }
        }

        internal static PresentationsModule Current
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FrameworkApplication.FindModule(PresentationsModule.Constants.ModuleID) as PresentationsModule;
                }

                return _instance;
            }
        }

        internal static IInternalCoreModule InternalCoreModule
        {
            get
            {
                if (_internalCoreModuleInstance == null)
                {
                    _internalCoreModuleInstance = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
                }

                return _internalCoreModuleInstance;
            }
        }

        internal static IPresentationService PresentationService
        {
            get
            {
                if (_presentationService == null)
                {
                    _presentationService = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IPresentationService>();
                }
                return _presentationService;
            }
        }

        #region Internal public methods

        /// <summary>
        /// Get presentation or create (Must be called from the CIM thread)
        /// </summary>
        /// <param name="path">Presentation URI</param>
        /// <param name="loadPageGraphics">indicates whether page graphics will be loaded</param>
        /// <returns>Presentation or null</returns>
        internal Task<Presentation> GetPresentationAsync(string path, bool loadPageGraphics = true)
        {
            Presentation presentation = null;

            if (string.IsNullOrEmpty(path))
            {
                return Task.FromResult(presentation);
            }

            return QueuedTask.Run(() =>
            {
                return GetPresentation(path, true, loadPageGraphics);
            });
        }

        /// <summary>
        /// Get presentation or create (Must be called from the CIM thread)
        /// </summary>
        /// <param name="path">Presentation URI</param>
        /// <param name="loadPageGraphics">indicates whether page graphics will be loaded</param>
        /// <returns>Presentation or null</returns>
        internal Presentation GetPresentation(string path, bool load = true, bool loadPageGraphics = true)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            Presentation presentation = null;

            if (string.IsNullOrEmpty(path))
            {
                return presentation;
            }

            if (!_presentations.TryGetValue(path, out presentation))
            {
                if (!load) return presentation;
            }

            if (presentation == null)
            {
                try
                {
                    presentation = new Presentation();
                    presentation.Open(path);
                    _presentations[path] = presentation;
                }
                catch (System.Exception)
                {
                    presentation = null;
                }
            }

            if (loadPageGraphics) presentation?.LoadPageGraphics();
            return presentation;
        }

        /// <summary>
        /// Create a new presentation 
        /// </summary>
        internal async Task CreateNewPresentationAsync()
        {
            string presentationPath = string.Empty;
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
            {
                var presentationService = PresentationService;
                if (presentationService == null) { return; }

                string thumbnailPath = string.Empty;

                presentationPath = presentationService.CreatePresentation(Project.Current.GetID(), ref thumbnailPath);
                await ProjectOperationHelpers.AddProjectItemAsync(Constants.ProjectItemType, presentationPath, thumbnailPath, string.Empty);
            });
           
            var pi = PresentationContainer.Current[presentationPath];
            if (!string.IsNullOrEmpty(presentationPath) && pi?.Path == presentationPath)
            {
                OpenPresentationViewForItem(pi);
            }
        }

        /// <summary>
        /// Import presentation 
        /// </summary>
        internal static Task ImportPresentationAsync()
        {
            IInternalCoreModule coreModule = InternalCoreModule;

            var bei = new BrowseEnvironment(@"esri_browseDialogFilters_presentations_prsx")
            {
                Title = Resources.Import,
                IsSaveMode = false,
                SaveLocation = true,
                IsMultipleSelect = true
            };

            //Show import options
            bei.CustomBrowseDialog = new ImportDialogOptionsViewModel(PresentationRes.ReuseMapLabel,
                                                                      PresentationRes.ReuseMapTooltip);

            return coreModule.ImportDocument(null, bei);
        }

        /// <summary>
        /// Open a presentation into a view
        /// </summary>
        /// <param name="presentationItem">Presentation item</param>
        /// <returns>The activated view model or null</returns>
        internal PresentationViewModel OpenPresentationViewForItem(PresentationProjectItem presentationItem)
        {
            if (presentationItem == null) return null;

            var viewPane = PresentationViewModel.GetCurrentPresentationViewPanes().
                                                             Where(vp => vp.Presentation.URI == presentationItem.Path);

            PresentationViewModel viewModel = null;

            if (viewPane.Count() > 0)
            {
                viewModel = viewPane.First();
            }
            else
            {
                viewModel = PresentationViewModel.CreatePane(presentationItem.Path, presentationItem.Name);
            }

            viewModel?.Activate();
            return viewModel;
        }

        internal async void OpenPresentationView()
        {
            if (InternalCoreModule == null) return;

            var presentationItems = InternalCoreModule.GetContextMenuProjectItems<PresentationProjectItem>();
            if (presentationItems == null) return;

            try
            {
                foreach (var presentationItem in presentationItems)
                {
                    if (!string.IsNullOrEmpty(presentationItem.Path))
                    {
                        await GetPresentationAsync(presentationItem.Path, true);
                        OpenPresentationViewForItem(presentationItem as PresentationProjectItem);
                    }
                }
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Open the presentation properties on the general page
        /// </summary>
        internal async Task OpenPresentationProperties()
        {
            string path = (InternalCoreModule?.GetContextMenuProjectItem() as PresentationProjectItem)?.Path;

            if (string.IsNullOrEmpty(path) && IsActivePane)
            {
                path = ActiveVM?.Presentation?.URI;
            }

            if (string.IsNullOrEmpty(path)) return;

            try
            {
                var presentation = await GetPresentationAsync(path, false);
                presentation?.ShowProperties(Constants.PresentationPropertySheetID, Constants.PresentationGeneralPageID);
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Open the presentation properties on the page setup page
        /// </summary>
        internal async Task OpenPresentationPageSetup()
        {
            string path = (InternalCoreModule?.GetContextMenuProjectItem() as PresentationProjectItem)?.Path;

            if (string.IsNullOrEmpty(path) && IsActivePane)
            {
                path = ActiveVM?.Presentation?.URI;
            }

            if (string.IsNullOrEmpty(path)) return;

            try
            {
                var presentation = await GetPresentationAsync(path, false);
                presentation?.ShowProperties(Constants.PresentationPropertySheetID, Constants.PresentationPageSetupPageID);
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Cached presentation dictionary
        /// </summary>
        internal static ConcurrentDictionary<string, Presentation> Presentations
        {
            get { return _presentations; }
        }

        /// <summary>
        /// Find the page that is the input or whose element container is the input
        /// </summary>
        /// <param name="pageOrContainerPath">URI for element container or a page</param>
        internal static PresentationPage FindElementContainer(string pageOrContainerPath)
        {
            if (string.IsNullOrEmpty(pageOrContainerPath)) return null;

            foreach (var presEntry in Presentations.ToList())
            {
                foreach (var page in presEntry.Value.GetAllPages())
                {
                    //Find element container
                    if (page.URI == pageOrContainerPath || page?.ElementContainer?.URI == pageOrContainerPath) 
                    {
                        return page;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Indicates whether the path is a page or an element container
        /// </summary>
        /// <param name="pageOrContainerPath">Path to check against</param>
        /// <returns>True - is a page or container</returns>
        internal static bool IsPageContainer(string pageOrContainerPath)
        {
            if (string.IsNullOrEmpty(pageOrContainerPath)) return false;

            foreach (var presEntry in Presentations.ToList())
            {
                foreach (var page in presEntry.Value.GetAllPages())
                {
                    //Find element container
                    if (page.URI == pageOrContainerPath || page?.ElementContainer?.URI == pageOrContainerPath)
                    {
                        return true;
                    }
                }

                //check presentation URI as well
                if (presEntry.Value.IsContainer(pageOrContainerPath))
                {
                    return true;
                }
            }
            return false;
        }

        internal async Task RemovePresentationAsync()
        {
            if (InternalCoreModule == null) return;

            var items = InternalCoreModule.GetContextMenuProjectItems<PresentationProjectItem>();

            string confirmationMessage;

            if (items.Count() == 1)
                confirmationMessage = string.Format(PresentationRes.DeleteConfirmationWithParam,
                                                   (items.First().Name));
            else
                confirmationMessage = PresentationRes.DeleteConfirmationMany;

            if (ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(confirmationMessage, PresentationRes.Delete,
                    MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
            {
                return;
            }

            //We should run this on MCT to ensure Undo during "Project save" is possible through the Operations executer
            await QueuedTask.Run(() =>
            {
                foreach (var item in items)
                {
                    Project.Current.RemoveItem(item as IProjectItem);
                }
            });
        }

        /// <summary>
        /// Zoom to full page extent
        /// </summary>
        internal void ZoomToFullPageExtent()
        {
            ActiveVM?.ZoomToFullPageExtentAsync();
        }

        /// <summary>
        /// Load all map pages in the active presentation
        /// </summary>
        internal void PreloadAllPages()
        {
            ActiveVM?.PreloadAllPages();
        }
        internal void InsertPage(PresentationPageType pageType)
        {
            if (pageType == PresentationPageType.Blank)
                InsertBlankPage();
            else if (pageType == PresentationPageType.Image)
                InsertImagePage();
            else if (pageType == PresentationPageType.Video)
                InsertVideoPage();
        }
        internal async Task InsertPages(CIMPresentationPage[] pageDefs)
        {
            if (pageDefs == null || pageDefs.Length < 1) return;

            string presentationURI = ActivePresentationURI;
            var activeVM = ActiveVM;
            var activePage = activeVM?.ActivePage;
            var pageGraphics = activeVM?.PageGraphicsMap;

            if (pageGraphics == null || string.IsNullOrEmpty(presentationURI)) return;

            if (activeVM.IsMapPage && !activeVM.IsPageNavigationMode)
            {
                await activeVM.SetPageNavigationMode(true);
            }

            //Actually Max page insert index is MAX-1 but Presentation.InsertPage will adjust that off 
            int targetPageIndex = int.MaxValue - 1;

            if (activePage != null && ActivePresentation != null)
            {
                targetPageIndex = (int)ActivePresentation.GetPageIndex(activePage);
            }

            var projectID = Project.Current?.GetID() ?? -1;
            if (projectID < 0 || activeVM.OperationManager == null) return;

            string description = string.Format(PresentationRes.InsertPagesFmt, pageDefs.Length);

            //Start inserting after the active page
            ++targetPageIndex;

            var pageOperations = PresentationOperationFactory.CreateInsertPagesOperation(projectID,
                        activeVM.Presentation, description, pageDefs, targetPageIndex);

            try
            {
                //The below will take and release the CIM lock
                activeVM.OperationManager.Do(pageOperations);
                Project.Current.SetDirty(true);
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.ToString());
#if DEBUG
                Debugger.Break();
#endif
            }
        }

        internal async Task InsertPage(CIMPresentationPage pageDef, Action<Presentation, string[]> onPagesInserted = null)
        {
            string presentationURI = ActivePresentationURI;
            var activeVM = ActiveVM;
            var activePage = activeVM?.ActivePage;
            var pageGraphics = activeVM?.PageGraphicsMap;

            if (pageGraphics == null || string.IsNullOrEmpty(presentationURI)) return;

            if (activeVM.IsMapPage && !activeVM.IsPageNavigationMode)
            {
                await activeVM.SetPageNavigationMode(true);
            }

            PresentationPageType pageType = PresentationPageType.Blank;

            if (pageDef is CIMMapPresentationPage) pageType = PresentationPageType.Map;
            else if (pageDef is CIMImagePresentationPage) pageType = PresentationPageType.Image;
            else if (pageDef is CIMVideoPresentationPage) pageType = PresentationPageType.Video;

            int targetPageIndex = int.MaxValue - 1;

            if (activePage != null && ActivePresentation != null)
            {
                targetPageIndex = (int)ActivePresentation.GetPageIndex(activePage);
            }

            var projectID = Project.Current?.GetID() ?? -1;
            if (projectID < 0 || activeVM.OperationManager == null) return;

            string description = string.Format(PresentationRes.InsertPageFmt, pageType.ToString());

            targetPageIndex++;

            var pageOperations = PresentationOperationFactory.CreateInsertPagesOperation(
                                                    projectID, activeVM.Presentation, description, 
                                                    new CIMPresentationPage[] { pageDef },
                                                    targetPageIndex, onPagesInserted);

            try
            {
                //The below will take and release the CIM lock
                activeVM.OperationManager.Do(pageOperations);
                Project.Current.SetDirty(true);
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        internal void InsertImagePage()
        {
            ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(
            async () =>
            {
                string imageURI = string.Empty;
                string temporaryURI = string.Empty;
                CIMImagePresentationPage pageDef = null;
                try
                {
                    // Prompt the user to pick an image file to insert
                    imageURI = PresentationUtils.GetPictureURL(false, false)?.FirstOrDefault();
                    if (string.IsNullOrEmpty(imageURI)) return;
             
                    // Manage a copy in a temporary file
                    (string tmpPath, bool _) = await PresentationUtils.CompressImage(imageURI, double.MaxValue);

                    // Compression returns "" on error - bail in either case
                    if (string.IsNullOrEmpty(tmpPath) || !System.IO.File.Exists(tmpPath)) return;

                    // Provide the image path and temporary file to the page definition
                    pageDef = new CIMImagePresentationPage();
                    pageDef.SourceURL = imageURI;
                    pageDef.ImageURI = temporaryURI = tmpPath;
                }
                catch (System.Exception) { return; }

                // Now insert the page using the data provided
                await QueuedTask.Run(() => InsertPage(pageDef));

                try
                {
                    if (!string.IsNullOrEmpty(temporaryURI) &&
                        File.Exists(temporaryURI))
                        File.Delete(temporaryURI);
                }
                catch { }
            }, nameof(InsertImagePage));
        }

        internal void InsertVideoPage()
        {
            string videoURI = PresentationUtils.GetVideoURL(false)?.FirstOrDefault();

            if (string.IsNullOrEmpty(videoURI)) return;

            CIMVideoPresentationPage pageDef = new CIMVideoPresentationPage();
            pageDef.StartTime = 0;
            pageDef.EndTime = double.MaxValue;
            pageDef.VideoSource = new CIMVideoDataConnection() { URI = videoURI };

            ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(
                   () => QueuedTask.Run(() => InsertPage(pageDef)), nameof(InsertVideoPage));
        }

        internal void InsertBlankPage()
        {
            ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(
                   () => QueuedTask.Run(() => InsertPage(new CIMPresentationPage())), nameof(InsertBlankPage));
        }

        internal void ShowProperties()
        {
            ActiveTOC?.OpenPropertiesDialogCmd.Execute(null);
        }
        internal void OpenMapForPage()
        {
            ActiveTOC?.OpenMapForPageCmd.Execute(null);
        }
        internal void OpenMap()
        {
            ActiveTOC?.OpenMapCmd.Execute(null);
        }
        internal void InsertNewPage()
        {
            if (ActiveVM == null) return;

            ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(
                () => NewPageViewModel.ShowDialog(), nameof(InsertNewPage));
        }

        internal void ShowExportPane()
        {
            if (ActiveVM?.HasPages != true) return;

            DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_layouts_exportDockPane");

            if (pane != null)
            {
                pane.Activate();
            }
        }

        internal static CIMRGBColor GetControlBackgroundColor(bool? isDarkTheme = null)
        {
            bool isDarkTheme_ = isDarkTheme ?? FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark;

            return isDarkTheme_
                ? new CIMRGBColor() { Alpha = 100, R = 51, G = 51, B = 51 }
                : new CIMRGBColor() { Alpha = 100, R = 247, G = 248, B = 248 };
        }
        #endregion

        #region Export helpers
        internal static IInternalMappingModule Mapping
        {
            get { return FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule; }
        }

        internal static async Task Export(List<PresentationExportInput> exportParamsList, IExportEventsCallback exportCallback)
        {
            var presService = PresentationService;

            using (VirtualClone virtualRepository = new VirtualClone())
            {
                await QueuedTask.Run(() =>
                {
                    virtualRepository.CreateClone(Project.Current.GetID(), null, true, false);
                });

                //Create the task closure
                void CreateTask(int repositoryID)
                {
                    ExportParameters exportParams = exportParamsList.First().ExportParameters;
                    foreach (var paramInput in exportParamsList)
                    {
                        exportParams = paramInput.ExportParameters;

                        PresentationExportParams presParams = paramInput.PresentationExportParams;
                        paramInput.ExportFeedback = new PresentationExportFeedback();
                        paramInput.ExportFeedback.Success = false;

                        try
                        {
                            ulong sessionID = presService.CreateExportSessionID();

                            presService.ExportPages(repositoryID, ref exportParams, ref presParams, exportCallback, sessionID);

                            paramInput.ExportFeedback.Success = true;
                        }
                        catch (Exception ex)
                        {
                            paramInput.ExportFeedback.Exception = ex;
                        }
                    }
                }

                await virtualRepository.ExecuteInBackgroundWithFallback(CreateTask, null, 
                    PresentationRes.PresentationLiteral, Resources.ExportDockPaneExportInProgress, 
                    Resources.ExportDockPaneExportCancelling);
            }
        }

        internal static Task Export(PresentationExportInput exportInput, IExportEventsCallback exportCallback)
        {
            return Export(new List<PresentationExportInput>() { exportInput }, exportCallback);
        }
        #endregion

        #region Export from item
        internal Task ExportPresentationFromProjectItem()
        {
            var presentationItem = InternalCoreModule.GetContextMenuProjectItem() as PresentationProjectItem;

            if (string.IsNullOrEmpty(presentationItem.Path)) return Task.CompletedTask;

            //Activate export dockpane
            return ExportDockPaneVM.GetExportDockPane().ShowPane(presentationItem.Path, presentationItem.Name, ExportPane.Presentation);
        }
        #endregion

        internal static void OnElementDoubleClick()
        {
            var keyFocus = Keyboard.FocusedElement;

            LayoutsModule.ShowElementDockPane();

            var selectedElements = ElementUtil.SelectedElements;

            if (selectedElements != null &&  selectedElements.Count() == 1 &&
                selectedElements.FirstOrDefault() is TextElement)
            {
                var presVM = FrameworkApplication.Panes.ActivePane as PresentationViewModel;

                if (presVM != null)
                {
                    ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
                    {
                        if ( presVM.View != null)
                        {
                            presVM.View.Focus();
                            Keyboard.Focus(keyFocus);
                        }
                    }, DispatcherPriority.Normal, true);

                }
            }
        }

        #region Active state/properties
        /// <summary>
        /// Gets the active presentation pane in the application.
        /// </summary>
        internal static PresentationViewModel ActiveVM
        {
            get
            {
                return FrameworkApplication.Panes.ActivePane as PresentationViewModel;
            }
        }

        internal static Presentation ActivePresentation
        {
            get { return ActiveVM?.Presentation; }
        }

        internal static PresentationTOCViewModel ActiveTOC
        {
            get { return ActiveVM?.TOCControlViewModel; }
        }

        internal static string ActivePresentationURI
        {
            get { return ActivePresentation?.URI; }
        }

        internal static OperationManager ActiveOperationManager
        {
            get { return ActiveVM?.OperationManager ?? InternalCoreModule.OperationManager; }
        }
        #endregion

        #region Presenter Mode
        /// <summary>
        /// Gets the preferred presentation screen. If no preferred screen exists, will return the default presenting monitor.   
        /// </summary>
        /// <returns>The preferred presentation monitor.</returns> 
        internal static Monitor GetPresentingScreen()
        {
            return PresentingScreen ?? PresentationUtils.FindDefaultPresentingScreen();
        }
        #endregion

        #region Project Item/Command Support

        /// <summary>
        /// Gets a value indicating whether the current project has any individual maps in it
        /// </summary>
        internal static bool ProjectHasMaps
        {
            get { return _projectHasMaps; }
        }

        #endregion


        #region Present
        /// <summary>
        /// Is Presenter mode on or off
        /// </summary>
        internal static bool PresenterModeOn
        {
            get {
                return Settings.Default.PresenterMode;
            }
            set
            {
                if (PresenterModeOn == value) return;

                Settings.Default.PresenterMode = value;
                Settings.Default.Save();
            }
        }
        #endregion

        #region Preload map pages
        /// <summary>
        /// Is preloading maps opens all map pages in the presentation as app starts
        /// </summary>
        internal static bool PreloadAllMapPages
        {
            get
            {
                return Settings.Default.PreloadAllMapPages;
            }
            set
            {
                if (PreloadAllMapPages == value) return;

                Settings.Default.PreloadAllMapPages = value;
                Settings.Default.Save();
            }
        }

        internal int SpeakerNoteFontSize
        {
            get
            {
                return (int)Settings.Default.SpeakerNoteFontSize;
            }
            set
            {
                bool valid_value = value >= Constants.MinimumSpeakerNoteFontSize &&
                                  value <= Constants.MaximumSpeakerNoteFontSize;

                if (!valid_value) return;

                Settings.Default.SpeakerNoteFontSize = (short)value;
                Settings.Default.Save();
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region Pane Activation
        protected override void OnPaneClosed(Pane pane)
        {
        }

        private void OnProjectItemChanged(ProjectItemsChangedEventArgs eventArgs)
        {
            if (eventArgs?.ProjectItem?.Type == "Map" ||
                eventArgs?.ProjectItem?.Type == "Scene")
            {
                UpdateHasMapsInProjectCondition();
            }
        }
        private void UpdateHasMapsInProjectCondition()
        {
            if (Project.Current == null) return;

            try
            {
                var mc = Project.Current.GetMaps()?.ToList();
                _projectHasMaps = mc?.Any() ?? false;

                if (_projectHasMaps)
                    FrameworkApplication.State.Activate(Constants.ProjectHasMapsID);
                else
                    FrameworkApplication.State.Deactivate(Constants.ProjectHasMapsID);
            }
            catch { }
        }

        private static void OnSketchUpdated(View.ViewSketchUpdatedEventArgs e)
        {
            if (e.SketchOperationType == SketchOperationType.Move &&
                FrameworkApplication.CurrentTool == Constants.PageNavigationToolID)
            {
                IsSelecting = true;
            }
        }
        private static void OnSketchCompleted(View.ViewSketchCompleteEventArgs e)
        {
            IsSelecting = false;
        }
        void IPresentationCallback.OnPresentationChanged(string path, PresentationChangedHints hint, object[] attributes)
        {
            if (!_presentations.TryGetValue(path, out var pres)) return;

            if (hint == PresentationChangedHints.ClosePresentation)
            {
                _presentations.TryRemove(path, out pres);

                //Notify clients that presentation got closed on the service side
                InternalPresentationEvent.Publish(new PresentationRemovedEventArgs() { URI = path });
                return;
            }

            ((IPresentationCallback)pres).OnPresentationChanged(path, hint, attributes);
        }
        protected override bool Initialize()
        {
            if (!base.Initialize()) return false;

            //listen to events
            if (PresentationService is IDesktopServiceRegisterSync presSyncReg)
            {
                presSyncReg.Advise((IPresentationCallback)this);
            }

            ActivePaneChangingEvent.Subscribe(OnPaneChanging, false);
            //Cleanup maps on project close
            ProjectClosedEvent.Subscribe(OnProjectClosed, false);
            ProjectItemsChangedEvent.Subscribe(OnProjectItemChanged);

            UpdateHasMapsInProjectCondition();

            return true;
        }

        private void OnPaneChanging(PaneEventArgs args)
        {
            if ((args.IncomingPane as Pane)?.ID == Constants.ViewPaneID)
            {
                FrameworkApplication.State.Activate(Constants.ViewPaneState);
            }
            else
            {
                FrameworkApplication.State.Deactivate(Constants.ViewPaneState);
            }
        }

        private void OnProjectClosed(ProjectEventArgs args)
        {
            _projectHasMaps = false;
            Presentations.Clear();
            FrameworkApplication.State.Deactivate(Constants.ProjectHasMapsID);
            FrameworkApplication.State.Deactivate(Constants.ViewPaneState);
        }

        protected override void Uninitialize()
        {
            base.Uninitialize();
            ProjectItemsChangedEvent.Unsubscribe(OnProjectItemChanged);
            ActivePaneChangingEvent.Unsubscribe(OnPaneChanging);
            ProjectClosedEvent.Unsubscribe(OnProjectClosed);
        }
        #endregion

        #region COPY/PASTE/DELETE/DUPLICATE

        protected override Task<bool> CanCopyAsync()
        {
            return Task.FromResult(ActiveTOC?.CanCopyItems ?? false);
        }

        protected override Task CopyAsync()
        {
            return ActiveTOC?.CopyItemsAsync();
        }

        protected override Task<bool> CanPasteAsync()
        {
            return Task.FromResult(ActiveTOC?.CanPasteItems ?? false);
        }

        protected override Task PasteAsync()
        {
            return ActiveTOC?.PasteItemsAsync();
        }

        protected override Task<bool> CanDeleteAsync()
        {
            return Task.FromResult(ActiveTOC?.CanDeleteItems ?? false);
        }

        protected override Task DeleteAsync()
        {
            return ActiveTOC?.DeleteItemsAync();
        }

        protected override Task<bool> CanDuplicateAsync()
        {
            return Task.FromResult(ActiveTOC?.CanDuplicateItems ?? false);
        }

        protected override Task DuplicateAsync()
        {
            return ActiveTOC?.DuplicateItemsAsync();
        }
        #endregion

    }
    #endregion
}
