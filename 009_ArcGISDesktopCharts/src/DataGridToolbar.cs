/*
 * Holds bindable state for a toolbar under a data grid, and the row type used to sort category
 * values. DataGridToolbar carries enable flags for move and remove actions plus five command slots
 * that other code fills in; its finalizer disconnects whichever of those commands were set.
 * CategorySortInfo wraps one category value with its position and selection state for display in a
 * grid.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Input;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Add Datagrid Toolbar to the Bottom of the Datagrid
    /// </summary>
	internal class DataGridToolbar : ViewModelBase
    {
        private bool _isMoveUpEnabled;
        private bool _isMoveDownEnabled;
        private bool _isRemoveEnabled;
        /// <summary>
        /// Only the move flags are set here; IsRemoveEnabled starts false until it is set.
        /// </summary>
        public DataGridToolbar(bool isMoveUpEnabled, bool isMoveDownEnabled)
        {
            this.IsMoveUpEnabled = isMoveUpEnabled;
            this.IsMoveDownEnabled = isMoveDownEnabled;
        }

        /// <summary>
        /// Each command slot is checked for null because the slots have no default and may be left
        /// unset. Only the commands that were set are disconnected when the toolbar is collected.
        /// </summary>
        ~DataGridToolbar()
        {
            if (this.OnMoveUpInfo != null)
                (OnMoveUpInfo as ArcGIS.Desktop.Framework.RelayCommand).Disconnect();
            if (this.OnMoveDownInfo != null)
                (OnMoveDownInfo as ArcGIS.Desktop.Framework.RelayCommand).Disconnect();
            if (this.OnDragDropInfo != null)
                (OnDragDropInfo as ArcGIS.Desktop.Framework.RelayCommand).Disconnect();
            if (this.OnDeleteInfo != null)
                (OnDeleteInfo as ArcGIS.Desktop.Framework.RelayCommand).Disconnect();
            if (this.OnResetInfo != null)
                (OnResetInfo as ArcGIS.Desktop.Framework.RelayCommand).Disconnect();
        }

        public bool IsMoveUpEnabled
        {
            get { return _isMoveUpEnabled; }
            set { this.SetProperty(ref _isMoveUpEnabled, value, () => this.IsMoveUpEnabled); }
        }
        public bool IsMoveDownEnabled
        {
            get { return _isMoveDownEnabled; }
            set { this.SetProperty(ref _isMoveDownEnabled, value, () => this.IsMoveDownEnabled); }
        }
        public bool IsRemoveEnabled
        {
            get { return _isRemoveEnabled; }
            set { this.SetProperty(ref _isRemoveEnabled, value, () => this.IsRemoveEnabled); }
        }
        public ICommand OnMoveUpInfo { get; set; }
        public ICommand OnMoveDownInfo { get; set; }
        public ICommand OnDragDropInfo { get; set; }
        public ICommand OnDeleteInfo { get; set; }
        public ICommand OnResetInfo { get; set; }
    }

    internal class CategorySortInfo : ViewModelBase, IDataGridInfo
    {
        private string _value;
        private int _originalPos;
        private bool _isSelected;
        public CategorySortInfo(string value, int originalPos)
        {
            _value = value;
            _originalPos = originalPos;
        }
        public string Value
        {
            get { return _value; }
            set { this.SetProperty(ref _value, value, () => this.Value); }
        }

        /// <summary>
        /// Pos reads and writes the same field that the constructor fills with the original
        /// position. Setting Pos replaces that position, because it is not kept anywhere else.
        /// </summary>
        public int Pos
        {
            get { return _originalPos; }
            set { this.SetProperty(ref _originalPos, value, () => this.Pos); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { this.SetProperty(ref _isSelected, value, () => this.IsSelected); }
        }

        /// <summary>
        /// Rows are never in edit mode: the getter always returns false and the setter discards its
        /// value.
        /// </summary>
        public bool IsEditing
        {
            get { return false; }
            set { }
        }
    }
}
