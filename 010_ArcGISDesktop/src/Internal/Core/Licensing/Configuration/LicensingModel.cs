using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Registry;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Core.Licensing.Configuration
{
  /// <summary>
  /// One row of the licensing configuration's list: the core product or an extension, with what
  /// the licence service answers about it for the chosen licence type.
  /// </summary>
  internal class LicenseItem : PropertyChangedBase
  {
    private bool _isChecked;
    private bool _isAvailable;
    private bool _isDisabled;
    private string _expiration = string.Empty;
    private int _availableCount;

    public int Code { get; set; }
    public string Feature { get; set; }
    public bool IsCoreProduct { get; set; }

    /// <summary>The extension is to be checked out at start (persisted) or is checked out.</summary>
    public bool IsChecked
    {
      get => _isChecked;
      set => SetProperty(ref _isChecked, value, () => IsChecked);
    }

    public bool IsAvailable
    {
      get => _isAvailable;
      set => SetProperty(ref _isAvailable, value, () => IsAvailable);
    }

    /// <summary>The extension can't be used at the chosen core level.</summary>
    public bool IsDisabled
    {
      get => _isDisabled;
      set => SetProperty(ref _isDisabled, value, () => IsDisabled);
    }

    public string Expiration
    {
      get => _expiration;
      set => SetProperty(ref _expiration, value, () => Expiration);
    }

    public int AvailableCount
    {
      get => _availableCount;
      set => SetProperty(ref _availableCount, value, () => AvailableCount);
    }
  }

  /// <summary>
  /// The licensing configuration's list of the core product and the extensions the configuration
  /// declares (its monetized products), filled from the licence service.
  /// </summary>
  internal class LicensingModel
  {
    private const int NoError = (int)LicenseManager.LicensingErrorCodes.LICENSE_CODE_NONE;

    /// <summary>Guards ExtensionItems (bound views read it under the same lock).</summary>
    public readonly object Lock = new object();

    public ObservableCollection<LicenseItem> ExtensionItems { get; } = new ObservableCollection<LicenseItem>();

    /// <summary>The extensions the Basic level disallows (queued for return when the level drops to Basic): the declared ones marked basicDisabled.</summary>
    public List<int> basicDisabledExt = new List<int>();

    /// <summary>Extensions switched on or off in the dialog: code, on, feature name.</summary>
    public List<Tuple<int, bool, string>> _modifiedExtensionLicense = new List<Tuple<int, bool, string>>();

    private static ILicensingService Service => LicenseManager.LicensingService;

    /// <summary>The extension products the configuration declares, by code, and whether the Basic level disallows them.</summary>
    private static IEnumerable<(int code, string caption, bool basicDisabled)> DeclaredExtensions()
    {
      var records = FrameworkApplication.CustomizationRegistry?.GetCustomizationRecords(esriCustomizationRecordType.esriCustomizationRecordTypeMonetizedExtension);
      if (records == null)
        yield break;
      foreach (var record in records.Values.OfType<ProductRecord>())
      {
        if (int.TryParse(record.Code, out int code))
          yield return (code, string.IsNullOrEmpty(record.Caption) ? record.ID : record.Caption,
            string.Equals(record.ReadAttribute("basicDisabled"), "true", StringComparison.OrdinalIgnoreCase));
      }
    }

    /// <summary>
    /// True when the extension of the code is licensed (named user, single use or, unless
    /// noConnect, the concurrent licence manager); productLevel is the code, -1 when it isn't one.
    /// </summary>
    public static bool AreExtensionsAvailable(string code, bool noConnect, out int productLevel)
    {
      if (!int.TryParse(code, out productLevel))
      {
        productLevel = -1;
        return false;
      }
      return Service.IsExtensionLicenseAvailable(productLevel) || Service.IsCUExtensionLicenseAvailable(productLevel, noConnect);
    }

    /// <summary>Fills the item from the service's answer for the licence type.</summary>
    private static void UpdateAvailability(LicenseItem item, LicenseType licenseType, string licenseManager, bool noConnect)
    {
      string expiration = string.Empty;
      int count = 0;
      switch (licenseType)
      {
        case LicenseType.CONCURRENT:
          item.IsAvailable = !noConnect && Service.AuthConfiguration_CheckFeatureAvailabilityConcurrentUse(item.Code, licenseManager ?? string.Empty, out expiration, out count) == NoError;
          break;
        case LicenseType.SINGLE:
          item.IsAvailable = Service.AuthConfiguration_CheckFeatureAvailabilitySingleUse(item.Code, out expiration) == NoError;
          break;
        default:
          item.IsAvailable = Service.IsExtensionLicenseAvailable(item.Code);
          break;
      }
      item.Expiration = expiration ?? string.Empty;
      item.AvailableCount = count;
    }

    private static LicenseItem CreateCoreItem(LicenseType licenseType, int coreLevel, string licenseManager, bool noConnect)
    {
      var item = new LicenseItem { Code = coreLevel, Feature = ((LicenseLevel)coreLevel).ToString(), IsCoreProduct = true };
      UpdateAvailability(item, licenseType, licenseManager, noConnect);
      item.IsChecked = item.IsAvailable;
      return item;
    }

    /// <summary>
    /// Rebuilds the list: the core product of the level, then each declared extension with its
    /// availability; an extension is checked when it is persisted or checked out (or borrowed).
    /// </summary>
    public void GetExtensionItemsWithCoreProduct(LicenseType licenseType, int coreLevel, string licenseManager, bool noConnect, bool borrowed)
    {
      var items = new List<LicenseItem> { CreateCoreItem(licenseType, coreLevel, licenseManager, noConnect) };
      basicDisabledExt.Clear();
      foreach (var (code, caption, basicDisabled) in DeclaredExtensions())
      {
        if (basicDisabled)
          basicDisabledExt.Add(code);
        var item = new LicenseItem { Code = code, Feature = caption };
        UpdateAvailability(item, licenseType, licenseManager, noConnect);
        item.IsChecked = Service.ExtensionManager_IsExtensionPersisted(code) || Service.ExtensionManager_IsExtensionCheckedOut(code)
          || (borrowed && Service.ExtensionManager_IsFeatureBorrowed(code) != 0);
        items.Add(item);
      }
      lock (Lock)
      {
        ExtensionItems.Clear();
        foreach (var item in items)
          ExtensionItems.Add(item);
      }
      UpdateIsDisabled(coreLevel);
    }

    /// <summary>Puts the core product row of the level first in the list (replacing the old one when asked).</summary>
    public void UpdateCoreProductInAvailabilityList(LicenseType licenseType, string licenseManager, int coreLevel, bool replaceCore, bool noConnect)
    {
      var core = CreateCoreItem(licenseType, coreLevel, licenseManager, noConnect);
      lock (Lock)
      {
        var old = ExtensionItems.FirstOrDefault(i => i.IsCoreProduct);
        if (old != null && replaceCore)
          ExtensionItems.Remove(old);
        if (old == null || replaceCore)
          ExtensionItems.Insert(0, core);
      }
      UpdateIsDisabled(coreLevel);
    }

    /// <summary>At the Basic level the extensions Basic disallows are disabled.</summary>
    public void UpdateIsDisabled(int coreLevel)
    {
      lock (Lock)
      {
        foreach (var item in ExtensionItems.Where(i => !i.IsCoreProduct))
          item.IsDisabled = coreLevel == (int)LicenseLevel.Basic && basicDisabledExt.Contains(item.Code);
      }
    }

    /// <summary>Checks the extension out; true when the service then holds it checked out.</summary>
    public Task<bool> CheckOutExtensionAsync(int code) => Task.Run(() =>
    {
      Service.ExtensionManager_CheckOutExtension(code);
      return Service.ExtensionManager_IsExtensionCheckedOut(code);
    });

    /// <summary>Returns the extension; true when the service no longer holds it checked out.</summary>
    public Task<bool> ReturnExtensionAsync(int code) => Task.Run(() =>
    {
      Service.ExtensionManager_ReturnExtension(code);
      return !Service.ExtensionManager_IsExtensionCheckedOut(code);
    });
  }
}
