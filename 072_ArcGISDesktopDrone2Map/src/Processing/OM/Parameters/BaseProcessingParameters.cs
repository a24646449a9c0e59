/*
 * Gives every processing parameter type a shared helper that resolves a service URL to a
 * connection string through the native service, running on the QueuedTask thread.
 */
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Logging;
using ServiceContracts;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;

internal abstract class BaseProcessingParameters : IOrthoMappingProcessingParameters
{
	protected static Task<string> GetServiceConnectionFromURLAsync(string serviceURL)
	{
		return QueuedTask.Run(() =>
		{
				try
				{
					return Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GetServiceConnectionFromURL(serviceURL);
				}
				catch (COMException cEx)
				{
					// A COM failure is logged twice, first a header and then its message, and the
					// task then returns an empty string, so callers must treat empty as failure.
					// Other exception types propagate out of the task.
					Drone2MapLogger.Error("==== BaseProcessingParameters.GetServiceConnectionFromURLAsync ==== ", "BaseProcessingParameters", "GetServiceConnectionFromURLAsync", ApplicationLoggerType.Main);
					Drone2MapLogger.Error(cEx.Message, "BaseProcessingParameters", "GetServiceConnectionFromURLAsync", ApplicationLoggerType.Main);
					return string.Empty;
				}
		});
	}
}
