/*
 * Hosts the terrain creation wizard in a dock pane. The constructor builds the wizard control
 * around a placeholder view model with no dataset. Initialize validates the item and swaps in a
 * real view model, whose setter rebuilds WizardContent. The wizard reports finish or cancel
 * through OnComplete. Application or project closing hides the pane.
 */
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Framework;
using FrameworkApplication = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard
{
	internal class TerrainWizardDockPaneViewModel : DockPane
	{
		private System.Windows.Controls.UserControl _wizardContent;

		public TerrainWizardDockPaneViewModel()
		{
			ApplicationClosingEvent.Subscribe(ClearPane);
			ProjectClosingEvent.Subscribe(ClearPane);

			// Built for the placeholder view model, so the pane has content before Initialize is
			// called.
			_wizardContent = FrameworkApplication.GetWizardControl("esri_analyst3D_createTerrainDatasetWizard", TerrainWizardVM, OnComplete);
		}

		protected override Task InitializeAsync()
		{
			return base.InitializeAsync();
		}

		protected override Task UninitializeAsync()
		{
			return base.UninitializeAsync();
		}

		protected override void OnActivate(bool isActive)
		{
			base.OnActivate(isActive);
		}

		public Task Initialize(ArcGIS.Desktop.Core.Item datasetItem)
		{
			// Incompatible items throw before any view model is replaced. Otherwise the work
			// completes synchronously.
			if (!TerrainGPUtils.IsFeatureDatasetAndCompatibleWithTerrainWizard(datasetItem))
				throw new ArgumentOutOfRangeException(nameof(datasetItem), "The Item must be a file or enterprise dataset.");

			TerrainWizardVM = new TerrainWizardViewModel(datasetItem);
			return Task.CompletedTask;
		}

		/// <summary>
		/// The primary work horse underlying the UI
		/// </summary>
		private TerrainWizardViewModel _terrainWizardVM = new TerrainWizardViewModel(null);
		public TerrainWizardViewModel TerrainWizardVM
		{
			get { return _terrainWizardVM; }
			private set
			{
				// The control is rebuilt only when a different view model is set, so the content
				// is bound to the current one.
				if (SetProperty(ref _terrainWizardVM, value, () => TerrainWizardVM))
					WizardContent = FrameworkApplication.GetWizardControl("esri_analyst3D_createTerrainDatasetWizard", _terrainWizardVM, OnComplete);
			}
		}

		public System.Windows.Controls.UserControl WizardContent
		{
			get { return _wizardContent; }
			private set { SetProperty(ref _wizardContent, value, () => WizardContent); }
		}

		/// <summary>
		/// The parameter passed here is TRUE if we are going to run the wizard, or FALSE if the user cancelled out of the wizard.
		/// If FALSE, we need to close the dockpane without running the tool.
		/// </summary>
		/// <param name="shouldExecute"></param>
		private async void OnComplete(bool shouldExecute)
		{
			if (!shouldExecute)
			{
				UserExperienceImprovementLog.Log(UserExperienceEventType.Clicked, "esri_analyst3D_TerrainWizard_Cancel");
				Hide();
				return;
			}
			try
			{
				UserExperienceImprovementLog.Log(UserExperienceEventType.Clicked, "esri_analyst3D_TerrainWizard_Finish");
				// When RunWizard returns false, the pane stays open with its current state.
				bool success = await TerrainWizardVM.RunWizard();
				if (success)
					Hide();
			}
			catch (Exception ex)
			{
				// Exceptions are caught here because this is async void. The pane stays open after
				// the message.
				MessageBox.Show(string.Format(LocalResources.TerrainWizard.WizardExceptionOccurred, ex), LocalResources.TerrainWizard.WizardErrorTitle);
			}
		}

		/// <summary>
		/// Serves both the application closing and project closing subscriptions.
		/// </summary>
		private Task ClearPane(object eventArgs)
		{
			Hide();
			return Task.CompletedTask;
		}
	}
}
