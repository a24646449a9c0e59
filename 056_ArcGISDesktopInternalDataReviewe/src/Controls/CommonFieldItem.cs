using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
    /// <summary>
    /// Represents an item of a common field
    /// </summary>
    internal class CommonFieldItem : ViewModelBase
    {
        /// <summary>
        /// Check if the field is selected
        /// </summary>
        private bool _isFieldSelected;

        /// <summary>
        /// Constructor of CommonFieldItem
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="isFieldSelected"></param>
        public CommonFieldItem(string fieldName, bool isFieldSelected)
        {
            // The text shown here is the alias when one exists, otherwise the field name.
            FieldName = fieldName;
            // Sets the starting check state; later changes come from the check box through the
            // TwoWay binding.
            IsFieldSelected = isFieldSelected;
        }

        /// <summary>
        /// Field name
        /// </summary>
        private string _fieldName = string.Empty;
        public string FieldName
        {
            get { return _fieldName; }
            set 
            { 
                SetProperty(ref _fieldName, value); 
            }
        }

        /// <summary>
        /// Check if the field item is selected
        /// </summary>
        public bool IsFieldSelected
        {
            get { return _isFieldSelected; }
            set
            {
                // Raises a change notification only when the value actually changes, so the check
                // box can stay in sync.
                SetProperty(ref _isFieldSelected, value);
            }
        }
    }
}
