namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
	/// <summary>What a step's help area shows: its help text, its help link, or nothing.</summary>
	internal enum HelpMode { Empty, HelpText, HelpLink }
}
