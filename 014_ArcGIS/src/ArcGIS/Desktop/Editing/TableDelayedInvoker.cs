using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>Runs the table's asynchronous work once the calls stop for the delay (see DelayedInvoker); its failures are only logged.</summary>
  internal sealed class TableDelayedInvoker : DelayedInvoker
  {
    public TableDelayedInvoker(int deferMS) : base(deferMS)
    {
    }

    public async void DelayedInvokeTask(Func<Task> function)
    {
      try
      {
        await InvokeTask(function);
      }
      catch (Exception ex)
      {
        EditUtil.BlindCatchHandler(ex);
      }
    }
  }
}
