/*
 * Routes a date-range string to the current online search helper: DateModifiedVM instances set its
 * modified-date query, and other instances set its created-date query.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core.Search;


namespace ArcGIS.Desktop.Internal.Catalog
{
	class DateCreatedVM : CustomControl
	{
		public string DateRange
		{
			set
			{
				var osh = GeoDatabaseModule.Current.CurrentOnlineSearchHelper as OnlineSearchHelper;
				// Without a current online search helper, the value is dropped.
				if (osh != null)
				{
					if (!(this is DateModifiedVM))
					{
						osh.DateCreatedQuery = value;
						return;
					}

					if(this is DateModifiedVM )
					{
						osh.DateModifiedQuery = value;
						return;
					}
				}
			}
		}
		public DateCreatedVM()
		{

		}
	}
}
