/*
 * Code-behind for a ribbon drop-down user control whose only logic here is loading its XAML
 * layout.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon
{
  [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
  public sealed partial class DropDownOfClusterOptions : UserControl
  {
    public DropDownOfClusterOptions()
    {
      this.InitializeComponent();
    }
  }
}
