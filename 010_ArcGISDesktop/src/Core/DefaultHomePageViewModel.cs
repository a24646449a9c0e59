/*
 * View model for the default home folder page: it tracks whether the page is valid and offers a
 * reset of the home folder stored on WizardData.PortalProjectConfigViewModel. After OnInitialize
 * subscribes to that model, IsValid follows HomeFolderValidationIsError each time
 * HasProjectCreationModeValidationErrors is raised.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Utilities;
using System;
using System.ComponentModel;
using System.Windows;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// View model for the 'Default Home' page of the <see cref="NewPortalProjectWizard"/>.
    /// </summary>
    internal class DefaultHomePageViewModel : NewPortalProjectWizardPageBase
	{
		#region Fields

		private RelayCommand _resetCommand;

		#endregion

		#region Constructors

		public DefaultHomePageViewModel() : base()
		{
			_resetCommand = new RelayCommand(() => ResetCommandExecute(), () => ResetCommandCanExecute());
		}

		#endregion

		#region Overrides

		protected override string HelpContextId => "120005019";

		#endregion

		#region Commands

		public RelayCommand ResetCommand
		{
			get => _resetCommand;
			set => SetProperty(ref _resetCommand, value, nameof(ResetCommand));
		}

        #endregion

        #region Properties

        protected override FrameworkElement FirstFocusControl => (((IView)this).View as DefaultHomePageView)?.HomeFolderTextBox;

		#endregion

		#region Private Methods

		protected override void OnInitialize()
		{
			base.OnInitialize();

			// The subscription is made only here, so IsValid keeps its initial value until the
			// model raises its first notification.
			WizardData.PortalProjectConfigViewModel.PropertyChanged += WizardData_PropertyChanged;
		}

		private void WizardData_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "HasProjectCreationModeValidationErrors")
				IsValid = !WizardData.PortalProjectConfigViewModel.HomeFolderValidationIsError;
		}

		private bool ResetCommandCanExecute()
		{
			// Reset is available only while the home folder is unlocked.
			return WizardData.PortalProjectConfigViewModel.HomeFolderIsUnlocked;
		}

		private void ResetCommandExecute()
		{
			// An empty or null custom path falls back to String.Empty, which clears the home
			// folder.
			if (!String.IsNullOrEmpty(ProjectUtil.PortalProjectHomeFolderCustomPath))
				WizardData.PortalProjectConfigViewModel.HomeFolder = ProjectUtil.PortalProjectHomeFolderCustomPath;
			else
				WizardData.PortalProjectConfigViewModel.HomeFolder = String.Empty;
		}

		#endregion
	}
}
