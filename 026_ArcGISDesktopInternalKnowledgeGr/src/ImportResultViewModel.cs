/*
 * Presents the parent LoadTableViewModel's ErrorMessages through the collection's default WPF
 * view, filtered by three message-type toggles that all start true. Each toggle setter stores its
 * flag, raises change notification and calls ApplyFilter, which installs a new predicate reading
 * the current flags. Until a toggle is first set no filter exists, so every item shows. Because
 * GetDefaultView returns the view shared by all default bindings to that collection, the filter
 * also affects other controls bound to ErrorMessages this way. The copy command ignores the filter
 * and copies every message, one per line.
 */
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class ImportResultViewModel : ViewModelBase
	{
		private bool? _dialogResult;
		private LoadTableViewModel _parent;
		private ICollectionView _errorMessagesView;
		private RelayCommand _copyToClipboardCommand;
		private bool _filterInformation = true;
		private bool _filterWarnings = true;
		private bool _filterErrors = true;

		public ImportResultViewModel(LoadTableViewModel loadTableViewModel)
		{
			// Parent must be assigned first, since the next line reads _parent.
			Parent = loadTableViewModel;
			ErrorMessagesView = CollectionViewSource.GetDefaultView(_parent.ErrorMessages);
		}

		public LoadTableViewModel Parent
		{
			get { return _parent; }
			set
			{
				_parent = value;
				NotifyPropertyChanged("Parent");
			}
		}

		public ICollectionView ErrorMessagesView
		{
			get { return _errorMessagesView; }
			set
			{
				_errorMessagesView = value;
				NotifyPropertyChanged("ErrorMessagesView");
			}
		}

		public bool FilterInformation
		{
			get { return _filterInformation; }
			set
			{
				_filterInformation = value;
				NotifyPropertyChanged("FilterInformation");
				ApplyFilter();
			}
		}

		public bool FilterWarnings
		{
			get { return _filterWarnings; }
			set
			{
				_filterWarnings = value;
				NotifyPropertyChanged("FilterWarnings");
				ApplyFilter();
			}
		}

		public bool FilterErrors
		{
			get { return _filterErrors; }
			set
			{
				_filterErrors = value;
				NotifyPropertyChanged("FilterErrors");
				ApplyFilter();
			}
		}
		public ICommand CopyToClipboardCommand
		{
			get
			{
				if (_copyToClipboardCommand == null)
				{
					_copyToClipboardCommand = new RelayCommand(
						() =>
						{
							var errorMessages = new StringBuilder();
							foreach (var msg in _parent.ErrorMessages.ToList())
							{
								errorMessages.AppendLine(msg.Message);
							}
							Clipboard.SetText(errorMessages.ToString());
						},
						() => _parent.ErrorMessages.Count > 0,
						true, true);
				}
				return _copyToClipboardCommand;
			}
		}

		public bool? DialogResult
		{
			get
			{
				return _dialogResult;
			}
			set
			{
				_dialogResult = value;
				NotifyPropertyChanged("DialogResult");
			}
		}

		private void ApplyFilter()
		{
			// Replacing Filter makes the view refresh; an item that is not a MessageInfoModel, or
			// has a type other than the three listed, is always hidden once a filter exists.
			_errorMessagesView.Filter = (item) =>
			{
				var messageInfoModel = item as MessageInfoModel;
				if (messageInfoModel != null)
				{
					return (
						(messageInfoModel.MessageType == Framework.Controls.MessageType.Information && _filterInformation) ||
						(messageInfoModel.MessageType == Framework.Controls.MessageType.Warning && _filterWarnings) ||
						(messageInfoModel.MessageType == Framework.Controls.MessageType.Error && _filterErrors));
				}
				return false;
			};
		}
	}
}
