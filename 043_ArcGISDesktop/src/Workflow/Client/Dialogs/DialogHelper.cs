/*
 * Shows message dialogs and one- or two-option confirmation dialogs, and skips them in test mode.
 * ShowDialog opens a non-modal ErrorMessageDialog, directly on managed thread 1 and otherwise
 * through the application dispatcher. ShowConfirmationDialog builds a ConfirmationViewModel and
 * shows it through DialogManager via ThreadUtilities.ExecuteOnUI. It then reads the DialogResult
 * that the view model's commands set, and disposes the view model to disconnect those commands.
 */
using System;
using System.Windows;
using ArcGIS.Desktop.Framework;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;
using Logger = ArcGIS.Desktop.Internal.Workflow.Client.Utilities.Logger;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Dialogs
{
	internal class DialogHelper
	{
		public static bool? ShowDialog(string title, string msg, MessageType msgType = MessageType.Error)
		{
			// In test mode no window opens. Error messages are raised as exceptions carrying the
			// message, and other types are logged and report false.
			if (FrameworkApplication.TestMode)
			{
				if (msgType == MessageType.Error)
				{
					throw new Exception(msg);
				}
				Logger.Log(() => { return "In test mode, skipping dialog: " + msg; }, Logger.Level.Info, "ShowDialog");
				return false;
			}

			// Show is non-modal, so this returns true once the window is displayed, not after the
			// user closes it.
			Func<bool?> showFunc = () =>
			{
				var ErrMsg = new ErrorMessageDialog(title, msg, msgType);
				ErrMsg.ShowActivated = true;
				ErrMsg.Show();
				return true;
			};

			// Managed thread 1 is treated as the UI thread, where the dialog is created directly.
			// Any other thread blocks in Dispatcher.Invoke until showFunc has run and returned its
			// result.
			if (Environment.CurrentManagedThreadId == 1)
			{
				return showFunc();
			}

			return Application.Current.Dispatcher.Invoke(showFunc);
		}
		public static bool ShowConfirmationDialog(string title, string msg, string option1Caption, Action option1, string option2Caption = null, Action option2 = null,
			ConfirmationIconType iconType = ConfirmationIconType.None, string message = null)
		{
			// Test mode skips the dialog and runs neither option, reporting false.
			if (FrameworkApplication.TestMode)
			{
				return false;
			}
			// A message given beside msg is the explanation shown above it (msg is then, for example, the url asked about).
			using (var vm = new ConfirmationViewModel(title, string.IsNullOrEmpty(message) ? msg : message + Environment.NewLine + msg, option1Caption, option1, option2Caption, option2) { IconType = iconType })
			{
				ThreadUtilities.ExecuteOnUI(() => DialogManager.ShowDialog(vm, null, null));
				// A null result, left when no command has set it, counts as false.
				return vm.DialogResult.GetValueOrDefault(false);
			}
		}

	}

	/// <summary>
	/// Backs the confirmation dialog: each option command runs its action and then marks the result
	/// true, while cancel marks it false.
	/// </summary>
	internal class ConfirmationViewModel : ViewModelBase, IDisposable
	{
		public RelayCommand Option1Command { get; set; }
		public RelayCommand Option2Command { get; set; }
		public RelayCommand CancelCommand { get; set; }

		private string title;
		public string Title
		{
			get { return title; }
			private set
			{
				base.SetProperty(ref title, value, () => Title);
			}
		}

		private string message;
		public string Message
		{
			get { return message; }
			private set
			{
				base.SetProperty(ref message, value, () => Message);
			}
		}

		private string option1Caption;
		public string Option1Caption
		{
			get { return option1Caption; }
			private set
			{
				base.SetProperty(ref option1Caption, value, () => Option1Caption);
			}
		}

		private string option2Caption;
		public string Option2Caption
		{
			get { return option2Caption; }
			private set
			{
				base.SetProperty(ref option2Caption, value, () => Option2Caption);
			}
		}

		private bool showTwoOptions = true;
		public bool ShowTwoOptions
		{
			get { return showTwoOptions; }
			private set
			{
				base.SetProperty(ref showTwoOptions, value, () => ShowTwoOptions);
			}
		}

		/// <summary>
		/// A plain auto-property that raises no change notification, so it is set in the object
		/// initializer before the dialog is shown.
		/// </summary>
		public ConfirmationIconType IconType { get; set; }

		private bool? dialogResult;

		public bool? DialogResult
		{
			get { return dialogResult; }
			private set { base.SetProperty(ref dialogResult, value, () => DialogResult); }
		}

		public ConfirmationViewModel(string title, string message, string option1Caption, Action option1) :
			this(title, message, option1Caption, option1, null, null)
		{

		}
		public ConfirmationViewModel(string title, string message, string option1Caption, Action option1, string option2Caption, Action option2)
		{
			this.Title = title;
			this.Message = message;
			// Whether two options are shown depends only on option2 being given, not on its
			// caption.
			this.ShowTwoOptions = option2 != null;

			this.Option1Caption = option1Caption;
			this.Option2Caption = option2Caption;

			Option1Command = new RelayCommand(() =>
			{
				// The action runs before DialogResult is set, so an exception from it leaves the
				// result unset.
				option1();
				DialogResult = true;
			}, () => true, false, false);

			Option2Command = new RelayCommand(() =>
			{
				option2();
				DialogResult = true;
			}, () => true, false, false);
			CancelCommand = new RelayCommand(() =>
			{
				DialogResult = false;
			}, () => true, true, false);
		}

		/// <summary>
		/// The null-conditional calls and nulled fields make a second Dispose harmless.
		/// </summary>
		public void Dispose()
		{
			Option1Command?.Disconnect();
			Option1Command = null;
			Option2Command?.Disconnect();
			Option2Command = null;
			CancelCommand?.Disconnect();
			CancelCommand = null;
		}
	}
}
