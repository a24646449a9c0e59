namespace ArcGIS.Desktop.Internal.Core
{
	using ArcGIS.Desktop.Core.Events;
	using ArcGIS.Desktop.Internal.DesktopService;
	using ESRI.ArcGIS.ItemIndex;
	using ArcGIS.Desktop.Internal.Core.Events;
	using ArcGIS.Desktop.Framework.Threading.Tasks;


	internal class ItemInfoHelperSync : IItemInfoHelperSync
	{
		/// <summary>
		/// Entries with an empty catalog path are ignored entirely. Nothing is updated or published
		/// for them.
		/// </summary>
		void IItemInfoHelperSync.UpdateItemInfo(ref ItemInfoValue iiv)
		{
			if (!string.IsNullOrEmpty(iiv.catalogPath))
			{
				ItemCacheFactory.Current.UpdateItemInfo(iiv);

				// A CIMPATH path refers to an item stored in the project, so changing it must mark
				// the open project dirty.
				if (iiv.catalogPath.StartsWith("CIMPATH="))
				{
					var proj = ArcGIS.Desktop.Core.Project.Current;
					if (proj is not null)
						proj.SetDirty(true);
				}

				// Thumbnails are refreshed only when the project file itself changed or when the
				// open project is a portal project.
				if (ArcGIS.Desktop.Core.Project.Current != null &&
					(iiv.catalogPath.EndsWith(".aprx") || ArcGIS.Desktop.Core.Project.Current.IsPortalProject))
				{
					// Publishing is marshalled onto the WPF dispatcher because thumbnail
					// subscribers touch UI objects.
					QueuedTask.Run(() =>
					{
						// Needed for wider WPF thread unsafe calls
						System.Windows.Application.Current.Dispatcher.Invoke(() =>
						{
							// All views subscribe to this event and will
							// reevaluate their thumbnail creation, when they did this, the event is fired!
							ThumbnailUpdatedEvent.Publish(new ThumbnailUpdatedEventArgs(false));
						});

					});

				}
			}
		}
	}
}
