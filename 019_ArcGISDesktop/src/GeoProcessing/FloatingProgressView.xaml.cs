using System.Windows;

namespace ArcGIS.Desktop.GeoProcessing;

/// <summary>The floating window of the tools' progress.</summary>
internal partial class FloatingProgressView : Window
{
  public FloatingProgressView()
  {
    InitializeComponent();
  }
}
