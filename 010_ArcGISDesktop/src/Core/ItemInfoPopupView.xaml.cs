using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for ItemInfoPopupView.xaml
  /// </summary>
  internal partial class ItemInfoPopupView : UserControl
  {
    public ItemInfoPopupView()
    {
      // Loads the XAML markup, which declares only an empty Grid and no named elements.
      InitializeComponent();
    }
  }
}
