/*
 * Exposes a project view model's double-click command and its selected item.
 */
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectVMInternal
  {
    ICommand DoubleClickCmd { get; }
    IItemBaseVMInternal SelectedItem { get; }
  }
}
