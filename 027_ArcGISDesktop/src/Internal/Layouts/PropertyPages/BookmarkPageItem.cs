/*
 * Wraps a bookmark map series page as an editable item with a plain-text description. The first
 * constructor must run on the CIM thread: it looks up the page's map and the bookmark with the
 * page's name, then strips HTML tags from that bookmark's description. The copy constructor
 * duplicates the values, and Page builds a new page from the current values.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
	internal class BookmarkPageItem : PropertyChangedBase
	{
		#region Normalize The String
		/// <summary>
		/// Keeps only the first character of each whitespace run: "a \t b" becomes "a b".
		/// </summary>
		private string RemoveExtraWhitespace(string str)
		{
			var sb = new StringBuilder();
			bool isPreviousSpace = false;
			foreach(char ch in str)
			{
				bool isCurrentSpace = char.IsWhiteSpace(ch);
				if (!isPreviousSpace || !isCurrentSpace)
				{
					sb.Append(ch);
					isPreviousSpace = isCurrentSpace;
				}
			}
			return sb.ToString();
		}

		private string StripHtml(string input)
		{
			// The lazy match removes each span from '<' to the next '>', and the space keeps words
			// apart: "a<br>b" gives "a b".
			Regex reg = new Regex("</?.+?>");
			var strippedText = reg.Replace(input, " ");
			return RemoveExtraWhitespace(strippedText.Trim());
		}
		#endregion

		#region Constructors and Members
		public BookmarkPageItem(CIMBookmarkMapSeriesPage page)
		{
			LayoutUtil.EnsureCIMThread();
			// Blocks on the map lookup through Result.
			var theMap = LayoutsModule.MappingInternal.GetMapAsync(page.MapURI).Result;
			var theBookmark = theMap?.GetBookmarks()?.FirstOrDefault(b => b.Name == page.BookmarkName);
			BookmarkName = page.BookmarkName;
			// Falls back to the formatted NoDescription text when the map, the bookmark or its
			// description is missing.
			BookmarkDescription = !string.IsNullOrEmpty(theBookmark?.Description) ? StripHtml(theBookmark.Description) : string.Format(Resources.NoDescription, theMap?.Name);
			Category = page.Category;
			MapURI = page.MapURI;
			MapName = theMap?.Name;
		}

		public BookmarkPageItem(BookmarkPageItem source)
		{
			BookmarkName = source.BookmarkName;
			BookmarkDescription = source.BookmarkDescription;
			// The copy keeps the category of the source.
			Category = source.Category;
			MapURI = source.MapURI;
			MapName = source.MapName;
		}

		public string BookmarkName { get; set; }
		public string BookmarkDescription { get; set; }
		public string Category { get; set; }
		public string MapURI { get; set; }
		public string MapName { get; set; }

		internal CIMBookmarkMapSeriesPage Page
		{
			get
			{
				return new CIMBookmarkMapSeriesPage()
				{
					BookmarkName = BookmarkName,
					Category = Category == Resources.Uncategorized ? "" : Category,
					MapURI = MapURI
				};
			}
		}
		#endregion
	}
}
