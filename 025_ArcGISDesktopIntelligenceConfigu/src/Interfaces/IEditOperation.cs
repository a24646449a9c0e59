/*
 * Edit operation abstraction that exposes state flags and a name, takes inspector modifications,
 * table callbacks and an undone callback, and executes asynchronously with a bool result.
 */
using System;
using System.Threading.Tasks;
using static ArcGIS.Desktop.Editing.EditOperation;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	internal interface IEditOperation
	{
		object EventToken { get; }

		bool IsCancelled { get; }

		bool IsDone { get; }

		bool IsEmpty { get; }

		string Name { get; set; }

		Task<bool> ExecuteAsync();

		void Modify(IInspector inspector);

		void SetOnUndone(Action callback);

		void Callback(Action<IEditContext> p, ITable table);
	}
}
