using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Desktop.Core;

using System.Collections.Generic;
using InternalFramework = ArcGIS.Desktop.Internal.Framework;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// Internal item operations, several of which must run on the UI thread.
	/// </summary>
	public interface IItemInternal
	{
		// variants: DataConnectionFile, CADFolder, ToolboxFolder, StyleFolder,
		// Database..., Folder, ProjectFolder, GDBFolder, DBInstanceFolder, CADFile,
		// SDEServer, SDECategory, Hierarchy, OtherUserFolder, Reference, StyleReference,
		// Style, fgdb, mdb, office..., Document, StyleGroup, esriMap, esriMapGroup,
		// esriDb, layer, georssfile, georsslink, csv, edbm, version, cad, tin, shape,
		// tool, model, script, simplevalidation, displayfilter, compositetest, Component...
		ItemInfoValue ItemInfoValue { get; }

		/// <summary>
		/// Display name of the item type.
		/// </summary>
		string DisplayType { get; }

		void SetGuid(string guid);

		void SetID(string id);

		void OpenView();

		// Second,third etc. call attempts are ignored.
		void SetContextMenuID(string id);

		// <remarks>Must be called on the UI thread.</remarks>
		void Fetch(BrowseConcerns concerns);

		// Bind the item to the project tree.
		// <remarks>Must be called on the UI thread.</remarks>
		void AddChild(Item item);

		// send it to the project.
		// <remarks>Must be called on the UI thread.</remarks>
		void Commit();

		// Absolute path if known; else empty string
		string PathHint { get; }

		// cache the properties or entire XML
		// in: localized/stringized ok
		// out: string form only
		System.String PropertiesXml { get; set; }

		/// <summary>
		/// concerns is optional and defaults to null.
		/// </summary>
		IEnumerable<Item> GetItems(BrowseConcerns concerns = null);

		// <summary>
		// Enumerates or returns all cached children.
		// <para/>
		// **IMPORTANT** If you intend to manipulate this collection, make a static snapshot first.
		// </summary>
		Item[] Children { get; }

		// count the child nodes
		int Count { get; }

		// param concerns Optional. If not specified the items in the given container are refreshed.
		// <remarks>Must be called on the UI thread.</remarks>
		void RefreshChildren(BrowseConcerns concerns = null);

		// remove child from project when the save as action is performed
		// <remarks>Must be called on the UI thread.</remarks>
		bool RemoveChild(Item item, bool projectContainerOnly = false);

		/// <summary>
		/// Check HasDetails before calling GetDetails.
		/// </summary>
		bool HasDetails { get; }
		void GetDetails();

		BitmapSource ThumbnailSource { get; }

		string GetCimItemState();

		/// <summary>
		/// Nullable; null means the item has no popup info.
		/// </summary>
		InternalItemPopupInfo? GetItemPopupInfo();
	}
}
