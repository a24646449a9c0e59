/*
 * Defines a window whose content comes entirely from its XAML markup.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for InterruptedSaveDownloadFailView.xaml
  /// </summary>
  internal partial class InterruptedSaveDownloadFailView : MetroWindow
  {
    public InterruptedSaveDownloadFailView()
    {
      // Loads and builds the elements declared in the markup.
      InitializeComponent();
    }
  }
}
