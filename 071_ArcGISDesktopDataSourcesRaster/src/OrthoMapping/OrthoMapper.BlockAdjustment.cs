/*
 * Runs a block adjustment for an ortho-mapping workspace session. It gathers options, optionally
 * from a dialog, and picks a set of geoprocessing tools based on remote processing, the workspace
 * type and its current adjustment state. It runs those tools as one batch and, on success,
 * registers the produced workspace items under a new state and refreshes open inspection panes.
 * IsAdjustmentRunning is set during the run and cleared in the outer finally on every exit path,
 * including early returns. Exceptions are logged through ProcessException and turn into a false
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class OrthoMapper : _IOrthoMappingServiceCallback
    {
		private partial class OrthoMapperSession : IInspectionViewerConfigProvider, IOrthoMapperSession, IBlockGeoreferencingSupport, IFiducialSupport
		{
			/// <summary>
			/// Returns true only when the tool batch runs successfully; silent skips the options
			/// dialog and keeps the defaults, which do not reuse control points.
			/// </summary>
			private async Task<bool> RunBlockAdjustmentAsync(bool silent)
			{
				bool result = false;
				try
				{
				if (string.IsNullOrEmpty(this.ImageCollectionPath))

				{

					result = false;

				}

				else

				{

					Nullable<bool> showBlockAdjustmentOptions = true;

					Nullable<bool> reuseControlPoints = false;

					if (!silent)

					{

						ValueTuple<Nullable<bool>, Nullable<bool>> dialogChoices = await this.ShowBlockAdjustmentOptionsAsync();

						Nullable<bool> choice = dialogChoices.Item1;

						showBlockAdjustmentOptions = choice;

						bool? proceed = choice;

						// Only an explicit false from the dialog cancels; a null first choice
						// still proceeds. The return passes through the outer finally, which
						// clears IsAdjustmentRunning.
						if (proceed.GetValueOrDefault() == false & proceed != null)

						{

							return false;

						}

						choice = dialogChoices.Item2;

						reuseControlPoints = choice;
					}

					// A null or false second choice yields true, so silent runs always take the
					// suppressed path. Example: the dialog returns (true, true), this becomes
					// false, and a remote satellite run uses "Quick" mode and targets
					// Adjustment_RefinedPlus.
					bool suppressInspectionAction = !reuseControlPoints.GetValueOrDefault();

					INativePropertySet adjustmentParams = this.WorkspaceInfo.GetProcessingParameters(esriOrthoWksProcessingParamsType.BlockAdjustmentParams);

					if (adjustmentParams == null)

					{

						result = false;

					}

					else

					{

						this.SetupGPToolHandlerAndLogger(false);

						// A declined confirmation ends the run with false before any tool is
						// prepared.
						bool okToReset = await this.CheckConfirmIfOkToResetForReAdjustmentAsync(true);

						if (!okToReset)

						{

							result = false;

						}

						else

						{

							List<GPToolInfo> adjustmentTaskInfos = new List<GPToolInfo>();

							IDictionary<esriOrthoWksItemType, string> wksSubItems = null;

							string tempFolder = string.Empty;

							esriOrthoWksState currentWksState = this.WorkspaceInfo.GetState();

							esriOrthoWksType wksType = this.WorkspaceInfo.GetType();

							esriOrthoWksState nextWksStateValue = currentWksState;

							if (this.IsRemoteProcessingMode)

							{

								string computeSensorModelToolMode = "Quick";

								// In remote mode only satellite workspaces can take the
								// non-suppressed path; every other type is forced to suppress, so
								// "Quick" mode survives only for satellite runs that reuse control
								// points.
								if (wksType != esriOrthoWksType.Satellite)

								{

									suppressInspectionAction = true;
								}
								if (suppressInspectionAction)

								{

									// Example: a state below Adjustment_Estimated gives "Full";
									// Adjustment_Estimated or later gives "Refine".
									computeSensorModelToolMode = ((currentWksState < esriOrthoWksState.Adjustment_Estimated) ? "Full" : "Refine");
								}
								bool gcpsToolLaunched = false;

								if (wksType == esriOrthoWksType.Satellite || wksType == esriOrthoWksType.AerialDigital)

								{

									gcpsToolLaunched = OrthoUtils.HasGCPs(this.WorkspaceInfo);

									// GCP computation is attempted only before the first estimate,
									// only when none exist and only with a non-blank
									// ReferenceImage; gcpsToolLaunched then holds the launch
									// result.
									if (currentWksState < esriOrthoWksState.Adjustment_Estimated && !gcpsToolLaunched)

									{

										INativePropertySet computeGCPsParams = this.WorkspaceInfo.GetProcessingParameters(esriOrthoWksProcessingParamsType.ComputeGCPsParams);

										string referenceImage = (computeGCPsParams == null) ? null : OrthoUtils.GetValue<string>(computeGCPsParams, "ReferenceImage", "");

										if (!string.IsNullOrWhiteSpace(referenceImage))

										{

											this.IsAdjustmentRunning = true;

											gcpsToolLaunched = await this.LaunchComputeGCPsAsync(computeGCPsParams);
										}
									}
								}
								// Control points are exported once an estimate exists or GCPs are
								// available. An empty export aborts with a logged error, and text
								// of four characters or fewer adds no edit task.
								if (currentWksState >= esriOrthoWksState.Adjustment_Estimated || gcpsToolLaunched)

								{

									string cpAsJson = await this.GetControlPointsAsJSONAsync();

									if (string.IsNullOrEmpty(cpAsJson))

									{

										this.LogMessages(new Tuple<GPMessageType, string>[]
										{
											Tuple.Create<GPMessageType, string>(GPMessageType.Error, OrthoMappingResources.FailedToGetCPsAsJSON)
										}, false);

										result = false;

										return result;
									}
									if (cpAsJson.Length > 4)

									{

										adjustmentTaskInfos.Add(this.PrepareEditControlPointsTaskInfo(cpAsJson));
									}
								}
								GPToolInfo computeSensorModelToolInfo = await this.PrepareComputeSensorModelTaskInfoAsync(adjustmentParams, computeSensorModelToolMode);

								adjustmentTaskInfos.Add(computeSensorModelToolInfo);

								// Example: suppressed with state Adjustment_Estimated gives
								// Adjustment_Refined; suppressed below it gives
								// Adjustment_Estimated; not suppressed gives
								// Adjustment_RefinedPlus regardless of state.
								nextWksStateValue = (suppressInspectionAction ? ((currentWksState < esriOrthoWksState.Adjustment_Estimated) ? esriOrthoWksState.Adjustment_Estimated : esriOrthoWksState.Adjustment_Refined) : esriOrthoWksState.Adjustment_RefinedPlus);

								wksSubItems = new Dictionary<esriOrthoWksItemType, string>();
								if (suppressInspectionAction)

								{
									wksSubItems.Add(esriOrthoWksItemType.ControlPoints, this.WorkspaceInfo.GetRecommendedPathForProcessData(nextWksStateValue, esriOrthoWksItemType.ControlPoints));
								}
							}
							else if ((wksType == esriOrthoWksType.Satellite || wksType == esriOrthoWksType.AerialScanned) && currentWksState < esriOrthoWksState.Adjustment_Estimated || (wksType == esriOrthoWksType.AerialScanned && this.AreSourceImagesExternallyAdjusted))

							{
								// This local branch covers satellite or aerial-scanned workspaces
								// not yet estimated, plus aerial-scanned ones whose sources were
								// adjusted externally; the camera model tool also supplies the
								// output items.
								Tuple<GPToolInfo, IDictionary<esriOrthoWksItemType, string>> computeCameraModelTool = this.PrepareComputeCameraModelToolInfo(adjustmentParams, suppressInspectionAction);

								wksSubItems = computeCameraModelTool.Item2;

								adjustmentTaskInfos.Add(computeCameraModelTool.Item1);

								nextWksStateValue = (suppressInspectionAction ? esriOrthoWksState.Adjustment_Estimated : esriOrthoWksState.Adjustment_RefinedPlus);
							}

							else

							{

								INativePropertySet computeGCPsParams = null;

								// GCP parameters are passed only before the first estimate when no
								// GCPs exist; otherwise the post-edit tools receive null.
								if (currentWksState < esriOrthoWksState.Adjustment_Estimated && !OrthoUtils.HasGCPs(this.WorkspaceInfo))

								{

									computeGCPsParams = this.WorkspaceInfo.GetProcessingParameters(esriOrthoWksProcessingParamsType.ComputeGCPsParams);
								}
								Tuple<List<GPToolInfo>, IDictionary<esriOrthoWksItemType, string>, string> blockAdjustmentTool = await this.PreparePostEditToolInfos(adjustmentParams, computeGCPsParams);
								wksSubItems = blockAdjustmentTool.Item2;

								// Only this branch sets a temp folder; the other branches leave it
								// empty for the cleanup in the finally block.
								tempFolder = blockAdjustmentTool.Item3;

								adjustmentTaskInfos.AddRange(blockAdjustmentTool.Item1);

								nextWksStateValue = ((currentWksState < esriOrthoWksState.Adjustment_Estimated) ? esriOrthoWksState.Adjustment_Estimated : esriOrthoWksState.Adjustment_Refined);
							}

							this.IsAdjustmentRunning = true;

							bool succeeded = false;

							try
							{
							succeeded = await this.ExecuteGPToolsAsync(adjustmentTaskInfos, GPExecuteToolFlags.None, null, false, true);

							if (succeeded)

							{

								// Every item gets the same quality flag, true only when the target
								// state is Adjustment_RefinedPlus or later. The SolutionDSM entry
								// is then forced to false, located by its position in Keys, which
								// matches the order of Values for the same unmodified dictionary.
								bool[] qualityDetailsForHybrid = Enumerable.ToArray<bool>(Enumerable.Repeat<bool>(nextWksStateValue >= esriOrthoWksState.Adjustment_RefinedPlus, wksSubItems.Count<KeyValuePair<esriOrthoWksItemType, string>>()));

								if (wksSubItems.ContainsKey(esriOrthoWksItemType.SolutionDSM))

								{

									qualityDetailsForHybrid[Enumerable.ToList<esriOrthoWksItemType>(wksSubItems.Keys).IndexOf(esriOrthoWksItemType.SolutionDSM)] = false;
								}
								await this.AddWorkspaceItemsAsync(new esriOrthoWksState?(nextWksStateValue), Enumerable.ToArray<esriOrthoWksItemType>(wksSubItems.Keys), Enumerable.ToArray<string>(wksSubItems.Values), qualityDetailsForHybrid, null, 2);

								// The GCP manager is launched only for Estimated or Refined
								// targets, passing whether its pane is currently shown.
								if (nextWksStateValue == esriOrthoWksState.Adjustment_Estimated || nextWksStateValue == esriOrthoWksState.Adjustment_Refined)

								{

									await this.LaunchGCPManagerAsync(!this.GCPManagerDockPane.IsHidden);
								}
								// The image inspector takes precedence when its pane is visible;
								// otherwise the tie point editor's view model is prepared, if
								// present.
								if (this.IsImageInspectorDockPaneVisible && this.ImageInspectorDockPane.ImageInspectorVM != null)

								{

									await this.ImageInspectorDockPane.ImageInspectorVM.PrepareForImageInspectionAsync(esriImageInspectorState.Adjusted);
								}
								else if (this.TiePointEditorDockPane.TiePointManagerVM != null)

								{

									await this.TiePointEditorDockPane.TiePointManagerVM.PrepareForImageInspectionAsync(esriImageInspectorState.Adjusted);
								}
								if (this._gcpManagerVM != null)

								{

									await this._gcpManagerVM.RefreshAsync();
								}
								if (FrameworkApplication.DockPaneManager.IsVisible(c_TiePointEditorDockPaneID) && this._tiePointEditorVM != null)

								{

									await this._tiePointEditorVM.RefreshAsync();
								}
							}
							}
							finally
							{
							// Runs whether or not the tools succeed, so the temp folder from the
							// local post-edit path is removed even after a failed or throwing
							// execution.
							OrthoUtils.DeleteTempFolder(tempFolder);
							}

							result = succeeded;
						}
					}
				}
				}
				catch (Exception ex)
				{
					OrthoMapperSession.ProcessException("RunBlockAdjustmentAsync", ex);

					result = false;
				}
				finally
				{
					// Also clears the flag set earlier for the remote GCP launch, whether the run
					// succeeds, fails, throws or is cancelled.
					this.IsAdjustmentRunning = false;
				}
				return result;
			}
		}
    }
}
