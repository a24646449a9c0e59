/*
 * Plain data holder for one grid menu entry: a label, a command with its parameter, a plug-in
 * object and an apply flag.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using System.Windows.Input;

namespace ArcGIS.Desktop.Mapping
{
  internal class GridMenuItems
  {
    public string Name { get; set; }

    public ICommand Command { get; set; }

    public object CommandParameter { get; set; }

    public object PlugInVM { get; set; }

    public bool ShowApply { get; internal set; }
  }
}
