/*
 * Serves as a base wizard page view model that tracks its own validity and records itself as the
 * shared wizard model's current page. The constructor subscribes the page to its own
 * PropertyChanged. When IsCurrentPage changes to true, the page sets itself as CurrentPage on the
 * DefaultCategoryWizardModel held in Data. IsValid calls the SetValidationToolTip hook only when
 * its value actually changes.
 */
using System.Linq.Expressions;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;


namespace ArcGIS.Desktop.Internal.Indoors
{
	public class DefaultCategoryWizardViewModelBase : WizardPage
	{
		#region themeing

		private bool _isPageValid;

		#endregion themeing

		#region Constructor

		public DefaultCategoryWizardViewModelBase()
		{
			PropertyChanged += WizardPage_PropertyChanged;
		}

		private void WizardPage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			DefaultCategoryWizardViewModelBase viewModel = sender as DefaultCategoryWizardViewModelBase;

			//don't handle problems, just return
			if (viewModel == null || e == null || string.IsNullOrEmpty(e.PropertyName))
			{
				return;
			}

			// Only IsCurrentPage turning true is handled; it makes this page the current page in the
			// shared wizard data.
			if (e.PropertyName == GenericExtensionMethods.GetPropertyName<bool>(() => viewModel.IsCurrentPage) && viewModel.IsCurrentPage)
			{
				DefaultCategoryWizardContent.CurrentPage = this;
			}

		}

		#endregion Constructor

		#region Data

		/// <summary>
		/// This is null when Data is not a DefaultCategoryWizardModel. Data must therefore hold one
		/// before the page becomes current.
		/// </summary>
		public DefaultCategoryWizardModel DefaultCategoryWizardContent => Data as DefaultCategoryWizardModel;

		#endregion Data

		#region Properties - Validation etc.

		public override bool IsValid
		{
			get { return _isPageValid; }
			set
			{
				// SetProperty returns true only when the value differs, so the tooltip hook runs
				// once per real change.
				if (SetProperty(ref _isPageValid, value, () => IsValid))
					SetValidationToolTip();
			}
		}

		/// <summary>
		/// The default does nothing, and derived pages override it to update their validation
		/// tooltip.
		/// </summary>
		protected virtual void SetValidationToolTip() { }

		#endregion themeing

	}
}
