/*
 * Wraps an ArcGIS EditOperation behind IEditOperation and forwards every property and call to the
 * wrapped instance. Arguments that arrive as interface wrappers, such as the inspector and the
 * table, are unwrapped to their ProxyTarget first. Callers therefore work only with interfaces,
 * while the edit operation still receives the concrete ArcGIS objects it expects.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using System;
using System.Threading.Tasks;
using static ArcGIS.Desktop.Editing.EditOperation;

namespace ArcGIS.Desktop.Intelligence.Configuration.Proxy
{
	class EditOperationProxy : IEditOperation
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
			// Passes the inspector's underlying Inspector rather than the wrapper itself.
			ProxyTarget.Modify(inspector.ProxyTarget);
		}

		public void SetOnUndone(Action callback)
		{
			ProxyTarget.SetOnUndone(callback);
		}

		public void Callback(Action<IEditContext> p, ITable table)
		{
			ProxyTarget.Callback(p, (Dataset)table.ProxyTarget);
		}
	}
}
