/*
 * Code-behind for the category icons view; it only loads its XAML markup when constructed.
 */
using ArcGIS.Desktop.Framework.Controls;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Indoors
{
    internal partial class CreateCategoryIconsView : UserControl
    {
        public CreateCategoryIconsView()
        {
            InitializeComponent();
        }
    }
}
