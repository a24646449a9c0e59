using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// The release of what the program still holds of a knowledge graph whose data model is about to
	/// be refreshed (run once the save-or-discard dialog has gone): the managed references left to
	/// the engine's objects are collected, the finalizers awaited when asked.
	/// </summary>
	internal static class ElraVoject
	{
		internal static Task StopReferencingAsync(bool waitForFinalizers) => Task.Run(() =>
		{
			GC.Collect();
			if (waitForFinalizers)
				GC.WaitForPendingFinalizers();
		});
	}
}
