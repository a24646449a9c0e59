/*
 * Adds nothing; its type alone routes DateRange to the modified-date query.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core.Search;


namespace ArcGIS.Desktop.Internal.Catalog
{
	class DateModifiedVM : DateCreatedVM
    {
		public DateModifiedVM() { }
	}
}
