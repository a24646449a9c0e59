/*
 * Ribbon buttons that drive the active open-app web pane: home, back, forward and refresh. Each
 * finds the pane through a lazily created project helper and does nothing when no such pane is
 * open. Back and forward compute their Enabled state in OnUpdate, which their constructors also
 * call so the state is set from the start.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Ribbon
{
	internal class WebAppButton : Button
	{
		private IProjectHelper projectHelper;
		/// <summary>
		/// Created on first read; a value assigned through the setter is returned instead.
		/// </summary>
		internal IProjectHelper ProjectHelper
		{
			get
			{
				if (projectHelper == null) projectHelper = new ProjectHelper();
				return projectHelper;
			}
			set
			{
				projectHelper = value;
			}
		}
	}

	internal class WebAppHomeButton : WebAppButton
	{
		protected async override void OnClick()
		{
			this.ProjectHelper.GetActiveOpenAppPane()?.NavigateHome();
		}
	}

	internal class WebAppBackButton : WebAppButton
	{
		public WebAppBackButton() : base()
		{
			// Sets Enabled once at construction, before any later OnUpdate call refreshes it.
			OnUpdate();
		}

		protected async override void OnClick()
		{
			this.ProjectHelper.GetActiveOpenAppPane()?.GoBack();
		}

		protected override void OnUpdate()
		{
			var browser = this.ProjectHelper.GetActiveOpenAppPane();
			// Disabled when no app pane is active, because the null pane yields false.
			Enabled = browser?.CanGoBack() ?? false;
		}
	}

	internal class WebAppForwardButton : WebAppButton
	{
		public WebAppForwardButton() : base()
		{
			OnUpdate();
		}

		protected async override void OnClick()
		{
			this.ProjectHelper.GetActiveOpenAppPane()?.GoForward();
		}

		protected override void OnUpdate()
		{
			var browser = this.ProjectHelper.GetActiveOpenAppPane();
			Enabled = browser?.CanGoForward() ?? false;
		}
	}

	internal class WebAppRefreshButton : WebAppButton
	{
		protected async override void OnClick()
		{
			this.ProjectHelper.GetActiveOpenAppPane()?.Refresh();
		}
	}
}
