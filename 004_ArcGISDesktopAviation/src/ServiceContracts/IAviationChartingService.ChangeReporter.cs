namespace ServiceContracts
{
	partial interface IAviationChartingService
	{
		/// <summary>The value of a field (MapID, Status, ChangeType ...) of the change row that the where clause finds; empty when none.</summary>
		void GetChangeProperty(string dataConnection, string fieldName, string whereClause, ref string value);

		/// <summary>The distinct values of the child key among the change rows that the query finds.</summary>
		void GetChangeReporterTreeItemChildren(string dataConnection, string childKey, string query, ref object[] children);
	}
}
