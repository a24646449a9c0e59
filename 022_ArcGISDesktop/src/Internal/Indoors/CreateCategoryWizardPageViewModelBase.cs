/*
 * Base for category-creation wizard pages: each page listens to its own property changes and, on
 * becoming current, records itself on the shared wizard model taken from Data. It also holds a
 * dock pane view model with an overridable hook on assignment, and a validity flag that triggers
 * an overridable tooltip refresh.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.ComponentModel;
using System.Linq.Expressions;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
    public class CreateCategoryWizardPageViewModelBase : WizardPage
    {

        public CreateCategoryWizardPageViewModelBase()
            : base()
        {
            // Subscribing here gives every derived page current-page tracking without extra
            // wiring.
            this.PropertyChanged += WizardPage_PropertyChanged;
        }

        private void WizardPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CreateCategoryWizardPageViewModelBase viewModel = sender as CreateCategoryWizardPageViewModelBase;
            if (viewModel == null || e == null || string.IsNullOrEmpty(e.PropertyName))
                return;

            // Only IsCurrentPage turning true is handled; the page then registers itself as the
            // wizard data's current page. CategoryWizardContent is null when Data is not a
            // CreateCategoryWizardModel.
            if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => viewModel.IsCurrentPage) && viewModel.IsCurrentPage)
                CategoryWizardContent.CurrentPage = this;

        }

        public CreateCategoryWizardModel CategoryWizardContent
        {
            get
            {
                return Data as CreateCategoryWizardModel;
            }
        }

        internal CreateCategoryDockPaneViewModel Parent
        {
            get;
            set
            {
                // ParentChanged runs on every assignment, with no check for an equal value.
                field = value;
                ParentChanged();
            }
        }

        internal virtual void ParentChanged() { }

        private bool _isPageValid = false;
        public override bool IsValid
        {
            get
            {
                return _isPageValid;
            }
            set
            {
                // SetProperty returns true only on an actual change, so repeated sets of the same
                // value skip the tooltip refresh.
                if (SetProperty(ref _isPageValid, value, () => IsValid))
                {
                    SetValidationToolTip();
                }
            }
        }

        /// <summary>
        /// Empty by default, so pages that do not override it show no tooltip change.
        /// </summary>
        protected virtual void SetValidationToolTip()
        {
        }

    }
}
