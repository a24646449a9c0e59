

/// <summary>
/// One-method interface that shows an options sheet by ID, optionally at a given page.
/// </summary>
public interface IInternalNetworkAnalysisFacilityModule
{

	void ShowOptionsSheet(string optionsSheetID, string defaultPageID = "");

}
