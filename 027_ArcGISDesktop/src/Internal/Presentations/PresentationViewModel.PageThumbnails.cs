using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Presentations;
using CIMPresentationPage = ArcGIS.Core.CIM.CIMPresentationPage;


namespace ArcGIS.Desktop.Internal.Presentations
{
	internal partial class PresentationViewModel : ViewerPaneViewModel, IPresentationPane, IContentsProvider, IPresentationViewFeedback, IPresentationViewDelegate, ILayoutViewInternal, INotifyPropertyChanged
	{
		#region Public Methods

		private async void UpdateAllPageThumbnails()
		{
			List<PresentationPageViewModel> pageItems = PageItems.ToList();

			var progDlg = new ProgressorWindowVM
			{
				ShowCancelButton = true,
				CancelTooltip = PresentationRes.CancelBuildingThumbnails,
				Line1 = PresentationRes.BuildingThumbnails,
				Message = "",
				Owner = Utilities.FindActiveWindowForDialogOwner()
			};

			int selectedPageIndex = _selectedPageIndex;
			bool isFinished = false;
			// _selectedPageIndex counts the pages visited during the loop and is restored to the
			// selected page once the loop ends.
			_selectedPageIndex = 0;
			foreach (var pageItem in pageItems)
			{
				_selectedPageIndex++;
				var pageParams = new ActivePresentationPageParams {PageIndex = -1, PagePath = pageItem.Page?.URI, ZoomFullExtent = false, ActivateSubView = false, FullScreen = false};
				if (progDlg.HasUserCancelled)
					break;
				EventHandler drawingCompleted = null;
				// A failure on one page is swallowed so the remaining pages still get their
				// thumbnails.
				try
				{
					//make it the active page first in case its a viewed item
					progDlg.Line1 = string.Format(PresentationRes.UpdateThumbnailForPageFmt, pageItem.Label);

					DisplayedPageItem = pageItem;
					var stamp = new DrawingCompletedStamp { Source = DisplayedPageItem, Time = DateTime.Now };
					bool timeOut = false;
					drawingCompleted = (sender, e) =>
					{
						timeOut = true;
					};
					_view.ViewerDrawingCompleted += drawingCompleted;

					await QueuedTask.Run(() =>
					{
						MapView.PresentationViewer.SetActivePage(pageParams);
					});

					long elapsed = 0;
					// Waits in 200 ms steps until the viewer reports the drawing is complete, the
					// user cancels, or 100000 ms pass (500 polls), so a page that never finishes
					// drawing cannot stall the loop forever.
					while (!timeOut && elapsed < 100000 && !progDlg.HasUserCancelled)
					{
						await Task.Delay(200);
						elapsed += 200;
					}
					ThumbnailLastUpdated = DateTime.Now;
					LastDrawingCompleted = null;
					// The handler is detached every pass; without this each page would leave
					// another handler attached to the view.
					_view.ViewerDrawingCompleted -= drawingCompleted;

					// The stamp was taken before the page was activated, so the thumbnail is tied
					// to the page item and time from that point.
					await UpdateThumbnail(stamp, true);
				}
				catch (Exception)
				{
				}
				finally
				{
					if (drawingCompleted != null)
						_view.ViewerDrawingCompleted -= drawingCompleted;
				}
			}//end forach
			isFinished = true;
			_selectedPageIndex = selectedPageIndex;

			//re-navigate to current displayed page (which could be changed bc user may have hit cancel in the middle of the thumbnail updates
			if (ActivePage != null)
			{
				// Switches the viewer back to the active page after the loop, since the loop left
				// the last visited page showing.
				var pageParams = new ActivePresentationPageParams { PageIndex = -1, PagePath = ActivePage.URI, ZoomFullExtent = false, ActivateSubView = false, FullScreen = false };
				await QueuedTask.Run(() =>
				{
					MapView.PresentationViewer.SetActivePage(pageParams);
				});
			}

			// The flag is cleared before the dialog closes, even when the user cancelled part way.
			_isUpdatingAllThumbnails = false;

			await Utilities.StartOnUIThread(() =>
			{
				progDlg.CloseDialog();
			});
		}

