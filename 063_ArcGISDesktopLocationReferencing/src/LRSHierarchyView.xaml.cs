/*
 * Code-behind of the hierarchy view: builds its XAML content, then binds it to a new
 * LRSHierarchyViewModel, one per view.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for LRSHierarchyView.xaml
  /// </summary>
  internal partial class LRSHierarchyView : UserControl
  {
    public LRSHierarchyView()
    {
      InitializeComponent();
      DataContext = new LRSHierarchyViewModel();
    }
  }
}
