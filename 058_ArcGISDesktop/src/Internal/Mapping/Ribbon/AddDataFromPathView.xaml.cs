/*
 * Code-behind for a window built from XAML markup: the constructor loads the markup through
 * InitializeComponent, then copies the application's flow direction so the window lays out
 * left-to-right or right-to-left like the rest of the application.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Framework;


namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary> 
  /// Interaction logic for AddDataFromPathView.xaml
  /// </summary>
  internal partial class AddDataFromPathView : MetroWindow
  {
    #region Constructors

    public AddDataFromPathView()
    {
      this.InitializeComponent();
      FlowDirection = FrameworkApplication.FlowDirection;
    }
    #endregion
  }
}
