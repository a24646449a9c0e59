/*
 * Drives a presentation pane: a page timer steps page transitions, hold times, video pauses and
 * automatic advancement, while PresentPageInternal resets the transition state that the timer then
 * consumes. UpdateDamlState turns the pane's current properties into named UI states, and
 * OnPropertiesChanged points the readout views at the current map view and raises change
 * notifications for the bound properties. Page view models are rebuilt from the presentation's
 * pages, reusing existing ones. Sub map views are cached in SubViewLookups under SubViewLookupLock
 * and reinitialized on each request. Closing removes event subscriptions, and uninitializing
 * publishes Closing and Closed events around the teardown.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Editing.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Presentations.Ribbon;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Presentations.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Threading;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using HorizontalAlignment = ArcGIS.Core.CIM.HorizontalAlignment;
using CoreFramework = ArcGIS.Desktop.Framework;
using GraphicFactory = ArcGIS.Desktop.Layouts.GraphicFactory;

namespace ArcGIS.Desktop.Internal.Presentations
{
	/// <summary>
	/// Pane view for a presentation.
	/// </summary>
	internal partial class PresentationViewModel : ViewerPaneViewModel, IPresentationPane, IContentsProvider, IPresentationViewFeedback,
		IPresentationViewDelegate, ILayoutViewInternal, INotifyPropertyChanged
	{
		/// <summary>
		/// Runs on each page-timer tick and returns at once unless presenting and not preparing a
		/// page; any exception thrown inside is swallowed, so a failing tick does not propagate to
		/// the timer. It reads and writes IsTransitionComplete, TransitionFraction, PageTimeElapsed
		/// and PageTimer, which PresentPageInternal resets for each new page.
		/// </summary>
		private void HandlePageTimerEvent()
		{
			try
			{
				if (!IsPresenting || IsPreparingPage)
					return;

				if (PageTimer == null)
					return;

				// Snapshot taken before OnPageTransition can change IsTransitionComplete, so the
				// block below can detect the exact tick on which the transition finished.
				var oldTransitionComplete = IsTransitionComplete;
				var page = ActivePageItem;
				// A page with no definition, or a hidden page, is skipped by advancing
				// immediately.
				if (page?.Page?.Definition == null || !page.Page.IsVisible)
				{
					AdvancePage();
					return;
				}

				// Was the active page ready for animated presenting (i.e. fully prepared).
				if (!page.IsReadyForPresenting)
					return;

				// Determine when to begin a new transition effect (typically animation).
				if (!IsTransitionComplete)
					OnPageTransition();

				var videoPage = page as VideoPageViewModel;

				// Runs once per page: only on the tick where the transition changes from
				// incomplete to complete, and never in preview.
				if (!oldTransitionComplete && IsTransitionComplete && !IsPreview)
				{
					// Restart the page time once the transition has completed.
					PageTimeElapsed = System.TimeSpan.Zero;

					// Video pages return here, so the identify restore and the forced final frame
					// below are not applied to them on this tick.
					if (videoPage != null)
					{
						if (videoPage.AutoPlay)
							PlayMedia(videoPage);
						else
							Pause();
						return;
					}

					// Restore identify once the page transition has completed.
					if (page.Page.IsMapPage)
						ArcGIS.Desktop.Internal.Mapping.PresentationUtils.RestoreIdentify();

					// Force transition apply effects when completed (ie. non-animated zoom to).
					OnTransitionFrame(1.0);

					NotifyPropertyChanged(() => CanPause);
				}

				// While a transition is running, each tick renders the current fraction and
				// returns, so hold time does not accrue until the transition has finished.
				if (!IsTransitionComplete)
				{
					OnTransitionFrame(TransitionFraction);
					return;
				}

				// Preview shows only the transition of each page: the timer is disposed and the
				// next page follows as soon as the transition ends.
				if (IsPreview)
				{
					PageTimeElapsed = System.TimeSpan.Zero;
					PageTimer?.Dispose();
					PageTimer = null;
					AdvancePage();
					return;
				}

				if (page.IsTimerPaused)
					return;

				//While a video is playing we are going to pause the timer so we don't advance to the next page
				if (videoPage != null)
				{
					// A playing or paused video holds the page; hold time accrues only once the
					// media is in another state.
					if (MediaState == MediaPlayerState.Playing || MediaState == MediaPlayerState.Paused)
						return;
				}

				// Elapsed time counts ticks times PageTimerInterval, not wall-clock time. With a
				// 100 ms interval and an EffectiveHoldTime of 5, the hold expires on the 50th
				// counted tick after the transition.
				PageTimeElapsed += System.TimeSpan.FromMilliseconds(PageTimerInterval);

				// Determine if this page should automatically advance.
				var autoAdvance = IsPreview || page.Page.Definition.IsAutomaticAdvancement;

				// Test if the presentation should advance to the next page.
				var timeExpired = false;
				if (autoAdvance)
				{
					// The value is in milliseconds, so the hold time, in seconds, is scaled by
					// 1000 before comparing.
					var elapsedSeconds = PageTimeElapsed.TotalMilliseconds;
					if (IsPreview)
						elapsedSeconds = 1000.0;

					timeExpired = elapsedSeconds >= (page.EffectiveHoldTime * 1000.0);
				}

				// A page without automatic advancement stops the timer on its first counted tick
				// and then stays until navigation; an auto-advancing page stops the timer and
				// advances once its hold time is reached.
				if (!autoAdvance || timeExpired)
				{
					PageTimeElapsed = System.TimeSpan.Zero;
					PageTimer?.Dispose();
					PageTimer = null;
					if (autoAdvance)
						AdvancePage();
				}
			}
			catch (System.Exception ) { }
		}

		/// <summary>
		/// Does nothing for an index outside PageItems. Otherwise it pauses, stops outgoing media,
		/// chooses the page the transition starts from, updates the selected index and TOC, resets
		/// the transition state so the next timer tick begins the transition, makes the page active
		/// in the view, and then starts presenting and playback.
		/// </summary>
		private async Task PresentPageInternal(int pageIndex)
		{
			//Disable identify upon leaving.
			ArcGIS.Desktop.Internal.Mapping.PresentationUtils.DisableIdentify();

			// Only enter new pages
			PresentationPageViewModel newPage = null;
			if (pageIndex >= 0 && pageIndex < PageItems.Count)
				newPage = PageItems[pageIndex];

			if (newPage == null)
				return;

			//Reset everything
			Pause();

			// Ends any presenting state left on the target page before StartPresenting is called
			// on it below.
			newPage.EndPresenting();

			//Stop the video before transitioning
			var oldVideoPage = ActivePageItem as VideoPageViewModel;
			// The outgoing page's media state is set only when media is playing or paused; the
			// flag passed is true when that page is not a video page or does not auto-play.
			if (MediaState == MediaPlayerState.Playing || MediaState == MediaPlayerState.Paused)
				SetMediaState(oldVideoPage, oldVideoPage == null || !oldVideoPage.AutoPlay, updateUI: true, setPosition: true, double.NaN);

			//Move to next page.
			var pageSource = _selectedPageIndex;

			// If the current page index is not a valid page, or when moving forward, the transition starts from the target page.
			if (pageSource < 0 || pageSource >= PageItems.Count || pageIndex > _selectedPageIndex)
				pageSource = pageIndex;

			// The source was chosen above: going back from page 5 to page 3 keeps 5 as the source,
			// while going forward from 3 to 5 uses 5 itself. TransitionSource is cleared here and
			// set again only after the index and TOC are updated.
			TransitionSource = null;
			// The backing field is written directly, and the dependent properties are notified by
			// hand just below.
			if (pageIndex != SelectedPageIndex)
				_selectedPageIndex = pageIndex;

			NotifyPropertyChanged(() => NextPageItem);
			NotifyPropertyChanged(() => HasNextPageItem);
			NotifyPropertyChanged(() => CanPresentPreviousPage);

			//Sync TOC with selected page
			var pageURI = ActivePage?.URI;
			// The TOC selection is not synced during preview.
			if (!string.IsNullOrEmpty(pageURI) && !IsPreview)
				TOCControlViewModel?.SelectPageByURIs(new[] { pageURI });

			TransitionSource = PageItems[pageSource];
			// Activates the top-most map if there is one.
			if (PresentationsModule.Mapping.ActiveMapView is PresentationSubView topMap)
				topMap.Activate(false);

			// HandlePageTimerEvent reads these two values: with IsTransitionComplete false, the
			// next tick starts OnPageTransition from fraction zero.
			IsTransitionComplete = false;
			TransitionFraction = 0.0;

			//see the MediaPosition Update. Can't pick it up there because the position doesn't change fast enough after
			//a page switch - it's actually still 0! A change from 0 to 0.2*X doesn't trigger the event
			//so anyone listening doesn't pick up that the timeline is moving. Setting it to 0 first here
			//means any change we make in the next few lines will be detected.
			_mediaPosition = 0.0;
			NotifyPropertyChanged(() => MediaPosition);

			IsPaused = false;

			#region Update Presentation ActivePage (to View); Raise Property Changed Events

			// Awaited so that the page is active in the view before its presenting starts.
			await SetActivePageToViewAsync(false);

			OnPropertiesChanged();

			#endregion

			await ActivePageItem?.StartPresenting();

			// Playback resumes only after the new page has started presenting.
			Play(true, true);
		}

		/// <summary>
		/// Removes itself on the first raise, so only one initial draw is handled.
		/// </summary>
		private void View_InitialDraw(object sender, System.EventArgs e)
		{
			if (_view != null)
				_view.InitialDraw -= View_InitialDraw;
		}

		#region Property & State Changed Implementation

		/// <summary>
		/// Each named state is explicitly activated or deactivated on every call, so the states are
		/// recomputed from the current properties rather than toggled, and each enabled/disabled
		/// pair stays mutually exclusive.
		/// </summary>
		protected override void UpdateDamlState()
		{
			base.UpdateDamlState();

			// These states control UI.
			base.State.Activate(ArcGIS.Desktop.Internal.Mapping.PresentationUtils.GetGraphicsLayersExistStateID());
			if (HasPages)
				base.State.Activate("esri_presentations_hasPages");
			else
				base.State.Deactivate("esri_presentations_hasPages");

			if (HasActivePage)
				base.State.Activate("esri_presentations_hasActivePage");
			else
				base.State.Deactivate("esri_presentations_hasActivePage");

			// Graphics editing is enabled only in page navigation mode, when not presenting, and
			// when the active page is visible and unlocked.
			if (_isPageNavigationMode && !IsPresenting && ActivePage != null && ActivePage.IsVisible &&
				!ActivePage.IsLocked)
			{
				base.State.Activate("esri_presentations_graphicsEditingEnabledState");
				base.State.Deactivate("esri_presentations_graphicsEditingDisabledState");
			}
			else
			{
				base.State.Activate("esri_presentations_graphicsEditingDisabledState");
				base.State.Deactivate("esri_presentations_graphicsEditingEnabledState");
			}

			// Map navigation state.
			if (IsMapPage)
			{
				base.State.Activate("esri_presentations_isMapPage");
				// On a map page, mapFrameActivated is the inverse of page navigation mode; off a
				// map page both map states are cleared.
				if (_isPageNavigationMode)
					base.State.Deactivate("esri_presentations_mapFrameActivated");
				else
					base.State.Activate("esri_presentations_mapFrameActivated");
			}
			else
			{
				base.State.Deactivate("esri_presentations_isMapPage");
				base.State.Deactivate("esri_presentations_mapFrameActivated");
			}

			if (IsPresenting)
				base.State.Activate("esri_presentations_isPresenting");
			else
				base.State.Deactivate("esri_presentations_isPresenting");

			if (Presentation?.HasBrokenSources ?? false)
				base.State.Activate("esri_presentations_hasBrokenSources");
			else
				base.State.Deactivate("esri_presentations_hasBrokenSources");

			// Page states
			if (Presentation?.HasVisiblePages ?? false)
				base.State.Activate("esri_presentations_hasVisiblePages");
			else
				base.State.Deactivate("esri_presentations_hasVisiblePages");

			// Having no active page counts as both locked and hidden, so controls tied to these
			// states are off when nothing is active.
			if (ActivePageItem == null || !ActivePage.IsVisible || ActivePage.IsLocked)
				base.State.Activate("esri_presentations_isPageLocked");
			else
				base.State.Deactivate("esri_presentations_isPageLocked");

			if (ActivePageItem == null || !ActivePage.IsVisible)
				base.State.Activate("esri_presentations_isPageHidden");
			else
				base.State.Deactivate("esri_presentations_isPageHidden");
		}

		/// <summary>
		/// Updates the readout views before raising notifications, so bindings that react to them
		/// read the current map views.
		/// </summary>
		protected void OnPropertiesChanged()
		{
			// Update active view states first.
			if (ReadoutViewModel.ActiveView != MapView)
				ReadoutViewModel.ActiveView = ReadoutViewModel.MapView = MapView;

			// Activated map is for maps listed in the TOC.
			if (IsActivatedMap)
				MapReadoutViewModel.ActiveView = MapReadoutViewModel.MapView = ActivatedMapView;

			// The same DrawingAlertsIndicator is shared by MapReadoutViewModel and ReadoutViewModel, so we just need to set one of them.
			ReadoutViewModel.DrawingAlertsIndicator.PaneView = MapView;

			((IDrawingAlertPane)this).RefreshNotifications();

			NotifyPropertyChanged(() => ActivePage);
			NotifyPropertyChanged(() => IsPageNavigationMode);

			NotifyPropertyChanged(() => CanExitMapNavigation);
			NotifyPropertyChanged(() => CanShowBanner);
			NotifyPropertyChanged(() => CanShowStatusBar);
			NotifyPropertyChanged(() => HasActivePage);
			NotifyPropertyChanged(() => HasMultiplePages);
			NotifyPropertyChanged(() => HasPages);
			NotifyPropertyChanged(() => IsMapPage);
			NotifyPropertyChanged(() => SelectedPageIndex);

			NotifyPropertyChanged(() => IsActivatedMap);
			NotifyPropertyChanged(() => ActivatedMapView);
			NotifyPropertyChanged(() => PageCountLabel);
			NotifyPropertyChanged(() => HiddenPageCountLabel);
			NotifyPropertyChanged(() => HiddenPageCountLabelPlaceholder);
			NotifyPropertyChanged(() => HasHiddenPages);
			NotifyPropertyChanged(() => PresentablePageCountLabel);
			NotifyPropertyChanged(() => ActiveReadoutViewModel);
			NotifyPropertyChanged(() => CanZoomPage);
			NotifyPropertyChanged(() => ShowSpeakerNotes);
			NotifyPropertyChanged(() => SpeakerNotesGridWidth);
			NotifyPropertyChanged(() => IsHiddenActivePage);

			// Only the page equal to ActivePageItem ends up active; none does when it is null.
			foreach (var subPage in PageItems)
			{
				subPage.IsActive = subPage == ActivePageItem;
			}
		}

		/// <summary>
		/// Applies only when the CIM view is a CIMGenericView. It writes the path, name, selected
		/// index and speaker-notes settings into ViewProperties under the key names' strings,
		/// creating the dictionary if needed and overwriting existing keys.
		/// </summary>
		protected void UpdateViewProperties()
		{
			if (!(_cimView is CIMGenericView cimGenericView))
				return;

			if (cimGenericView.ViewProperties == null)
			{
				cimGenericView.ViewProperties = new Dictionary<string, object>();
			}
			cimGenericView.ViewProperties[ViewPropertyKeys.Path.ToString()] = PresentationURI;
			cimGenericView.ViewProperties[ViewPropertyKeys.Name.ToString()] = Caption;
			cimGenericView.ViewProperties[ViewPropertyKeys.SelectedPageIndex.ToString()] = _selectedPageIndex;
			cimGenericView.ViewProperties[ViewPropertyKeys.ShowSpeakerNotes.ToString()] = _showSpeakerNotes;
			cimGenericView.ViewProperties[ViewPropertyKeys.SpeakerNotesPercentWidth.ToString()] = _speakerNotesPercentWidth;
		}

		#endregion

		/// <summary>
		/// Notifies us when a presentation change event takes place.
		/// </summary>
		/// <param name="eventArgs"></param>
		private void OnPresentationChanged(InternalPresentationEventArgs eventArgs)
		{
			// Ignored before initialization and for events about other presentations.
			if (!IsInitialized || eventArgs.URI != PresentationURI)
				return;

			// A color management change cancels any preview and recolors maps without awaiting
			// either, and returns without the page update below.
			if (eventArgs is PresentationColorManagementChangedEventArgs)
			{
				Util.NonAwaitCall(CancelPreview(updateUI: true), callerName: nameof(OnPresentationChanged));
				Util.NonAwaitCall(async () => await UpdateMapColorizingAsync(), nameof(OnPresentationChanged));
				return;
			}

			// Update page when modified.
			ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
			{
				// The page update is scheduled on the UI thread, not run inline.
				OnPageUpdated(ColorMgmtArgsInterop);
			}, DispatcherPriority.Normal, true);
		}

		/// <summary>
		/// Reconciles PageItems with the given pages: view models whose page is still present are
		/// reused, new ones are created, and indices are renumbered from 1 in the given order. For
		/// old items [A, B, C] and pages [A, C, D], A gets 1, C gets 2, D is created with 3 and B
		/// is dropped.
		/// </summary>
		private void ReloadPresentationPageViewModels(IEnumerable<PresentationPage> pages)
		{
			// With no page items yet, the view zooms to the full page extent; the call is started
			// without awaiting.
			if (!PageItems.Any())
			{
				ZoomToFullPageExtentAsync();
			}

			int order = 0;
			List<PresentationPageViewModel> lst = new();

			//Grab the page(s) by their containers, dictionary for direct lookups
			var oldPages = new Dictionary<PresentationPage, PresentationPageViewModel>();
			var removedPages = new HashSet<PresentationPageViewModel>();
			foreach (var vm in PageItems)
			{
				// TryAdd keeps the first view model when two share the same page.
				oldPages.TryAdd(vm.Page, vm);
				removedPages.Add(vm);
			}
			foreach (var page in pages)
			{
				//Existing page(s) are kept and re-indexed
				order++;
				if (oldPages.TryGetValue(page, out var vm))
				{
					vm.Index = order;
					lst.Add(vm);
					removedPages.Remove(vm);
					continue;
				}
				var nuPage = PresentationPageViewModel.Create(page, order);
				nuPage.OnPageUpdated(ColorMgmtArgsInterop);
				lst.Add(nuPage);
			}

			// Reset replaces the whole collection in one call with the reconciled list.
			PageItems.Reset(lst);
			CheckBrokenPageSources();
			
			TOCControlViewModel?.LoadChildren();

			OnPropertiesChanged();
		}

		#region Presentation View Handling

		/// <summary>
		/// Sets _disposed first, then removes each event, application and settings handler listed
		/// here before base closing runs.
		/// </summary>
		protected override void OnClosed()
		{
			_disposed = true;
			InternalPresentationEvent.Unsubscribe(OnPresentationChanged);
			InternalPresentationEvent.Unsubscribe(OnPresentationEventHandler);
			InternalElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
			ActivePaneChangedEvent.Unsubscribe(OnActivePaneChanged);
			ActiveToolChangedEvent.Unsubscribe(OnActiveToolChanged);
			ElementEvent.Unsubscribe(OnElementEvent);
			ColorVisionDeficiencyModeChangedEvent.Unsubscribe(OnColorVisionModeChanged);
			Application.Current.Activated -= CheckVideoSource;
			Layouts.Properties.Settings.Default.PropertyChanged -= LayoutSettingChanged;

			base.OnClosed();
		}

		/// <summary>
		/// Destroys the presentation pane contents.
		/// </summary>
		/// <returns>The asynchronous task.</returns>
		protected override async Task UninitializeAsync()
		{
			// Closing is published before teardown and Closed after it, so listeners can act while
			// the view still exists and again once it is gone.
			PresentationViewEvent.Publish(new PresentationViewEventArgs
			{
				PresentationView = PresentationView,
				Hint = PresentationViewEventHint.Closing
			});

			// The shared pane list is modified only under CurrentViewPanesLock.
			lock (CurrentViewPanesLock)
			{
				if (CurrentPresentationViewPanes.Contains(this))
					CurrentPresentationViewPanes.Remove(this);
			}

			if (_view != null)
			{
				_view.ViewerDrawingCompleted -= View_DrawingCompleted;
			}

			//Clear pages
			PageItems.Clear();

			//Notify listeners that the presentation manager is about to close
			InternalPresentationEvent.Publish(new PresentationPaneClosedEventArgs
			{
				URI = PresentationURI,
				VM = this
			});
			// The MapView notification and the initialized flag change only after base
			// uninitialization completes.
			await base.UninitializeAsync();

			//Fire event for the MapView getting cleared
			NotifyPropertyChanged(() => MapView);
			IsPresentationViewInitialized = false;

			PresentationViewEvent.Publish(new PresentationViewEventArgs
			{
				PresentationView = PresentationView,
				Hint = PresentationViewEventHint.Closed
			});
		}

		/// <summary>
		/// Handles a change of the selected page.
		/// </summary>
		/// <returns>The asynchronous task.</returns>
		private async Task OnSelectedPageIndexChanged(int oldIndex, int newIndex, bool keepsActivation = false)
		{
			//Only invoke when initialized
			if (Project.Current == null || !IsPresentationViewInitialized || MapView?.PresentationViewer == null)
				return;

			if (!IsPresenting && oldIndex >= 0)
				Project.Current.SetDirty(true);

			//Ensure preview is cancelled
			await CancelPreview(updateUI: true);

			//Do not zoom to first page if nothing yet selected.
			//We want to stay on page graphics map not map frame initially.
			bool hasPage = PageGraphicsMap != null && Presentation.GetPageCount() > 0 && ActivePage?.Definition != null;

			_selectedPageIndex = newIndex;
			OnPropertiesChanged();
			// Outside page navigation mode and not presenting, the view returns to page navigation
			// unless keepsActivation is set and the new page is a visible, unlocked map page with
			// a definition.
			if (!IsPageNavigationMode && !IsPresenting)
			{
				if (!keepsActivation || !IsMapPage || ActivePage.Definition == null ||
					ActivePage.Definition.Locked || !ActivePage.Definition.Visibility)
					await InternalSetPageNavigationMode(true, false, true, false, false);
			}

			if (!hasPage)
			{
				// *Sets selection in Highlights list to first page.
				SetActivePageToView();
			}
			else
			{
				// *Sets selection in Highlights list to specified page.
				SetActivePageToView();
			}

			InternalPresentationEvent.Publish(new PresentationActivePageChangedEventArgs
			{
				VM = this,
				OldPageIndex = oldIndex,
				NewPageIndex = newIndex,
				Page = ActivePage
			});

			// The selection event carries null when there is no page, and the selected items only
			// on the first selection (oldIndex below 0); other changes publish no selection event.
			if (!hasPage)
			{
				InternalPresentationEvent.Publish(new PresentationPageSelectionChangedEventArgs
				{
					VM = this,
					SelectedPageVMs = null
				});
			}
			else if (oldIndex < 0)
			{
				InternalPresentationEvent.Publish(new PresentationPageSelectionChangedEventArgs
				{
					VM = this,
					SelectedPageVMs = SelectedPageItems()
				});
			}

			UpdateDamlState();
		}

		/// <summary>
		/// Returns the largest Index among selected items minus one, turning the 1-based Index into
		/// a 0-based position. With selected indices 2 and 5 it returns 4; with nothing selected it
		/// returns PageItems.Count - 1.
		/// </summary>
		private int LastSelectedPageIndex()
		{
			var selPages = SelectedPageItems();

			// *Select PageItems.Count not ActivePage
			var firstSelectedPageIndex = PageItems.Count;
			if (selPages.Count > 0)
			{
				// *Select last graphic page first
				firstSelectedPageIndex = -1;
				foreach (var selPage in selPages)
				{
					if (firstSelectedPageIndex < selPage.Index)
						firstSelectedPageIndex = selPage.Index;
				}
			}

			return firstSelectedPageIndex - 1; // Convert graphic page index to view index
		}

		/// <summary>
		/// ActiveSubView is assigned the result even when it is null.
		/// </summary>
		private async Task<PresentationSubView> GetOrCreateSubMapView(string mapURI, CIMMapView cimMapView)
		{
			var result = await DoGetOrCreateSubMapView(mapURI, cimMapView);
			MapView.ActiveSubView = result;
			return result;
		}



		private async Task<PresentationSubView> DoGetOrCreateSubMapView(string mapURI, CIMMapView cimMapView)
		{
			// Returns null when no project map has the given path, and also when there is no
			// project or map list.
			if (!Project.Current?.GetMaps()?.Where(item => item.Path == mapURI)?.Any() ?? true)
				return null;

			// refs to sub map view (and _cimMapViews) must be kept or sub views will get GC'ed and closed automatically
			PresentationSubView subMapView = null;
			if (MapView.PresentationViewer is IMapViewer && !string.IsNullOrEmpty(mapURI))
			{
				// -1 marks the absence of a project, which skips view creation below.
				var projectID = Project.Current?.GetID() ?? -1;
				if (cimMapView != null && projectID >= 0)
				{
					var dictKey = PresentationUtils.CreateMapViewKey(mapURI, cimMapView.ViewingMode);
					int hashID = MapView.PresentationViewer.GetSubMapView(dictKey);
					// A negative id from the viewer means it has no sub map view for this key, so
					// no view is created.
					if (hashID < 0)
					{
						return null;
					}

					// Lookup and creation happen under SubViewLookupLock; a null cached entry is
					// removed and replaced by a new view built from a clone of the CIM map view.
					lock (SubViewLookupLock)
					{
						if (SubViewLookups.ContainsKey(dictKey))
						{
							var t = SubViewLookups[dictKey];
							if (t != null)
							{
								subMapView = t;
							}
							else
							{
								SubViewLookups.Remove(dictKey);
							}
						}

						if (subMapView == null)
						{
							subMapView =
								PresentationsModule.Mapping.CreatePresentationView(projectID, null,
									cimMapView.Clone(), MapView.ViewerID, hashID) as PresentationSubView;
							SubViewLookups[dictKey] = subMapView;
						}
					}

					// Initialization, navigation and the delegate are applied on every call,
					// including for a cached view.
					await subMapView.Initialize(MapView, null); // uses MapView.PresentationViewer.

					subMapView.Navigation = new FullScreenNavigation(subMapView, _fullScreenHyperlinkFeedback, null);

					subMapView.ViewDelegate = this;
				}
			}

			return subMapView;
		}

		/// <summary>
		/// Margins are fractions of the extent's width and height, measured inward from each edge.
		/// For an extent 10 by 7.5 from the origin with the title margins (left and right 0.05, top
		/// 0.05, bottom 0.8), the box spans x 0.5 to 9.5 and y 6.0 to 7.125. The text is black, 30
		/// point Arial Regular.
		/// </summary>
		private static CIMGraphicElement CreateRectangleText(Map map,
			GraphicsLayer layer, WKSEnvelope extent, CIMMargin m, string name, HorizontalAlignment align, string placeholderText)
		{
			var w = extent.XMax - extent.XMin;
			var h = extent.YMax - extent.YMin;
			var min = new Coordinate2D(extent.XMin + w * m.Left, extent.YMin + h * m.Bottom);
			var max = new Coordinate2D(extent.XMax - w * m.Right, extent.YMax - h * m.Top);
			var env = EnvelopeBuilderEx.CreateEnvelope(min, max);
			var symbol = SymbolFactory.Instance.ConstructTextSymbol(
				ColorFactory.Instance.BlackRGB, 30, "Arial", "Regular");
			symbol.HorizontalAlignment = align;
			string placehold = placeholderText;
			var textGraphic = GraphicFactory.Instance.CreateSimpleTextGraphic(TextType.RectangleParagraph, env, symbol, placehold);

			return new CIMGraphicElement
			{
				Graphic = textGraphic,
				Name = name
			};
		}

		/// <summary>
		/// A Blank template leaves the page unchanged; other templates get a centered title, and
		/// TitleAndParagraph also gets a left-aligned paragraph. All elements are inserted into the
		/// page's element container by a single operation run through OperationManager.
		/// </summary>
		private void PopulateBlankPage(PresentationPage page, BlankPageTemplateType template)
		{
			if (template == BlankPageTemplateType.Blank)
				return;

			var extent = Presentation.LocalExtent;
			var map = PageGraphicsMap;
			var layer = page.ElementContainer;

			// Title.
			var titleMargins = new CIMMargin
			{
				Left = 0.05,
				Right = 0.05,
				Top = 0.05,
				Bottom = 0.8
			};

			List<CIMGraphicElement> graphicElements = new List<CIMGraphicElement>();
			var title = CreateRectangleText(map, layer, extent, titleMargins, PresentationRes.Title, HorizontalAlignment.Center, PresentationRes.Title);
			graphicElements.Add(title);

			// The paragraph spans from 5% to 75% of the page height, below the title band at 80%
			// to 95%.
			var paragraphMargins = new CIMMargin
			{
				Left = 0.05,
				Right = 0.05,
				Top = 0.25,
				Bottom = 0.05
			};

			// Paragraph.
			if (template == BlankPageTemplateType.TitleAndParagraph)
			{
				var text = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.ParagraphElement;
				var paragraph = CreateRectangleText(map, layer, extent, paragraphMargins, PresentationRes.Paragraph, HorizontalAlignment.Left, text);
				graphicElements.Add(paragraph);
			}

			var insertOperation = new InsertElementsOperation(layer, graphicElements.ToArray(), string.Empty, null, -1, true);
			OperationManager.Do(insertOperation);
		}

		/// <summary>
		/// Acts only on events for this pane's MapView and only when the mode differs from the
		/// stored one. The change is applied on the QueuedTask by setting a modified clone as the
		/// new definition; errors are written to the event log rather than thrown.
		/// </summary>
		protected virtual void OnColorVisionModeChanged(ColorVisionDeficiencyModeChangedEventArgs eventArgs)
		{
			if (Presentation?.Definition == null || eventArgs.Owner != MapView)
				return;

			if (Presentation.Definition.ColorVisionDeficiencyMode == eventArgs.NewMode || OperationManager == null)
				return;

			// Copied into a local before queuing, so the queued work uses this event's mode.
			ColorVisionDeficiencyType newCVD = eventArgs.NewMode;
			Util.NonAwaitCall(QueuedTask.Run(() =>
			{
				try
				{
					// Checked again because the presentation may have changed before the queued
					// work runs.
					if (Presentation?.Definition == null)
						return;
					var cim = Presentation.Definition.Clone() as CIMPresentation;
					cim.ColorVisionDeficiencyMode = newCVD;
					Presentation.SetDefinition(cim);
					// local update
					Presentation.Definition.ColorVisionDeficiencyMode = newCVD;
				}
				catch (Exception ex)
				{
					ArcGIS.Desktop.Framework.Utilities.EventLog.Write(
						ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error,
						"Save CVD to page definition: " + ex.Message);
				}

			}), callerName: nameof(OnColorVisionModeChanged));
		}

		/// <summary>
		/// A deleted project item triggers the broken-source check and a UI state refresh.
		/// </summary>
		private void OnProjectItemDeleted(ProjectItemDeletedEventArgs e)
		{
			CheckBrokenPageSources();
		}

		/// <summary>
		/// Changes to paused drawing, refresh or cancel, or paused symbol animation cancel the
		/// preview, only while previewing; a drawing-pause change also updates the icon in any
		/// mode.
		/// </summary>
		private void ReadoutViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			bool shouldCancelPreview = false;
			if (e.PropertyName == nameof(ReadoutViewModel.IsDrawingPaused))
			{
				shouldCancelPreview = true;
				SetIcon();
			}
			else if (e.PropertyName == nameof(ReadoutViewModel.IsRefreshOrCancelClicked))
				shouldCancelPreview = true;
			else if (e.PropertyName == nameof(ReadoutViewModel.IsSymbolAnimationPaused))
				shouldCancelPreview = true;

			if (IsPreview && shouldCancelPreview)
				Util.NonAwaitCall(CancelPreview(updateUI: true), callerName: nameof(ReadoutViewModel_PropertyChanged));
		}

		/// <summary>
		/// Reacts only to the guide color setting, and reloads the color before redrawing the
		/// guides so they use it.
		/// </summary>
		private async void LayoutSettingChanged(object sender, PropertyChangedEventArgs e)
		{
			//Update the guide colors when the layout setting changes
			if (e.PropertyName == "GuideColorXml")
			{
				await LoadGuideColor();
				ShowGuides(true, true, double.NaN, double.NaN);
			}
		}

		/// <summary>
		/// Skipped with no presentation or before initialization; otherwise the broken-source check
		/// runs first so the refreshed UI states reflect its result.
		/// </summary>
		private void CheckBrokenPageSources()
		{
			if (Presentation == null || !Initialized)
				return;

			Presentation.CheckBrokenDataSources();
			UpdateDamlState();
		}

		#endregion
	}
}
