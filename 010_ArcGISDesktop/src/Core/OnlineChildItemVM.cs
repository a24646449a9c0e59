/*
 * Builds a display model for one online portal item: it copies the item's rating, view and
 * completeness counts, and turns its capabilities, membership access, sharing level and badge
 * flags into icons, tooltip text and booleans. All of this happens once, in Init, which the
 * constructor calls. Init takes images from the running WPF application's resources and text from
 * the resource class. For authoritative public items it looks up an organization name through a
 * browse service and stores it in a static dictionary that every instance shares, so later items
 * from the same organization skip the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Newtonsoft.Json;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Core;
using Properties = ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Core
{
  internal class OnlineChildItemVM : ItemBaseVM
  {
    /// <summary>
    /// The delay-loading flag and parent go to the base class before Init fills in this item's
    /// state.
    /// </summary>
    public OnlineChildItemVM(OnlineItem item, bool delayLoadingChildren = true, ItemBaseVM parent = null)
      : base(delayLoadingChildren, parent)
    {
      Init(item);
    }

    public override bool ShowBadges => true;

    public bool IsCapabilities { get; set; }
    public ImageSource CapabilitiesIcon { get; set; }
    public string CapabilitiesTip { get; set; }

    public ImageSource MembershipAccessIcon { get; set; }
    public string MembershipAccessTip { get; set; }
    public bool IsMembershipAccess { get; set; }

    public int AvgRating { get; set; }

    public int NumViews { get; set; }

    public int ScoreCompleteness { get; set; }


    private void Init(OnlineItem portalItem)
    {
      // A null item leaves every property at its default: false, null or zero.
      if (portalItem == null)
        return;

      AvgRating = portalItem.AvgRating;
      NumViews = portalItem.NumViews;
      ScoreCompleteness = portalItem.ScoreCompleteness;

      if (portalItem.Capabilities != null)
      {
        // updateitemcontrol is tested before distributed, so an item that has both shows only the
        // shared-update icon and tip.
        if (portalItem.Capabilities.Contains("updateitemcontrol"))
        {
          CapabilitiesIcon = System.Windows.Application.Current.Resources["PortalItem_StatusSharedUpdate16"] as ImageSource;
          CapabilitiesTip = Properties.Resources.PortalGroupSharedUpdate;
          IsCapabilities = true;
        }
        else if (portalItem.Capabilities.Contains("distributed"))
        {
          CapabilitiesIcon = System.Windows.Application.Current.Resources["PortalItem_StatusDistributedCollaboration16"] as ImageSource;
          CapabilitiesTip = Properties.Resources.PortalGroupDistributed;
          IsCapabilities = true;
        }
      }

      // The comparisons are exact and case-sensitive. "org" clears the icon but leaves
      // IsMembershipAccess false and the tip unset. Any value other than these three changes
      // nothing.
      if (portalItem.MembershipAccess == "collaboration")
      {
        MembershipAccessIcon = System.Windows.Application.Current.Resources["PortalItem_StatusPartneredCollaboration16"] as ImageSource;
        MembershipAccessTip = Properties.Resources.PortalGroupPartnered;
        IsMembershipAccess = true;
      }
      else if (portalItem.MembershipAccess == "org")
        MembershipAccessIcon = null;
      else if (portalItem.MembershipAccess == "none")
      {
        MembershipAccessIcon = System.Windows.Application.Current.Resources["PortalItem_StatusAnyOrganization16"] as ImageSource;
        MembershipAccessTip = Properties.Resources.PortalGroupAnyOrg;
        IsMembershipAccess = true;
      }

      // An Access value not listed here leaves AccessImage and AccessTip null.
      switch (portalItem.Access)
      {
        case Access.Organization:
          _accessImage = (ImageSource)System.Windows.Application.Current.Resources["PortalItem_SharingLevelOrganization16"];
          AccessTip = Properties.Resources.SharingOrg;
          break;
        case Access.Public:
          _accessImage = (ImageSource)System.Windows.Application.Current.Resources["PortalItem_SharingLevelPublic16"];
          AccessTip = Properties.Resources.SharingPublic;
          break;
        case Access.Shared:
          _accessImage = (ImageSource)System.Windows.Application.Current.Resources["PortalItem_SharingLevelGroups16"];
          AccessTip = Properties.Resources.SharingShared;
          break;
        case Access.Private:
          _accessImage = (ImageSource)System.Windows.Application.Current.Resources["PortalItem_SharingLevelOwner16"];
          AccessTip = Properties.Resources.SharingOwner;
          break;
      }

      // Badges is a bit set, and each test masks out one flag. AuthoritativePublic is checked
      // before AuthoritativeOrg, so when both bits are set, the public tip with the organization
      // name wins.
      if ((portalItem.Badges & Badges.AuthoritativePublic) != 0)
      {
        // Credits is the starting name, and it stays the name when the item has no OrgID.
        string orgName = portalItem.Credits;
        if (!string.IsNullOrEmpty(portalItem.OrgID))
        {
          // A cached organization avoids a second service call for items from the same
          // organization.
          if (OrgNames.ContainsKey(portalItem.OrgID))
            orgName = OrgNames[portalItem.OrgID];
          else
          {
            try
            {
              // The service result is parsed as JSON, and only its Name is kept; the name is
              // cached only after the request and parse succeed.
              string result = CoreModule.AGOBrowseService.GetOrgProperties(portalItem.OrgID);
              orgName = JsonConvert.DeserializeObject<CoreModule.OnlineOrganizationDeserializeObject>(result).Name;
              OrgNames.Add(portalItem.OrgID, orgName);
            }
            catch (Exception)
            {
              // A failed org lookup or parse keeps the Credits fallback name;
              // nothing is cached, so the next item from the same organization retries the
              // request.
              orgName = portalItem.Credits;
            }
          }
        }
        // The resource string is a format whose placeholder takes the resolved organization name.
        IsAuthorizedTip = string.Format(Properties.Resources.AuthoritativeRecommend, orgName);
        _isAuthorized = true;
      }
      else if ((portalItem.Badges & Badges.AuthoritativeOrg) != 0)
      {
        IsAuthorizedTip = Properties.Resources.AuthoritativeRecommendOrg;
        _isAuthorized = true;
      }

      // These badge flags are independent, so one item can be, for example, both deprecated and
      // Living Atlas.
      if ((portalItem.Badges & Badges.Deprecated) != 0)
        _isDeprecated = true;
      if ((portalItem.Badges & Badges.Retired) != 0)
        _isRetired = true;
      if ((portalItem.Badges & Badges.OpenData) != 0)
        _isOpenData = true;
      if ((portalItem.Badges & Badges.Subscriber) != 0)
        _isSubscriber = true;
      if ((portalItem.Badges & Badges.Premium) != 0)
        _isPremium = true;
      if ((portalItem.Badges & Badges.LivingAtlas) != 0)
        _isLivingAtlas = true;
      if ((portalItem.Badges & Badges.PublicDataCollection) != 0)
        _isDataCollection = true;
    }

    // Private fields
    private bool _isAuthorized = false;
    private bool _isDeprecated = false;
    private bool _isRetired = false;
    private bool _isOpenData = false;
    private bool _isSubscriber = false;
    private bool _isPremium = false;
    private bool _isLivingAtlas = false;
    private bool _isDataCollection = false;

    /// <summary>
    /// The backing field is set only by the Access switch in Init; no setter is exposed.
    /// </summary>
    public ImageSource AccessImage
    {
      get { return _accessImage; }
    }
    private ImageSource _accessImage = null;
    public string AccessTip { get; set; }

    public bool IsAuthorized
    {
      get { return _isAuthorized; }
    }
    /// <summary>
    /// This cache is static, so it lasts for the whole process across all instances, and the shown
    /// code only ever adds entries to it.
    /// </summary>
    private static Dictionary<string, string> OrgNames = new Dictionary<string, string>();
    /// <summary>
    /// This tip is set only when one of the two authoritative badges is present; otherwise it stays
    /// null.
    /// </summary>
    public string IsAuthorizedTip { get; set; }

    public bool IsDeprecated
    { get { return _isDeprecated; } }
    /// <summary>
    /// This tip text, like the other badge tips below, comes from the resource class and does not
    /// depend on the item. Only the matching Is flag varies.
    /// </summary>
    public string IsDeprecatedTip
    {
      get { return Properties.Resources.Portal_Badge_Deprecated; }
    }

    public bool IsOpenData
    { get { return _isOpenData; } }
    public string IsOpenDataTip
    {
      get { return Properties.Resources.PortalGroupOpenData; }
    }

    public bool IsRetired
    { get { return _isRetired; } }
    public string IsRetiredTip
    {
      get { return Properties.Resources.Portal_Badge_Retired; }
    }

    public bool IsSubscriber
    { get { return _isSubscriber; } }
    public string IsSubscriberTip
    {
      get { return Properties.Resources.Portal_Badge_Subscriber; }
    }

    public bool IsPremium
    { get { return _isPremium; } }
    public string IsPremiumTip
    {
      get { return Properties.Resources.Portal_Badge_Premium; }
    }

    public bool IsDataCollection
    { get { return _isDataCollection; } }
    public string IsDataCollectionTip
    {
      get { return Properties.Resources.Portal_Badge_DataCollection; }
    }


    public bool IsLivingAtlas
    { get { return _isLivingAtlas; } }
    public string IsLivingAtlasTip
    {
      get { return Properties.Resources.Portal_Badge_LivingAtlas; }
    }
  }
}
