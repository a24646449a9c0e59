using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Core.Metadata
{
	/// <summary>
	/// Metadata viewing and editing for the selected item.
	/// </summary>
	public interface IArcGISMetadata
	{
		/// <summary>
		/// launches the metadata viewer
		/// As an async task since it can take awhile.
		/// </summary>
		Task ViewMetadata();

		/// <summary>
		/// Generates a FrameworkElement that contains XML markup for the passed in item
		/// </summary>
		/// <param name="path">Full path</param>
		/// <param name="iiv">The item to return metadata details pane for</param>
		/// <param name="selectedItemDisplayType">The type of required metadata</param>
		/// <param name="paneID">Target pane</param>
		FrameworkElement GetMetadataDetailsPane(string path, ItemInfoValue iiv, string selectedItemDisplayType, uint paneID);

		/// <summary>
		/// removes any HTML markup from a string.
		/// </summary>
		string StripHTML(string xmlString);

		/// <summary>
		/// Cancels any outstanding browsing operation for the specified path and type. 
		/// </summary>
		void CancelBrowsing(string catalogPath, string typeID);

		/// <summary>
		/// Launches the metadata editor (an async task since ArcGIS won't return till the editor is closed)
		/// </summary>
		Task EditMetadataOnSelectedItem(Item item);

		/// <summary>
		/// called when then user toggles between synchronized to source setting (i.e. between Base and Synchronized)
		/// </summary>
		void OnMetadataSourceChanged(bool bFromSource);

		/// <summary>
		/// paneID is an int here but a uint in GetMetadataDetailsPane.
		/// </summary>
		void OnSelectionChanged(ItemInfoValue iiv, bool bCalledFromCatalogView, int paneID);

		void OnActiveViewChanged();

		/// <summary>
		/// returns the current metadata transformation
		/// </summary>
		ArcGIS.Desktop.Internal.Core.MDTransformation GetCurrentTransformation();

		/// <summary>
		/// Saves the Metadata of the passed in item as a HTML file (viewable in the browser).
		/// </summary>
		void SaveMetadataAsHTML(int projectID, ref ItemInfoValue iiv, string outputFilePath, MDSaveAsHTMLOption outputType);

		/// <summary>
		/// resets the metadata page to page one
		/// </summary>
		void NavigationReset();

		/// <summary>
		/// Signals that metadata changed in general; OnItemMetadataUpdated names the item.
		/// </summary>
		void OnMetadataUpdated();

		void OnItemMetadataUpdated(Item item);

		/// <summary>
		/// called when the details pane is closed
		/// </summary>
		void OnDetailsPaneClosed();
	}

	/// <summary>
	/// When GetCanViewMetadata is false, callers should not offer editing either.
	/// </summary>
	public interface IArcGISModuleMetadata
	{
		/// <summary>
		/// returns true if the currently selected item supports viewing of metadata. 
		/// if this returns false, then editing is not supported either
		/// </summary>
		bool GetCanViewMetadata();

		/// <summary>
		/// Used (for now only) to check if item is within a Favorites folder.
		/// 
		/// Returns a list of items from the selected item to its parent container.
		/// In theory, if the user selects a folder in the tree view, e.g.
		/// U:\Documents\ArcGIS then the first item should be the folder,
		/// followed by its parents in order until we reach a container like
		/// My Computer
		/// </summary>
		IList GetSelectedItemAndAncestors();

		/// <summary>
		/// returns the currently selected item
		/// </summary>
		Item GetSelectedItem();
	}
}
