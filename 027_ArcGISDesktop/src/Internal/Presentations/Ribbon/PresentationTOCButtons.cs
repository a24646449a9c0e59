/*
 * Ribbon buttons and a context menu for a presentation's table of contents, plus a gallery of page
 * sizes. Each TOC button asks the currently active TOC for a command whenever it is updated or
 * clicked, and its enabled state follows that command's CanExecute, so with no active TOC every
 * TOC button is disabled. Transition buttons build their command from a transition type and, for
 * fly and swipe, an animation style or a direction, each chosen by overriding one property. The
 * page size gallery lists screen and paper sizes, marks the one matching the active presentation,
 * and applies a picked size as a page settings operation through the operation manager.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Presentations;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    //PRESENTATION TOC
    #region PRESENTATION TOC
    internal class TOCButton : Button
    {
        public TOCButton()
        {
        }

        /// <summary>
        /// Subclasses override this to return a command from the active TOC; null means the click
        /// does nothing and the button is shown disabled.
        /// </summary>
        protected virtual ICommand ActiveCommand { get { return null; } }

        protected override void OnClick()
        {
            ActiveCommand?.Execute(null);
            base.OnClick();
        }

        protected override void OnUpdate()
        {
            // A null command gives false, so the button is disabled rather than left in its
            // earlier state.
            Enabled = ActiveCommand?.CanExecute(null) ?? false;
            base.OnUpdate();
        }
    }

    internal class TOCDeleteItemsButton : TOCButton
    {
        protected override ICommand ActiveCommand
        {
            // Read on every access, so the button follows whichever TOC is active at that moment.
            get { return PresentationsModule.ActiveTOC?.DeleteItemsCommand; }
        }
    }

    internal class TOCCopyItemsButton : TOCButton
    {
        protected override ICommand ActiveCommand
        {
            get { return PresentationsModule.ActiveTOC?.CopyItemsCmd; }
        }
    }

    internal class TOCPasteItemsButton : TOCButton
    {
        protected override ICommand ActiveCommand
        {
            get { return PresentationsModule.ActiveTOC?.PasteItemsCmd; }
        }
    }

    internal class TOCCutItemsButton : TOCButton
    {
        protected override ICommand ActiveCommand
        {
            get { return PresentationsModule.ActiveTOC?.CutItemsCmd; }
        }
    }

    internal class TOCDuplicateItemsButton : TOCButton
    {
        protected override ICommand ActiveCommand
        {
            get { return PresentationsModule.ActiveTOC?.DuplicateItemsCmd; }
        }
    }

    internal class TOCOpenMapButton : TOCButton
    {
        protected override ICommand ActiveCommand
        {
            get { return PresentationsModule.ActiveTOC?.OpenMapCmd; }
        }
    }

    internal class TOCOpenMapForPageButton : TOCButton
    {
        protected override ICommand ActiveCommand
        {
            get { return PresentationsModule.ActiveTOC?.OpenMapForPageCmd; }
        }
    }

    internal class TOCHideUnhidePageItemsButton : TOCButton
    {
        protected override ICommand ActiveCommand
        {
            get { return PresentationsModule.ActiveTOC?.HideUnhidePageItemsCmd; }
        }
    }

    internal class TOCTransitionButton : TOCButton
    {
        /// <summary>
        /// Subclasses override this to pick the transition; the base value makes this class, and
        /// TOCNoneTransitionButton, apply no transition.
        /// </summary>
        protected virtual PresentationTransitionType TransitionType
        {
            get { return PresentationTransitionType.NoTransition; }
        }

        protected override ICommand ActiveCommand 
        {
            get
            {
                // A new TransitionParams is built on every access, so the command always reflects
                // the current override values.
                return PresentationsModule.ActiveTOC?.GetTransitionCommand(new TransitionParams(TransitionType));
            }
        }

        protected override void OnUpdate()
        {
            // The base call already sets Enabled from the same rule; it is set again here after
            // it.
            base.OnUpdate();
            Enabled = ActiveCommand?.CanExecute(null) ?? false;
            // Checked only when a command exists and reports it cannot run, so a button is never
            // both enabled and checked; with no command, null == false is false and the button is
            // unchecked as well as disabled.
            IsChecked = ActiveCommand?.CanExecute(null) == false;
        }
        protected override void OnClick()
        {
            // Unlike TOCButton, base.OnClick is not called after running the command.
            ActiveCommand?.Execute(null);
        }
    }

    internal class TOCNoneTransitionButton : TOCTransitionButton
    {
    }

    internal class TOCFadeTransitionButton : TOCTransitionButton
    {
        protected override PresentationTransitionType TransitionType
        {
            get { return PresentationTransitionType.Fade; }
        }
    }

    internal class TOCFlyTransitionButton : TOCTransitionButton
    {
        protected override PresentationTransitionType TransitionType
        {
            get { return PresentationTransitionType.Fly; }
        }
        
        /// <summary>
        /// Default animation for the fly transition; the Hop and Linear subclasses replace only
        /// this value.
        /// </summary>
        protected virtual AnimationTransition FlyTransition
        {
            get { return AnimationTransition.Exponential; }
        }

        protected override ICommand ActiveCommand
        {
            get
            {
                // Fly buttons pass the animation style together with the transition type.
                return PresentationsModule.ActiveTOC?.GetTransitionCommand(new TransitionParams(TransitionType, FlyTransition));
            }
        }
    }

    internal class TOCHopFlyTransitionButton : TOCFlyTransitionButton
    {
        protected override AnimationTransition FlyTransition
        {
            get { return AnimationTransition.Hop; }
        }
    }

    internal class TOCLinearFlyTransitionButton : TOCFlyTransitionButton
    {
        protected override AnimationTransition FlyTransition
        {
            get { return AnimationTransition.Linear; }
        }
    }

    internal class TOCSwipeTransitionButton : TOCTransitionButton
    {
        protected override PresentationTransitionType TransitionType
        {
            get { return PresentationTransitionType.Swipe; }
        }

        protected virtual SwipeDirection SwipeDirection
        {
            // Default direction; TOCSwipeFromRightButton overrides it with this same value.
            get { return SwipeDirection.FromOutOfFrameToRight; }
        }

        protected override ICommand ActiveCommand
        {
            get
            {
                // Swipe buttons pass the direction together with the transition type.
                return PresentationsModule.ActiveTOC?.GetTransitionCommand(new TransitionParams(TransitionType, SwipeDirection));
            }
        }
    }

    internal class TOCSwipeFromRightButton : TOCSwipeTransitionButton
    {
        protected override SwipeDirection SwipeDirection
        {
            get { return SwipeDirection.FromOutOfFrameToRight; }
        }
    }

    internal class TOCSwipeFromLeftButton : TOCSwipeTransitionButton
    {
        protected override SwipeDirection SwipeDirection
        {
            get { return SwipeDirection.FromOutOfFrameToLeft; }
        }
    }

    internal class TOCSwipeFromTopButton : TOCSwipeTransitionButton
    {
        protected override SwipeDirection SwipeDirection
        {
            get { return SwipeDirection.FromOutOfFrameToTop; }
        }
    }

    internal class TOCSwipeFromBottomButton : TOCSwipeTransitionButton
    {
        protected override SwipeDirection SwipeDirection
        {
            get { return SwipeDirection.FromOutOfFrameToBottom; }
        }
    }

    internal class TOCPageMenu : DynamicMenu
    {
        public TOCPageMenu() { }

        /// <summary>
        /// Rebuilds the menu each time it opens, so the hide or unhide entry matches the current
        /// selection.
        /// </summary>
        protected override void OnPopup()
        {
            var pColl = PresentationsModule.ActiveTOC;
            // True when at least one selected page is visible; false with no TOC, no selection or
            // only hidden pages. E.g. selecting one hidden and one visible page offers Hide, while
            // selecting only hidden pages offers Unhide.
            bool selectionHasVisiblePage = pColl?.SelectedPageViewModels?.Where(item => item.Page.IsVisible).Any() == true;
            AddReference("esri_presentations_cutItemsButton");
            AddReference("esri_presentations_copyItemsButton");
            AddReference("esri_presentations_pasteItemsButton");
            AddReference("esri_presentations_duplicateItemsButton");
            AddReference("esri_presentations_deleteItemsButton");
            AddSeparator();
            AddReference(selectionHasVisiblePage ? "esri_presentations_hidePageItemsButton" : "esri_presentations_unhidePageItemsButton");
            AddReference("esri_presentations_insertPageButton");
            AddReference("esri_presentations_transitionContextMenu");
            AddReference("esri_presentations_refreshThumbnail");
            AddReference("esri_presentations_updateAllThumbnails");
            AddSeparator();
            AddReference("esri_presentations_showPagePropsButton");
        }
    }
    #endregion

    #region PRESENTATION PAGES
    /// <summary>
    /// Gallery of page sizes for the active presentation; ApplyAsync acts only on items that are
    /// PaperDescriptor objects.
    /// </summary>
    internal class PresentationPageSizeViewModel : Gallery
    {
        /// <summary>
        /// When false, InitSelection clears the selection instead of marking the current page size.
        /// </summary>
        protected bool _bShowSelection = true;
        /// <summary>
        /// True while InitSelection changes SelectedIndex, so OnClick ignores any click that change
        /// raises.
        /// </summary>
        protected bool _selecting;

        protected override async void OnDropDownOpened()
        {
            base.OnDropDownOpened();
            // Items are loaded on the first opening; the selection is refreshed on each opening so
            // it tracks the active presentation's page size.
            await InitAsync();
        }

        public virtual async Task InitAsync()
        {
            // Items are built only while the gallery is empty; later calls only refresh the
            // selection.
            if (ItemCollection.Count < 1)
            {
                foreach (var item in await InitItemsAsync())
                    Add(item);
            }
            InitSelection();
        }

        protected virtual void InitSelection()
        {
            var activeVM = PresentationsModule.ActiveVM;
            _selecting = true;

            // With no active presentation or no page settings, the previous selection is left as
            // it is.
            if (!_bShowSelection)
                SelectedIndex = -1;
            else if (activeVM?.Presentation?.PageSettings != null)
                SelectedIndex = PageUtil.FindDescriptorIndex(ItemCollection, activeVM.Presentation.PageSettings);

            _selecting = false;
        }

        /// <summary>
        /// Screen sizes always come first; the three paper families follow in an order set by the
        /// culture's region: metric regions get ISO, ANSI, then Architectural, other regions ANSI,
        /// Architectural, then ISO.
        /// </summary>
        protected virtual async Task<System.Collections.ObjectModel.ObservableCollection<object>> InitItemsAsync()
        {
            System.Collections.ObjectModel.ObservableCollection<object> items = new System.Collections.ObjectModel.ObservableCollection<object>();

            // Built on the queued worker thread; the collection is returned only after that work
            // completes.
            await QueuedTask.Run(() =>
            {
                foreach (var paper in PresentationUtils.CreateScreenPages())
                    items.Add(paper);

                if (RegionHelper.CurrentRegionFromCulture.IsMetric)
                {
                    foreach (var paper in PageUtil.ISOSizes)
                        items.Add(paper);

                    foreach (var paper in PageUtil.ANSISizes)
                        items.Add(paper);

                    foreach (var paper in PageUtil.ArchitecturalSizes)
                        items.Add(paper);
                }
                else
                {
                    foreach (var paper in PageUtil.ANSISizes)
                        items.Add(paper);

                    foreach (var paper in PageUtil.ArchitecturalSizes)
                        items.Add(paper);

                    foreach (var paper in PageUtil.ISOSizes)
                        items.Add(paper);
                }
            });
            return items;
        }

        /// <summary>
        /// As async void, the click returns before the size is applied; clicks raised while
        /// _selecting is set do nothing.
        /// </summary>
        protected override async void OnClick(object item)
        {
            if (_selecting)
                return;

            if (PresentationsModule.ActiveVM?.Presentation != null)
                await ApplyAsync(item);
        }

        /// <summary>
        /// Returns an already completed task when there is no presentation or the item is not a
        /// PaperDescriptor, so callers can always await the result.
        /// </summary>
        public virtual Task ApplyAsync(object item)
        {
            var presentation = PresentationsModule.ActiveVM?.Presentation;
            if (presentation == null)
                return Task.FromResult(0);

            var paper = item as PaperDescriptor;
            if (paper == null)
                return Task.FromResult(0);

            // The operation manager is read on the calling thread, before the work is queued.
            var opManger = PresentationsModule.ActiveOperationManager;
            return QueuedTask.Run(() =>
            {
                CIMAspectRatio cimAspectRatio = new CIMAspectRatio();

                // Works on a clone so the presentation's current settings stay unchanged and can
                // be serialized as the old state below; missing page settings start from a new
                // CIMPage.
                var newPageSettings = presentation.PageSettings?.Clone();
                if (newPageSettings == null)
                    newPageSettings = new CIMPage();

                if (newPageSettings.PrinterPreferences == null)
                    newPageSettings.PrinterPreferences = new CIMPrinterPreferences();

                newPageSettings.PrinterPreferences.PaperName = paper.Caption;

                // Orientation is taken from the current settings and kept: portrait uses the
                // paper's width and height as listed, otherwise they are swapped. E.g. an 8.5 by
                // 11 paper on a landscape page gives width 11 and height 8.5.
                PageOrientation orientation = PageUtil.InferOrientation(newPageSettings);
                newPageSettings.Width = orientation == PageOrientation.Portrait ? paper.Width : paper.Height;
                newPageSettings.Height = orientation == PageOrientation.Portrait ? paper.Height : paper.Width;
                // Paper without units leaves the page units null.
                newPageSettings.Units = paper.Units != null ? CIMGeomertyHelper.ToCoreUnit((ArcGIS.Core.Internal.CIM.Unit)paper.Units) as LinearUnit : null;
                // The margin is cleared rather than carried over from the previous size.
                newPageSettings.Margin = null;

                // The new aspect ratio is taken straight from the new page width and height.
                cimAspectRatio.Width = newPageSettings.Width;
                cimAspectRatio.Height = newPageSettings.Height;

                // Old and new page settings and aspect ratios are serialized to strings and handed
                // to one ChangePageSettingsOperation, so the operation carries both the before and
                // after states; DoAsync runs it through the captured operation manager.
                string oldPageString = XmlUtil.SerializeCartoXObject(presentation.PageSettings);
                string newPageString = XmlUtil.SerializeCartoXObject(newPageSettings);
                string oldAspectRatioString = XmlUtil.SerializeCartoXObject(presentation.AspectRatio.ToCIMAspectRatio());
                string newAspectRatioString = XmlUtil.SerializeCartoXObject(cimAspectRatio);

                var operation = new ChangePageSettingsOperation(PresentationRes.UpdatePageSettings, presentation.URI, presentation.PageGraphicsMap.URI, oldPageString, newPageString,
                                                                                                oldAspectRatioString, newAspectRatioString, double.NaN);
                return opManger.DoAsync(operation);
            });
        }
    }

    internal class PresentationCustomPageSizeButton : Button
    {
        protected override void OnClick()
        {
            // Opens the page setup without awaiting it, so the click returns at once.
            Util.NonAwaitCall(PresentationsModule.Current.OpenPresentationPageSetup(), callerName: nameof(OnClick));
        }
    }
    #endregion
}
