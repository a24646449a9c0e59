/*
 * Gives test setup a blocking way to start ProApp in test mode.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core
{
	public static class PropAppInternalExtensions
	{
		public static void TestModeInitialize(this ProApp proApp)
		{
			// This resolves to ProApp's own asynchronous method, which C# prefers over the
			// extension, and Wait blocks until it finishes.
			proApp.TestModeInitialize().Wait();
		}
	}
}
