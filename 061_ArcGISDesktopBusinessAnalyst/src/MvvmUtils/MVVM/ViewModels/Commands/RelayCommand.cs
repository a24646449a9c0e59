using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.MvvmUtils.MVVM.ViewModels.Commands.Common;

namespace ArcGIS.Desktop.BusinessAnalyst.MvvmUtils.MVVM.ViewModels.Commands
{
	/// <summary>
	/// Provides a command interfaces, which is used to send a messages from a UI to a view-model
	/// </summary>
	public abstract partial class RelayCommand : ViewModels.Common.BindableBase, IRelayCommand, IDisposable
	{
		#region Commands factory

		/// <summary>
		/// Creates a simple synchronous command
		/// </summary>
		/// <param name="executeAction">Execute action. No thread switching occurs in the <see cref="IRelayCommand.Execute"/> call, it is passing to the action directly.</param>
		/// <param name="canExecuteFunc">Can execute check function. No thread switching occurs in the <see cref="IRelayCommand.CanExecute"/> call, it is passing to the function directly.</param>
		/// <returns>Created command</returns>
		/// <exception cref="ArgumentNullException">Executed action cannot be null</exception>
		public static ICommand Create(Action executeAction, Func<bool>? canExecuteFunc = null)
		{
			// With a null predicate the command can run whenever it is unlocked.
			if (executeAction == null) { throw new ArgumentNullException(nameof(executeAction)); }

			return new Sync(executeAction, canExecuteFunc);
		}

		/// <summary>
		/// Creates a simple synchronous command with command parameter passing
		/// </summary>
		/// <typeparam name="TParameter">Command argument type</typeparam>
		/// <param name="executeAction">Execute action. No thread switching occurs in the <see cref="IRelayCommand.Execute"/> call, it is passing to the action directly.</param>
		/// <param name="canExecuteFunc">Can execute check function. No thread switching occurs in the <see cref="IRelayCommand.CanExecute"/> call, it is passing to the function directly.</param>
		/// <returns>Created command</returns>
		/// <exception cref="ArgumentNullException">Executed action cannot be null</exception>
		public static ICommand Create<TParameter>(Action<TParameter> executeAction, Func<TParameter, bool>? canExecuteFunc = null)
		{
			if (executeAction == null) { throw new ArgumentNullException(nameof(executeAction)); }

			return new Sync<TParameter>(executeAction, canExecuteFunc);
		}

		/// <summary>
		/// Creates a simple synchronous command with the ability to observe the given <paramref name="canExecuteExpression"/> observable expression at the passed view-model.
		/// </summary>
		/// <param name="executeAction">Execute action. No thread switching occurs in the <see cref="IRelayCommand.Execute"/> call, it is passing to the action directly.</param>
		/// <param name="canExecuteExpression">Can execute function (wrapped into an expression). The function is called periodically each time action state is updated.</param>
		/// <param name="disposableHost">Disposable host, which should contain created command to be able to dispose the created command in the future</param>
		/// <returns>Created command</returns>
		/// <exception cref="ArgumentNullException">Executed action cannot be null</exception>
		public static ICommand CreateObserving<TParameter>(Action<TParameter> executeAction, Expression<Func<TParameter, bool>> canExecuteExpression,
			ViewModels.Common.IDisposableHost? disposableHost = null)
		{
			if (executeAction == null) { throw new ArgumentNullException(nameof(executeAction)); }

			var relayCommand = new Sync<TParameter>(executeAction, canExecuteExpression);

			// Registration lets the host dispose the command along with itself. Without a host,
			// nothing here keeps the command for disposal.
			disposableHost?.RegisterDisposable(relayCommand);

			return relayCommand;
		}

		/// <summary>
		/// Creates a simple synchronous command with the ability to observe the given <paramref name="canExecuteExpression"/> observable expression at the passed view-model.
		/// </summary>
		/// <param name="executeAction">Execute action. No thread switching occurs in the <see cref="IRelayCommand.Execute"/> call, it is passing to the action directly.</param>
		/// <param name="canExecuteExpression">Can execute function (wrapped into an expression). The function is called periodically each time action state is updated.</param>
		/// <param name="disposableHost">Disposable host, which should contain created command to be able to dispose the created command in the future</param>
		/// <returns>Created command</returns>
		/// <exception cref="ArgumentNullException">Executed action cannot be null</exception>
		public static ICommand CreateObserving(Action executeAction, Expression<Func<bool>> canExecuteExpression,
			ViewModels.Common.IDisposableHost? disposableHost = null)
		{
			if (executeAction == null) { throw new ArgumentNullException(nameof(executeAction)); }

			var relayCommand = new Sync(executeAction, canExecuteExpression);

			disposableHost?.RegisterDisposable(relayCommand);

			return relayCommand;
		}

		/// <summary>
		/// Creates an asynchronous command which uses the given <paramref name="executeFunc"/> to execute an app action.
		/// Basically, it can be used to implement various Try*, Do*, Execute* etc. commands:
		/// - TryGoToRandomPageAsync
		/// - TryGoHomeAsync
		/// - TrySignOutAsync
		/// - TrySendReportAsync
		/// - DoSaveDataAsync
		/// - DoCleanUpDataAsync
		/// - DoCheckForUpdatesAsync
		/// - ExecuteUploadFileAsync
		/// - ExecuteDownloadImageAsync
		/// Also the command checks the given <paramref name="canExecuteFunc"/> to be sure that the <paramref name="executeFunc"/> action
		/// can be executed at this moment.
		/// Created asynchronous command controls the state of it's execution - check if it is already being executed: <see cref="IAsyncCommand.IsExecuting"/>
		/// rise events when <see cref="IAsyncCommand.ExecuteAsync"/> method started, completed or failed: <see cref="IAsyncCommand.Started"/>,
		/// <see cref="IAsyncCommand.Complete"/> or <see cref="IAsyncCommand.Failed"/>.
		/// </summary>
		/// <param name="executeFunc">Function to execute application logic (can be represented as an asynchronous method group, lambda expression or anonymous methods)</param>
		/// <param name="canExecuteFunc">Function to check the current state of the view-model, which will show what actions are available for the user at this moment</param>
		/// <param name="isAlreadyComplete">If set to <value>true</value> then the command execution is counted as complete by default (can be used for dummy commands, default is <value>false</value>)</param>
		/// <returns>Created command</returns>
		/// <exception cref="ArgumentNullException">Executed action cannot be null</exception>
		public static IAsyncCommand Create(Func<Task> executeFunc, Func<Task<bool>>? canExecuteFunc = null, bool isAlreadyComplete = false)
		{
			if (executeFunc == null) { throw new ArgumentNullException(nameof(executeFunc)); }

			// A null predicate is replaced inside Async by one that always reports true.
			return new Async(executeFunc, canExecuteFunc, isAlreadyComplete);
		}

		/// <summary>
		/// Creates an asynchronous command which uses the given <paramref name="executeFunc"/> to execute an app action while
		/// passing the parameter value obtained from the outside (from a command trigger or from an attached control).
		/// Basically, it can be used to implement various Try*, Do*, Execute* etc. commands:
		/// - TryGoToRandomPageAsync
		/// - TryGoHomeAsync
		/// - TrySignOutAsync
		/// - TrySendReportAsync
		/// - DoSaveDataAsync
		/// - DoCleanUpDataAsync
		/// - DoCheckForUpdatesAsync
		/// - ExecuteUploadFileAsync
		/// - ExecuteDownloadImageAsync
		/// Also the command checks the given <paramref name="canExecuteFunc"/> to be sure that the <paramref name="executeFunc"/> action
		/// can be executed at this moment.
		/// Created asynchronous command controls the state of it's execution - check if it is already being executed: <see cref="IAsyncCommand.IsExecuting"/>
		/// rise events when <see cref="IAsyncCommand.ExecuteAsync"/> method started, completed or failed: <see cref="IAsyncCommand.Started"/>,
		/// <see cref="IAsyncCommand.Complete"/> or <see cref="IAsyncCommand.Failed"/>.
		/// </summary>
		/// <typeparam name="TParameter">Command argument type</typeparam>
		/// <param name="executeFunc">Function to execute application logic (can be represented as an asynchronous method group, lambda expression or anonymous methods)</param>
		/// <param name="canExecuteFunc">Function to check the current state of the view-model, which will show what actions are available for the user at this moment</param>
		/// <param name="parameterConverterFunc">Function to convert command parameter object to the needed type. If a callee passes incompatible parameter value the command fails on execute the <see cref="ArgumentException"/>.</param>
		/// <param name="isAlreadyComplete">If set to <value>true</value> then the command execution is counted as complete by default (can be used for dummy commands, default is <value>false</value>)</param>
		/// <returns>Created command</returns>
		/// <exception cref="ArgumentNullException">Executed action cannot be null</exception>
		public static IAsyncCommand Create<TParameter>(Func<TParameter, Task> executeFunc, Func<Task<bool>>? canExecuteFunc = null,
			Func<object, TParameter>? parameterConverterFunc = null, bool isAlreadyComplete = false)
		{
			if (executeFunc == null) { throw new ArgumentNullException(nameof(executeFunc)); }

			// Without a converter, OnExecute sends the parameter through the Convert extension.
			return new Async<TParameter>(executeFunc, canExecuteFunc, isAlreadyComplete, parameterConverterFunc);
		}

