/*
 * An ICommand that can also be awaited through ExecuteAsync.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM
{
  public interface IAsyncCommand : ICommand
  {
    Task ExecuteAsync(object parameter);
  }
}
