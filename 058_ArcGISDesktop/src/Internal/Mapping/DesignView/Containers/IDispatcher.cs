/*
 * Wraps dispatcher calls: BeginInvoke queues a delegate with one argument at a given priority, and
 * Invoke runs a bool function and returns the result as an object.
 */
using System;
using System.Windows.Threading;


namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Containers
{
  internal interface IDispatcher
  {
    DispatcherOperation BeginInvoke(DispatcherPriority priority, Delegate method, object arg);
    object Invoke(Func<bool> method, params object[] args);
  }
}
