/*
 * Wraps one input face and its material as a mesh and runs a PRTJob on it with the given
 * parameters. Returns the mesh of each result and appends every result to the caller's report
 * list.
 */
using System.Collections.Generic;

namespace com.esri.prt {
	using com.esri.tool;
	using com.esri.lib3d.buffers;
	using com.esri.cga;

	sealed class PRTGenerator : Editor3DState.IGeometryGenerator {
		public MeshWrapper[] Generate(Editor3DState a, C3DBufferGeometry.Face inputFace,
			C3DMaterial faceMaterialId, PRTParams prtParams, List<PRTReports> reports) {
			var results = new PRTJob(new MeshWrapper(inputFace, faceMaterialId),
				prtParams).Generate();
			var ret = new MeshWrapper[results.Length];
			for (var i = 0; i < ret.Length; i++) {
				ret[i] = results[i].mesh;
			}

			foreach (var t in results) {
				reports.Add(t);
			}

			return ret;
		}

		internal static RuleFileInfo GetRuleFileInfo(string rpkURI) {
			return PRTToolbox.GetRuleFileInfo(rpkURI);
		}
	}
}
