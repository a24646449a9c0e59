/*
 * Code-behind for a template wizard page. On every Loaded event, with no guard against repeats, it
 * links the page's view model to the footer control's view model and then calls Init.
 */
using System.Windows;

namespace ArcGIS.Desktop.LocationReferencing
{
	/// <summary>
	/// Interaction logic for TemplateDataProductTypePage.xaml
	/// </summary>
	internal partial class TemplateDataProductTypePage : BaseWizardPageView<TemplateDataProductTypePageVM>
	{
		public TemplateDataProductTypePage()
		{
			InitializeComponent();
		}

		private void BaseWizardPageView_Loaded(object sender, RoutedEventArgs e)
		{
			var dataContext = DataContext as BaseWizardPageVM;
			dataContext.TemplateWizardPageFooterVM = TemplateWizardPageFooter.DataContext as TemplateWizardPageFooterVM;
			dataContext.Init();
		}
	}
}
