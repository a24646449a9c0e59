using System.Windows.Controls;

namespace ArcGIS.Desktop.Framework.Controls
{
  /// <summary>The small spinning busy indicator shown inline while a request runs; its look comes from its template.</summary>
  public class CircularAnimationControl : Control
  {
  }
}
