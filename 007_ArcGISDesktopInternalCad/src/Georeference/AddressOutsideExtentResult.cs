/*
 * Holds the results of a georeference check. A read-only fix record pairs a command with the text
 * to show when it can and cannot run. The base result carries a name, a description, a message
 * severity and the available fixes. The derived result, for an address that lies outside the
 * extent, adds an optional message. CreateDefault fills in the localized failure text and a
 * Warning severity, so callers supply only the fixes and the message.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Cad.LocalResource;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Cad.Georeference;

public readonly struct ActionableFix
{
	public required string Name { get; init; }

	public required string Description { get; init; }

	public required string DisabledDescription { get; init; }

	public required RelayCommand Fix { get; init; }

	/// <summary>
	/// Calls CanExecute with a null parameter on every read, so the value follows the command's
	/// current state rather than a stored flag.
	/// </summary>
	public bool IsEnabled => Fix.CanExecute(null);


	/// <summary>
	/// Builds a new ToolTip on every read, so a runnable fix shows Description and a blocked one
	/// shows DisabledDescription.
	/// </summary>
	public ToolTip ToolTip =>
		new()
		{
			Content = IsEnabled ? Description : DisabledDescription
		};
}

internal class AnalyzeResult : IAnalyzeResult
{
    public string Name { get; }

	public string Description { get; }

	public MessageType MessageType { get; }

	public ActionableFix[] ActionableFixes { get; }

	public AnalyzeResult(string name, string description, MessageType messageType, ActionableFix[] actionableFixes)
	{
		Name = name;
		Description = description;
		MessageType = messageType;
		ActionableFixes = actionableFixes;
	}
}

internal class AddressOutsideExtentResult : AnalyzeResult
{
	public string OptionalMessage { get; }

	internal static AddressOutsideExtentResult CreateDefault(ActionableFix[] actionableFixes, string optionalMessage) =>
		new
		(
			GeoreferenceRes.Validate_AddressWithinExtent_Fail_Result,
			GeoreferenceRes.Validate_AddressWithinExtent_Fail_Tooltip,
			MessageType.Warning,
			actionableFixes,
			optionalMessage
		);

	/// <summary>
	/// When optionalMessage is omitted it is stored as an empty string, not null.
	/// </summary>
	public AddressOutsideExtentResult(string name, string description, MessageType messageType, ActionableFix[] actionableFixes, string optionalMessage = "") : base(name, description, messageType, actionableFixes)
	{
		OptionalMessage = optionalMessage;
	}
}