		private async Task<bool> LoadAllPageThumbnails()
		{
			// Only pages with no thumbnail yet are visited; pages that already have one are never
			// redrawn here.
			var pagesToLoad = new List<(string, PresentationPageViewModel)>();
			foreach (PresentationPageViewModel page in PageItems)
			{
				if (page.ThumbnailImageSource == null)
					pagesToLoad.Add((page.Label, page));
			}

			// Nothing to load means no dialog is created, and the method reports success.
			if (pagesToLoad.Count == 0)
				return true;

			var MAX_DRAWING_WAIT_TIME = 10000;  // ms

			var progDlg = new ProgressorWindowVM
			{
				ShowCancelButton = true,
				CancelTooltip = PresentationRes.CancelLoadingThumbails,
				Line1 = PresentationRes.LoadingThumbnails,
				Message = "",
				Owner = Utilities.FindActiveWindowForDialogOwner()
			};

			bool isFinished = false;
			var titleFmt = PresentationRes.LoadThumbnailForPageFmt;
			foreach (var pageTuple in pagesToLoad)
			{
				var pageParams = new ActivePresentationPageParams { PageIndex = -1, PagePath = pageTuple.Item2.Page?.URI, ZoomFullExtent = false, ActivateSubView = false, FullScreen = false };
				if (progDlg.HasUserCancelled)
					break;
				EventHandler drawingCompleted = null;
				try
				{
					progDlg.Line1 = string.Format(titleFmt, pageTuple.Item1);

					DisplayedPageItem = pageTuple.Item2;
					bool timeOut = false;
					drawingCompleted = (sender, e) =>
					{
						timeOut = true;
					};
					_view.ViewerDrawingCompleted += drawingCompleted;

					await QueuedTask.Run(() =>
					{
						MapView.PresentationViewer.SetActivePage(pageParams);
					});

					long elapsed = 0;
					// Same polling as the update pass but capped at MAX_DRAWING_WAIT_TIME, e.g.
					// 10000 ms allows at most 50 polls of 200 ms per page.
					while (!timeOut && elapsed < MAX_DRAWING_WAIT_TIME && !progDlg.HasUserCancelled)
					{
						await Task.Delay(200);
						elapsed += 200;
					}
					_view.ViewerDrawingCompleted -= drawingCompleted;
				}
				catch (Exception)
				{
				}
				finally
				{
					if (drawingCompleted != null)
						_view.ViewerDrawingCompleted -= drawingCompleted;
				}
			}//end forach
			isFinished = true;
			//re-navigate to current displayed page (which could be changed bc user may have hit cancel in the middle of the thumbnail updates
			if (ActivePage != null)
			{
				var pageParams = new ActivePresentationPageParams { PageIndex = -1, PagePath = ActivePage.URI, ZoomFullExtent = false, ActivateSubView = false, FullScreen = false };
				await QueuedTask.Run(() =>
				{
					MapView.PresentationViewer.SetActivePage(pageParams);
				});
			}
			await Utilities.StartOnUIThread(() =>
			{
				progDlg.CloseDialog();
			});

			return true;
		}

