/*
 * Backs a dialog over a list of graph items where the user sets each item's UseItem flag, with a
 * tri-state select-all. The constructor collects the selectable top-level items and their direct
 * children into a flat list and subscribes to each item's PropertyChanged. Setting SelectAll
 * pushes its value to every item, and item changes flow back through DeletedType_PropertyChanged
 * to recompute SelectAll and AllowNull. OK only sets DialogResult to true.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class MergeDMVConfigurationViewModel : ViewModelBase
	{
		#region Variables

		#region Title

		private string _title;

		#endregion

		#region DeletedTypes

		private ObservableCollection<GraphItemInfo> _deletedTypes = new ObservableCollection<GraphItemInfo>();
		private List<GraphItemInfo> _flatListOfItems;

		#endregion

		#region AllowNull

		private bool _allowNull;

		#endregion

		#region SelectAll

		/// <summary>
		/// Null means the selectable items are neither all true nor all false.
		/// </summary>
		private bool? _selectAll = true;
		/// <summary>
		/// Set while SelectAll writes to the items, so the handler ignores those notifications
		/// instead of recomputing the state once per item.
		/// </summary>
		private bool _isProcessingSelection;

		#endregion

		#region DialogResult

		private bool? _dialogResult;

		#endregion

		#region Commands

		private ICommand _okCommand, _selectAllCommand;

		#endregion

		#endregion

		#region Constructor
		public MergeDMVConfigurationViewModel(List<GraphItemInfo> deletedTypes)
		{
			Title = Resources.DataModel_MergeDataModelDesignCaption;

			// ToList copies the caller's list, so adding children leaves that list unchanged.
			// Grandchildren are not collected.
			var deletedTypesChildren = deletedTypes.ToList();
			deletedTypesChildren.AddRange(deletedTypes.SelectMany(gi => gi.Children));

			_flatListOfItems = deletedTypesChildren.Where(gi => gi.AllowSelection).ToList();

			// Only top-level entity types, then relationship types, each sorted by name, are
			// shown. Top-level items of other types are left out of DeletedTypes but stay in the
			// flat list.
			_deletedTypes.AddRange(deletedTypes.Where(gi => gi.ItemType == DataModelItemType.EntityType)
						.OrderBy(gi => gi.Name));

			_deletedTypes.AddRange(deletedTypes.Where(gi => gi.ItemType == DataModelItemType.RelationshipType)
						.OrderBy(gi => gi.Name));

			_flatListOfItems.ForEach(dt =>
			{
				dt.PropertyChanged += DeletedType_PropertyChanged;
			});
		}
		#endregion

		#region Properties
		public string Title
		{
			get => _title;
			set
			{
				SetProperty(ref _title, value);
			}
		}

		public ObservableCollection<GraphItemInfo> DeletedTypes
		{
			get => _deletedTypes;
		}

		public ICommand OkCommand
		{
			get
			{
				if (_okCommand == null)
				{
					_okCommand = new RelayCommand(() => DialogResult = true,
						(() => true));
				}
				return _okCommand;
			}
		}

		public ICommand SelectAllCommand
		{
			get
			{
				if (_selectAllCommand == null)
				{
					_selectAllCommand = new RelayCommand(() =>
					{
						// From the mixed state, a click clears every item.
						if (_selectAll.HasValue)
						{
							SelectAll = !_selectAll.Value;
						}
						else
						{
							SelectAll = false;
						}
					},
						(() => true));
				}
				return _selectAllCommand;
			}
		}

		public bool? DialogResult
		{
			get => _dialogResult;
			set
			{
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		public bool? SelectAll
		{
			get => _selectAll;
			set
			{
				SetProperty(ref _selectAll, value, () => SelectAll);

				// A null value changes no items.
				if (_selectAll.HasValue)
				{
					_isProcessingSelection = true;
					foreach (var deletedType in _flatListOfItems.Where(gi => gi.AllowSelection))
						deletedType.UseItem = _selectAll.Value;
					_isProcessingSelection = false;
				}
			}
		}

		public bool AllowNull
		{
			get => _allowNull;
			set
			{
				SetProperty(ref _allowNull, value, () => AllowNull);
			}
		}
		#endregion

		#region Methods

		private void DeletedType_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "UseItem" || _isProcessingSelection)
				return;

			// Items whose UseItem is null fail both checks, so they make the state mixed.
			// SetProperty writes the field so the setter does not push the value back to the
			// items.
			if (_flatListOfItems.All(dt => dt.UseItem.HasValue && dt.UseItem.Value))
			{
				AllowNull = false;
				SetProperty(ref _selectAll, true, () => SelectAll);
			}
			else if (_flatListOfItems.All(dt => dt.UseItem.HasValue && !dt.UseItem.Value))
			{
				AllowNull = false;
				SetProperty(ref _selectAll, false, () => SelectAll);
			}
			else
			{
				// For example, one item true and one false gives a null SelectAll, and AllowNull
				// is true only in this case.
				AllowNull = true;
				SetProperty(ref _selectAll, null, () => SelectAll);
			}
		}
		#endregion
	}
}
