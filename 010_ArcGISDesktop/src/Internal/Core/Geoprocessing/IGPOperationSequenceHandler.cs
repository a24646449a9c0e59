/*
 * Collects workflows, each pairing operation items with operations. It then generates XML from
 * them and processes a result XML string.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core.Geoprocessing
{
	public interface IGPOperationSequenceHandler
	{
		void AddWorkflow(Tuple<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>> workflow);
		void AddWorkflows(IEnumerable<Tuple<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>> workflows);
		string GenerateXml();
		void ProcessResult(string resultXml);
	}
}
