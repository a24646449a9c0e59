using ArcGIS.Desktop.Internal.Framework.Metro;

// ReSharper disable once CheckNamespace
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Interaction logic for LoadConfigurationView.xaml
    /// </summary>
    internal partial class LoadConfigurationView : MetroWindow
  {
        public LoadConfigurationView()
        {
            // Loads the XAML, which holds only an empty Grid.
            InitializeComponent();
        }
    }
}
