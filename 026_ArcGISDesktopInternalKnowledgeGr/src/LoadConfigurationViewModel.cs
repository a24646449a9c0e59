/*
 * Backs a dialog asking whether to save or discard a load configuration. The isClosing flag picks
 * the save caption and message when true and the load ones otherwise, and showCancelOption sets
 * whether cancel is offered. Save and Discard both close the dialog by setting DialogResult to
 * true, so the caller tells them apart by IsSaved or IsDiscarded; if neither is set, DialogResult
 * stays at its initial null unless the view assigns it. Both commands can always run.
 */
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class LoadConfigurationViewModel : ViewModelBase
	{
		private string _title;
		private string _message = string.Empty;
		private bool? _dialogResult;
		private bool _isSaved;
		private bool _isDiscarded;
		private ICommand _saveCommand;
		private ICommand _discardCommand;
		/// <summary>
		/// The default is overwritten by the constructor argument, so it only matters for code that
		/// reads the field before construction finishes.
		/// </summary>
		private bool _showCancelOption = true;

		public LoadConfigurationViewModel(bool isClosing, bool showCancelOption)
		{
			Title = isClosing ? Properties.Resources.Ltp_SaveConfigurationDialogCaption : Properties.Resources.Ltp_LoadConfigurationDialogCaption;
			Message = isClosing ? Properties.Resources.Ltp_SaveConfigurationDialogMessage : Properties.Resources.Ltp_LoadConfigurationDialogMessage;
			ShowCancelOption = showCancelOption;
		}

		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value, () => Title); }
		}

		public string Message
		{
			get { return _message; }
			set { SetProperty(ref _message, value, () => Message); }
		}

		public ICommand SaveCommand
		{
			get
			{
				if (_saveCommand == null)
				{
					_saveCommand = new RelayCommand(DoSave, CanDoSave, true, true);
				}
				return _saveCommand;
			}
		}

		public ICommand DiscardCommand
		{
			get
			{
				if (_discardCommand == null)
				{
					_discardCommand = new RelayCommand(DoDiscard, CanDoDiscard, true, true);
				}
				return _discardCommand;
			}
		}

		/// <summary>
		/// IsSaved is set before DialogResult so the flag is in place when closing the dialog
		/// signals the caller.
		/// </summary>
		private void DoSave()
		{
			IsSaved = true;
			DialogResult = true;
		}

		private bool CanDoSave()
		{
			return true;
		}

		private void DoDiscard()
		{
			IsDiscarded = true;
			DialogResult = true;
		}

		private bool CanDoDiscard()
		{
			return true;
		}

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}

		public bool IsSaved
		{
			get { return _isSaved; }
			set { SetProperty(ref _isSaved, value, () => IsSaved); }
		}

		public bool IsDiscarded
		{
			get { return _isDiscarded; }
			set { SetProperty(ref _isDiscarded, value, () => IsDiscarded); }
		}

		public bool ShowCancelOption
		{
			get { return _showCancelOption; }
			set { SetProperty(ref _showCancelOption, value, () => ShowCancelOption); }
		}
	}
}