		/// <summary>
		/// Creates an asynchronous command which uses the given <paramref name="executeFunc"/> to execute an app action.
		/// Basically, it can be used to implement various Try*, Do*, Execute* etc. commands:
		/// - TryGoToRandomPageAsync
		/// - TryGoHomeAsync
		/// - TrySignOutAsync
		/// - TrySendReportAsync
		/// - DoSaveDataAsync
		/// - DoCleanUpDataAsync
		/// - DoCheckForUpdatesAsync
		/// - ExecuteUploadFileAsync
		/// - ExecuteDownloadImageAsync
		/// Also the command checks the given <paramref name="canExecuteFunc"/> to be sure that the <paramref name="executeFunc"/> action
		/// can be executed at this moment.
		/// Created asynchronous command controls the state of it's execution - check if it is already being executed: <see cref="IAsyncCommand.IsExecuting"/>
		/// rise events when <see cref="IAsyncCommand.ExecuteAsync"/> method started, completed or failed: <see cref="IAsyncCommand.Started"/>,
		/// <see cref="IAsyncCommand.Complete"/> or <see cref="IAsyncCommand.Failed"/>.
		/// </summary>
		/// <param name="executeFunc">Function to execute application logic (can be represented as an asynchronous method group, lambda expression or anonymous methods)</param>
		/// <param name="canExecuteFunc">Function to check the current state of the view-model, which will show what actions are available for the user at this moment</param>
		/// <param name="isAlreadyComplete">If set to <value>true</value> then the command execution is counted as complete by default (can be used for dummy commands, default is <value>false</value>)</param>
		/// <returns>Created command</returns>
		/// <exception cref="ArgumentNullException">Executed action cannot be null</exception>
		public static IAsyncCommand Create(Func<Task> executeFunc, Func<bool> canExecuteFunc, bool isAlreadyComplete = false)
		{
			if (executeFunc == null) { throw new ArgumentNullException(nameof(executeFunc)); }

			// The synchronous predicate is wrapped in Task.Run, so it is evaluated on a
			// thread-pool thread rather than the caller's. WPF objects that check thread access
			// throw when read there.
			return new Async(executeFunc, () => Task.Run(canExecuteFunc), isAlreadyComplete);
		}

		/// <summary>
		/// Creates an asynchronous command which uses the given <paramref name="executeFunc"/> to execute an app action while
		/// passing the parameter value obtained from the outside (from a command trigger or from an attached control).
		/// Basically, it can be used to implement various Try*, Do*, Execute* etc. commands:
		/// - TryGoToRandomPageAsync
		/// - TryGoHomeAsync
		/// - TrySignOutAsync
		/// - TrySendReportAsync
		/// - DoSaveDataAsync
		/// - DoCleanUpDataAsync
		/// - DoCheckForUpdatesAsync
		/// - ExecuteUploadFileAsync
		/// - ExecuteDownloadImageAsync
		/// Also the command checks the given <paramref name="canExecuteFunc"/> to be sure that the <paramref name="executeFunc"/> action
		/// can be executed at this moment.
		/// Created asynchronous command controls the state of it's execution - check if it is already being executed: <see cref="IAsyncCommand.IsExecuting"/>
		/// rise events when <see cref="IAsyncCommand.ExecuteAsync"/> method started, completed or failed: <see cref="IAsyncCommand.Started"/>,
		/// <see cref="IAsyncCommand.Complete"/> or <see cref="IAsyncCommand.Failed"/>.
		/// </summary>
		/// <typeparam name="TParameter">Command argument type</typeparam>
		/// <param name="executeFunc">Function to execute application logic (can be represented as an asynchronous method group, lambda expression or anonymous methods)</param>
		/// <param name="canExecuteFunc">Function to check the current state of the view-model, which will show what actions are available for the user at this moment</param>
		/// <param name="parameterConverterFunc">Function to convert command parameter object to the needed type. If a callee passes incompatible parameter value the command fails on execute the <see cref="ArgumentException"/>.</param>
		/// <param name="isAlreadyComplete">If set to <value>true</value> then the command execution is counted as complete by default (can be used for dummy commands, default is <value>false</value>)</param>
		/// <returns>Created command</returns>
		/// <exception cref="ArgumentNullException">Executed action cannot be null</exception>
		public static IAsyncCommand Create<TParameter>(Func<TParameter, Task> executeFunc, Func<bool> canExecuteFunc,
			Func<object, TParameter>? parameterConverterFunc = null, bool isAlreadyComplete = false)
		{
			if (executeFunc == null) { throw new ArgumentNullException(nameof(executeFunc)); }

			return new Async<TParameter>(executeFunc, () => Task.Run(canExecuteFunc), isAlreadyComplete, parameterConverterFunc);
		}

		/// <summary>
		/// Creates an asynchronous command which uses the given <paramref name="executeFunc"/> to execute an app action.
		/// Basically, it can be used to implement various Try*, Do*, Execute* etc. commands:
		/// - TryGoToRandomPageAsync
		/// - TryGoHomeAsync
		/// - TrySignOutAsync
		/// - TrySendReportAsync
		/// - DoSaveDataAsync
		/// - DoCleanUpDataAsync
		/// - DoCheckForUpdatesAsync
		/// - ExecuteUploadFileAsync
		/// - ExecuteDownloadImageAsync
		/// Also the command checks the given <paramref name="canExecuteExpression"/> to be sure that the <paramref name="executeFunc"/> action
		/// can be executed at this moment.
		/// Created asynchronous command controls the state of it's execution - check if it is already being executed: <see cref="IAsyncCommand.IsExecuting"/>
		/// rise events when <see cref="IAsyncCommand.ExecuteAsync"/> method started, completed or failed: <see cref="IAsyncCommand.Started"/>,
		/// <see cref="IAsyncCommand.Complete"/> or <see cref="IAsyncCommand.Failed"/>.
		/// Simultaneously,
		/// the created command uses the given <paramref name="canExecuteExpression"/> observable expression at the passed view-model.
		/// </summary>
		/// <param name="executeFunc">Function to execute application logic (can be represented as an asynchronous method group, lambda expression or anonymous methods)</param>
		/// <param name="canExecuteExpression">Can execute function (wrapped into an expression). The function is called periodically each time action state is updated.</param>
		/// <param name="disposableHost">Disposable host, which should contain created command to be able to dispose the created command in the future</param>
		/// <param name="isAlreadyComplete">If set to <value>true</value> then the command execution is counted as complete by default (can be used for dummy commands, default is <value>false</value>)</param>
		/// <returns>Created command</returns>
		/// <exception cref="ArgumentNullException">Executed action cannot be null</exception>
		public static IAsyncCommand CreateObserving(Func<Task> executeFunc, Expression<Func<bool>> canExecuteExpression,
			ViewModels.Common.IDisposableHost? disposableHost = null, bool isAlreadyComplete = false)
		{
			if (executeFunc == null) { throw new ArgumentNullException(nameof(executeFunc)); }

			var relayCommand = new Async(executeFunc, canExecuteExpression, isAlreadyComplete);

			disposableHost?.RegisterDisposable(relayCommand);

			return relayCommand;
		}

