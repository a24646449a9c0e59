/*
 * Code-behind for a Metro-style window whose content comes from its XAML, which
 * InitializeComponent loads.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
    /// <summary>
    /// Interaction logic for StyleReferencesView.xaml
    /// </summary>
    public partial class StyleReferencesView : MetroWindow
    {
        public StyleReferencesView()
        {
            InitializeComponent();
        }
    }
}
