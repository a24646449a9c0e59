/*
 * Code-behind for a WPF user control whose content is defined in XAML; construction only loads
 * that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Логика взаимодействия для LinkChartLayoutSettingsView.xaml
    /// </summary>
    internal partial class LinkChartLayoutSettingsView : UserControl
    {
        public LinkChartLayoutSettingsView()
        {
            // Builds the XAML-declared elements, so named children are null until this call.
            InitializeComponent();
        }
    }
}
