/*
 * ItemPlace is an Item that stands for a top-level browse place, built from an ItemInfoValue
 * filled in by hand. The static factories each create one place with a fixed guid, name, title and
 * typeID, and all of them mark the place as a container. Fetch picks a handler by typeID, and only
 * the online handler does any work. It adds six cached container children, renames the "All
 * Online" child to the active portal's name when that can be read, and then loads the portal's
 * category schema into CoreModule.Current.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	using Desktop.Core;
	using ESRI.ArcGIS.ItemIndex;
	using System;

	internal class ItemPlace : Item
	{
		#region Constructor

		internal ItemPlace(ItemInfoValue iiv)
			: base(iiv) { }

		protected internal override void Fetch(BrowseConcerns concerns)
		{
			// A typeID that matches none of these cases falls through without adding children. The
			// computer and project handlers are empty, so only the online case changes anything.
			switch (ItemInfoValue.typeID)
			{
				case "elravo_place_computer":
					FetchComputer(concerns);
					break;

				case "elravo_place_online":
					FetchOnline(concerns);
					break;

				case "elravo_place_project":
					FetchProject(concerns);
					break;
			}
		}

		#endregion Constructor

		#region Static methods

		internal static ItemPlace CreateOnlineItemPlace()
		{
			ItemPlace onlinePlace = new ItemPlace(new ItemInfoValue()
			{
				guid = "121D6470-5326-40A5-95C7-632B87F5E885",
				isContainer = "true",
				name = "OnlinePlace",
				title = "Online",
				typeID = "elravo_place_online"
			});

			// Set ID to timestamp of this instance's creation.
			DateTime dt = DateTime.Now;
			// The ticks are 100-nanosecond units since 1 January of year 1 in UTC, written as a
			// decimal string. Online places created at different instants therefore get different
			// CacheIDs, but two created within the same tick would share one.
			dt = dt.ToUniversalTime();
			onlinePlace.CacheID = dt.Ticks.ToString();

			return onlinePlace;
		}

		internal static ItemPlace CreateComputerItemPlace()
		{
			ItemPlace computerPlace = new ItemPlace(new ItemInfoValue()
			{
				guid = "E5C375EB-D225-4564-9E84-E05EED3B0CFE",
				isContainer = "true",
				name = "ComputerPlace",
				title = "Desktop",
				typeID = "esri_browsePlaces_Computer"
			});

			return computerPlace;
		}

		internal static ItemPlace CreateRasterFunctionsItemPlace()
		{
			ItemPlace rasterFunctionsPlace = new ItemPlace(new ItemInfoValue()
			{
				guid = "5A3EEB09-7341-4D77-9F4B-E038B02B8EC2",
				isContainer = "true",
				name = "RasterFunctions",
				title = "Raster Functions",
				typeID = "esri_browsePlaces_RasterFunctions"
			});

			return rasterFunctionsPlace;
		}

		internal static ItemPlace CreateProjectItemPlace()
		{
			ItemPlace projectPlace = new ItemPlace(new ItemInfoValue()
			{
				guid = "846DEB65-D67C-49EE-8781-82C52F16439B",
				isContainer = "true",
				name = "ProjectPlace",
				title = "Project",
				typeID = "elravo_place_project"
			});

			return projectPlace;
		}

		#endregion Static methods

		#region Private methods

		private void FetchComputer(BrowseConcerns concerns)
		{
			// nothing to do for computer place
		}

		/// <summary>
		/// Children are added in a fixed order: user content, favorites, groups, organization, all
		/// online, then Living Atlas. Each is built by
		/// ItemCacheFactory.Current.CreateCachedProjectItem with false as the second argument, and
		/// the custom categories are refreshed after all of them have been added.
		/// </summary>
		private void FetchOnline(BrowseConcerns concerns)
		{
			// "My Content"
			ItemInfoValue myContent = new ItemInfoValue()
			{
				guid = "767011E7-AF5A-4147-80D8-61493D254505",
				isContainer = "true",
				name = "UserContent",
				title = ArcGIS.Desktop.Internal.Core.Properties.Resources.MyContent,
				typeID = "esri_browsePlaces_Online_UserContent"
			};
			((IItemInternal)this).AddChild(ItemCacheFactory.Current.CreateCachedProjectItem(myContent, false));

			ItemInfoValue myFavorite = new ItemInfoValue()
			{
				guid = "AE6289D1-B3A7-41B9-95C5-678A27116E62",
				isContainer = "true",
				name = "MyFavorites",
				title = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOnlineMyFavorites,
				typeID = "esri_browsePlaces_Online_MyFavorites"
			};
			((IItemInternal)this).AddChild(ItemCacheFactory.Current.CreateCachedProjectItem(myFavorite, false));

			// "My Group"
			ItemInfoValue myGroup = new ItemInfoValue()
			{
				guid = "22EEF7F8-54A8-4CB8-8971-26EED849979F",
				isContainer = "true",
				name = "UserGroups",
				title = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOnlineMyGroups,
				typeID = "esri_browsePlaces_Online_UserGroups"
			};
			((IItemInternal)this).AddChild(ItemCacheFactory.Current.CreateCachedProjectItem(myGroup, false));

			// "My Organization"
			ItemInfoValue myOrganization = new ItemInfoValue()
			{
				guid = "AE6289D1-B3A7-41B9-95C5-678A27116E61",
				isContainer = "true",
				name = "MyOrganization",
				title = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOnlineMyOrganization,
				typeID = "esri_browsePlaces_Online_MyOrganization"
			};
			((IItemInternal)this).AddChild(ItemCacheFactory.Current.CreateCachedProjectItem(myOrganization, false));

			// "All Online" portal name . 
			ItemInfoValue allContent = new ItemInfoValue()
			{
				guid = "3D8CC26A-0308-4EDC-A554-58E017C1CDF7",
				isContainer = "true",
				name = "AllContent",
				title = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOnlineAllOnline,
				typeID = "esri_browsePlaces_Online_FeaturedItems"
			};
			// The item is created before the portal is queried, so a portal name found later has
			// to be written to both the item and its info value.
			Item allOnlineItem = ItemCacheFactory.Current.CreateCachedProjectItem(allContent, false);
			//// Get the portal name
			CoreModule.OnlinePortalResponse resultPortal = null;
			// The portal is queried only when an active portal exists. If the request or the JSON
			// parse throws, the exception is swallowed, resultPortal stays null, the resource
			// title is kept, and the category step below is skipped.
			if (ArcGISPortalManager.Current.GetActivePortal() != null)
			{
				try
				{
					resultPortal = Newtonsoft.Json.JsonConvert.DeserializeObject<CoreModule.OnlinePortalResponse>(CoreModule.AGOBrowseService.GetPortalsSelf());
					if (resultPortal != null)
					{
						allContent.title = resultPortal.PortalName;
						// The item was already built from allContent, so changing allContent.title
						// alone would not rename it. Its Title is set directly as well.
						allOnlineItem.Title = resultPortal.PortalName;
					}
				}
				catch { }
			}
			((IItemInternal)this).AddChild(allOnlineItem);

			// "LivingAtlas"
			ItemInfoValue livingAlas = new ItemInfoValue()
			{
				guid = "AE6289D1-B3A7-41B9-95C5-678A27116E60",
				isContainer = "true",
				name = "LivingAtlas",
				title = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOnlineLivingAtlas,
				typeID = "esri_browsePlaces_OnlineLivingAtlasPlace"
			};
			((IItemInternal)this).AddChild(ItemCacheFactory.Current.CreateCachedProjectItem(livingAlas, false));

			// Categories load only from a portal response with a non-empty ID. An empty schema
			// string leaves CustomCategories as it was. These calls sit outside the try, so a
			// failure here propagates out of Fetch.
			if (resultPortal != null)
			{
				if (!String.IsNullOrEmpty(resultPortal.ID))
				{
					string jsonCategories = CoreModule.AGOBrowseService.GetCategorySchema(resultPortal.ID);
					if (!String.IsNullOrEmpty(jsonCategories))
					{
						CoreModule.OnlineCategories custom_categories = Newtonsoft.Json.JsonConvert.DeserializeObject<CoreModule.OnlineCategories>(jsonCategories);
						// Update Custom Categories in CoreModule.
						CoreModule.Current.CustomCategories = custom_categories;
					}

				}
			}
		}

		private void FetchProject(BrowseConcerns concerns)
		{
		}

		#endregion Private methods
	}
}
