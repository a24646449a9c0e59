/*
 * Dock pane view model that hosts a project history view through a lazily created
 * ProjectHistoryHostViewModel. Initialization shows the default control ID when nothing is shown
 * yet. ShowHistoryControl stores a control ID and then creates or reuses the host, initializes it
 * with that ID and activates it. Uninitialization awaits the host's own teardown before the base
 * pane's.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
	internal class ProjectHistoryDockPaneViewModel : DockPane
	{

		#region Constructors

		/// <summary>
		/// Empty until ShowHistoryControl runs; an empty value makes ShowHistory fall back to the
		/// host's active control.
		/// </summary>
		private string _historyControlID = string.Empty;
        private const string c_gpHistoryID = "esri_geoprocessing_history";

		public ProjectHistoryDockPaneViewModel() { }

		#endregion



		#region Host Property

		private ProjectHistoryHostViewModel _projectHistoryHostVM;
		public ProjectHistoryHostViewModel Host
		{
			get { return _projectHistoryHostVM; }
			private set { SetProperty(ref _projectHistoryHostVM, value, () => Host); }
		}

		#endregion

		protected internal override Task InitializeAsync()
		{
			// Either condition means no history is shown yet, so the default control is loaded
			// before the base initialization completes.
			if (Host == null || String.IsNullOrEmpty(_historyControlID))
				ShowHistoryControl(c_gpHistoryID);

			return base.InitializeAsync();
		}

		protected internal override async Task UninitializeAsync()
		{
			// The host exists only after ShowHistory has run, so a pane that was never shown skips
			// this.
			if (this.Host != null)
				await this.Host.UninitializeAsync();

			await base.UninitializeAsync();
		}

		#region Commands

		internal void ShowHistoryControl(string controlID)
		{
			_historyControlID = controlID;
            ShowHistory();
        }

        #endregion
        
		#region Private members

		private void ShowHistory()
		{
			if (this.Host == null)
				Host = new ProjectHistoryHostViewModel();

			// The fallback is reached only when ShowHistoryControl gets a null or empty ID. It can
			// itself be null if the host has no active control.
			string controlID = string.IsNullOrEmpty(_historyControlID) ? this.Host.ActiveHistoryControl?.ID : _historyControlID;
			Host.Initialize(controlID);
			Host.IsActive = true;
		}

		#endregion
	}
}
