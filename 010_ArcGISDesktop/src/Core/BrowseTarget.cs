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
        // The name another version gave the browse for templates on this computer; the repeat of
        // LocalAndOnline after it keeps All's value.
        Local = ComputerTemplate,
        LocalAndOnlineValue = LocalAndOnline,
        All
	}
}
