/*
 * Code-behind that only loads this start page panel's layout from its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
    internal partial class StartPageNew : UserControl
    {
        public StartPageNew()
        {
            InitializeComponent();
        }
    }
}
