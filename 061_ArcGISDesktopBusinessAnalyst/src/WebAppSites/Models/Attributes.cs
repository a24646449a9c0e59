using System;

namespace ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Models
{
	/// <summary>
	/// The attributes of a site feature and of its attachment and note rows, under the field names the
	/// Web App's layers give them.
	/// </summary>
	internal class Attributes
	{
		public string Name { get; set; }
		public long? OBJECTID { get; set; }
		public Guid? GLOBALID { get; set; }
		/// <summary>Unix time in milliseconds.</summary>
		public long? Modified { get; set; }
		public string SYMBOL { get; set; }
		public string DESCRIPTION { get; set; }
		/// <summary>The attachment's content type.</summary>
		public string CTYPE { get; set; }
		/// <summary>The attachment's image as base 64.</summary>
		public string THUMBNAIL { get; set; }
		public string NOTE { get; set; }
		public string FILENAME { get; set; }
	}
}
