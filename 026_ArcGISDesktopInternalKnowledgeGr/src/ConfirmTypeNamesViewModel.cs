/*
 * Shows a confirmation list with one row per entry of the columns array, where each row reads the
 * matching index of the columns, values and names arrays through its parent. The rows hold no
 * copies, so the three arrays must stay in step and be at least as long as columns. ContinueCmd
 * only sets DialogResult to true; DialogResult starts false.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class ConfirmTypeNamesViewModel : ViewModelBase
	{
		public ObservableCollection<DisplayRow> Rows { get; } = new ObservableCollection<DisplayRow>();

		private object[] _columns;
		private string[] _values;
		private string[] _names;

		public ConfirmTypeNamesViewModel(object[] columns, string[] values, string[] names)
		{
			_columns = columns;
			_values = values;
			_names = names;

			// Row count comes from columns alone, so an index past the end of values or names
			// fails only when that row's property is read.
			for (int i = 0; i < _columns.Length; i++)
			{
				Rows.Add(new DisplayRow(this, i));
			}

		}

		private bool? _dialogResult = false;
		public bool? DialogResult
		{
			get { return _dialogResult; }
			set
			{
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		private RelayCommand _continueCmd;
		public ICommand ContinueCmd
		{
			get
			{
				if (_continueCmd == null)
				{
					_continueCmd = new RelayCommand(() =>
					{
						DialogResult = true;
					}, true);
				}

				return _continueCmd;
			}
		}

		internal class DisplayRow
		{
			private int _index;
			private ConfirmTypeNamesViewModel _parent;

			internal DisplayRow(ConfirmTypeNamesViewModel parent, int index)
			{
				_parent = parent;
				_index = index;
			}

			public string ColumnNames
			{
				get
				{
					// Each column entry is read as a string array and joined, so ["A","B"]
					// displays as "A, B".
					string[] cols = _parent._columns[_index] as string[];
					return string.Join(", ", cols);
				}
			}

			public string InvalidValue
			{
				get
				{
					return _parent._values[_index];
				}
			}

			public string TypeName
			{
				get
				{
					return _parent._names[_index];
				}
			}
		}
	}
}
