using System.Windows.Controls;

namespace ArcGIS.Desktop.Framework.Controls
{
  /// <summary>A plain button of the framework's dialogs; pages style it by its type (size and margin).</summary>
  public class CommandButton : Button
  {
  }
}
