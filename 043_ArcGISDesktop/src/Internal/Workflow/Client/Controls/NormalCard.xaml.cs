/*
 * Code-behind for a user control that adds no properties or logic; its content comes entirely from
 * the XAML loaded by InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Controls
{
    /// <summary>
    /// Interaction logic for NormalCard.xaml
    /// </summary>
    internal partial class NormalCard : UserControl
    {
        public NormalCard()
        {
            InitializeComponent();
        }
    }
}
