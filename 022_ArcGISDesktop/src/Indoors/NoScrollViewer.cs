/*
 * Scroll viewer whose empty wheel handler skips base scrolling, leaving wheel events to ancestors.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Indoors
{
  class NoScrollViewer : ScrollViewer
  {
    protected override void OnMouseWheel(MouseWheelEventArgs e)
    {
    }
  }
}
