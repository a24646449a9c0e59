/*
 * Code-behind for a Metro-styled window whose constructor loads its XAML-defined layout.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.GAWizard
{
  internal partial class CrossValidationVew : MetroWindow
  {
    public CrossValidationVew()
    {
      InitializeComponent();
    }
  }
}
