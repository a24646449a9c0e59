using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Core.Portal
{
  /// <summary>
  /// An item of the active portal (an item, folder or group). Beside its item record it keeps what
  /// the portal says of it that the record has no place for (sharing, owner, folder, creation time,
  /// ratings, status), handed to <see cref="Init"/> by name as the portal's JSON names it.
  /// </summary>
  public class OnlineItem : Item
  {
    private Badges? _badges;

    /// <summary>The pane's search helper (filters, sort) of the item's last first-page fetch.</summary>
    internal ArcGIS.Desktop.Core.Search.OnlineSearchHelper _onlineHelper;

    /// <summary>The fetch's search helper; an appended page keeps the one of its first page.</summary>
    internal ArcGIS.Desktop.Core.Search.OnlineSearchHelper GetSearchHelper(ArcGIS.Desktop.Internal.Core.BrowseConcerns concerns, bool isAppend)
    {
      if (!isAppend || _onlineHelper == null)
        _onlineHelper = concerns?.OnlineSearchHelper;
      return _onlineHelper;
    }

    private Dictionary<string, string> _settings = new Dictionary<string, string>();

    protected internal OnlineItem(ItemInfoValue iiv) : base(iiv)
    {
    }

    /// <summary>Takes the portal's values; returns the item itself.</summary>
    internal OnlineItem Init(Dictionary<string, string> settings)
    {
      _settings = new Dictionary<string, string>(settings ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
      return this;
    }

    /// <summary>The item record, as the portal item classes read it.</summary>
    protected internal ItemInfoValue _itemInfoValue => ItemInfoValue;

    private string Setting(string name) => _settings.TryGetValue(name, out var value) ? value ?? string.Empty : string.Empty;

    private int IntSetting(string name) => int.TryParse(Setting(name), out var value) ? value : 0;

    internal string AccessInternal => Setting("access");
    internal string BaseUrlInternal => Setting("baseurl");
    internal string CreatedInternal => Setting("created");
    internal string OwnerNameInternal => Setting("owner");
    internal string FolderIdInternal => Setting("ownerFolder");
    internal string SortOrderInternal => Setting("sortOrder");
    internal string SortFieldInternal => Setting("sortField");

    /// <summary>Who may see the item: its "access" ("private", "shared", "org", "public").</summary>
    internal Access Access
    {
      set => _settings["access"] = value == Access.Organization ? "org" : value.ToString().ToLowerInvariant();
      get
      {
        switch (AccessInternal.ToLowerInvariant())
        {
          case "public":
            return Access.Public;
          case "org":
          case "organization":
            return Access.Organization;
          case "shared":
            return Access.Shared;
          default:
            return Access.Private;
        }
      }
    }

    internal override string Owner => OwnerNameInternal;
    internal override bool SupportsOwner => true;

    internal int AvgRating { get => IntSetting("avgRating"); set => _settings["avgRating"] = value.ToString(); }
    internal int NumViews { get => IntSetting("numViews"); set => _settings["numViews"] = value.ToString(); }
    internal int ScoreCompleteness { get => IntSetting("scoreCompleteness"); set => _settings["scoreCompleteness"] = value.ToString(); }
    internal string OrgID { get => Setting("orgId"); set => _settings["orgId"] = value; }
    internal bool IsOpenData { get => Setting("isOpenData") == bool.TrueString; set => _settings["isOpenData"] = value.ToString(); }

    /// <summary>Who may join a group: "collaboration", "org" or "none".</summary>
    internal string MembershipAccess { get => Setting("membershipAccess"); set => _settings["membershipAccess"] = value; }

    /// <summary>A group's capabilities ("updateitemcontrol", "distributed"), comma separated by the portal.</summary>
    internal IReadOnlyList<string> Capabilities
    {
      get => Setting("capabilities").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim()).ToList();
      set => _settings["capabilities"] = string.Join(",", value ?? new List<string>());
    }

    /// <summary>The name the item credits, else the one in its record.</summary>
    internal string Credits => string.IsNullOrEmpty(Setting("accessInformation")) ? ItemInfoValue.credits : Setting("accessInformation");

    /// <summary>The status the portal gives the item ("contentStatus") as badges.</summary>
    internal Badges Badges
    {
      set => _badges = value;
      get
      {
        if (_badges.HasValue)
          return _badges.Value;
        var badges = Badges.None;
        foreach (var status in Setting("contentStatus").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()))
        {
          if (status == "org_authoritative")
            badges |= Badges.AuthoritativeOrg;
          else if (status == "public_authoritative")
            badges |= Badges.AuthoritativePublic;
          else if (status == "deprecated")
            badges |= Badges.Deprecated;
        }
        return badges;
      }
    }
  }
}
