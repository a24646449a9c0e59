/*
 * Code-behind for the WPF control that hosts the report player dock pane; the TemplatePart
 * attributes declare a PopupButton named "PopupButton" and a ReportPlayerMenuView named
 * "ReportPlayerMenuView" in its template.
 */
using QuaneniaSoftware.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Views;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Views
{
    /// <summary>
    /// Interaction logic for ReportPlayerDockPaneView.xaml
    /// </summary>
  [TemplatePart(Name = "PopupButton", Type = typeof(PopupButton))]
  [TemplatePart(Name = "ReportPlayerMenuView", Type = typeof(ReportPlayerMenuView))]
  internal partial class ReportPlayerDockPaneView : System.Windows.Controls.Control
  {
    public ReportPlayerDockPaneView()
    {
      // Loads the XAML markup paired with this partial class.
      InitializeComponent();
    }
  }
}
