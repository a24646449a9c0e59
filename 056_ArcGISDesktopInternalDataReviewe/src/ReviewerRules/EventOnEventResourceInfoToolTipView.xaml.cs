/*
 * Code-behind for a tooltip user control. It only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// Interaction logic for EventOnEventResourceInfoToolTipView.xaml
  /// </summary>
  internal partial class EventOnEventResourceInfoToolTipView : UserControl
  {
    public EventOnEventResourceInfoToolTipView()
    {
      InitializeComponent();
    }
  }
}
