/*
 * Backs the license configuration dialog: it reads the current authorization state, lets the user
 * pick single use, named user, offline or concurrent licensing, and applies the choice when OK is
 * pressed. The constructor starts RefreshAsync, which queries LicenseManager.LicensingService on a
 * worker thread, resolves _licenseType and _licenseLevel, and then picks the view shown through
 * ViewContent. OnOK checks the core license, compares the edited values against the snapshot taken
 * on the first refresh, asks for a restart when anything changed, and hands off to OnOKNamedUser,
 * OnOKConcurrent or OnOKSingle. OnCancel puts back the original license managers. The backup
 * manager list and the extension list are shared with bindings and are changed under _lm.Lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Core.Licensing.Configuration;
using ProApp = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using AuthorizationInfo = ArcGIS.Desktop.Core.Licensing.Configuration.AuthorizationInfo;

// ReSharper disable InconsistentNaming
// ReSharper disable CommentTypo
namespace ArcGIS.Desktop.Internal.Core.Licensing.Configuration
{
  /// <summary>
  /// View model handed to each license view (Repair, ConcurrentUse, NamedUser, SingleUse, Offline)
  /// as its data context source; it owns the dialog window reference so it can show owned message
  /// boxes and close itself.
  /// </summary>
  internal class ConfigureViewModel : ViewModelBase
  {
    /// <summary>
    /// Registers bound collections for synchronization with _lm.Lock, so the same lock guards edits
    /// made by this class and reads made by bindings.
    /// </summary>
    private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

    //Store orignal state of the caller
    private AuthorizationInfo _authorizationInfo;
    /// <summary>
    /// Type the license-type picker shows. RefreshAsync writes this field directly, not through
    /// SelectedLicenseType, so a refresh does not trigger another refresh.
    /// </summary>
    private LicenseType _selectedLicenseType;
    /// <summary>
    /// Snapshot of the resolved type from the first RefreshAsync (init true); OnOK compares against
    /// it to decide whether the type changed, and OnCancel uses it to decide whether to end the
    /// extension manager.
    /// </summary>
    private LicenseType _currentLicenseType;
    /// <summary>
    /// Snapshot of the level from the first RefreshAsync; used only for change detection in OnOK.
    /// </summary>
    private LicenseLevel _currentLicenseLevel;
    /// <summary>
    /// Owner for message boxes and the machine IDs dialog; closed by OnOK and OnCancel.
    /// </summary>
    private Window _window;

    /// <summary>
    /// Number of backup manager rows the UI can hold; with 4, PopulateBackupLMFields shows three
    /// single entries plus one row holding everything left over, and CanAddBackup stops at four
    /// rows.
    /// </summary>
    private static int _maxBackupLMEntries = 4;

    /// <summary>
    /// Plain data holder with a name, an authorized flag and a date; no logic.
    /// </summary>
    internal class LicenseEntry
    {
      public string Name { get; set; }

      public bool IsAuthorized { get; set; }

      public DateTime Date { get; set; }
    }

    /// <summary>
    /// Entry of the LicensingTypes list that the license-type picker binds to; LicenseType is the
    /// value written to SelectedLicenseType when the entry is picked.
    /// </summary>
    internal class LicensingType
    {
      public string Name { get; set; }
      public LicenseType LicenseType { get; set; }
      /// <summary>
      /// Every entry built in LicensingTypes sets this to true.
      /// </summary>
      public bool IsSelectable { get; set; }
    }

    #region Construction

    /// <summary>
    /// Creates the view model of the license configuration dialog
    /// </summary>
    /// <param name="window"></param>
    /// <param name="errorCode"></param>
    /// <param name="authorizationInfo"></param>
    /// <param name="showESLFOption"></param>
    /// <param name="isFromStartup"></param>
    public ConfigureViewModel(Window window, LicenseManager.LicensingErrorCodes errorCode, AuthorizationInfo authorizationInfo, bool showESLFOption = false, bool isFromStartup = false)
    {
      // The field is written directly so no notifications or cursor change happen before the view
      // binds; the dialog starts busy and RefreshAsync clears it when it finishes.
      _isBusy = true;
      _errorCode = errorCode;
      _isFromStartup = isFromStartup;

      _window = window;

      // Object shared with the caller; the OK handlers record the chosen authorization option,
      // file path and password in it.
      _authorizationInfo = authorizationInfo;

      ShowESLFOption = showESLFOption;
      _isOKEnbled = true;
      IsPasswordProtectedESLFSelected = false;

      // NOT_AUTHORIZED is not UNINITIALIZED, so the first refresh does not query the attempted
      // authorization mode; it takes this value as the license type and ends in
      // EstablishNamedUser. With the ESLF option the type is OFFLINE.
      LicenseType licenseType = LicenseType.NOT_AUTHORIZED;
      if (ShowESLFOption)
        licenseType = LicenseType.OFFLINE;

      _licenseMgr = CoreModule.GetLicenseManager();
      // The portal address at open time is kept twice: origLicensePortalURL stays fixed for
      // restart detection in OnOK, and currentLicensePortalURL is moved forward by OnOKNamedUser
      // to decide which portals to sign out of.
      currentLicensePortalURL = _licenseMgr.GetAuthorizationPortal();
      origLicensePortalURL = currentLicensePortalURL;

      _backupLMItems = new ObservableCollection<BackupLMItemViewModel>();
      // _lm is created by its field initializer, which runs before this constructor body, so
      // _lm.Lock is available here even though the field is declared near the end of the class.
      _collectionBindingHelper.EnableCollectionSynchronization(_backupLMItems, _lm.Lock);

      // These flags drive IsRunningAsElraVo and the product-specific branches in LicensingTypes
      // and CheckCoreLicense; the fields are set directly, so no change notifications are raised
      // here.
      _isRunningAsDrone2Map = ProApp.IsRunningAsProProductType(ProProductType.Drone2Map);
      _isRunningAsArcGISSure = ProApp.IsRunningAsProProductType(ProProductType.ArcGISSure);
      _isRunningAsArcGISAllSource = ProApp.IsRunningAsProProductType(ProProductType.ArcGISAllSource);

      // A constructor cannot await, so the first refresh is started through Util.NonAwaitCall with
      // init true, which makes it record the snapshot used for change detection.
      Util.NonAwaitCall(() => RefreshAsync(licenseType, true));
    }

    #endregion Constructions

    #region Data
    /// <summary>
    /// Refresh the dlg with the license information
    /// </summary>
    /// <param name="licenseType"></param>
    private async Task RefreshAsync(LicenseType licenseType, bool init = false)
    {
      // Reloads everything the dialog shows for the given type. The blocking service calls run
      // inside Task.Run; a return inside that lambda ends only the lambda, so the switch and
      // notifications after the await still run.
      string primaryLM = String.Empty;
      string backupLM = String.Empty;
      string currentLM = String.Empty;
      bool isLicenseServiceInstalled = false;
      bool borrowedState = false;
      int error = 0;

      IsBusy = true;

      // Locks, type resolution, level lookup, license manager verification and the extension list
      // load all happen on this worker thread, in this order, because each later step reads the
      // type and level set by the earlier ones.
      await Task.Run(() =>
      {
        CanEditLicSettings = !(LicenseManager.LicensingService.LicenseSettingsOverriden());
        LockAllLicSettings = LicenseManager.LicensingService.LockAllLicensingSettings();

        //identified other active instances, check if emu needs to be deactivated.
        if (_licenseType == LicenseType.CONCURRENT)
          LicenseManager.LicensingService.ExtensionManager_Init();

        // The message shows the strictest state: a full lock wins over an override, and an
        // override wins over the normal prompt.
        if (LockAllLicSettings)
          LicenseConfigMsg = LicensingRes.LicenseConfigLockedMultiInstance;
        else if (CanEditLicSettings)
          LicenseConfigMsg = LicensingRes.SelectAuthorizationType;
        else //license Settings are locked, ability to edit overidden
        {
          LicenseConfigMsg = LicensingRes.LicenseConfigLocked;
        }
        // A full lock also forces CanEditLicSettings to false even when settings were not
        // overridden, and disables the concurrent extension grid and portal settings.
        if (LockAllLicSettings)
        {
          CanEditLicSettings = false;
          IsCUExtensionGridEnabled = false;
          IsPortalConfigEnabled = false;
        }

        // UNINITIALIZED asks the service which mode was last attempted and maps its code through
        // ConvertLicenseType, for example 4 becomes CONCURRENT; any other argument is taken as the
        // type directly.
        if (licenseType == LicenseType.UNINITIALIZED)
        {
          int auth = LicenseManager.LicensingService.AuthConfiguration_GetAttemptedAuthorizationMode();
          _licenseType = ConvertLicenseType(auth);
        }
        else
          _licenseType = licenseType;

        if (_licenseType == LicenseType.CONCURRENT)
        {
          var mgr = CoreModule.GetLicenseManager();
          // This return leaves only the worker lambda; the rest of the lambda is skipped but the
          // code after the await still runs.
          if (mgr == null)
            return; //should never happen
          var borrowedLevel = mgr.GetCUBorrowedLevel();
          // A nonzero borrowed level means a license is borrowed, and that level then becomes the
          // current level instead of the configured core level.
          borrowedState = (borrowedLevel != 0);
          _licenseLevel = borrowedState ? (LicenseLevel)borrowedLevel : (LicenseLevel)LicenseManager.LicensingService.AuthConfiguration_GetCoreLevel();
          // While borrowed, the extension grid, manager fields and level selector are all
          // disabled.
          if (borrowedState)
          {
            IsCUExtensionGridEnabled = false;
            IsCULicenseManagerEnabled = false;
            IsCULicenseLevelEnabled = false;
          }
        }
        else if (_licenseType == LicenseType.SINGLE)
        {
          // For single use, the level already in the LicenseLevel property is kept only if the
          // service reports it available; otherwise, or when no level is set yet, the configured
          // single use core level is used.
          if (LicenseLevel != LicenseLevel.Invalid)
          {
            string expiration;
            int isSingleAvailable = LicenseManager.LicensingService.AuthConfiguration_CheckFeatureAvailabilitySingleUse((int)LicenseLevel, out expiration);
            if (isSingleAvailable == (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
              _licenseLevel = LicenseLevel;
            else
              _licenseLevel = (LicenseLevel)LicenseManager.LicensingService.AuthConfiguration_GetCoreLevelSingleUse();
          }
          else
            _licenseLevel = (LicenseLevel)LicenseManager.LicensingService.AuthConfiguration_GetCoreLevelSingleUse();
        }
        else if (_licenseType == LicenseType.UNINITIALIZED)
          _licenseType = LicenseType.NAMED_USER;

        // Single use checks whether the license service is installed and whether the local
        // authorization needs repair; NeedRepair decides between the repair view and the normal
        // single use view.
        if (_licenseType == LicenseType.SINGLE)
        {
          isLicenseServiceInstalled = LicenseManager.LicensingService.IsLicenseServiceInstalled();
          CheckRepair();
        }

        if (_licenseType == LicenseType.CONCURRENT)
        {
          // The service returns the primary manager and the backup managers as one
          // semicolon-separated string; both are kept as originals for change detection and for
          // OnCancel.
          int PrimaryMgrIndex = LicenseManager.LicensingService.AuthConfiguration_GetLM(out primaryLM, out backupLM);

          _origPrimaryManager = primaryLM;
          _origBackupManger = backupLM;

          _primaryManager = primaryLM;

          // Splits the backup string into the editable rows of BackupLMItems.
          PopulateBackupLMFields(backupLM);

          currentLM = primaryLM;
          // While borrowed no manager is contacted; error stays 0 and currentLM stays the primary.
          if (!borrowedState)
          {
            // The primary is verified first; if it fails, the whole backup string is verified; if
            // that also fails or there is no backup, currentLM becomes empty and the extension
            // list is loaded without a manager.
            error = LicenseManager.LicensingService.AuthConfiguration_VerifyLM(currentLM);

            // Get an available lm if primary is not available.
            if (error != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
            {
              if (!String.IsNullOrEmpty(backupLM))
              {
                currentLM = backupLM;
                error = LicenseManager.LicensingService.AuthConfiguration_VerifyLM(currentLM);

                // Clear auth string if none is available
                if (error != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
                  currentLM = "";
              }
              else
                currentLM = "";
            }
          }

          // Concurrent use also checks for repair; a positive result swaps ConcurrentUse for the
          // repair view.
          CheckRepair();
        }
        if (ShowESLFOption)
        {
          // With the ESLF option the server is set to Local and the extension list is not loaded;
          // the return ends only the worker lambda.
          LicenseServer = LicenseServer.Local;
          return;
        }

        // A single use authorization that needs repair skips the extension load.
        if (_licenseType == LicenseType.CONCURRENT || (_licenseType == LicenseType.SINGLE && !_needRepair))
        {
          _lm.GetExtensionItemsWithCoreProduct(_licenseType, (int)_licenseLevel, currentLM, false, borrowedState);
        }

        // Clears pending extension changes once the list has been reloaded from the concurrent
        // manager.
        if (_licenseType == LicenseType.CONCURRENT)
          _lm._modifiedExtensionLicense.Clear();
      });

      // Only the first refresh records the snapshot; later refreshes started by type switches or
      // repairs keep the values the dialog opened with.
      if (init)
      {
        _currentLicenseLevel = _licenseLevel;
        _currentLicenseType = _licenseType;
        _lm._modifiedExtensionLicense.Clear();
      }

      switch (_licenseType)
      {
        case LicenseType.CONCURRENT:
          // With update true and commit false, OnOKConcurrent reuses the verify code from above,
          // reloads the extension list and writes nothing except a changed manager or backup list.
          // A failed verify shows the manager error and clears CanRefresh.
          await OnOKConcurrent(true /*this also updates ext list since it shouldnt be modified*/, false, error);
          break;
        case LicenseType.NAMED_USER:
          EstablishNamedUser();
          break;
        case LicenseType.SINGLE:
          // Without the license service the single use content is disabled, and an error code
          // passed by the caller is turned into a visible failure message.
          if (!isLicenseServiceInstalled)
            IsContentEnabled = false;
          SetErrorMessage();
          if (_errorCode != LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
            IsErrorVisble = true;
          break;
        case LicenseType.NOT_AUTHORIZED:
          EstablishNamedUser();
          break;
        default:
          break;
      }

      //now create the view
      IsBusy = false;
      // Set on the field to avoid the SelectedLicenseType setter, which would call
      // UpdateLicenseType and start another refresh; the notifications then let the picker and the
      // view catch up.
      _selectedLicenseType = _licenseType;
      NotifyPropertyChanged("SelectedLicenseType");
      NotifyPropertyChanged("ViewContent");
      NotifyPropertyChanged("PrimaryManager");
      NotifyPropertyChanged("BackupManager");
      NotifyPropertyChanged("LicenseLevel");
      // Re-marks which extensions are disabled for the resolved level.
      UpdateExtensionIsDisabled();
    }

    /// <summary>
    /// Adds the first three entries one row each and joins everything left into one final row,
    /// stripping one leading '@' from each row. Example with "a;;b;c": Take(3) yields "a", "" and
    /// "b", so rows "a" and "b" are added, the empty entry still counts toward the three, and the
    /// remainder "c" becomes a third row. Rows are added to what BackupLMItems already holds.
    /// </summary>
    private void PopulateBackupLMFields(string backupLM)
    {
      if (!string.IsNullOrWhiteSpace(backupLM))
      {
        List<string> backupLMItemsList = backupLM.Split(';').ToList();

        // The collection is bound with _lm.Lock as its synchronization lock, so edits are made
        // under the same lock.
        lock (_lm.Lock)
        {
          // Populate BackupLMItems with upto _maxBackupLMEntries - 1. The last entry will be the remaining backup entries joined together, and displayed via BackupLMFinalItem.
          foreach (string item in backupLMItemsList.Take(_maxBackupLMEntries - 1))
          {
            if (!string.IsNullOrWhiteSpace(item))
            {
              if (item[0] == '@')
                _backupLMItems.Add(new BackupLMItemViewModel(item.Substring(1)));
              else
                _backupLMItems.Add(new BackupLMItemViewModel(item));
            }
          }

          // Remove the added upto _maxBackupLMEntries - 1, then display the remaining via BackupLMFinalItem.
          if (backupLMItemsList.Count > _maxBackupLMEntries - 1)
          {
            // Removes the first three entries, skipped empty ones included, so only the tail is
            // joined.
            backupLMItemsList.RemoveRange(0, _maxBackupLMEntries - 1);
            string remainingBackupLMString = string.Join(";", backupLMItemsList);
            // Only the first character of the joined tail is checked, so '@' signs inside the tail
            // stay in that row.
            if (remainingBackupLMString[0] == '@')
              _backupLMItems.Add(new BackupLMItemViewModel(remainingBackupLMString.Substring(1)));
            else
              _backupLMItems.Add(new BackupLMItemViewModel(remainingBackupLMString));
          }
        }
      }
      // CanAddBackup depends on the row count, so it is raised together with the collection.
      NotifyPropertyChanged("BackupLMItems");
      NotifyPropertyChanged("CanAddBackup");
    }

    private string ConcatenatedBackupLM()
    {
      List<string> concatBackupLMList = new List<string>();

      foreach (var item in _backupLMItems)
      {
        if (!string.IsNullOrWhiteSpace(item.LM))
        {
          if (item.LM.Contains('@'))
            concatBackupLMList.Add(item.LM);
          else
            concatBackupLMList.Add("@" + item.LM);
        }
      }

      return string.Join(";", concatBackupLMList);
    }

    /// <summary>
    /// Maps the error code the dialog was opened with to a failure text; codes not listed leave
    /// LicenseFailureMsg unchanged.
    /// </summary>
    private void SetErrorMessage()
    {
      switch (_errorCode)
      {
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_NOT_SIGNED_IN:
          LicenseFailureMsg = LicensingRes.LicenseFailureMsgUserNotSignedIn;
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_UNAUTHORIZED_USER_SIGNED_IN:
          LicenseFailureMsg = LicensingRes.LicenseFailureMsgUnauthorizedUserSignedIn;
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_ESLF_INVALID_HASH:
          LicenseFailureMsg = LicensingRes.LicenseFailureMsgInvalidHash;
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_ESLF_FILE_EXPIRED:
          LicenseFailureMsg = LicensingRes.LicenseFailureMsgExpiredFile;
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_ESLF_INVALID_PASSWD:
          LicenseFailureMsg = LicensingRes.LicenseFailureMsgInvalidESLFPassword;
          break;
        // All four host-match failures share one message.
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_ESLF_NO_MATCH_MAC_ADDRESS:
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_ESLF_NO_MATCH_HOST_NAME:
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_ESLF_NO_MATCH_IP_ADDRESS:
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_ESLF_NO_MATCH_UMN:
          LicenseFailureMsg = LicensingRes.LicenseFailureMsgNoMatchMACAddress;
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_ESLF_NO_MATCH_DOMAIN:
          LicenseFailureMsg = LicensingRes.LicenseFailureMsgNoMatchDomain;
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_AUTHORIZE_ESLF:
          LicenseFailureMsg = LicensingRes.LicenseFailureMsgAuthorizeESLF;
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_REAUTHORIZE_ESLF:
          LicenseFailureMsg = LicensingRes.LicenseFailureMsgReAuthorizeESLF;
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_FEATURE_DOES_NOT_EXISTS:
          LicenseFailureMsg = "Requested license type is not available. Select a differenct license type.";
          break;
      }
    }
    #endregion

    #region Current Authorization

    /// <summary>
    /// Each view and contextual menu can use this command and binding to
    /// control the license extensions displayed.
    /// </summary>
    public ObservableCollection<LicenseItem> EsriExtensionItems
    {
      // The list is taken from _lm on first access and the same collection is returned afterwards,
      // so changes made by _lm show up in the grid.
      get
      {
        if (_extensionItems == null)
        {
          _extensionItems = _lm.ExtensionItems;
        }

        // Synchronization is registered on every read, so the collection is covered even if it is
        // first bound before a refresh.
        _collectionBindingHelper.EnableCollectionSynchronization(_extensionItems, _lm.Lock);

        return _extensionItems;
      }
    }
    #endregion

    #region Concurrent
    /// <summary>
    /// Builds a new list on every read. With the ESLF option only the offline entry is offered;
    /// otherwise single use is offered, plus named user unless running as ArcGISSure. CONCURRENT is
    /// never added here.
    /// </summary>
    public List<LicensingType> LicensingTypes
    {
      get
      {
        var licenseTypeList = new List<LicensingType>();

        //if ESLF only offline but check against other licensing options
        if (ShowESLFOption)
        {
          // Entries are added before IsSelectable is set; the list holds references, so the later
          // assignment still takes effect.
          var licenseType = new LicensingType();
          licenseType.Name = LicensingRes.OfflineAuthorization;
          licenseType.LicenseType = LicenseType.OFFLINE;
          licenseTypeList.Add(licenseType);
          licenseType.IsSelectable = true;
        }
        else
        {
          var licenseType = new LicensingType();
          licenseType.Name = LicensingRes.SingleUseLicense;
          licenseType.LicenseType = LicenseType.SINGLE;
          licenseTypeList.Add(licenseType);
          licenseType.IsSelectable = true;

          if (!_isRunningAsArcGISSure)
          {
            var licenseType2 = new LicensingType();
            licenseType2.Name = LicensingRes.NamedUserLicense;
            licenseType2.LicenseType = LicenseType.NAMED_USER;
            licenseTypeList.Add(licenseType2);
            licenseType2.IsSelectable = true;
          }
        }

        return licenseTypeList;
      }
    }

    /// <summary>
    /// Changing the type resets repair state, switches the view and starts a refresh for the new
    /// type.
    /// </summary>
    public LicenseType SelectedLicenseType
    {
      get { return _selectedLicenseType; }
      set
      {
        // Returning on an equal value stops a binding write-back from restarting the refresh.
        if (_selectedLicenseType == value)
          return;

        // NeedRepair is cleared before ViewContent is raised so the new type does not open on the
        // repair view left by the old one; the refresh sets it again if needed.
        NeedRepair = false;
        SetProperty(ref _selectedLicenseType, value, () => SelectedLicenseType);
        NotifyPropertyChanged("ViewContent");
        // Starts the refresh; the flags below are reset right away, before that refresh ends.
        UpdateLicenseType();

        IsContentEnabled = true;
        IsOKEnabled = true;
        IsErrorVisble = false;
      }
    }

    /// <summary>
    /// Single use is tied to the same test as IsRunningAsElraVo.
    /// </summary>
    public bool RunningApplicationSupportSingleUse
    {
      get { return IsRunningAsElraVo; }
    }

    /// <summary>
    /// True only when none of the three product checks made in the constructor matched.
    /// </summary>
    public bool IsRunningAsElraVo
    {
      get { return !_isRunningAsArcGISSure && !_isRunningAsDrone2Map && !_isRunningAsArcGISAllSource; }
    }

    private bool _isRunningAsArcGISSure;
    /// <summary>
    /// Each product setter raises the two derived properties because both are computed from these
    /// flags.
    /// </summary>
    public bool IsRunningAsArcGISSure
    {
      get { return _isRunningAsArcGISSure; }
      set
      {
        SetProperty(ref _isRunningAsArcGISSure, value, () => IsRunningAsArcGISSure);
        NotifyPropertyChanged("RunningApplicationSupportSingleUse");
        NotifyPropertyChanged("IsRunningAsElraVo");
      }
    }

    private bool _isRunningAsDrone2Map;
    public bool IsRunningAsDrone2Map
    {
      get { return _isRunningAsDrone2Map; }
      set
      {
        SetProperty(ref _isRunningAsDrone2Map, value, () => IsRunningAsDrone2Map);
        NotifyPropertyChanged("RunningApplicationSupportSingleUse");
        NotifyPropertyChanged("IsRunningAsElraVo");
      }
    }

    private bool _isRunningAsArcGISAllSource;
    public bool IsRunningAsArcGISAllSource
    {
      get { return _isRunningAsArcGISAllSource; }
      set
      {
        SetProperty(ref _isRunningAsArcGISAllSource, value, () => IsRunningAsArcGISAllSource);
        NotifyPropertyChanged("RunningApplicationSupportSingleUse");
        NotifyPropertyChanged("IsRunningAsElraVo");
      }
    }

    /// <summary>
    /// Set in OnOK by comparing _licenseType with the snapshot; OnOKConcurrent writes the type only
    /// when this is true and commit is true.
    /// </summary>
    private bool _hasLicenseTypeChanged = false;

    /// <summary>
    /// Disabled by RefreshAsync when the single use license service is missing; re-enabled on every
    /// type switch.
    /// </summary>
    public bool IsContentEnabled
    {
      get { return _isContentEnabled; }
      set
      {
        SetProperty(ref _isContentEnabled, value, () => IsContentEnabled);
      }
    }

    private string _primaryManager;
    /// <summary>
    /// Editing the primary manager marks the manager as changed once it differs from the original;
    /// that flag stays set even if the text is later put back.
    /// </summary>
    public string PrimaryManager
    {
      get { return _primaryManager; }
      set
      {
        // string.Compare is ordinal-sensitive to case here, so a value differing only in case
        // counts as a change.
        if (string.Compare(value, _origPrimaryManager) != 0)
        {
          _hasLicenseManagerChanged = true;
          // Refresh is offered only for a non-empty new manager.
          if (!string.IsNullOrEmpty(value))
            CanRefresh = true;
          else
            CanRefresh = false;
        }
        SetProperty(ref _primaryManager, value, () => PrimaryManager);
        // A new value clears the invalid state from the last failed check.
        IsLicenseManagerValid = true;
      }
    }

    /// <summary>
    /// With four rows the add button is disabled; AddBackupLM applies the same limit.
    /// </summary>
    public bool CanAddBackup
    {
      get { return _backupLMItems.Count < _maxBackupLMEntries; }
    }

    /// <summary>
    /// Always recomputed from the rows, so it holds the current edits and not the string loaded
    /// from the service.
    /// </summary>
    public string BackupManager
    {
      get { return ConcatenatedBackupLM(); }
    }

    private ObservableCollection<BackupLMItemViewModel> _backupLMItems;
    /// <summary>
    /// Created lazily only if the constructor has not already made it.
    /// </summary>
    public ObservableCollection<BackupLMItemViewModel> BackupLMItems
    {
      get
      {
        if (_backupLMItems == null)
        {
          _backupLMItems = new ObservableCollection<BackupLMItemViewModel>();
        }

        return _backupLMItems;
      }
      set
      {
        SetProperty(ref _backupLMItems, value, () => BackupLMItems);
      }
    }

    /// <summary>
    /// Set by CheckRepair and cleared on type switches; ViewContent shows the repair view while it
    /// is true for single or concurrent use.
    /// </summary>
    private bool _needRepair;
    public bool NeedRepair
    {
      get { return _needRepair; }
      set
      {
        SetProperty(ref _needRepair, value, () => NeedRepair);
      }
    }
    /// <summary>
    /// Starts a refresh for the picked type without waiting for it. Offline is not refreshed here.
    /// </summary>
    private void UpdateLicenseType()
    {
      switch (_selectedLicenseType)
      {
        case LicenseType.CONCURRENT:
          Util.NonAwaitCall(() => RefreshAsync(LicenseType.CONCURRENT));
          break;
        case LicenseType.NAMED_USER:
          Util.NonAwaitCall(() => RefreshAsync(LicenseType.NAMED_USER));
          EstablishNamedUser(isSwitching: true);
          break;
        case LicenseType.SINGLE:
          Util.NonAwaitCall(() => RefreshAsync(LicenseType.SINGLE));
          break;
      }
      // For any type but concurrent, the extension manager is ended right after the refresh is
      // started, not after it completes.
      if (_selectedLicenseType != LicenseType.CONCURRENT)
        LicenseManager.LicensingService.ExtensionManager_End();
    }

    /// <summary>
    /// async void, so callers go on before the portal check ends. The address is treated as a
    /// portal only when it is not blank and the sign-on reports a portal; otherwise it goes to the
    /// ArcGIS Online field with the Online server.
    /// </summary>
    private async void EstablishNamedUser(bool isSwitching = false)
    {
      //check if license url is a portal or AGOL
      string licenseURL = await _licenseMgr.GetAuthorizationPortalAsync(ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
      // The sign-on object comes from the core module through its internal interface.
      var signOn = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
      bool isPortal = false;
      if (!string.IsNullOrWhiteSpace(licenseURL))
      {
        isPortal = await signOn.IsPortalAsync(licenseURL);
      }
      if (isPortal)
      {
        AuthorizationPortalURL = licenseURL;
        LicenseServer = LicenseServer.Portal;
      }
      else
      {
        AuthorizationAGOLURL = licenseURL;
        LicenseServer = LicenseServer.Online;
      }

      // Leaves the Online field filled with the default ArcGIS Online address so OK is not blocked
      // by a blank URL when Online is chosen.
      if (String.IsNullOrWhiteSpace(AuthorizationAGOLURL))
        AuthorizationAGOLURL = "https://www.arcgis.com";
    }

    /// <summary>
    /// Verify that a portal is available.
    /// </summary>
    /// <param name="portal">the input url</param>
    /// <returns></returns>
    private async Task<bool> CheckIsPortalAvailable(string portal)
    {
      // A blank URL is tested as the default ArcGIS Online address, and any exception from the
      // sign-on call counts as unavailable.
      try
      {
        string portalUrl = portal;
        var signOn = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
        if (String.IsNullOrWhiteSpace(portal))
          portalUrl = "https://www.arcgis.com";
        return (await signOn.IsPortalAvailableAsync(portalUrl));
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Worker-thread wrapper for CheckRepair that keeps the busy cursor up while the service is
    /// queried.
    /// </summary>
    private async Task CheckRepairAsync()
    {
      IsBusy = true;
      await Task.Run(() => { CheckRepair(); });
      IsBusy = false;
    }

    /// <summary>
    /// Argument string the service returned for the authorization tool; OnRepair passes it to the
    /// tool as its command line.
    /// </summary>
    private string _repairArg;

    /// <summary>
    /// REPAIR_MORE turns repair on and keeps the argument; REPAIR_ENOUGH turns it off; any other
    /// code leaves NeedRepair and the stored argument unchanged.
    /// </summary>
    private void CheckRepair()
    {
      string arg = "";

      int enough = LicenseManager.LicensingService.CheckRepair(out arg);

      if (enough == (int)LicenseManager.LicensingRepairCodes.LICENSE_CODE_REPAIR_MORE)
      {
        NeedRepair = true;
        _repairArg = arg;
      }
      else if (enough == (int)LicenseManager.LicensingRepairCodes.LICENSE_CODE_REPAIR_ENOUGH)
        NeedRepair = false;
    }

    /// <summary>
    /// One repair view is shared by the single and concurrent cases.
    /// </summary>
    private Repair _repairView;
    /// <summary>
    /// When true, OnOK skips the restart prompt, concurrent extensions are not checked out or
    /// returned live, and Deauthorize does not ask for confirmation.
    /// </summary>
    private bool _isFromStartup;
    /// <summary>
    /// Picks the view for the selected type, creating each one lazily with this view model and
    /// reusing it afterwards. Types without a case, such as NOT_AUTHORIZED, give null.
    /// </summary>
    public UserControl ViewContent
    {
      get
      {
        UserControl viewContent = null;

        switch (_selectedLicenseType)
        {
          case LicenseType.CONCURRENT:
            // NeedRepair takes priority over the normal concurrent and single use views.
            if (_needRepair)
            {
              if (_repairView == null)
                _repairView = new Repair(this);
              viewContent = _repairView;
            }
            else
            {
              if (_concurrentUse == null)
                _concurrentUse = new ConcurrentUse(this);
              viewContent = _concurrentUse;
            }
            break;
          case LicenseType.NAMED_USER:
            if (_namedUser == null)
              _namedUser = new NamedUser(this);
            viewContent = _namedUser;
            break;
          case LicenseType.SINGLE:
            if (_needRepair)
            {
              if (_repairView == null)
                _repairView = new Repair(this);
              viewContent = _repairView;
            }
            else
            {
              if (_singleUse == null)
                _singleUse = new SingleUse(this);

              viewContent = _singleUse;
            }
            break;
          case LicenseType.OFFLINE:
            if (_offline == null)
              _offline = new Offline(this);

            viewContent = _offline;
            break;
          default:
            break;
        }

        return viewContent;
      }
    }

    /// <summary>
    /// Cached views, so switching types back and forth keeps each view's state.
    /// </summary>
    private NamedUser _namedUser;
    private SingleUse _singleUse;
    private Offline _offline;
    private ConcurrentUse _concurrentUse;

    #endregion

    #region Help
    /// <summary>
    /// Commands are created once on first read and cached.
    /// </summary>
    public ICommand HelpCommand
    {
      get
      {
        if (_helpCmd == null)
        {
          _helpCmd = new RelayCommand(() => OnHelp(), false /*No CommandManager*/);
        }

        return _helpCmd;
      }
    }

    private void OnHelp()
    {
      // Opens a fixed help topic through the framework.
      FrameworkApplication.ShowHelpTopic("120000931");
    }
    #endregion Help

    #region Mouse Busy Indicator
    /// <summary>
    /// A plain flag, not a count: nested methods set it on and off, and the last write wins. It
    /// also sets the wait cursor and raises IsNotBusy.
    /// </summary>
    public bool IsBusy
    {
      get
      {
        return _isBusy;
      }

      set
      {
        SetProperty(ref _isBusy, value, () => IsBusy);
        NotifyPropertyChanged("IsNotBusy");

        // Setting the cursor to null removes the wait cursor override.
        if (_isBusy)
        {
          Mouse.SetCursor(Cursors.Wait);
        }
        else
        {
          Mouse.SetCursor(null);
        }
      }
    }

    /// <summary>
    /// Inverse of IsBusy for bindings that need the opposite value.
    /// </summary>
    public bool IsNotBusy
    {
      get { return !_isBusy; }
    }
    #endregion Mouse Busy Indicator

    #region Commands

    #region Repair
    /// <summary>
    /// Bound by the repair view; runs the authorization tool with the stored repair argument.
    /// </summary>
    public ICommand RepairCmd
    {
      get
      {
        if (_repairCmd == null)
        {
          _repairCmd = new RelayCommand(() => OnRepair(), false /*No CommandManager*/);
        }

        return _repairCmd;
      }
    }

    /// <summary>
    /// async void with all exceptions swallowed, so a failure to start the tool leaves the dialog
    /// unchanged.
    /// </summary>
    private async void OnRepair()
    {
      try
      {
        // WaitForExit holds this method until the tool closes, so the repair check below sees the
        // tool's result.
        Process proc = Process.Start(SoftwareAuthorizationPath, _repairArg);
        proc.WaitForExit();

        await CheckRepairAsync();

        // A full refresh runs only once repair is no longer needed; ViewContent is raised in both
        // cases so the repair view can be swapped out.
        if (!_needRepair)
          await RefreshAsync(_licenseType);

        NotifyPropertyChanged("ViewContent");
      }
      catch { }
    }

    #endregion

    #region OK/Cancel
    /// <summary>
    /// For named user the required field of the chosen server must be filled: the ArcGIS Online URL
    /// for Online, the portal URL for Portal, the file path for Local. Other types use only the
    /// stored flag.
    /// </summary>
    public bool IsOKEnabled
    {
      get
      {
        if (_licenseType == LicenseType.NAMED_USER)
        {
          if ((_licenseServer == LicenseServer.Online && String.IsNullOrWhiteSpace(AuthorizationAGOLURL)) ||
            (_licenseServer == LicenseServer.Portal && String.IsNullOrWhiteSpace(AuthorizationPortalURL)) ||
            (_licenseServer == LicenseServer.Local && String.IsNullOrWhiteSpace(AuthorizationFilePath)))
          {
            return false;
          }
        }
        return _isOKEnbled;
      }
      set
      {
        SetProperty(ref _isOKEnbled, value, () => IsOKEnabled);
      }
    }

    /// <summary>
    /// OK runs OnOK, which closes the window only on success.
    /// </summary>
    public ICommand OkCmd
    {
      get
      {
        if (_okCmd == null)
        {
          _okCmd = new RelayCommand(() => OnOK(), false /*No CommandManager*/);
        }

        return _okCmd;
      }
    }

    /// <summary>
    /// Cancel runs OnCancel, which may put back the original license managers before closing.
    /// </summary>
    public ICommand CancelCmd
    {
      get
      {
        if (_cancelCmd == null)
        {
          _cancelCmd = new RelayCommand(() => OnCancel(), false /*No CommandManager*/);
        }

        return _cancelCmd;
      }
    }

    /// <summary>
    /// Set local variables indicating which other options have been set.
    /// Send to update method to determine if the values should be set.
    /// </summary>
    private async void OnOK()
    {
      // Re-read at press time because another running instance can lock the settings after the
      // dialog opened; a lock stops OK with an error message.
      LockAllLicSettings = LicenseManager.LicensingService.LockAllLicensingSettings();

      if (LockAllLicSettings)
      {
        LicenseConfigMsg = LicensingRes.LicenseConfigLockedMultiInstance;
        MessageBox.Show(_window, LicenseConfigMsg, LicensingRes.Attention,
          MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }

      // Busy is set here, but CheckCoreLicense and the OK handlers turn it on and off themselves.
      IsBusy = true;

      // The chosen single or concurrent level must be available before anything is written; the
      // message comes from CheckCoreLicense.
      if (!await CheckCoreLicense())
      {
        IsBusy = false;
        return;
      }

      // Type is compared with the snapshot from the first refresh; the level is compared only for
      // types that have levels, so for other types the level flag keeps its last value.
      _hasLicenseTypeChanged = !(_licenseType == _currentLicenseType);
      if (_licenseType == LicenseType.CONCURRENT || _licenseType == LicenseType.SINGLE)
        _hasLicenseLevelChanged = !(_licenseLevel == _currentLicenseLevel);

      string licenseUrl;
      // Both URLs are replaced by their formatted form; only Portal uses the portal URL, and
      // Online, Local and Offline all use the ArcGIS Online URL for change detection.
      if (_licenseServer == LicenseServer.Portal)
      {
        // check that the portal is valid url
        AuthorizationPortalURL = Util.GetFormattedUrl(AuthorizationPortalURL).Item2;
        licenseUrl = AuthorizationPortalURL;
      }
      else
      {
        AuthorizationAGOLURL = Util.GetFormattedUrl(AuthorizationAGOLURL).Item2;
        licenseUrl = AuthorizationAGOLURL;
      }

      // The URL change is measured against the address at open time; a blank URL never counts as a
      // change.
      if (!string.IsNullOrEmpty(licenseUrl))
      {
        if (string.Compare(origLicensePortalURL, licenseUrl) != 0)
          _hasAuthroizationURLChanged = true;
        else
          _hasAuthroizationURLChanged = false;
      }
      else
        _hasAuthroizationURLChanged = false;

      // From startup no restart prompt is shown, because the application has not finished
      // starting.
      if (!_isFromStartup)
      {
        if (_hasLicenseTypeChanged || _hasLicenseLevelChanged || _hasLicenseManagerChanged || _hasAuthroizationURLChanged)
          _isRestartRequired = true;
        else
          _isRestartRequired = false;

        // Once approved, every later OK asks again even without changes, because the approval
        // means a restart is still owed.
        if (_isRestartRequired || _wasRestartApproved)
        {
          if (MessageBox.Show(_window, LicensingRes.RestartRequired, LicensingRes.Attention,
            MessageBoxButton.OKCancel, MessageBoxImage.Information)
            != MessageBoxResult.OK)
          {
            // On a declined restart, pending concurrent extension changes are discarded by
            // reloading, and the dialog stays open.
            if (_licenseType == LicenseType.CONCURRENT && _lm._modifiedExtensionLicense.Count > 0)
              await RefreshAsync(_licenseType);
            IsBusy = false;

            return;  //don't close
          }

          // Recorded so the final step shuts the process down instead of closing the dialog, and
          // so Cancel asks for a restart too.
          _wasRestartApproved = true;
        }
      }

      // Named user and offline share one handler; the Local server branch inside it stores the
      // file path and password instead of contacting a portal.
      bool success = true;
      switch (_licenseType)
      {
        case LicenseType.NAMED_USER:
        case LicenseType.OFFLINE:
          //could test license URL between possible options until it responds
          success = await OnOKNamedUser();
          break;
        case LicenseType.CONCURRENT:
          success = await OnOKConcurrent(false);
          break;
        case LicenseType.SINGLE:
          success = await OnOKSingle(false);
          break;
        default:
          break;
      }
      IsBusy = false;

      if (!success)
        return;

      // After an approved restart the core module is allowed to finish its background work; the
      // process is killed only if that preparation reports success.
      if (_wasRestartApproved)
      {
        success = await CoreModule.PrepareForShutdownAsync();//allows background thread to complete
        if (success)
          Process.GetCurrentProcess().Kill();
      }
      else
      {
        // Setting DialogResult throws in WPF when the window was not opened with ShowDialog, so it
        // is guarded and the window is closed in either case.
        try { _window.DialogResult = true; }
        catch { }
        _window.Close();
      }
    }

    /// <summary>
    /// Returns false and shows a message when the selected level cannot be obtained. Named user and
    /// offline are not checked and pass.
    /// </summary>
    private async Task<bool> CheckCoreLicense()
    {
      string expiration;
      int isLicenseAvailable = 0;
      string notAuthorizedError = "";

      IsBusy = true;
      await Task.Run(() =>
      {
        // Outside Drone2Map the exact single use level is checked; for Drone2Map the advanced
        // license is tried first and then the standard one, and only both failing is an error.
        if (_licenseType == LicenseType.SINGLE)
        {
          if (!_isRunningAsDrone2Map)
          {
            isLicenseAvailable = LicenseManager.LicensingService.AuthConfiguration_CheckFeatureAvailabilitySingleUse((int)_licenseLevel, out expiration);

            if (isLicenseAvailable != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
              notAuthorizedError = LicensingRes.SingleNotAuthError;

          }
          else
          {
            isLicenseAvailable = LicenseManager.LicensingService.AuthConfiguration_CheckDrone2MapAdvAvailabilitySingleUse(out expiration);

            if (isLicenseAvailable != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
            {
              isLicenseAvailable = LicenseManager.LicensingService.AuthConfiguration_CheckDrone2MapStdAvailabilitySingleUse(out expiration);

              if (isLicenseAvailable != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
                notAuthorizedError = LicensingRes.SingleNotAuthErrorD2M;
            }
          }
        }
        else if (_licenseType == LicenseType.CONCURRENT)
        {
          // A borrowed concurrent license is accepted without contacting the manager.
          if (LicenseManager.LicensingService.ExtensionManager_IsFeatureBorrowed((int)_licenseLevel) == 1)
          {
            isLicenseAvailable = 0;
            return;
          }

          int dummy;

          // Uses the primary manager, or the whole backup string when a backup exists and the
          // primary fails verification.
          string usePrimaryLM = _primaryManager;

          // If Primary LM is unavailable, use the BackupLM instead to fetch Availability
          if (!String.IsNullOrEmpty(BackupManager))
          {
            if (LicenseManager.LicensingService.AuthConfiguration_VerifyLM(_primaryManager) != 0)
              usePrimaryLM = BackupManager;
          }

          isLicenseAvailable = LicenseManager.LicensingService.AuthConfiguration_CheckFeatureAvailabilityConcurrentUse((int)_licenseLevel, usePrimaryLM, out expiration, out dummy);

          if (isLicenseAvailable != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
            notAuthorizedError = LicensingRes.ConcurrentNotAuthError;
        }
      });
      IsBusy = false;

      // Drone2Map's message has no level placeholder; the other message is formatted with the
      // level name.
      if (isLicenseAvailable != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
      {
        GetLicenseLevelName();

        if (_isRunningAsDrone2Map)
          MessageBox.Show(notAuthorizedError, LicensingRes.LicensingBackstageTitle);
        else
          MessageBox.Show(string.Format(notAuthorizedError, GetLicenseLevelName()), LicensingRes.LicensingBackstageTitle);

        return false;
      }
      return true;
    }
    /// <summary>
    /// Maps the service's authorization mode code to a type: 1 and 2 give NAMED_USER, 3 and 5 give
    /// SINGLE, 4 gives CONCURRENT, anything else NOT_AUTHORIZED. SetLicenseType writes codes from
    /// this same set.
    /// </summary>
    internal static LicenseType ConvertLicenseType(int code)
    {
      switch (code)
      {
        case 1:
        case 2:
          return LicenseType.NAMED_USER;
        case 3:
          return LicenseType.SINGLE;
        case 4:
          return LicenseType.CONCURRENT;
        case 5:
          return LicenseType.SINGLE;
        default:
          return LicenseType.NOT_AUTHORIZED;
      }
    }
    /// <summary>
    /// Writes the mode code for the current type: named user writes 1 for Online and 2 for Portal,
    /// single use 5, concurrent 4. Named user with the Local server and offline have no code and
    /// return false without calling the service.
    /// </summary>
    private bool SetLicenseType()
    {
      int licenseTypeIndex = -1;
      switch (_licenseType)
      {
        case LicenseType.NAMED_USER:
          if (_licenseServer == LicenseServer.Online)
            licenseTypeIndex = 1;
          else if (_licenseServer == LicenseServer.Portal)
            licenseTypeIndex = 2;
          break;
        case LicenseType.SINGLE:
          licenseTypeIndex = 5;
          break;
        case LicenseType.CONCURRENT:
          licenseTypeIndex = 4;
          break;
      }
      // Also returns false when the service rejects the mode.
      if (licenseTypeIndex == -1)
        return false;

      if (LicenseManager.LicensingService.AuthConfiguration_SetAuthorizationMode(licenseTypeIndex) != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// update reloads the extension list after a successful check; commit writes a type change and
    /// clears the manager-changed flag; verifyLMcode lets RefreshAsync pass a verify result it
    /// already has so the manager is not contacted twice. On success with pending extension changes
    /// and update false, the changes are persisted and applied.
    /// </summary>
    private async Task<bool> OnOKConcurrent(bool update, bool commit = true, int verifyLMcode = (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
    {
      int error = (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE;
      bool isLicenseLevelValid = true;
      bool isLicenseManagerValid = true;
      bool isLicenseTypeValid = true;
      bool borrowedState = false;
      IsBusy = true;

      await Task.Run(() =>
      {
        // Borrowed state is read per level on every call instead of reusing the value from
        // RefreshAsync.
        borrowedState = (LicenseManager.LicensingService.ExtensionManager_IsFeatureBorrowed((int)_licenseLevel) == 1);
        //BEGIN WORKAROUND - Check for CUE Borrow and update _licenseLevel and _primaryMgrs accordingly.
        if (_primaryManager.Contains("Not_Set") & borrowedState)
        {
          // With a primary containing "Not_Set" and a borrowed license, the borrowed level and the
          // active manager replace the stored ones and are marked as changed, so they are written
          // below.
          var mgr = CoreModule.GetLicenseManager();
          if (mgr == null)
            return;
          var borrowedLevel = mgr.GetCUBorrowedLevel();
          string port_at_host;
          // Any return inside this lambda ends only the worker part; the result flags tell the
          // code after the await what happened.
          LicenseManager.LicensingService.GetActiveCULM(out port_at_host);
          // Reset only when level is not 0
          if (borrowedLevel != 0)
          {
            _licenseLevel = (LicenseLevel)borrowedLevel;
            _hasLicenseLevelChanged = true;
          }
          if (!string.IsNullOrWhiteSpace(port_at_host))
          {
            _primaryManager = port_at_host;
            _hasLicenseManagerChanged = true;
          }
        }
        //END WORKAROUND

        if (_hasLicenseTypeChanged & commit)
        {
          // A rejected type stops the worker part before any level or manager is written.
          isLicenseTypeValid = SetLicenseType();
          if (!isLicenseTypeValid)
            return;
        }

        // On a rejected level, the level falls back to the configured concurrent core level and a
        // message follows after the await.
        if (_hasLicenseLevelChanged)
        {
          int coreLevelIndex = (int)_licenseLevel;

          if (LicenseManager.LicensingService.AuthConfiguration_SetCoreLevel(coreLevelIndex) != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
          {
            isLicenseLevelValid = false;
            _licenseLevel = (LicenseLevel)LicenseManager.LicensingService.AuthConfiguration_GetCoreLevel();
          }

          // Switching to Basic queues every extension listed in basicDisabledExt as turned off;
          // Item1 is the code, Item2 false means remove, Item3 is the feature name used in
          // messages.
          if (_licenseLevel == LicenseLevel.Basic)
          {
            foreach (var extItem in _lm.ExtensionItems)
            {
              if (_lm.basicDisabledExt.Contains(extItem.Code))
                _lm._modifiedExtensionLicense.Add(new Tuple<int, bool, string>(extItem.Code, false, extItem.Feature));
            }
          }

        }

        // Borrowed licenses skip verification. Otherwise a nonzero verifyLMcode from the caller is
        // used as is; only NONE makes this call verify the primary itself.
        if (!borrowedState)
        {
          if (verifyLMcode != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
            error = verifyLMcode;
          else
            error = LicenseManager.LicensingService.AuthConfiguration_VerifyLM(_primaryManager);

          if (error != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
          {
            isLicenseManagerValid = false;
            return;
          }
        }

        // Primary and backups are written together; after a successful commit the changed flag is
        // cleared so a later Cancel does not roll back what OK saved.
        if (_hasLicenseManagerChanged)
        {
          if (LicenseManager.LicensingService.AuthConfiguration_SetLM(_primaryManager, BackupManager) != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
          {
            isLicenseManagerValid = false;
            return;
          }

          // Calls with commit false, from RefreshAsync and RefreshConcurrent, keep the flag set so
          // OK and Cancel still see the change.
          if (commit)
            _hasLicenseManagerChanged = false;
        }
        else if (HasBackupManagerChanged())
        {
          // If primary lm is the same as original, check if the backup lm was changed and then set the lics.
          LicenseManager.LicensingService.AuthConfiguration_SetLM(_primaryManager, BackupManager);
        }

        // The reload needs update, a usable manager or a borrowed license, and an accepted level.
        if ((update && (isLicenseManagerValid | borrowedState)) & isLicenseLevelValid)
        {
          string usePrimaryLM = _primaryManager;

          // If Primary LM is unavailable, use the BackupLM instead to fetch Availability
          if (!String.IsNullOrEmpty(BackupManager))
          {
            if (LicenseManager.LicensingService.AuthConfiguration_VerifyLM(_primaryManager) != 0)
              usePrimaryLM = BackupManager;
          }

          // The same primary-or-backup choice as in CheckCoreLicense; pending extension changes
          // are cleared since the list was just reloaded.
          _lm.GetExtensionItemsWithCoreProduct(_licenseType, (int)_licenseLevel, usePrimaryLM, false, borrowedState);//this also updates ext list
          _lm._modifiedExtensionLicense.Clear();
        }
      });
      // Messages are shown after the await, back on the calling thread.
      IsBusy = false;
      if (!isLicenseTypeValid)
        MessageBox.Show(LicensingRes.Error_SwitchingLicenseType);

      if (!isLicenseLevelValid)
      {
        MessageBox.Show(LicensingRes.Error_SwitchingLicenseLevel);
        NotifyPropertyChanged("LicenseLevel");
      }

      // No manager error is shown for the "Not_Set" primary or a borrowed license; the verify code
      // picks the message.
      if (!isLicenseManagerValid)
      {
        if (_primaryManager != "Not_Set" && !borrowedState)
        {
          if (error == (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_INVALID_LMGR)
            MessageBox.Show(_window, LicensingRes.LicenseFailureMsgLMInvalid, LicensingRes.LicensingMsgBoxCaption,
            MessageBoxButton.OK, MessageBoxImage.Error);
          else if (error == (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_LMGR_NOT_RUNNING)
            MessageBox.Show(_window, LicensingRes.LicenseFailureMsgLMDown, LicensingRes.LicensingMsgBoxCaption,
            MessageBoxButton.OK, MessageBoxImage.Error);
          else if (error == (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_OLD_VENDOR_DAEMON)
            MessageBox.Show(_window, LicensingRes.LicenseWarningLMTooOldCU, LicensingRes.LicensingMsgBoxCaption,
            MessageBoxButton.OK, MessageBoxImage.Error);
          else
            MessageBox.Show(_window, LicensingRes.Error_SwitchingLicenseManager);
        }
        IsLicenseManagerValid = false;
      }

      // Reads the field that the block above sets to false whenever the manager check failed; a
      // borrowed license passes the manager part of this test.
      if (!isLicenseLevelValid || ((!_isLicenseMgrValid && !borrowedState) || !isLicenseTypeValid))
      {
        CanRefresh = false;
        return false;
      }

      // Applies pending extension changes only on a real OK (update false). Item2 true persists
      // and checks out, false removes and returns.
      if ((_lm._modifiedExtensionLicense.Count > 0) && !update)
      {
        foreach (var modifiedExt in _lm._modifiedExtensionLicense)
        {
          if (modifiedExt.Item2)
          {
            LicenseManager.LicensingService.ExtensionManager_PersistExtension(modifiedExt.Item1);
            // Live check-out and return are skipped when a restart is pending or the dialog came
            // from startup; only the persisted setting changes then.
            if (!_isRestartRequired && !_wasRestartApproved && !_isFromStartup)
            {
              if (await _lm.CheckOutExtensionAsync(modifiedExt.Item1))
              {
                // We are not in a state to mutate the LicensedProducts collection.
                FrameworkApplication.RemoveUnlicensedProduct(modifiedExt.Item1.ToString());
              }
              else
              {
                MessageBox.Show(string.Format(LicensingRes.FailedToCheckoutMsg, modifiedExt.Item3));
              }
            }
          }
          else
          {
            LicenseManager.LicensingService.ExtensionManager_RemovePersistedExtension(modifiedExt.Item1);
            if (!_isRestartRequired && !_wasRestartApproved && !_isFromStartup)
            {
              if (!await _lm.ReturnExtensionAsync(modifiedExt.Item1))
              {
                // We are not in a state to mutate the LicensedProducts collection.
                FrameworkApplication.AddUnlicensedProduct(modifiedExt.Item1.ToString());
              }
              else
              {
                MessageBox.Show(string.Format(LicensingRes.FailedToReturnMsg, modifiedExt.Item3));
              }
            }
          }
        }
        // Lets the licensing backstage reload so it reflects the changed extensions.
        if (LicensingBackstageViewModel.Current != null)
          await LicensingBackstageViewModel.Current.InitializeAsync();
      }

      // Tells the caller that concurrent use was chosen.
      _authorizationInfo.optionToAuthorize = AuthorizationInfo.SoftwareAuthorizationOption.SOFTWARE_AUTHORIZATION_CONCURRENT_USE;

      return true;
    }

    /// <summary>
    /// A plain string comparison, so reordering the backup rows also counts as a change.
    /// </summary>
    private bool HasBackupManagerChanged()
    {
      return (ConcatenatedBackupLM() != _origBackupManger);
    }

    /// <summary>
    /// Writes the type and level for single use. The result of SetLicenseType is not checked here;
    /// only a rejected level makes OK fail.
    /// </summary>
    private async Task<bool> OnOKSingle(bool update)
    {
      bool isLicenseLevelValid = true;

      IsBusy = true;
      await Task.Run(() =>
      {
        if (_hasLicenseTypeChanged)
          SetLicenseType();

        if (_hasLicenseLevelChanged)
        {
          int coreLevelIndex = (int)_licenseLevel;

          // On a rejected level, the level falls back to the configured single use core level and
          // LicenseLevel is raised so the selector shows it.
          if (LicenseManager.LicensingService.AuthConfiguration_SetCoreLevel(coreLevelIndex) != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
          {
            isLicenseLevelValid = false;
            _licenseLevel = (LicenseLevel)LicenseManager.LicensingService.AuthConfiguration_GetCoreLevelSingleUse();
          }
        }

        // OnOK calls this with update false, so the extension list is not reloaded here.
        if (update && isLicenseLevelValid)
          _lm.GetExtensionItemsWithCoreProduct(_licenseType, (int)_licenseLevel, _primaryManager, false, false);//this also updates ext list
      });
      IsBusy = false;
      if (!isLicenseLevelValid)
        NotifyPropertyChanged("LicenseLevel");

      if (!isLicenseLevelValid)
        return false;

      if (LicensingBackstageViewModel.Current != null)
        await LicensingBackstageViewModel.Current.InitializeAsync();

      // Tells the caller that single use was chosen.
      _authorizationInfo.optionToAuthorize = AuthorizationInfo.SoftwareAuthorizationOption.SOFTWARE_AUTHORIZATION_SINGLE_USE;

      return true;
    }

    /// <summary>
    /// Levels other than Advanced, Standard and Basic give an empty name.
    /// </summary>
    private string GetLicenseLevelName()
    {
      string licenseLevel = "";
      switch (_licenseLevel)
      {
        case LicenseLevel.Advanced:
          licenseLevel = LicensingRes.Advanced;
          break;
        case LicenseLevel.Standard:
          licenseLevel = LicensingRes.Standard;
          break;
        case LicenseLevel.Basic:
          licenseLevel = LicensingRes.Basic;
          break;
      }
      return licenseLevel;
    }

    /// <summary>
    /// Online and Portal set the authorization portal; on failure a message is shown, the restart
    /// approval is dropped and false is returned. The Local server skips this and goes straight to
    /// writing the mode.
    /// </summary>
    private async Task<bool> OnOKNamedUser()
    {
      if (_licenseServer == LicenseServer.Online)
      {
        IsBusy = true;
        IsOKEnabled = false;
        try
        {
          // OK is disabled while the portal is contacted so it cannot be pressed twice; the
          // finally block turns it back on.
          bool ok = await CoreModule.GetLicenseManager().SetAuthorizationPortalAsync(AuthorizationAGOLURL);
          if (!ok)
          {
            // A second check picks the message: an unreachable portal gets the connect failure
            // with its URL, a reachable one the generic failure.
            ok = await CheckIsPortalAvailable(AuthorizationAGOLURL);
            if (!ok)
            {
              // The message is posted to the UI dispatcher and Wait blocks until it has been shown
              // and closed.
              Application.Current.Dispatcher.BeginInvoke(new Action(() =>
              {
                var msg = string.Format(LicensingRes.LicenseFailureMsgUnableToConnect, AuthorizationAGOLURL);
                MessageBox.Show(_window, msg, LicensingRes.LicensingMsgBoxCaption,
                                  MessageBoxButton.OK, MessageBoxImage.Error);
              })).Wait();
            }
            else
            {
              Application.Current.Dispatcher.BeginInvoke(new Action(() =>
              {
                MessageBox.Show(_window, LicensingRes.SetLicenseSrvGenericFailureMsg, LicensingRes.LicensingMsgBoxCaption,
                MessageBoxButton.OK, MessageBoxImage.Error);
              })).Wait();
            }

            // Drops the approval given in OnOK, since nothing was applied that would need the
            // restart.
            _wasRestartApproved = false;

            return false;
          }
        }
        finally
        {
          IsOKEnabled = true;
          IsBusy = false;
        }
      }
      else if (_licenseServer == LicenseServer.Portal)
      {
        // Same steps as the Online branch, using the portal URL.
        IsBusy = true;
        IsOKEnabled = false;
        try
        {
          bool ok = await CoreModule.GetLicenseManager().SetAuthorizationPortalAsync(AuthorizationPortalURL);
          if (!ok)
          {
            ok = await CheckIsPortalAvailable(AuthorizationPortalURL);
            if (!ok)
            {
              Application.Current.Dispatcher.BeginInvoke(new Action(() =>
              {
                var msg = string.Format(LicensingRes.LicenseFailureMsgUnableToConnect, AuthorizationPortalURL);
                MessageBox.Show(_window, msg, LicensingRes.LicensingMsgBoxCaption,
                                  MessageBoxButton.OK, MessageBoxImage.Error);
              })).Wait();
            }
            else
            {
              Application.Current.Dispatcher.BeginInvoke(new Action(() =>
              {
                MessageBox.Show(_window, LicensingRes.SetLicenseSrvGenericFailureMsg, LicensingRes.LicensingMsgBoxCaption,
                MessageBoxButton.OK, MessageBoxImage.Error);
              })).Wait();
            }

            _wasRestartApproved = false;

            return false;
          }
        }
        finally
        {
          IsOKEnabled = true;
          IsBusy = false;
        }
      }

      // The mode is written after the portal so SetLicenseType sees the server chosen above.
      await Task.Run(() =>
      {
        string newLicensePortalURL = _licenseMgr.GetAuthorizationPortal();
        SetLicenseType();
        // If the portal changed since the last successful OK, the user is signed out of both the
        // old and new portal; the sign-out tasks are not awaited.
        if (!currentLicensePortalURL.Equals(newLicensePortalURL, StringComparison.OrdinalIgnoreCase))
        {
          var signOn = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
          signOn.SignOutAsync(currentLicensePortalURL, null);
          signOn.SignOutAsync(newLicensePortalURL, null);
        }

        // Moves the reference forward so the next OK compares against the portal just set.
        currentLicensePortalURL = newLicensePortalURL;
      });

      //set app dependent bits to pick up change to the file to pick up 
      _authorizationInfo.optionToAuthorize = (_licenseServer == LicenseServer.Online || _licenseServer == LicenseServer.Portal) ? AuthorizationInfo.SoftwareAuthorizationOption.SOFTWARE_AUTHORUZATION_SIGN_ON : AuthorizationInfo.SoftwareAuthorizationOption.SOFTWARE_AUTHORUZATION_AUTH_FILE;
      // The file path and password are copied for every server, not only Local.
      _authorizationInfo.authorizationFilePath = AuthorizationFilePath;
      _authorizationInfo.password = Password;

      return true;
    }

    /// <summary>
    /// With a restart already approved, Cancel also requires the restart: declining keeps the
    /// dialog open and reloads concurrent extensions if changes are pending, accepting closes the
    /// application.
    /// </summary>
    private async void OnCancel()
    {
      if (_wasRestartApproved)
      {
        if (MessageBox.Show(_window, LicensingRes.RestartRequired, LicensingRes.Attention,
          MessageBoxButton.OKCancel, MessageBoxImage.Information)
          != MessageBoxResult.OK)
        {
          if (_licenseType == LicenseType.CONCURRENT && _lm._modifiedExtensionLicense.Count > 0)
            await RefreshAsync(_licenseType);
          IsBusy = false;
        }
        else
        {
          FrameworkApplication.Close();
        }
        return;
      }

      // The original managers are only loaded by a concurrent refresh, so the rollback runs only
      // if such a refresh happened.
      if (_primaryManager != null && _origBackupManger != null)
      {
        bool isLicenseManagerReset = true;
        // A primary edit or a backup change puts the original primary and backup string back
        // through the service.
        if (_hasLicenseManagerChanged || HasBackupManagerChanged())
        {
          await Task.Run(() =>
          {
            if (LicenseManager.LicensingService.AuthConfiguration_SetLM(_origPrimaryManager, _origBackupManger) != (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE)
              isLicenseManagerReset = false;
          });

          if (!isLicenseManagerReset)
            MessageBox.Show(LicensingRes.Error_SwitchingLicenseManager);
        }
      }

      // The extension manager is ended when the type the dialog opened with was not concurrent.
      if (_currentLicenseType != LicenseType.CONCURRENT)
        LicenseManager.LicensingService.ExtensionManager_End();

      _window.Close();
    }

    /// <summary>
    /// Status text set by RefreshAsync and OnOK from the lock state.
    /// </summary>
    public string LicenseConfigMsg
    {
      get { return _licenseConfigMsg; }
      set
      {
        SetProperty(ref _licenseConfigMsg, value, () => LicenseConfigMsg);
      }
    }

    /// <summary>
    /// False when settings are overridden or all settings are locked; set by RefreshAsync.
    /// </summary>
    public bool CanEditLicSettings
    {
      get { return _canEditLicSettings; }
      set
      {
        SetProperty(ref _canEditLicSettings, value, () => CanEditLicSettings);
      }
    }
    /// <summary>
    /// True when another running instance holds all licensing settings; RefreshAsync and OnOK both
    /// re-read it.
    /// </summary>
    public bool LockAllLicSettings
    {
      get { return _lockAllLicSettings; }
      set
      {
        SetProperty(ref _lockAllLicSettings, value, () => _lockAllLicSettings);
      }
    }
    /// <summary>
    /// Disabled while a concurrent license is borrowed or all settings are locked.
    /// </summary>
    public bool IsCUExtensionGridEnabled
    {
      get { return _isCUExtensionGridEnabled; }
      set
      {
        SetProperty(ref _isCUExtensionGridEnabled, value, () => _isCUExtensionGridEnabled);
      }
    }
    public bool IsCULicenseManagerEnabled
    {
      get { return _isCULicenseManagerEnabled; }
      set
      {
        SetProperty(ref _isCULicenseManagerEnabled, value, () => _isCULicenseManagerEnabled);
      }
    }
    public bool IsCULicenseLevelEnabled
    {
      get { return _isCULicenseLevelEnabled; }
      set
      {
        SetProperty(ref _isCULicenseLevelEnabled, value, () => _isCULicenseLevelEnabled);
      }
    }
    /// <summary>
    /// Returns early on an equal value; raises IsOKEnabled because the named user rule depends on
    /// the server.
    /// </summary>
    public LicenseServer LicenseServer
    {
      get { return _licenseServer; }
      set
      {
        if (_licenseServer == value)
          return;

        SetProperty(ref _licenseServer, value, () => LicenseServer);
        NotifyPropertyChanged("IsOKEnabled");
      }
    }

    /// <summary>
    /// Raises IsOKEnabled because a blank path blocks OK for the Local server.
    /// </summary>
    public string AuthorizationFilePath
    {
      get { return _authorizationFilePath; }
      set
      {
        SetProperty(ref _authorizationFilePath, value, () => AuthorizationFilePath);
        NotifyPropertyChanged("IsOKEnabled");
      }
    }

    /// <summary>
    /// Shown by RefreshAsync for single use when the dialog was opened with an error code; cleared
    /// on each type switch.
    /// </summary>
    public bool IsErrorVisble
    {
      get { return _isErrorVisble; }
      set
      {
        SetProperty(ref _isErrorVisble, value, () => IsErrorVisble);
      }
    }

    public string LicenseFailureMsg
    {
      get { return _licenseFailureMsg; }
      set
      {
        SetProperty(ref _licenseFailureMsg, value, () => LicenseFailureMsg);
      }
    }
    /// <summary>
    /// Turning password protection off also clears any typed password, so a stale password is not
    /// passed to the caller by OnOKNamedUser.
    /// </summary>
    public bool IsPasswordProtectedESLFSelected
    {
      get { return _isPasswordProtectedESLFSelected; }
      set
      {
        SetProperty(ref _isPasswordProtectedESLFSelected, value, () => IsPasswordProtectedESLFSelected);
        if (!value)
          Password = "";
      }
    }

    public bool ShowESLFOption
    {
      get { return _showESLFOption; }
      set
      {
        SetProperty(ref _showESLFOption, value, () => ShowESLFOption);
      }
    }

    public string Password
    {
      get { return _password; }
      set
      {
        SetProperty(ref _password, value, () => Password);
      }
    }
    /// <summary>
    /// Raises IsOKEnabled because a blank portal URL blocks OK for the Portal server.
    /// </summary>
    public string AuthorizationPortalURL
    {
      get { return _authorizationPortalURL; }
      set
      {
        SetProperty(ref _authorizationPortalURL, value, () => AuthorizationPortalURL);
        NotifyPropertyChanged("IsOKEnabled");
      }
    }

    /// <summary>
    /// Raises IsOKEnabled because a blank ArcGIS Online URL blocks OK for the Online server.
    /// </summary>
    public string AuthorizationAGOLURL
    {
      get { return _authorizationAGOLURL; }
      set
      {
        SetProperty(ref _authorizationAGOLURL, value, () => AuthorizationAGOLURL);
        NotifyPropertyChanged("IsOKEnabled");
      }
    }

    #region Browse
    public ICommand BrowseFileCmd
    {
      get
      {
        if (_browseLicenseFileCmd == null)
        {
          _browseLicenseFileCmd = new RelayCommand(() => BrowseLicenseFile(), false /*No CommandManager*/);
        }

        return _browseLicenseFileCmd;
      }
    }

    /// <summary>
    /// Lets the user pick a license file, checks whether it is password protected, then stores its
    /// path.
    /// </summary>
    private async void BrowseLicenseFile()
    {
      OpenFileDialog dlg = new OpenFileDialog();
      dlg.Title = LicensingRes.BrowseLicenseDlgCaption;
      // Only files with the eslf extension are listed.
      dlg.Filter = string.Format("(*.eslf)|*.eslf");
      // The file dialog is owned by the static window of SoftwareAuthorizationViewModel, not by
      // this dialog's window.
      var result = DialogManager.ShowFileDialog(dlg, SoftwareAuthorizationViewModel._window);

      if (result == true)
      {
        var licmg = CoreModule.GetLicenseManager();
        // Without a license manager the file is treated as not password protected.
        if (licmg != null)
          IsPasswordProtectedESLFSelected = await licmg.IsPasswordProtectedESLFFileAsync(dlg.FileName);
        else
          IsPasswordProtectedESLFSelected = false;
        // The path is set after the password flag so IsOKEnabled is raised with the final state.
        AuthorizationFilePath = dlg.FileName;
      }
    }

    #endregion

    #region view machine ids
    public ICommand MachineIDsCommand
    {
      get
      {
        if (_machineIDsCmd == null)
        {
          _machineIDsCmd = new RelayCommand(() => OnMachineID(), false /*No CommandManager*/);
        }

        return _machineIDsCmd;
      }
    }

    /// <summary>
    /// Shows machine IDs in a modal window owned by this dialog.
    /// </summary>
    private void OnMachineID()
    {
      var machinesNamesView = new MachineIDsView() { Owner = _window };
      machinesNamesView.ShowDialog();
    }

    #endregion

    public bool IsPortalConfigEnabled
    {
      get { return _isPortalConfigEnabled; }
      set
      {
        SetProperty(ref _isPortalConfigEnabled, value, () => _isPortalConfigEnabled);
      }
    }

    /// <summary>
    /// A new level updates the availability list in the background for the current type and primary
    /// manager; an equal value does nothing.
    /// </summary>
    public LicenseLevel LicenseLevel
    {
      get { return _licenseLevel; }
      set
      {
        if (value != _licenseLevel)
        {
          SetProperty(ref _licenseLevel, value, () => LicenseLevel);
          IsBusy = true;
          // The task is started and not awaited.
          Task.Run(() => _lm.UpdateCoreProductInAvailabilityList(_licenseType, _primaryManager, (int)_licenseLevel, true, false));
          IsBusy = false;
        }
      }
    }
    #endregion

    #region Single Use Commands
    /// <summary>
    /// Bound by the single use view; runs the authorization tool for the chosen level.
    /// </summary>
    public ICommand AuthorizeCommand
    {
      get
      {
        if (_authorizeCmd == null)
        {
          _authorizeCmd = new RelayCommand(() => InvokeAuthorize(), false /*No CommandManager*/);
        }

        return _authorizeCmd;
      }
    }
    /// <summary>
    /// Bound by the single use view; returns all single use licenses through the authorization
    /// tool.
    /// </summary>
    public ICommand DeauthorizeCommand
    {
      get
      {
        if (_deauthorizeCmd == null)
        {
          _deauthorizeCmd = new RelayCommand(() => Deauthorize(), false /*No CommandManager*/);
        }

        return _deauthorizeCmd;
      }
    }
    public ICommand RefreshCommand
    {
      get
      {
        if (_refreshCmd == null)
        {
          _refreshCmd = new RelayCommand(() => Refresh(), false /*No CommandManager*/);
        }

        return _refreshCmd;
      }
    }

    public ICommand RemoveBackupCmd
    {
      get
      {
        if (_removeBackupCmd == null)
        {
          // The command parameter from the view is passed on as the row index to remove.
          _removeBackupCmd = new RelayCommand((arg) => RemoveBackupLM(arg), () => true, false /*No CommandManager*/);
        }

        return _removeBackupCmd;
      }
    }

    public ICommand AddBackupCmd
    {
      get
      {
        if (_addBackupCmd == null)
        {
          _addBackupCmd = new RelayCommand(() => AddBackupLM(), false /*No CommandManager*/);
        }

        return _addBackupCmd;
      }
    }

    /// <summary>
    /// Adds an empty row unless four rows already exist; ConcatenatedBackupLM drops the row until
    /// text is entered.
    /// </summary>
    private void AddBackupLM()
    {
      lock (_lm.Lock)
      {
        if (_backupLMItems.Count < _maxBackupLMEntries)
          _backupLMItems.Add(new BackupLMItemViewModel(""));
      }
      NotifyPropertyChanged("BackupLMItems");
      NotifyPropertyChanged("CanAddBackup");
    }

    private void RemoveBackupLM(object arg)
    {
      // The argument must be a boxed int holding a valid row index.
      int index = (int)arg;
      lock (_lm.Lock)
      {
        _backupLMItems.RemoveAt(index);
      }

      NotifyPropertyChanged("BackupLMItems");
      NotifyPropertyChanged("CanAddBackup");
    }

    /// <summary>
    /// Compares the deauthorization options before and after the tool runs; any difference means
    /// the authorization changed, and the single use state is reloaded.
    /// </summary>
    private async void InvokeAuthorize()
    {
      string argDeAuthBefore = "";
      string argDeAuthAfter = "";
      string arg = "";

      IsBusy = true;
      await Task.Run(() =>
      {
        // Both strings come from the service on a worker thread; arg is the command line for the
        // chosen level.
        argDeAuthBefore = LicenseManager.LicensingService.AuthConfiguration_DeauthorizationOptionsForSAW();
        arg = LicenseManager.LicensingService.AuthConfiguration_AuthorizationOptionsForSAW((int)_licenseLevel);
      });

      try
      {
        // Exceptions, such as the tool failing to start, are swallowed and only the busy state is
        // cleared.
        Process proc = Process.Start(SoftwareAuthorizationPath, arg);
        proc.WaitForExit();

        await Task.Run(() => { argDeAuthAfter = LicenseManager.LicensingService.AuthConfiguration_DeauthorizationOptionsForSAW(); });

        // The comparison ignores case; equal options mean the tool made no change and nothing is
        // reloaded.
        if (string.Compare(argDeAuthAfter, argDeAuthBefore, true) != 0)
        {
          IsOKEnabled = false;

          // OK stays disabled during the reset and reload so the old state cannot be confirmed.
          LicenseManager.LicensingService.ResetLMJob();

          await RefreshAsync(LicenseType.SINGLE);

          IsOKEnabled = true;
        }
      }
      catch
      {
      }
      IsBusy = false;
    }

    /// <summary>
    /// Returns all single use licenses through the authorization tool and reloads the single use
    /// state if fewer remain.
    /// </summary>
    private async void Deauthorize()
    {
      string argBefore = "";
      string argAfter = "";

      IsBusy = true;
      await Task.Run(() => { argBefore = LicenseManager.LicensingService.AuthConfiguration_DeauthorizationOptionsForSAW(); });
      IsBusy = false;

      // No deauthorization options means there is nothing to return, so an error is shown without
      // starting the tool.
      if (string.IsNullOrEmpty(argBefore))
      {
        MessageBox.Show(LicensingRes.DeauthorizeError);
        return;
      }

      try
      {
        // Outside startup the user must confirm the return first.
        if (!_isFromStartup && MessageBox.Show(LicensingRes.SingelDeAuthWarning, LicensingRes.LicensingBackstageTitle, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
          return;

        // Runs the tool with its return-all argument and waits for it to close.
        Process proc = Process.Start(SoftwareAuthorizationPath, @" -returnsng all");
        proc.WaitForExit();

        IsBusy = true;
        await Task.Run(() => { argAfter = LicenseManager.LicensingService.AuthConfiguration_DeauthorizationOptionsForSAW(); });
        IsBusy = false;

        // Empty or shorter option text after the tool runs is taken as proof that licenses were
        // returned.
        if (string.IsNullOrEmpty(argAfter) || argAfter.Length < argBefore.Length)
        {
          // If the running session uses single use licensing, it cannot go on after the return:
          // the user is told, the dialog runs its cancel path and the application closes.
          if (!_isFromStartup && LicensingBackstageViewModel.CurrentLicenseType == LicenseType.SINGLE)
          {
            MessageBox.Show(LicensingRes.RestartRequired);
            OnCancel();
            FrameworkApplication.Close();
            return;
          }

          IsOKEnabled = false;
          // Otherwise the single use page is reloaded with OK disabled until done.
          await RefreshAsync(LicenseType.SINGLE);

          IsOKEnabled = true;
        }
      }
      catch { }
    }

    /// <summary>
    /// The authorization tool is expected next to the entry assembly.
    /// </summary>
    private string SoftwareAuthorizationPath
    {
      get
      {
        // CodeBase is a file URI, so it is turned into a local path before its directory is taken.
        string codeBase = Assembly.GetEntryAssembly().CodeBase;
        string path = new Uri(codeBase).LocalPath;
        var basePath = System.IO.Path.GetDirectoryName(path);
        return System.IO.Path.Combine(basePath, "SoftwareAuthorizationPro.exe");
      }
    }

    private void Refresh()
    {
    }

    /// <summary>
    /// Message for a missing license service, formatted with the application's name.
    /// </summary>
    public string LicServiceNotInstalledMsg
    {
      get { return string.Format(LicensingRes.SingleUseLicenseServiceNotInstalled, ProApp.AppName); }
    }

    /// <summary>
    /// Cleared by OnOKConcurrent on a failed manager check and set again by each primary manager
    /// edit.
    /// </summary>
    public bool IsLicenseManagerValid
    {
      get { return _isLicenseMgrValid; }
      set
      {
        SetProperty(ref _isLicenseMgrValid, value, () => IsLicenseManagerValid);
      }
    }

    /// <summary>
    /// Offered after a new primary is typed; cleared when OnOKConcurrent fails.
    /// </summary>
    public bool CanRefresh
    {
      get { return _canRefresh; }
      set
      {
        SetProperty(ref _canRefresh, value, () => CanRefresh);
      }
    }

    public ICommand RefreshConcurrentCommand
    {
      get
      {
        if (_refreshConcurrentCmd == null)
        {
          _refreshConcurrentCmd = new RelayCommand(() => RefreshConcurrent(), false /*No CommandManager*/);
        }

        return _refreshConcurrentCmd;
      }
    }

    /// <summary>
    /// Checks the managers and reloads the extension list without committing a type change; changed
    /// managers or backups are still written to the service.
    /// </summary>
    internal async void RefreshConcurrent()
    {
      IsBusy = true;
      await OnOKConcurrent(true, false /*Do update right way!*/);
      IsBusy = false;
    }

    /// <summary>
    /// Created on first read; re-marks disabled extensions after a level pick.
    /// </summary>
    public ICommand LicenseLevelCommand => _licenseLevelCmd ??= new RelayCommand(() => UpdateExtensionIsDisabled(), false);

    /// <summary>
    /// async void: callers are not held while _lm updates the disabled flags for the current level
    /// on a worker thread.
    /// </summary>
    internal async void UpdateExtensionIsDisabled()
    {
      IsBusy = true;
      await Task.Run(() => _lm.UpdateIsDisabled((int)_licenseLevel));
      IsBusy = false;
    }
    #endregion
    #endregion
    #region Data

    /// <summary>
    /// License manager from the core module, used for the authorization portal.
    /// </summary>
    private LicenseManager _licenseMgr;
    /// <summary>
    /// Type resolved by the last RefreshAsync; the OK path and CheckCoreLicense act on this, not on
    /// the picker's value.
    /// </summary>
    private LicenseType _licenseType;
    /// <summary>
    /// Error the dialog was opened with; SetErrorMessage turns it into LicenseFailureMsg.
    /// </summary>
    private LicenseManager.LicensingErrorCodes _errorCode;
    private ObservableCollection<LicenseItem> _extensionItems;

    //configure page
    private string _origPrimaryManager;
    /// <summary>
    /// Backup string as loaded from the service; HasBackupManagerChanged compares against it and
    /// OnCancel writes it back.
    /// </summary>
    private string _origBackupManger;

    private bool _isBusy;
    private bool _isOKEnbled;

    /// <summary>
    /// Starts true so no manager error is shown before the first check.
    /// </summary>
    private bool _isLicenseMgrValid = true;

    private string _licenseConfigMsg;

    private bool _lockAllLicSettings;
    /// <summary>
    /// Holds the extension data and the lock shared with the bound collections; created before the
    /// constructor body runs.
    /// </summary>
    private LicensingModel _lm = new LicensingModel();

    private string _authorizationFilePath;
    private LicenseServer _licenseServer;
    /// <summary>
    /// Current level; RefreshAsync, the OK handlers and the LicenseLevel setter all write it.
    /// </summary>
    private LicenseLevel _licenseLevel;

    /// <summary>
    /// Set by OnOK and by the borrowed-license branch of OnOKConcurrent.
    /// </summary>
    private bool _hasLicenseLevelChanged;
    private bool _hasLicenseManagerChanged;
    private bool _hasAuthroizationURLChanged;
    private bool _isRestartRequired;
    /// <summary>
    /// Stays true after the user approves a restart until a named user OK fails; it turns OK into a
    /// process shutdown and makes Cancel ask for the restart.
    /// </summary>
    private bool _wasRestartApproved;

    //ones shown
    private bool _isErrorVisble;
    private string _licenseFailureMsg;

    //eslf
    private bool _isPasswordProtectedESLFSelected;
    private bool _showESLFOption;
    private string _password;

    private string _authorizationPortalURL;
    private string _authorizationAGOLURL;
    //For detecting change of the portal URL, whether through AGOL
    // or a local portal
    private string currentLicensePortalURL = "";
    /// <summary>
    /// Fixed at open time; OnOK compares the entered URL against it.
    /// </summary>
    private string origLicensePortalURL = "";

    private bool _isContentEnabled = true;
    private bool _canEditLicSettings = true;
    private bool _isCUExtensionGridEnabled = true;
    private bool _isCULicenseManagerEnabled = true;
    private bool _isCULicenseLevelEnabled = true;
    private bool _isPortalConfigEnabled = true;
    /// <summary>
    /// Off until a new primary manager is typed.
    /// </summary>
    private bool _canRefresh = false;
    #endregion

    #region Commands
    private ICommand _helpCmd;
    private ICommand _okCmd;
    private ICommand _cancelCmd;
    private ICommand _repairCmd;
    private ICommand _browseLicenseFileCmd;
    private ICommand _machineIDsCmd;

    private ICommand _removeBackupCmd;
    private ICommand _addBackupCmd;

    #region Single Use Commands
    private ICommand _authorizeCmd;
    private ICommand _deauthorizeCmd;
    private ICommand _refreshCmd;
    #endregion

    #region Concurrent Use Commands
    private ICommand _refreshConcurrentCmd;
    private ICommand _licenseLevelCmd;
    #endregion

    #endregion
  }
}
