using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal.Threading.Tasks
{
	/// <summary>
	/// The callback that DADFLib.TSQueueCallbackEx queues on the native task scheduler: the
	/// scheduler hands it the request id it runs under, then runs it on a pool thread. Declared
	/// as BackgroundCallback implements it; the scheduler itself is native.
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IExecuteCallback
	{
		void SetID(uint requestID);

		void OnExecute();
	}
}
