/*
 * Holds the type ID strings of the online browse places, which other catalog classes use in
 * attributes and item info. Constructing it subscribes OnlineHelper.OnSignOnEvent to both sign-on
 * and active-portal changes, so either event runs the same handler.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Events;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal sealed class OnlinePlaces : ViewModelBase
  {
    #region IOnlinePlaces Members
    public const string esri_browsePlaces_Online_UserContent = "esri_browsePlaces_Online_UserContent";
    public const string esri_browsePlaces_Online_UserGroups = "esri_browsePlaces_Online_UserGroups";
    public const string esri_browsePlaces_Online_LivingAtlas = "esri_browsePlaces_Online_LivingAtlas";
    public const string esri_browsePlaces_Online_FeaturedItems = "esri_browsePlaces_Online_FeaturedItems";

    private object _onlineCollectionsLock = new object();

    public bool IsOrgOnlySearch { get; set; }

    public OnlinePlaces()
    {
      // register for AGOLoginStatusChanged event to update the latest items.
      AGOLSignOnEvent.Subscribe(OnlineHelper.OnSignOnEvent, false);
      ActivePortalChangeEvent.Subscribe(OnlineHelper.OnSignOnEvent, false);
    }

    #endregion
  }
}
