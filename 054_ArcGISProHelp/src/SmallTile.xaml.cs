using System.Windows.Controls;

namespace ArcGIS.Pro.Help
{
    /// <summary>
    /// User control for the root tile.
    /// </summary>
    public partial class SmallTile : UserControl
    {
        /// <summary>
        /// All content comes from the XAML loaded here.
        /// </summary>
        public SmallTile()
        {
            InitializeComponent();
        }
    }
}
