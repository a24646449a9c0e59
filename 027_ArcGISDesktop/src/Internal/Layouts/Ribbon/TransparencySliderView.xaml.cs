/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    /// <summary>
    /// Interaction logic for TransparencySliderView.xaml
    /// </summary>
    internal partial class TransparencySliderView : UserControl
    {
        public TransparencySliderView()
        {
            InitializeComponent();
        }
    }
}
