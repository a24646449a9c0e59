/*
 * Holds one raster function category and its function items, built either from an editor category,
 * which marks it System, or from a plain name and ID. After CategoryPath is set,
 * FetchRasterFunctions fills RasterFunctionItems from the *.rft.xml files in that folder.
 * CloneCategory copies the category's settings but not its items, so a clone must fetch again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.DataSourcesRaster;
using ESRI.ArcGIS.ItemIndex;
using RasterFunctionEditor = ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
	public sealed class RasterFunctionCategory
	{
		public RasterFunctionCategory(RasterFunctionEditor.ItemCategory fxCategory)
		{
			_fxCategory = fxCategory;
			ID = fxCategory.ID;
			Name = fxCategory.DisplayName;
			Description = fxCategory.Description;
			IsCollapsed = fxCategory.Collapsed;
			CategoryType = esriRasterFunctionCategoryType.System;
		}
		/// <summary>
		/// Kept so CloneCategory can rebuild a System category from its source.
		/// </summary>
		RasterFunctionEditor.ItemCategory _fxCategory;

		/// <summary>
		/// This leaves Description null and CategoryType at its default; the caller sets the type
		/// afterwards.
		/// </summary>
		public RasterFunctionCategory(string categoryName, string categoryID)
		{
			Name = categoryName;
			ID = categoryID;
			IsCollapsed = true;
		}

		public string ID { get; internal set; }

		public string Name { get; internal set; }

		public string Description { get; private set; }

		public esriRasterFunctionCategoryType CategoryType { get; internal set; }

		public bool IsCollapsed { get; internal set; }

		public string CategoryPath { get; internal set; }

		private Collection<RasterFunctionItem> _rasterFunctions;

		public Collection<RasterFunctionItem> RasterFunctionItems
		{
			get { return _rasterFunctions; }
			internal set { _rasterFunctions = value; }
		}

		internal void FetchRasterFunctions()
		{
			// With no path, RasterFunctionItems stays as it was, which is null on a new instance.
			if (string.IsNullOrEmpty(CategoryPath))
				return;
			try
			{
				var dir = new DirectoryInfo(CategoryPath);
				// Only files directly in the folder are matched, not those in subfolders.
				var fileInfos = dir.EnumerateFiles("*.rft.xml");
				if (fileInfos == null) return;
				List<RasterFunctionItem> items = new List<RasterFunctionItem>();
				foreach (var f in fileInfos)
				{
					// Each item is tagged UserDefinedSystem whatever this category's own type is.
					var rfItem = new RasterFunctionItem(ID, f.FullName, esriRasterFunctionCategoryType.UserDefinedSystem);
					if (rfItem != null)
						items.Add(rfItem);
				}
				// The list is swapped in only after every file has been read; an error such as a
				// missing folder is logged and swallowed, leaving the earlier list.
				RasterFunctionItems = new Collection<RasterFunctionItem>(items);
			}
			catch (Exception ex)
			{
				DataSourcesRasterUtils.ProcessException(nameof(RasterFunctionCategory), nameof(FetchRasterFunctions), ex);
			}
		}

		public RasterFunctionCategory CloneCategory()
		{
			RasterFunctionCategory c = null;
			// A System clone reads its values again from the stored editor category; any other
			// clone keeps only Name and ID, so its Description is lost.
			if (this.CategoryType == esriRasterFunctionCategoryType.System)
			{
				c = new RasterFunctionCategory(this._fxCategory);
			}
			else
			{
				c = new RasterFunctionCategory(this.Name, this.ID);
			}
			c.CategoryType = this.CategoryType;
			c.CategoryPath = this.CategoryPath;
			c.IsCollapsed = this.IsCollapsed;
			// Items are not shared, so the clone's list must be fetched again.
			c.RasterFunctionItems = null;
			return c;
		}
	}
}
