/*
 * Wraps one field's name and check state. Every IsChecked notification, whether from the setter or
 * from SetCheckStatus, hands this item to the parent view model's UpdateViewModelProperties.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal class ReviewerFieldItemViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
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
			if (e.PropertyName == "IsChecked")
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
		public ReviewerFieldItemViewModel(BaseReviewerAttributeRuleViewModel vm)
		{
			_baseVM = vm;
			// Name stays an empty string until it is assigned through its setter, and only
			// IsChecked changes reach the parent.
			this.PropertyChanged += OnPropertyChanged;
		}
		#endregion
	}
}
