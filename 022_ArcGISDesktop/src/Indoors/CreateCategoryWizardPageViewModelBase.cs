/*
 * Shared base for the create-category wizard pages. It exposes the wizard's data object as the
 * category model and records the page as the model's CurrentPage whenever it becomes the current
 * page. It also stores validity, so each change refreshes the tooltip through the
 * SetValidationToolTip override. Setting Parent calls the ParentChanged hook.
 */
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Indoors
{
	public class CreateCategoryWizardPageViewModelBase : WizardPage
	{
		private bool _isPageValid;

		private CreateCategoryDockPaneViewModel _parent;

		public CreateCategoryWizardPageViewModelBase()
		{
			base.PropertyChanged += WizardPage_PropertyChanged;
		}

		private void WizardPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			CreateCategoryWizardPageViewModelBase currentPage = sender as CreateCategoryWizardPageViewModelBase;
			if (currentPage != null && e != null && !string.IsNullOrEmpty(e.PropertyName) && e.PropertyName == GenericExtensionMethods.GetPropertyName<bool>(() => currentPage.IsCurrentPage) && currentPage.IsCurrentPage)
			{
				CategoryWizardContent.CurrentPage = this;
			}
		}

		public CreateCategoryWizardModel CategoryWizardContent => base.Data as CreateCategoryWizardModel;

		internal CreateCategoryDockPaneViewModel Parent
		{
			get
			{
				return _parent;
			}
			set
			{
				_parent = value;
				ParentChanged();
			}
		}

		internal virtual void ParentChanged()
		{
		}

		public override bool IsValid
		{
			get
			{
				return _isPageValid;
			}
			set
			{
				// SetValidationToolTip runs only when IsValid actually changes, so pages call it
				// themselves when only the message differs.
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
