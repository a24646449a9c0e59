/*
 * Backs a dialog where the user picks which fields make up an index and sets their order. Field
 * names move between an available list and a selected list. SelectedAvailableFieldNames and
 * SelectedSelectedFieldNames hold the names highlighted in each list, and the add, remove and move
 * commands act only on those. _allFieldNames keeps the original available names, so a removed
 * field goes back to the available list only if it came from there. OK is enabled only while at
 * least one field is selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class EditIndexPropertiesViewModel : ViewModelBase
	{
		#region Fields

		/// <summary>
		/// Filled once in the constructor and never changed afterwards. RemoveFieldNamesCommand
		/// checks it to decide whether a removed name returns to the available list.
		/// </summary>
		private List<string> _allFieldNames = new List<string>();

		private string _title;
		private bool? _dialogResult;
		private string _indexName;
		private ObservableCollection<string> _availableFieldNames = new ObservableCollection<string>();
		private ObservableCollection<string> _selectedFieldNames = new ObservableCollection<string>();
		private ObservableCollection<string> _selectedAvailableFieldNames = new ObservableCollection<string>();
		private ObservableCollection<string> _selectedSelectedFieldNames = new ObservableCollection<string>();

		private ICommand _okCommand;
		private RelayCommand _addFieldNamesCommand;
		private RelayCommand _removeFieldNamesCommand;
		private RelayCommand _moveFieldNamesUpCommand;
		private RelayCommand _moveFieldNamesDownCommand;

		#endregion Fields

		#region Constructors

        public EditIndexPropertiesViewModel(string indexName, List<string> availableFieldNames, List<string> selectedFieldNames)
		{
			Title = Resources.DataModel_EditIndexPropertiesCaption;
			IndexName = indexName;
			_allFieldNames.AddRange(availableFieldNames);
			// Names already selected are left out of the available list. The check is
			// culture-aware and ignores case, so a selected "Name" also hides "NAME".
			_availableFieldNames.AddRange(availableFieldNames.Where(fn => !selectedFieldNames.Contains(fn, StringComparer.CurrentCultureIgnoreCase)));
			// The selected names keep the order they were given in, even names that are not in
			// availableFieldNames.
			_selectedFieldNames.AddRange(selectedFieldNames);
		}

		#endregion Constructors

		#region Bindable Properties

		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value, () => Title); }
		}

		#endregion Bindable Properties

		#region Commands

		public ICommand OkCommand
		{
			get
			{
				if (_okCommand == null)
					_okCommand = new RelayCommand(() => DoOk(), CanDoOk);

				return _okCommand;
			}
		}

		#endregion Commands

		#region Command Methods

		private void DoOk()
		{
			DialogResult = true;
		}

		private bool CanDoOk()
		{
			// An index with no fields cannot be confirmed.
			return (_selectedFieldNames.Count > 0);
		}

		#endregion Command Methods

		#region Public Properties
		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}

		public string IndexName
		{
			get { return _indexName; }
			private set
			{
				_indexName = value;
				NotifyPropertyChanged(nameof(IndexName));
			}
		}

		public ObservableCollection<string> AvailableFieldNames => _availableFieldNames;

		public ObservableCollection<string> SelectedFieldNames => _selectedFieldNames;

		public ObservableCollection<string> SelectedAvailableFieldNames => _selectedAvailableFieldNames;

		public ObservableCollection<string> SelectedSelectedFieldNames => _selectedSelectedFieldNames;

		public ICommand AddFieldNamesCommand
		{
			get
			{
				if (_addFieldNamesCommand == null)
				{
					_addFieldNamesCommand = new RelayCommand(() =>
					{
						// The highlighted names are copied to a list first, so the loop runs over
						// a fixed snapshot while items move between the two collections.
						var selectedFieldNames = _selectedAvailableFieldNames.ToList();
						foreach (var selectedFieldName in selectedFieldNames)
						{
							_selectedFieldNames.Add(selectedFieldName);
							// Remove here uses default exact string equality, unlike the
							// case-insensitive filtering in the constructor.
							_availableFieldNames.Remove(selectedFieldName);
						}
					},
						() =>
						{
							return (_selectedAvailableFieldNames.Count > 0);
						});
				}

				return _addFieldNamesCommand;
			}
		}

		public ICommand RemoveFieldNamesCommand
		{
			get
			{
				if (_removeFieldNamesCommand == null)
				{
					_removeFieldNamesCommand = new RelayCommand(() =>
					{
						var selectedFieldNames = _selectedSelectedFieldNames.ToList();
						foreach (var selectedFieldName in selectedFieldNames)
						{
							_selectedFieldNames.Remove(selectedFieldName);
							// Names that were only in the initial selection are dropped and do not
							// reappear as available. Returned names are appended to the end of the
							// available list, not put back in their original position.
							if (_allFieldNames.Contains(selectedFieldName, StringComparer.CurrentCultureIgnoreCase))
								_availableFieldNames.Add(selectedFieldName);
						}
					},
						() =>
						{
							return (_selectedSelectedFieldNames.Count > 0);
						});
				}

				return _removeFieldNamesCommand;
			}
		}

		public ICommand MoveFieldNamesUpCommand
		{
			get
			{
				if (_moveFieldNamesUpCommand == null)
				{
					_moveFieldNamesUpCommand = new RelayCommand(() =>
					{
						// Moving names in ascending position order lets a block of adjacent
						// highlighted names move up together. With [a,b,c,d] and b,c highlighted,
						// b moves to index 0 ([b,a,c,d]), then c moves to index 1 ([b,c,a,d]).
						var selectedFieldNames = _selectedSelectedFieldNames.OrderBy(sbc => _selectedFieldNames.IndexOf(sbc)).ToList();
						foreach (var selectedFieldName in selectedFieldNames)
						{
							int i = _selectedFieldNames.IndexOf(selectedFieldName);
							if (i > 0)
								_selectedFieldNames.Move(i, i - 1);
						}
					},
						() =>
						{
							var result = false;
							var selectedFieldNames = _selectedSelectedFieldNames.ToList();
							if (selectedFieldNames.Count > 0)
							{
								// The command is disabled when any highlighted name is already at
								// the top. It is also disabled when a highlighted name is missing
								// from the list, because IndexOf returns -1 and the minimum is
								// then not above 0.
								var minIndex = selectedFieldNames.Min(sbc => _selectedFieldNames.IndexOf(sbc));
								result = minIndex > 0;
							}
							return result;
						});
				}

				return _moveFieldNamesUpCommand;
			}
		}

		public ICommand MoveFieldNamesDownCommand
		{
			get
			{
				if (_moveFieldNamesDownCommand == null)
				{
					_moveFieldNamesDownCommand = new RelayCommand(() =>
					{
						var selectedFieldNames = _selectedSelectedFieldNames.OrderBy(sbc => _selectedFieldNames.IndexOf(sbc)).ToList();
						// Walking from the last name to the first mirrors the move-up case. With
						// [a,b,c,d] and b,c highlighted, c moves to index 3 ([a,b,d,c]), then b
						// moves to index 2 ([a,d,b,c]).
						for (var i = (selectedFieldNames.Count - 1); i >= 0; i--)
						{
							var selectedFieldName = selectedFieldNames[i];
							var j = _selectedFieldNames.IndexOf(selectedFieldName);
							if (j < (_selectedFieldNames.Count - 1))
								_selectedFieldNames.Move(j, (j + 1));
						}
					},
						() =>
						{
							var result = false;
							var selectedFieldNames = _selectedSelectedFieldNames.ToList();
							if (selectedFieldNames.Count > 0)
							{
								var maxIndex = selectedFieldNames.Max(sbc => _selectedFieldNames.IndexOf(sbc));
								// The command is disabled when any highlighted name is already
								// last.
								result = maxIndex < (_selectedFieldNames.Count - 1);
							}
							return result;
						});
				}

				return _moveFieldNamesDownCommand;
			}
		}

		#endregion Public Properties
	}



}
