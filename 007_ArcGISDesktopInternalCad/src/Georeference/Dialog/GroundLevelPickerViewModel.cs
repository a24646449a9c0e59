using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Cad.Georeference.Dialog
{
	/// <summary>
	/// The dialog's choice of which building level sits at ground. OK sets a true dialog result and
	/// Cancel a false one; the chosen level is the selected index into the level names.
	/// </summary>
	internal class GroundLevelPickerViewModel : ViewModelBase
	{
		private bool? _dialogResult;
		private int _selectedIndex;

		public GroundLevelPickerViewModel(string[] buildingLevels, int groundLevel)
		{
			BuildingLevels = buildingLevels;
			_selectedIndex = groundLevel;
			OKCommand = new RelayCommand(() => DialogResult = true, () => SelectedIndex >= 0 && SelectedIndex < BuildingLevels.Length);
			CancelCommand = new RelayCommand(() => DialogResult = false);
		}

		public string[] BuildingLevels { get; }

		public int SelectedIndex
		{
			get => _selectedIndex;
			set => SetProperty(ref _selectedIndex, value);
		}

		public bool? DialogResult
		{
			get => _dialogResult;
			set => SetProperty(ref _dialogResult, value);
		}

		public RelayCommand OKCommand { get; }

		public RelayCommand CancelCommand { get; }
	}
}
