/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined layout through
 * the generated InitializeComponent.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer.NATransportation
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for NALayerLocationSettingsPropertyPageView.xaml
    /// </summary>
    internal sealed partial class NALayerLocationSettingsPropertyPageView : UserControl
    {
        internal NALayerLocationSettingsPropertyPageView()
        {
            InitializeComponent();
        }
    }
}
