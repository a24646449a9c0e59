/*
 * Wizard page view model that is always valid and is visible only when the selected usage is
 * CreateForSomeoneElse or UsedByManyPeople. Visibility is computed once during initialization. It
 * is computed again each time WizardData reports a change to SelectedUsage, so a different usage
 * choice shows or hides this page without reinitializing it.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.ComponentModel;
using System.Windows;


namespace ArcGIS.Desktop.Core
{
    internal class ShareWithPageViewModel : NewPortalProjectWizardPageBase
    {
        /// <summary>
        /// The getter ignores the stored value and always returns true, while the setter still
        /// passes the value to the base property.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
            set
            {
                base.IsValid = value;

            }
        }

        protected override FrameworkElement FirstFocusControl
        {
            get
            {
                var view = (this as IView).View as ShareWithPageView;
                return view?.ownerRB;
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The same two-value test is repeated in the change handler below; both copies must
            // stay in step.
            IsVisible = WizardData.SelectedUsage == PortalProjectUsageEnum.CreateForSomeoneElse ||
                       WizardData.SelectedUsage == PortalProjectUsageEnum.UsedByManyPeople;

            //listen for property changed on wizard data so we can modify this page's properties
            WizardData.PropertyChanged += WizardData_PropertyChanged;
        }

        /// <summary>
        /// Only SelectedUsage matters here; every other property name falls through without effect.
        /// </summary>
        private void WizardData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(WizardData.SelectedUsage):
                    IsVisible = WizardData.SelectedUsage == PortalProjectUsageEnum.CreateForSomeoneElse ||
                       WizardData.SelectedUsage == PortalProjectUsageEnum.UsedByManyPeople;
                    break;

            }
        }
    }
}
