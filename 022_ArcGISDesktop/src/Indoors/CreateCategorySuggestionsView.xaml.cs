/*
 * Code-behind for the category suggestions view. Its add-to-template button reads the selected
 * template field from whichever of two view models is the DataContext and passes the field's name
 * to that model's AddToTemplate.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    /// <summary>
    /// Interaction logic for CreateCategorySuggestionsView.xaml
    /// </summary>
    internal partial class CreateCategorySuggestionsView
    {
        public CreateCategorySuggestionsView()
        {
            InitializeComponent();
        }
        
        private void btnAddToTemplate_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as CreateCategorySuggestionsViewModel;
            if (viewModel != null)
            {
                string field = viewModel.TemplateField != null ? viewModel.TemplateField.Name : string.Empty;
                // A missing field gives an empty name; the None entry is skipped too, so nothing
                // is added in either case.
                if (!string.IsNullOrEmpty(field) && field != CreateCategoryWizardRes.None)
                {
                    viewModel.AddToTemplate(field);
                }
            }
            else
            {
                // Checked only when the DataContext isn't a CreateCategorySuggestionsViewModel; a
                // DataContext of any other type leaves the click with no effect.
                var editView = this.DataContext as EditCategorySuggestionTemplateViewModel;
                if (editView != null)
                {
                    string field = editView.TemplateField != null ? editView.TemplateField.Name : string.Empty;
                    if (!string.IsNullOrEmpty(field) && field != CreateCategoryWizardRes.None)
                    {
                        editView.AddToTemplate(field);
                    }
                }
            }

        }
    }
}
