/*
 * Three sealed FavoritesBase subclasses hold tool lists that load from XML and react differently
 * when a tool changes. Each builds its items in newToolInfo, which sets up one lazily created
 * context menu per class and wraps the converted element in a FavoritesToolInfoViewModel.
 * Favorites and GalleryItems flag the current project dirty on a single-tool change. UserFavorites
 * instead writes itself to an XML file under local application data. GalleryItems also keeps the
 * set of group names of its items, cleared whenever all items are removed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.GeoProcessing
{
	#region Favorites

	internal sealed class Favorites : FavoritesBase
	{
		private static readonly string content_menu = "esri_geoprocessing_FavoritesItemMenu";

		#region FavoritesBase overrides
		protected override string root_node_name => _root_node_name;
		private static readonly string _root_node_name = "favorites";
		private static Lazy<ContextMenu> _menu;

		protected override ToolInfo newToolInfo(in XElement e)
		{
			// The Lazy is created once per class, on the first element read. The menu itself is
			// built only when first read, through Dispatcher.Invoke, so creation runs on the
			// application's dispatcher thread even if loading does not.
			if (_menu == null)
				_menu = new Lazy<ContextMenu>(() => Application.Current.Dispatcher.Invoke(() => ArcGIS.Desktop.Framework.FrameworkApplication.CreateContextMenu(content_menu)));
			return FavoritesToolInfoViewModel.newFavoriteVM(convert(in e), _menu);
		}

		public void FromXML(XDocument doc)
		{
			// Any exception while reading is swallowed, for example when the document has no root,
			// so a bad project file leaves the list as far as fromXML got.
			try
			{
				fromXML(doc?.Root.Element(root_node_name));
			}
			catch
			{
			}
		}

		/// <summary>
		/// A non-null tool means one entry changed, so only then is the project marked dirty. The
		/// history event is published in every case, including the null passed after bulk changes.
		/// </summary>
		protected override void Notify(in ToolInfo t)
		{
			if (t != null)
				Project.Current?.SetDirty(true);
			ArcGIS.Desktop.Internal.GeoProcessing.GPHistoryChangedEvent.Publish();
		}
		#endregion FavoritesBase overrides

		public Favorites() : base("esri_gpDefaultProjectTools") { }
	}
	#endregion Favorites

	#region UserFavorites

	internal sealed class UserFavorites : FavoritesBase
	{
		#region constants

		internal static string userFavoritesPath = System.IO.Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
			"ESRI", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID, "Geoprocessing", "UserFavorites", "UserFavorites.xml");
		private static readonly string content_menu = "esri_geoprocessing_UserFavoritesItemMenu";

		private static readonly string _root_node_name = "userfavorites";

		#endregion constants

		#region FavoritesBase overrides
		protected override string root_node_name => _root_node_name;
		private static Lazy<ContextMenu> _menu;

		protected override ToolInfo newToolInfo(in XElement e)
		{
			if (_menu == null)
				_menu = new Lazy<ContextMenu>(() => Application.Current.Dispatcher.Invoke(() => ArcGIS.Desktop.Framework.FrameworkApplication.CreateContextMenu(content_menu)));
			return FavoritesToolInfoViewModel.newUserFavoriteVM(convert(in e), _menu);
		}

		internal void SaveXml()
		{
			// The folder is created only when the file is missing. Save then creates or overwrites
			// the file.
			if (System.IO.File.Exists(userFavoritesPath) == false)
			{
				var directory = System.IO.Path.GetDirectoryName(userFavoritesPath);
				if (System.IO.Directory.Exists(directory) == false)
					System.IO.Directory.CreateDirectory(directory);
			}
			// This writes the list held by GeoprocessingModule.UserFavorites, not necessarily this
			// instance.
			GeoprocessingModule.UserFavorites.ToXML(false).Save(userFavoritesPath, System.Xml.Linq.SaveOptions.DisableFormatting);
		}

		public void FromXML(XDocument doc)
		{
			try
			{
				// Unlike the project list, the node is looked up directly on the document, so it
				// must be the root element itself.
				fromXML(doc?.Element(root_node_name));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Only a single-tool change triggers a save to disk. A null argument just publishes the
		/// event.
		/// </summary>
		protected override void Notify(in ToolInfo t)
		{
			ArcGIS.Desktop.Internal.GeoProcessing.GPHistoryChangedEvent.Publish();
			if (t != null)
				this.SaveXml();
		}
		#endregion FavoritesBase overrides

		public UserFavorites() : base("esri_gpDefaultUserFavoriteTools") { }
	}

	#endregion UserFavorites

	#region GalleryItems

	internal sealed class GalleryItems : FavoritesBase
	{
		private static readonly string content_menu = "esri_geoprocessing_GalleryItemMenu";
		public static readonly string _root_node_name = "gallery";

		/// <summary>
		/// Group names of the loaded items. Being a set, repeated groups collapse to one entry.
		/// </summary>
		private HashSet<string> _groups = new HashSet<string>();

		#region FavoritesBase overrides
		protected override string root_node_name => _root_node_name;
		private static Lazy<ContextMenu> _menu;

		public HashSet<string> Groups { get => _groups; }

		protected override ToolInfo newToolInfo(in XElement e)
		{
			if (_menu == null)
				_menu = new Lazy<ContextMenu>(() => Application.Current.Dispatcher.Invoke(() => ArcGIS.Desktop.Framework.FrameworkApplication.CreateContextMenu(content_menu)));
			var viewmodel = FavoritesToolInfoViewModel.newGalleryVM(convert(in e), _menu);
			_groups.Add(viewmodel.Group);
			return viewmodel;
		}

		/// <summary>
		/// The base returns null when the element yields no item, and then no group is recorded.
		/// </summary>
		internal override sealed object addItem(in XElement e)
		{
			var viewmodel = base.addItem(in e);
			if (viewmodel == null)
				return null;
			this._groups.Add((viewmodel as FavoritesToolInfoViewModel).Group);
			return viewmodel;
		}

		/// <summary>
		/// This replaces the whole gallery. Each incoming item's group is recorded even when isIn
		/// skips the item as already present. Notify(null) runs once at the end, which for the
		/// gallery does not dirty the project.
		/// </summary>
		internal void from_colection(IEnumerable<FavoritesToolInfoViewModel> new_items)
		{
			remove_all();

			this._suspend = true;
			foreach (var item in new_items)
			{
				_groups.Add(item.Group);
				if (!isIn(item))
					Items.Add(item);
			}
			this._suspend = false;
			Notify(null);
		}

		internal System.Action _refresh;

		protected sealed override void remove_all()
		{
			base.remove_all();
			_groups.Clear();
		}
		/// <summary>
		/// This has no try/catch, so read errors reach the caller. _refresh runs only after a
		/// successful load.
		/// </summary>
		public void FromXML(XDocument doc)
		{
			fromXML(doc?.Root.Element(root_node_name));
			_refresh?.Invoke();
		}
		/// <summary>
		/// The gallery publishes no history event, unlike the other two lists.
		/// </summary>
		protected override void Notify(in ToolInfo t)
		{
			if (t != null)
				Project.Current?.SetDirty(true);
		}
		#endregion FavoritesBase overrides
		public GalleryItems() : base("esri_gpDefaultGalleryTools") { }
	}
	#endregion GalleryItems
}
