/*
 * Holds tag count results as a list of OnlineCount entries, each pairing a field name with a list
 * of values of CoreModule's OnlineTags type. Both constructors start with empty lists rather than
 * null.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Catalog
{
	internal class OnlineTags
	{	
		public List<OnlineCount> Counts { get; set; }

		public OnlineTags()
		{
			Counts = new List<OnlineCount>();
		}
	}

	internal class OnlineCount
	{		
		public List<ArcGIS.Desktop.Core.CoreModule.OnlineTags> FieldValues { get; set; }
		public string FieldName { get; set; }

		public OnlineCount()
		{
			FieldValues = new List<ArcGIS.Desktop.Core.CoreModule.OnlineTags>();
		}
	}
}
