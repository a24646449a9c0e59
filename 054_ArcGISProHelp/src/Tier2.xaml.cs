/*
 * Code-behind that loads the user control's XAML in its constructor and adds no other behavior.
 */
using System.Windows.Controls;
using System.Windows;

namespace ArcGIS.Pro.Help
{
    /// <summary>
    /// Interaction logic for Tier2.xaml
    /// </summary>
    public partial class Tier2 : UserControl
    {

        public Tier2()
        {
            InitializeComponent();
        }

        private void Tile_Click_1(object sender, RoutedEventArgs e)
        {

        }
    }
}
