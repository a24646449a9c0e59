/*
 * Code-behind for the launch action dock pane view; it only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Indoors
{
    /// <summary>
    /// Interaction logic for LaunchActionDockPaneView.xaml
    /// </summary>
    public partial class LaunchActionDockPaneView : UserControl
    {
        public LaunchActionDockPaneView()
        {
            InitializeComponent();
        }


    }
}
