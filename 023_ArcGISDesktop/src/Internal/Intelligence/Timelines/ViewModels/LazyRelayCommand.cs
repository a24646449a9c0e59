using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
	/// <summary>
	/// A command over a task-returning action: the task is started only when the command runs.
	/// </summary>
	internal class LazyRelayCommand : RelayCommand
	{
		public LazyRelayCommand(Func<Task> returnsTask, Func<bool> canExecuteDelegate)
			: base(returnsTask, canExecuteDelegate)
		{
		}
	}
}
