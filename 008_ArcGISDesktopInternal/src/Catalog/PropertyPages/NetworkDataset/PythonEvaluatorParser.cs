using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// A Python script's parser as the script builder offers it: the code inserters it supplies.
	/// </summary>
	internal class PythonEvaluatorParser
	{
		public PythonEvaluatorParser(IEnumerable<ScriptEvaluatorCodeInserter> codeInserters)
		{
			CodeInserters = new List<ScriptEvaluatorCodeInserter>(codeInserters ?? new ScriptEvaluatorCodeInserter[0]);
		}

		public List<ScriptEvaluatorCodeInserter> CodeInserters { get; }

		public bool HasAnySubsetCodeInserters(CodeInserterCategory catFilter)
			=> ScriptEvaluatorBuilderUtility.HasAnySubsetCodeInserters(CodeInserters, catFilter);
	}
}
