/*
 * Hosts the create-category wizard in a dock pane and ties its lifetime to the model built by
 * Initialize. Initialize builds and initializes the model and subscribes to closing and map-change
 * events. WizardContent then builds the wizard control lazily, and OnComplete and ClearPane hide
 * the pane while OnHidden drops the model and control. Dispose and the finalizer only remove the
 * event subscriptions.
 */
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
	internal class CreateCategoryDockPaneViewModel : DockPane
	{
		#region Constructors and Destructors

		public CreateCategoryDockPaneViewModel() : base()
		{
		}

		/// <summary>
		/// Calls Dispose so the event handlers are removed even when the pane is collected without
		/// UninitializeAsync.
		/// </summary>
		~CreateCategoryDockPaneViewModel()
		{
			Dispose();
		}

		#endregion

		#region Private Fields

		private CreateCategoryWizardModel _wizardData = null;
		private UserControl _usercontrol = null;
		private bool _disposed = false;

		#endregion

		#region Public Properties

		/// <summary>
		/// Represents the user control plugged into this dock pane's content.
		/// </summary>
		public UserControl WizardContent
		{
			get
			{
				// The control is built only after a successful initialization and is then reused
				// until Initialize or OnHidden clears it; OnComplete is passed in as the wizard's
				// finish callback.
				if (_usercontrol == null && PassedInitialization)
				{
					_usercontrol = Internal.Framework.FrameworkApplication.GetWizardControl("esri_indoors_createCategory_Wizard", _wizardData, OnComplete);
				}

				// Assigned again on every read so the model refers to the control currently shown.
				if (_wizardData != null)
					_wizardData.WizardContent = _usercontrol;

				return _usercontrol;
			}
		}

		public override ArcGIS.Desktop.Framework.OperationManager OperationManager
		{
			get
			{
				// Operations in this pane go to the category manager's operation manager instead
				// of the pane's own.
				return CategoryManager.GetCategoryManager().CategoriesOperationManager;
			}
		}

		public bool PassedInitialization
		{
			get
			{
				if (_wizardData == null)
					return false;
				return _wizardData.IsWizardInitialized;
			}
		}

		/// <summary>
		/// False when no model exists, so before Initialize neither the wizard nor the error
		/// message shows.
		/// </summary>
		public bool ShowErrorMessage
		{
			get
			{
				if (_wizardData == null)
					return false;
				return !_wizardData.IsWizardInitialized;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Initialize Logic
		/// </summary>
		protected internal void Initialize(string suggestedGroup = "")
		{
			_wizardData = new CreateCategoryWizardModel(null);
			_wizardData.InitializeData(suggestedGroup);
			NotifyPropertyChanged(() => ShowErrorMessage);
			NotifyPropertyChanged(() => PassedInitialization);

			// Any earlier subscriptions are dropped first so repeated calls keep a single handler;
			// Dispose, which runs from UninitializeAsync or the finalizer, undoes the rest.
			ApplicationClosingEvent.Unsubscribe(ClearPane);
			ProjectClosingEvent.Unsubscribe(ClearPane);
			ActiveMapChangedReloadCategoryLayersEvent.Unsubscribe(OnCacheUpdatedForNewMap);
			ApplicationClosingEvent.Subscribe(ClearPane);
			ProjectClosingEvent.Subscribe(ClearPane);
			ActiveMapChangedReloadCategoryLayersEvent.Subscribe(OnCacheUpdatedForNewMap);

			// Drops any old control so the next WizardContent read builds one bound to the new
			// model.
			_usercontrol = null;
		}

		protected override Task UninitializeAsync()
		{
			Dispose();
			return base.UninitializeAsync();
		}

		#endregion

		#region IDisposable Members

		internal void Dispose()
		{
			// The flag makes repeated calls, from UninitializeAsync and then the finalizer, do
			// nothing.
			if (_disposed)
				return;

			ApplicationClosingEvent.Unsubscribe(ClearPane);
			ProjectClosingEvent.Unsubscribe(ClearPane);
			ActiveMapChangedReloadCategoryLayersEvent.Unsubscribe(OnCacheUpdatedForNewMap);
			_disposed = true;
		}

		#endregion

		#region Private Methods

		private async void OnComplete(bool success)
		{
			if (success)
			{
				// On success the category is added before the pane hides; on failure the pane only
				// hides.
				await _wizardData.AddCategoryToIndoorsPropertiesAsync();
				Hide();
			}
			else
			{
				Hide();
			}
		}

		#endregion

		protected override void OnActivate(bool isActive)
		{
			if (isActive)
			{
				NotifyPropertyChanged(() => WizardContent);
			}
		}

		protected override void OnHidden()
		{
			if (_wizardData != null)
			{
				_wizardData.UnhookGroupEvents();
			}

			// Clearing both means a reopened pane shows nothing until Initialize runs again.
			_usercontrol = null;
			_wizardData = null;
		}

		private Task ClearPane(object eventArgs)
		{
			Hide();

			// The handler has nothing to await, so it returns an already completed task.
			return Task.FromResult(0);
		}

		private void OnCacheUpdatedForNewMap(System.EventArgs args)
		{
			try
			{
				// Reset(true) runs only while a model exists; errors are logged and not passed
				// back to the event.
				if (_wizardData != null)
					_wizardData.Reset(true);
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}
	}
}
