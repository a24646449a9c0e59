using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Presentations.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CIMPresentationPage = ArcGIS.Core.CIM.CIMPresentationPage;

// The view state's keys and the active page shown in the view, as PresentationViewModel.PageNavigationMode.cs has them: that
// piece stays out (another version's: it repeats PresentationViewModel.Presenting.cs's InitializePresentationView and InternalSetPageNavigationMode),
// and these two, which the other pieces call, are built from here.
namespace ArcGIS.Desktop.Internal.Presentations
{
    internal partial class PresentationViewModel
    {
        /// <summary>
        /// Keys for the view state, one for each value.
        /// </summary>
        protected enum ViewPropertyKeys
        {
            Path,
            Name,
            SelectedPageIndex,
            ShowSpeakerNotes,
            SpeakerNotesPercentWidth
        }

        private async Task ZoomToActivePageAsync(bool zoomFullExtent)
        {
            // no project, bail
            if (Project.Current == null)
                return;

            if (IsPresentationViewInitialized && MapView?.PresentationViewer != null)
            {
                // While a page change is still running, the request is only marked stale and not
                // run now.
                if (!CanSetPageToView)
                {
                    IsActivePageStale = true;
                    return;
                }
                IsActivePageStale = false;

                // pause the redraw counter
                CanSetPageToView = false;
                // Draw complete is paused and the guards cleared before the page is swapped.
                IsTransitionComplete = false;
                {
                    MapView.PresentationViewer.PauseDrawComplete(true);
                }

                var pageVM = ActivePageItem;
                var isInit = IsInitializing;

                IsPageOpened = false;

                MapView.DrawCount = 0;

                ViewController?.OnPageOpening();

                int screenWidth = -1, screenHeight = -1;

                // Full-screen size is used only while presenting outside preview; otherwise both
                // stay -1.
                if (IsPresenting == true && !IsPreview)
                {
                    // get the screen for this view
                    var screen = PresentationsModule.GetPresentingScreen();
                    if (screen == null)
                        screen = PresentationUtils.FindDefaultPresentingScreen();

                    // Throws if no presenting screen is found by either lookup.
                    screenWidth = screen.DevicePixelWidth;
                    screenHeight = screen.DevicePixelHeight;
                }

                DrawnMediaURI = string.Empty;

                // Time ranges are blocked in page navigation mode and on pages that are not map
                // pages.
                var blockTimeRange = IsPageNavigationMode || pageVM?.Page?.IsMapPage != true;
                (MapView.PresentationViewer as IMapViewer).BlockSetTimeRangeToGraphics(blockTimeRange);
                var activeSubView = PresentationsModule.Mapping.ActiveMapView as PresentationSubView;
                // The sub view is blocked only when it belongs to the page being opened.
                if (activeSubView?.MapViewer != null && ReferenceEquals(activeSubView, pageVM?.MapView))
                    activeSubView.MapViewer.BlockSetTimeRangeToGraphics(blockTimeRange);

                // set ColorVision Mode
                MapView.ColorVisionDeficiencyMode = Presentation.Definition?.ColorVisionDeficiencyMode
                    ?? ColorVisionDeficiencyType.None;

                var mapView = MapView;

                var oldMapView = MapView;
                this.ReadoutViewModel.ShowPauseText = this.IsMapPage;
                oldMapView.IsPauseOverlayVisible = false;

                // sync map camera to layout map camera
                if (!IsPresenting)
                {
                    // The default camera is restored only for an unlocked, visible page when not
                    // presenting.
                    if (DefaultPageCamera.HasValue && ActivePage != null &&
                        ActivePage.IsLocked == false && ActivePage.IsVisible)
                    {
                        mapView.Camera = DefaultPageCamera.Value;
                    }
                }

                await QueuedTask.Run(() =>
                {
                    var pageIndex = -1;

                    mapView.FinishEditSketch();
                    mapView.ClearElementSelection();

                    var page = this.ActivePage;
                    var pageGraphicsMap = this.PageGraphicsMap;
                    //assign graphics layer based on what the page says it is
                    if (page != null)
                        if (page.ElementContainer != null)
                        {
                            this.PageGraphicsMap.TargetGraphicsLayer = page.ElementContainer;
                        }

                    bool animateBlank = false;
                    if (page?.ElementContainer != null)
                    {
                        pageGraphicsMap.TargetGraphicsLayer = page.ElementContainer;
                        var currBlank = page.BlankTemplate;
                        // A page still holding a template is switched to Blank before it is
                        // filled, so it is filled only once; its new elements are selected
                        // afterward.
                        if (currBlank != BlankPageTemplateType.Blank)
                        {
                            page.BlankTemplate = BlankPageTemplateType.Blank;
                            this.PopulateBlankPage(page, currBlank);
                            animateBlank = currBlank != BlankPageTemplateType.Blank;
                        }
                    }

                    ActivePresentationPageParams info = new ActivePresentationPageParams();
                    info.PageIndex = pageIndex;
                    info.PagePath = pageVM?.Page?.URI;
                    info.ZoomFullExtent = zoomFullExtent;
                    // The sub view goes live in map mode, or always while presenting full screen.
                    info.ActivateSubView = !IsPageNavigationMode || (IsPresenting && !IsPreview);

                    info.FullScreen = IsPresenting;
                    info.FullScreenWidth = screenWidth;
                    info.FullScreenHeight = screenHeight;

                    try
                    {
                        mapView.PresentationViewer.SetActivePage(info);

                        // Page navigation is allowed only for an unlocked, visible page that is
                        // not presenting and not in live map mode.
                        CanNavigatePage = !IsPresenting && pageVM?.Page != null && pageVM.Page.IsLocked == false &&
                            pageVM.Page.IsVisible == true && info.ActivateSubView == false;

                        if (animateBlank)
                        {
                            GraphicsLayerExtensions.SelectElements(page.ElementContainer, page.ElementContainer.GetElements().OfType<Element>());
                        }
                    }
                    catch (Exception)
                    {
                        // On failure the displayed page is not updated.
                        return;//Do not open a bad page (presentationviewer object is invalid)
                    }

                    // Video pages do not replace the displayed page.
                    if (!(ActivePageItem is VideoPageViewModel))
                        DisplayedPageItem = ActivePageItem;
                });

                NotifyPropertyChanged(nameof(ActiveMapName));
                NotifyPropertyChanged(nameof(CanPause));
                NotifyPropertyChanged(nameof(CanPlay));
                NotifyPropertyChanged(nameof(CanTogglePlayPause));
                NotifyPropertyChanged(nameof(CanScrubMedia));
            }
        }
    }
}
