/*
 * Holds the presentation ribbon controls: full-screen navigation that drives element hyperlinks,
 * an explore tool, buttons for page selection, map exploration and presenting, and a gallery that
 * picks the presenting monitor. Each button reads PresentationsModule.ActiveVM in OnUpdate to set
 * Enabled and IsChecked, and checks the same conditions in OnClick before acting. The select and
 * map buttons read opposite sides of PresentationUtils.IsMapExploreTool, so at most one of them is
 * checked. The monitor gallery keeps a static copy of the last screen list and rebuilds its items
 * only when that list changes. It flags its own selection changes so they are not handled as user
 * clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Presentations;

using Button = ArcGIS.Desktop.Framework.Contracts.Button;
using Point = System.Windows.Point;
using Win32 = ArcGIS.Desktop.Internal.Mapping.Win32;


namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    internal partial class FullScreenNavigation : ViewerNavigation
    {
        internal FullScreenNavigation(View view, FullScreenHyperlinkFeedback hyperlinkFeedback, Cursor cursor = null)
            : base(view, cursor)
        {
            // Mouse events are routed to this feedback, and Clone passes the same instance on.
            HyperlinkFeedback = hyperlinkFeedback;
        }

        protected FullScreenHyperlinkFeedback HyperlinkFeedback { get; set; }

        protected bool CanUpdateHyperlink
        {
            get
            {
                // True only while the active presentation is presenting in a
                // PresentationViewInternal that has a viewer, and this navigation's own view is a
                // presentation view or sub-view.
                PresentationViewModel presViewModel = PresentationsModule.ActiveVM;
                if (!(presViewModel?.View is PresentationViewInternal)
                    || (presViewModel.View as PresentationViewInternal).PresentationViewer == null
                    || !presViewModel.IsPresenting)
                    return false;
                if (!(_view is PresentationViewInternal) && !(_view is PresentationSubView)) return false;
                return true;
            }
        }

        public override bool OnMouseDown(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (!CanUpdateHyperlink) return base.OnMouseDown(hwnd, msg, wParam, lParam);

            // With no feedback, or with the pointer off a link, the click goes to the base
            // navigation unchanged.
            if (HyperlinkFeedback == null || !HyperlinkFeedback.IsMouseOver) return base.OnMouseDown(hwnd, msg, wParam, lParam);

            if (HyperlinkFeedback?.IsMouseOver == true)
            {
                // Only a Ctrl+click on a link is handed to the feedback; a plain click falls
                // through to the base navigation.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    // The Win32 message and wParam are turned into a WPF mouse button, so the
                    // feedback receives an ordinary MouseButtonEventArgs marked as a MouseDown
                    // event.
                    var mouseButton = Win32.Win32Helper.MouseButtonFromMouseMessage(msg, wParam);
                    MouseButtonEventArgs e = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, mouseButton)
                    { RoutedEvent = Mouse.MouseDownEvent };
                    HyperlinkFeedback.OnMouseDown(new ViewerMouseButtonEventArgs()
                    { MouseButtonEventArgs = e });
                    // don't handle further mouse down event such as edit vertices on selected shape
                    return false;
                }
            }

            return base.OnMouseDown(hwnd, msg, wParam, lParam);
        }

        public override bool OnMouseMove(IntPtr hwnd, IntPtr wParam, IntPtr lParam)
        {
            if (!CanUpdateHyperlink) return base.OnMouseMove(hwnd, wParam, lParam);

            // CanUpdateHyperlink has already confirmed that the active view is a
            // PresentationViewInternal with a viewer.
            PresentationViewInternal pres = PresentationsModule.ActiveVM.View as PresentationViewInternal;

            // The pointer's screen position is converted to the presentation view's client
            // coordinates before the viewer uses it as the link hover point.
            Point pt1 = ViewUtils.GetMouseLocation();
            Win32.POINT mouseLocation = new ArcGIS.Desktop.Internal.Mapping.Win32.POINT { X = (int)pt1.X, Y = (int)pt1.Y };
            Win32.POINT? pt = ViewUtils.ScreenToClient(pres, mouseLocation);
            pres.PresentationViewer.UpdateElementLinkHoverLocation(pt.Value.X, pt.Value.Y);

            return base.OnMouseMove(hwnd, wParam, lParam);
        }

        public override IViewerNavigation Clone()
        {
            // The clone shares the view, hyperlink feedback and cursor of this instance.
            return new FullScreenNavigation(_view, HyperlinkFeedback, _cursor);
        }
    }

    public partial class ExploreTool : ArcGIS.Desktop.Internal.Mapping.Ribbon.ExploreTool
    {
        /// <summary>
        /// Hides the base tool's Instance; the constructor sets it to the newest presentation
        /// explore tool.
        /// </summary>
        public static new ExploreTool Instance { get; protected set; }

        public ExploreTool()
        {
            Instance = this;
            // Passes the presentation map navigation context menu id to InitContextMenu.
            InitContextMenu("esri_presentations_mapNavigaionContextMenu", "",
                null);
        }
        public Task ActivateAsync(bool active)
        {
            // Exposes the protected OnActivateAsync of Tool so callers can activate or deactivate
            // this tool directly.
            return (this as ArcGIS.Desktop.Framework.Contracts.Tool).OnActivateAsync(active);
        }

        protected override string ContextMenu
        {
            get
            {
                PresentationViewModel presViewModel = PresentationsModule.ActiveVM;

                // No context menu is offered unless the active page is a visible, unlocked map
                // page with a map view.
                if (PresentationsModule.ActiveVM?.IsMapPage != true ||
                    presViewModel.MapView == null ||
                    presViewModel.ActivePage == null ||
                    !presViewModel.ActivePage.IsVisible ||
                    presViewModel.ActivePage.IsLocked)
                    return "";
                // Full screen has its own menu; otherwise the stored _contextMenu is returned.
                if (presViewModel.IsFullScreen)
                    return "esri_presentations_mapNavigaionFullScreenContextMenu";

                return _contextMenu;
            }
            set
            {
                base.ContextMenu = value;
            }
        }
    }

    public class PresentationSelectButton : Button
    {
        public PresentationSelectButton()
        {
        }

        protected override void OnClick()
        {
            PresentationViewModel presViewModel = PresentationsModule.ActiveVM;
            // The click is ignored when there is no active page or when the page navigation tool
            // is already current.
            if (presViewModel?.HasActivePage != true ||
                FrameworkApplication.CurrentTool == "esri_presentations_pageNavigaionTool")
                return;
            FrameworkApplication.CurrentTool = "esri_presentations_pageNavigaionTool";
            base.OnClick();
        }

        protected override void OnUpdate()
        {
            PresentationViewModel presViewModel = PresentationsModule.ActiveVM;
            bool enabled = presViewModel?.HasActivePage == true;

            Enabled = enabled;
            if (!enabled)
            {
                IsChecked = false;
                base.OnUpdate();
                return;
            }

            // Checked whenever the map explore tool is not the active one.
            this.IsChecked = !PresentationUtils.IsMapExploreTool;

            base.OnUpdate();
        }
    }

    public class ActivateMapButton : Button
    {
        public ActivateMapButton()
        {
        }

        protected override void OnClick()
        {
            PresentationViewModel presViewModel = PresentationsModule.ActiveVM;
            // Ignored unless the active page is a map page, and also when either the presentation
            // or the mapping explore tool is already current.
            if (!(presViewModel?.IsMapPage == true) ||
                FrameworkApplication.CurrentTool == "esri_presentations_exploreTool" ||
                FrameworkApplication.CurrentTool == ArcGIS.Desktop.Internal.Mapping.Ribbon.ExploreTool.ToolId)
                return;
            FrameworkApplication.CurrentTool = "esri_presentations_exploreTool";
            base.OnClick();
        }

        protected override void OnUpdate()
        {
            PresentationViewModel presViewModel = PresentationsModule.ActiveVM;
            bool enabled = presViewModel?.IsMapPage == true;

            Enabled = enabled;
            if (!enabled)
            {
                IsChecked = false;
                base.OnUpdate();
                return;
            }

            // Opposite of the select button: checked while the map explore tool is active.
            this.IsChecked = PresentationUtils.IsMapExploreTool;

            base.OnUpdate();
        }
    }

    public class DeactivateMapButton : Button
    {
        public DeactivateMapButton()
        {
        }

        protected override void OnClick()
        {
            // Exiting goes through the view model's command; with no view model or command, only
            // base.OnClick runs.
            PresentationsModule.ActiveVM?.ExitMapNavigationCmd?.Execute(null);
            base.OnClick();
        }

        protected override void OnUpdate()
        {
            // Enabled follows the command's CanExecute and is false when there is no view model or
            // command.
            Enabled = PresentationsModule.ActiveVM?.ExitMapNavigationCmd?.CanExecute(null) ??
                      false;
            base.OnUpdate();
        }
    }

    internal class FullScreenButton : Button
    {
        public FullScreenButton()
        {
        }

        protected override void OnClick()
        {
            PresentationViewModel presViewModel = PresentationsModule.ActiveVM;
            // Presenting needs an active page that is visible; OnUpdate uses the same test for
            // Enabled.
            if (presViewModel?.HasActivePage != true ||
                presViewModel.ActivePage?.IsVisible != true)
                return;

            presViewModel.Present();
            base.OnClick();
        }

        protected override void OnUpdate()
        {
            PresentationViewModel presViewModel = PresentationsModule.ActiveVM;
            bool enabled = presViewModel?.HasActivePage == true &&
                           presViewModel.ActivePage?.IsVisible == true;

            Enabled = enabled;
            base.OnUpdate();
        }
    }

    internal class MonitorGalleryItem : GalleryItem
    {
        /// <summary>
        /// The monitor this item selects; MonitorGallery builds the item's name and tooltip.
        /// </summary>
        public Monitor Monitor { get; protected set; }

        public MonitorGalleryItem(Monitor monitor, string name, string tooltip)
            : base(name, null, tooltip, "")
        {
            this.Monitor = monitor;
        }
    }

    internal partial class MonitorGallery : Gallery
    {
        /// <summary>
        /// Static, so every gallery instance compares against the same last-seen screen list.
        /// </summary>
        protected static List<Monitor> AllScreens = new List<Monitor>();

        /// <summary>
        /// True while the gallery sets SelectedItem itself, so OnClick can skip the call that
        /// follows.
        /// </summary>
        protected virtual bool IsInternalSetSelectedItem { get; set; }

        public MonitorGallery()
        {
            AlwaysFireOnClick = true;
            // The screen list is read once at construction and again each time the drop-down
            // opens.
            RefreshList();
        }

        private static bool IsMonitorListChanged(List<Monitor> currentList)
        {
            // An empty stored list always counts as changed, so the first call, and any call after
            // a reset, rebuilds the items.
            if (!AllScreens.Any() || AllScreens.Count != currentList.Count)
                return true;

            // Lists are compared position by position on device name, primary flag and
            // internal-display flag, so the same monitors in a new order count as a change.
            for (int i = 0; i < currentList.Count; i++)
            {
                if (AllScreens[i].Screen.DeviceName != currentList[i].Screen.DeviceName)
                    return true;
                if (AllScreens[i].IsPrimary != currentList[i].IsPrimary)
                    return true;
                if (AllScreens[i].IsInternalDisplay != currentList[i].IsInternalDisplay)
                    return true;
            }
            return false;
        }

        protected virtual void CreateOrUpdateGalleryItems(List<Monitor> monitors)
        {
            if (PresentationsModule.ActiveVM == null)
            {
                // With no active presentation, the stored list is emptied instead, so the next
                // refresh sees a change and builds the items.
                AllScreens = new List<Monitor>();
                return;
            }
            List<MonitorGalleryItem> gItems = new List<MonitorGalleryItem>();
            // The primary monitor is moved to the front of the list passed in, which is why
            // RefreshList stores a copy before calling here.
            Monitor primaryMonitor = monitors.Where(item => item.IsPrimary).FirstOrDefault();
            if (primaryMonitor != null)
            {
                monitors.Remove(primaryMonitor);
                monitors.Insert(0, primaryMonitor);
            }
            // Counted first so internal displays are numbered only when there is more than one.
            // With two, the names come from the internal-display format with 1 and then 2; a
            // single one gets the plain internal-display text.
            int internalDisplayCount = monitors.Where(item => item.IsInternalDisplay).Count();
            int internalDisplayID = 1;
            foreach (var monitor in monitors)
            {
                string monitorName = monitor.MonitorName;
                string tooltip = monitorName;
                if (monitor.IsPrimary)
                {
                    // The primary monitor always shows the primary-monitor label; its own name, if
                    // it has one, goes only into the tooltip.
                    tooltip = monitorName = PresentationRes.PrimaryMonitor;
                    if (!string.IsNullOrEmpty(monitor.MonitorName))
                        tooltip = string.Format(PresentationRes.PrimaryMonitorFmt, monitor.MonitorName);
                }
                else if (monitor.IsInternalDisplay)
                {
                    if (!string.IsNullOrEmpty(monitor.MonitorName))
                        tooltip = string.Format(PresentationRes.InternalDisplayFmt, monitor.MonitorName);
                    else if (internalDisplayCount > 1)
                        tooltip = string.Format(PresentationRes.InternalDisplayFmt, internalDisplayID);
                    else
                        tooltip = PresentationRes.InternalDisplay;

                    if (internalDisplayCount > 1)
                        monitorName = string.Format(PresentationRes.InternalDisplayFmt, internalDisplayID);
                    else
                        monitorName = PresentationRes.InternalDisplay;
                    internalDisplayID++;
                }
                else if (string.IsNullOrEmpty(monitorName))
                    monitorName = monitor.DeviceName;
                MonitorGalleryItem item = new MonitorGalleryItem(monitor, monitorName, tooltip);
                gItems.Add(item);
            }

            var selectedScreen = PresentationsModule.GetPresentingScreen();

            if (selectedScreen == null) // no screen selected, so let's pick one from the monitors found gallery item build
            {
                var selectedGalleryItem = gItems.First(); // make non-null the default

                if (gItems.Count > 1) // more than one so pick non-primary from the list - e.g. secondary monitor use case
                    selectedGalleryItem = gItems.Where(item => !item.Monitor.IsPrimary).FirstOrDefault();

                PresentationsModule.PresentingScreen = selectedGalleryItem.Monitor;

                selectedScreen = selectedGalleryItem.Monitor;
            }

            // Items are replaced wholesale, and the selection is cleared before the internal flag
            // is raised and the matching item is selected.
            Clear();
            gItems.ForEach(item => Add(item));

            ClearSelection();
            this.IsInternalSetSelectedItem = true;
            // The selection is matched by device name, so each monitor is told apart even when
            // monitor names are empty or shared.
            this.SelectedItem = gItems.Where(item =>
                    item.Monitor.DeviceName == selectedScreen.DeviceName)
                    .FirstOrDefault();
        }

        protected void RefreshList()
        {
            try
            {
                // Exceptions from finding screens or building items are swallowed. The finally
                // block always lowers the internal-selection flag, even when nothing was rebuilt.
                List<Monitor> allScreens = PresentationUtils.FindAllScreens();
                if (IsMonitorListChanged(allScreens))
                {
                    // A copy is stored because CreateOrUpdateGalleryItems reorders the list it is
                    // given.
                    AllScreens = allScreens.ToList();
                    CreateOrUpdateGalleryItems(allScreens);
                }
                else
                    AllScreens = allScreens;
            }
            catch (Exception)
            { }
            finally
            {
                this.IsInternalSetSelectedItem = false;
            }
        }

        protected override void OnDropDownOpened()
        {
            RefreshList();
            base.OnDropDownOpened();
        }

        protected virtual void HandleItemClick(GalleryItem item)
        {
            MonitorGalleryItem monitorGalleryItem = item as MonitorGalleryItem;
            if (monitorGalleryItem == null ||
                PresentationsModule.ActiveVM == null)
                return;

            // A user click makes that monitor the presenting screen, but only when a presentation
            // is active.
            PresentationsModule.PresentingScreen = monitorGalleryItem.Monitor;
        }

        protected override void OnClick(GalleryItem item)
        {
            try
            {
                // Selections made by CreateOrUpdateGalleryItems are skipped here, while
                // base.OnClick still runs in the finally block for every call.
                if (this.IsInternalSetSelectedItem)
                    return;
                HandleItemClick(item);
            }
            catch (Exception)
            {
            }
            finally
            {
                base.OnClick(item);
            }
        }
    }
}
