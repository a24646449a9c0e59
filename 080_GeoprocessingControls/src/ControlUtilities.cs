using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;

namespace Geoprocessing.Controls
{
    internal static class ControlUtilities
	{
		/// <summary>
		/// Gets the mapping module.
		/// </summary>
		/// <value>
		/// The mapping module.
		/// </value>
		public static IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

		/// <summary>
		/// Gets the raster internal module.
		/// </summary>
		/// <value>
		/// The raster internal.
		/// </value>
		public static IInternalArcGISRasterModule RasterInternal => FrameworkApplication.FindModule("esri_datasourcesraster") as IInternalArcGISRasterModule;

		/// <summary>
		/// creates a datasource/connection
		/// </summary>
		/// <param name="value">The unified path to wherever the data is stored, e.g. a service URL, a database connection or a geodatabase path</param>
		/// <returns>
		/// CIMDataConnection
		/// </returns>
		public static async Task<CIMDataConnection> CreateDataConnection(string value)
		{
			try
			{
				// Any exception while resolving is caught and null is returned.
				var info = await ItemInfoHelper.GetItemInfoValueAsync(value);
				string dc_xml = string.Empty;
				if (info.HasValue)
				{
					dc_xml = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(info);
				}

				if (string.IsNullOrEmpty(dc_xml))
				{
					// Only http/https values the item lookup couldn't resolve get a URL lookup.
					// Backslash parts after the first are rejoined with '/' after a "//", so
					// "URL\0" becomes "URL//0".
					if (value.IndexOf("http:") == 0 || value.IndexOf("https:") == 0)
					{
						string serviceUrl = null;
						var split = value.Split("\\", StringSplitOptions.RemoveEmptyEntries); // e.g. a service URL followed by "\Sublayer"
						if (split.Length > 1)
							serviceUrl = split[0] + "//" + string.Join('/', split.Skip(1).ToArray());
						else
							serviceUrl = value;
						// For ImageServer, the connection uses the original value cut right after
						// "/ImageServer", dropping anything that follows.
						var isImageServer = serviceUrl.IndexOf("/ImageServer");
						if (isImageServer != -1)
						{
							dc_xml = await ItemInfoHelper.GetDataConnectionFromUrlAsync(value.Substring(0, isImageServer + "/ImageServer".Length));
						}
						else
						{
							dc_xml = await ItemInfoHelper.GetDataConnectionFromUrlAsync(serviceUrl);
						}
					}
				}

				// memory change and inmemory don't work that well, but technically this may be the right connection
				if (string.IsNullOrEmpty(dc_xml))
				{
					// "memory" paths with at least one backslash part become a feature class in
					// the memory workspace. The later parts, joined with '/', name the dataset:
					// "memory\roads" gives "roads". This result is returned without
					// deserialization.
					if (value.IndexOf("memory") == 0)
					{
						var mySplit = value.Split("\\", StringSplitOptions.RemoveEmptyEntries);
						if (mySplit.Length > 1)
						{
							string memName = string.Join('/', mySplit.Skip(1).ToArray());
							return new CIMStandardDataConnection()
							{
								WorkspaceFactory = WorkspaceFactory.FileGDB,
								WorkspaceConnectionString = @"INSTANCE_ID=GPProMemoryWorkspace",
								DatasetType = esriDatasetType.esriDTFeatureClass,
								Dataset = memName
							};
						}
					}
				}

				if (string.IsNullOrEmpty(dc_xml))
					return null;
				// Deserialization runs inside QueuedTask.Run.
				return await QueuedTask.Run(() => { return XmlUtil.DeserializeXMLEx<CIMDataConnection>(dc_xml); });
			}
			catch
			{
				return null;
			}
		}

        /// <summary>
        /// Four GetDirectoryName calls climb from the calling assembly's file. X\a\b\c\Tool.dll
        /// yields X.
        /// </summary>
        public static string InstallPath { get; } = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location))));
	}
}
