using System;
using System.Windows;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Input {

	/// <summary>
	/// A routed command of the ribbon; its static methods run the command of a command source, routed commands on
	/// the source's target.
	/// </summary>
	public class RibbonCommand : RoutedUICommand {

		/// <summary>Initializes a command of the given name, owner and gestures.</summary>
		public RibbonCommand(string text, string name, Type ownerType, params InputGesture[] inputGestures)
			: base(text, name, ownerType, new InputGestureCollection(inputGestures)) { }

		/// <summary>Returns whether the source's own command can run.</summary>
		public static bool CanExecuteCommandSource(ICommandSource commandSource) {
			if (commandSource == null) throw new ArgumentNullException(nameof(commandSource));
			return CanExecuteCommandSource(commandSource, commandSource.Command);
		}

		/// <summary>Returns whether a command can run with the source's parameter and target; no command can always run.</summary>
		public static bool CanExecuteCommandSource(ICommandSource commandSource, ICommand command) {
			if (commandSource == null) throw new ArgumentNullException(nameof(commandSource));
			if (command == null)
				return true;
			object parameter = commandSource.CommandParameter;
			if (command is RoutedCommand routedCommand)
				return routedCommand.CanExecute(parameter, GetTarget(commandSource));
			return command.CanExecute(parameter);
		}

		/// <summary>Runs the source's own command.</summary>
		public static void ExecuteCommandSource(ICommandSource commandSource) {
			if (commandSource == null) throw new ArgumentNullException(nameof(commandSource));
			ExecuteCommandSource(commandSource, commandSource.Command);
		}

		/// <summary>Runs a command with the source's parameter and target, if it can run.</summary>
		public static void ExecuteCommandSource(ICommandSource commandSource, ICommand command) {
			if (commandSource == null) throw new ArgumentNullException(nameof(commandSource));
			if (command == null)
				return;
			object parameter = commandSource.CommandParameter;
			if (command is RoutedCommand routedCommand) {
				IInputElement target = GetTarget(commandSource);
				if (routedCommand.CanExecute(parameter, target))
					routedCommand.Execute(parameter, target);
			}
			else if (command.CanExecute(parameter))
				command.Execute(parameter);
		}

		private static IInputElement GetTarget(ICommandSource commandSource) {
			return commandSource.CommandTarget ?? (commandSource as IInputElement);
		}
	}
}
