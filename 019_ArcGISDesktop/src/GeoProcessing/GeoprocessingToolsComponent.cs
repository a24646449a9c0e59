/*
 * Supplies geoprocessing tools to command customization search, building the results on a worker
 * thread with Task.Run. A literal "*" first initializes embeddings and then lists every cached
 * tool with them.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing;
using System.Linq;
using System.Collections.Generic;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.GeoProcessing
{
	internal sealed class GeoprocessingToolsComponent : ICustomizationComponent
	{
		public Task<IEnumerable<ICustomizeCommand>> GetCommandsList(string searchText)
		{
			return Task.Run<IEnumerable<ICustomizeCommand>>(async () =>
			{
				if (searchText == "*")
				{
					// all the commands for customize view
					await embeddings.initialize_embeddings("CurrentUICulture");
					return SearchTools.get_cache(false, false).Values.Select(it => new GeoprocessingCustomizationCommand(it.get_tool(), it.embeddings));
				}

				// An empty query becomes "*" only after the branch above, so it goes through
				// SearchTools.Search over get_cache(true, false), and its results carry no
				// embeddings.
				if (string.IsNullOrEmpty(searchText))
					searchText = "*";

				return SearchTools.Search(searchText, () => SearchTools.get_cache(true, false).Values).Select(it => new GeoprocessingCustomizationCommand(it as ToolInfo, null));
			});
		}

		public bool HasCustomSearch => true;

		/// <summary>
		/// The hash comes from the tool cache file name through embeddings.get_hcode, not from any
		/// instance state.
		/// </summary>
		public override int GetHashCode()
		{
			string tool_cache_toolbox_path = ToolboxUtil.gen_cache_filename(0, true);
			return embeddings.get_hcode(in tool_cache_toolbox_path, 1234);
		}
	}
}
