/*
 * Base for the default-category wizard pages. It keeps each page's validity in its own field and
 * reports the current page to the shared wizard model. The constructor listens to the page's own
 * PropertyChanged. When IsCurrentPage changes to true, the page stores itself as the model's
 * CurrentPage. Setting IsValid to a new value calls SetValidationToolTip, an empty hook that
 * subclasses override to refresh their tooltip.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    public class DefaultCategoryWizardViewModelBase : WizardPage
    {
        public DefaultCategoryWizardViewModelBase()
        { 
            PropertyChanged += WizardPage_PropertyChanged;
        }
        private bool _isPageValid;

        private void WizardPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var viewModel = sender as DefaultCategoryWizardViewModelBase;
            if (viewModel == null || e == null || String.IsNullOrEmpty(e.PropertyName))
                return;

            // The property name is taken from an expression so it follows the IsCurrentPage name.
            // A page that stops being current (false) is ignored.
            if (e.PropertyName == ((Expression<Func<bool>>)(() => viewModel.IsCurrentPage)).GetPropertyName() && viewModel.IsCurrentPage)
            {
                DefaultCategoryWizardContent.CurrentPage = this;
            }
        }

        public DefaultCategoryWizardModel DefaultCategoryWizardContent => Data as DefaultCategoryWizardModel;


        public override bool IsValid
        {
            get 
            { 
                return _isPageValid; 
            }
            set
            {
                if (SetProperty(ref _isPageValid, value, () => IsValid))
                {
                    SetValidationToolTip();
                }
            }
        }

        protected virtual void SetValidationToolTip()
        {
        }

    }
}
