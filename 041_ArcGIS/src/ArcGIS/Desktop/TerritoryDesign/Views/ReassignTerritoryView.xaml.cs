/*
 * Code-behind for the reassign-territory view that only loads its XAML content through
 * InitializeComponent, with no logic of its own.
 */
using ArcGIS.Desktop.TerritoryDesign.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.TerritoryDesign.Views
{
    /// <summary>
    /// Interaction logic for ReassignTerritoryView.xaml
    /// </summary>
    internal partial class ReassignTerritoryView : UserControl
    {
        public ReassignTerritoryView()
        {
            InitializeComponent();
        }
    }
}
