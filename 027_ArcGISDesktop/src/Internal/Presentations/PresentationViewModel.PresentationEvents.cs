using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Presentations.Events;
using CIMPresentationTransitionType = ArcGIS.Core.Internal.CIM.PresentationTransitionType;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal partial class PresentationViewModel : ViewerPaneViewModel, IPresentationPane, IContentsProvider, IPresentationViewFeedback, IPresentationViewDelegate, ILayoutViewInternal
	{


		private async void OnPresentationEventHandler(InternalPresentationEventArgs eventArgs)
		{
			// ignore events for other presentations
			if (PresentationURI != eventArgs.URI)
				return;

			if (eventArgs is PresentationRenamedEventArgs renamedArgs)
			{
				// a pending preview could hold a reference to the definition which we will be restoring from the rename.
				// cancel the preview so its reference is released.
				await CancelPreview();

				Caption = renamedArgs.NewName;
				Presentation = await PresentationsModule.Current.GetPresentationAsync(PresentationURI, true);

				PresentationEvent.Publish(new PresentationEventArgs
				{
					Presentation = Presentation,
					Hint = PresentationEventHint.PropertyChanged
				});
			}
			else if (eventArgs is PresentationPageSettingsChangedEventArgs pageSettingsChangedArgs)
			{
				// a pending preview could hold a reference to the .Page->.Definition which we will be restoring from the new settings.
				// cancel the preview so its reference is released.
				await CancelPreview();

				if (pageSettingsChangedArgs.IsAspectRatioChanged
					|| pageSettingsChangedArgs.IsPageUnitsChanged	//may introduce rounding error
					|| pageSettingsChangedArgs.IsPageSizeChanged)	//may introduce rounding error
				{
					// Size, units or aspect changes need the page pushed to the view again; other
					// setting changes only affect guides.
					await SetActivePageToViewAsync();
					NotifyPropertyChanged(nameof(AspectRatio));

					if (ActivePageItem != null)
					{
						// Old and new indexes are equal; this only tells listeners the active page
						// must be refreshed.
						InternalPresentationEvent.Publish(new PresentationActivePageChangedEventArgs
						{
							VM = this,
							OldPageIndex = _selectedPageIndex,
							NewPageIndex = _selectedPageIndex,
							Page = ActivePage
						});
					}
				}
				else
				{
					ShowGuides(!IsPresenting, false, double.NaN, double.NaN);
				}

				PresentationEvent.Publish(new PresentationEventArgs
				{
					Presentation = Presentation,
					Hint = PresentationEventHint.PageSettingChanged,
					OldPageSettings = pageSettingsChangedArgs.OldPageSettings
				});
			}
			else if (eventArgs is PresentationRemovedEventArgs)
			{
				// a pending preview could hold a reference to the presentation document which we will be closing
				// so cancel the preview before we close it so its reference is released.
				await CancelPreview();
				Close();
			}
			else if (eventArgs is PresentationPagesResetEventArgs pagesResetArgs)
			{
				await CancelPreview();
				var oldPage = ActivePage;

				var pageIndex = this._selectedPageIndex;
				List<PresentationPage> pages = this._presentation.GetAllPages().ToList();
				if (pagesResetArgs.AddedPages.Length > 0)
				{
					// pages were added.
					// activate the last one added
					var uriIndexPairs = new Dictionary<PresentationPage, int>();
					// Map each current page to its position so the added pages can be found
					// without a nested search.
					for (int i = 0; i < pages.Count; i++)
					{
						uriIndexPairs[pages[i]] = i;
					}

					// Walk the added pages from the end so the last added page that still exists
					// wins; if none of them is in the current list, the previous selection index
					// is kept.
					for (int i = pagesResetArgs.AddedPages.Count() - 1; i >= 0; i--)
					{
						if (uriIndexPairs.ContainsKey(pagesResetArgs.AddedPages[i]))
						{
							pageIndex = uriIndexPairs[pagesResetArgs.AddedPages[i]];
							break;
						}
					}
				}
				else if (pagesResetArgs.RemovedPages.Length == 0
					&& pagesResetArgs.Pages.Length == PageItems.Count)
				{
					// only the order of the pages changed
					// activate the page with the same URI as the current page (might have moved)
					string oldPageURI = ActivePage?.URI;
					if (!string.IsNullOrEmpty(oldPageURI))
					{
						for (int i = 0; i < pages.Count; i++)
						{
							if (pages[i].URI == oldPageURI)
							{
								pageIndex = i;
								break;
							}
						}
					}
				}

				// adjust for the removal of the currently selected page
				if (pageIndex < 0)
					pageIndex = -1;
				else if (pageIndex >= pages.Count)
					pageIndex = pages.Count - 1;

				// view models in the same order as models
				ReloadPresentationPageViewModels(pages);

				// Computed after the page view models are rebuilt, so it reflects the page at the
				// new index. When true, a thumbnail is refreshed from the active page item once
				// navigation has run.
				var pageNavigationTakenActive = this.IsMapPage && !IsPageNavigationMode;
				// Passing -1 as the old index makes the selection logic treat this as a fresh
				// selection, even when the index did not change.
				await OnSelectedPageIndexChanged(-1, pageIndex, pageNavigationTakenActive);

				if (pageNavigationTakenActive)
				{
					var stamp = new DrawingCompletedStamp()
					{
						Time = DateTime.Now,
						Source = this.ActivePageItem
					};
					await UpdateThumbnail(stamp, true);
				}

				string[] activePageURI = null;
				// The index was clamped above, so it is either -1 (no page, which clears the
				// contents selection with null) or valid for PageItems after the reload.
				if (pageIndex >= 0)
				{
					activePageURI = new[] { PageItems[pageIndex].Page.URI };
				}
				TOCControlViewModel?.SelectPageByURIs(activePageURI);

				// Removal takes precedence over addition when a reset carries both; a reset with
				// neither is reported as a move.
				PresentationEventHint hint = PresentationEventHint.PageMoved;
				if (pagesResetArgs.RemovedPages.Length > 0)
				{
					hint = PresentationEventHint.PageRemoved;
				}
				else if (pagesResetArgs.AddedPages.Length > 0)
				{
					hint = PresentationEventHint.PageAdded;
				}

				PresentationEvent.Publish(new PresentationEventArgs
				{
					Presentation = Presentation,
					Hint = hint
				});
			}
			else if (eventArgs is PresentationPagesUpdatedEventArgs updateArgs)
			{
				var pageURIs = new HashSet<string>();
				// pageURIs stays empty when no pages are listed, so the lock/visibility check
				// below cannot match the active page.
				if (updateArgs.Pages?.Any() == true)
				{
					pageURIs = updateArgs.Pages.Select(item => item.URI).ToHashSet();
					var pageModels = this.PageItems.Where(item => pageURIs.Contains(item.Page?.URI)).ToList();

					var isSourceChanged = updateArgs.Hints.Contains(ServiceContracts.PresentationPageUpdateHints.Source);
					foreach (var pm in pageModels)
					{
						pm.OnPageUpdated(ColorMgmtArgsInterop);

						if (pm is VideoPageViewModel vpm && isSourceChanged)
						{
							// A new video source invalidates the known length; zero marks it as
							// unknown.
							vpm.Duration = 0;
						}
					}

					CheckBrokenPageSources();
				}

				// update the active page, if it might need it
				var drawingRequested = true;
				var activePage = this.ActivePageItem?.Page;
				var activePageDef = this.ActivePageItem?.Page?.Definition;
				// A transition preview is only played for the visible, unlocked active page when
				// it was among the updated pages and has a real transition with a positive
				// duration.
				var previewTransition = activePageDef is { }
					&& activePage.IsVisible
					&& !activePage.IsLocked
					&& updateArgs.Hints.Contains(ServiceContracts.PresentationPageUpdateHints.TransitionPreview)
					&& updateArgs.Pages?.Contains(activePage) == true
					&& activePageDef.Transition?.TransitionType != CIMPresentationTransitionType.None
					&& activePage.Definition.Transition is { } pageTransition
					&& pageTransition.Duration > 0;

				// reset the view to the new preview
				await CancelPreview();
				// A locked or hidden active page cannot be edited in the view: force page
				// navigation mode, show the full page if locked, block interaction and suppress
				// any transition preview.
				if (this.ActivePage?.Definition != null
					&& pageURIs.Contains(this.ActivePage.URI)
					&& (this.ActivePage.Definition.Locked
						|| !this.ActivePage.Definition.Visibility))
				{
					if (!IsPageNavigationMode)
					{
						await InternalSetPageNavigationMode(true);
					}
					if (this.ActivePage.Definition.Locked)
					{
						ZoomToFullPageExtentAsync();
					}
					DisableViewInteraction();
					previewTransition = false;
				}

				// publish changes between UI rebuilds
				if (updateArgs.Pages?.Any() == true)
				{
					for (int i = 0; i < updateArgs.Pages.Length; i++)
					{
						var page = updateArgs.Pages[i];
						var perPageEvent = PresentationPageEventHint.PropertyChanged;
						var isSourceChanged = false;

						// Per-page hints are only trusted when they line up one-to-one with the
						// pages; otherwise the overall hints decide.
						if (updateArgs.Pages.Length == updateArgs.PerPageHints.Count)
						{
							var pageHints = updateArgs.PerPageHints[i];
							if (pageHints?.Contains(ServiceContracts.PresentationPageUpdateHints.Source) == true)
							{
								isSourceChanged = true;
							}
						}
						if (!isSourceChanged && updateArgs.Hints.Contains(ServiceContracts.PresentationPageUpdateHints.Source))
						{
							isSourceChanged = true;
						}

						// determine page type for the changed event hint
						if (isSourceChanged)
						{
							// A page that is none of map, video or image keeps the plain
							// PropertyChanged hint even on a source change.
							if (page.IsMapPage)
							{
								perPageEvent = PresentationPageEventHint.MapSourceChanged;
							}
							else if (page.IsVideoPage)
							{
								perPageEvent = PresentationPageEventHint.VideoSourceChanged;
							}
							else if (page.IsImagePage)
							{
								perPageEvent = PresentationPageEventHint.ImageSourceChanged;
							}
						}

						PresentationPageEvent.Publish(new PresentationPageEventArgs
						{
							PresentationPage = page,
							Hint = perPageEvent
						});
					}
				}

				// Presenting takes over the view, so the normal redraw and active-page
				// notification are skipped; the early return also skips the final DAML state
				// update, which is done here beforehand.
				if (previewTransition)
				{
					UpdateDamlState();
					ZoomToFullPageExtentAsync();
					await StartPresenting(true);
					return;
				}

				// now redraw the page
				if (drawingRequested)
				{
					SetActivePageToView();
					if (this.ActivePageItem?.Page is { } activePagePage
						&& updateArgs.Pages?.Contains(activePagePage) == true)
					{
						// make sure the Animation Frames list knows
						InternalPresentationEvent.Publish(new PresentationActivePageChangedEventArgs
						{
							VM = this,
							OldPageIndex = this._selectedPageIndex,
							NewPageIndex = this._selectedPageIndex,
							Page = this.ActivePage
						});
					}
				}
			}
			else if (eventArgs is PresentationPaneReloadEventArgs)
			{
				// Nothing to reload until the view exists.
				if (!IsPresentationViewInitialized || MapView?.PresentationViewer == null)
					return;

				await CancelPreview();

				// The view can be torn down while the preview is cancelled, so the check is
				// repeated after each await.
				if (!IsPresentationViewInitialized || MapView?.PresentationViewer == null)
					return;

				Caption = Presentation.Name;

				if (_cimView is CIMGenericView cimView)
				{
					// Keep the stored view name in step with the caption.
					cimView.ViewProperties[ViewPropertyKeys.Name.ToString()] = Caption;
				}

				var oldPage = ActivePage;
				var pageIndex = this._selectedPageIndex;
				List<PresentationPage> pages = this._presentation.GetAllPages().ToList();
				if (pageIndex < 0)
					pageIndex = -1;
				else if (pageIndex >= pages.Count)
					pageIndex = pages.Count - 1;

				// apply the color vision deficiency mode
				MapView.ColorVisionDeficiencyMode = this.Presentation.Definition?.ColorVisionDeficiencyMode ?? ColorVisionDeficiencyType.None;

				// reset embedded UI
				ReloadPresentationPageViewModels(pages);

				// guide color may have changed
				await LoadGuideColor();
				// Same re-check after awaiting the guide color load.
				if (!IsPresentationViewInitialized || MapView?.PresentationViewer == null)
					return;
				ShowGuides(true, false, double.NaN, double.NaN);

				// page navigation
				var pageNavigationTakenActive = this.IsMapPage && !IsPageNavigationMode;
				await OnSelectedPageIndexChanged(-1, pageIndex, pageNavigationTakenActive);

				// select the right element in embedded UI
				string[] activePageURI = null;
				if (pageIndex >= 0)
				{
					activePageURI = new[] { PageItems[pageIndex].Page.URI };
				}
				TOCControlViewModel?.SelectPageByURIs(activePageURI);
			}
			UpdateDamlState();
		}

	}
}
