/*
 * Mutable record linking a search term to a command id, with user name, creation time and a
 * hand-picked flag that starts false.
 */
using System;

namespace ArcGIS.Desktop.Framework
{
	internal class SearchLog
	{
		public int Id { get; set; }
		public string CommandId { get; set; }
		public string SearchTerm { get; set; }		
		public string Username { get; set; }
		public bool IsHandPicked { get; set; } = false;
		public DateTime CreatedDate { get; set; }
	}
}
