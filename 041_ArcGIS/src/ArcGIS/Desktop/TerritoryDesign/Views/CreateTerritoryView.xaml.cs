/*
 * Code-behind for the create-territory view that only loads its XAML-defined content through
 * InitializeComponent and has no logic of its own.
 */
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using ArcGIS.Desktop.TerritoryDesign.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.TerritoryDesign.Views
{
    /// <summary>
    /// Interaction logic for CreateTerritoryView.xaml
    /// </summary>
    internal partial class CreateTerritoryView : UserControl
    {
        public CreateTerritoryView()
        {
            InitializeComponent();
        }
    }
}
