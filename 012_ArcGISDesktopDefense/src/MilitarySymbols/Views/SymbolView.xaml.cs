/*
 * Builds the symbol view control and gives its symbol image a centered scale transform, starting
 * at normal size, so the image can later be resized about its middle.
 */
using ArcGIS.Desktop.Defense.MilitarySymbols.ViewModels;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using Newtonsoft.Json;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Defense.MilitarySymbols.Views
{
  public partial class SymbolView : UserControl
  {
    public SymbolView()
    {     
      InitializeComponent();

      // Add a transform so the docpane image can be scaled
      var rotateTransform = new Point(0.5, 0.5);
      var scale = new ScaleTransform();
      scale.ScaleX = 1;
      scale.ScaleY = 1;
      // The origin (0.5, 0.5) is relative to the image's own size, so any later scaling grows or
      // shrinks it about its center.
      symbolTabImage.RenderTransformOrigin = rotateTransform;
      symbolTabImage.RenderTransform = scale;
    }  
  }
}
