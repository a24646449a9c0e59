using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Consent dialog for the cloud drive. It has no state beyond the result, and OK just closes it
	/// with true.
	/// </summary>
	internal class OptInOneDriveViewModel : ViewModelBase
	{
		private bool? _dialogResult;
		/// <summary>
		/// Gets or sets the result of the dialog.
		/// </summary>
		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}

		private RelayCommand _onOKCommand;

		/// <summary>
		/// Command used to perform the OK button action.
		/// </summary>
		public ICommand OnOKCommand
		{
			get
			{
				if (_onOKCommand == null)
				{
					_onOKCommand = new RelayCommand(() => OnOK(), true, false);
				}
				return _onOKCommand;
			}
		}

		public OptInOneDriveViewModel()
		{

		}

		public void OnOK()
		{
			DialogResult = true;
		}
	}
}
