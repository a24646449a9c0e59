/*
 * Only loads the markup-defined visuals of this tile control; it adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
    internal partial class StartPageRecentProjectTile : UserControl
    {
        public StartPageRecentProjectTile()
        {
            InitializeComponent();
        }
    }
}
