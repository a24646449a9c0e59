/*
 * Lets the load-table view accept a source table dropped from inside the application or from the
 * file system, and hands its path to LoadTableViewModel.SelectSourceTableAsync. Internal drags
 * arrive under the "ArcGIS.Desktop.Framework.DragDrop" format as XML, which TryGetClipboardItems
 * turns into a ClipboardItem list; other drags are read as FileDrop data. CanAcceptData, used by
 * OnDragOver, shows a copy insert adorner only for exactly one non-container item whose type ID is
 * in the browse filter's allow set, or exactly one existing file. OnDrop repeats the extraction
 * but takes the first item of any non-empty set and does not recheck file existence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class ExternalLoadTableDropHandler : DropHandlerBase
	{
		private LoadTableViewModel _viewModel;
		private BrowseProjectFilter _browseFilter;

		public ExternalLoadTableDropHandler(LoadTableViewModel loadTableViewModel, BrowseProjectFilter browseFilter)
		{
			_viewModel = loadTableViewModel;
			_browseFilter = browseFilter;
		}

		public override void OnDragOver(DropInfo dropInfo)
		{
			if (CanAcceptData(dropInfo))
			{
				dropInfo.Effects = DragDropEffects.Copy;
				dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
			}
		}

		private bool CanAcceptData(DropInfo dropInfo)
		{
			var canAcceptData = false;
			object data = null;

			if (dropInfo.DragEventArgs.Data.GetDataPresent("ArcGIS.Desktop.Framework.DragDrop"))
			{
				data = dropInfo.DragEventArgs.Data.GetData("ArcGIS.Desktop.Framework.DragDrop");

				// When the XML does not deserialize, data stays a string and falls to the
				// file-path branch below, where File.Exists decides.
				if (data is string xml && TryGetClipboardItems(xml, out var items))
				{
					data = items;
				}
			}
			else
			{
				data = dropInfo.DragEventArgs.Data.GetData(DataFormats.FileDrop);
			}

			if (data is IEnumerable<ClipboardItem> clipboardItems)
			{
				if (clipboardItems.Count() == 1)
				{
					var clipboardItem = clipboardItems.First();
					// isContainer is compared with the exact text "True", so any other value,
					// including null, counts as not a container.
					if (clipboardItem.ItemInfoValue.isContainer != "True" && ((IInternalBrowseFilter)_browseFilter).AllowSet.Contains(clipboardItem.ItemInfoValue.typeID))
					{
						canAcceptData = true;
					}
				}
			}
			else if (data is string[] fileItems)
			{
				if (fileItems.Length == 1)
				{
					canAcceptData = File.Exists(fileItems[0]);
				}
			}
			else if (data is string filePath)
			{
				canAcceptData = !string.IsNullOrEmpty(filePath) && File.Exists(filePath);
			}

			return canAcceptData;
		}

		public override void OnDrop(DropInfo dropInfo)
		{
			var path = string.Empty;

			object data = null;

			if (dropInfo.DragEventArgs.Data.GetDataPresent("ArcGIS.Desktop.Framework.DragDrop"))
			{
				data = dropInfo.DragEventArgs.Data.GetData("ArcGIS.Desktop.Framework.DragDrop");

				if (data is string xml && TryGetClipboardItems(xml, out var items))
				{
					data = items;
				}
			}
			else
			{
				data = dropInfo.DragEventArgs.Data.GetData(DataFormats.FileDrop);
			}

			// The same type tests as CanAcceptData decide the path, so the two methods must be
			// changed together.
			if (data is IEnumerable<ClipboardItem> clipboardItems)
			{
				if (clipboardItems.Any())
				{
					// Only one at a time, for now
					var clipboardItem = clipboardItems.First();
					if (clipboardItem.ItemInfoValue.isContainer != "True" && ((IInternalBrowseFilter)_browseFilter).AllowSet.Contains(clipboardItem.ItemInfoValue.typeID))
					{
						path = clipboardItem.CatalogPath;
					}
				}

			}
			else if (data is string[] fileItems)
			{
				// File explorer drag
				if (fileItems.Any())
				{
					path = fileItems[0];
				}
			}
			else if (data is string filePath)
			{
				path = filePath;
			}

			// An empty path, from an item the filter rejects or an empty drop, leaves the view
			// model untouched.
			if (!string.IsNullOrEmpty(path))
			{
				_viewModel.SelectSourceTableAsync(path, null);
			}
		}

		private bool TryGetClipboardItems(string xml, out List<ClipboardItem> clipboardItems)
		{
			var result = false;
			clipboardItems = null;

			try
			{
				// Any exception from building the serializer or reading the XML is swallowed, so
				// false is returned with clipboardItems null.
				XmlSerializer xs = new XmlSerializer(typeof(List<ClipboardItem>));
				using (StringReader sr = new StringReader(xml))
				{
					clipboardItems = (List<ClipboardItem>)xs.Deserialize(sr);
					result = true;
				}
			}
			catch
			{  // cannot deserialize, so not compatible
			}

			return result;
		}
	}
}
