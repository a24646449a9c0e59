/*
 * Builds the ordered list of geoprocessing tool descriptions that adjust an ortho mapping
 * workspace, and returns it with the item paths those tools share and a temporary folder. It first
 * picks the workspace state the run will reach and looks up a recommended path for each output
 * item in that state. Depending on workspace type and state, tie point and ground control point
 * steps are queued first. A block adjustment step is always queued, then an optional solution DSM
 * step for drone workspaces, then an apply step. The steps pass data to each other only through
 * the shared paths, so their order in the list matters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	internal partial class OrthoMapper : _IOrthoMappingServiceCallback
	{
		private partial class OrthoMapperSession : IInspectionViewerConfigProvider, IOrthoMapperSession, IBlockGeoreferencingSupport, IFiducialSupport
		{
			/// <summary>
			/// The tuple holds the tool list in run order, the item type to path map, and the
			/// temporary folder, which may be empty.
			/// </summary>
			public async Task<Tuple<List<GPToolInfo>, IDictionary<esriOrthoWksItemType, string>, string>> PreparePostEditToolInfos(INativePropertySet blkAdjParams, INativePropertySet compGCPsParams)
			{
				string solutionDsmPath = string.Empty;
				string tempFolder = string.Empty;
				esriOrthoWksType type = WorkspaceInfo.GetType();
				// The state after this run is Adjustment_Refined if the workspace has already
				// reached Adjustment_Estimated, otherwise Adjustment_Estimated.
				esriOrthoWksState nextState = ((WorkspaceInfo.GetState() >= esriOrthoWksState.Adjustment_Estimated) ? esriOrthoWksState.Adjustment_Refined : esriOrthoWksState.Adjustment_Estimated);
				Dictionary<esriOrthoWksItemType, string> itemPaths = new Dictionary<esriOrthoWksItemType, string>();
				// Each path is taken for nextState, so every later tool reads and writes the same
				// set of files for the state being produced.
				Action<esriOrthoWksItemType> addItemPath = itemType => itemPaths[itemType] = WorkspaceInfo.GetRecommendedPathForProcessData(nextState, itemType);
				addItemPath(esriOrthoWksItemType.ControlPoints);
				addItemPath(esriOrthoWksItemType.SolutionPoints);
				addItemPath(esriOrthoWksItemType.SolutionTable);
				// Only AerialDigital workspaces can count as externally adjusted.
				bool isExternallyAdjusted = type == esriOrthoWksType.AerialDigital && AreSourceImagesExternallyAdjusted;
				List<GPToolInfo> mdlPst = new List<GPToolInfo>();
				// The && binds before ||, so an externally adjusted workspace enters this block
				// even when nextState is Adjustment_Estimated.
				if ((type == esriOrthoWksType.Satellite || type == esriOrthoWksType.AerialDigital) && nextState == esriOrthoWksState.Adjustment_Refined || isExternallyAdjusted)
				{
					string tempTiePoints = string.Empty;
					string input = itemPaths[esriOrthoWksItemType.ControlPoints];
					// Tie points are computed when there is more than one source and
					// GenerateTiePoints is not turned off (it defaults to true), or when the
					// workspace is externally adjusted.
					if (((OrthoUtils.GetSourceCollectionSize(WorkspaceInfo) > 1 && OrthoUtils.GetValue(blkAdjParams, "GenerateTiePoints", defaultVal: true)) ? true : false) || isExternallyAdjusted)
					{
						// With existing GCPs, tie points go to a temporary shapefile and tempFolder
						// receives its path; without GCPs they are written straight to the control
						// points path.
						tempTiePoints = (OrthoUtils.HasGCPs(WorkspaceInfo) ? OrthoUtils.GetTempShapeFilePath(WorkspaceInfo, genTempAlways: true, out tempFolder) : null);
						mdlPst.Add(PrepareComputeTiePointsToolInfo(blkAdjParams, tempTiePoints ?? input, false));
					}
					// A null compGCPsParams is treated like a blank reference image, so no GCP
					// computing steps are added.
					string referenceImage = (compGCPsParams == null) ? null : OrthoUtils.GetValue(compGCPsParams, "ReferenceImage", "");
					if (string.IsNullOrWhiteSpace(referenceImage))
					{
						// tempTiePoints is non-empty only when GCPs already existed and a
						// temporary shapefile was made, so the append step runs only in that case.
						if (!string.IsNullOrEmpty(tempTiePoints))
						{
							mdlPst.Add(PrepareAppendControlPointsToolInfo(input, tempTiePoints, string.Empty, string.Empty, getsCalc: true, addsCorresGCPOverlay: false, "", ""));
						}
					}
					else
					{
						// This out argument replaces any temporary path set above, so tempFolder ends
						// up holding the last one assigned.
						mdlPst.AddRange(PrepareComputeAndAppendGCPsToolInfos(compGCPsParams, input, out tempFolder));
					}
				}
				// The control points path is also where tie points and GCPs from the earlier steps
				// end up.
				mdlPst.Add(PrepareComputeBlockAdjustmentToolInfo(blkAdjParams, itemPaths[esriOrthoWksItemType.ControlPoints], itemPaths[esriOrthoWksItemType.SolutionTable], itemPaths[esriOrthoWksItemType.SolutionPoints]));
				IDictionary<esriOrthoWksItemType, string> dictionary;
				if (nextState == esriOrthoWksState.Adjustment_Refined)
				{
					// An AerialScanned workspace in refined state gets no solution DSM, so the
					// apply step receives an empty DSM path.
					if (type == esriOrthoWksType.AerialScanned)
					{
						solutionDsmPath = string.Empty;
					}
					else if (type == esriOrthoWksType.Drone && GenerateSolutionDSM)
					{
						solutionDsmPath = WorkspaceInfo.GetRecommendedPathForProcessData(nextState, esriOrthoWksItemType.SolutionDSM);
						// The DSM is interpolated from the solution points written by the block
						// adjustment step, using a fixed 5.0 cell size and uncompressed
						// triangulation output.
						INativePropertySet dEMParams = await DataSourcesRasterModule.CreatePropertySetAsync();
						dEMParams.AddKeyValue("Cellsize", 5.0);
						dEMParams.AddKeyValue("Compression", "NONE");
						dEMParams.AddKeyValue("InterpolationMethod", "TRIANGULATION");
						dEMParams.AddKeyValue("SmoothingMethod", "GAUSS5x5");
						dEMParams.AddKeyValue("FillDEM", "");
						mdlPst.Add(PrepareInterpolateDEMFromPointCloudToolInfo(dEMParams, outputAppxDEM: true, itemPaths[esriOrthoWksItemType.SolutionPoints], "", solutionDsmPath));
					}
				}
				// An empty solutionDsmPath means no solution DSM is passed to the apply step.
				mdlPst.Add(PrepareApplyBlockAdjustmentToolInfo("ADJUST", itemPaths[esriOrthoWksItemType.SolutionTable], solutionDsmPath, itemPaths[esriOrthoWksItemType.ControlPoints], itemPaths[esriOrthoWksItemType.SolutionPoints], isApplyAttitude: false, "#", "#", OrthoUtils.GetValue(blkAdjParams, "AdjustTiePoints", defaultVal: false)));
				dictionary = itemPaths;
				// tempFolder stays empty when no temporary file was made.
				return Tuple.Create(mdlPst, dictionary, tempFolder);
			}
		}
	}
}
