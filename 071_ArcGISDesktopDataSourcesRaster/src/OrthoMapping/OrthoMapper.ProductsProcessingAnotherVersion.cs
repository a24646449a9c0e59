/*
 * Builds, for one ortho products wizard run, the ordered list of geoprocessing tool or task
 * descriptions together with the URIs of the products they will produce. Surface products are
 * handled first: the DSM, then the DTM. Next come the orthomosaic steps: block adjustment,
 * candidate selection, statistics, color balancing, seamlines, mosaic dataset properties and
 * orthomosaic generation. The reality mapping step is last. Both lists are shared across these
 * steps and only appended to, so the DEM for the orthomosaic can point at a surface product
 * prepared earlier in the same call. Local mode adds tool descriptions, while remote mode creates
 * image services and task descriptions instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System.Linq.Expressions;
using ArcGIS.Desktop.Mapping.Events;
using DesktopService = ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	internal partial class OrthoMapper : DesktopService._IOrthoMappingServiceCallback
	{
		private partial class OrthoMapperSession : IInspectionViewerConfigProvider, IOrthoMapperSession, IBlockGeoreferencingSupport, IFiducialSupport
		{
			/// <summary>
			/// Returns null as soon as a surface product, a remote orthomosaic service or, under
			/// reality mapping, the reality mapping step fails to prepare, so callers get either
			/// everything or nothing.
			/// </summary>
			private async Task<Tuple<List<GPToolInfo>, List<WksProdItemURI>>> PrepareProductsProcessingInfoAsync(IOrthoProductsWizardData prodsWzData)
			{
				List<GPToolInfo> toolInfos = new List<GPToolInfo>();
				List<WksProdItemURI> productURIs = new List<WksProdItemURI>();
				// Declared dynamic, so members such as DOMProcessingMode or ColorBalance are only
				// looked up when the code runs.
				dynamic customizationParams = prodsWzData.CustomizationParameters;
				var processingParams = ((object)prodsWzData as OrthoProductsWizardData).ProcessingParameters;
				bool doCstmProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.Custom;

				// In Custom mode the checkboxes decide the products, but under reality mapping the
				// orthomosaic and DTM are never enabled; only the DSM flag ignores reality
				// mapping.
				bool doOrthoProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.Orthomosaic
					|| (doCstmProcessing && !IsRealityMapping && customizationParams.OrthomosaicProcessingIsEnabled);
				bool doDTMProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.DTM
					|| (doCstmProcessing && !IsRealityMapping && customizationParams.DTMProcessingIsEnabled);
				bool doDSMProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.DSM
					|| (doCstmProcessing && customizationParams.DSMProcessingIsEnabled);
				bool doSurfaceProcessing = doDSMProcessing | doDTMProcessing;

				if (doSurfaceProcessing && !IsRealityMapping)
				{
					if (doDSMProcessing)
					{
						// A null URI aborts the whole preparation, discarding anything already
						// added to either list.
						WksProdItemURI dsmURI = await PrepareSurfaceProductProcessingAsync(true, toolInfos, processingParams, doCstmProcessing, doDSMProcessing, doDTMProcessing);
						if (dsmURI == null)
							return null;
						productURIs.Add(dsmURI);
					}
					if (doDTMProcessing)
					{
						WksProdItemURI dtmURI = await PrepareSurfaceProductProcessingAsync(false, toolInfos, processingParams, doCstmProcessing, doDSMProcessing, doDTMProcessing);
						if (dtmURI == null)
							return null;
						productURIs.Add(dtmURI);
					}
				}

				if (doOrthoProcessing && !IsRealityMapping)
				{
					INativePropertySet orthoParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, "OrthomosaicGenerationParameters", null);
					string demPath = string.Empty;
					// "#" is the geoprocessing placeholder for an unspecified argument and is kept
					// unless the DEM mode below supplies real values.
					string zFactor = "#";
					string zOffset = "#";
					string applyGeoid = "#";
					if (!IsRemoteProcessingMode)
					{
						string zParams = "#";
						demPath = OrthoUtils.GetValue<string>(orthoParams, "CollectionOrthorectificationDEM", "");
						// When the DEM lookup starts from "UseProductDEM" and Custom mode
						// generates surfaces here, the DTM from this run is preferred. For
						// example, with only the DSM enabled the DTM lookup gives null and the DSM
						// path is used.
						if (doCstmProcessing & doSurfaceProcessing && demPath == "UseProductDEM")
						{
							demPath = GetProductURI(productURIs, esriOrthoWksItemType.ProductDTM)?.ItemPath;
							if (string.IsNullOrWhiteSpace(demPath))
							{
								demPath = GetProductURI(productURIs, esriOrthoWksItemType.ProductDSM)?.ItemPath;
							}
						}
						// Any placeholder that is still unresolved is mapped to the existing
						// workspace product, with the DTM again preferred over the DSM.
						if (demPath == "UseProductDSM")
						{
							demPath = WorkspaceInfo.GetItemPath(esriOrthoWksItemType.ProductDSM);
						}
						else if (demPath == "UseProductDTM")
						{
							demPath = WorkspaceInfo.GetItemPath(esriOrthoWksItemType.ProductDTM);
						}
						else if (demPath == "UseProductDEM")
						{
							demPath = WorkspaceInfo.GetItemPath(esriOrthoWksItemType.ProductDTM);
							if (string.IsNullOrWhiteSpace(demPath))
							{
								demPath = WorkspaceInfo.GetItemPath(esriOrthoWksItemType.ProductDSM);
							}
						}
						if (!string.IsNullOrWhiteSpace(demPath))
						{
							if (OrthoUtils.GetValue<string>(orthoParams, "DEMMode", "") == "InputDEM")
							{
								// With ZOffset 0.0, ZFactor 1.0 and ApplyGeoid true, this gives
								// zOffset "0", zFactor "1", applyGeoid "1" and zParams "1 1".
								zOffset = $"{OrthoUtils.GetValue<double>(orthoParams, "ZOffset", 0.0)}";
								zFactor = $"{OrthoUtils.GetValue<double>(orthoParams, "ZFactor", 1.0)}";
								applyGeoid = OrthoUtils.GetValue<bool>(orthoParams, "ApplyGeoid", false) ? "1" : "0";
								zParams = $"{zFactor} {applyGeoid}";
							}
							else if (OrthoUtils.GetValue<string>(orthoParams, "DEMMode", "") == "DEMProduct")
							{
								// A DEM product only fixes the offset; the factor and geoid stay
								// "#".
								zOffset = "0";
							}
						}
						if (customizationParams.DOMProcessingMode == "O_IMGS")
						{
							// The block adjustment is added only for the "O_IMGS" mode and comes
							// before every mosaic step, using the resolved DEM and the Z values.
							toolInfos.Add(PrepareApplyBlockAdjustmentToolInfo("ADJUST", WorkspaceInfo.GetItemPath(esriOrthoWksItemType.SolutionTable), demPath, WorkspaceInfo.GetItemPath(esriOrthoWksItemType.ControlPoints), null, false, zOffset, zParams, false));
						}
					}

					INativePropertySet seamlineParams = null;
					INativePropertySet colorBalanceParams = null;
					string seamlineMethod = string.Empty;
					string blendWidth = string.Empty;
					string colorCorrection = string.Empty;
					string statsQuery = string.Empty;
					INativePropertySet candidateParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, "MosaicCandidateSelectionParameters", null);
					// If the setting is absent, candidate selection defaults to on only for Drone
					// workspaces. Clearing candidateParams keeps later remote tasks from receiving
					// candidate settings.
					if (candidateParams == null || !OrthoUtils.GetValue<bool>(candidateParams, "SelectMosaicCandidates", WorkspaceInfo.GetType() == esriOrthoWksType.Drone))
					{
						candidateParams = null;
					}
					if (!IsRemoteProcessingMode && candidateParams != null)
					{
						// The statistics step below then covers only the rows that were marked as
						// candidates.
						statsQuery = "CANDIDATE = 1";
						toolInfos.Add(PrepareComputeMosaicCandidatesToolInfo(candidateParams));
					}

					if (customizationParams.ColorBalance == true)
					{
						colorCorrection = "APPLY";
						dynamic colorBalancingParams = prodsWzData.ColorBalancingParameters;
						if (!IsRemoteProcessingMode && colorBalancingParams != null && colorBalancingParams.RecalculateStats)
						{
							// Statistics are recomputed before color balancing, sampling with the
							// configured column and row skips.
							dynamic statsEnv = GetCalculateStatisticsEnv(colorBalancingParams.NumberOfColumnsToSkip, colorBalancingParams.NumberOfRowsToSkip);
							toolInfos.Add(PrepareBuildPyramidAndStatsToolInfo(false, true, true, statsQuery, ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.MakeEnvironmentArray(rasterStatistics: statsEnv)));
						}
						colorBalanceParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, "ColorBalancingParameters", null);
						if (!IsRemoteProcessingMode)
						{
							toolInfos.Add(PrepareColorBalanceToolInfo(colorBalanceParams));
						}
					}

					if (customizationParams.GenerateSeamlines == true)
					{
						seamlineMethod = "BLEND";
						seamlineParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, "SeamlineGenerationParameters", null);
						if (!IsRemoteProcessingMode)
						{
							toolInfos.Add(PrepareBuildSeamlineToolInfo(seamlineParams));
						}
						double width = seamlineParams == null ? double.NaN : OrthoUtils.GetValue<double>(seamlineParams, "BlendWidth", double.NaN);
						if (!double.IsNaN(width))
						{
							// The width is truncated, so 12.7 becomes "12"; a missing width stays
							// NaN and leaves blendWidth empty.
							blendWidth = ((int)width).ToString();
						}
					}

					if (!IsRemoteProcessingMode && (!string.IsNullOrEmpty(colorCorrection) || !string.IsNullOrEmpty(seamlineMethod)))
					{
						// This runs after the color balance and seamline tools, so it applies
						// whichever of the two were enabled.
						toolInfos.Add(PrepareSetMosaicDatasetPropsToolInfo(colorCorrection, seamlineMethod, blendWidth));
					}

					if (customizationParams.DOMProcessingMode == "G_DOM")
					{
						if (!IsRemoteProcessingMode)
						{
							string outputExtent = await GetOutputExtentAsync(orthoParams);
							toolInfos.Add(PrepareGenerateOrthomosaicToolInfo(orthoParams, demPath, zFactor, zOffset, applyGeoid, outputExtent, out string orthomosaicPath));
							productURIs.Add(new WksProdItemURI(orthomosaicPath, esriOrthoWksItemType.ProductOrthomosaic, ""));
						}
						else
						{
							// In remote mode the output image service must exist first, because
							// its path becomes the task output; a null result aborts.
							WksProdItemURI orthomosaicURI = await CreateProductImageServiceAsync("Orthomosaic");
							if (orthomosaicURI == null)
								return null;
							toolInfos.Add(await PrepareGenerateOrthomosaicTaskInfoAsync(orthoParams, false, candidateParams, seamlineParams, colorBalanceParams, orthomosaicURI.ItemPath));
							productURIs.Add(orthomosaicURI);
						}
					}
					else if (IsRemoteProcessingMode)
					{
						if (colorBalanceParams != null)
						{
							// Candidate settings go to the color correction task only. Clearing
							// them afterwards keeps the seamline task from applying them again.
							toolInfos.Add(await PrepareComputeColorCorrectionTaskInfoAsync(colorBalanceParams, candidateParams));
							candidateParams = null;
						}
						if (seamlineParams != null)
						{
							toolInfos.Add(PrepareComputeSeamlinesTaskInfo(seamlineParams, candidateParams));
						}
					}
				}

				// This step runs in every mode, but its failure cancels the result only under
				// reality mapping.
				bool rmPrepared = await PrepareRMProductsProcessingInfoAsync(prodsWzData, toolInfos, productURIs);
				if (IsRealityMapping && !rmPrepared)
					return null;
				return Tuple.Create(toolInfos, productURIs);
			}
		}
	}
}
