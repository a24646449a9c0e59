/*
 * Holds a prompt message and records the user's choice. Its OnYes and OnCancel methods set both
 * DialogResult and UserResult, and each setter raises a change notification through SetProperty.
 */
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	internal class ReplaceMapFrameDialogViewModel : ViewModelBase
	{
		private bool? _dialogResult;
		private MessageBoxResult _result;

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}

		public MessageBoxResult UserResult
		{
			get { return _result; }
			set { SetProperty(ref _result, value, () => UserResult); }
		}

		public ReplaceMapFrameDialogViewModel(string message)
		{
			Message = message;
		}

		public string Message { get; private set; }

		public void OnYes()
		{
			DialogResult = true;
			UserResult = MessageBoxResult.Yes;
		}

		public void OnCancel()
		{
			// DialogResult is true here just as in OnYes, so callers can tell Cancel from Yes only
			// by reading UserResult.
			DialogResult = true;
			UserResult = MessageBoxResult.Cancel;
		}
	}
}
