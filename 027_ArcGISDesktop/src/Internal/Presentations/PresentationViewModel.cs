/*
 * Backs a presentation view pane. The constructor restores saved view properties, registers the
 * pane in a shared list of open presentation panes under a lock, and creates the PresentationView
 * that reports back through the IPresentationViewFeedback callbacks. Those callbacks handle media
 * progress, page opening, sub view removal, camera changes, link hovering and snapping, and update
 * pane state, mostly by posting work to the UI thread. The public page properties are all computed
 * from PageItems, _selectedPageIndex and the active page, so they stay consistent with each other
 * without cached copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Presentations.Ribbon;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Presentations.Events;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Presentations
{
    internal partial class PresentationViewModel : ViewerPaneViewModel, IPresentationPane, IContentsProvider, IPresentationViewFeedback, IPresentationViewDelegate, ILayoutViewInternal, INotifyPropertyChanged
    {
        #region Private Members

        #region Backing Fields

        private Contents _contents;

        private bool _isPresenting;
        private bool _isPreview;
        private bool _isFullScreen;
        /// <summary>
        /// Page navigation mode is the initial state; the private IsPageNavigationMode setter
        /// changes it only through InternalSetPageNavigationMode.
        /// </summary>
        private bool _isPageNavigationMode = true;

        private Presentation _presentation;
        private CIMMapView _cimMapView;

        private bool _viewingSynced;

        /// <summary>
        /// Index into PageItems, possibly restored from the saved view properties; ActivePageItem
        /// yields null whenever it falls outside PageItems.
        /// </summary>
        private int _selectedPageIndex;

        /// <summary>
        /// Written through MediaState so that the play, pause and scrub availability properties are
        /// re-notified together.
        /// </summary>
        private MediaPlayerState _mediaState = MediaPlayerState.Stopped;

        /// <summary>
        /// Feedback that was current before the hyperlink feedback replaced it, restored once the
        /// pointer leaves a link.
        /// </summary>
        private IViewerFeedback _prevFeedback;
        /// <summary>
        /// Cursor that was showing before the hyperlink feedback took over, restored along with
        /// _prevFeedback.
        /// </summary>
        private Cursor _prevCursor;
        private Cursor _navCursor;
        private PresentationReadoutViewModel _readoutViewModel;
        private bool _isUpdatingAllThumbnails;

        protected object _activatePageLock = new object();

        /// <summary>
        /// Two hyperlink feedbacks are kept; HyperlinkFeedbackInstance picks one by IsPresenting.
        /// </summary>
        private PresentationHyperlinkFeedback _hyperlinkFeedback = new PresentationHyperlinkFeedback();
        private FullScreenHyperlinkFeedback _fullScreenHyperlinkFeedback = new FullScreenHyperlinkFeedback();
        /// <summary>
        /// Playback progress of the active video page as a percentage of its start-to-end range,
        /// refreshed by OnMediaPlayerStateUpdated.
        /// </summary>
        private double _mediaPosition = 0.0;
        /// <summary>
        /// Last camera values reported to OnCameraChanged; it starts empty, so the first callback
        /// always counts as a change.
        /// </summary>
        private Dictionary<string, object> _pageCameraParams = new Dictionary<string, object>();
        /// <summary>
        /// While true, player callbacks leave _mediaPosition alone so the user's scrub position is
        /// not overwritten.
        /// </summary>
        private bool _isScrubbingMedia;
        /// <summary>
        /// Default width of the speaker notes area, replaced when the saved view properties hold
        /// one.
        /// </summary>
        private double _speakerNotesPercentWidth = 30;
        private bool _showSpeakerNotes = false;
        private bool _isMuted = false;
        #region Commands

        private RelayCommand _exitMapNavigationCmd;
        private RelayCommand _newMapPageFromCurrentExtentCmd;
        private RelayCommand _playCmd;
        private RelayCommand _pauseCmd;
        private RelayCommand _togglePlayPauseCmd;
        private RelayCommand _toggleMuteCmd;
        private RelayCommand _fulPageExtentCmd;
        private RelayCommand _toggleFullScreenCmd;
        private RelayCommand _exitFullScreenCmd;
        private RelayCommand _presentPreviousPageCmd;
        private RelayCommand _presentNextPageCmd;

        #endregion Commands

        protected bool _showTiledPageView = false;

        #endregion Backing Fields

        protected CIMGuide _lastRulerClick;

        #endregion Private Members

        #region Constructor

        public PresentationViewModel(CIMView cimView) : base(cimView)
        {
            IDictionary<string, object> viewProperties = (cimView as CIMGenericView)?.ViewProperties;

            if ((viewProperties != null) && viewProperties.ContainsKey(ViewPropertyKeys.Path.ToString()))
            {
                // The as cast leaves PresentationURI null when the stored path is not a string.
                PresentationURI = viewProperties[ViewPropertyKeys.Path.ToString()] as string;

                if (viewProperties.ContainsKey(ViewPropertyKeys.Name.ToString()))
                {
                    Caption = viewProperties[ViewPropertyKeys.Name.ToString()] as string;
                }

                if (viewProperties.ContainsKey(ViewPropertyKeys.SelectedPageIndex.ToString()))
                {
                    _selectedPageIndex = (int)viewProperties[ViewPropertyKeys.SelectedPageIndex.ToString()];
                }

                if (viewProperties.ContainsKey(ViewPropertyKeys.ShowSpeakerNotes.ToString()))
                {
                    _showSpeakerNotes = (bool)viewProperties[ViewPropertyKeys.ShowSpeakerNotes.ToString()];
                }

                if (viewProperties.ContainsKey(ViewPropertyKeys.SpeakerNotesPercentWidth.ToString()))
                {
                    _speakerNotesPercentWidth = Convert.ToDouble(viewProperties[ViewPropertyKeys.SpeakerNotesPercentWidth.ToString()]);
                }
            }

            // A map view definition built from a default CameraInfo, in Map viewing mode, with the
            // presentations view pane type.
            _cimMapView = new CIMMapView();
            CameraInfo defaultCamera = default;
            _cimMapView.Camera = defaultCamera.AsCIMViewCamera();
            _cimMapView.ViewType = "esri_presentations_viewPane";
            _cimMapView.ViewingMode = MapViewingMode.Map;

            // The duplicate check and the Add share one lock, so two panes constructed at once
            // cannot both pass the check for the same URI. Two panes built without a Path entry
            // both carry the empty URI and therefore collide too.
            lock (CurrentViewPanesLock)
            {
                if (CurrentPresentationViewPanes.Where(item => item.PresentationURI == PresentationURI).Any())
                {
                    throw new NotImplementedException("Multiple presentation views not supported!");
                }

                CurrentPresentationViewPanes.Add(this);
            }

            // The view is created only after registration succeeds, so a rejected duplicate never
            // creates one.
            PresentationView = new PresentationView(this);
        }

        #endregion Constructor

        #region Drawing

        /// <summary>
        /// Player times are 1000 times the values the page models use: duration is divided by 1000
        /// before it is stored, and the page start and end times are multiplied by 1000 before
        /// comparing them with pos. Everything runs on the UI thread at Normal priority.
        /// </summary>
        void IPresentationViewFeedback.OnMediaPlayerStateUpdated(string mediaURI, MediaPlayerState state, bool isFirstDraw, long duration, long startTime, long endTime, long pos)
        {
            Utilities.StartOnUIThread(() =>
            {
                MediaState = state;
                ActiveMediaURI = mediaURI;

                // DrawnMediaURI keeps the first media drawn and is not replaced afterwards.
                if (string.IsNullOrEmpty(DrawnMediaURI) && isFirstDraw)
                {
                    DrawnMediaURI = mediaURI;
                }

                // A snapshot of the pages, so the loop is unaffected if PageItems changes during
                // it.
                List<PresentationPageViewModel> pageItems = PageItems.ToList();

                if (duration > 0)
                {
                    foreach (PresentationPageViewModel item in pageItems)
                    {
                        // Only video pages with no duration yet that show this media get one, so
                        // several pages sharing a media URI are all filled in by a single report.
                        if (item is VideoPageViewModel vm && vm.Duration <= 0 && vm.MediaURI == mediaURI)
                        {
                            vm.Duration = (double)duration / 1000;
                        }
                    }

                    NotifyPropertyChanged(nameof(TotalDurationLabel));
                }

                if ((ActivePageItem as VideoPageViewModel)?.MediaURI == mediaURI)
                {
                    DisplayedPageItem = ActivePageItem;
                }

                if (isFirstDraw)
                {
                    CheckBrokenPageSources();
                }

                VideoPageViewModel activeVideoPage = ActivePageItem as VideoPageViewModel;
                // Both times are -1 when the active page is not a video, which fails the test
                // below and skips the position update.
                double _startTimeMillis = activeVideoPage != null ? activeVideoPage.StartTime * 1000 : -1;
                double _endTimeMillis = activeVideoPage != null ? activeVideoPage.EndTime * 1000 : -1;

                // Example: StartTime 10 and EndTime 20 become 10000 and 20000; pos 15000 gives
                // (5000 / 10000) * 100 = 50. A Stopped state uses the end time and gives 100, and
                // a pos before the start time leaves the position unchanged.
                if (!_isScrubbingMedia && IsTransitionComplete && _startTimeMillis >= 0  && _endTimeMillis > 0 && pos >= _startTimeMillis)
                {
                    double posOrEndTime = pos;
                    if (state == MediaPlayerState.Stopped)
                    {
                        posOrEndTime = _endTimeMillis;
                    }
                    double newMediaPosition = ((posOrEndTime - _startTimeMillis) / (_endTimeMillis - _startTimeMillis)) * 100.0;
                    _mediaPosition = newMediaPosition;
                    NotifyPropertyChanged(nameof(MediaPosition));
                    NotifyPropertyChanged(nameof(MediaPositionLabel));
                }
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// When the active page is stale, the open is answered by setting the active page to the
        /// view again instead of activating it. Otherwise only the opening of the active page's URI
        /// matters, and opens of other pages are ignored.
        /// </summary>
        void IPresentationViewFeedback.OnPageOpened(string pageURI, int mapSubViewId)
        {
            CanSetPageToView = true;

            if (IsActivePageStale)
            {
                SetActivePageToView();
            }
            else
            {
                if (pageURI == ActivePage?.URI)
                {
                    IsPageOpened = true;
                    MapView.DrawCount = 0;

                    var isNavMode = IsPageNavigationMode;
                    // In full screen, a page with a map sub view (id 0 or more) is activated with
                    // navigation mode off, whatever IsPageNavigationMode says.
                    if (IsFullScreen && mapSubViewId >= 0)
                    {
                        isNavMode = false;
                    }

                    RequestActivateMapView(isNavMode, true, true);
                }
            }
        }

        /// <summary>
        /// Unhooks, unregisters and forgets the sub view while holding the lookup lock. It then
        /// uninitializes and disposes the view later on the UI thread, outside the lock; an unknown
        /// key does nothing.
        /// </summary>
        void IPresentationViewFeedback.OnSubViewRemoved(string mapViewKey, int mapSubViewId)
        {
            List<MapViewInternal> subViews = new List<MapViewInternal>();
            lock (SubViewLookupLock)
            {
                if (SubViewLookups.ContainsKey(mapViewKey))
                {
                    PresentationSubView subView = SubViewLookups[mapViewKey];
                    subView.ViewerDrawingCompleted -= SubMapView_ViewerDrawingCompleted;
                    PresentationsModule.Mapping.RemoveMapView(subView);
                    SubViewLookups.Remove(mapViewKey);
                    subViews.Add(subView);
                }
            }

            if (subViews.Any())
            {
                Utilities.NonAwaitScheduleUIThread(async () =>
                {
                    foreach (MapViewInternal subView in subViews)
                    {
                        // Each view is awaited through UninitializeView before it is disposed, one
                        // view after another.
                        await subView.UninitializeView();
                        subView.Dispose();
                    }
                }, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// DefaultPageCamera follows the camera only while editing a page (not presenting,
        /// navigation allowed, page unlocked and visible), with Z fixed at 0. The change event and
        /// ExtentChanged publication are raised only when the reported values differ from the
        /// previous call.
        /// </summary>
        void IPresentationViewFeedback.OnCameraChanged(double x, double y, double mapScale, double pageScale, double viewScale, double viewportWidth, double viewportHeight)
        {
            ThumbnailLastUpdated = DateTime.Now;

            if (ActivePage != null && !IsPresenting && CanNavigatePage && !ActivePage.IsLocked && ActivePage.IsVisible)
            {
                DefaultPageCamera = new CameraInfo { EyeXYZ = new WKSPointZ { X = x, Y = y, Z = 0 }, Scale = mapScale };
            }

            // viewScale is not stored, so a call that differs from the last one only in viewScale
            // raises no event.
            Dictionary<string, object> newParams = new Dictionary<string, object>
            {
                {"X", x },
                {"Y", y },
                {"MapScale", mapScale },
                {"PageScale", pageScale },
                {"ViewportWidth", viewportWidth },
                {"ViewportHeight", viewportHeight }
            };

            bool isDifferent = false;

            if ((_pageCameraParams is null) || (_pageCameraParams.Count == 0))
            {
                isDifferent = true;
            }
            else
            {
                foreach (string key in newParams.Keys)
                {
                    // The boxed doubles are compared by Equals, so any difference in value,
                    // however small, counts as a change.
                    if (!_pageCameraParams.ContainsKey(key) || !newParams[key].Equals(_pageCameraParams[key]))
                    {
                        isDifferent = true;
                        break;
                    }
                }
            }

            // The new values replace the stored ones whether or not they differed.
            _pageCameraParams = newParams;

            if (isDifferent)
            {
                PresentationCameraChanged?.Invoke(x, y, mapScale, pageScale, viewScale, viewportWidth, viewportHeight);

                PresentationViewEvent.Publish(new PresentationViewEventArgs
                {
                    PresentationView = PresentationView,
                    Hint = PresentationViewEventHint.ExtentChanged
                });
            }
        }

        /// <summary>
        /// On the UI thread, either installs the hyperlink feedback while the pointer is over a
        /// link, or restores the previous feedback and cursor when elementName or url is null. It
        /// does nothing while selecting or when the active page has no element container, is locked
        /// or hidden.
        /// </summary>
        void IPresentationViewFeedback.OnElementLinkHover(string elementName, string url)
        {
            Utilities.RunOnUIThread(() =>
            {
                if (PresentationsModule.IsSelecting)
                {
                    return;
                }

                if ((ActivePage?.ElementContainer == null) || ActivePage.IsLocked || !ActivePage.IsVisible)
                {
                    return;
                }

                if (LayoutsModule.IsInlineEditing)
                {
                    // During inline editing, the previous tool and cursor are restored only if the
                    // hyperlink feedback is currently installed.
                    if (ReferenceEquals(View.Feedback, HyperlinkFeedbackInstance))
                    {
                        if (!(View.Feedback is HyperlinkFeedback))
                        {
                            _prevFeedback = View.Feedback;
                        }

                        View.RefreshLastTool(FrameworkApplication.CurrentTool);
                        View.SetCursor(_prevCursor);
                    }

                    return;
                }

                // A null name or url means the pointer left a link, so the previous feedback is
                // reinstated and reactivated unless it is itself a hyperlink feedback.
                if (elementName == null || url == null)
                {
                    HyperlinkFeedbackInstance.SetContext(((MapMember)ActivePage.ElementContainer).URI, elementName, url);
                    View.Feedback = _prevFeedback;

                    if ((_prevFeedback != null) && !(_prevFeedback is HyperlinkFeedback))
                    {
                        _prevFeedback.Activate();
                    }

                    View.SetCursor(_prevCursor);

                    if (!(View.Feedback is HyperlinkFeedback))
                    {
                        _prevFeedback = View.Feedback;
                    }

                    return;
                }

                // The current feedback is remembered only when it is not a hyperlink feedback, so
                // moving from one link to another keeps the original tool's feedback for
                // restoring.
                if (!(View.Feedback is HyperlinkFeedback))
                {
                    _prevFeedback = View.Feedback;
                }

                // With no feedback installed, the cursor to restore is the navigation cursor when
                // the page navigation tool is current, otherwise the active tool's cursor. That
                // cursor is null if it is not a WPF Cursor.
                if (View.Feedback == null)
                {
                    if (FrameworkApplication.CurrentTool == "esri_presentations_pageNavigaionTool")
                    {
                        _prevCursor = _navCursor;
                    }
                    else
                    {
                        _prevCursor = FrameworkApplication.ActiveTool?.Cursor as System.Windows.Input.Cursor;
                    }
                }
                else
                {
                    _prevCursor = View.Feedback?.Cursor;
                }

                HyperlinkFeedbackInstance.SetContext(((MapMember)ActivePage.ElementContainer).URI, elementName, url);
                View.Feedback = HyperlinkFeedbackInstance;
            });
        }

        void IPresentationViewFeedback.OnSnap(double x, double y)
        {
            // Read before posting to the UI thread; guides count as hidden when there is no
            // presentation or no page settings.
            var show = Presentation?.PageSettings?.ShowGuides ?? false;

            Utilities.RunOnUIThread(() =>
            {
                InternalPresentationEvent.Publish(new PresentationGuideRefreshEventArgs { VM = this, URI = PresentationURI, Show = show, SnappedX = x, SnappedY = y });
            });
        }

        #endregion

        #region ViewerDelegate

        /// <summary>
        /// Returns false, leaving the click to the caller, unless the view has a map and the menu
        /// belongs to this pane's TOC while it is not already in element view. In that case it
        /// queues the action for that map, switches the TOC to element view and returns true.
        /// </summary>
        bool IPresentationViewDelegate.OnClickNotificationItemContextMenu(MapViewInternal view, IMultiSelectTreeViewModel toc, Action action)
        {
            if ((view?.Map == null) ||
                (TOCControlViewModel == null) ||
                (toc != TOCControlViewModel) ||
                (TOCControlViewModel.TOCViewType == TOCViewType.ElementView))
            {
                return false;
            }


            TOCControlViewModel.AddFutureAction(view.Map, action);
            TOCControlViewModel.TOCViewType = TOCViewType.ElementView;

            return true;
        }

        string IPresentationViewDelegate.GetDrawingAlertGroup(MapViewInternal view)
        {
            // Only map page sub views report a drawing alert group; every other view gets an empty
            // group name.
            if (view is PresentationSubView)
            {
                return PresentationRes.MapPage;
            }

            return string.Empty;
        }

        #endregion

        #region Overrides

        protected override string OpenErrorMessage
        {
            get { return PresentationRes.ProjectErrorOpenView; }
        }

        #endregion

        #region Private methods

        #region General

        private int ViewerID
        {
            get
            {
                // -1 means there is no view or it is not initialized yet.
                if (_view == null || !_view.IsInitialized)
                {
                    return -1;
                }

                return _view.ViewerID;
            }
        }

        /// <summary>
        /// Set in the constructor only when the saved properties include a Path entry.
        /// </summary>
        private string PresentationURI { get; set; } = string.Empty;

        private ArcGIS.Desktop.Mapping.IElement InlineEditElement
        {
            get
            {
                // Outside page navigation mode no inline edit element is reported.
                if (!IsPageNavigationMode)
                {
                    return null;
                }

                return MapView?.ElementContainer?.FindElement(MapView?.InlineEditElementName, true);
            }
        }

        private bool IsSketching
        {
            get
            {
                // True when an inline edit element name is set, or else when an edit element name
                // is set.
                if (string.IsNullOrEmpty(MapView?.InlineEditElementName))
                {
                    return !string.IsNullOrEmpty(MapView?.EditElementName);
                }

                return true;
            }
        }

        /// <summary>
        /// Text is editable only when not inline editing and the selection is non-empty with no
        /// locked element; only the first selected element is checked for being text.
        /// </summary>
        protected bool CanEditText
        {
            get
            {
                if (IsInlineEditing)
                {
                    return false;
                }

                var selection = SelectedElements();

                if ((selection == null) || !selection.Any())
                {
                    return false;
                }

                bool isLocked = selection.Any(e => e.IsLocked);

                if (isLocked)
                {
                    return false;
                }

                return Element.IsTextElement(selection.First());
            }
        }

        private bool IsInternalToolChange { get; set; }

        private bool IsPresentationViewInitialized { get; set; }

        private bool LockActivePage { get; set; }

        private object PageTimerEventHandlerLock { get; set; } = new object();
        private Timer PageTimer { get; set; }
        private TimeSpan PageTimeElapsed { get; set; } = TimeSpan.Zero;
        /// <summary>
        /// Starts true, so a page counts as being prepared until something clears it.
        /// </summary>
        private bool IsPreparingPage { get; set; } = true;
        
        /// <summary>
        /// The setter always raises all five notifications, even if the state is unchanged, because
        /// the Can properties are derived from the state.
        /// </summary>
        private MediaPlayerState MediaState
        { 
            get => _mediaState;
            set 
            {
                _mediaState = value;
                NotifyPropertyChanged(nameof(MediaState));
                NotifyPropertyChanged(nameof(CanPlay));
                NotifyPropertyChanged(nameof(CanPause));
                NotifyPropertyChanged(nameof(CanTogglePlayPause));
                NotifyPropertyChanged(nameof(CanScrubMedia));
            }
        }

        private string ActiveMediaURI { get; set; } = string.Empty;
        private string DrawnMediaURI { get; set; } = string.Empty;

        private PresentationPageViewModel DisplayedPageItem { get; set; }

        #endregion

        #region Pages

        private object SubViewLookupLock { get; set; } = new object();
        private Dictionary<string, PresentationSubView> SubViewLookups { get; set; } = new Dictionary<string, PresentationSubView>();

        /// <summary>
        /// CanSetPageToView is set back to true by every OnPageOpened call.
        /// </summary>
        private bool CanSetPageToView { get; set; } = true;
        /// <summary>
        /// Starts true, so the first page open leads to SetActivePageToView rather than activating
        /// a page.
        /// </summary>
        private bool IsActivePageStale { get; set; } = true;
        private bool IsPageOpened { get; set; }
        private bool IsTransitionComplete { get; set; }

        private SerialDelayedInvoker ActivatePageInvoker { get; set; } = new SerialDelayedInvoker(200);

        private double TransitionFraction { get; set; } = 1.1;
        private PresentationPageViewModel TransitionSource { get; set; }

        /// <summary>
        /// The full-screen feedback is used while presenting, the other one otherwise; both are
        /// compared as HyperlinkFeedback in OnElementLinkHover.
        /// </summary>
        private HyperlinkFeedback HyperlinkFeedbackInstance
        {
            get
            {
                if (!IsPresenting)
                {
                    return _hyperlinkFeedback;
                }

                return _fullScreenHyperlinkFeedback;
            }
        }

        #region Preview

        private PresentationPageViewModel PreviewPage { get; set; }

        #endregion

        private bool CanNavigatePage { get; set; }

        /// <summary>
        /// Null until OnCameraChanged records the camera of an editable page.
        /// </summary>
        private CameraInfo? DefaultPageCamera { get; set; }

        #endregion

        #endregion Private methods

        public bool IsMapPage
        {
            get
            {
                // Needs both the page's map flag and a non-empty viewable object path on the map
                // view of its definition.
                return ((ActivePage?.IsMapPage ?? false) && !string.IsNullOrEmpty((ActivePage.Definition as CIMMapPresentationPage)?.MapView?.MapView?.ViewableObjectPath));
            }
        }

        public string ActiveMapName
        {
            get
            {
                return (ActivePage as MapPresentationPage)?.MapView?.Map?.Name;
            }
        }

        /// <summary>
        /// The page number is 1-based: index 2 of 5 pages is formatted with 3 and 5.
        /// </summary>
        public string PageCountLabel
        {
            get
            {
                if (!HasPages)
                {
                    return string.Empty;
                }

                return string.Format(PresentationRes.PageCountFormat, SelectedPageIndex + 1, PageItems.Count);
            }
        }

        public string HiddenPageCountLabel
        {
            get
            {
                // Hidden pages are those whose IsVisible is false; with none the label is empty.
                var hiddenCount = PageItems.Where(item => !item.IsVisible).Count();
                return hiddenCount < 1 ? String.Empty : string.Format(PresentationRes.HiddenPageLabelFmt, hiddenCount);
            }
        }

        public string HiddenPageCountLabelPlaceholder
        {
            get
            {
                var hiddenCount = PageItems.Where(item => !item.IsVisible).Count();

                // The count is raised to at least 10, so the placeholder is formatted with a
                // number of at least two digits.
                if (hiddenCount < 10)
                {
                    hiddenCount = 10;
                }

                return string.Format(PresentationRes.HiddenPageLabelFmt, hiddenCount);
            }
        }

        public bool HasHiddenPages
        {
            get
            {
                var hiddenCount = PageItems.Where(item => !item.IsVisible);
                return hiddenCount.Any();
            }
        }

        /// <summary>
        /// Numbers the selected page among visible pages only. With A hidden and B and C visible,
        /// selecting C (index 2) gives 2 of 2; selecting hidden A gives IndexOf -1, shown as 0 of
        /// 2.
        /// </summary>
        public string PresentablePageCountLabel
        {
            get
            {
                if (!HasPages || (SelectedPageIndex < 0) || (SelectedPageIndex >= PageItems.Count))
                {
                    return string.Empty;
                }

                var presentablePageItems = PresentablePageItems.ToList();

                int index = presentablePageItems.IndexOf(PageItems[SelectedPageIndex]);

                return string.Format(PresentationRes.PageCountFormat, index + 1, presentablePageItems.Count);
            }
        }

        public int SelectedPageIndex
        {
            get
            {
                return _selectedPageIndex;
            }
            // The setter never writes _selectedPageIndex itself. An out-of-range value, or a
            // missing presentation, calls OnSelectedPageIndexChanged with the current index as
            // both old and new; a new valid value passes old and new; an equal valid value does
            // nothing. The call is not awaited, and the range comes from Presentation.GetPageCount
            // rather than PageItems.Count.
            set
            {
                if ((Presentation == null) ||
                    (value < 0) ||
                    (value >= Presentation.GetPageCount()))
                {
                    OnSelectedPageIndexChanged(_selectedPageIndex, _selectedPageIndex).NonAwaitCall("SelectedPageIndex");
                }
                else if (_selectedPageIndex != value)
                {
                    OnSelectedPageIndexChanged(_selectedPageIndex, value).NonAwaitCall("SelectedPageIndex");
                }
            }
        }

        public PresentationPage ActivePage
        {
            get
            {
                return ActivePageItem?.Page;
            }
        }

        public MapViewInternal ActivatedMapView
        {
            get
            {
                return ActivePageItem?.MapView;
            }
        }

        public bool IsActivatedMap
        {
            get
            {
                return (ActivatedMapView != null) && !IsPresenting && !IsPageNavigationMode;
            }
        }

        public bool IsHiddenActivePage
        {
            get
            {
                return (ActivePageItem != null) && !ActivePageItem.IsVisible;
            }
        }

        public PresentationPageViewModel ActivePageItem
        {
            get
            {
                // Null when there is no presentation or page list, or the index is outside
                // PageItems.
                if ((Presentation == null) ||
                    (PageItems == null) ||
                    (_selectedPageIndex < 0) ||
                    (_selectedPageIndex >= PageItems.Count))
                {
                    return null;
                }

                return PageItems[_selectedPageIndex];
            }
        }

        /// <summary>
        /// The first visible page after the selected one, skipping hidden ones. With index 1
        /// selected, page 2 hidden and page 3 visible, page 3 is returned; if none remains visible
        /// the result is null.
        /// </summary>
        public PresentationPageViewModel NextPageItem
        {
            get
            {
                if ((Presentation == null) ||
                    (PageItems == null))
                {
                    return null;
                }

                var index = _selectedPageIndex + 1;

                while (index < PageItems.Count)
                {
                    if (PageItems[index].IsVisible)
                    {
                        break;
                    }

                    index++;
                }

                if ((index < 0) ||
                    (index >= PageItems.Count))
                {
                    return null;
                }

                return PageItems[index];
            }
        }

        public bool HasNextPageItem
        {
            get
            {
                return NextPageItem != null;
            }
        }

        public ObservableCollectionFast<PresentationPageViewModel> PageItems { get; private set; } = new ObservableCollectionFast<PresentationPageViewModel>();

        public IEnumerable<PresentationPageViewModel> PresentablePageItems
        {
            get
            {
                // Evaluated lazily, so each enumeration reflects the pages' current visibility.
                return PageItems.Where(item => item.IsVisible);
            }
        }

        public Presentation Presentation
        {
            get
            {
                return _presentation;
            }
            // Assigning the same reference is a no-op; a non-null presentation also takes over
            // Caption, while null leaves Caption as it was.
            private set
            {
                if (_presentation == value)
                {
                    return;
                }

                _presentation = value;

                if (_presentation != null)
                {
                    Caption = _presentation.Name;
                }
            }
        }

        public Map PageGraphicsMap
        {
            get
            {
                return Presentation?.PageGraphicsMap;
            }
        }

        public bool CanShowBanner
        {
            get
            {
                // The banner shows only for an active map page outside page navigation mode and
                // outside full screen.
                return HasActivePage && IsMapPage && !IsPageNavigationMode && !IsFullScreen;
            }
        }

        public bool IsPageNavigationMode
        {
            get
            {
                return _isPageNavigationMode;
            }
            // Starts InternalSetPageNavigationMode with fixed flags and does not wait for it to
            // finish.
            private set
            {
                InternalSetPageNavigationMode(value, true, true, false, true).NonAwaitCall("IsPageNavigationMode");
            }
        }
    }
}
