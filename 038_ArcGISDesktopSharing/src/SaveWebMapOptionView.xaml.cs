using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// Interaction logic for SaveWebMapOptionView.xaml
  /// </summary>
  internal partial class SaveWebMapOptionView : MetroWindow
  {
    public SaveWebMapOptionView()
    {
      InitializeComponent();
    }
  }
}