		/// <summary>
		/// Creates an asynchronous command which uses the given <paramref name="executeFunc"/> to execute an app action while
		/// passing the parameter value obtained from the outside (from a command trigger or from an attached control).
		/// Basically, it can be used to implement various Try*, Do*, Execute* etc. commands:
		/// - TryGoToRandomPageAsync
		/// - TryGoHomeAsync
		/// - TrySignOutAsync
		/// - TrySendReportAsync
		/// - DoSaveDataAsync
		/// - DoCleanUpDataAsync
		/// - DoCheckForUpdatesAsync
		/// - ExecuteUploadFileAsync
		/// - ExecuteDownloadImageAsync
		/// Also the command checks the given <paramref name="canExecuteExpression"/> to be sure that the <paramref name="executeFunc"/> action
		/// can be executed at this moment.
		/// Created asynchronous command controls the state of it's execution - check if it is already being executed: <see cref="IAsyncCommand.IsExecuting"/>
		/// rise events when <see cref="IAsyncCommand.ExecuteAsync"/> method started, completed or failed: <see cref="IAsyncCommand.Started"/>,
		/// <see cref="IAsyncCommand.Complete"/> or <see cref="IAsyncCommand.Failed"/>.
		/// Simultaneously,
		/// the created command uses the given <paramref name="canExecuteExpression"/> observable expression at the passed view-model.
		/// </summary>
		/// <typeparam name="TParameter">Command argument type</typeparam>
		/// <param name="executeFunc">Function to execute application logic (can be represented as an asynchronous method group, lambda expression or anonymous methods)</param>
		/// <param name="canExecuteExpression">Can execute function (wrapped into an expression). The function is called periodically each time action state is updated.</param>
		/// <param name="parameterConverterFunc">Function to convert command parameter object to the needed type. If a callee passes incompatible parameter value the command fails on execute the <see cref="ArgumentException"/>.</param>
		/// <param name="disposableHost">Disposable host, which should contain created command to be able to dispose the created command in the future</param>
		/// <param name="isAlreadyComplete">If set to <value>true</value> then the command execution is counted as complete by default (can be used for dummy commands, default is <value>false</value>)</param>
		/// <returns>Created command</returns>
		/// <exception cref="ArgumentNullException">Executed action cannot be null</exception>
		public static IAsyncCommand CreateObserving<TParameter>(Func<TParameter, Task> executeFunc, Expression<Func<bool>> canExecuteExpression,
			Func<object, TParameter>? parameterConverterFunc = null, ViewModels.Common.IDisposableHost? disposableHost = null, bool isAlreadyComplete = false)
		{
			if (executeFunc == null) { throw new ArgumentNullException(nameof(executeFunc)); }

			var relayCommand = new Async<TParameter>(executeFunc, canExecuteExpression, isAlreadyComplete, parameterConverterFunc);

			disposableHost?.RegisterDisposable(relayCommand);

			return relayCommand;
		}

		/// <summary>
		/// Creates an asynchronous command which uses the given <paramref name="executeFunc"/> to execute an app action.
		/// Basically, it can be used to implement various Try*, Do*, Execute* etc. commands:
		/// - TryGoToRandomPageAsync
		/// - TryGoHomeAsync
		/// - TrySignOutAsync
		/// - TrySendReportAsync
		/// - DoSaveDataAsync
		/// - DoCleanUpDataAsync
		/// - DoCheckForUpdatesAsync
		/// - ExecuteUploadFileAsync
		/// - ExecuteDownloadImageAsync
		/// Also the command checks the given <paramref name="canExecuteFunc"/> to be sure that the <paramref name="executeFunc"/> action
		/// can be executed at this moment.
		/// Created asynchronous command controls the state of it's execution - check if it is already being executed: <see cref="IAsyncCommand.IsExecuting"/>
		/// rise events when <see cref="IAsyncCommand.ExecuteAsync"/> method started, completed or failed: <see cref="IAsyncCommand.Started"/>,
		/// <see cref="IAsyncCommand.Complete"/> or <see cref="IAsyncCommand.Failed"/>.
		/// Also this command supports cancellation of the given <paramref name="executeFunc" /> action in a safe way because
		/// it accepts a cancellation token as a parameter for the <paramref name="executeFunc"/> method.
		/// </summary>
		/// <param name="executeFunc">Function to execute application logic with a cancellation support (can be represented as an asynchronous method group, lambda expression or anonymous methods)</param>
		/// <param name="canExecuteFunc">Function to check the current state of the view-model, which will show what actions are available for the user at this moment</param>
		/// <param name="timeout">Overall cancel operation timeout. While executing <see cref="IAsyncCancellableCommand.CancelAsync"/> command or while passing cancellation token to the <paramref name="executeFunc"/> delegate. Higher priority than the  <paramref name="timeout"/> argument of <see cref="IAsyncCancellableCommand.TryCancelAsync"/> and <see cref="IAsyncCancellableCommand.Cancel"/> methods.</param>
		/// <param name="isAlreadyComplete">If set to <value>true</value> then the command execution is counted as complete by default (can be used for dummy commands, default is <value>false</value>)</param>
		/// <returns></returns>
		public static IAsyncCancellableCommand Create(Func<CancellationToken, Task> executeFunc, Func<Task<bool>> canExecuteFunc, TimeSpan timeout = default, bool isAlreadyComplete = false)
		{
			if (executeFunc == null) { throw new ArgumentNullException(nameof(executeFunc)); }

			// A default timeout gives the token source no timer, as the constructor shows.
			return new AsyncCancellable(executeFunc, canExecuteFunc, isAlreadyComplete, timeout);
		}

		/// <summary>
		/// Creates an asynchronous command which uses the given <paramref name="executeFunc"/> to execute an app action while
		/// passing the parameter value obtained from the outside (from a command trigger or from an attached control).
		/// Basically, it can be used to implement various Try*, Do*, Execute* etc. commands:
		/// - TryGoToRandomPageAsync
		/// - TryGoHomeAsync
		/// - TrySignOutAsync
		/// - TrySendReportAsync
		/// - DoSaveDataAsync
		/// - DoCleanUpDataAsync
		/// - DoCheckForUpdatesAsync
		/// - ExecuteUploadFileAsync
		/// - ExecuteDownloadImageAsync
		/// Also the command checks the given <paramref name="canExecuteFunc"/> to be sure that the <paramref name="executeFunc"/> action
		/// can be executed at this moment.
		/// Created asynchronous command controls the state of it's execution - check if it is already being executed: <see cref="IAsyncCommand.IsExecuting"/>
		/// rise events when <see cref="IAsyncCommand.ExecuteAsync"/> method started, completed or failed: <see cref="IAsyncCommand.Started"/>,
		/// <see cref="IAsyncCommand.Complete"/> or <see cref="IAsyncCommand.Failed"/>.
		/// Also this command supports cancellation of the given <paramref name="executeFunc" /> action in a safe way because
		/// it accepts a cancellation token as a parameter for the <paramref name="executeFunc"/> method.
		/// </summary>
		/// <typeparam name="TParameter">Command argument type</typeparam>
		/// <param name="executeFunc">Function to execute application logic with a cancellation support (can be represented as an asynchronous method group, lambda expression or anonymous methods)</param>
		/// <param name="canExecuteFunc">Function to check the current state of the view-model, which will show what actions are available for the user at this moment</param>
		/// <param name="timeout">Overall cancel operation timeout. While executing <see cref="IAsyncCancellableCommand.CancelAsync"/> command or while passing cancellation token to the <paramref name="executeFunc"/> delegate. Higher priority than the  <paramref name="timeout"/> argument of <see cref="IAsyncCancellableCommand.TryCancelAsync"/> and <see cref="IAsyncCancellableCommand.Cancel"/> methods.</param>
		/// <param name="parameterConverterFunc">Function to convert command parameter object to the needed type. If a callee passes incompatible parameter value the command fails on execute the <see cref="ArgumentException"/>.</param>
		/// <param name="isAlreadyComplete">If set to <value>true</value> then the command execution is counted as complete by default (can be used for dummy commands, default is <value>false</value>)</param>
		/// <returns></returns>
		public static IAsyncCancellableCommand Create<TParameter>(Func<TParameter, CancellationToken, Task> executeFunc, Func<Task<bool>> canExecuteFunc,
			TimeSpan timeout = default, Func<object, TParameter>? parameterConverterFunc = null, bool isAlreadyComplete = false)
		{
			if (executeFunc == null) { throw new ArgumentNullException(nameof(executeFunc)); }

			return new AsyncCancellable<TParameter>(executeFunc, canExecuteFunc, isAlreadyComplete, timeout, parameterConverterFunc);
		}

