/*
 * Declares a COM interface that takes an integer progress position and answers a cancellation
 * query with a bool.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("4548187A-DDD3-491B-9CDF-0439474FC366"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IServiceToolExecuteSync
	{
		void OnProgressPos(int pos);

		bool IsCanceled();
	}
}
