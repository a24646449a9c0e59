/*
 * Exposes an ArcGIS Pro EditOperation through IEditOperation by forwarding each member to the
 * wrapped operation; arguments that are themselves proxies are unwrapped to their ProxyTarget
 * first.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;

namespace ArcGIS.Desktop.Intelligence.Proxy
{
  internal class EditOperationProxy : IEditOperation
  {
    internal EditOperation ProxyTarget { get; }
    internal EditOperationProxy(EditOperation editOperation)
    {
      ProxyTarget = editOperation;
    }

    public object EventToken => ProxyTarget.EventToken;

    public bool IsCancelled => ProxyTarget.IsCancelled;

    public bool IsDone => ProxyTarget.IsDone;

    public bool IsEmpty => ProxyTarget.IsEmpty;

    public string Name { get => ProxyTarget.Name; set => ProxyTarget.Name = value; }

    public Task<bool> ExecuteAsync()
    {
      return ProxyTarget.ExecuteAsync();
    }

    public void Modify(IInspector inspector)
    {
      // A null inspector throws NullReferenceException here before the operation is touched.
      ProxyTarget.Modify(inspector.ProxyTarget);
    }

    public void SetOnUndone(Action callback)
    {
      ProxyTarget.SetOnUndone(callback);
    }

    public void Callback(Action<EditOperation.IEditContext> p, ITable table)
    {
      // The table's target is cast to Dataset, so a target of another type throws
      // InvalidCastException.
      ProxyTarget.Callback(p, (Dataset)table.ProxyTarget);
    }
  }
}
