/*
 * Code-behind for the directions print preview window, a MetroWindow whose only logic here is
 * loading its XAML layout through InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views
{
  /// <summary>
  /// Interaction logic for NADirectionsPrintPreviewView.xaml
  /// </summary>
  [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
  internal sealed partial class NADirectionsPrintPreviewView : MetroWindow
  {
    public NADirectionsPrintPreviewView()
    {
      this.InitializeComponent();
    }
  }
}
