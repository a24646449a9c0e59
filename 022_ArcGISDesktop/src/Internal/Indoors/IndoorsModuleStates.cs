/*
 * Holds payload types for category-layer changes: added layers travel as CategoryLayerInfo objects
 * pairing an index with a layer, removed and reordered layers travel only as URI strings, and an
 * update carries one CategoryLayerInfo.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
	internal class CategoryLayerInfo
	{
		public CategoryLayerInfo(int index, CategoryLayer layer)
		{
			Index = index;
			CategoryLayer = layer;
		}

		/// <summary>
		/// Returns the layer's working URI, or string.Empty when CategoryLayer is null, so reading
		/// it does not dereference a missing layer.
		/// </summary>
		public string URI
		{
			get
			{
				if (CategoryLayer != null)
					return CategoryLayer.GetWorkingURI();
				else
					return string.Empty;
			}

		}

		public int Index { get; set; }
		public CategoryLayer CategoryLayer { get; set; }
	}

	internal class AddCategoryLayerEventArgs : EventArgs
	{
		/// <summary>
		/// Copies the given list, so later edits to the caller's list are not seen; a null list
		/// makes AddRange throw ArgumentNullException, and the two URI-list classes below behave
		/// the same way.
		/// </summary>
		public AddCategoryLayerEventArgs(List<CategoryLayerInfo> addedLayersInfo)
		{
			AddedLayersInfo = new List<CategoryLayerInfo>();

			AddedLayersInfo.AddRange(addedLayersInfo);
		}

		public List<CategoryLayerInfo> AddedLayersInfo { get; set; }
	}

	internal class RemoveCategoryLayerEventArgs : EventArgs
	{
		public RemoveCategoryLayerEventArgs(List<string> removedLayerUris)
		{
			RemovedLayerUris = new List<string>();
			RemovedLayerUris.AddRange(removedLayerUris);
		}

		public List<string> RemovedLayerUris { get; set; }
	}

	internal class UpdateCategoryLayerEventArgs : EventArgs
	{
		public UpdateCategoryLayerEventArgs(CategoryLayerInfo updatedLayerInfo)
		{
			// Stores the given reference, not a copy, so changes to that CategoryLayerInfo show
			// through.
			UpdatedLayerInfo = updatedLayerInfo;			
		}

		public CategoryLayerInfo UpdatedLayerInfo { get; set; }
	}

	internal class ReorderCategoryLayerEventArgs : EventArgs
	{
		public ReorderCategoryLayerEventArgs(List<string> orderedLayerUris)
		{
			OrderedLayerUris = new List<string>();
			OrderedLayerUris.AddRange(orderedLayerUris);
		}

		public List<string> OrderedLayerUris { get; set; }
	}

}
