/*
 * Backs the wizard page where the default geodatabase for a portal project is chosen, and reads
 * and writes the path on WizardData.PortalProjectConfigViewModel. OnInitialize subscribes to that
 * model's PropertyChanged and then replays two property names, so IsValid, IsSde and
 * AuthenticationTypeCheck start from the current state and follow later edits. A Geodatabase
 * change resets AuthenticationTypeCheck to null; ValidateCommand then runs an asynchronous
 * authentication-mode check and sets it to true or false. ResetCommand, enabled only while the
 * geodatabase is unlocked, restores the custom path from ProjectUtil or empties the field.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Core
{
    internal class DefaultGeodatabasePageViewModel : NewPortalProjectWizardPageBase
    {
		#region Fields

		private RelayCommand _validateCommand;

		/// <summary>
		/// Guards ValidateCommandExecute so that a second request made while a check is being
		/// awaited returns at once.
		/// </summary>
		private bool _isValidating = false;

        /// <summary>
        /// Null means not checked since the last Geodatabase change; true means the check returned
        /// no message, and false means it did.
        /// </summary>
        private bool? _authenticationTypeCheck;

        private bool _isSde;

        private RelayCommand _helpAuthenticationTypeCommand;

		private RelayCommand _resetCommand;

		#endregion

		#region Constructors

		public DefaultGeodatabasePageViewModel() : base()
        {
			_validateCommand = new RelayCommand(async () => await ValidateCommandExecute(), () => ValidateCommandCanExecute());
			_helpAuthenticationTypeCommand = new RelayCommand(() => HelpAuthenticationTypeCommandExecute(), () => HelpAuthenticationTypeCommandCanExecute(), false, false);
			_resetCommand = new RelayCommand(() => ResetCommandExecute(), () => ResetCommandCanExecute());
		}

        #endregion

        #region Overrides

        protected override string HelpContextId => "120005019";

		#endregion

		#region Commands

		public RelayCommand ValidateCommand => _validateCommand;

        #endregion

        #region Properties

        public bool? AuthenticationTypeCheck
        {
            get { return _authenticationTypeCheck; }
            set { SetProperty(ref _authenticationTypeCheck, value, nameof(AuthenticationTypeCheck)); }
        }

		public bool IsSde
        {
            get { return _isSde; }
            set { SetProperty(ref _isSde, value, nameof(IsSde)); }
        }

		public RelayCommand HelpAuthenticationTypeCommand => _helpAuthenticationTypeCommand;

		public RelayCommand ResetCommand
		{
			get => _resetCommand;
			set => SetProperty(ref _resetCommand, value, nameof(ResetCommand));
		}

		protected override FrameworkElement FirstFocusControl => (((IView)this).View as DefaultGeodatabasePageView)?.GeodatabaseTextBox;

		#endregion

		#region Private Methods

		private bool ValidateCommandCanExecute()
		{
			// Validation is offered only while the page itself is valid.
			return IsValid;
		}

		private async Task ValidateCommandExecute()
		{
			if (_isValidating)
				return;

			try
			{
				_isValidating = true;

				var result = await Util.ValidatePortalProjectDefaultGeodatabaseAuthenticationModeAsync(WizardData.PortalProjectConfigViewModel.Geodatabase, Resources.PortalProjectWizard_DefaultGeodatabasePageView_CheckingDatabase);
				// An empty or null Item2 counts as success, so any text there sets the check to
				// false.
				AuthenticationTypeCheck = String.IsNullOrEmpty(result.Item2);
			}
			finally
			{
				// Reset in finally so that a failed check does not leave the command ignoring
				// every later request.
				_isValidating = false;
			}
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			WizardData.PortalProjectConfigViewModel.PropertyChanged += WizardData_PropertyChanged;
			// Both events are replayed by hand because the subscription above only sees changes
			// made after it.
			WizardData_PropertyChanged(null, new PropertyChangedEventArgs("Geodatabase"));
			WizardData_PropertyChanged(null, new PropertyChangedEventArgs("HasProjectCreationModeValidationErrors"));
		}

		private void WizardData_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "HasProjectCreationModeValidationErrors")
				IsValid = !WizardData.PortalProjectConfigViewModel.GeodatabaseValidationIsError;
			else if (e.PropertyName == "Geodatabase")
			{
				AuthenticationTypeCheck = null;
				if (!String.IsNullOrEmpty(WizardData.PortalProjectConfigViewModel.Geodatabase))
					IsSde = String.Compare(Path.GetExtension(WizardData.PortalProjectConfigViewModel.Geodatabase).ToLower(), ".sde", true) == 0;
				else
					IsSde = false;
			}
		}

		private bool ResetCommandCanExecute()
		{
			return WizardData.PortalProjectConfigViewModel.GeodatabaseIsUnlocked;
		}

		private void ResetCommandExecute()
		{
			if (!String.IsNullOrEmpty(ProjectUtil.PortalProjectGeodatabaseCustomPath))
				WizardData.PortalProjectConfigViewModel.Geodatabase = ProjectUtil.PortalProjectGeodatabaseCustomPath;
			else
				WizardData.PortalProjectConfigViewModel.Geodatabase = String.Empty;
		}

		private bool HelpAuthenticationTypeCommandCanExecute()
		{
			return true;
		}

		private void HelpAuthenticationTypeCommandExecute()
		{
			FrameworkApplication.ShowHelpTopic("120005028");
		}

		#endregion
	}
}
