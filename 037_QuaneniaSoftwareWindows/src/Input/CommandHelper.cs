using System.Windows;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Input
{
	/// <summary>The operations <see cref="CommandHelper.Invoke"/> runs on a command.</summary>
	public enum CommandOperation
	{
		/// <summary>Asks whether the command can execute.</summary>
		CanExecute,

		/// <summary>Executes the command if it can execute.</summary>
		Execute,
	}

	/// <summary>Asks and runs commands for an element: a routed command is routed from the element, any other command is called directly.</summary>
	public static class CommandHelper
	{
		/// <summary>Returns whether the command can execute with the parameter; a null command can't.</summary>
		public static bool CanExecute(IInputElement target, ICommand command, object parameter) => Invoke(target, command, parameter, CommandOperation.CanExecute);

		/// <summary>Runs the operation on the command; returns whether the command can execute (and, for <see cref="CommandOperation.Execute"/>, was executed).</summary>
		public static bool Invoke(IInputElement target, ICommand command, object parameter, CommandOperation operation)
		{
			if (command == null)
				return false;

			var routedCommand = command as RoutedCommand;
			var canExecute = (routedCommand != null) ? routedCommand.CanExecute(parameter, target) : command.CanExecute(parameter);
			if (canExecute && operation == CommandOperation.Execute)
			{
				if (routedCommand != null)
					routedCommand.Execute(parameter, target);
				else
					command.Execute(parameter);
			}
			return canExecute;
		}
	}
}
