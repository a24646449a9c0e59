/*
 * Keeps a bindable, read-only list of installed data licenses in step with a licensing service,
 * and runs install, remove, export and detail commands against it. On construction the view model
 * registers itself with the service found through ServiceManager. The service then pushes
 * '|'-delimited license rows into OnLicenseListUpdated and failures into OnErrorMessage, and the
 * OK command unregisters the view model. Install, remove and export each open a progress dialog
 * and store it in _currentProgressDlg so an error callback can hide it, then await
 * DataLicenseManager. The selected row index enables the Remove button and picks the item used for
 * removal and the detail dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Licensing;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Win32;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Core.Licensing
{
	/// <summary>
	/// Provides properties and methods to display and uninstall data licenses
	/// </summary>
	internal class DataLicenseViewModel : ViewModelBase, IDataLicenseSync
	{
		#region Constructor etc

		public DataLicenseViewModel()
		{
			// The UI sees only this read-only wrapper; all changes go through _dataLicenseList.
			_itemsRO = new ReadOnlyObservableCollection<DataLicenseItem>(_dataLicenseList);
			_currentProgressDlg = null;

			// Registering the lock lets WPF read the collection safely if updates arrive off the
			// UI thread.
			BindingOperations.EnableCollectionSynchronization(_itemsRO, _lockObj);

			// Registration happens last, once the collections and lock exist, because callbacks
			// may start filling the list.
			Advise();
		}
		private void Advise()
		{
			// Registration only takes place when the service also implements the sync interface;
			// otherwise no updates or error callbacks arrive.
			var syncSvc = DataLicenseService as IDesktopServiceRegisterSync;
			if (syncSvc != null)
			{
				syncSvc.Advise(this);
			}
		}
		private void Unadvise()
		{
			var syncSvc = DataLicenseService as IDesktopServiceRegisterSync;
			if (syncSvc != null)
			{
				syncSvc.Unadvise();
			}
		}
		internal IDataLicenseService DataLicenseService
		{
			get
			{
				// The lookup is cached. If no service is found, the property returns null and
				// searches again on the next access.
				if (_service == null)
				{
					//Find service impl
					_service = ServiceManager.Find<IDataLicenseService>();
				}
				return _service;
			}
		}
		#endregion

		#region Notifications and data handling

		#region Per item handling

		/// <summary>
		/// Blank or null text is shown as the resource's "not available" value.
		/// </summary>
		string GetFieldValueGeneric(string item)
		{
			if (!String.IsNullOrWhiteSpace(item))
				return item;
			return LicensingRes.ExpiresNA;
		}
		
		string GetFieldValueName(string name, string productName)
		{
			// A blank license name falls back to the product name, and "not available" is used
			// only when both are blank.
			string n = (String.IsNullOrWhiteSpace(name))? productName : name;
			if (!String.IsNullOrWhiteSpace(n))
				return n;
			return LicensingRes.ExpiresNA;
		}

		string GetFieldValueCreateDate(string item)
		{ 
			// Only the date part before the first space is kept; for example, "2011-06-27 18:39"
			// becomes "2011-06-27". With no space, IndexOf gives -1, Substring throws, and the
			// full text is kept. A leading space gives an empty prefix, which also restores the
			// full text.
			string value = item;
			try
			{
				// this format is in XML returned from install.
				// the export file format is like: <Date XmlFormat="2012-06-26">2011-06-27 18:39</Date>
				value = item.Substring(0, item.IndexOf(' '));
				if (String.IsNullOrWhiteSpace(value))
					value = item;
			}
			catch (Exception ex) { var msg = ex.Message; }
			
			// A null or blank input, which throws above when it is null, ends up as "not
			// available".
			if (!String.IsNullOrWhiteSpace(item))
				return value;
			return LicensingRes.ExpiresNA;
		}

		string GetFieldValueExpireDate(string item)
		{
			if (!String.IsNullOrWhiteSpace(item))
				return item;
			// An empty expiry means the license has no expiration, so it shows a different text
			// from the other fields.
			return LicensingRes.DataLicenseNoExpiration;
		}

		#endregion

		// When the service notifies us that a collection has been updated, update from its collection into our backing data collection
		// This allows the UI to remain responsive while the service uses the concurrent collection as needed.
		void IDataLicenseSync.OnLicenseListUpdated(string[] licenseList)
		{
			// The list is rebuilt from scratch on every update, so each notification carries the
			// full set of licenses.
			_dataLicenseList.Clear();
			foreach (string listItem in licenseList)
			{
				// Each row must hold at least seven '|'-separated fields, in the order name,
				// product, description, created, expires, vendor and layers; any extra fields are
				// ignored.
				var split = listItem.Split('|');

                var item = new DataLicenseItem() 
				{ 
					Name = GetFieldValueName(split[0], split[1]),
					ProductName = GetFieldValueGeneric(split[1]),
					Description = GetFieldValueGeneric(split[2]),
					CreateDate = GetFieldValueCreateDate(split[3]),
					ExpireDate = GetFieldValueExpireDate(split[4]),
					Vendor = GetFieldValueGeneric(split[5]),
					Layers = GetFieldValueGeneric(split[6])
				};
				_dataLicenseList.Add(item);
			}
			// disable Remove button until user selects another item
			IsEnabled = false;
		}
		// Some operation failed, tell the user
		void IDataLicenseSync.OnErrorMessage(DataLicenseError message)
		{
			string errorMsg = "";
			// The progress dialog of a running install, remove or export is hidden first so the
			// message box is not covered.
			if(_currentProgressDlg != null)
				_currentProgressDlg._progDlg.Hide();
			// An error value not listed below leaves the message text empty, but a message box is
			// still shown.
			switch (message)
			{
				case DataLicenseError.ReadLicenseFailed:
					errorMsg = LicensingRes.DataLicenseError_ReadLicenseFailed;
					break;
				case DataLicenseError.LicenseAlreadyInstalled:
					errorMsg = LicensingRes.DataLicenseError_LicenseAlreadyInstalled;
					break;
				case DataLicenseError.UninstallExistingFailed:
					errorMsg = LicensingRes.DataLicenseError_UninstallExistingFailed;
					break;
				case DataLicenseError.NotAllInstalled:
					errorMsg = LicensingRes.DataLicenseError_NotAllInstalled;
					break;
				case DataLicenseError.NotInstalled:
					errorMsg = LicensingRes.DataLicenseError_NotInstalled;
					break;
				case DataLicenseError.InstallFailedGeneric:
					errorMsg = LicensingRes.DataLicenseError_InstallFailedGeneric;
					break;
				case DataLicenseError.InstallFailedPermissions:
					errorMsg = LicensingRes.DataLicenseError_InstallFailedPermissions;
					break;
				case DataLicenseError.CoCreateFailed:
					errorMsg = LicensingRes.DataLicenseError_CoCreateFailed;
					break;
				case DataLicenseError.UninstallAtIndexFailed:
					errorMsg = LicensingRes.DataLicenseError_UninstallAtIndexFailed;
					break;
				case DataLicenseError.LicenseCountFailed:
					errorMsg = LicensingRes.DataLicenseError_LicenseCountFailed;
					break;
				case DataLicenseError.ProductNameNotFound:
					errorMsg = LicensingRes.DataLicenseError_ProductNameNotFound;
					break;
				case DataLicenseError.NoLicensesInstalled:
					errorMsg = LicensingRes.DataLicenseError_NoLicensesInstalled;
					break;
				case DataLicenseError.LicenseInfoFailed:
					errorMsg = LicensingRes.DataLicenseError_LicenseInfoFailed;
					break;
				case DataLicenseError.UninstallByNameFailed:
					errorMsg = LicensingRes.DataLicenseError_UninstallByNameFailed;
					break;
				case DataLicenseError.LicenseNotFound:
					errorMsg = LicensingRes.DataLicenseError_LicenseNotFound;
					break;
				case DataLicenseError.UninstallFailedGeneric:
					errorMsg = LicensingRes.DataLicenseError_UninstallFailedGeneric;
					break;
				case DataLicenseError.NoMetaInfo:
					errorMsg = LicensingRes.DataLicenseError_NoMetaInfo;
					break;
				case DataLicenseError.LicenseReadError:
					errorMsg = LicensingRes.DataLicenseError_LicenseReadError;
					break;
				case DataLicenseError.ExportFailed:
					errorMsg = LicensingRes.DataLicenseError_ExportFailed;
					break;
			}
			DialogManager.ShowMessageBox(errorMsg, LicensingRes.DataLicenseError_ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		#endregion

		#region Data property

		/// <summary>
		/// Bound by the view, and indexed by SelectedIndex for removal and the detail dialog.
		/// </summary>
		public ReadOnlyObservableCollection<DataLicenseItem> LicenseItems { get { return _itemsRO; } }
		#endregion

		#region Properties

		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				_selectedIndex = value;
				// A negative index, meaning no selection, leaves IsEnabled as it was;
				// OnLicenseListUpdated turns it off after each refresh.
				if (_selectedIndex >= 0)
					IsEnabled = true;	// Enable Remove button. Will be disabled until selection changes
			}
		}

		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				SetProperty(ref _isEnabled, value, () => IsEnabled);
			}
		}
		#endregion

		#region Command methods

		private RelayCommand _installCmd;
		public ICommand InstallCommand
		{
			get { return _installCmd ?? (_installCmd = new RelayCommand(() => OnInstall())); }
		}
		/// <summary>
		/// Runs when the user confirms the open dialog. Setting Cancel keeps the dialog open, so an
		/// unreadable file cannot be chosen.
		/// </summary>
		public void checkLicenseFile(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string licenseFile = ((OpenFileDialog)sender).FileName;
			if (!isLicenseReadable(licenseFile))
			{
				String str = LicensingRes.DataLicenseUnreadable;
				String capt = LicensingRes.DataLicenseUnreadableTitle;
				DialogManager.ShowMessageBox(str + ":\n\n" + licenseFile, capt, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				e.Cancel = true;
			}
		}

		private bool isLicenseReadable(string file)
		{
			try
			{
				// The file counts as readable only if it can be opened for reading and a first
				// byte can be read; an IOException reports false.
				using (FileStream stream = File.Open(file, FileMode.Open, FileAccess.Read))
				{
					int dummy = stream.ReadByte();
					stream.Close();
					return true;
				}
			}
			catch (IOException)
			{
				//the file is unavailable
				return false;
			}
		}
		private async void OnInstall()
		{
			OpenFileDialog fileDlg = new OpenFileDialog();
			fileDlg.Title = LicensingRes.BrowseLicenseDlgCaption;
			fileDlg.Filter = string.Format("(*.sdlic)|*.sdlic");
			// The readability check runs before the dialog closes, so the code below only sees
			// files that passed it.
			fileDlg.FileOk += new System.ComponentModel.CancelEventHandler(checkLicenseFile);
			
			// The authorization window stored by ConfigureView is the owner, and it is null when
			// that window is not open.
			if (DialogManager.ShowFileDialog(fileDlg, SoftwareAuthorizationViewModel._window) == true)	// will be 'null' if no selection made
			{
				string licenseFile = fileDlg.FileName;
				// Installs never overwrite an existing license; an existing one is expected to
				// come back as an error callback.
				bool overWrite = false;

				try
				{
					using (ProgressorSource progSource =
					new ProgressorSource(LicensingRes.DataLicenseInstalling + "...", false))
					{
						// Stored so OnErrorMessage can hide this progress dialog while the install
						// is still running.
						_currentProgressDlg = progSource;
						await DataLicenseManager.InstallAsync(licenseFile, overWrite, progSource.Progressor);
					}
				}
				catch {}
				finally {
					// The field is cleared whether the install succeeded or threw, so later error
					// callbacks do not touch a disposed progress source.
					_currentProgressDlg = null;	// don't let the garbage collector close a progress dlg that fails to close within the scope above
				}
			}
		}
		private RelayCommand _removeCmd;
		public ICommand RemoveCommand
		{
			get { return _removeCmd ?? (_removeCmd = new RelayCommand(() => OnRemove())); }
		}

		private async void OnRemove()
		{
			int selected = SelectedIndex;
			// Nothing happens when no row is selected.
			if (selected < 0)
				return;

			var capt = LicensingRes.DataLicenseRemoveTitle;
			// Only Yes proceeds; No and Cancel both leave the license installed.
			if (DialogManager.ShowMessageBox(LicensingRes.DataLicenseRemovePrompt + "\n\n" + "\n" + 
				LicenseItems[selected].Name + "\n" +  LicenseItems[selected].Description, capt, MessageBoxButton.YesNoCancel, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				try
				{
					using (ProgressorSource progSource =
					new ProgressorSource(LicensingRes.DataLicenseUninstalling + "...", false))
					{
						_currentProgressDlg = progSource;
						// The license is removed by its list position, with no name given, so the
						// index must match the service's own order.
						await DataLicenseManager.UninstallAsync(null, selected, progSource.Progressor);
					}
				}
				catch {}
				finally {
					_currentProgressDlg = null;	// don't let the garbage collector close a progress dlg that fails to close within the scope above
				}
			}
		}

		private RelayCommand _exportCmd;
		public ICommand ExportCommand
		{
			get { return _exportCmd ?? (_exportCmd = new RelayCommand(() => OnExport())); }
		}

		private async void OnExport()
		{
			// Exports the license list to a CSV file chosen by the user.
			SaveFileDialog fileDlg = new SaveFileDialog();
			fileDlg.Title = LicensingRes.DataLicenseExportTitle;
			fileDlg.Filter = string.Format("(*.csv)|*.csv");
			
			if (DialogManager.ShowFileDialog(fileDlg, SoftwareAuthorizationViewModel._window) == true)	// will be 'null' if no selection made
			{
				string licenseFile = fileDlg.FileName;

				try
				{
					using (ProgressorSource progSource =
						new ProgressorSource(LicensingRes.DataLicenseExportProgressMsg + "...", false))
					{
						_currentProgressDlg = progSource;
						await DataLicenseManager.ExportAsync(licenseFile, progSource.Progressor);
					}
				}
				catch { _currentProgressDlg = null; return; }
				_currentProgressDlg = null;
				// The success message includes the path that was written.
				DialogManager.ShowMessageBox(string.Format(LicensingRes.DataLicenseExportSucceeded, licenseFile)
					, LicensingRes.DataLicenseExportTitle, MessageBoxButton.OK, MessageBoxImage.Question);
			}
		}

		private RelayCommand _doubleClickCmd;
		public ICommand DoubleClickCommand
		{
			get { return _doubleClickCmd ?? (_doubleClickCmd = new RelayCommand(() => OnDoubleClick())); }
		}
		private void OnDoubleClick()
		{
			int selected = SelectedIndex;
			// Opens a modal detail dialog for the selected license; this does nothing when no row
			// is selected.
			if (selected >= 0)
				DialogManager.ShowDialog(new DataLicenseInfoViewModel(LicenseItems[selected])); 
		}

		#endregion

		#region Dialog return properties

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}


		private RelayCommand _okCmd;
		public ICommand OkCmd
		{
			// The command can always execute.
			get { return _okCmd ?? (_okCmd = new RelayCommand(() => OnOk(), () => true, true)); }
		}

		private void OnOk()
		{
			// The view model unregisters before reporting acceptance, so the service stops sending
			// list and error callbacks to it.
			Unadvise();
			DialogResult = true;
		}
		#endregion

		#region Private variables

		private IDataLicenseService _service;
		/// <summary>
		/// This is the collection that OnLicenseListUpdated changes; _itemsRO wraps it for binding.
		/// </summary>
		private ObservableCollection<DataLicenseItem> _dataLicenseList = new ObservableCollection<DataLicenseItem>();
		ReadOnlyObservableCollection<DataLicenseItem> _itemsRO;
		private object _lockObj = new object();

		private bool? _dialogResult;
		private bool _isEnabled;
		/// <summary>
		/// -1 means no row is selected.
		/// </summary>
		private int _selectedIndex = -1;
		/// <summary>
		/// Non-null only while an install, remove or export is awaiting, so OnErrorMessage can hide
		/// the matching progress dialog.
		/// </summary>
		private  ProgressorSource _currentProgressDlg;

		#endregion
	}
}
