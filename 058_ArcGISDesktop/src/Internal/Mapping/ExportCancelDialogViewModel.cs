/*
 * Runs a supplied action on the queued worker thread and asks its dialog to close when the action
 * ends. Cancellation can come from the cancel button, from closing the window, or from the action
 * throwing. The finished and cancelled flags make DoCancel do nothing once the work succeeded or
 * was already cancelled.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping {

	internal class ExportCancelDialogViewModel : ViewModelBase {
		private Action _cancelAction;
		private Action _action;
		private bool _isFinished;
		private bool _isCancelled;

		public ExportCancelDialogViewModel(string title, string message, string cancelMessage, Action action, Action cancelAction) {
			Title = title;
			NotifyPropertyChanged(() => CancelMessage);
			Message = message;
			NotifyPropertyChanged(() => Message);
			CancelMessage = cancelMessage;
			NotifyPropertyChanged(() => CancelMessage);
			IsCancelEnabled = true;
			NotifyPropertyChanged(() => IsCancelEnabled);
			_action = action;
			_cancelAction = cancelAction;
		}

		#region properties

		public string Title { get; private set; }

		public string Message { get; private set; }

		public string CancelMessage { get; private set; }

		public bool IsCancelEnabled { get; private set; }

		#endregion properties

		public event EventHandler RequestClose;

		/// <summary>
		/// Any exception from the action counts as a cancellation: the flag is set and the cancel
		/// action runs on the worker thread. Either way, RequestClose is raised once the task
		/// completes.
		/// </summary>
		public async void OnInitialized() {
			await QueuedTask.Run(() => {
				try {
					_action();
					_isFinished = true;
				} catch (Exception) {
					_isCancelled = true;
					NotifyPropertyChanged(() => IsCancelled);
					_cancelAction();
				}
			});
			RequestClose?.Invoke(this, EventArgs.Empty);
		}

		public bool IsCancelled { get { return _isCancelled; } }
		/// <summary>
		/// Example: after the cancel button, the Close that follows reaches OnClosing, which calls
		/// this again and returns at once because _isCancelled is already true.
		/// </summary>
		private void DoCancel() {
			if (_isFinished)
				return;
			if (_isCancelled)
				return;

			_isCancelled = true;
			NotifyPropertyChanged(() => IsCancelled);

			// The message switches to the cancel text and the button is disabled before the cancel
			// action runs.
			Message = CancelMessage;
			NotifyPropertyChanged(() => Message);

			IsCancelEnabled = false;
			NotifyPropertyChanged(() => IsCancelEnabled);
			_cancelAction();
		}

		public void OnCancel() {
			DoCancel();
			RequestClose?.Invoke(this, EventArgs.Empty);
		}

		public void OnClosing() {
			DoCancel();
		}

	}
}
