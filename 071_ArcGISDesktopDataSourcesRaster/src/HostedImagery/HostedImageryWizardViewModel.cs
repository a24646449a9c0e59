using System.Collections.ObjectModel;
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  /// <summary>
  /// Wizard that publishes imagery layers, with four fixed pages, where the last page's processing
  /// state decides whether the wizard may close.
  /// </summary>
  class HostedImageryWizardViewModel : WizardBase
  {
    private HostedImagerySummaryViewModel _procPage;
    private bool _userCanCreateHostedImageryLayer = false;
    #region Data

    private ObservableCollection<IWizardPage> _pages = new ObservableCollection<IWizardPage>();

    #endregion Data

    public HostedImageryWizardViewModel() { }

    public bool IsActiveAndProcessing
    {
      get
      {
        // False while the summary page is not yet created or after UninitializeAsync has cleared
        // it.
        return _procPage?.IsProcessing ?? false;
      }
    }

    #region Overrides

    /// <summary>
    /// Perform initialization
    /// </summary>
    public override Task InitializeAsync(IRealHost host)
    {
      // start with our data object
      WizardData = new HostedImageryWizardData();

      // sync to the currently active portal (if any)
      SyncState(DataSourcesRasterModule.ActivePortal);

      // subscribe to changes in destination portal info after initial sync has happened
      ActivePortalInfoChangedEvent.Subscribe(OnActivePortalInfoChanged, false);

      return base.InitializeAsync(host);
    }

    /// <summary>
    /// override when your wizard page needs to perform shutdown operations and you cannot use
    /// 'IsHidden' to detect this event.  This method is called immediately after 'Close' is called by
    /// the wizard framework.  Its expected that you do not cancel the operation in this method
    /// as its too late.  Use 'IsHidden' if you need to cancel the operation.
    /// Your page should not be considered valid after a call to this method.
    /// </summary>
    public override Task UninitializeAsync()
    {
      // don't keep a reference
      _procPage = null;

      // un-subscribe to changes in destination portal info
      ActivePortalInfoChangedEvent.Unsubscribe(OnActivePortalInfoChanged);

      return base.UninitializeAsync();
    }

    /// <summary>
    /// This method is called prior to a request to hide a Wizard Page.  Any shutdown/cleanup tasks
    /// can occur here.  Return 'false' to cancel the operation.
    /// </summary>
    public override async Task<bool> OnHiddenAsync()
    {
      // cancel the hide if the process is running and the user answers the closing prompt with 'Yes'
      if (_procPage?.IsProcessing ?? false)
      {
        if (MessageBox.Show(string.Format(LocalResources.HostedImageryResources.ActiveWizardClosingPromptMsg,
          LocalResources.HostedImageryResources.WizardName, LocalResources.HostedImageryResources.WizardName),
            LocalResources.HostedImageryResources.WizardTitle, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) == System.Windows.MessageBoxResult.Yes)
        {
          // set our activated flag
          OnActivate(false);
          // Returning false keeps the wizard open and skips UninitializeAsync, so the portal
          // subscription stays active.
          return false;
        }
      }

      // must call this first and wait for it to complete
      await UninitializeAsync();

      // allow the hide
      return true;
    }

    /// <summary>
    /// Sets the helpId for the wizard
    /// </summary>
    /// <param name="helpId"></param>
    public override void SetHelpContextID(string helpId)
    {
      // The passed-in id is always replaced, so callers cannot change the wizard's help topic.
      helpId = "120002881";

      base.SetHelpContextID(helpId);
    }

    /// <summary>
    /// Create a Page with the supplied id, 'null' if the page id is not supported
    /// </summary>
    /// <param name="id">Unique Id for the page</param>
    protected override IWizardPage CreatePage(string id)
    {
      // we dont use this here
      return null;
    }

    /// <summary>
    /// Detect known wizard levels and create_pages
    /// </summary>
    protected override ReadOnlyObservableCollection<IWizardPage> CreatePages()
    {
      var pages = new System.Collections.Generic.List<IWizardPage>();

      // load the wizard pages
      pages.Add(new HostedImageryConfigurationViewModel(this));
      pages.Add(new HostedImageryAddDataViewModel(this));
      pages.Add(new HostedImageryItemDetailsViewModel(this));
      // Kept so closing and IsActiveAndProcessing can check whether publishing is still running.
      pages.Add(_procPage = new HostedImagerySummaryViewModel(this));

      // create our set of pages for the wizard
      _pages = new ObservableCollection<IWizardPage>(pages);

      // return it as a read-only collection
      return new ReadOnlyObservableCollection<IWizardPage>(_pages);
    }

    /// <summary>
    /// Every non-null page is initialized; a null page is rejected rather than passed on.
    /// </summary>
    protected override bool OnBeforePageInitialize(IWizardPage page)
    {
      // you can not return null from this method
      if (page == null)
        return false;

      return true;
    }

    protected override void OnWizardDataChanged(object sender, PropertyChangedEventArgs e)
    {
      base.OnWizardDataChanged(sender, e);
    }

    protected override Task OnWizardFinishAsync()
    {
      try
      {
        // Any exception from closing is reported, and the finish task still completes without
        // error.
        RealHost.Close();
      }
      catch (System.Exception ex)
      {
        DataSourcesRasterUtils.ProcessException(nameof(HostedImageryWizardViewModel), nameof(OnWizardFinishAsync), ex, "");
      }
      return Task.CompletedTask;
    }
    #endregion Overrides

    #region Bindings

    private string _requiresLicenseMsg = string.Empty;

    /// <summary>
    /// Gets the license requirement message.
    /// </summary>
    /// <value>
    /// The license requirement message.
    /// </value>
    public string LicenseRequirementMessage
    {
      get
      {
        return this._requiresLicenseMsg;
      }
      private set
      {
        this.SetProperty(ref _requiresLicenseMsg, value, () => LicenseRequirementMessage);
      }
    }

    /// <summary>
    /// User can create hosted imagery layer
    /// </summary>
    public bool UserCanCreateHostedImageryLayer
    {
      get { return _userCanCreateHostedImageryLayer; }
      private set
      {
        SetProperty(ref _userCanCreateHostedImageryLayer, value, () => UserCanCreateHostedImageryLayer);
      }
    }


    #endregion Bindings

    #region IActivePortalInfo

    /// <summary>
    /// Handle changes to the destination portal.  This would be a user event to change portals
    /// </summary>
    /// <param name="e"></param>
    private void OnActivePortalInfoChanged(ActivePortalInfoChangedEventArgs e)
    {
      // make sure we are updated
      SyncState(e.PortalInfo);
    }

    /// <summary>
    /// Sync state of our self to the specified active portal
    /// </summary>
    /// <param name="info"></param>
    private void SyncState(IActivePortalInfo info)
    {
      DataSourcesRasterUtils.SafeExecute(() =>
      {
        // Either tiled or dynamic imagery permission is enough to allow creating a hosted imagery
        // layer.
        UserCanCreateHostedImageryLayer = info.UserCanCreateTiledImageryLayer || info.UserCanCreateDynamicImageryLayer;
        // The requirement message is set whatever the permission result, so the bound text never
        // depends on the portal.
        LicenseRequirementMessage = LocalResources.HostedImageryResources.AGOLCreateImageryRequirementMsg;
      }, nameof(HostedImageryWizardViewModel), nameof(SyncState));
    }
    #endregion IActivePortalInfo
  }
}
