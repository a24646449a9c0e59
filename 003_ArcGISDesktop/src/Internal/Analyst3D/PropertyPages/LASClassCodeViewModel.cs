/*
 * Models one check box for a LAS class code, bound to a shared LASViewModelBase. When a single
 * item is ticked by the user, the IsChecked setter recomputes the shared "all class codes" flag
 * from every item's state. Any real change to the value marks the page as modified.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
	internal class LASClassCodeViewModel : ViewModelBase
	{
		private bool _isChecked;

		public LASViewModelBase LASViewModelBase { get; set; }

		public LASClassCodeViewModel(LASViewModelBase lasViewModelBase, int value, string name, bool isChecked)
		{
			this.LASViewModelBase = lasViewModelBase;

			this.Value = value;
			this.Name = name;
			this._isChecked = isChecked;
		}

		public int Value { get; }

		public string Name { get; }

		public string DisplayName
		{
			get
			{
				// For example, Value 2 and Name "Ground" give "2 Ground".
				return string.Format("{0} {1}", this.Value, this.Name);
			}
		}

		public bool IsChecked
		{
			get { return _isChecked; }
			set
			{
				var isCheckedBefore = _isChecked;

				// The step runs only outside collection setup and outside an "all" click. It also
				// requires that no other item is already registered, because this item registers
				// itself and clears the registration afterwards.
				bool setMainVM = !LASViewModelBase.PreparingClassCodeCollection &&
							     !LASViewModelBase.UserClickedAllClassCodesCheckBox &&
								 (LASViewModelBase.ClassCodeVMClickedByUser == null);
				if (setMainVM)
				{
					this.LASViewModelBase.ClassCodeVMClickedByUser = this;
				}

				SetProperty(ref _isChecked, value, () => IsChecked);

				if (setMainVM)
				{
					CheckBoxesState state = this.LASViewModelBase.GetStateOfCheckBoxesForClassCodes();
					this.LASViewModelBase.AllClassCodes = (state == CheckBoxesState.checkBoxesAllChecked);
					this.LASViewModelBase.ClassCodeVMClickedByUser = null;
				}

				// Setting the same value again leaves the page unmodified.
				if (value != isCheckedBefore)
				{
					this.LASViewModelBase.SetPageModified();
				}
			}
		}
	}
}
