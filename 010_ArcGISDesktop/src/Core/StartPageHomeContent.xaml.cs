/*
 * Code-behind for the start page home content; it only loads the markup-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
    internal partial class StartPageHomeContent : UserControl
    {
        public StartPageHomeContent()
        {
            InitializeComponent();
        }
    }
}