		public void SetActivePage(PresentationPageViewModel pageVM, bool zoomFullExtent = true, int screenWidth = -1, int screenHeight = -1)
		{
			var mapView = MapView;
			mapView.FinishEditSketch();
			mapView.ClearElementSelection();
			PresentationPage page = ActivePage;
			Map graphicsMap = PageGraphicsMap;
			if (page?.ElementContainer != null)
			{
				PageGraphicsMap.TargetGraphicsLayer = page.ElementContainer;
			}

			bool isRedrawNeeded = false;
			if (page?.ElementContainer != null)
			{
				graphicsMap.TargetGraphicsLayer = page.ElementContainer;
				// A page with a pending template is filled only once: its template is set back to
				// Blank before it is populated, so later activations skip this block.
				if (page.BlankTemplate != BlankPageTemplateType.Blank)
				{
					BlankPageTemplateType templateType = page.BlankTemplate;
					page.BlankTemplate = BlankPageTemplateType.Blank;
					PopulateBlankPage(page, templateType);
					isRedrawNeeded = templateType != BlankPageTemplateType.Blank;
				}
			}

			var pageParams = new ActivePresentationPageParams();
			pageParams.PageIndex = -1;
			pageParams.PagePath = pageVM?.Page?.URI;
			pageParams.ZoomFullExtent = zoomFullExtent;
			// The sub view is activated when page navigation mode is off, or when presenting
			// outside preview.
			pageParams.ActivateSubView = !IsPageNavigationMode || IsPresenting && !IsPreview;
			pageParams.FullScreen = IsPresenting;
			pageParams.FullScreenWidth = screenWidth;
			pageParams.FullScreenHeight = screenHeight;

			try
			{
				mapView.PresentationViewer.SetActivePage(pageParams);
				// Page navigation is allowed only when not presenting and the page exists, is
				// unlocked, visible, and has no active sub view.
				CanNavigatePage = !IsPresenting && (pageVM?.Page != null && !pageVM.Page.IsLocked && pageVM.Page.IsVisible && !pageParams.ActivateSubView);

				if (isRedrawNeeded)
				{
					// After a template has been filled, all of its new elements are selected.
					GraphicsLayerExtensions.SelectElements(page.ElementContainer, page.ElementContainer.GetElements().OfType<ArcGIS.Desktop.Layouts.Element>());
				}
			}
			catch (Exception)
			{
				// If activation throws, DisplayedPageItem keeps its previous value.
				return;
			}

			// Video pages do not replace the displayed page item.
			if (!(ActivePageItem is VideoPageViewModel))
			{
				DisplayedPageItem = ActivePageItem;
			}
		}
		#endregion

		// Another version's paste of pages: it takes a page view model's page as the page's CIM definition and the page's
		// presentation map view as a CIM map view, which these types are not (so it does not compile); nothing calls it. Left
		// out of the build.
#if PRESENTATION_PAGE_ITEMS_AS_CIM
		private async void AddPages(Presentation pres, List<PresentationPageViewModel> pageItems, PresentationFeatureFlags insertFlags, int insertPos)
		{
			if (pageItems == null || pageItems.Count == 0)
				return;
			// Only the first item is used, and only when it is a map page that holds a CIMMapView;
			// any other input does nothing.
			var mapPageDef = (pageItems[0].Page as CIMMapPresentationPage);
			if (mapPageDef == null)
				return;
			var newMapViewDef = (mapPageDef.MapView as CIMMapView);
			if (newMapViewDef == null)
				return;
			var progDlg = new ProgressorWindowVM
			{
				ShowCancelButton = false,
				Line1 = PresentationRes.PastePages,
				Message = "",
				Owner = Utilities.FindActiveWindowForDialogOwner()
			};
			await QueuedTask.Run(() =>
			{
				// Without a current project there is no id to build the operation with, so the
				// paste is skipped.
				var guid = Project.Current?.GetID() ?? -1;
				if (guid < 0)
					return;
				try
				{
					// A serialize and deserialize round trip gives the pasted page its own copy of
					// the definition, separate from the copied source.
					var page = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(mapPageDef)) as CIMMapPresentationPage;

					//this is for the creation of new formatted map views
					page.MapView.MapView = newMapViewDef;

					CompositeOperation cop = PresentationOperationFactory.CreateInsertPagesOperation(guid, pres, PresentationRes.PastePages, new CIMPresentationPage[] { page }, insertPos);
					// Running the insert through the operation manager makes the paste a single
					// undoable step.
					OperationManager.Do(cop);
				}
				catch (Exception)
				{

				}
			});
		}
#endif
	}
}
