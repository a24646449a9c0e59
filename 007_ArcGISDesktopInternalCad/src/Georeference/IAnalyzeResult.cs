using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Cad.Georeference;

/// <summary>
/// The outcome of one georeferencing check: its name, the text that explains it, how serious it
/// is and the fixes offered for it.
/// </summary>
internal interface IAnalyzeResult
{
	string Name { get; }

	string Description { get; }

	MessageType MessageType { get; }

	ActionableFix[] ActionableFixes { get; }
}

/// <summary>
/// Picks the template that shows a check's result; the selector chooses by the kind of result.
/// </summary>
internal interface IAnalyzeResultTemplateSelector
{
}
