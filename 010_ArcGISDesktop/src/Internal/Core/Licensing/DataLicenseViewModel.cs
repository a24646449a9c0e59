/*
 * Drives the data license dialog. It registers with the data license service, so license list
 * updates and error codes arrive through IDataLicenseSync. Each pipe-delimited license record
 * becomes a DataLicenseItem, exposed through a read-only wrapper that other threads may update.
 * Install, remove and export run through DataLicenseManager, one step at a time, each behind its
 * own progress dialog. While an install or remove batch runs, a static flag stops list rebuilds:
 * updates are only cached, and the list is rebuilt once the batch ends. Service errors hide the
 * current progress dialog and show a message box, and OK unregisters from the service and sets
 * DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Microsoft.Win32;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Core.Licensing
{
  /// <summary>
  /// ViewModel for data license management.
  /// </summary>
  internal class DataLicenseViewModel : ViewModelBase, IDataLicenseSync
  {
    #region Private fields

    /// <summary>
    /// Cached service found on first use through DataLicenseService; read it through that property
    /// rather than directly.
    /// </summary>
    private IDataLicenseService _service;

    /// <summary>
    /// Backing list rebuilt by UpdateLicenseListUI; callers see it only through _itemsRO, so only
    /// this class can add or clear items.
    /// </summary>
    private ObservableCollection<DataLicenseItem> _dataLicenseList = new ObservableCollection<DataLicenseItem>();
    private readonly ReadOnlyObservableCollection<DataLicenseItem> _itemsRO;
    /// <summary>
    /// Lock handed to WPF with the collection, so bindings and background updates take turns
    /// accessing it.
    /// </summary>
    private object _lockObj = new object();
    /// <summary>
    /// -1 means nothing is selected; OnDoubleClick opens details only for values of zero or more.
    /// </summary>
    private int _selectedIndex = -1;
    private RelayCommand _installCmd;
    private RelayCommand _removeCmd;
    private RelayCommand _exportCmd;
    private RelayCommand _doubleClickCmd;
    private RelayCommand _okCmd;
    private bool? _dialogResult;
    private bool _isEnabled = false;
    /// <summary>
    /// Progress source of the install, remove or export step now running, or null between steps;
    /// OnErrorMessage hides its dialog before showing an error.
    /// </summary>
    private ProgressorSource _currentProgressDlg = null;
    /// <summary>
    /// File name of the license being installed during a multi-file install, or null for a single
    /// file; OnErrorMessage adds it to the already-installed message.
    /// </summary>
    private string currentLicenseName;
    #endregion Private fields
    #region Constructor

    /// <summary>
    /// Constructor.
    /// Advise to the data license service notifiers in the constructor.
    /// </summary>
    public DataLicenseViewModel()
    {
      // The flag is static, so this reset affects every instance of the view model.
      suppressLicenseListUpdate = false;
      _itemsRO = new ReadOnlyObservableCollection<DataLicenseItem>(_dataLicenseList);
      _currentProgressDlg = null;

      //This allows the collection to be updated from a non-UI thread.
      BindingOperations.EnableCollectionSynchronization(_itemsRO, _lockObj);
      // Registration comes after collection synchronization is enabled, because once advised the
      // service may call OnLicenseListUpdated from another thread.
      Advise();
    }
    /// <summary>
    /// Registers this instance only when the service implements IDesktopServiceRegisterSync;
    /// otherwise no notifications arrive and the list stays empty.
    /// </summary>
    private void Advise()
    {
      //StartWireUp
      //Invoke Advise on the data license service so that the license notifications come into this class.
      if (this.DataLicenseService is IDesktopServiceRegisterSync)
      {
        (this.DataLicenseService as IDesktopServiceRegisterSync).Advise(this);
      }
    }

    /// <summary>
    /// OnOk is the only caller, so the registration lasts until the user presses OK.
    /// </summary>
    private void Unadvise()
    {
      //StartWireDown
      //Invoke Unadvise on the data license service as this class no longer requires the notifications and so that the service does not keep it alive.
      if (this.DataLicenseService is IDesktopServiceRegisterSync)
      {
        (this.DataLicenseService as IDesktopServiceRegisterSync).Unadvise();
      }
    }


    #endregion Constructor

    #region File Dialog Validation
    /// <summary>
    /// Handler for the install dialog's FileOk event, which runs before the dialog closes. In a
    /// multiselect dialog FileName holds only the first selected file, so only that file is
    /// checked. Setting Cancel keeps the dialog open so another file can be chosen.
    /// </summary>
    public void checkLicenseFile(object sender, CancelEventArgs e)
    {
      string file = ((sender as OpenFileDialog).FileName)as string;
      if (!isLicenseReadable(file))
      {
        string _message1 = LicensingRes.DataLicenseUnreadable;
        string _message2 = LicensingRes.DataLicenseUnreadableTitle;
        DialogManager.ShowMessageBox($"{_message1}:\n\n{file}", _message2,
          MessageBoxButton.OK, MessageBoxImage.Warning);
        e.Cancel = true; //cancel file selection dialog if selected license cannot be read by desktop.
        return;
      }
      return;
    }
    /// <summary>
    /// Returns true when the file opens for reading and one byte can be read; an empty file still
    /// passes because ReadByte returns -1 there instead of throwing. An IOException, such as a
    /// missing or locked file, gives false; other exceptions, such as denied access, propagate to
    /// the dialog handler.
    /// </summary>
    private bool isLicenseReadable(string file)
    {
      try
      {
        using (FileStream stream = File.Open(file, FileMode.Open, FileAccess.Read))
        {
          stream.ReadByte();
          stream.Close();
          return true;
        }
      }
      catch (IOException)
      {
        return false;
      }
    }
    #endregion File Dialog Validation
    #region Properties
    /// <summary>
    /// Looks the service up on first read and keeps it; while the lookup returns null, every read
    /// looks it up again.
    /// </summary>
    internal IDataLicenseService DataLicenseService
    {
      get
      {
        if (_service == null)
          _service = ServiceManager.Find<IDataLicenseService>();

        return _service;
      }
    }
    /// <summary>
    /// A null, empty or whitespace field becomes the ExpiresNA text; any other value is returned
    /// unchanged.
    /// </summary>
    private string GetFieldValueGeneric(string item)
    {
      if (!string.IsNullOrWhiteSpace(item))
        return item;

      return LicensingRes.ExpiresNA;
    }
    /// <summary>
    /// Uses the license name, or the product name when the name is blank; when both are blank,
    /// ExpiresNA is returned.
    /// </summary>
    private string GetFieldValueName(string name, string productName)
    {
      string name_val = string.IsNullOrWhiteSpace(name) ? productName : name;
      if (!string.IsNullOrWhiteSpace(name_val))
        return name_val;

      return LicensingRes.ExpiresNA;
    }
    /// <summary>
    /// Takes the text before the first space, parses it with the current culture and rewrites it as
    /// MM/dd/yyyy. An exception leaves date at its last value. With no space, IndexOf gives -1,
    /// Substring throws, and the whole item is returned. For "abc def", the part "abc" fails to
    /// parse, so "abc" is returned. A null item throws at IndexOf, and the method then returns
    /// ExpiresNA.
    /// </summary>
    private string GetFieldValueCreateDate(string item)
    {
      string date = item;
      try
      {
        date = item.Substring(0, item.IndexOf(' '));
        // A leading space gives an empty substring, so the whole string is parsed instead.
        if (string.IsNullOrWhiteSpace(date))
          date = item; //readd the whole string in case the space could not be located
        date = DateTime.Parse(date, CultureInfo.CurrentCulture).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
      }
      catch (Exception ex)
      {
        string msg = ex.Message;
      }

      if (!string.IsNullOrWhiteSpace(item))
        return date;

      return LicensingRes.ExpiresNA;
    }
    /// <summary>
    /// A blank expiration means the license never expires, so the no-expiration text is used
    /// instead of ExpiresNA.
    /// </summary>
    private string GetFieldValueExpireDate(string item)
    {
      if (!string.IsNullOrWhiteSpace(item))
        return item;

      return LicensingRes.DataLicenseNoExpiration;
    }
    /// <summary>
    /// This class never adds to it; OnRemove removes the licenses listed here, while OnDoubleClick
    /// uses SelectedIndex instead.
    /// </summary>
    public ObservableCollection<DataLicenseItem> SelectedLicenses { get; } = new ObservableCollection<DataLicenseItem>();

    #endregion Properties

    // IDataLicenseSync implementation

    void IDataLicenseSync.OnLicenseListUpdated(string[] licenseList)
    {
      // The list is cached first, so an update that arrives while rebuilds are suppressed is kept;
      // the rebuild at the end of a batch uses the latest cached list.
      cachedLicenseList = licenseList;
      UpdateLicenseListUI();
    }

    /// <summary>
    /// Static, so every instance shares it; install and remove batches set it while they run.
    /// </summary>
    private static bool suppressLicenseListUpdate = false;
    private string[] cachedLicenseList;

    /// <summary>
    /// Rebuilds the whole list from cachedLicenseList unless rebuilds are suppressed; a null cache
    /// leaves the list empty. Each record must split into at least seven pipe-separated fields, or
    /// indexing throws IndexOutOfRangeException; extra fields are ignored.
    /// </summary>
    private void UpdateLicenseListUI()
    {
      if (suppressLicenseListUpdate)
        return;

      _dataLicenseList.Clear();
      if (cachedLicenseList != null)
      {
        foreach (string str in cachedLicenseList)
        {
          //public enum for license properties
          //index 0 == LIC_PROP_PRODUCTLIC_NAME
          //index 1 == LIC_PROP_PRODUCTLIC_PRODUCTNAME
          //index 2 == LIC_PROP_PRODUCTLIC_LEVEL
          //index 3 == LIC_PROP_PRODUCTLIC_CREATEDDATE
          //index 4 == LIC_PROP_PRODUCTLIC_EXPIRATIONDATE
          //index 5 == LIC_PROP_PRODUCTLIC_VENDOR
          //index 6 == LIC_PROP_PRODUCTLIC_ALLDETAILS
          string[] arLicProps = str.Split('|');
          DataLicenseItem item = new DataLicenseItem
          {
            Name = GetFieldValueName(arLicProps[0], arLicProps[1]),
            ProductName = GetFieldValueGeneric(arLicProps[1]),
            Description = GetFieldValueGeneric(arLicProps[2]),
            CreateDate = GetFieldValueCreateDate(arLicProps[3]),
            ExpireDate = GetFieldValueExpireDate(arLicProps[4]),
            Vendor = GetFieldValueGeneric(arLicProps[5]),
            Layers = GetFieldValueGeneric(arLicProps[6])
          };
          _dataLicenseList.Add(item);
        }
        // IsEnabled goes off after each rebuild; only a new SelectedIndex of zero or more turns it
        // back on.
        IsEnabled = false;
      }
    }

    /// <summary>
    /// Hides any open progress dialog first, so the error box is not left behind it. An error value
    /// the switch does not match leaves msg empty, and an empty message box is shown.
    /// </summary>
    void IDataLicenseSync.OnErrorMessage(DataLicenseError message)
    {
      string msg = "";

      if (_currentProgressDlg != null)
        _currentProgressDlg._progDlg.Hide();
      switch (message)
      {
        case DataLicenseError.ReadLicenseFailed:
          {
            msg = LicensingRes.DataLicenseError_ReadLicenseFailed;
            break;
          }
        case DataLicenseError.LicenseAlreadyInstalled:
          {
            // currentLicenseName is set only during multi-file installs, so only then does the
            // message name the file.
            msg = (currentLicenseName == null) ?
              LicensingRes.DataLicenseError_LicenseAlreadyInstalled
              : LicensingRes.DataLicenseError_OneOfLicensesAlreadyInstalled + "\n\n" + currentLicenseName;
            break;
          }
        case DataLicenseError.UninstallExistingFailed:
          {
            msg = LicensingRes.DataLicenseError_UninstallExistingFailed;
            break;
          }
        case DataLicenseError.NotAllInstalled:
          {
            msg = LicensingRes.DataLicenseError_NotAllInstalled;
            break;
          }
        case DataLicenseError.NotInstalled:
          {
            msg = LicensingRes.DataLicenseError_NotInstalled;
            break;
          }
        case DataLicenseError.InstallFailedGeneric:
          {
            msg = LicensingRes.DataLicenseError_InstallFailedGeneric;
            break;
          }
        case DataLicenseError.InstallFailedPermissions:
          {
            msg = LicensingRes.DataLicenseError_InstallFailedPermissions;
            break;
          }
        case DataLicenseError.CoCreateFailed:
          {
            msg = LicensingRes.DataLicenseError_CoCreateFailed;
            break;
          }
        case DataLicenseError.UninstallAtIndexFailed:
          {
            msg = LicensingRes.DataLicenseError_UninstallAtIndexFailed;
            break;
          }
        case DataLicenseError.LicenseCountFailed:
          {
            msg = LicensingRes.DataLicenseError_LicenseCountFailed;
            break;
          }
        case DataLicenseError.ProductNameNotFound:
          {
            msg = LicensingRes.DataLicenseError_ProductNameNotFound;
            break;
          }
        case DataLicenseError.NoLicensesInstalled:
          {
            msg = LicensingRes.DataLicenseError_NoLicensesInstalled;
            break;
          }
        case DataLicenseError.LicenseInfoFailed:
          {
            msg = LicensingRes.DataLicenseError_LicenseInfoFailed;
            break;
          }
        case DataLicenseError.UninstallByNameFailed:
          {
            msg = LicensingRes.DataLicenseError_UninstallByNameFailed;
            break;
          }
        case DataLicenseError.LicenseNotFound:
          {
            msg = LicensingRes.DataLicenseError_LicenseNotFound;
            break;
          }
        case DataLicenseError.UninstallFailedGeneric:
          {
            msg = LicensingRes.DataLicenseError_UninstallFailedGeneric;
            break;
          }
        case DataLicenseError.NoMetaInfo:
          {
            msg = LicensingRes.DataLicenseError_NoMetaInfo;
            break;
          }
        case DataLicenseError.LicenseReadError:
          {
            msg = LicensingRes.DataLicenseError_LicenseReadError;
            break;
          }
        case DataLicenseError.ExportFailed:
          {
            msg = LicensingRes.DataLicenseError_ExportFailed;
            break;
          }
      }
      DialogManager.ShowMessageBox(msg, LicensingRes.DataLicenseError_ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
    }

    public ReadOnlyObservableCollection<DataLicenseItem> LicenseItems
    {
      get
      {
        return _itemsRO;
      }
    }

    /// <summary>
    /// Setting a negative value does not turn IsEnabled off, and this property raises no change
    /// notification.
    /// </summary>
    public int SelectedIndex
    {
      get
      {
        return _selectedIndex;
      }
      set
      {
        _selectedIndex = value;
        if (_selectedIndex >= 0)
          IsEnabled = true;
      }
    }

    public bool IsEnabled
    {
      get { return _isEnabled; }
      set
      {
        SetProperty<bool>(ref _isEnabled, value, () => IsEnabled);
      }
    }

    /// <summary>
    /// The command is built once, on first read, and runs OnInstall.
    /// </summary>
    public ICommand InstallCommand
    {
      get
      {
        if (_installCmd == null)
        {
          _installCmd = new RelayCommand(() =>
          {
            OnInstall();
          }, false);
        }
        return _installCmd;
      }
    }

    /// <summary>
    /// Files are installed one after another, since each install is awaited before the next starts.
    /// The suppression flag stops notifications from rebuilding the list mid-batch.
    /// </summary>
    private async void OnInstall()
    {
      suppressLicenseListUpdate = true;

      OpenFileDialog dlg = new OpenFileDialog();
      dlg.Title = LicensingRes.BrowseLicenseDlgCaption;
      dlg.Filter = "(*.sdlic)|*.sdlic";
      // Validates the chosen file before the dialog closes.
      dlg.FileOk += checkLicenseFile;
      dlg.Multiselect = true;

      bool? ret = DialogManager.ShowFileDialog(dlg, SoftwareAuthorizationViewModel._window);
      int installedLicenseFiles = 0;
      if (ret == true)
      {
        // For a single file, no name is recorded, so an already-installed error uses the generic
        // text.
        if (dlg.FileNames != null && dlg.FileNames.Length == 1)
        {
          try
          {
            currentLicenseName = null;
            using (ProgressorSource progSource = new ProgressorSource(LicensingRes.DataLicenseInstalling + "...", false))
            {
              _currentProgressDlg = progSource;
              await DataLicenseManager.InstallAsync(dlg.FileNames[0], false, progSource.Progressor);
            }
          }
          catch { } //errors reported via IDataLicenseSync.OnErrorMessage(...)
          finally
          {
            // Cleared so a later error notification does not try to hide a progress dialog that
            // has already been disposed.
            _currentProgressDlg = null;
          }
        }
        else
        {
          // Each file gets its own progress dialog, whose format receives the 1-based position and
          // the total; for three files it receives (1, 3), (2, 3) and (3, 3).
          foreach (string str in dlg.FileNames)
          {
            try
            {
              currentLicenseName = Path.GetFileName(str);
              using (ProgressorSource progSource = new ProgressorSource(
                $"{string.Format(LicensingRes.DataLicenseMultiInstalling, installedLicenseFiles + 1, dlg.FileNames.Length)}...", false))
              {
                _currentProgressDlg = progSource;
                await DataLicenseManager.InstallAsync(str, false, progSource.Progressor);
              }
            }
            catch { } //errors reported via IDataLicenseSync.OnErrorMessage(...)
            finally
            {
              _currentProgressDlg = null;
            }
            // Incremented after the try, so a failed install still advances the position.
            installedLicenseFiles++;
          }
        }

        // Rebuilds once, from the list cached by the last notification.
        suppressLicenseListUpdate = false;
        UpdateLicenseListUI();
      }
    }

    public ICommand RemoveCommand
    {
      get
      {
        if (_removeCmd == null)
        {
          _removeCmd = new RelayCommand(() =>
          {
            OnRemove();
          }, false);
        }
        return _removeCmd;
      }
    }

    /// <summary>
    /// Asks for confirmation, then uninstalls each selected license by product name, one at a time,
    /// suppressing rebuilds until all are done.
    /// </summary>
    private async void OnRemove()
    {
      suppressLicenseListUpdate = true;

      int removalCount = 0;
      string title = LicensingRes.DataLicenseRemoveTitle;
      string message = String.Empty;
      if (SelectedLicenses == null || SelectedLicenses.Count <= 0)
        return;
      // A single license is named in the prompt; several are given only as a count.
      if (SelectedLicenses.Count == 1)
      {
        message = LicensingRes.DataLicenseRemovePrompt;
        message += "\n\n";
        message += $"\n{SelectedLicenses[0].Name}";
      }
      else
      {
        message = String.Format(LicensingRes.DataLicenseMultiRemovePrompt, SelectedLicenses.Count);
      }

      if (DialogManager.ShowMessageBox(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
      {
        // Product names are copied first because the awaits below let the selection change, and
        // changing an ObservableCollection while enumerating it throws InvalidOperationException.
        List<string> productNames = new List<string>();
        foreach (DataLicenseItem item in SelectedLicenses)
          productNames.Add(item.ProductName);
        foreach (string productName in productNames)
        {
          try
          {
            // A single product uses the plain uninstalling text; several pass the 1-based position
            // and total to the multi-uninstall format.
            using (ProgressorSource progSource = new ProgressorSource(
              $"{((productNames.Count == 1) ? LicensingRes.DataLicenseUninstalling : string.Format(LicensingRes.DataLicenseMultiUninstalling, removalCount + 1, productNames.Count)) }...", false))
            {
              _currentProgressDlg = progSource;
              await DataLicenseManager.UninstallAsync(productName, -1, progSource.Progressor);
            }
          }
          catch { } //errors reported via IDataLicenseSync.OnErrorMessage(...)
          finally
          {
            _currentProgressDlg = null;
          }
          // Incremented whether or not the uninstall succeeded.
          removalCount++;
        }
        suppressLicenseListUpdate = false;
        UpdateLicenseListUI();
      }
    }

    public ICommand ExportCommand
    {
      get
      {
        if (_exportCmd == null)
        {
          _exportCmd = new RelayCommand(() =>
          {
            OnExport();
          }, false);
        }
        return _exportCmd;
      }
    }

    /// <summary>
    /// Exports through DataLicenseManager.ExportAsync to the chosen .csv path; the success box
    /// appears only when the export completes without throwing.
    /// </summary>
    private async void OnExport()
    {
      SaveFileDialog dlg = new SaveFileDialog();
      dlg.Title = LicensingRes.DataLicenseExportTitle;
      dlg.Filter = "(*.csv)|*.csv";
      bool? ret = DialogManager.ShowFileDialog(dlg, SoftwareAuthorizationViewModel._window);
      if (ret == true)
      {
        var licenseFile = dlg.FileName;
        try
        {
          using (ProgressorSource progSource = new ProgressorSource(LicensingRes.DataLicenseExportProgressMsg + "...", false))
          {
            _currentProgressDlg = progSource;
            await DataLicenseManager.ExportAsync(licenseFile, progSource.Progressor);
          }
        }
        catch
        {
          _currentProgressDlg = null;
          return;//errors reported via IDataLicenseSync.OnErrorMessage(...)
        }

        _currentProgressDlg = null;
        DialogManager.ShowMessageBox(
          String.Format(LicensingRes.DataLicenseExportSucceeded, licenseFile),
          LicensingRes.DataLicenseExportTitle,
          MessageBoxButton.OK, MessageBoxImage.Question);
      }
    }

    public ICommand DoubleClickCommand
    {
      get
      {
        if (_doubleClickCmd == null)
        {
          _doubleClickCmd = new RelayCommand(() =>
          {
            OnDoubleClick();
          }, false);
        }
        return _doubleClickCmd;
      }
    }

    /// <summary>
    /// Opens a modal details view for the item at SelectedIndex; the index must lie within
    /// LicenseItems, or the indexer throws.
    /// </summary>
    private void OnDoubleClick()
    {
      int selectedIndex = this.SelectedIndex;
      if (selectedIndex >= 0)
      {
        DataLicenseInfoViewModel detailsVM = new DataLicenseInfoViewModel(LicenseItems[selectedIndex]);
        DialogManager.ShowDialog(detailsVM);
      }
    }

    public bool? DialogResult
    {
      get
      {
        return _dialogResult;
      }
      set
      {
        SetProperty<bool?>(ref _dialogResult, value, () => DialogResult);
      }
    }

    /// <summary>
    /// Its can-execute check always returns true, so OK is never disabled.
    /// </summary>
    public ICommand OkCmd
    {
      get
      {
        if (_okCmd == null)
        {
          _okCmd = new RelayCommand(() =>
          {
            OnOk();
          }, () =>
          {
            return true;
          }, true);
        }
        return _okCmd;
      }
    }

    /// <summary>
    /// Unregisters before setting DialogResult, so no further service notifications reach this
    /// instance.
    /// </summary>
    private void OnOk()
    {
      Unadvise();
      this.DialogResult = true;
    }

  }
}
