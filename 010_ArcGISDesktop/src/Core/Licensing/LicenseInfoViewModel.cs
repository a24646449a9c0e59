/*
 * Builds the data for a license detail dialog: one row for each fulfillment of a given feature,
 * with a readable expiry. InitializeAsync creates the view model and awaits Initialize, which asks
 * the core license manager for the feature's details. Each detail entry becomes a
 * LicenseDetailItem in a bindable collection, and the OK command reports acceptance through
 * DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Licensing;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Core.Licensing
{
	/// <summary>
	/// A single change-notifying row of the license detail grid.
	/// </summary>
	internal class LicenseDetailItem : PropertyChangedBase
	{
		private string _feature;
		private string _expires;
		private string _fulfillmentId;

		public string Feature { 
			get
			{
				return _feature;
			} 
			set
			{
				SetProperty(ref _feature, value, () => Feature);
			}
		}
		public string Expires
		{
			get
			{
				return _expires;
			}
			set
			{
				SetProperty(ref _expires, value, () => Expires);
			}
		}
		public string FulfillmentID { 
			get
			{
				return _fulfillmentId;
			} 
			set
			{
				SetProperty(ref _fulfillmentId, value, () => FulfillmentID);
			}
		}
		/// <summary>
		/// The second argument is the fulfillment ID and the third is the expiry, which is a
		/// different order from the property assignments below.
		/// </summary>
		public LicenseDetailItem(string feature, string fid, string expires)
		{
			Feature = feature;
			Expires = expires;
			FulfillmentID = fid;
		}
	}
	internal class LicenseInfoViewModel : ViewModelBase
	{
		/// <summary>
		/// Use this factory so the details are loaded before the view model is shown.
		/// </summary>
		public static async Task<LicenseInfoViewModel> InitializeAsync(string feature)
		{
			LicenseInfoViewModel vm = new LicenseInfoViewModel();
			await vm.Initialize(feature);
			return vm;
		}

		/// <summary>
		/// LicenseDetailItems stays null until this runs; the collection is created before the
		/// await, so the list exists even while details are still loading.
		/// </summary>
		public async Task Initialize(string feature)
		{
			ArcGIS.Desktop.Internal.Core.LicenseManager licenseManager = CoreModule.GetLicenseManager();			
			_detailItems = new ObservableCollection<LicenseDetailItem>();
			
			Dictionary<string, string> details = await licenseManager.GetProductDetailsAsync(feature);

			// Each key is a fulfillment ID, and its value is an expiry date, "permanent" or other
			// text.
			foreach (KeyValuePair<string, string> kvp in details)
			{
				String expires = string.Empty;
				DateTime expireDate;

				// A value that parses as a date is shown in the current culture's short date form.
				// "permanent" maps to the localized "never" text, and any other value is shown
				// unchanged.
				if (DateTime.TryParse(kvp.Value, out expireDate))
				{
					expires = expireDate.ToShortDateString();
				}
				else if (kvp.Value == "permanent")
				{
					expires = LicensingRes.ExpiresNever;
				}
				else
				{
					expires = kvp.Value;
				}

				_detailItems.Add(new LicenseDetailItem(feature, kvp.Key, expires)); 
			}
		}
		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}

		public ObservableCollection<LicenseDetailItem> LicenseDetailItems { get { return _detailItems; } }

		#region Manage button
		public LicenseInfoViewModel()
		{

		}

		#endregion
		#region Command Methods

		/// <summary>
		/// The command is created on first use and can always execute.
		/// </summary>
		public ICommand OkCommand
		{
			get {
				if (_okCmd == null)
				{
					_okCmd = new RelayCommand(() => OnOk(), () => true, true );
				}
				return _okCmd;
			}
		}

		#endregion
		private void OnOk()
		{
			DialogResult = true;
		}

		private System.Windows.Input.ICommand _okCmd;

		private bool? _dialogResult;

		private  System.Collections.ObjectModel.ObservableCollection<LicenseDetailItem> _detailItems;
	}
}