		/// <summary>
		/// Creates an asynchronous command which uses the given <paramref name="executeFunc"/> to execute an app action.
		/// Basically, it can be used to implement various Try*, Do*, Execute* etc. commands:
		/// - TryGoToRandomPageAsync
		/// - TryGoHomeAsync
		/// - TrySignOutAsync
		/// - TrySendReportAsync
		/// - DoSaveDataAsync
		/// - DoCleanUpDataAsync
		/// - DoCheckForUpdatesAsync
		/// - ExecuteUploadFileAsync
		/// - ExecuteDownloadImageAsync
		/// Also the command checks the given <paramref name="canExecuteFunc"/> to be sure that the <paramref name="executeFunc"/> action
		/// can be executed at this moment.
		/// Created asynchronous command controls the state of it's execution - check if it is already being executed: <see cref="IAsyncCommand.IsExecuting"/>
		/// rise events when <see cref="IAsyncCommand.ExecuteAsync"/> method started, completed or failed: <see cref="IAsyncCommand.Started"/>,
		/// <see cref="IAsyncCommand.Complete"/> or <see cref="IAsyncCommand.Failed"/>.
		/// Also this command supports cancellation of the given <paramref name="executeFunc" /> action in a safe way because
		/// it accepts a cancellation token as a parameter for the <paramref name="executeFunc"/> method.
		/// </summary>
		/// <param name="executeFunc">Function to execute application logic with a cancellation support (can be represented as an asynchronous method group, lambda expression or anonymous methods)</param>
		/// <param name="canExecuteFunc">Function to check the current state of the view-model, which will show what actions are available for the user at this moment</param>
		/// <param name="timeout">Overall cancel operation timeout. While executing <see cref="IAsyncCancellableCommand.CancelAsync"/> command or while passing cancellation token to the <paramref name="executeFunc"/> delegate. Higher priority than the  <paramref name="timeout"/> argument of <see cref="IAsyncCancellableCommand.TryCancelAsync"/> and <see cref="IAsyncCancellableCommand.Cancel"/> methods.</param>
		/// <param name="isAlreadyComplete">If set to <value>true</value> then the command execution is counted as complete by default (can be used for dummy commands, default is <value>false</value>)</param>
		/// <returns></returns>
		public static IAsyncCancellableCommand Create(Func<CancellationToken, Task> executeFunc, Func<bool> canExecuteFunc, TimeSpan timeout = default, bool isAlreadyComplete = false)
		{
			if (executeFunc == null) { throw new ArgumentNullException(nameof(executeFunc)); }

			return new AsyncCancellable(executeFunc, () => Task.Run(canExecuteFunc), isAlreadyComplete, timeout);
		}

		/// <summary>
		/// Creates an asynchronous command which uses the given <paramref name="executeFunc"/> to execute an app action while
		/// passing the parameter value obtained from the outside (from a command trigger or from an attached control).
		/// Basically, it can be used to implement various Try*, Do*, Execute* etc. commands:
		/// - TryGoToRandomPageAsync
		/// - TryGoHomeAsync
		/// - TrySignOutAsync
		/// - TrySendReportAsync
		/// - DoSaveDataAsync
		/// - DoCleanUpDataAsync
		/// - DoCheckForUpdatesAsync
		/// - ExecuteUploadFileAsync
		/// - ExecuteDownloadImageAsync
		/// Also the command checks the given <paramref name="canExecuteFunc"/> to be sure that the <paramref name="executeFunc"/> action
		/// can be executed at this moment.
		/// Created asynchronous command controls the state of it's execution - check if it is already being executed: <see cref="IAsyncCommand.IsExecuting"/>
		/// rise events when <see cref="IAsyncCommand.ExecuteAsync"/> method started, completed or failed: <see cref="IAsyncCommand.Started"/>,
		/// <see cref="IAsyncCommand.Complete"/> or <see cref="IAsyncCommand.Failed"/>.
		/// Also this command supports cancellation of the given <paramref name="executeFunc" /> action in a safe way because
		/// it accepts a cancellation token as a parameter for the <paramref name="executeFunc"/> method.
		/// </summary>
		/// <typeparam name="TParameter">Command argument type</typeparam>
		/// <param name="executeFunc">Function to execute application logic with a cancellation support (can be represented as an asynchronous method group, lambda expression or anonymous methods)</param>
		/// <param name="canExecuteFunc">Function to check the current state of the view-model, which will show what actions are available for the user at this moment</param>
		/// <param name="timeout">Overall cancel operation timeout. While executing <see cref="IAsyncCancellableCommand.CancelAsync"/> command or while passing cancellation token to the <paramref name="executeFunc"/> delegate. Higher priority than the  <paramref name="timeout"/> argument of <see cref="IAsyncCancellableCommand.TryCancelAsync"/> and <see cref="IAsyncCancellableCommand.Cancel"/> methods.</param>
		/// <param name="parameterConverterFunc">Function to convert command parameter object to the needed type. If a callee passes incompatible parameter value the command fails on execute the <see cref="ArgumentException"/>.</param>
		/// <param name="isAlreadyComplete">If set to <value>true</value> then the command execution is counted as complete by default (can be used for dummy commands, default is <value>false</value>)</param>
		/// <returns></returns>
		public static IAsyncCancellableCommand Create<TParameter>(Func<TParameter, CancellationToken, Task> executeFunc, Func<bool> canExecuteFunc,
			TimeSpan timeout = default, Func<object, TParameter>? parameterConverterFunc = null, bool isAlreadyComplete = false)
		{
			if (executeFunc == null) { throw new ArgumentNullException(nameof(executeFunc)); }

			return new AsyncCancellable<TParameter>(executeFunc, () => Task.Run(canExecuteFunc), isAlreadyComplete, timeout, parameterConverterFunc);
		}

		/// <summary>
		/// Creates an asynchronous command which uses the given <paramref name="executeFunc"/> to execute an app action.
		/// Basically, it can be used to implement various Try*, Do*, Execute* etc. commands:
		/// - TryGoToRandomPageAsync
		/// - TryGoHomeAsync
		/// - TrySignOutAsync
		/// - TrySendReportAsync
		/// - DoSaveDataAsync
		/// - DoCleanUpDataAsync
		/// - DoCheckForUpdatesAsync
		/// - ExecuteUploadFileAsync
		/// - ExecuteDownloadImageAsync
		/// Also the command checks the given <paramref name="canExecuteExpression"/> to be sure that the <paramref name="executeFunc"/> action
		/// can be executed at this moment.
		/// Created asynchronous command controls the state of it's execution - check if it is already being executed: <see cref="IAsyncCommand.IsExecuting"/>
		/// rise events when <see cref="IAsyncCommand.ExecuteAsync"/> method started, completed or failed: <see cref="IAsyncCommand.Started"/>,
		/// <see cref="IAsyncCommand.Complete"/> or <see cref="IAsyncCommand.Failed"/>.
		/// Simultaneously, the created command uses the given <paramref name="canExecuteExpression"/> observable expression at the passed view-model.
		/// Also this command supports cancellation of the given <paramref name="executeFunc" /> action in a safe way because
		/// it accepts a cancellation token as a parameter for the <paramref name="executeFunc"/> method.
		/// </summary>
		/// <param name="executeFunc">Function to execute application logic with a cancellation support (can be represented as an asynchronous method group, lambda expression or anonymous methods)</param>
		/// <param name="canExecuteExpression">Can execute function (wrapped into an expression). The function is called periodically each time action state is updated.</param>
		/// <param name="timeout">Overall cancel operation timeout. While executing <see cref="IAsyncCancellableCommand.CancelAsync"/> command or while passing cancellation token to the <paramref name="executeFunc"/> delegate. Higher priority than the  <paramref name="timeout"/> argument of <see cref="IAsyncCancellableCommand.TryCancelAsync"/> and <see cref="IAsyncCancellableCommand.Cancel"/> methods.</param>
		/// <param name="isAlreadyComplete">If set to <value>true</value> then the command execution is counted as complete by default (can be used for dummy commands, default is <value>false</value>)</param>
		/// <param name="disposableHost">Disposable host, which should contain created command to be able to dispose the created command in the future</param>
		/// <returns></returns>
		public static IAsyncCancellableCommand CreateObserving(Func<CancellationToken, Task> executeFunc, Expression<Func<bool>> canExecuteExpression,
			TimeSpan timeout = default, bool isAlreadyComplete = false, ViewModels.Common.IDisposableHost? disposableHost = null)
		{
			if (executeFunc == null) { throw new ArgumentNullException(nameof(executeFunc)); }

			var relayCommand = new AsyncCancellable(executeFunc, canExecuteExpression, isAlreadyComplete, timeout);

			disposableHost?.RegisterDisposable(relayCommand);

			return relayCommand;
		}

