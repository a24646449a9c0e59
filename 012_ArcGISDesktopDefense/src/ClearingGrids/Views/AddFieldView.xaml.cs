/*
 * Code-behind for a dialog whose OK button sets DialogResult to true, which closes a modal WPF
 * window as accepted.
 */
using System.Windows;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Views;

/// <summary>
/// Interaction logic for AddFieldView.xaml
/// </summary>
public partial class AddFieldView
{
    public AddFieldView()
    {
        InitializeComponent();
    }

    private void btnOk_Click(object sender, RoutedEventArgs e)
    {
        this.DialogResult = true;
    }
}
