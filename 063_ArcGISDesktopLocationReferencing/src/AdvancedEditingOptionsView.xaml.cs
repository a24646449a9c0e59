/*
 * Code-behind for the advanced editing options window, which only loads its XAML.
 */
using ArcGIS.Desktop.Framework.Controls;
using System.Windows;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for AdvancedEditingOptionsView.xaml
  /// </summary>
  internal partial class AdvancedEditingOptionsView : ProWindow
  {
    public AdvancedEditingOptionsView()
    {
      InitializeComponent();
    }
  }
}