		/// <summary>
		/// Creates an asynchronous command which uses the given <paramref name="executeFunc"/> to execute an app action while
		/// passing the parameter value obtained from the outside (from a command trigger or from an attached control).
		/// Basically, it can be used to implement various Try*, Do*, Execute* etc. commands:
		/// - TryGoToRandomPageAsync
		/// - TryGoHomeAsync
		/// - TrySignOutAsync
		/// - TrySendReportAsync
		/// - DoSaveDataAsync
		/// - DoCleanUpDataAsync
		/// - DoCheckForUpdatesAsync
		/// - ExecuteUploadFileAsync
		/// - ExecuteDownloadImageAsync
		/// Also the command checks the given <paramref name="canExecuteExpression"/> to be sure that the <paramref name="executeFunc"/> action
		/// can be executed at this moment.
		/// Created asynchronous command controls the state of it's execution - check if it is already being executed: <see cref="IAsyncCommand.IsExecuting"/>
		/// rise events when <see cref="IAsyncCommand.ExecuteAsync"/> method started, completed or failed: <see cref="IAsyncCommand.Started"/>,
		/// <see cref="IAsyncCommand.Complete"/> or <see cref="IAsyncCommand.Failed"/>.
		/// Simultaneously, the created command uses the given <paramref name="canExecuteExpression"/> observable expression at the passed view-model.
		/// Also this command supports cancellation of the given <paramref name="executeFunc" /> action in a safe way because
		/// it accepts a cancellation token as a parameter for the <paramref name="executeFunc"/> method.
		/// </summary>
		/// <typeparam name="TParameter">Command argument type</typeparam>
		/// <param name="executeFunc">Function to execute application logic with a cancellation support (can be represented as an asynchronous method group, lambda expression or anonymous methods)</param>
		/// <param name="canExecuteExpression">Can execute function (wrapped into an expression). The function is called periodically each time action state is updated.</param>
		/// <param name="timeout">Overall cancel operation timeout. While executing <see cref="IAsyncCancellableCommand.CancelAsync"/> command or while passing cancellation token to the <paramref name="executeFunc"/> delegate. Higher priority than the  <paramref name="timeout"/> argument of <see cref="IAsyncCancellableCommand.TryCancelAsync"/> and <see cref="IAsyncCancellableCommand.Cancel"/> methods.</param>
		/// <param name="parameterConverterFunc">Function to convert command parameter object to the needed type. If a callee passes incompatible parameter value the command fails on execute the <see cref="ArgumentException"/>.</param>
		/// <param name="isAlreadyComplete">If set to <value>true</value> then the command execution is counted as complete by default (can be used for dummy commands, default is <value>false</value>)</param>
		/// <param name="disposableHost">Disposable host, which should contain created command to be able to dispose the created command in the future</param>
		/// <returns></returns>
		public static IAsyncCancellableCommand CreateObserving<TParameter>(Func<TParameter, CancellationToken, Task> executeFunc, Expression<Func<bool>> canExecuteExpression, 
			TimeSpan timeout = default, Func<object, TParameter>? parameterConverterFunc = null, bool isAlreadyComplete = false, 
			ViewModels.Common.IDisposableHost? disposableHost = null)
		{
			if (executeFunc == null) { throw new ArgumentNullException(nameof(executeFunc)); }

			var relayCommand = new AsyncCancellable<TParameter>(executeFunc, canExecuteExpression, isAlreadyComplete, timeout, parameterConverterFunc);

			disposableHost?.RegisterDisposable(relayCommand);

			return relayCommand;
		}

		#endregion


		#region Constructors and processors

		/// <summary>
		/// Creates an instance of <see cref="RelayCommand"/>
		/// </summary>
		private RelayCommand()
		{
		}

		/// <summary>
		/// Creates an instance of <see cref="RelayCommand"/> with observing ConditionExpression
		/// </summary>
		private RelayCommand(Expression<Func<bool>> canExecuteExpression)
		{
			_canExecuteExpression = canExecuteExpression;

			InvalidateObservation();
		}

		private readonly Expression<Func<bool>>? _canExecuteExpression;

		private void InvalidateObservation()
		{
			if ((_canExecuteExpression == null))
				return;
		}

		private void TargetOnPropertyChanged(object? sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			RefreshState();
		}

		#endregion


		#region CanExecuteChanged

		/// <summary>
		/// Occurs when the target of the command should reevaluate whether or not the command can be executed
		/// </summary>
		public event EventHandler? CanExecuteChanged;

