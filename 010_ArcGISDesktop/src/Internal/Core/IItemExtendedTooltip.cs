/*
 * Supplies an extended tooltip's message type, text and help ID, all read-only.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Core
{
	public interface IItemExtendedTooltip
	{
		MessageType MessageType { get; }

		string Text { get; }

		string HelpID { get; }
	}
}
