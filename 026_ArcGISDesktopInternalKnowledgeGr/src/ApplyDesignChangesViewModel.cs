/*
 * Shows a modal confirmation dialog that lists the entity and relationship types about to be
 * deleted, and reports whether the user confirmed. ShowDialog builds the view model, shows it
 * through DialogManager and, once the dialog returns, drops the confirm command and disposes the
 * save-edits message manager before it reads DialogResult. Confirmation is disabled while the
 * save-edits message is visible.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class ApplyDesignChangesViewModel : ViewModelBase
	{
		/// <summary>
		/// Returns true only when DoConfirm set DialogResult to true. A dialog closed any other way
		/// leaves DialogResult null, which maps to false.
		/// </summary>
		static public bool ShowDialog(List<GraphItemInfo> deletedTypes)
		{
			var vm = new ApplyDesignChangesViewModel(deletedTypes);
			DialogManager.ShowDialog(vm);
			// Teardown runs after the modal dialog has returned. SaveEditsControlMgr is set to
			// null here, which is why CanDoConfirm uses the null-conditional operator.
			vm._confirmCommand = null;
			vm.SaveEditsControlMgr.Dispose();
			vm.SaveEditsControlMgr = null;
			if (vm.DialogResult.HasValue)
				return vm.DialogResult.Value;
			return false;
		}

		#region Fields

		public SaveEditsMessageControlManager SaveEditsControlMgr { get; private set; } = new SaveEditsMessageControlManager();
		private string _title;
		private bool _showDeletedTypes;
		internal ICommand _confirmCommand;
		private ObservableCollection<GraphItemInfo> _deletedTypes = new ObservableCollection<GraphItemInfo>();
		private bool? _dialogResult;
		#endregion Fields

		#region Constructors

		public ApplyDesignChangesViewModel(List<GraphItemInfo> deletedTypes)
		{
			Title = Resources.DataModel_ApplyDataModelChangesCaption;
			SaveEditsControlMgr.ExplanatoryMessage = Resources.SaveEditsExplanatoryMessage;

			// Entity types are listed first and relationship types second, each group sorted by
			// name. Items of any other type are dropped. For example, [relationship "B", entity
			// "Z", entity "A"] becomes A, Z, B.
			_deletedTypes.AddRange(deletedTypes.Where(gi => (gi.ItemType == DataModelItemType.EntityType)).OrderBy(gi => gi.Name));
			_deletedTypes.AddRange(deletedTypes.Where(gi => (gi.ItemType == DataModelItemType.RelationshipType)).OrderBy(gi => gi.Name));
			ShowDeletedTypes = _deletedTypes.Count > 0;
		}

		#endregion Constructors

		#region Bindable Properties

		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value, () => Title); }
		}

		public bool ShowDeletedTypes
		{
			get { return _showDeletedTypes; }
			set { SetProperty(ref _showDeletedTypes, value, () => ShowDeletedTypes); }
		}

		#endregion Bindable Properties

		#region Commands

		public ICommand ConfirmCommand
		{
			get
			{
				if (_confirmCommand == null)
					_confirmCommand = new RelayCommand(() => DoConfirm(), CanDoConfirm, true, false);

				return _confirmCommand;
			}
		}
		#endregion Commands

		public ObservableCollection<GraphItemInfo> DeletedTypes => _deletedTypes;

		#region Command Methods
		/// <summary>
		/// Enabled whenever the manager is null or its Visible flag is anything other than true.
		/// </summary>
		public virtual bool CanDoConfirm() => SaveEditsControlMgr?.Visible != true;

		private void DoConfirm()
		{
			DialogResult = true;
		}

		#endregion Command Methods

		#region Public Properties

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}
		#endregion
	}
}