		private void OnCanExecuteChanged()
		{
			CanExecuteChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Refreshes the state of a command by checking a state. I.e. triggering an update or repaint of the UI that the command is attached to
		/// </summary>
		public virtual void RefreshState()
		{
			// The base raises the event directly. The asynchronous command overrides this to
			// re-run its check first.
			OnCanExecuteChanged();
		}

		#endregion


		#region IRelayCommand

		/// <summary>
		/// Gets a value indicating whether command execution is locked (temporarily disabled) 
		/// </summary>
		public bool IsLocked
		{
			get => _isLocked;
			set
			{
				// CanExecuteChanged is raised on every assignment, even when the value is
				// unchanged.
				_isLocked = value;

				// it works in the same way as associated relay command
				OnCanExecuteChanged();
			}
		}

		/// <summary>
		/// Locks the command execution (i.e. sets the <see cref="IsLocked"/> property to true) while this locker is enabled
		/// </summary>
		/// <returns>Disposable object, which reset the locked state</returns>
		public IDisposable Lock()
		{
			return new Locker(this);
		}

		/// <summary>
		/// Gets the synchronous (<see cref="ICommand.Execute"/> method) and asynchronous (<see cref="IAsyncCommand.ExecuteAsync"/> method, if the command
		/// is asynchronous) commands' execution in a safe way. It means that all the exceptions thrown in the <see cref="ICommand.Execute"/> and
		/// <see cref="IAsyncCommand.ExecuteAsync"/> methods are suppressed. They are available to get using this
		/// the <see cref="LastFailureException"/> property. It stores the last exception thrown in one of them.
		/// </summary>
		public bool IsFailed => LastFailureException != default;

		/// <summary>
		/// Gets or sets the last failure exception - gets an exception, which is thrown during last command execution.
		/// It always keeps the last exception. If the last execution was valid then the value contains <value>null</value>.
		/// </summary>
		public Exception? LastFailureException
		{
			get => _lastFailureException;
			protected set
			{
				// IsFailed is computed from this property, so its change notification is raised
				// here as well.
				SetProperty(ref _lastFailureException, value);
				OnPropertyChanged(() => IsFailed);
			}
		}

		#endregion


		#region ICommand

		public abstract bool CanExecute(object? parameter = null);

		public abstract void Execute(object? parameter = null);

		#endregion


		#region Implementation classes

		private bool _isLocked;
		private Exception? _lastFailureException;

		/// <summary>
		/// Implements a simple synchronous command
		/// </summary>
		private class Sync : RelayCommand
		{
			private readonly Action _executeAction;
			private readonly Func<bool>? _canExecuteFunc;

			/// <summary>
			/// Creates a simple synchronous command
			/// </summary>
			/// <param name="executeAction">Execute action. No thread switching occurs in the <see cref="IRelayCommand.Execute"/> call, it is passing to the action directly.</param>
			/// <param name="canExecuteFunc">Can execute check function. No thread switching occurs in the <see cref="IRelayCommand.CanExecute"/> call, it is passing to the function directly.</param>
			public Sync(Action executeAction, Func<bool>? canExecuteFunc = null)
			{
				_executeAction = executeAction;
				_canExecuteFunc = canExecuteFunc;
			}

			/// <summary>
			/// Creates a simple synchronous command with the ability to observe the given <paramref name="canExecuteExpression"/> observable expression at the passed view-model.
			/// </summary>
			/// <param name="executeAction">Execute action. No thread switching occurs in the <see cref="IRelayCommand.Execute"/> call, it is passing to the action directly.</param>
			/// <param name="canExecuteExpression">Can execute function (wrapped into an expression). The function is called periodically each time action state is updated.</param>
			public Sync(Action executeAction, Expression<Func<bool>> canExecuteExpression)
				: base(canExecuteExpression)
			{
				_executeAction = executeAction;
				if (canExecuteExpression != null)
				{
					// Compiled once here rather than on each CanExecute call.
					_canExecuteFunc = canExecuteExpression.Compile();
				}
			}

			/// <summary>
			/// Checks if the command can be executed at this moment.
			/// </summary>
			/// <returns><value>true</value> if the command can be executed and <value>false</value> otherwise</returns>
			public override bool CanExecute(object? parameter = null)
			{
				// The lock overrides the predicate. With no predicate the command runs whenever it
				// is unlocked.
				return !IsLocked && ((_canExecuteFunc == null) || _canExecuteFunc.Invoke());
			}

			/// <summary>
			/// Executes the command synchronously
			/// </summary>
			public override void Execute(object? parameter = null)
			{
				// Exceptions propagate to the caller, and LastFailureException is not set on this
				// path.
				_executeAction.Invoke();
			}
		}

		/// <summary>
		/// Implements a simple synchronous command with a parameter case (useful for commands/actions triggers)
		/// </summary>
		private partial class Sync<TParameter> : RelayCommand
		{
			private readonly Action<TParameter> _executeAction;
			private readonly Func<TParameter, bool>? _canExecuteFunc;

			/// <summary>
			/// Creates a simple synchronous command
			/// </summary>
			/// <param name="executeAction">Execute action. No thread switching occurs in the <see cref="IRelayCommand.Execute"/> call, it is passing to the action directly.</param>
			/// <param name="canExecuteFunc">Can execute check function. No thread switching occurs in the <see cref="IRelayCommand.CanExecute"/> call, it is passing to the function directly.</param>
			public Sync(Action<TParameter> executeAction, Func<TParameter, bool>? canExecuteFunc = null)
			{
				_executeAction = executeAction;
				_canExecuteFunc = canExecuteFunc;
			}

			/// <summary>
			/// Checks if the command can be executed at this moment.
			/// </summary>
			/// <returns><value>true</value> if the command can be executed and <value>false</value> otherwise</returns>
			public override bool CanExecute(object? parameter = null)
			{
				// The parameter is cast directly. For a value-type TParameter, a null parameter
				// throws NullReferenceException. A value of another type, such as the string "5"
				// for int, throws InvalidCastException. Unlike the asynchronous variants, no
				// converter is applied.
				return !IsLocked && ((_canExecuteFunc == null) || _canExecuteFunc.Invoke((TParameter)parameter!));
			}

			/// <summary>
			/// Executes the command synchronously
			/// </summary>
			public override void Execute(object? parameter = null)
			{
				// Same cast rule as CanExecute. Exceptions propagate to the caller because this
				// path catches nothing and does not set LastFailureException.
				_executeAction.Invoke((TParameter)parameter!);
			}
		}

		/// <summary>
		/// Implements an asynchronous command
		/// </summary>
		/// <remarks>Provides the general case for an asynchronous command (for all commands
		/// except <see cref="IAsyncCancellableCommand"/> commands)</remarks>
		private class Async : RelayCommand, IAsyncCommand, IResetable
		{
			private readonly Func<Task> _executeFunc;
			private readonly Func<Task<bool>> _canExecuteFunc;

			private bool _isExecuting;
			private bool _isCanExecuteChecking;
			private bool _isComplete;
			private bool _isRecheckRequested;
			private bool _isExecuteAfterCheckRequested;
			private object? _executeAfterCheckParameter;

			/// <summary>
			/// Runs the asynchronous can-execute check at most once at a time. A call that arrives
			/// while a check is running only sets the recheck flag, and the running check starts
			/// one more pass when it ends, so a burst of refresh requests becomes at most one extra
			/// evaluation. The method is async void, so callers cannot await it. The result reaches
			/// them only through CanExecuteChanged.
			/// </summary>
			private async void CheckForCanExecute()
			{
				lock (this)
				{
					if (IsCanExecuteChecking)
					{
						_isRecheckRequested = true;
						return;
					}
				}

				IsCanExecuteChecking = true;

				try
				{
					// remembering last check
					var oldCanExecuteResult = CanExecuteState;
					var newCanExecuteResult = await _canExecuteFunc.Invoke();

					// if the state has been changed - the requery!
					if (oldCanExecuteResult != newCanExecuteResult)
					{
						// The old and new results differ here, so flipping the state gives the new
						// result. For example, an old false and a new true leave CanExecuteState
						// true. CanExecuteChanged is raised only on such a change, so an unchanged
						// result causes no UI requery.
						CanExecuteState = !CanExecuteState;

						OnCanExecuteChanged();
					}

					// checking if the value was changed during the check and we need to check again
					lock (this)
					{
						// The checking flag must be cleared before the recheck below starts.
						// Otherwise the nested call would see a check in progress, set the recheck
						// flag again and return without evaluating.
						IsCanExecuteChecking = false;
						CanExecuteWasChecked = true;
					}		
					
					if (_isRecheckRequested)
					{
						_isRecheckRequested = false;

						CheckForCanExecute();
					}

					// if Execute was requested - return it's result after check
					else if (_isExecuteAfterCheckRequested)
					{
						// The deferred flag is cleared before the call because CheckConditions
						// rejects every execution while it is set. Left set, the deferred
						// execution would return without running.
						_isExecuteAfterCheckRequested = false;

						// Runs the execution that CheckConditions deferred, with the parameter
						// stored at that time. It is silent, so a failure goes to
						// LastFailureException and the Failed event instead of leaving this async
						// void method. A pending recheck takes priority, and the deferred
						// execution then runs at the end of that next pass.
						await ExecuteAsync(_executeAfterCheckParameter, true);

						_executeAfterCheckParameter = null;
					}
				}
				catch (Exception e)
				{
					_isExecuteAfterCheckRequested = false;
					_executeAfterCheckParameter = null;
				}
				finally
				{
					IsCanExecuteChecking = false;
					CanExecuteWasChecked = true;
				}
			}

			protected bool CanExecuteState { get; private set; }

			protected bool CanExecuteWasChecked { get; private set; }

			protected virtual void OnStarted()
			{
				Started?.Invoke(this, EventArgs.Empty);
			}

			protected virtual void OnComplete()
			{
				// IsComplete is set before the event so handlers see the finished state.
				IsComplete = true;

				Complete?.Invoke(this, EventArgs.Empty);
			}

			protected virtual void OnFailed(Exception failureException)
			{
				// Stored before the event so handlers can read IsFailed and LastFailureException.
				LastFailureException = failureException;

				Failed?.Invoke(this, new Commands.Common.ExecutionFailedEventArgs(failureException));
			}

			protected virtual Task OnExecute(object? parameter)
			{
				return _executeFunc.Invoke();
			}

			/// <summary>
			/// Returns true only when a finished check result exists. Otherwise it stores the
			/// request as a single deferred execution and returns false, and the check that
			/// completes later runs it. While one execution is already deferred, further requests
			/// are dropped rather than queued, so only the first parameter is kept.
			/// </summary>
			protected bool CheckConditions(object? parameter)
			{
				if (_isExecuteAfterCheckRequested)
				{
					return false;
				}

				if (!CanExecuteWasChecked || IsCanExecuteChecking)
				{
					_isExecuteAfterCheckRequested = true;
					_executeAfterCheckParameter = parameter;

					// A check already in progress picks up the deferred request when it ends, so a
					// new check is started only when none has run yet.
					if (!CanExecuteWasChecked && !IsCanExecuteChecking)
					{
						CheckForCanExecute();
					}

					return false;
				}

				return true;
			}

			public Async(Func<Task> executeFunc, Func<Task<bool>>? canExecuteFunc, bool isAlreadyComplete)
			{
				_executeFunc = executeFunc;
				// A null predicate becomes one that always reports true, so _canExecuteFunc is
				// never null after construction.
				_canExecuteFunc = canExecuteFunc ?? CanExecuteDefaultFunc;
				_isComplete = isAlreadyComplete;
			}

			public Async(Func<Task> executeFunc, Expression<Func<bool>> canExecuteExpression, bool isAlreadyComplete)
				: base(canExecuteExpression)
			{
				_executeFunc = executeFunc;

				if (canExecuteExpression != null)
				{
					var function = canExecuteExpression.Compile();
					// Compiled once. Each evaluation goes through Task.Run on a thread-pool
					// thread, as with the synchronous predicates passed to the factory methods.
					_canExecuteFunc = () => Task.Run(function);
				}
				else
				{
					_canExecuteFunc = CanExecuteDefaultFunc;
				}

				_isComplete = isAlreadyComplete;
			}

			/// <inheritdoc/>
			public bool IsExecuting
			{
				get => _isExecuting;
				protected set => SetProperty(ref _isExecuting, value);
			}

			/// <inheritdoc/>
			public bool IsComplete
			{
				get => _isComplete;
				protected set => SetProperty(ref _isComplete, value);
			}

			/// <inheritdoc/>
			public bool IsCanExecuteChecking
			{
				get => _isCanExecuteChecking;
				private set => SetProperty(ref _isCanExecuteChecking, value);
			}

			/// <inheritdoc/>
			public event EventHandler? Started;

			/// <inheritdoc/>
			public event EventHandler? Complete;

			/// <inheritdoc/>
			public event EventHandler<Commands.Common.ExecutionFailedEventArgs>? Failed;

			/// <inheritdoc/>
			public void Reset()
			{
				// Clears the running and completed flags without raising CanExecuteChanged or
				// touching LastFailureException.
				IsExecuting = false;
				IsComplete = false;
			}

			/// <inheritdoc/>
			public override void RefreshState()
			{
				// Re-evaluates the predicate asynchronously. CanExecuteChanged follows only when
				// the result differs from the stored one.
				CheckForCanExecute();
			}

			/// <inheritdoc/>
			public override bool CanExecute(object? parameter = null)
			{
				// if this command is disabled by locking or it's already being executed - we can't execute it
				// because command should not have more than one execution at a time
				// the IsExecuting is checked here, as a part of a command processing, since we can't guarantee
				// that someone will check it's state before calling this method
				if (IsLocked || IsExecuting)
					return false;

				// if we can't check - we can execute
				// there is no a way to invoke action with a lambda expression or method group
				if (_canExecuteFunc == null)
					return true;

				// call the function only once to start initial check
				if (!CanExecuteWasChecked && !IsCanExecuteChecking)
				{
					CheckForCanExecute();
				}

				// Until the first check finishes this returns false, the default of
				// CanExecuteState. Bound controls become enabled once the check raises
				// CanExecuteChanged.
				return CanExecuteState;
			}

			/// <inheritdoc/>
			public virtual async Task ExecuteAsync(object? parameter = null, bool silent = false)
			{
				// CheckConditions goes first because it has a side effect. When no check result
				// exists it defers this call and starts a check, and the call returns here. The
				// remaining guards reject a second concurrent run and a run while the last check
				// reported false.
				if (!CheckConditions(parameter) || IsExecuting || IsCanExecuteChecking || !CanExecuteState)
					return;

				IsComplete = false;
				IsExecuting = true;
				LastFailureException = null;

				// Raising CanExecuteChanged after IsExecuting is set lets bound controls query
				// CanExecute. It returns false while executing, so the controls stay disabled for
				// the whole run.
				OnCanExecuteChanged();

				try
				{
					OnStarted();

					await OnExecute(parameter);

					OnComplete();
				}
				catch (Exception exception)
				{
					OnFailed(exception);

					// Only callers that pass silent as false receive the exception. The ICommand
					// Execute path and deferred executions always pass true.
					if (!silent)
					{
						throw;
					}
				}
				finally
				{
					// Runs on success and failure alike, so the command never stays marked as
					// executing. The second notification lets controls re-enable.
					IsExecuting = false;

					OnCanExecuteChanged();
				}
			}

			/// <inheritdoc/>
			public override async void Execute(object? parameter = null)
			{
				// ICommand.Execute cannot return a task, so the execution is silent. Exceptions
				// are kept in LastFailureException and reported through Failed, not thrown to the
				// binding.
				await ExecuteAsync(parameter, true);
			}

			/// <summary>
			/// With this default the check completes synchronously. A first ExecuteAsync is
			/// therefore deferred, the check flips the state to true, and the deferred execution
			/// starts before that first call returns.
			/// </summary>
			private static readonly Func<Task<bool>> CanExecuteDefaultFunc = () => Task.FromResult(true);
		}

		/// <summary>
		/// Implements an asynchronous command with the argument support
		/// </summary>
		/// <remarks>Provides the general case for an asynchronous command (for all commands
		/// except <see cref="IAsyncCancellableCommand"/> commands) with an argument (parameter) 
		/// support for the action</remarks>
		private class Async<TParameter> : Async
		{
			private readonly Func<TParameter, Task> _executeFunc;
			private readonly Func<object?, TParameter>? _parameterConverterFunc;

			public Async(Func<TParameter, Task> executeFunc, Func<Task<bool>>? canExecuteFunc, bool isAlreadyComplete, Func<object?, TParameter>? parameterConverterFunc)
				: base(() => executeFunc(default!), canExecuteFunc, isAlreadyComplete)
			{
				_executeFunc = executeFunc;
				_parameterConverterFunc = parameterConverterFunc;
			}

			public Async(Func<TParameter, Task> executeFunc, Expression<Func<bool>> canExecuteExpression, bool isAlreadyComplete, Func<object?, TParameter>? parameterConverterFunc)
				: base(() => executeFunc(default!), canExecuteExpression, isAlreadyComplete)
			{
				_executeFunc = executeFunc;
				_parameterConverterFunc = parameterConverterFunc;
			}

			protected override Task OnExecute(object? parameter)
			{
				// A supplied converter takes precedence. Otherwise the parameter goes through the
				// Convert extension.
				return _executeFunc.Invoke(_parameterConverterFunc != null ? _parameterConverterFunc.Invoke(parameter) : parameter.Convert<TParameter>());
			}
		}

		/// <summary>
		/// Implements an asynchronous command, which supports the cancellation (<see cref="IAsyncCancellableCommand"/> interface)
		/// </summary>
		private class AsyncCancellable : Async, IAsyncCancellableCommand
		{
			private readonly Func<CancellationToken, Task> _executeFunc;
			private CancellationTokenSource _cancellationTokenSource;
			private readonly TimeSpan _timeout;

			private IAsyncCommand _cancelCommand;

			private bool _isBeingCanceled;
			private bool _wasCanceled;

			private TaskCompletionSource<CancellationResult>? _taskCompletionSource;
			private bool? _safeCancelationContext;

			/// <summary>
			/// Completes the waiter created by TryCancelAsync or CancelAsync. With no waiter the
			/// result is discarded. In the TryCancelAsync context every result is passed through.
			/// In the CancelAsync context only a successful cancellation completes normally.
			/// Completion or failure cancels the task instead, so the await in CancelAsync throws
			/// and its catch reports the cause.
			/// </summary>
			private void SetCancellationResult(CancellationResult cancellationResult)
			{
				if (_taskCompletionSource != default)
				{
					if (_safeCancelationContext == true)
					{
						_taskCompletionSource.TrySetResult(cancellationResult);
					}
					else
					{
						switch (cancellationResult)
						{
							case CancellationResult.SuccessfullyCanceled:
								_taskCompletionSource.TrySetResult(CancellationResult.SuccessfullyCanceled);
								break;

							case CancellationResult.NotCanceledButComplete:
							case CancellationResult.NotCanceledButFailed:
								_taskCompletionSource.TrySetCanceled();
								break;

							default:
								// Other results, such as IsAlreadyBeingCanceled, are never
								// produced by the callers in this class and are rejected.
								throw new ArgumentOutOfRangeException(nameof(cancellationResult));
						}
					}
				}
			}

			/// <summary>
			/// Gets the <see cref="CancellationToken"/> used in the cancel operation
			/// </summary>
			protected CancellationToken CancellationToken => _cancellationTokenSource.Token;

			protected virtual void OnCanceled()
			{
				IsBeingCanceled = false;
				// The flags are updated before the waiter and the event, so anything resumed or
				// notified sees the final state.
				WasCanceled = true;

				SetCancellationResult(CancellationResult.SuccessfullyCanceled);

				Canceled?.Invoke(this, EventArgs.Empty);
			}

			public AsyncCancellable(Func<CancellationToken, Task> executeFunc, Func<Task<bool>> canExecuteFunc, bool isAlreadyComplete, TimeSpan timeout)
				: base(() => executeFunc.Invoke(CancellationToken.None), canExecuteFunc, isAlreadyComplete)
			{
				_executeFunc = executeFunc;

				// A default (zero) timeout creates a source without a timer. Any other value
				// starts the timer when each execution begins, so the token cancels that long
				// after the run starts. For example, a 30-second timeout cancels the token 30
				// seconds after the run begins.
				_timeout = timeout;
				_cancellationTokenSource = new CancellationTokenSource();
			}

			public AsyncCancellable(Func<CancellationToken, Task> executeFunc, Expression<Func<bool>> canExecuteExpression, bool isAlreadyComplete, TimeSpan timeout)
				: base(() => executeFunc.Invoke(CancellationToken.None), canExecuteExpression, isAlreadyComplete)
			{
				_executeFunc = executeFunc;

				// Same timeout rule as the other constructor.
				_timeout = timeout;
				_cancellationTokenSource = new CancellationTokenSource();
			}

			/// <inheritdoc/>
			public async Task<CancellationResult> TryCancelAsync(TimeSpan timeout = default)
			{
				// A second concurrent request gets IsAlreadyBeingCanceled rather than starting
				// another cancellation.
				if (IsBeingCanceled)
					return await Task.FromResult(CancellationResult.IsAlreadyBeingCanceled);

				// The waiter is created before Cancel so that whichever of OnCanceled, OnComplete
				// or OnFailed fires next can complete it. Its task completes only when the running
				// execution ends.
				_taskCompletionSource = new TaskCompletionSource<CancellationResult>();
				_safeCancelationContext = true;

				try
				{
					Cancel(timeout);

					return await _taskCompletionSource.Task;
				}
				finally
				{
					// Clearing the waiter afterwards keeps later completions from reporting into a
					// source that nobody awaits.
					_safeCancelationContext = null;
					_taskCompletionSource = null;
				}
			}

			/// <inheritdoc/>
			public async Task CancelAsync(TimeSpan timeout = default)
			{
				// Unlike TryCancelAsync, a concurrent request here is reported by throwing.
				if (IsBeingCanceled)
					throw new OperationCanceledException("Cancelling is already in progress");

				_taskCompletionSource = new TaskCompletionSource<CancellationResult>();
				_safeCancelationContext = false;

				try
				{
					Cancel(timeout);

					await _taskCompletionSource.Task;
				}
				catch (OperationCanceledException exception)
				{
					// The waiter was canceled because the run ended before cancellation took
					// effect. The command state tells which way it ended.
					if (IsComplete)
						throw new OperationCanceledException("Canceling failed because command execution is completed");

					if (IsFailed)
						throw new OperationCanceledException("Canceling failed because command execution is failed", LastFailureException);

					// Any other cancellation is passed on unchanged.
					throw;
				}
				finally
				{
					_safeCancelationContext = null;
				}
			}

			/// <inheritdoc/>
			public void Cancel(TimeSpan timeout = default)
			{
				// if someone already cancels the command - do nothing
				if (IsBeingCanceled)
					return;

				// because Cancel call simply cancels the token - the OnCanceled is called after Execute is finished
				// the assignment of the flag is needed for TryCancelAsync and CancelAsync methods
				IsBeingCanceled = true;

				// Cancel is asynchronous function - it means it only initiates the cancellation of the original command
				// the OnCanceled method will be called later, when the execution is finished (and we know that is was canceled)

				// the timeout can be specified here as well as in the constructor of the command (the highest priority)
				if (timeout != default)
				{
					// Cancels after the given delay. For example, 5 seconds leaves the run that
					// long to finish normally, and in that case OnComplete reports
					// NotCanceledButComplete.
					_cancellationTokenSource.CancelAfter(timeout);
				}
				else
				{
					_cancellationTokenSource.Cancel();
				}
			}

			/// <inheritdoc/>
			public IAsyncCommand CancelCommand
			{
				get
				{
					// Created on first access and cached. It is enabled only while this command is
					// running and no cancellation is pending. The command parameter is converted with
					// TimeSpan.Parse on its string form, so "00:00:05" gives five seconds. A null
					// parameter or text that does not parse makes the cancel command fail, with
					// the exception recorded on that cancel command.
					return _cancelCommand ??=
						CreateObserving<TimeSpan>(
							async timeout => await TryCancelAsync(timeout),
							() => IsExecuting && !IsBeingCanceled,
							parameter => TimeSpan.Parse(parameter.ToString()));
				}
			}

			/// <inheritdoc/>
			public bool IsBeingCanceled
			{
				get => _isBeingCanceled;
				private set => SetProperty(ref _isBeingCanceled, value);
			}

			/// <inheritdoc/>
			public bool WasCanceled
			{
				get => _wasCanceled;
				private set => SetProperty(ref _wasCanceled, value);
			}

			/// <inheritdoc/>
			public event EventHandler? Canceled;

			protected override void OnComplete()
			{
				// Clearing the flag here lets a later execution start, since ExecuteAsync refuses
				// to run while a cancellation is pending.
				IsBeingCanceled = false;

				// base.OnComplete sets IsComplete before the result is reported. CancelAsync's
				// catch then finds IsComplete true and reports completion as the cause.
				base.OnComplete();

				SetCancellationResult(CancellationResult.NotCanceledButComplete);
			}

			protected override Task OnExecute(object? parameter)
			{
				// The token lets executeFunc observe Cancel and the run's timeout.
				return _executeFunc.Invoke(CancellationToken);
			}

			protected override void OnFailed(Exception failureException)
			{
				// The failure exception is stored before the result is reported, so CancelAsync's
				// catch sees IsFailed and attaches LastFailureException as the inner exception.
				IsBeingCanceled = false;
				base.OnFailed(failureException);

				SetCancellationResult(CancellationResult.NotCanceledButFailed);
			}

			public override async Task ExecuteAsync(object? parameter = null, bool silent = false)
			{
				// IsBeingCanceled is checked first, so no new run starts while a cancellation is
				// pending.
				if (IsBeingCanceled || !CheckConditions(parameter) || IsExecuting || IsCanExecuteChecking || !CanExecuteState)
					return;

				IsComplete = false;
				IsExecuting = true;
				LastFailureException = null;
				// WasCanceled describes only the latest run, so it is reset at each start.
				WasCanceled = false;
				_cancellationTokenSource = _timeout == default ? new CancellationTokenSource() : new CancellationTokenSource(_timeout);

				OnCanExecuteChanged();

				try
				{
					await OnExecute(parameter);

					OnComplete();
				}
				catch (OperationCanceledException)
				{
					// OperationCanceledException, including the derived TaskCanceledException,
					// counts as a cancellation rather than a failure. No Failed event is raised,
					// LastFailureException stays null, and nothing is rethrown even when silent is
					// false.
					OnCanceled();
				}
				catch (Exception exception)
				{
					OnFailed(exception);

					if (!silent)
					{
						throw;
					}
				}
				finally
				{
					IsExecuting = false;

					OnCanExecuteChanged();
				}
			}
		}

		/// <summary>
		/// Implements an asynchronous command (<see cref="IAsyncCancellableCommand"/> interface) with the argument support
		/// </summary>
		/// <remarks>Provides the general case for an asynchronous command (for all commands
		/// except <see cref="IAsyncCancellableCommand"/> commands) with an argument (parameter) 
		/// support for the action</remarks>
		private class AsyncCancellable<TParameter> : AsyncCancellable
		{
			private readonly Func<TParameter, CancellationToken, Task> _executeFunc;
			private readonly Func<object?, TParameter>? _parameterConverterFunc;

			public AsyncCancellable(Func<TParameter, CancellationToken, Task> executeFunc, Expression<Func<bool>> canExecuteExpression, 
				bool isAlreadyComplete, TimeSpan timeout, Func<object?, TParameter>? parameterConverterFunc)
				: base((token) => executeFunc(default, token), canExecuteExpression, isAlreadyComplete, timeout)
			{
				_executeFunc = executeFunc;
				_parameterConverterFunc = parameterConverterFunc;
			}

			public AsyncCancellable(Func<TParameter, CancellationToken, Task> executeFunc, Func<Task<bool>> canExecuteFunc, 
				bool isAlreadyComplete, TimeSpan timeout, Func<object?, TParameter>? parameterConverterFunc)
				: base((token) => executeFunc(default, token), canExecuteFunc, isAlreadyComplete, timeout)
			{
				_executeFunc = executeFunc;
				_parameterConverterFunc = parameterConverterFunc;
			}

			protected override Task OnExecute(object? parameter)
			{
				// Same conversion rule as the non-cancellable variant, with the shared token
				// passed alongside.
				return _executeFunc.Invoke(_parameterConverterFunc != null ? _parameterConverterFunc.Invoke(parameter) : parameter.Convert<TParameter>(), CancellationToken);
			}
		}

		#endregion
		#region Locker class

		void IDisposable.Dispose(){}
		private sealed class Locker : IDisposable
		{
			private readonly RelayCommand _command;

			public Locker(RelayCommand command)
			{
				_command = command;

				// The command is locked as soon as the locker is created, so a using block bounds
				// the locked span.
				command.IsLocked = true;
			}

			public void Dispose()
			{
				// Locks do not nest. Disposing any locker unlocks the command even while another
				// locker is still alive.
				_command.IsLocked = false;
			}
		}

		#endregion
	}
}
