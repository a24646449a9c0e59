using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Assistant
{
	/// <summary>
	/// Exposes the module's active AI response as a read-only conversation item.
	/// </summary>
	public interface IInternaAIModule
	{
		AIConversationItem ActiveResponseResult { get; }
	}
}
