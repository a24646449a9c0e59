/*
 * Opens the solve-territories geoprocessing dialog for the active level. It is prefilled with the
 * solution layer URI, the level value and, when found, values copied from the newest matching
 * solve run in the project's geoprocessing history. Level and layer names are read on QueuedTask,
 * and the history scan runs afterwards on the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TerritoryDesign.Properties;

namespace ArcGIS.Desktop.TerritoryDesign
{
	internal class SolveButton : TDButton
	{
		/// <summary>
		/// Returns two arguments, or nine when a matching history entry supplies seven more.
		/// </summary>
		public static async Task<List<string>> GetSolveParametersAsync(TerritoryDesignSolution solution, int activeLevel)
		{
			string levelParameter = "";
			string solutionLayerName = string.Empty;
			// The level value and layer name captured here are later compared against history
			// parameters.
			await QueuedTask.Run(() =>
			{
				levelParameter = TDButton.ComposeGPTDLevelParameterValue(solution.GetLevelName(solution.Levels[activeLevel]), activeLevel);
				Layer solutionLayer = solution.GetLevelLayer(ServiceContracts.ETDTerritoryLayerType.esriTDSolutionLayer, -1);
				solutionLayerName = solutionLayer?.Name;
			});



			List<string> arguments = new List<string>(2)
			{
				solution.SolutionLayerURI,
				levelParameter
			};

			// With no history container or an unnamed solution layer, only the two base arguments
			// are returned.
			var gpHistoryContainer = ((IInternalProject)Core.Project.Current).GetProjectItemContainer("GPHistory");
			if ((gpHistoryContainer != null) && !string.IsNullOrEmpty(solutionLayerName))
			{
				IHistoryItem latestGPHistoryItem = null;
				IGPResult latestResult = null;
				// An item counts only if its name matches and its GPResult property, read by
				// reflection, is an IGPResult with at least ten parameters whose first two values
				// equal the layer name and level value. Among these, the latest StartTime wins.
				foreach (IHistoryItem gpHistoryItem in gpHistoryContainer)
				{
					if (gpHistoryItem.Name != Constants.GP.SolveTerritoriesGPHistoryName)
						continue;

					var gpHistoryItemData = gpHistoryItem.Data;
					if (gpHistoryItemData != null)
					{
						var gpResultProperty = gpHistoryItemData.GetType().GetProperty(Constants.GP.GPHistoryResultProperty);
						if (gpResultProperty != null)
						{
							var result = gpResultProperty.GetValue(gpHistoryItemData) as IGPResult;
							if (result != null)
							{
								if (result.Parameters.Count() >= Constants.GP.SolveTerritoriesGPHistoryMinParametersCount)
								{
									var firstParameter = result.Parameters.FirstOrDefault();
									if (firstParameter != null)
									{
										if (solutionLayerName.Equals(firstParameter.Item3) &&
											levelParameter.Equals(result.Parameters.ElementAt(1).Item3))
										{
											if ((latestGPHistoryItem == null) || (gpHistoryItem.StartTime > latestGPHistoryItem.StartTime))
											{
												latestGPHistoryItem = gpHistoryItem;
												latestResult = result;
											}
										}

									}
								}
							}
						}
					}
				}
				if (latestResult != null)
				{
					// Positions 2, 3 and 5 through 9 are copied, and position 4 is skipped; the
					// ten-parameter minimum keeps index 9 in range.
					arguments.Add(latestResult.Parameters.ElementAt(2).Item3);
					arguments.Add(latestResult.Parameters.ElementAt(3).Item3);
					arguments.Add(latestResult.Parameters.ElementAt(5).Item3);
					arguments.Add(latestResult.Parameters.ElementAt(6).Item3);
					arguments.Add(latestResult.Parameters.ElementAt(7).Item3);
					arguments.Add(latestResult.Parameters.ElementAt(8).Item3);
					arguments.Add(latestResult.Parameters.ElementAt(9).Item3);
				}
			}
			return arguments;
		}
		internal SolveButton() : base()
		{
			Implementation = SolveAsync;
			// Enabled only when the active level is at least 1; a missing solution maps to -1 and
			// disables it.
			Predicate = () => (_activeSolution?.ActiveLevel ?? -1) >= 1;
		}

		public async Task SolveAsync()
		{
			if (!Predicate())
				return;

			var SolveTerritoriesArgs = await GetSolveParametersAsync(_activeSolution, _activeSolution.ActiveLevel);
			await Geoprocessing.OpenToolDialogAsync(Constants.GP.SolveTerritories,
				SolveTerritoriesArgs, null, null, GPExecuteToolFlags.Default,
				GPToolDialogFlags.Default | GPToolDialogFlags.UseHistoryValues);
		}
	}
}
