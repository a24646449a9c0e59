namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Members take implicit values 0 to 5 in declaration order.
	/// </summary>
	internal enum BrowseTarget
	{
        Project,
		Computer,
		ComputerTemplate,
        Online,
        LocalAndOnline,
        All
        // The name another version gave the browse for templates on this computer.
        , Local = ComputerTemplate
	}
}
