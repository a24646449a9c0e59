/*
 * Ribbon buttons that drive navigation in the active open-app pane: home, back, forward and
 * refresh. Each looks up the active OpenAppPaneViewModel through a lazily created ProjectHelper
 * and does nothing when no such pane is active. Back and forward also enable themselves only while
 * the pane reports it can move in that direction.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow.Client.Steps;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Views;

using ABMM = ArcGIS.Desktop.Mapping;
using WIP = ArcGIS.Desktop.Workflow.Client.WorkflowPane;
using ArcGIS.Core.Threading;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client.Ribbon
{
    class WebAppButton : ArcGIS.Desktop.Framework.Contracts.Button
    {
        private IProjectHelper projectHelper = null;
        /// <summary>
        /// Created lazily on first read and reused; a value assigned before then replaces the
        /// default, and assigning null makes the next read create a new one.
        /// </summary>
        internal IProjectHelper ProjectHelper
        {
            get
            {
                if (projectHelper == null)
                {
                    projectHelper = new ProjectHelper();
                }
                return projectHelper;
            }
            set => projectHelper = value;
        }
    }

    internal class WebAppHomeButton : WebAppButton
    {
        protected override async void OnClick()
        {
            OpenAppPaneViewModel pane = ProjectHelper.GetActiveOpenAppPane();
            pane?.NavigateHome();
        }

    }

    internal class WebAppBackButton : WebAppButton
    {
        public WebAppBackButton() : base()
        {
            // Calling OnUpdate in the constructor sets Enabled immediately instead of leaving the
            // initial state until the framework's next update.
            OnUpdate();
        }
        protected override async void OnClick()
        {
            OpenAppPaneViewModel pane = ProjectHelper.GetActiveOpenAppPane();
            pane?.GoBack();
        }

        protected override void OnUpdate()
        {
            OpenAppPaneViewModel pane = ProjectHelper.GetActiveOpenAppPane();
            // With no active pane the null-coalescing falls back to false, so the button is
            // disabled.
            Enabled = pane?.CanGoBack() ?? false;
        }
    }

    internal class WebAppForwardButton : WebAppButton
    {
        public WebAppForwardButton() : base()
        {
            // Same immediate Enabled initialisation as the back button.
            OnUpdate();
        }
        protected override async void OnClick()
        {
            OpenAppPaneViewModel pane = ProjectHelper.GetActiveOpenAppPane();
            pane?.GoForward();
        }

        protected override void OnUpdate()
        {
            OpenAppPaneViewModel pane = ProjectHelper.GetActiveOpenAppPane();
            // Disabled when no pane is active or the pane cannot go forward.
            Enabled = pane?.CanGoForward() ?? false;
        }
    }

    internal class WebAppRefreshButton : WebAppButton
    {
        protected override async void OnClick()
        {
            OpenAppPaneViewModel pane = ProjectHelper.GetActiveOpenAppPane();
            pane?.Refresh();
        }

    }
}
