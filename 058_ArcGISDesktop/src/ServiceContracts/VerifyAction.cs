namespace ServiceContracts
{
	/// <summary>
	/// How far the query builder service checks an expression: its syntax alone, or everything (the
	/// expression run against its source). No file gives the engine's numbers, so they follow the
	/// order of the names.
	/// </summary>
	public enum VerifyAction
	{
		eVerifyActionAll,
		eVerifyActionSyntax
	}
}
