/*
 * Hosts the coordinate system dialog as a MetroWindow whose content comes from its XAML markup,
 * adding no logic beyond building that markup.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  /// <summary>
  /// Interaction logic for CoordinateSystemView.xaml
  /// </summary>
  internal partial class CoordinateSystemView : MetroWindow
  {
    #region ctor
    public CoordinateSystemView()
    {
      InitializeComponent();
    }
    #endregion ctor
  }

}
