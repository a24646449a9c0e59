/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Assistant
{
  /// <summary>
  /// Interaction logic for GraphQueryGenerationContextControl.xaml
  /// </summary>
  public partial class GraphQueryGenerationContextControl : UserControl
  {
    public GraphQueryGenerationContextControl()
    {
      InitializeComponent();
    }
  }
}
