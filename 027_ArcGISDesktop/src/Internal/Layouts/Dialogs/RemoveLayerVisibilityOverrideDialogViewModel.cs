/*
 * Holds the outcome of a yes-or-cancel prompt: OnYes and OnCancel each set both DialogResult and
 * UserResult. DialogResult stays null until one of them runs, which lets the view's Closed handler
 * detect a close without a choice.
 */
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	internal class RemoveLayerVisibilityOverrideDialogViewModel : ViewModelBase
	{
		private bool? _dialogResult;

		private MessageBoxResult _result;

		public bool? DialogResult
		{
			get
			{
				return _dialogResult;
			}
			set
			{
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		public MessageBoxResult UserResult
		{
			get
			{
				return _result;
			}
			set
			{
				SetProperty(ref _result, value, () => UserResult);
			}
		}

		public void OnYes()
		{
			DialogResult = true;
			UserResult = MessageBoxResult.Yes;
		}

		public void OnCancel()
		{
			DialogResult = false;
			UserResult = MessageBoxResult.Cancel;
		}
	}
}
