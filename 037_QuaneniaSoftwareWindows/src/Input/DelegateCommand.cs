using System;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Input
{
	/// <summary>
	/// A command that runs a delegate, optionally guarded by a second delegate.
	/// </summary>
	/// <typeparam name="T">The type of the command parameter.</typeparam>
	public class DelegateCommand<T> : ICommand
	{
		private readonly Action<T> executeAction;
		private readonly Func<T, bool> canExecuteFunc;

		/// <summary>Initializes a new instance that can always execute.</summary>
		public DelegateCommand(Action<T> executeAction) : this(executeAction, null) { }

		/// <summary>Initializes a new instance guarded by <paramref name="canExecuteFunc"/>.</summary>
		public DelegateCommand(Action<T> executeAction, Func<T, bool> canExecuteFunc)
		{
			this.executeAction = executeAction ?? throw new ArgumentNullException(nameof(executeAction));
			this.canExecuteFunc = canExecuteFunc;
		}

		/// <summary>Occurs when the command manager asks commands to requery their state.</summary>
		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		/// <summary>Asks the command manager to requery the state of the commands.</summary>
		public void RaiseCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();

		/// <summary>Returns whether the command can execute with the parameter.</summary>
		public bool CanExecute(object parameter)
		{
			if (this.canExecuteFunc == null)
				return true;
			return this.canExecuteFunc(Coerce(parameter));
		}

		/// <summary>Executes the command with the parameter.</summary>
		public void Execute(object parameter)
		{
			this.executeAction(Coerce(parameter));
		}

		private static T Coerce(object parameter)
		{
			return parameter is T value ? value : default;
		}
	}
}
