/*
 * Code-behind for a Metro-styled window that does nothing beyond loading its XAML layout through
 * InitializeComponent in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interaction logic for EditIndexPropertiesView.xaml
  /// </summary>
  internal partial class EditIndexPropertiesView : MetroWindow
  {
    public EditIndexPropertiesView()
    {
      InitializeComponent();
    }
  }
}
