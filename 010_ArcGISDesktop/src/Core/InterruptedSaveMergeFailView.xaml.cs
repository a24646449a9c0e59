/*
 * Window code-behind with no logic of its own; the layout lives in markup.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;


namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for InterruptedSaveMergeFailView.xaml
  /// </summary>
  internal partial class InterruptedSaveMergeFailView : MetroWindow
  {
    public InterruptedSaveMergeFailView()
    {
      // Builds the window's elements from the XAML before it is shown.
      InitializeComponent();
    }
  }
}
