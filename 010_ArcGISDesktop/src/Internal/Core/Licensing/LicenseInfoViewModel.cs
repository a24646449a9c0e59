/*
 * Shows the fulfillment details of one licensed feature. InitializeAsync creates the view model
 * and awaits Initialize, which fetches the feature's product details from the license manager.
 * Each key and value pair becomes a LicenseDetailItem, with the value rewritten as display text
 * for the expiration. LicenseDetailItem holds the feature, fulfillment ID and expiration text,
 * raising change notifications; OK sets DialogResult to true.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Core.Licensing
{
  /// <summary>
  /// ViewModel for individual license details.
  /// </summary>
  internal class LicenseDetailItem : PropertyChangedBase
  {
    public LicenseDetailItem(string feature, string fid, string expires)
    {
      Feature = feature;
      Expires = expires;
      FulfillmentID = fid;
    }

    private string _feature;

    public string Feature
    {
      get { return _feature; }
      set
      {
        SetProperty<string>(ref _feature, value, () => Feature);
      }
    }

    private string _expires;

    public string Expires
    {
      get { return _expires; }
      set
      {
        SetProperty<string>(ref _expires, value, () => Expires);
      }
    }

    private string _fulfillmentId;

    public string FulfillmentID
    {
      get { return _fulfillmentId; }
      set
      {
        SetProperty<string>(ref _fulfillmentId, value, () => FulfillmentID);
      }
    }
  }
  /// <summary>
  /// ViewModel for individual license details.
  /// </summary>
  internal class LicenseInfoViewModel : ViewModelBase
  {
    #region Private fields

    private ICommand _okCmd;
    private bool? _dialogResult;

    private ObservableCollection<LicenseDetailItem> _detailItems;

    /// <summary>
    /// This factory returns the view model only after its list is filled; one created with new has
    /// a null LicenseDetailItems until Initialize runs.
    /// </summary>
    public static async Task<LicenseInfoViewModel> InitializeAsync(string feature)
    {
      LicenseInfoViewModel vm = new LicenseInfoViewModel();
      await vm.Initialize(feature);
      return vm;
    }
    
    /// <summary>
    /// Each call creates a new collection, so a second call replaces the list without a change
    /// notification on LicenseDetailItems.
    /// </summary>
    public async Task Initialize(string feature)
    {
      LicenseManager licenseManager = CoreModule.GetLicenseManager();

      _detailItems = new ObservableCollection<LicenseDetailItem>();

      var details = await licenseManager.GetProductDetailsAsync(feature);

      foreach (var fulfillmentPair in details)
      {
        string expiresValue = string.Empty;
        DateTime expiresDate;
        // A parseable value becomes a short date in the current culture, the literal "permanent"
        // becomes the never-expires text, and anything else is shown as it is.
        if (DateTime.TryParse(fulfillmentPair.Value, out expiresDate))
          expiresValue = expiresDate.ToShortDateString();
        else if (fulfillmentPair.Value == "permanent")
          expiresValue = LicensingRes.ExpiresNever;
        else
          expiresValue = fulfillmentPair.Value;

        _detailItems.Add(new LicenseDetailItem(feature, fulfillmentPair.Key, expiresValue));
      }
    }
    #endregion Private fields

    #region Properties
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

    public ObservableCollection<LicenseDetailItem> LicenseDetailItems { get { return _detailItems; } }

    

    public ICommand OkCommand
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
    #endregion Properties

    #region Private methods

    private void OnOk()
    {
      this.DialogResult = true;
    }
    #endregion Private methods
  }
}
