/*
 * Renames a catalog item by running the geoprocessing "management.Rename" tool. Rename must run on
 * the MCT, and RenameAsync queues it there. Rename blocks until the tool finishes. Only when the
 * tool succeeds does it copy the preview's name, title and path onto the item.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Catalog.Models
{
	static class GpRenameItem
	{
		/// <summary>
		/// Only the name is replaced; title and catalogPath keep the values they had on input.
		/// </summary>
		public static ItemInfoValue PreviewRename(ItemInfoValue iiv, string newName)
		{
			iiv.name = newName;
			return iiv;
		}

		public static Task<ItemInfoValue> PreviewRenameAsync(ItemInfoValue iiv, string newName)
		{
			iiv.name = newName;
			return System.Threading.Tasks.Task.FromResult(iiv);
		}

		internal static void Rename(Item item, string newName)
		{
            //Must run on the MCT//
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            try
			{
				// A null, empty or whitespace-only name returns without running the tool.
				if (string.IsNullOrWhiteSpace(newName))
					return;

				var oldName = item.ItemInfoValue.name;

				ItemInfoValue previewInfo = PreviewRename(item.ItemInfoValue, newName);
				// The comparison ignores case, so renaming "Roads" to "roads" returns here before
				// the tool runs.
				if (string.Compare(newName, oldName, StringComparison.OrdinalIgnoreCase) == 0)
					return; //no name change
				var catPath = item.ItemInfoValue.catalogPath;
				var args = new List<string>();
				args.Add(catPath);
				args.Add(newName);

				var vg = ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.ExecuteToolAsync("management.Rename", args.ToArray(), null, null, null, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);
				// Wait blocks the MCT until the tool completes. A failed result or a positive
				// error code throws GPItemException before any item property is changed.
				vg.Wait();
				var result = vg.Result;
				if (result.IsFailed || result.ErrorCode > 0)
					throw new GPItemException(result);

				//set whatever properties in the item as needed
				item.Name = previewInfo.name;
				item.Title = previewInfo.title;
				item.InternalSetPath(previewInfo.catalogPath);
				item.PhysicalPath = previewInfo.catalogPath;
			}
			catch (Exception)
			{
                throw;
			}
		}

		internal static Task RenameAsync(Item item, string newName)
		{
			return QueuedTask.Run(() => Rename(item, newName));
		}
	}
}
