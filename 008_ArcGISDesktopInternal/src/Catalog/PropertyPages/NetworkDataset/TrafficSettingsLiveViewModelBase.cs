/*
 * Shared base for the per-standard live traffic settings view models. Each one tracks whether the
 * user asked to use its standard, whether its settings are valid, and a status message. Changes to
 * validity or message type call ParentSubPage.Validate. Requesting or releasing the standard
 * updates the grand-parent page's set of used standards and marks the sub-page modified, but only
 * once IsInitialized is true. Derived types supply HasAssignedFeed and may override the status,
 * validity and missing-flag updates. CheckPortalTraffic probes the portal's traffic data service
 * to choose a setup message and hyperlinks, and records whether a new proxy item is needed for
 * ShowConfigureTrafficDataServiceDialog.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using static ArcGIS.Desktop.Internal.Core.PortalTrafficDataService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal abstract class TrafficSettingsLiveViewModelBase : ViewModelBase
  {
    #region Static, implement for derived types

    internal abstract bool HasAssignedFeed { get; }

    #endregion Static, implement for derived types

    #region Private fields

    private bool _isSubValid = true;
    private bool _isInitialized = false;
    private bool _isRequestedToUseLiveTrafficStandard = false;
    private bool _isDelaySetModified = false;

    private bool _showMessageLabel;
    private string _messageLabel;
    private MessageType _messageType = MessageType.None;

    // Flags
    private bool _canRequestToUseLiveTrafficStandard;
    private bool _canEditItems;
    private bool _canUpdateTrafficFeedProps;

    // Common Problem
    private bool _showSetupMessageHyperlink = false;
    private bool _showContactMessageHyperlink = false;

    private bool _isPerformingAsyncPortalRequests = false;
    /// <summary>
    /// Set by CheckPortalTraffic and read by ShowConfigureTrafficDataServiceDialog. A check that
    /// finds a working service leaves the previous value in place.
    /// </summary>
    private bool _needCreateNewProxyItem = false;

    private bool _showSetupTrafficDataServiceHyperlinks;

    #endregion Private fields

    public TrafficSettingsLiveViewModelBase(LiveTrafficStandard liveTrafficStandard, TrafficSettingsLiveSubPage parentSubPage)
    {
      Standard = liveTrafficStandard;
      ParentSubPage = parentSubPage;
    }

    #region Internal properties

    protected internal LiveTrafficStandard Standard { get; }
    protected internal TrafficSettingsPropertyPage GrandParentPage => ParentSubPage.ParentPage;
    protected internal TrafficSettingsLiveSubPage ParentSubPage { get; }
    protected internal NetworkDatasetSchemaProps NetworkDatasetSchemaProps => ParentSubPage.NetworkDatasetSchemaProps;

    #endregion Internal properties

    #region Public properties

    public bool IsInitialized
    {
      get => _isInitialized;
      protected set
      {
        // Only the change to true recomputes status and then validity. Status goes first because
        // QuerySubValid reads MessageType.
        if (SetProperty(ref _isInitialized, value))
        {
          if (value /*is set to initialized*/)
          {
            UpdateSubStatus();
            IsSubValid = QuerySubValid();
          }
        }
      }
    }

    public bool IsRequestedToUseLiveTrafficStandard
    {
      get => _isRequestedToUseLiveTrafficStandard;
      set
      {
        if (SetProperty(ref _isRequestedToUseLiveTrafficStandard, value))
        {
          // Before initialization only the field changes, so loading the stored state neither
          // alters the used standards set nor marks the page modified.
          if (GrandParentPage == null || !_isInitialized) return;

          UpdateIsRequestedToUseLiveTrafficStandard(value);
          SetParentSubPageModified();
        }
      }
    }

    /// <summary>
    /// All three conditions must hold. For example, a requested and valid standard with no assigned
    /// feed is not ready.
    /// </summary>
    internal bool IsReadyToUseLiveTrafficStandard => IsRequestedToUseLiveTrafficStandard && IsSubValid && HasAssignedFeed;

    public bool IsSubValid
    {
      get => _isSubValid;
      set
      {
        // sync (src -> dest)
        // input (SubPage -> PropPage)
        if (SetProperty(ref _isSubValid, value))
          ParentSubPage.Validate();
      }
    }

    public bool CanRequestToUseLiveTrafficStandard
    {
      get => _canRequestToUseLiveTrafficStandard;
      set => SetProperty(ref _canRequestToUseLiveTrafficStandard, value);
    }

    public bool CanEditItems
    {
      get => _canEditItems;
      set => SetProperty(ref _canEditItems, value);
    }

    public bool CanUpdateTrafficFeedProps
    {
      get => _canUpdateTrafficFeedProps;
      set => SetProperty(ref _canUpdateTrafficFeedProps, value);
    }

    /// <summary>
    /// Setting true only stores the flag and raises no notification. Setting false marks the
    /// sub-page modified at once.
    /// </summary>
    internal bool IsDelaySetModified
    {
      get => _isDelaySetModified;
      set
      {
        _isDelaySetModified = value;

        // active only when it is not delayed
        if (!value)
          SetParentSubPageModified();
      }
    }

    #region Message

    public bool ShowMessageLabel
    {
      get => _showMessageLabel;
      protected set => SetProperty(ref _showMessageLabel, value);
    }

    public string MessageLabel
    {
      get => _messageLabel;
      protected set => SetProperty(ref _messageLabel, value);
    }

    public MessageType MessageType
    {
      get => _messageType;
      protected set
      {
        // sync (src -> dest)
        // output (SubPage -> Child)
        if (SetProperty(ref _messageType, value))
          ParentSubPage.Validate();
      }
    }

    #endregion Message

    #region Common Problem

    public bool ShowContactMessageHyperlink
    {
      get => _showContactMessageHyperlink;
      set => SetProperty(ref _showContactMessageHyperlink, value);
    }

    public bool ShowSetupMessageHyperlink
    {
      get => _showSetupMessageHyperlink;
      set => SetProperty(ref _showSetupMessageHyperlink, value);
    }

    public string NeedSetupTrafficDataServiceMessage { get; set; } = null;

    public bool IsPerformingAsyncPortalRequests
    {
      get => _isPerformingAsyncPortalRequests;
      set => SetProperty(ref _isPerformingAsyncPortalRequests, value);
    }

    public bool ShowSetupTrafficDataServiceHyperlinks
    {
      get => _showSetupTrafficDataServiceHyperlinks;
      set => SetProperty(ref _showSetupTrafficDataServiceHyperlinks, value);
    }

    #endregion Common Problem

    #endregion Public properties

    #region Internal Methods

    /// <summary>
    /// Recomputes the grand-parent's missing flags from the used standards, the traffic data model,
    /// the historical units domain and the OpenLR settings. Schema properties that are null pass
    /// nulls.
    /// </summary>
    internal virtual void UpdateSubMissingFlags()
    {
      GrandParentPage.MissingFlags = TrafficFlagsContext.QueryUpdatedMissingFlags(
                                       GrandParentPage.UsedLiveTrafficStandards,
                                       NetworkDatasetSchemaProps?.TrafficDataModel,
                                       GrandParentPage.HistoricalUnitsDomain,
                                       NetworkDatasetSchemaProps?.OpenLRTraffic);
    }

    internal virtual void UpdateSubStatus()
    {
      ResetSubStatus();
    }

    // Only related to MessageType & feed
    internal virtual bool QuerySubValid()
    {
      // Only an explicit false skips the check. A null UsesTraffic falls through to the normal
      // rules.
      if (GrandParentPage.NetworkDatasetSchemaProps?.UsesTraffic == false)
        return true;

      var hasTz = NetworkDatasetSchemaProps?.AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.TimeZone) ?? false;
      // An unrequested standard is always valid. A requested one needs the time-zone usage flag
      // and a message type other than Error, so a Warning passes but a dataset without time zones
      // does not.
      return !IsRequestedToUseLiveTrafficStandard || (
        hasTz &&
       (MessageType != MessageType.Error)
      );
    }

    internal virtual void UpdateIsRequestedToUseLiveTrafficStandard(bool isRequestedToUseLiveTrafficStandard)
    {
      // A null set is ignored, so the request flag can change without recording the standard.
      var sets = GrandParentPage.UsedLiveTrafficStandards;
      if (sets == null) return;

      if (isRequestedToUseLiveTrafficStandard)
        sets.Add(Standard);
      else
        sets.Remove(Standard);
    }

    protected bool QueryCanUpdateTrafficFeedProps()
    {
      var schemaType = TrafficFlagsContext.GetFeedTrafficSchemaType(Standard);

      var hasTz = NetworkDatasetSchemaProps?.AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.TimeZone) ?? false;
      // Updating the feed needs all three: schema support for feed updates, the time-zone flag,
      // and the schema type for this standard being usable under the current missing flags.
      bool canUpdate = (NetworkDatasetSchemaProps?.CanSupportUpdateTrafficFeed ?? false) &&
                hasTz &&
                TrafficFlagsContext.CanUseAtomicFlag(GrandParentPage.MissingFlags, schemaType);

      return canUpdate;
    }

    /// <summary>
    /// Setting MessageType to None can itself trigger ParentSubPage.Validate.
    /// </summary>
    protected void ResetSubStatus()
    {
      ShowMessageLabel = false;
      MessageType = MessageType.None;
      MessageLabel = string.Empty;
    }

    protected void SetParentSubPageModified() => ParentSubPage.SetModified(Standard);

    internal async Task CheckPortalTraffic(string portalUri)
    {
      // A null URI returns before the message and hyperlinks are reset, so earlier results stay
      // visible.
      if (portalUri is null) return;
      NeedSetupTrafficDataServiceMessage = null;
      ShowSetupMessageHyperlink = false;
      ShowContactMessageHyperlink = false;
      await QueuedTask.Run(async () =>
      {
        try
        {
          IsPerformingAsyncPortalRequests = true;

          var portal = ArcGISPortalManager.Current.GetPortal(new Uri(portalUri));
          // A portal that is missing or not signed in ends the check with the message cleared and
          // both hyperlinks hidden.
          if (!(portal?.IsSignedOn() == true)) return;

          var trafficServiceInfo = await GetPortalDescriptionAsync(portal);
          if (!trafficServiceInfo.isPortal) return;

          string serviceUrl = trafficServiceInfo?.helperServices?.trafficData?.url;
          // No traffic data helper service is configured: offer setup and ask for a new proxy
          // item.
          if (serviceUrl is null)
          {
            ShowSetupMessageHyperlink = true;
            NeedSetupTrafficDataServiceMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupErrorServiceNotSetupped;
            _needCreateNewProxyItem = true;
          }
          else
          {
            var serviceErr = await CheckTrafficDataServiceAsync(serviceUrl);
            // Every service error first offers setup. Only the inaccessible case, CONT_0001, needs
            // a new proxy item, and a 403 with subcode 2 also offers the contact link.
            if (serviceErr.error is not null)
            {
              ShowSetupMessageHyperlink = true;
              if (serviceErr.error.messageCode == "CONT_0001")
              {
                NeedSetupTrafficDataServiceMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupErrorServiceInaccessible;
                _needCreateNewProxyItem = true;
              }
              else if (serviceErr.error.code == 403 && serviceErr.error.subcode == 2)
              {
                // CONT_0002
                ShowContactMessageHyperlink = true;
                NeedSetupTrafficDataServiceMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupErrorExtensionExpired;
                _needCreateNewProxyItem = false;
              }
              else
              {
                NeedSetupTrafficDataServiceMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupErrorServiceNotAuthenticated;
                _needCreateNewProxyItem = false;
              }
            }
          }

          // Only org_admin, compared case-insensitively, keeps the setup link. Other users get the
          // insufficient-rights message instead, while any contact link stays.
          if (ShowSetupMessageHyperlink)
          {
            if (!string.Equals(trafficServiceInfo?.user?.role, "org_admin", StringComparison.OrdinalIgnoreCase))
            {
              NeedSetupTrafficDataServiceMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupErrorInsufficientRights;
              ShowSetupMessageHyperlink = false;
            }
          }
        }
        catch (Exception ex)
        {
          // The exception text replaces any message and hides both hyperlinks.
          NeedSetupTrafficDataServiceMessage = ex.Message;
          ShowContactMessageHyperlink = false;
          ShowSetupMessageHyperlink = false;
        }
        finally
        {
          IsPerformingAsyncPortalRequests = false;
        }
      });
    }

    /// <summary>
    /// Returns false without showing a dialog if the view model fails to initialize. Otherwise it
    /// returns the dialog's result, which may be null.
    /// </summary>
    internal async Task<bool?> ShowConfigureTrafficDataServiceDialog(Uri portalUri)
    {
      var portal = ArcGISPortalManager.Current.GetPortal(portalUri);
      var vmTrafficDataService = new ConfigureTrafficDataServiceViewModel();
      await vmTrafficDataService.Initialize(portal, _needCreateNewProxyItem);
      if (!vmTrafficDataService.IsInitialized)
        return false;

      DialogManager.ShowDialog(vmTrafficDataService);
      return vmTrafficDataService.DialogResult;
    }

    #endregion Internal Methods
  }
}
