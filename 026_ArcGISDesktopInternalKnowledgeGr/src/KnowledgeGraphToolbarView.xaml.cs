/*
 * Provides a converter that reports whether a value is a non-empty string, and the base view model
 * for items in the knowledge graph table-of-contents tree. The base holds display name, count,
 * visibility, broken, enabled and edit/delete flags as change-notifying properties. It builds its
 * commands and context menu on first use, and it listens to the owning TOC view model so
 * visibility is recomputed when the selected TOC view or its blocked state changes. The rename
 * commands and search hooks are empty defaults for derived items to override. The repair command
 * checks the portal connection and data model and, if either is missing, lets the user browse for
 * a new source and publishes a SetDataSource investigation event.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	#region Converters

	/// <summary>
	/// One-way converter: it returns true only for a string with at least one character. Null and
	/// non-string values give false, and ConvertBack is not supported.
	/// </summary>
	public class StringNotEmptyConverter : System.Windows.Data.IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string text = value as string;
			return text != null ? !string.IsNullOrEmpty(text) : false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}


		#endregion
	}

	#endregion

	#region KG Tree Base ViewModel

	/// <summary>
	/// Base view model for the items of the knowledge graph tree.
	/// </summary>
	public class KnowledgeGraphTreeBaseViewModel : Desktop.Internal.Framework.Utilities.TreeViewItemViewModel
	{
		internal bool _initialized = false;
		protected internal object _vmLock = new object();
		protected TOCControlViewModel _tocVM;
		private bool _isVisible = true;
		private bool _isCounting = false;
		private string _displayName;
		private long _count;
		/// <summary>
		/// Context menu cache, filled on the first call to GetContextMenu.
		/// </summary>
		protected ContextMenu dtl;

		private ICommand _cancelRenameCommand;
		private ICommand _completeRenameCommand;
		private ICommand _startRenameCommand;
		private ICommand _deleteTypeCommand;

		private bool _isContainer = false;
		private bool _canDelete = false;
		private bool _canEdit = false;
		private KnowledgeGraphItemType _dataset;
		private ICommand _repairCommand;
		private bool _isEnabled = true;

		/// <summary>
		/// Subscribes to the TOC view model's events when one is given. Dispose removes the same
		/// handlers through ParentTocVM, which returns this same field, so a disposed item stops
		/// receiving TOC notifications.
		/// </summary>
		public KnowledgeGraphTreeBaseViewModel(TOCControlViewModel tocVM, Desktop.Internal.Framework.Utilities.ITreeViewRootNode root, Desktop.Internal.Framework.Utilities.TreeViewItemViewModel parent, bool lazyLoadChildren = true) : base(root, parent, lazyLoadChildren)
		{
			_tocVM = tocVM;
			if (tocVM != null)
			{
				tocVM.SelectedTocViewChanged += TocVM_TocChanged;
				tocVM.PropertyChanged += TocVM_PropertyChanged;
			}
		}

		internal virtual void TocVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only TocBlocked changes trigger an update, and the base update does nothing until a
			// derived item overrides it.
			if (e.PropertyName == "TocBlocked")
			{
				UpdateVisibilityAndIsBlocked();
			}
		}

		internal virtual void UpdateVisibilityAndIsBlocked()
		{

		}

		public override void Dispose()
		{
			base.Dispose();
			if (ParentTocVM != null)
			{
				ParentTocVM.SelectedTocViewChanged -= TocVM_TocChanged;
				ParentTocVM.PropertyChanged -= TocVM_PropertyChanged;
			}
		}

		public virtual bool IsCounting
		{
			get
			{
				return _isCounting;
			}
			set => SetProperty(ref _isCounting, value, () => IsCounting);
		}

		internal virtual void TocVM_TocChanged(object sender, EventArgs e)
		{
			// Investigation items are always visible. File knowledge graph and graph items are
			// visible only while the TOC is not blocked, and every other dataset type is hidden.
			IsVisible = (Dataset == KnowledgeGraphItemType.Investigation) || (Dataset == KnowledgeGraphItemType.FileKnowledgeGraph && !ParentTocVM.TocBlocked) || ((Dataset == KnowledgeGraphItemType.Graph && !ParentTocVM.TocBlocked));
		}


		/// <summary>
		/// Both selection checks simply follow IsVisible, so a hidden item can be neither selected
		/// nor matched to the selection.
		/// </summary>
		public override bool IsCompatibleWithSelection
		{
			get { return IsVisible; }
		}

		#region Context Menu Related
		#region Cancel Rename Command Functionality

		public ICommand CancelRenameCommand
		{
			get
			{
				if (_cancelRenameCommand == null)
				{
					// Each rename command is created once and reused. Its can-execute check
					// returns false in the base, so rename stays disabled unless a derived item
					// overrides it.
					_cancelRenameCommand = new RelayCommand(() => DoCancelRenameCommand(), () => CanDoCancelRenameCommand());
				}
				return _cancelRenameCommand;
			}
		}

		internal virtual bool CanDoCancelRenameCommand()
		{
			return false;
		}

		internal virtual void DoCancelRenameCommand()
		{

		}

		#endregion

		#region Complete Rename Command Functionality

		public ICommand CompleteRenameCommand
		{
			get
			{
				if (_completeRenameCommand == null)
				{
					_completeRenameCommand = new RelayCommand(() => DoCompleteRenameCommand(), () => CanDoCompleteRenameCommand());
				}
				return _completeRenameCommand;
			}
		}

		internal virtual bool CanDoCompleteRenameCommand()
		{
			return false;
		}

		internal virtual void DoCompleteRenameCommand()
		{

		}

		#endregion

		#region Start Rename Command Functionality

		public ICommand StartRenameCommand
		{
			get
			{
				if (_startRenameCommand == null)
				{
					_startRenameCommand = new RelayCommand(() => DoStartRenameCommand(), () => CanDoStartRenameCommand());
				}
				return _startRenameCommand;
			}
		}

		internal virtual bool CanDoStartRenameCommand()
		{
			return false;
		}

		internal virtual void DoStartRenameCommand()
		{

		}

		#endregion

		#region Delete Type Command Functionality

		public ICommand DeleteTypeCommand
		{
			get
			{
				if (_deleteTypeCommand == null)
				{
					// Enabled only while CanDelete is true. Running it calls
					// KnowledgeGraphModule.DeleteType without passing this item.
					_deleteTypeCommand = new RelayCommand(async () => await DoDeleteTypeCommand(), () => CanDelete);
				}
				return _deleteTypeCommand;
			}
		}

		private async Task DoDeleteTypeCommand()
		{
			await KnowledgeGraphModule.DeleteType();
		}

		#endregion
		#endregion


		public KnowledgeGraphTocElementType TocElementType { get; set; }

		public KnowledgeGraphItemType Dataset
		{
			get
			{
				return _dataset;
			}
			set
			{
				_dataset = value;
				NotifyPropertyChanged("Dataset");
			}
		}

		public TOCControlViewModel ParentTocVM
		{
			get
			{
				return _tocVM;
			}
		}

		public ICommand RepairCommand
		{
			get
			{
				if (_repairCommand == null)
				{
					// On a QueuedTask, the command first checks both the portal connection for the
					// serialized data connection, with a null answer counted as not connected, and
					// that a data model can be read. If both succeed it does nothing. Otherwise
					// the user browses for a source under a progressor. A cancelled dialog, no
					// selected item, or no workspace connection ends the command quietly.
					_repairCommand = new RelayCommand(async () =>
					{
						bool connected = await QueuedTask.Run(async () =>
						{
							return (await Utilities.IsConnectedToAssociatedPortal(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(_tocVM.KnowledgeGraphViewVM.DataConnection))).GetValueOrDefault()
								&& DataModelHelper.GetDataModel(_tocVM.KnowledgeGraphViewVM.DataConnection) != null;
						});

						if (connected == false)
						{
							BrowseEnvironment browseEnv;
							bool? cmdResult;
							using (ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource progSource = new ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource(Properties.Resources.ChangingDatasource, false))
							{
								Utilities.BrowseForDataSource(out browseEnv, out cmdResult);

								// A null or false dialog result means the user cancelled.
								if (cmdResult == null || cmdResult == false)
									return;

								Item selectedItemInfo = browseEnv.SelectedItems.FirstOrDefault();
								if (selectedItemInfo == null)
									return;

								string kgdc = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(selectedItemInfo.ItemInfoValue);

								string newGraphName = selectedItemInfo.Name;
								CIMWorkspaceConnection kgDataConnection = Utilities.GetCIMWorkspaceConnection(kgdc);
								if (kgDataConnection == null)
									return;

								await QueuedTask.Run(() =>
								{
									// The payload list carries the new workspace connection first
									// and the new graph name second for the SetDataSource action.
									InvestigationEvent.PublishAsync(new InvestigationEventArgs(ParentTocVM.KnowledgeGraphViewVM.InvestigationCimPath, new List<object>() { kgDataConnection, newGraphName }, InvestigationEventAction.SetDataSource));
								}, progSource.Progressor);
							}
						}
					}, true);
				}
				return _repairCommand;
			}
		}



		protected bool _isBroken = false;
		public virtual bool IsBroken
		{
			get { return _isBroken; }
			set
			{
				// Children are updated only when the value actually changes, and the recursion
				// covers the whole subtree. A child that is not a KnowledgeGraphTreeBaseViewModel
				// is skipped, together with its descendants.
				if (SetProperty(ref _isBroken, value, () => IsBroken))
				{
					if (Children != null && Children.Any())
					{
						foreach (var child in Children)
						{
							if (child is KnowledgeGraphTreeBaseViewModel vm)
							{
								vm.IsBroken = _isBroken;
							}
						}
					}
				}
			}
		}

		public bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}
			set
			{
				SetProperty(ref _isEnabled, value, () => IsEnabled);
			}
		}

		public bool CanDelete
		{
			get
			{
				return _canDelete;
			}
			set
			{
				SetProperty(ref _canDelete, value, () => CanDelete);
			}
		}

		public bool CanEdit
		{
			get => _canEdit;
			set => SetProperty(ref _canEdit, value, () => CanEdit);
		}


		public override bool IsSelectable
		{
			get { return IsVisible; }
		}

		#region IFilterSearchProperties Related

		public virtual void ApplySearch(string text)
		{
		}

		public virtual void ClearSearch()
		{
		}


		/// <summary>
		/// Gets or sets whether the model is visible
		/// </summary>
		public virtual bool IsVisible
		{
			get { return _isVisible; }
			set { SetProperty(ref _isVisible, value, () => IsVisible); }
		}
		#endregion

		#region Tree Item Data And Attributes

		public string Name
		{
			get

			{
				// Returns the same backing field as DisplayName but raises no change notification
				// of its own.
				return _displayName;
			}
		}

		public virtual void UpdateCountAndVisibility(long count)
		{
			Count = count;
			// In the data model view the item is always visible. In other views it needs a nonzero
			// count and an unblocked TOC. For example, a count of 0 in another view hides the
			// item.
			IsVisible = (ParentTocVM.SelectedTocViewType == KnowledgeGraphTOCType.DataModel) || (Count != 0 && !ParentTocVM.TocBlocked);
		}

		public long Count
		{
			get
			{
				return _count;
			}
			set
			{
				SetProperty(ref _count, value, () => Count);
				// DisplayCount is derived from Count, so its change is raised alongside.
				NotifyPropertyChanged("DisplayCount");
			}
		}

		public string DisplayCount
		{
			get
			{
				// The "#,0" format adds group separators in the current culture and drops
				// decimals. For example, 1234567 shows as "1,234,567" under en-US, and 0 shows as
				// "0".
				return Count.ToString("#,0");
			}
		}


		public bool IsContainer
		{
			get { return _isContainer; }
			set
			{
				SetProperty(ref _isContainer, value, () => IsContainer);
			}
		}

		public string DisplayName
		{
			get { return _displayName; }
			set { SetProperty(ref _displayName, value, () => DisplayName); }
		}

		public ContextMenu ContextMenu
		{
			get { return GetContextMenu(); }
		}

		/// <summary>
		/// The menu is created once from KnowledgeGraphTOCMenuID and returned on every ContextMenu
		/// read. Derived items can override this to supply a different menu.
		/// </summary>
		protected virtual ContextMenu GetContextMenu()
		{
			if (dtl == null)
			{
				dtl = ArcGIS.Desktop.Framework.FrameworkApplication.CreateContextMenu(KnowledgeGraphConstants.KnowledgeGraphTOCMenuID);
			}

			return dtl;
		}

        /// <summary>
        /// Captured once when the type is initialized, so later changes to the thread's current
        /// culture are not reflected here.
        /// </summary>
        internal static readonly System.Globalization.CultureInfo s_culture = System.Globalization.CultureInfo.CurrentCulture;
        #endregion
    }

    #endregion
}
