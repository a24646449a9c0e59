/*
 * Code-behind for the barriers page; InitializeComponent loads the XAML-defined controls, so it
 * must run before any of them are used.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.Views
{
    /// <summary>
    /// Interaction logic for ActiveLevelSettingsBarriersPageView.xaml
    /// </summary>
    public partial class ActiveLevelSettingsBarriersPageView : UserControl
    {
        public ActiveLevelSettingsBarriersPageView()
        {
            InitializeComponent();
        }
    }
}
