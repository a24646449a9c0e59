/*
 * Backs a dialog whose DialogResult becomes true when the continue command runs, or false when a
 * one-shot timer, started in the constructor, ticks first.
 */
using System;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
	internal class ConflictsContinueViewModel : ViewModelBase
	{
		private DispatcherTimer _timer;
		private RelayCommand _continueCommand;
		private bool? _dialogResult;

		public ConflictsContinueViewModel()
		{
			_continueCommand = new RelayCommand(() => ContinueCommandExecute(), true);
			StartTimer();
		}

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, nameof(DialogResult)); }
		}

		public RelayCommand ContinueCommand
		{
			get { return _continueCommand; }
		}

		private void StartTimer()
		{
			TimeSpan timeSpan;
			try
			{
				int timerValue = Desktop.Internal.Core.Properties.Settings.Default.PortalProjectConflictsDialogWarningMessageTimerDuration;
				// Settings below 10 are raised to 10, so a value of 3 gives a 10-second wait; any
				// exception while reading the setting falls back to 60 seconds.
				if (timerValue < 10) timerValue = 10;
				timeSpan = TimeSpan.FromSeconds(timerValue);
			}
			catch
			{
				timeSpan = TimeSpan.FromSeconds(60);
			}

			_timer = new DispatcherTimer();
			_timer.Tick += Timer_Tick;
			_timer.Interval = timeSpan;
			_timer.Start();
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			// Stopping on the first tick makes the timeout fire only once.
			if (_timer.IsEnabled)
			{
				_timer.Stop();

				// just cancel
				DialogResult = false;
			}
		}

		private void ContinueCommandExecute()
		{
			DialogResult = true;
		}
	}
}
