/*
 * Builds, from the products wizard data, the ordered list of geoprocessing tool runs and the list
 * of product outputs for an ortho mapping workspace. The wizard mode and customization flags
 * decide which of DSM, DTM and orthomosaic to make, and tool infos are appended in the order they
 * are meant to run. Elevation products are prepared first, so the orthomosaic step can pick up
 * their paths as its DEM. Local processing queues per-step tools, while remote processing queues
 * task infos against a shared output. A null result means some preparation step failed.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	internal partial class OrthoMapper :
	_IOrthoMappingServiceCallback
	{
		private partial class OrthoMapperSession : IInspectionViewerConfigProvider, IOrthoMapperSession, IBlockGeoreferencingSupport, IFiducialSupport
		{
			/// <summary>
			/// Returns the tool infos and product URIs, or null when a DEM product, the remote
			/// orthomosaic output or the reality-mapping step cannot be prepared.
			/// </summary>
			private async Task<System.Tuple<List<GPToolInfo>, List<WksProdItemURI>>> PrepareProductsProcessingInfoAsync(IOrthoProductsWizardData prodsWzData)
			{
				List<GPToolInfo> toolInfos = new List<GPToolInfo>();
				List<WksProdItemURI> productURIs = new List<WksProdItemURI>();
				dynamic cstmznParams = prodsWzData.CustomizationParameters;
				INativePropertySet processingParams = (prodsWzData as OrthoProductsWizardData).ProcessingParameters;
				bool doCstmProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.Custom;
				// In Custom mode a product is made only when its customization flag is set; under
				// reality mapping the orthomosaic and DTM flags are ignored, but the DSM flag is
				// not.
				bool doDOMProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.Orthomosaic || (doCstmProcessing && !IsRealityMapping && cstmznParams.OrthomosaicProcessingIsEnabled);
				bool doDTMProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.DTM || (doCstmProcessing && !IsRealityMapping && cstmznParams.DTMProcessingIsEnabled);
				bool doDSMProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.DSM || (doCstmProcessing && cstmznParams.DSMProcessingIsEnabled);
				bool doDEMProcessing = doDSMProcessing || doDTMProcessing;
				if (doDEMProcessing && !IsRealityMapping)
				{
					// The DSM is prepared before the DTM, so its tools come first in toolInfos and
					// its URI comes first in productURIs.
					if (doDSMProcessing)
					{
						WksProdItemURI dsmURI = await PrepareDEMProductAsync(true, toolInfos, processingParams, doCstmProcessing, doDTMProcessing, doDSMProcessing);
						if (dsmURI == null)
						{
							// A failed DEM preparation abandons the whole plan rather than
							// returning partial lists.
							return null;
						}
						productURIs.Add(dsmURI);
					}
					if (doDTMProcessing)
					{
						WksProdItemURI dtmURI = await PrepareDEMProductAsync(false, toolInfos, processingParams, doCstmProcessing, doDTMProcessing, doDSMProcessing);
						if (dtmURI == null)
						{
							return null;
						}
						productURIs.Add(dtmURI);
					}
				}
				if (doDOMProcessing && !IsRealityMapping)
				{
					INativePropertySet genDOMParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, "OrthomosaicGenerationParameters", null);
					string collectionOrthorectificationDEM = string.Empty;
					// These arguments keep "#" unless an input DEM supplies real values below.
					string zfactor = "#";
					string geoid = "#";
					string zoffset = "#";
					if (!IsRemoteProcessingMode)
					{
						string zfactorGeoid = "#";
						collectionOrthorectificationDEM = OrthoUtils.GetValue<string>(genDOMParams, "CollectionOrthorectificationDEM", "");
						// In custom runs that also build DEMs, "UseProductDEM" resolves to the DTM
						// prepared in this run and falls back to its DSM; if neither exists the
						// value becomes null, and the blank check below skips the z settings.
						if (doCstmProcessing && doDEMProcessing && collectionOrthorectificationDEM == "UseProductDEM")
						{
							collectionOrthorectificationDEM = GetProductURI(productURIs, esriOrthoWksItemType.ProductDTM)?.ItemPath;
							if (string.IsNullOrWhiteSpace(collectionOrthorectificationDEM))
							{
								collectionOrthorectificationDEM = GetProductURI(productURIs, esriOrthoWksItemType.ProductDSM)?.ItemPath;
							}
						}
						// Any remaining keyword resolves to an existing workspace product path;
						// "UseProductDEM" takes the workspace DTM path and falls back to the DSM
						// when that is blank.
						if (collectionOrthorectificationDEM == "UseProductDSM")
						{
							collectionOrthorectificationDEM = WorkspaceInfo.GetItemPath(esriOrthoWksItemType.ProductDSM);
						}
						else if (collectionOrthorectificationDEM == "UseProductDTM")
						{
							collectionOrthorectificationDEM = WorkspaceInfo.GetItemPath(esriOrthoWksItemType.ProductDTM);
						}
						else if (collectionOrthorectificationDEM == "UseProductDEM")
						{
							collectionOrthorectificationDEM = WorkspaceInfo.GetItemPath(esriOrthoWksItemType.ProductDTM);
							if (string.IsNullOrWhiteSpace(collectionOrthorectificationDEM))
							{
								collectionOrthorectificationDEM = WorkspaceInfo.GetItemPath(esriOrthoWksItemType.ProductDSM);
							}
						}
						if (!string.IsNullOrWhiteSpace(collectionOrthorectificationDEM))
						{
							// In "InputDEM" mode the values come from the parameters; for example,
							// ZOffset 0.0, ZFactor 1.0 and ApplyGeoid true give zoffset "0",
							// zfactor "1" and zfactorGeoid "1 1".
							if (OrthoUtils.GetValue<string>(genDOMParams, "DEMMode", "") == "InputDEM")
							{
								zoffset = string.Format("{0}", OrthoUtils.GetValue<double>(genDOMParams, "ZOffset", 0.0));
								zfactor = string.Format("{0}", OrthoUtils.GetValue<double>(genDOMParams, "ZFactor", 1.0));
								geoid = (OrthoUtils.GetValue<bool>(genDOMParams, "ApplyGeoid", false) ? "1" : "0");
								zfactorGeoid = string.Format("{0} {1}", zfactor, geoid);
							}
							else if (OrthoUtils.GetValue<string>(genDOMParams, "DEMMode", "") == "DEMProduct")
							{
								// In "DEMProduct" mode only the z offset is fixed at "0"; the
								// factor and geoid stay "#".
								zoffset = "0";
							}
						}
						if (cstmznParams.DOMProcessingMode == "O_IMGS")
						{
							// Only zfactorGeoid, the combined factor-and-geoid argument, is passed
							// here, not the separate zfactor and geoid values.
							toolInfos.Add(PrepareApplyBlockAdjustmentToolInfo("ADJUST", WorkspaceInfo.GetItemPath(esriOrthoWksItemType.SolutionTable), collectionOrthorectificationDEM, WorkspaceInfo.GetItemPath(esriOrthoWksItemType.ControlPoints), null, false, zoffset, zfactorGeoid, false));
						}
					}
					INativePropertySet bldSLParams = null;
					INativePropertySet compCBParams = null;
					string blending = string.Empty;
					string expression = string.Empty;
					string colorCorrection = string.Empty;
					string candidatesQuery = string.Empty;
					INativePropertySet compMCParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, "MosaicCandidateSelectionParameters", null);
					// When the flag is missing, candidate selection defaults to on only for Drone
					// workspaces; otherwise the parameters are dropped, so later steps receive
					// null.
					if (compMCParams == null || !OrthoUtils.GetValue<bool>(compMCParams, "SelectMosaicCandidates", WorkspaceInfo.GetType() == esriOrthoWksType.Drone))
					{
						compMCParams = null;
					}
					if (!IsRemoteProcessingMode && compMCParams != null)
					{
						// This query later limits the statistics step to candidate images.
						candidatesQuery = "CANDIDATE = 1";
						toolInfos.Add(PrepareComputeMosaicCandidatesToolInfo(compMCParams));
					}
					if (cstmznParams.ColorBalance == true)
					{
						colorCorrection = "APPLY";
						dynamic cbParams = prodsWzData.ColorBalancingParameters;
						// Statistics are recalculated with the skip factors from the color
						// balancing parameters, and this tool is queued ahead of the color balance
						// tool.
						if (!IsRemoteProcessingMode && cbParams != null && cbParams.RecalculateStats)
						{
							dynamic calculateStatisticsEnv = GetCalculateStatisticsEnv(cbParams.NumberOfColumnsToSkip, cbParams.NumberOfRowsToSkip);
							toolInfos.Add(PrepareBuildPyramidAndStatsToolInfo(false, true, true, candidatesQuery, Geoprocessing.MakeEnvironmentArray(rasterStatistics: calculateStatisticsEnv)));
						}
						compCBParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, "ColorBalancingParameters", null);
						if (!IsRemoteProcessingMode)
						{
							toolInfos.Add(PrepareColorBalanceToolInfo(compCBParams));
						}
					}
					if (cstmznParams.GenerateSeamlines == true)
					{
						blending = "BLEND";
						bldSLParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, "SeamlineGenerationParameters", null);
						if (!IsRemoteProcessingMode)
						{
							toolInfos.Add(PrepareBuildSeamlineToolInfo(bldSLParams));
						}
						// The blend width is truncated to an integer string, so 12.7 becomes "12";
						// a missing width leaves the expression empty.
						double blendWidth = bldSLParams == null ? double.NaN : OrthoUtils.GetValue<double>(bldSLParams, "BlendWidth", double.NaN);
						if (!double.IsNaN(blendWidth))
						{
							expression = ((int)blendWidth).ToString();
						}
					}
					// Mosaic dataset properties are set only in local mode, and only when color
					// correction or blending was requested.
					if (!IsRemoteProcessingMode && (!string.IsNullOrEmpty(colorCorrection) || !string.IsNullOrEmpty(blending)))
					{
						toolInfos.Add(PrepareSetMosaicDatasetPropsToolInfo(colorCorrection, blending, expression));
					}
					if (cstmznParams.DOMProcessingMode == "G_DOM")
					{
						if (IsRemoteProcessingMode)
						{
							// In remote mode the output is created and shared first, and a null
							// result aborts the plan.
							WksProdItemURI outputDOMURI = await CreateAndSharePSAIS("Orthomosaic");
							if (outputDOMURI == null)
							{
								return null;
							}
							toolInfos.Add(await PrepareGenerateOrthomosaicTaskInfoAsync(genDOMParams, false, compMCParams, bldSLParams, compCBParams, outputDOMURI.ItemPath));
							productURIs.Add(outputDOMURI);
						}
						else
						{
							// The local orthomosaic uses the resolved DEM and z values, and its
							// product URI is built from the name returned through the out
							// parameter.
							string outputExtent = await GetOutputExtentAsync(genDOMParams);
							toolInfos.Add(PrepareGenerateOrthomosaicToolInfo(genDOMParams, collectionOrthorectificationDEM, zfactor, zoffset, geoid, outputExtent, out string orthomosaicName));
							productURIs.Add(new WksProdItemURI(orthomosaicName, esriOrthoWksItemType.ProductOrthomosaic, ""));
						}
					}
					else if (IsRemoteProcessingMode)
					{
						// The color correction task takes the candidate parameters, and
						// compMCParams is then cleared, so the seamline task receives them only
						// when no color correction ran.
						if (compCBParams != null)
						{
							toolInfos.Add(await PrepareComputeColorCorrectionTaskInfoAsync(compCBParams, compMCParams));
							compMCParams = null;
						}
						if (bldSLParams != null)
						{
							toolInfos.Add(PrepareComputeSeamlinesTaskInfo(bldSLParams, compMCParams));
						}
					}
				}
				// The reality-mapping step runs in every mode, but its failure aborts the plan
				// only under reality mapping.
				bool rmPrepared = await PrepareRMProductsProcessingInfoAsync(prodsWzData, toolInfos, productURIs);
				if (IsRealityMapping && !rmPrepared)
				{
					return null;
				}
				return Tuple.Create<List<GPToolInfo>, List<WksProdItemURI>>(toolInfos, productURIs);
			}
		}
	}
}
