/*
 * Code-behind for a dialog whose OK button sets DialogResult to true, closing a modal WPF window
 * as accepted.
 */
using System.Windows;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Views;

/// <summary>
/// Interaction logic for IncrementNumberUpToView.xaml
/// </summary>
public partial class IncrementNumberUpToView
{
    public IncrementNumberUpToView()
    {
        InitializeComponent();
    }

    private void btnOk_Click(object sender, RoutedEventArgs e)
    {
        this.DialogResult = true;
    }
}
