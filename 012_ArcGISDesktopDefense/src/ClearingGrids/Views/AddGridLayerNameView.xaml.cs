/*
 * Code-behind for a dialog whose OK handler checks the layer name in an AddGridLayerNameViewModel
 * data context before setting DialogResult to true.
 */
using System.Windows;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Defense.ClearingGrids.ViewModels;
using ArcGIS.Desktop.Defense.Properties;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Views;

/// <summary>
/// Interaction logic for AddGridLayerNameView.xaml
/// </summary>
public partial class AddGridLayerNameView
{
    public AddGridLayerNameView()
    {
        InitializeComponent();
    }

    private void BtnOk_Click(object sender, RoutedEventArgs e)
    {
        // If DataContext is null or is not an AddGridLayerNameViewModel, no check runs and the
        // dialog still closes as accepted.
        if (DataContext != null)
        {
            var AddGridLayerNameViewModel = DataContext as AddGridLayerNameViewModel;

            if (AddGridLayerNameViewModel != null)
            {
                //feature class name validation
                if (string.IsNullOrWhiteSpace(AddGridLayerNameViewModel.InputLayerName) ||
                    !FeatureClassHelper.IsValidFeatureClassName(AddGridLayerNameViewModel.InputLayerName))
                {
                    // A blank or invalid name shows an error box, and the early return keeps the
                    // dialog open so the user can correct the name.
                    MessageBox.Show(Properties.Resources.FeatureClassNameError, Properties.Resources.GridNameLabel, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
        }

        DialogResult = true;
    }
}
