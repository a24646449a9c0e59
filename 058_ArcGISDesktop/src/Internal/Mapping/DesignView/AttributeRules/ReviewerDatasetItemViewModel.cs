/*
 * Wraps one named dataset with a check state for a list. Whenever IsChecked is announced, the item
 * passes itself to the parent rule view model's UpdateViewModelProperties, which is skipped if no
 * parent was given.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal class ReviewerDatasetItemViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
	{
		public string Name { get { return _name; } set { SetProperty(ref _name, value, () => Name); } }
		public bool IsChecked { get { return _isChecked; } set { SetProperty(ref _isChecked, value, () => IsChecked); } }

		public void SetCheckStatus(bool isChecked)
		{
			_isChecked = isChecked;
			this.NotifyPropertyChanged("IsChecked");
		}

		private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "IsChecked")
			{
				_baseVM?.UpdateViewModelProperties(this);
			}
		}

		#region Private members
		private bool _isChecked;
		private string _name = string.Empty;
		private BaseReviewerAttributeRuleViewModel _baseVM;
		#endregion

		#region Constructor
		public ReviewerDatasetItemViewModel(BaseReviewerAttributeRuleViewModel vm, string name, bool isChecked)
		{
			_baseVM = vm;
			_name = name;
			// Fields are set before the handler is subscribed, so constructing the item sends no
			// update to the parent.
			_isChecked = isChecked;

			this.PropertyChanged += OnPropertyChanged;
		}
		#endregion
	}
}
