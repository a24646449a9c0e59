/*
 * Backs a dialog that shows one data license item: the constructor stores the item, and OkCommand
 * runs OnOk, which sets DialogResult to true through SetProperty.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;


namespace ArcGIS.Desktop.Internal.Core.Licensing
{
	internal class DataLicenseInfoViewModel : ViewModelBase
	{
		private DataLicenseItem _dataLicenseInfoItem;
		private ICommand _okCmd;
		private bool? _dialogResult;

		public DataLicenseInfoViewModel(DataLicenseItem item)
		{
			_dataLicenseInfoItem = item;
		}

		/// <summary>
		/// The DataLicenseInfo to show
		/// </summary>
		public DataLicenseItem DataLicenseInfoItem
		{
			get { return _dataLicenseInfoItem; }
			set { _dataLicenseInfoItem = value; }
		}

		/// <summary>
		/// Did the dialog get ok'ed
		/// </summary>
		public bool? DialogResult
		{
			get { return _dialogResult; }
			set
			{
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		public ICommand OkCommand
		{
			get
			{
				if (_okCmd == null)
				{
					// Created on first access and cached; the can-execute delegate returns true,
					// so the OK command is enabled in every state.
					_okCmd = new RelayCommand(() => OnOk(), () => { return true; });
				}
				return _okCmd;
			}
		}

		private void OnOk()
		{
			DialogResult = true;
		}
	}
}
