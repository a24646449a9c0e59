/*
 * View model for a wizard page that is always valid and exposes two always-enabled commands: one
 * cancels the wizard and the other advances it to the next page. When the page is initialized, and
 * again each time it becomes the current page, it sets the wizard's background to a named brush
 * resource and hides the current-page border and the navigation buttons panel. Because those
 * buttons are hidden here, the two commands are this page's own way to cancel or go forward.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Core
{
    internal class IntroductionPageViewModel : NewPortalProjectWizardPageBase
    {
        /// <summary>
        /// Both commands are created once in the constructor and handed out unchanged by the
        /// read-only properties below.
        /// </summary>
        private RelayCommand _cancelCommand, _getStartedCommand;

        public IntroductionPageViewModel()
        {
            // The page listens to its own PropertyChanged so the background and hidden panels are
            // applied again whenever the page becomes current, not only at initialization.
            this.PropertyChanged += IntroductionPageViewModel_PropertyChanged;

            _cancelCommand = new RelayCommand(() => CancelCommandExecute(), () => CancelCommandCanExecute(), false, false);

            _getStartedCommand = new RelayCommand(() => GetStartedCommandExecute(), () => GetStartedCommandCanExecute(), false, false);
        }

        public RelayCommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        public RelayCommand GetStartedCommand
        {
            get
            {
                return _getStartedCommand;
            }
        }

        /// <summary>
        /// Reports valid unconditionally, since the page holds no input that could be checked.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// True only for the Default application theme; any other theme gives false.
        /// </summary>
        public bool IsLightTheme
        {
            get 
            {
                return FrameworkApplication.ApplicationTheme == ApplicationTheme.Default;
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // FindResource throws when the key is missing; the null check only covers a resource
            // that exists but is not a Brush.
            var b = Application.Current.FindResource("Esri_StartPageBackground2") as Brush;
            if (b != null)
            {
                SetWizardViewBackground(b);
            }

            SetCurrentPageBorderVisibility(false);

            SetNavigationButtonsPanelVisibility(false);
        }

        private void IntroductionPageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored, and so is the page ceasing to be current.
            if (e.PropertyName == "IsCurrentPage" && IsCurrentPage)
            {
                var b = Application.Current.FindResource("Esri_StartPageBackground2") as Brush;
                if (b != null)
                {
                    SetWizardViewBackground(b);
                }

                SetCurrentPageBorderVisibility(false);

                SetNavigationButtonsPanelVisibility(false);
            }
        }

        private Boolean CancelCommandCanExecute()
        {
            return true;
        }

        private void CancelCommandExecute()
        {
            ExecuteCancelCommand();
        }

        private Boolean GetStartedCommandCanExecute()
        {
            return true;
        }

        private void GetStartedCommandExecute()
        {
            ExecuteNextCommand();
        }
    }
}
