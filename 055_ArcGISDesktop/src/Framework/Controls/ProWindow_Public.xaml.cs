/*
 * Window whose parameterless ShowDialog routes through the base ShowDialogEx, passing itself.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Framework.Controls
{
  public class ProWindow : MetroWindow
  {
    public bool? ShowDialog()
    {
      return ShowDialogEx(this);
    }

  }
}
