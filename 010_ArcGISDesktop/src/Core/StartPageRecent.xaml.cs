/*
 * Code-behind that only loads this recent-items panel's layout from its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
    internal partial class StartPageRecent : UserControl
    {
        public StartPageRecent()
        {
            InitializeComponent();
        }
    }
 }
