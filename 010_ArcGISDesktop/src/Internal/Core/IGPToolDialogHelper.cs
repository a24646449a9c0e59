/*
 * Creates a tool dialog control from a path, parameters and environments, then validates or runs
 * it; the returned object is what IsValid and Run take.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	using ArcGIS.Desktop.Core.Geoprocessing;
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;

	public interface IGPToolDialogHelper
	{
		Task<object> CreateToolDialogControlAsync(string path, string[] param_list, KeyValuePair<string, string>[] envs);

		/// <summary>
		/// Flags default to Default, which is 0x5: AddOutputsToMap plus RefreshProjectItems.
		/// </summary>
		Task<IGPResult> Run(object control, CancellationToken cancel, GPToolExecuteEventHandler notifyHandler, GPExecuteToolFlags flags = GPExecuteToolFlags.Default);

        Task<IGPResult> Run(object control, object progress_control, GPExecuteToolFlags flags = GPExecuteToolFlags.Default);

        bool IsValid(object control);

		object ProgressControl { get; }
	}
}
